// Written for the build from their callers in the MCO screens: small helpers on paths, enums and exceptions.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace DruidesClient.UI
{
    public static class UiExtensions
    {
        /// <summary>True when the text names an existing folder.</summary>
        public static bool EstUnChemin(this string chemin) => !string.IsNullOrWhiteSpace(chemin) && Directory.Exists(chemin);

        /// <summary>The file's extension without its dot ("RSS" for "a.RSS").</summary>
        public static string GetExtensionSansPoint(this string fichier) => Path.GetExtension(fichier ?? string.Empty).TrimStart('.');

        /// <summary>The [Description] of an enum value, else its name.</summary>
        public static string GetDescription(this Enum valeur)
        {
            var champ = valeur.GetType().GetField(valeur.ToString());
            return champ?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault()?.Description ?? valeur.ToString();
        }

        /// <summary>The messages of the exception and of its inner exceptions, one per line.</summary>
        public static string GetMessageComplete(this Exception ex)
        {
            string message = string.Empty;
            for (var e = ex; e != null; e = e.InnerException)
                message += (message.Length > 0 ? "\r\n\t" : string.Empty) + e.Message;
            return message;
        }
    }
}

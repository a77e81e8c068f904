// Written for the build from its callers (MCO FICHSUP screen): reading the platform's JSON answers and showing their outcome.
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace DruidesClient.UI.Util
{
    public static partial class Util
    {
        /// <summary>The value of the first field named nom in the JSON text (any depth), else "".</summary>
        public static string GetStringValuebyName(string json, string nom)
        {
            try
            {
                var prop = JToken.Parse(json ?? string.Empty).SelectTokens("..*").OfType<JValue>()
                    .FirstOrDefault(v => v.Parent is JProperty p && string.Equals(p.Name, nom, StringComparison.OrdinalIgnoreCase));
                return prop?.Value?.ToString() ?? string.Empty;
            }
            catch (Exception) { return string.Empty; }
        }

        /// <summary>The "Message" field of the answer, else the answer itself.</summary>
        public static string GetCleanMessageFromJSonRetour(string json)
        {
            string message = GetStringValuebyName(json, "Message");
            return string.IsNullOrEmpty(message) ? (json ?? string.Empty).Trim('"') : message;
        }

        /// <summary>Sets statut from the result code and, when afficher, shows the answer's message as information (OK) or error.</summary>
        public static void GererBoiteControle(string codeResultat, string json, ref bool statut, bool afficher, string etape)
        {
            statut = codeResultat == StatutMessage.CT_TET_OK.ToString();
            if (!afficher) return;
            string message = etape + " : " + GetCleanMessageFromJSonRetour(json).Replace("#", Environment.NewLine);
            if (statut) Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", message, "Valider", false);
            else Manager.Factory.GetSrv<ErrorForm>().Show(new[] { message });
        }

        /// <summary>The text shown for an HTTP failure during a step.</summary>
        public static string GererLibelleStatut(HttpStatusCode code, string message, string etape)
            => string.Format("Erreur {0} ({1}) durant l'étape {2} : {3}", (int)code, code, etape, message);

        /// <summary>The enum value whose name or [Description] is the text (case ignored), else null.</summary>
        public static T? GetEnumFromValue<T>(string valeur) where T : struct, Enum
            => Enum.GetValues(typeof(T)).Cast<T>().Cast<T?>().FirstOrDefault(v => string.Equals(v.ToString(), valeur, StringComparison.OrdinalIgnoreCase)
                || string.Equals(((Enum)(object)v.Value).GetDescription(), valeur, StringComparison.OrdinalIgnoreCase));
    }
}

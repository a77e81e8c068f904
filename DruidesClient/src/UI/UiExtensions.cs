// Written for the build from its callers in the MCO screens: the description of an enum value.
using System;
using System.ComponentModel;
using System.Linq;

namespace DruidesClient.UI
{
    public static class UiExtensions
    {
        /// <summary>The [Description] of an enum value, else its name.</summary>
        public static string GetDescription(this Enum valeur)
        {
            var champ = valeur.GetType().GetField(valeur.ToString());
            return champ?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault()?.Description ?? valeur.ToString();
        }
    }
}

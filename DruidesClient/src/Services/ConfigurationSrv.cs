// Written from its callers (RapportSrv): application parameters read from appSettings, with the
// value the code relies on when the setting is absent.
using System.Collections.Generic;
using System.Configuration;

namespace DruidesClient.Services
{
    public enum Parametres
    {
        ExtensionFichierCompresse
    }

    public static class ConfigurationSrv
    {
        private static readonly Dictionary<Parametres, string> Defauts = new Dictionary<Parametres, string>
        {
            // Compress.CompressFile writes gzip files with this suffix
            { Parametres.ExtensionFichierCompresse, ".gz" }
        };

        public static string ValeurConfiguration(Parametres parametre)
        {
            return ConfigurationManager.AppSettings[parametre.ToString()] ?? Defauts[parametre];
        }
    }
}

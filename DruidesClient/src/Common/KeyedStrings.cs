// Stand-ins for the keyed string tables (settings and labels by name) that the code reads and
// that came without their data: a value is taken from appSettings, a key absent there comes back
// as is.
using System.Configuration;

namespace DruidesClient.Services
{
    /// <summary>Paramètres (ServerDruidesLib, NomFichierChecksum) et libellés de DruidesInfosSrv.</summary>
    public static class CacheCmd
    {
        public static string GetValue(string key) => ConfigurationManager.AppSettings[key] ?? key;
    }

    /// <summary>Libellés des rapports.</summary>
    public static class R
    {
        public static string S(string key) => ConfigurationManager.AppSettings[key] ?? key;
    }
}

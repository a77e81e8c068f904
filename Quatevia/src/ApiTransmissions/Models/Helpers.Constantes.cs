// Stand-in written from its callers (ApiTransmissions.Services.DruidesEPmsi): the platform
// environment switch. Same environments and hosts as ApiResultats.Services.DruidesEPmsi; each
// address can be set in the application settings. Needs Quatevia.Druides.Utils.Helpers partial.
using System.Configuration;

namespace Quatevia.Druides.Utils
{
    public static partial class Helpers
    {
        public static class Constantes
        {
            public const string APP_ENV = "Druides:Environnement";
            public const string ENV_DEV = "DMI";
            public const string ENV_PREPROD = "PREPROD";
            public const string ENV_PROD = "PROD";
            public static readonly string ENV_DEV_URI = ConfigurationManager.AppSettings["ENV_DEV_URI"] ?? "https://dmi-dctr.quatevia-sante.fr/";
            public static readonly string ENV_PREPROD_URI = ConfigurationManager.AppSettings["ENV_PREPROD_URI"] ?? "https://typhon.aphim.quatevia/";
            public static readonly string ENV_PROD_URI = ConfigurationManager.AppSettings["ENV_PROD_URI"] ?? "https://epmsi.quatevia.sante.fr/";
        }
    }
}

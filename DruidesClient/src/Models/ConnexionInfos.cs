using System.Runtime.CompilerServices;

namespace DruidesClient.Models
{ 
    /// <summary>
    /// Process-wide connection state held in static members, so every form reads the same
    /// environment, address, credentials and selected profile.
    /// </summary>
    public class ConnexionInfos
    {
        private static TypeEnv _envPmsi;
        public static TypeEnv EnvPmsi { get => _envPmsi; [MethodImpl(MethodImplOptions.NoInlining)]
        set
            {
                // Assigning the environment always rewrites Url; DEVEL and VALID get their own
                // hosts, and any other value falls back to the production host, unless the PortailUrl
                // setting names the portal.
                _envPmsi = value;
                if (_envPmsi == TypeEnv.DEVEL)
                    Url = "https://devel2.quatevia.sante.fr";
                else if(_envPmsi == TypeEnv.VALID)
                    Url = "https://valid2.quatevia.sante.fr";
                else
                    Url = "https://pmsi2.quatevia.sante.fr";
                Url = System.Configuration.ConfigurationManager.AppSettings["PortailUrl"] ?? Url;
            }
        }
        private static string url;
        public static string Url { get => url; set => url = value; }
        private static string encodeLoginPwd;
        public static string EncodeLoginPwd { get => encodeLoginPwd; set => encodeLoginPwd = value; }
        /// <summary>
        /// Path relative to Url, appended to the environment host when requesting profiles.
        /// </summary>
        public static string UrlProfil = "/nex/fmpsy-profil-api/v1/profil";

        private static Profil selectedProfil;
        public static Profil SelectedProfil { get => selectedProfil; set => selectedProfil = value; }

        private static TypeDeconnexion typeDeconnexion = TypeDeconnexion.NONE;
        public static TypeDeconnexion TypeDeconnexion { get => typeDeconnexion; set => typeDeconnexion = value; }
    }
}

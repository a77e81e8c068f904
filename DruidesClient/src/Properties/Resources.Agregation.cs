// The text resources that the callers (GestionBase, McoAgregerJsonSrv) read and the generated
// part lacks. Record types follow the codes McoAgregerJsonSrv.NonRattachesSejours gives each supplementary file.
namespace DruidesClient.Properties
{
    internal partial class Resources
    {
        /// <summary>Chaîne de connexion SQLite, {0} = fichier de la base.</summary>
        internal static string CONNEX_SOURCE_1 => "Data Source={0}";
        internal static string pointvir => ";";
        internal static string regexsautdeligne => "\r\n|\r|\n";
        internal static string anneePic2020 => "2020";
        internal static string AhnonRattacheAnoelies => "AH_NON_RATTACHE";
        internal static string ahOut => "Enregistrement non rattaché à un séjour";
        internal static string anohosp => "1";
        internal static string dmi => "7";
        internal static string po => "8";
        internal static string pie => "9";
        internal static string dip => "10";
        internal static string med => "11";
        internal static string medOqn => "11";
        internal static string maisnaiss => "12";
        internal static string ivg => "13";
        internal static string medacan => "14";
        internal static string medacanOqn => "14";
        internal static string transp => "18";
        internal static string medAtu => "19";
        internal static string immuno => "20";
    }
}

// Written from its callers (ucMcoSejours): the titles of the stays screen's file fields, and the two
// values its HOSP-PMSI option is saved as ("1"/"0", as the Lamda stays screen saves the same option).
namespace DruidesClient.Properties
{
    internal partial class Resources
    {
        internal static string MCOSEJ_RSS => "Fichier RSS";
        internal static string MCOSEJ_UM => "Fichier UM";
        internal static string MCOSEJ_MED => "Fichier MED";
        internal static string MCOSEJ_MEDAPAC => "Fichier MEDAPAC";
        internal static string MCOSEJ_DMI => "Fichier DMI";
        internal static string MCOSEJ_PO => "Fichier PO";
        internal static string MCOSEJ_PIE => "Fichier PIE";
        internal static string MCOSEJ_DIP => "Fichier DIP";
        internal static string MCOSEJ_MAISNAISS => "Fichier MAISONNAISS";
        internal static string MCOSEJ_MEDACAN => "Fichier MEDACAN";
        internal static string MCOSEJ_TRANSP => "Fichier FCTRANSP";
        internal static string MCOSEJ_ANOHOSP => "Fichier ANOHOSP";
        internal static string MCOSEJ_HOSPPMSI => "Fichier HOSP_PMSI";
        internal static string MCOSEJ_CARTCELLSPATIENT => "Fichier CAR-T Cells patient";
        internal static string MCOSEJ_CARTCELLSSUIVI => "Fichier CAR-T Cells suivi";
        internal static string MCOSEJ_MEDCANCER => "Fichier MED cancer";
        internal static string MCOSEJ_IMMUNO => "Fichier IMMUNO";
        internal static string MCOSEJ_DMINTRAGHS => "Fichier DM intra-GHS";
        internal static string OptimisationImportTrue => "1";
        internal static string OptimisationImportFalse => "0";
    }
}

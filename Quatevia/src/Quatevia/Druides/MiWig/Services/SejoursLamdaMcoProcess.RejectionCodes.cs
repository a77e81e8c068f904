// Written for the build: record types, codes and texts of the PORG, DIP and DMI rejections SejoursLamdaMcoProcess.PorgDipMedCancer
// makes (their namespace, Quatevia.Druides.Verif.ProgHosp.Utils, exists nowhere; as a namespace it would hide the
// "Verif" alias RsfOqnMcoProcess.DatexpAndSejours uses, so they stand here).
namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursLamdaMcoProcess
    {
        private static class AliasType
        {
            public const string SyntaxeAlias = SharedPorgMcoDgf.Utils.Constants.RECORD_TYPE;
            public const string DipAlias = SharedDipMcoDgf.Utils.Constants.RECORD_TYPE;
            public const string DmiAlias = SharedDmiMcoDgf.Utils.Constants.RECORD_TYPE;
        }

        private static class ErrorCodes
        {
            public const string ToolsDossierInconsistant = "TYPPRE";
            public const string LongueurPorgIncorrecte = "ETEDET";
        }

        private static class ErrorMessages
        {
            public const string ToolsDossierInconsistant = "Type de prestation inconnu";
            public const string PrestationDipInconnue = "Type de prestation DIP inconnu";
            public const string LongueurPorgIncorrecte = "Longueur de l'enregistrement non conforme";
        }
    }
}

// Stand-ins written for the build: the constant holders and JSON wrappers the *McoProcess pieces name and that
// no part of the tree holds. Values come from their names and from what the sibling processes write in the same place.
namespace Serialization2
{
    /// <summary>Wraps one object so a rejected item is logged as {"Value": ...} in a VerifStatus' Data.</summary>
    public class JsonWrapper<T>
    {
        public T Value { get; }
        public JsonWrapper(T value) { Value = value; }
    }
}

namespace Quatevia.Druides.MiWig.Services.Utilities
{
    /// <summary>Entry and exit dates of a stay, as logged with a date-order rejection.</summary>
    public class DatePair<T1, T2>
    {
        public T1 DateEntree { get; }
        public T2 DateSortie { get; }
        public DatePair(T1 dateEntree, T2 dateSortie) { DateEntree = dateEntree; DateSortie = dateSortie; }
    }
}

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursMcoProcess
    {
        /// <summary>Names of the files the Sejours MCO run writes for its control log (the pieces name them from
        /// Sejours.Mco.Process.Constants, a namespace nothing holds).</summary>
        internal static class Constants
        {
            public const string TMPLOGSFOLDER = "Druides_Logs";
            public const string NOM_FICHIER_LOG_SQLITE = "_LOG_";
            public const string SQLITE_EXT = ".sqlite";
            public const string ZIP_EXT = ".zip";
            public const string LeTraceMessage = "\r\n";
        }
    }
}

namespace Quatevia.Druides.MiWig.Shared
{
    /// <summary>Codes of the rejections a DATEXP item gets before it reaches its checks.</summary>
    public static class ErrorCodes
    {
        public const string E_MOC_HORSPERIOD = "E_MOC_HORSPERIOD";
        public const string E_MOC_NOTATYPPEDATEX = "E_MOC_NOTATYPPEDATEX";
    }
}

namespace Quatevia.Druides.MiWigMiPg.Services
{
    /// <summary>Type, codes and texts of the FICHCOMP MED rejections of the Sejours MCO run.</summary>
    public static class GraphClientService
    {
        public const string RECORD_TYPE = SharedMedMcoDgf.Utils.Constants.RECORD_TYPE;
        public const string CODE_TYPE_PRESTA_INCONNU = "-224";
        public const string MSG_TYPE_PRESTA_INCONNU = "Type de prestation inconnu";
        public const string LOTYPEPRESTATRE = "TypePresta : ";
        public const string ANALYSE_FICHIER_BRUT_PAS_LONGUEUR = "-33";
        public const string MSG_LONGUEUR_NON_CONFORME = "Longueur de ligne non conforme";
        public const string TYPELENGTH = "Longueur : ";
        public const string MED_LOG_LENGTH = ", attendu : ";
    }
}

namespace Quatevia.Druides.MiWig.Services
{
    /// <summary>Code and text of the FICHCOMP rejections the Sejours MCO run makes itself.</summary>
    internal static class LoggingWig
    {
        public static readonly (string Code, string Message) TransUnauthorizedLength = ("ETEDET", "Longueur de ligne non conforme");
        public static readonly (string Code, string Message) RuleAppliedOnError = ("TYPPRE", "Type de prestation non conforme");
    }
}

namespace Quatevia.Druides.MiWig.Services
{
    /// <summary>Campaign years (nomenclature versions) the Sejours Lamda run gives a stay by its exit date.</summary>
    internal static class WigSejLamda
    {
        internal static class WigSejQueryDico
        {
            public const int Seuilbase24_03 = 2024;
            public const int Seuilbase23_1 = 2023;
            public const int Seuilbase22_1 = 2022;
            public const int Seuilbase21_1 = 2021;
        }
    }
}

namespace Quatevia.Magiclib._2016.Datagora.Models
{
    /// <summary>Record type and texts of the FICHCOMP MED rejections of the Sejours Lamda run.</summary>
    public static class DisplayCode
    {
        public const string D_0301 = SharedMedMcoDgf.Utils.Constants.RECORD_TYPE;
    }

    public static class T_MedMcoDgf
    {
        public const string MessagefromWeb664 = "Type de prestation inconnu";
        public const string MessageFromWeb639 = "Longueur de ligne non conforme";
    }
}

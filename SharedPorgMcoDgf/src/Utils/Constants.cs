/*
 * Holds fixed record lengths and field widths in Longueur, and the archive type, file extension,
 * record type and two message topic names in Constants.
 */
namespace SharedPorgMcoDgf.Utils
{
    public static class Longueur
    {
        public const int RECORD_LENGTH = 92;
        public const int RECORD_MIN_LENGTH = 82;
        public const int LG_FINESS_PMSI = 9;
        public const int LG_TYP_PRESTA = 2;
        public const int LG_NUM_ADMIN = 20;
        public const int LG_DATE_REAL = 8;
        public const int LG_CODE = 15;
        public const int LG_NOMBRE = 10;
    }

    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "genrsa";
        public const string EPMSI_FILEEXT = "porg";
        public const string RECORD_TYPE = "FICHCOMP.PORG.MCO.DGF";
        /// <summary>
        /// Both topic names are the RECORD_TYPE value followed by a dot and a suffix.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = "FICHCOMP.PORG.MCO.DGF.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "FICHCOMP.PORG.MCO.DGF.VERIFIED";
    }
}

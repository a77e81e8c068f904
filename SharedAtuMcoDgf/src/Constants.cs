/*
 * Holds shared constants: identifiers for one record type and its archive file, message topic
 * names built from that record type, and fixed widths of record fields.
 */
namespace SharedAtuMcoDgf.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "genrsa";

        public const string EPMSI_FILEEXT = "medatu";

        public const string RECORD_TYPE = "FICHCOMP.MEDATU.MCO.DGF";

        /// <summary>
        /// Topics are the record type plus a suffix, so renaming RECORD_TYPE renames both, e.g.
        /// "FICHCOMP.MEDATU.MCO.DGF.ORIGINAL".
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = RECORD_TYPE + ".ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = RECORD_TYPE + ".VERIFIED";
    }

    public static class Longueur
    {
        /// <summary>
        /// Widths are counts of characters per field.
        /// </summary>
        public const int RECORD_LENGTH = 105;
        public const int LG_FINESS_PMSI = 9;
        public const int LG_TYP_PRESTA = 2;
        public const int LG_NUM_ADMIN = 20;
        public const int LG_DATE_ADMIN = 8;
        public const int LG_UCD = 15;
        public const int LG_QTE_ADMIN = 10;
        public const int LG_PRIX = 10;
        public const int LG_VALID = 1;
        public const int LG_INDIC = 7;
    }
}

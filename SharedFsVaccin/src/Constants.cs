/*
 * Fixed-width record layout: a file type code, archive and extension names, message topic names,
 * and the start offset and width of each field in one record line.
 */
namespace SharedFsVaccin.Utils
{
    public static class Constants
    {
        public const string TYPE_FICHIER = "G69";
        public const string EPMSI_ARCHIVETYPE = "vac";
        public const string EPMSI_FILEEXT = "vac";
        public const string RECORD_TYPE = "FICHSUP.VACCIN.MCO";
        public const string MESSAGE_ORIGINAL_TOPIC = "FICHSUP.VACCIN.MCO.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "FICHSUP.VACCIN.MCO.VERIFIED";

        /// <summary>
        /// Offsets are zero-based and leave no gaps: the last field starts at 16 and is 10 wide,
        /// ending at 26, which equals RECORD_LENGTH.
        /// </summary>
        public const int POS_TYP_FIC = 9;
        public const int POS_FINESS_PMSI = 0;
        public const int POS_PRESTA = 12;
        public const int POS_PERIODE = 15;
        public const int POS_NB_PRESTA = 16;
        public const int RECORD_LENGTH = 26;

        /// <summary>
        /// Each width pairs with the offset of the same suffix.
        /// </summary>
        public const int LG_TYP_FIC = 3;
        public const int LG_FINESS_PMSI = 9;
        public const int LG_PRESTA = 3;
        public const int LG_PERIODE = 1;
        public const int LG_NB_PRESTA = 10;
    }
}

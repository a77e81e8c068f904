/*
 * Holds the record type, message topic names and the fixed-width field layout of a 26-character
 * record.
 */
namespace SharedFsMonkeyPox.Utils
{
    public static class Constants
    {
        public const string TYPE_FICHIER = "G75";//Ressource
        public const string EPMSI_ARCHIVETYPE = "mkp";//File
        public const string EPMSI_FILEEXT = "mkp";//File
        public const string RECORD_TYPE = "FICHSUP.MKP.MCO";
        public const string MESSAGE_ORIGINAL_TOPIC = "FICHSUP.MKP.MCO.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "FICHSUP.MKP.MCO.VERIFIED";

        /// <summary>
        /// Zero-based start offsets with no gaps between fields: the field at 0 has length 9, so
        /// the next one starts at 9.
        /// </summary>
        public const int POS_TYP_FIC = 9;
        public const int POS_FINESS_PMSI = 0;
        public const int POS_PRESTA = 12;
        public const int POS_PERIODE = 15;
        public const int POS_NB_PRESTA = 16;

        /// <summary>
        /// The last field starts at 16 with length 10, and 16 + 10 gives this record length.
        /// </summary>
        public const int RECORD_LENGTH = 26;
        public const int LG_TYP_FIC = 3;
        public const int LG_FINESS_PMSI = 9;
        public const int LG_PRESTA = 3;
        public const int LG_PERIODE = 1;
        public const int LG_NB_PRESTA = 10;
    }
}

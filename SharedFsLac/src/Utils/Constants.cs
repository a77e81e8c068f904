/*
 * Holds the fixed layout of one record line: archive type and file extension, record type, message
 * topic names, and the zero-based offset and width of each field; each field starts where the
 * previous one ends.
 */
namespace SharedFsLac.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "lac";
        public const string EPMSI_FILEEXT = "lac";

        public const string RECORD_TYPE = "FICHSUP.LAC.MCO";
        /// <summary>
        /// The original and verified topic names extend the record type with a suffix.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = "FICHSUP.LAC.MCO.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "FICHSUP.LAC.MCO.VERIFIED";

        //Position of Individual Fields - DO NOT MODIFY
        public const int POS_TYP_FIC = 18;
        /// <summary>
        /// Offsets follow reading order, not declaration order: the two 9-wide identifiers fill
        /// 0–17, the type takes 18–20, and the year starts at 21.
        /// </summary>
        public const int POS_FINESS_PMSI = 0;
        public const int POS_FINESS_GEO = 9;
        public const int POS_ANNEE = 21;
        public const int POS_PERIODE = 25;
        public const int POS_QTELAITDONPERSONALISE = 27;
        public const int POS_QTELAITDONANONYME = 34;
        public const int POS_QTELAITCONGELEDONPERSONNALISE = 41;
        public const int POS_QTELAITCONGELEDONANONYME = 48;
        public const int POS_QTELAITCONGELETOTDONANONYME = 55;
        public const int POS_QTELAITCONGELEVENDU = 62;
        public const int POS_QTELAITCONGELECONSO = 69;
        public const int POS_QTELAITLYOCONSO = 76;
        /// <summary>
        /// Equals the last offset plus its width, 76 + 7 = 83.
        /// </summary>
        public const int RECORD_LENGTH = 83;

        //Maximum Length of Individual Fields - DO NOT MODIFY
        public const int LG_TYP_FIC = 3;
        public const int LG_FINESS_PMSI = 9;
        public const int LG_FINESS_GEO = 9;
        public const int LG_ANNEE = 4;
        public const int LG_PERIODE = 2;
        /// <summary>
        /// The eight quantity fields are 7 wide each, so they start at 27, 34, 41 and so on up to
        /// 76.
        /// </summary>
        public const int LG_QTELAITDONPERSONALISE = 7;
        public const int LG_QTELAITDONANONYME = 7;
        public const int LG_QTELAITCONGELEDONPERSONNALISE = 7;
        public const int LG_QTELAITCONGELEDONANONYME = 7;
        public const int LG_QTELAITCONGELETOTDONANONYME = 7;
        public const int LG_QTELAITCONGELEVENDU = 7;
        public const int LG_QTELAITCONGELECONSO = 7;
        public const int LG_QTELAITLYOCONSO = 7;
    }
}

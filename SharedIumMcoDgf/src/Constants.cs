/*
 * Holds the identifiers for the record type, file extension and message topics, plus the
 * zero-based offset and width of each of the six fields in a fixed-width record.
 */
namespace SharedIumMcoDgf.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "genrsa";
        public const string EPMSI_FILEEXT = "ium";
        public const string RECORD_TYPE = "IUM.MCO.DGF";
        public const string MESSAGE_ORIGINAL_TOPIC = "IUM.MCO.DGF.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "IUM.MCO.DGF.VERIFIED";
        /// <summary>
        /// Each offset is the previous offset plus that field's width, so the fields run back to
        /// back: 0+4=4, 4+9=13, 13+3=16, 16+8=24, 24+3=27.
        /// </summary>
        public const int POS_NUM_UM = 0;
        public const int POS_FINESS_GEO = 4;
        public const int POS_TYP_AUTO = 13;
        public const int POS_DATE_EFFET = 16;
        public const int POS_NB_LITS = 24;
        public const int POS_MODE_HOSP = 27;
        /// <summary>
        /// Equals POS_MODE_HOSP plus LG_MODE_HOSP (27+1=28); widening any field means shifting
        /// every later offset and this length.
        /// </summary>
        public const int RECORD_LENGTH = 28;
        /// <summary>
        /// Four characters longer than RECORD_LENGTH.
        /// </summary>
        public const int RECORD_LENGTH_AUTORISEE = 32;
        public const int LG_NUM_UM = 4;
        public const int LG_FINESS_GEO = 9;
        public const int LG_TYP_AUTO = 3;
        public const int LG_DATE_EFFET = 8;
        public const int LG_NB_LITS = 3;
        public const int LG_MODE_HOSP = 1;
    }
}

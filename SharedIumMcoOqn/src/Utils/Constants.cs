namespace SharedIumMcoOqn.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "agraf";
        public const string EPMSI_FILEEXT = "ium";
        public const string EPMSI_FILEEXT_DIA = "ium_dia";
        public const string RECORD_TYPE = "IUM.MCO.OQN";
        public const string MESSAGE_ORIGINAL_TOPIC = "IUM.MCO.OQN.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "IUM.MCO.OQN.VERIFIED";

        /// <summary>
        /// Zero-based start offsets of the fields in a fixed-width record, listed in order with no
        /// gaps between fields.
        /// </summary>
        public const int POS_NUM_UM = 0;
        public const int POS_FINESS_GEO = 4;
        public const int POS_TYP_AUTO = 13;
        public const int POS_DATE_EFFET = 16;
        public const int POS_NB_LITS = 24;
        public const int POS_MODE_HOSP = 27;

        /// <summary>
        /// Total record width; the last field starts at 27, so it gets the final character.
        /// </summary>
        public const int RECORD_LENGTH = 28;

        /// <summary>
        /// Each length is the next field's start minus this one's, e.g. FINESS_GEO spans 13 - 4 = 9
        /// characters, so moving one position changes two lengths.
        /// </summary>
        public const int LG_NUM_UM = POS_FINESS_GEO - POS_NUM_UM;
        public const int LG_FINESS_GEO = POS_TYP_AUTO - POS_FINESS_GEO;
        public const int LG_TYP_AUTO = POS_DATE_EFFET - POS_TYP_AUTO;
        public const int LG_DATE_EFFET = POS_NB_LITS - POS_DATE_EFFET;
        public const int LG_NB_LITS = POS_MODE_HOSP - POS_NB_LITS;
        /// <summary>
        /// The last field runs to the record end, giving 28 - 27 = 1 character.
        /// </summary>
        public const int LG_MODE_HOSP = RECORD_LENGTH - POS_MODE_HOSP;
    }
}

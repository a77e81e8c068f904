namespace SharedFsRihnd.Utils
{
    /// <summary>
    /// Constants.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// EPMSI_ARCHIVETYPE.
        /// </summary>
        public const string EPMSI_ARCHIVETYPE = "bphn";

        /// <summary>
        /// EPMSI_FILEEXT.
        /// </summary>
        public const string EPMSI_FILEEXT = "bphn_conso";

        /// <summary>
        /// RECORD_TYPE.
        /// </summary>
        public const string RECORD_TYPE = "FICHSUP.RIHNDEM.MCO";

        /// <summary>
        /// MESSAGE_ORIGINAL_TOPIC.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = "FICHSUP.RIHNDEM.MCO.ORIGINAL";

        /// <summary>
        /// MESSAGE_VERIFIED_TOPIC.
        /// </summary>
        public const string MESSAGE_VERIFIED_TOPIC = "FICHSUP.RIHNDEM.MCO.VERIFIED";

        /// <summary>
        /// POS_TYP_FIC.
        /// </summary>
        public const int POS_TYP_FIC = 9;

        /// <summary>
        /// POS_FINESS_PMSI.
        /// </summary>
        public const int POS_FINESS_PMSI = 0;

        /// <summary>
        /// POS_ANNEE.
        /// </summary>
        public const int POS_ANNEE = 12;

        /// <summary>
        /// POS_PERIODE.
        /// </summary>
        public const int POS_PERIODE = 16;

        /// <summary>
        /// POS_FINESSPROD.
        /// </summary>
        public const int POS_FINESSPROD = 18;

        /// <summary>
        /// POS_CODE.
        /// </summary>
        public const int POS_CODE = 27;

        /// <summary>
        /// POS_NOMBRE.
        /// </summary>
        public const int POS_NOMBRE = 31;

        /// <summary>
        /// POS_MONTANT.
        /// </summary>
        public const int POS_MONTANT = 41;

        /// <summary>
        /// RECORD_LENGTH.
        /// </summary>
        public const int RECORD_LENGTH = 51;

        /// <summary>
        /// LG_TYP_FIC.
        /// </summary>
        public const int LG_TYP_FIC = 3;

        /// <summary>
        /// LG_FINESS_PMSI.
        /// </summary>
        public const int LG_FINESS_PMSI = 9;

        /// <summary>
        /// LG_ANNEE.
        /// </summary>
        public const int LG_ANNEE = 4;

        /// <summary>
        /// LG_PERIODE.
        /// </summary>
        public const int LG_PERIODE = 2;

        /// <summary>
        /// LG_FINESSPROD.
        /// </summary>
        public const int LG_FINESSPROD = 9;

        /// <summary>
        /// LG_CODE.
        /// </summary>
        public const int LG_CODE = 4;

        /// <summary>
        /// LG_NOMBRE.
        /// </summary>
        public const int LG_NOMBRE = 10;

        /// <summary>
        /// LG_MONTANT.
        /// </summary>
        public const int LG_MONTANT = 10;
    }
}

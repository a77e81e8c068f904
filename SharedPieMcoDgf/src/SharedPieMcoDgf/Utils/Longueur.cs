namespace SharedPieMcoDgf.Utils
{
    /// <summary>
    /// length of the items of the epmsi file
    /// </summary>
    public static class Longueur
    {
        #region record
        /// <summary>
        /// length of the important part of the record
        /// </summary>
        public const int RECORD_LENGTH = 92;
        /// <summary>
        /// length of the part that has to exist so you can check the version and the record is not verified
        /// </summary>
        public const int RECORD_MIN_LENGTH = 82;
        #endregion
        /// <summary>
        /// length of the FINESS
        /// </summary>
        public const int LG_FINESS_PMSI = 9;
        /// <summary>
        /// length of a type of delivery
        /// </summary>
        public const int LG_TYP_PRESTA = 2;
        /// <summary>
        /// length of the number of the admin
        /// </summary>
        public const int LG_NUM_ADMIN = 20;
        /// <summary>
        /// length of the start date of the delivery
        /// </summary>
        public const int LG_DATE_DEB_PRESTA = 8;
        /// <summary>
        /// length of the end date of the delivery
        /// </summary>
        public const int LG_DATE_FIN_PRESTA = 8;
        /// <summary>
        /// length of the code of the delivery
        /// </summary>
        public const int LG_CODE = 15;
        /// <summary>
        /// Length of the count field. The seven field lengths add up to 72 (9+2+20+8+8+15+10),
        /// which is below RECORD_MIN_LENGTH (82) and RECORD_LENGTH (92). If a field size changes,
        /// check that the sum and the record lengths still agree.
        /// </summary>
        public const int LG_NB_SUP = 10;
    }

}

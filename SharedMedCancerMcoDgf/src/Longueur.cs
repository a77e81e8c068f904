using JetBrains.Annotations;

namespace SharedMedCancerMcoDgf.Utils
{
    /// <summary>
    /// Widths in characters of each fixed-width record field, in record order.
    /// </summary>
    public static class Longueur
    {
        /// <summary>
        /// Total length of one fixed-width record.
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

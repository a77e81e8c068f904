/*
 * Holds compile-time integer lengths: a total record length of 92 and a width for each separate
 * field.
 */
namespace SharedDmiMcoDgf.Utils
{
    public static class Longueur
    {
        public const int RECORD_LENGTH = 92;
        /// <summary>
        /// These are const, so callers in other assemblies copy the values in when they build and
        /// must be rebuilt to see a change.
        /// </summary>
        public const int LG_FINESS_PMSI = 9;
        public const int LG_TYP_PRESTA = 2;
        public const int LG_NUM_ADMIN = 20;
        public const int LG_DATE_POSE = 8;
        public const int LG_CODE = 15;
        public const int LG_NB_POSE = 10;
        public const int LG_MNT_PAYE = 10;
    }
}

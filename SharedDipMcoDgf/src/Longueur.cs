/*
 * Declares integer length constants: a full record length of 92, a lower minimum of 82, and the
 * width of each individual field.
 */
namespace SharedDipMcoDgf.Utils
{
    public static class Longueur
    {
        public const int RECORD_LENGTH = 92;

        public const int RECORD_MIN_LENGTH = 82;

        public const int LG_FINESS_PMSI = 9;

        public const int LG_TYP_PRESTA = 2;

        public const int LG_NUM_ADMIN = 20;

        public const int LG_DATE_DEBSEJ = 8;

        public const int LG_DATE_FINSEJ = 8;

        public const int LG_CODE = 15;

        public const int LG_NB_SUP = 10;
    }
}

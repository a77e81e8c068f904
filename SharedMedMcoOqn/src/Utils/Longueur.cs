/*
 * Field lengths of the 105-character record, matching the LG_ values in Constants and adding a
 * 9-character first field, which fits the type field starting at position 9.
 */
using System;

namespace SharedMedMcoOqn.Utils
{
    public static class Longueur
    {
        public const Int32 RECORD_LENGTH = 105;

        public const Int32 LG_FINESS_PMSI = 9;
        public const Int32 LG_TYP_PRESTA = 2;
        public const Int32 LG_NUM_ADMIN = 20;
        public const Int32 LG_DATE_ADMIN = 8;
        public const Int32 LG_UCD = 15;
        public const Int32 LG_QTE_ADMIN = 10;
        public const Int32 LG_PRIX = 10;
        public const Int32 LG_VALID = 1;
        public const Int32 LG_INDIC = 7;
    }
}

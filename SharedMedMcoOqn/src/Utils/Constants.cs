/*
 * Fixed-width layout and naming constants for one record type: archive type and file extension,
 * message topic names, and each field's start position and length in a 105-character line.
 */
using System;

namespace SharedMedMcoOqn.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "genrsa";
        public const string EPMSI_FILEEXT = "med";

        public const string RECORD_TYPE = "FICHCOMP.MED.MCO.OQN";
        /// <summary>
        /// Topic names append a suffix to the record type, for example
        /// "FICHCOMP.MED.MCO.OQN.VERIFIED".
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = RECORD_TYPE + ".ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = RECORD_TYPE + ".VERIFIED";

        /// <summary>
        /// Positions are contiguous: each one equals the previous position plus that field's
        /// length, for example 11 + 20 = 31.
        /// </summary>
        public const Int32 POS_TYP_PRESTA = 9;
        public const Int32 POS_NUM_ADMIN = 11;
        public const Int32 POS_DATE_ADMIN = 31;
        public const Int32 POS_UCD = 39;
        public const Int32 POS_QTE_ADMIN = 54;
        public const Int32 POS_PRIX = 64;
        public const Int32 POS_VALID = 74;
        public const Int32 POS_INDIC = 75;
        public const Int32 RECORD_LENGTH = 105;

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

/*
 * Names the archive type, file extension, record type and message topics, and gives the field
 * offsets and lengths of one fixed-width record.
 */
using System;

namespace SharedFsUsmp.Utils
{
    public static class Constants
    {
        public const String EPMSI_ARCHIVETYPE = "usmp";
        public const String EPMSI_FILEEXT = "usmp";
        public const String RECORD_TYPE = "FICHSUP.USMP.MCO";
        public const String MESSAGE_ORIGINAL_TOPIC = "FICHSUP.USMP.MCO.ORIGINAL";
        public const String MESSAGE_VERIFIED_TOPIC = "FICHSUP.USMP.MCO.VERIFIED";
        /// <summary>
        /// Offsets count from zero, and the fields sit end to end: for example 12+4 gives 16, where
        /// the period starts.
        /// </summary>
        public const int POS_TYP_FIC = 9;
        public const int POS_FINESS_PMSI = 0;
        public const int POS_ANNEE = 12;
        public const int POS_PERIODE = 16;
        public const int POS_CODEUCD = 18;
        public const int POS_MONTANTTOTALTTC = 31;
        /// <summary>
        /// The last field ends exactly here: 31+9 gives 40.
        /// </summary>
        public const int RECORD_LENGTH = 40;
        public const int LG_TYP_FIC = 3;
        public const int LG_FINESS_PMSI = 9;
        public const int LG_ANNEE = 4;
        public const int LG_PERIODE = 2;
        public const int LG_CODEUCD = 13;
        public const int LG_MONTANTTOTALTTC = 9;
    }
}

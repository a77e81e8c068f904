/*
 * Holds the fixed settings for the smur archive: the archive type and file extension, the record
 * type and message topic names, and the zero-based start positions and widths of the fields in a
 * 45-character record.
 */
namespace SharedFsSmur.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "smur";
        public const string EPMSI_FILEEXT = "smur";

        // Scenario Indexation
        public const string RECORD_TYPE = "FICHSUP.SMUR.MCO";
        public const string MESSAGE_ORIGINAL_TOPIC = "FICHSUP.SMUR.MCO.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "FICHSUP.SMUR.MCO.VERIFIED";

        // Description des enregistrements
        // Position
        public const int POS_TYP_FIC = 9;
        /// <summary>
        /// The fields sit end to end, so each start is the previous start plus its width, for
        /// example 16 + 2 = 18 for FINESS_SMUR.
        /// </summary>
        public const int POS_FINESS_PMSI = 0;
        public const int POS_ANNEE = 12;
        public const int POS_PERIODE = 16;
        public const int POS_FINESS_SMUR = 18;
        public const int POS_NBSORTIESPRIMAIRES = 27;
        public const int POS_NBSORTIESSECONDAIRES = 33;
        public const int POS_NBTIIH = 39;
        /// <summary>
        /// This equals the last start plus its width: 39 + 6 = 45.
        /// </summary>
        public const int RECORD_LENGTH = 45;

        // Longuer
        public const int LG_TYP_FIC = 3;
        public const int LG_FINESS_PMSI = 9;
        public const int LG_ANNEE = 4;
        public const int LG_PERIODE = 2;
        public const int LG_FINESS_SMUR = 9;
        /// <summary>
        /// Each width pairs with the POS_ constant of the same name, so layout changes must update
        /// both.
        /// </summary>
        public const int LG_NBSORTIESSECONDAIRES = 6;
        public const int LG_NBSORTIESPRIMAIRES = 6;
        public const int LG_NBTIIH = 6;
    }
}

/*
 * Holds compile-time string constants: archive type names, file extensions, a record type name
 * with two topic names built from it, and bounds of yearly format periods.
 */
namespace SharedRsfMcoOqn.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "ano-rsa-fact-rsfa";
        public const string EPMSI_ARCHIVETYPE_DIA = "ano-rsa-fact-rsfa-dia";
        public const string EPMSI_FILEEXT_RSFA = "rsfa";
        public const string EPMSI_FILEEXT_ANO = "ano";
        public const string RECORD_TYPE = "RSF.MCO.OQN";
        /// <summary>
        /// Concatenation gives "RSF.MCO.OQN.ORIGINAL" here, so renaming RECORD_TYPE renames both
        /// topics.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = RECORD_TYPE + ".ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = RECORD_TYPE + ".VERIFIED";
        // Versionning
        // Formats RS 2021
        public const string FORMAT_DATE_DEBUT_2021 = "20210301";
        /// <summary>
        /// Dates read as yyyyMMdd; this end follows the 2022 start, so January–February 2022 falls
        /// in both periods.
        /// </summary>
        public const string FORMAT_DATE_FIN_2021 = "20220228";
        // Formats RS 2022
        public const string FORMAT_DATE_DEBUT_2022 = "20220101";
        public const string FORMAT_DATE_FIN_2022 = "20230228";
        // Formats RS 2023
        public const string FORMAT_DATE_DEBUT_2023 = "20230101";
        public const string FORMAT_DATE_FIN_2023 = "20240228";

        // Formats RS 2024
        public const string FORMAT_DATE_DEBUT_2024 = "20240101";
        public const string FORMAT_DATE_FIN_2024 = "20241231";

    }
}

/*
 * Holds the archive type, file extension and Kafka record-type and topic names that the Dgf
 * processing shares.
 */
namespace SharedMedMcoDgf.Utils
{
    /// <summary>
    /// Constantes applicatives des traitements Dgf
    /// </summary>
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "genrsa";
        public const string EPMSI_FILEEXT = "med";

        // Constantes KAFKA
        public const string RECORD_TYPE = "FICHCOMP.MED.MCO.DGF";
        /// <summary>
        /// Both topic names are built by suffixing RECORD_TYPE, so changing it renames both topics.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = RECORD_TYPE + ".ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = RECORD_TYPE + ".VERIFIED";
    }
}

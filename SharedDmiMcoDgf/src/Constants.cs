/*
 * Holds shared compile-time string constants: an archive type, a file extension, a record type,
 * and two topic names built from that record type.
 */
namespace SharedDmiMcoDgf.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "genrsa";
        public const string EPMSI_FILEEXT = "dmip";

        public const string RECORD_TYPE = "FICHCOMP.DMI.MCO.DGF";
        /// <summary>
        /// Built by appending a suffix to the record type, which gives
        /// FICHCOMP.DMI.MCO.DGF.ORIGINAL.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = RECORD_TYPE + ".ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = RECORD_TYPE + ".VERIFIED";
    }
}

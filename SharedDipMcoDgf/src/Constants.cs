/*
 * Groups the shared string constants for this record type; both topic names are built at compile
 * time by appending a suffix to RECORD_TYPE.
 */
namespace SharedDipMcoDgf.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "genrsa";

        public const string EPMSI_FILEEXT = "diap";

        public const string RECORD_TYPE = "FICHCOMP.DIP.MCO.DGF";

        public const string MESSAGE_ORIGINAL_TOPIC = RECORD_TYPE + ".ORIGINAL";

        public const string MESSAGE_VERIFIED_TOPIC = RECORD_TYPE + ".VERIFIED";
    }
}

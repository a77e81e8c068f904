/*
 * Holds shared constants for RSS and RSA records: archive type names, the file extension, the
 * record type, four message topic names, format codes and the offset where a format code starts.
 */
namespace SharedRss.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "genrsa";
        public const string EPMSI_ARCHIVETYPE_LAMDA = "lamda-genrsa";
        public const string EPMSI_FILEEXT = "rsa";

        public const string RECORD_TYPE = "RSS.MCO";

        public const string MESSAGE_ORIGINAL_TOPIC        = "RSS.MCO.DGF.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC        = "RSS.MCO.DGF.VERIFIED";
        public const string MESSAGE_ORIGINAL_TOPIC_OQN    = "RSS.MCO.OQN.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC_OQN    = "RSS.MCO.OQN.VERIFIED";

        /// <summary>
        /// Every format code here is three characters, matching LongueurRsa.LG_RSA_FMT and
        /// LongueurRss.LG_FMT.
        /// </summary>
        public const string NUM_FMT_RSS_120 = "120";
        public const string NUM_FMT_RSS_121 = "121";
        public const string NUM_FMT_RSS_122 = "122";
        public const string NUM_FMT_RSA_226 = "226";
        public const string NUM_FMT_RSA_227 = "227";
        public const string NUM_FMT_RSA_228 = "228";
        public const int POS_RSA_FMT = 9;
        public const int POS_RSS_FMT = 9;

        public const string PSEUDO_DP = "RSSABS";
    }
}

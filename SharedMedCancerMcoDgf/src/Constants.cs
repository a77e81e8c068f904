using JetBrains.Annotations;

namespace SharedMedCancerMcoDgf.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "genrsa";
        public const string EPMSI_FILEEXT = "medacan";
        public const string RECORD_TYPE = "FICHCOMP.MEDCANCER.MCO.DGF";
        /// <summary>
        /// Topics derive from RECORD_TYPE, giving "FICHCOMP.MEDCANCER.MCO.DGF.ORIGINAL" and
        /// ".VERIFIED", so renaming the record type renames both topics.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = RECORD_TYPE + ".ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = RECORD_TYPE + ".VERIFIED";
    }
}

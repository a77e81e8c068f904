namespace SharedPieMcoDgf.Utils
{
    /// <summary>
    /// constants of the project
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// archiveType for an EPMSI file
        /// </summary>
        public const string EPMSI_ARCHIVETYPE = "genrsa";
        /// <summary>
        /// archiveFileExt for an EPMSI file
        /// </summary>
        public const string EPMSI_FILEEXT = "pie";
        /// <summary>
        /// record type used for lasjnic
        /// </summary>
        public const string RECORD_TYPE = "FICHCOMP.PIE.MCO.DGF";
        /// <summary>
        /// topic used to get the initial message (the one inserted in Lasjnic)
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = "FICHCOMP.PIE.MCO.DGF.ORIGINAL";
        /// <summary>
        /// topic used to get the message once it has been modified (that is the expected result from ROK3)
        /// </summary>
        public const string MESSAGE_VERIFIED_TOPIC = "FICHCOMP.PIE.MCO.DGF.VERIFIED";
    }
}

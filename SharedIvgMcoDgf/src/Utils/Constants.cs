namespace SharedIvgMcoDgf.Utils
{
    /// <summary>
    /// Classe de fonctions offrant des constantes au composant
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Constante mentionnant le type d'archive pour les fichiers IVG
        /// </summary>
        public const string EPMSI_ARCHIVETYPE = "genrsa";

        /// <summary>
        /// Constante mentionnant l'extension des fichiers IVG
        /// </summary>
        public const string EPMSI_FILEEXT = "ivg";

        /// <summary>
        /// Constante du topic
        /// </summary>
        public const string RECORD_TYPE = "FICHCOMP.IVG.MCO.DGF";

        /// <summary>
        ///  Constante du topic
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = "FICHCOMP.IVG.MCO.DGF.ORIGINAL";

        /// <summary>
        ///  Constante du topic
        /// </summary>
        public const string MESSAGE_VERIFIED_TOPIC = "FICHCOMP.IVG.MCO.DGF.VERIFIED";
    }
}

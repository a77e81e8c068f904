using System;

namespace SharedTransMcoDgf.Utils
{
    /// <summary>
    /// Constant values
    /// </summary>
    public static class Constants
    {
        // EPMSI
        /// <summary>
        /// ArchiveType
        /// </summary>
        public const String EPMSI_ARCHIVETYPE = "genrsa";

        /// <summary>
        /// FileExtension
        /// </summary>
        public const String EPMSI_FILEEXT = "transport";

        /// <summary>
        /// Type d'enregistrement
        /// </summary>
        public const String RECORD_TYPE = "FICHCOMP.TRANS.MCO.DGF";

        /// <summary>
        /// Nom du sujet original
        /// </summary>
        public const String MESSAGE_ORIGINAL_TOPIC = "FICHCOMP.TRANS.MCO.DGF.ORIGINAL";

        /// <summary>
        /// Nom du sujet vérifié
        /// </summary>
        public const string MESSAGE_VERIFIED_TOPIC = "FICHCOMP.TRANS.MCO.DGF.VERIFIED";
    }

    /// <summary>
    /// Longueur des champs
    /// </summary>
    public static class Longueur
    {
        // Record Length
        /// <summary>
        /// Longueur d'un enregistrement
        /// </summary>
        public const Int32 RECORD_LENGTH = 63;

        /// <summary>
        /// Finess de l'établissement
        /// </summary>
        public const Int32 LG_FINESS_PMSI = 9;

        /// <summary>
        /// Longueur du type de presta
        /// </summary>
        public const Int32 LG_TYP_PRESTA = 2;

        /// <summary>
        /// Longueur de l'identifiant unique d'une ligne du fichier
        /// </summary>
        public const Int32 LG_NUM_ADMIN = 20;

        /// <summary>
        /// Longueur de la date de l'expédition
        /// </summary>
        public const int LG_DATE_TRANS_ALLER = 8;

        /// <summary>
        /// Longueur du code forfait
        /// </summary>
        public const Int32 LG_CODE_FORFAIT = 3;

        /// <summary>
        /// Longueur du Classement des Distributions
        /// </summary>
        public const Int32 LG_CLAS_DIST = 2;
    }
}

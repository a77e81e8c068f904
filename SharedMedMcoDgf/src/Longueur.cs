namespace SharedMedMcoDgf.Utils
{
    /// <summary>
    /// Constantes de longueur/positions des champs du fichier plat
    /// </summary>
    public static class Longueur
    {
        /// <summary>
        /// Longueur de l'enregistrement
        /// </summary>
        public const int RECORD_LENGTH = 105;

        // Taille des données pour les valeurs fixes

        /// <summary>
        /// Longueur du FINESS PMSI enétablissement - ID_ETAB
        /// </summary>
        public const int LG_FINESS_PMSI = 9;

        // Taille des données pour les valeurs variables

        /// <summary>
        /// Longueur du type de prestation
        /// </summary>
        public const int LG_TYP_PRESTA = 2;

        /// <summary>
        /// Longueur du numéro administratif
        /// </summary>
        public const int LG_NUM_ADMIN = 20;

        /// <summary>
        /// Longueur de la date de l'administration (AAAAMMJJ)
        /// </summary>
        public const int LG_DATE_ADMIN = 8;

        /// <summary>
        /// Longueur de l'Ucd
        /// </summary>
        public const int LG_UCD = 15;

        /// <summary>
        /// Longueur de la quantité administrée
        /// </summary>
        public const int LG_QTE_ADMIN = 10;

        /// <summary>
        /// Longueur du prix HT (2 chiffres après la virgule)
        /// </summary>
        public const int LG_PRIX = 10;

        /// <summary>
        /// Longueur d'une validation
        /// </summary>
        public const int LG_VALID = 1;

        /// <summary>
        /// Longueur d'un indicateur
        /// </summary>
        public const int LG_INDIC = 7;
    }
}

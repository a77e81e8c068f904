using System;

namespace SharedMedCancerMcoOqn.Utils
{
    /// <summary>
    /// Description des longueurs des champs du type d'enregistrement
    /// Medecin responsable de l'administration de l'acte prise en charge via dotations.
    /// </summary>
    public static class Longueur
    {
        /// <summary>
        /// Longueur en bytes de l'enregistrement
        /// </summary>
        public const int RECORD_LENGTH = 105;

        /// <summary>
        /// Longueur en bytes du champ FINESS PMSI.
        /// </summary>
        public const int LG_FINESS_PMSI = 9;

        /// <summary>
        /// Longueur en bytes du champ Type de prestation
        /// </summary>
        public const int LG_TYP_PRESTA = 2;

        /// <summary>
        /// Longueur en bytes du champ Identifiant principal du medecin responsable de l'administration 
        /// </summary>
        public const int LG_NUM_ADMIN = 20;

        /// <summary>
        /// Longueur en bytes du champ Date de l'administration 
        /// </summary>
        public const int LG_DATE_ADMIN = 8;

        /// <summary>
        /// Longueur en bytes du champ Code de l'acte ou de la substance administrée 
        /// </summary>
        public const int LG_UCD = 15;

        /// <summary>
        /// Longueur en bytes du champ Quantité de l'acte ou de la substance administrée 
        /// </summary>
        public const int LG_QTE_ADMIN = 10;

        /// <summary>
        /// Longueur en bytes du champ Prix de l'acte de prise en charge via les dotations 
        /// </summary>
        public const int LG_PRIX = 10;

        /// <summary>
        /// Longueur en bytes du champ Validité de l'acte 
        /// </summary>
        public const int LG_VALID = 1;

        /// <summary>
        /// Longueur en bytes du champ Code d'erreur de l'acte 
        /// </summary>
        public const int LG_INDIC = 7;

    }
}

using System;

namespace SharedMedCancerMcoOqn.Utils
{
    /// <summary>
    /// Les constantes utilisées dans l'assemblage.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Valeur du champ PERIMETRE du fichier EPMSI correspondant
        /// </summary>
        public const string EPMSI_ARCHIVETYPE = "genrsa";

        /// <summary>
        /// L'extension d'un fichier EPMSI correspondant 
        /// </summary>
        public const string EPMSI_FILEEXT = "medacan";

        /// <summary>
        /// Type d'enregistrement géré par une instance du service.
        /// </summary>
        public const string RECORD_TYPE = "FICHCOMP.MEDCANCER.MCO.Oqn";

        /// <summary>
        /// Le sujet Kafka utilisé pour publier les messages correspondant à cet enregistrement
        /// avant vérification.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = RECORD_TYPE + ".ORIGINAL";

        /// <summary>
        /// Le sujet Kafka utilisé pour publier les messages correspondant à cet enregistrement
        /// après vérification.
        /// </summary>
        public const string MESSAGE_VERIFIED_TOPIC = RECORD_TYPE + ".VERIFIED";

    }
}

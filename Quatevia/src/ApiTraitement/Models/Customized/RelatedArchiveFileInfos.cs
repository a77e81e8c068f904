namespace ApiTraitement.Models.Customized
{
    /// <summary>
    /// Des infos d'un fichier archivé associé
    /// </summary>
    public class RelatedArchiveFileInfos
    {
        /// <summary>
        /// Date de dernière présence du fichier
        /// </summary>
        public string LastTransmissionTime { get; set; }

        /// <summary>
        /// Etat du fichier lié à l'action
        /// </summary>
        public string ArchiveFileState { get; set; }

        /// <summary>
        /// MCO, MCO_F, OQN, FHS, ... (tout bête, là c'est à partir du champ commentaire des fichiers .STZ MedGaApp)
        /// </summary>
        public string ArchiveFileTypeSigle { get; set; }

        /// <summary>
        /// Comprehensive_Care, etc (tout bête, là c'est à partir du champ commentaire des fichiers .STZ MedGaApp)
        /// </summary>
        public string ArchiveFileTypeLibelle { get; set; }

        /// <summary>
        /// ID de Transmission Druides associé à un message GetResult
        /// </summary>
        public string DruidesTransmissionId { get; set; }

        /// <summary>
        /// Signature digitale de l'archive Druides contenant le fichier (pour les OQN, il peut arriver que les GA soient dans des archives
        /// distinctes, d'où l'importance de bien connecter les GA avec le bon message Druides)
        /// </summary>
        public string DruidesBasketSignature { get; set; }
    }


    /// <summary>
    /// Plain holder with public fields rather than properties, so code or serializers that only
    /// look at properties will not see these values.
    /// </summary>
    public class ProcessTypeInfos
    {
        public string Code;
        /// <summary>
        /// Free text with no validation here; lookups comparing it to ENVOI, RECETTE or RETOUR are
        /// case-sensitive unless they say otherwise.
        /// </summary>
        public string ProcessType; // ENVOI, RECETTE, ou RETOUR
        /// <summary>
        /// PeriodDebut and PeriodFin default to 0 when never set, so a range check cannot tell an
        /// unset bound from a real period 0.
        /// </summary>
        public int PeriodDebut;
        public int PeriodFin;
    }

}

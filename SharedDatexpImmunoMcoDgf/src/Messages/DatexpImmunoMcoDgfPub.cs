using SharedCommon;

using SharedDatexpImmunoMcoDgf.Domaine;


namespace SharedDatexpImmunoMcoDgf.Messages
{
    /// <summary>
    /// Message d'échange avec le topic kafka IMMUNO.MCO.DGF
    /// </summary>
    public class DatexpImmunoMcoDgfPub : IFichPmsi
    {
        /// <summary>
        /// Identifiant du message
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Identiant unique du traitement 
        /// Sert à faire la relation entre les messages
        /// </summary>
        public string UidTraitement { get; set; }

        /// <summary>
        /// Identifiant du document tout au long de sa vie.
        /// </summary>
        public string UidDossier { get; set; }

        /// <summary>
        /// Identifiant contant l'unicité de l'enregistrement dans le topic - 
        /// ( concataténation hors extension nom de fichier + numéro de l'enregistrement)
        /// </summary>
        public string UidRecord { get; set; }

        /// <summary>
        /// Finess de l'épmsi
        /// </summary>
        public string FinessEpmsi { get; set; }
        /// <summary>
        /// Date de l'épmsi
        /// </summary>
        public string AnneePeriode { get; set; }

        /// <summary>
        /// This holds the parsed record. The raw message class has the same header fields and
        /// carries the text in RawData instead.
        /// </summary>
        public DatexpImmunoMcoDgf Data { get; set; }
    }
}

/*
 * Holds one row of per-period transport figures keyed like the other models, with every value kept
 * as a string and labelled through DisplayName.
 */
using System.ComponentModel;

namespace DruidesClient.Models
{
    public class Transport
    {
        [DisplayName("ID")]
        public long Id { get; set; }

        [DisplayName("N°Finess")]
        public string Finess { get; set; } = null!;

        [DisplayName("Type fichier")]
        public string TypeFichier { get; set; } = null!;

        [DisplayName("Année")]
        public string Annee { get; set; } = null!;

        [DisplayName("Période")]
        public string Periode { get; set; } = null!;

        [DisplayName("Code")]
        public string Code { get; set; } = null!;

        /// <summary>
        /// Stored as text, so any numeric use of it needs parsing first.
        /// </summary>
        [DisplayName("Nb Suppléments")]
        public string NbSupp { get; set; } = null!;

        [DisplayName("ClasseDist")]
        public string ClasseDist { get; set; } = null!;

        [DisplayName("MoisTransport")]
        public string MoisTransport { get; set; } = null!;
    }
}

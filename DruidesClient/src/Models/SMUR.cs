/*
 * Holds one row of per-period SMUR figures with the same identifying fields as the other models,
 * storing counts as unparsed strings and labelling each property through DisplayName.
 */
using System.ComponentModel;

namespace DruidesClient.Models
{
    public class SMUR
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

        /// <summary>
        /// A second Finess, separate from the row's own Finess above.
        /// </summary>
        [DisplayName("Finess SMUR")]
        public string FinessSMUR { get; set; } = null!;

        [DisplayName("Nb de sorties primaires")]
        public string NbSortiesPrim { get; set; } = null!;

        [DisplayName("Nb de sorties secondaires")]
        public string NbSortiesSecond { get; set; } = null!;

        [DisplayName("Nombre TIIH ")]
        public string NbTIIH { get; set; } = null!;
    }
}

/*
 * Holds one row of lactarium activity data: an identifier, establishment numbers, file type, year
 * and period, then the quantities collected, distributed, sold and consumed. The DisplayName
 * attributes give each property the French label that System.ComponentModel-aware consumers, such
 * as data grids, show as its heading in place of the property name.
 */
using System.ComponentModel;

namespace DruidesClient.Models
{
    public class Lactarium
    {
        [DisplayName("ID")]
        public long Id { get; set; }
        [DisplayName("N°Finess")]
        public string Finess { get; set; }
        [DisplayName("N°Finess Géo")]
        public string FinessGeo { get; set; }
        [DisplayName("Type fichier")]
        public string TypeFichier { get; set; }
        [DisplayName("Année")]
        public string Annee { get; set; }
        [DisplayName("Période")]
        public string Periode { get; set; }
        /// <summary>
        /// Every quantity is a string, so no unit, number format or range is enforced here; any
        /// parsing or validation is left to the code that reads these values.
        /// </summary>
        [DisplayName("Qt collecté don personnalisé")]
        public string QteCollDonPerso { get; set; }
        [DisplayName("Qt collecté don anonyme")]
        public string QteCollAnonym { get; set; }
        [DisplayName("Qt Dist Past/Cong don personnalisé")]
        public string QteDistribQteDonPerso { get; set; }
        [DisplayName("Qt Dist Past/Cong requalifié don anonyme")]
        public string QteDistribQteDonAnonym { get; set; }
        [DisplayName("Qt Dist total Past/Cong don anonyme")]
        public string QteDistribQteTotalDonAnonym { get; set; }
        [DisplayName("Qt Past/Cong vendu")]
        public string QteCessionCongeleConso { get; set; }
        [DisplayName("Qt congelé consommé")]
        public string QteEtabConsoCongele { get; set; }
        [DisplayName("Qt lyophilisé consommé")]
        public string QteEtabConsoLyophil { get; set; }
    }
}

/*
 * Holds one row of RIHN production data. Each row carries an establishment number, file type, year
 * and period, a beneficiary, an act code, counts of acts performed and billed, and the billed
 * amount, each labelled in French through DisplayName.
 */
using System.ComponentModel;

namespace DruidesClient.Models
{
    public class RIHN_Prod
    {
        [DisplayName("ID")]
        public long Id { get; set; }
        [DisplayName("N°Finess")]
        public string Finess { get; set; }
        [DisplayName("Type fichier")]
        public string TypeFichier { get; set; }
        [DisplayName("Année")]
        public string Annee { get; set; }
        [DisplayName("Période")]
        public string Periode { get; set; }
        [DisplayName("Bénéficiaire")]
        public string IdentBenef { get; set; }
        [DisplayName("Code Acte")]
        public string CodeActe { get; set; }
        [DisplayName("Nb actes réalisés")]
        public string NbActeReal { get; set; }
        [DisplayName("Nb actes facturés")]
        public string NbActeFact { get; set; }
        /// <summary>
        /// Like the act counts, the amount is a string, so its number format is whatever the source
        /// supplied.
        /// </summary>
        [DisplayName("Montant facturé")]
        public string MntFact { get; set; }
    }
}

/*
 * Holds one row of per-period activity figures identified by Finess, file type, year and period,
 * with every figure kept as a string. Each property carries a DisplayName attribute, so code that
 * reads names through property descriptors shows the French label instead of the property name.
 * Nothing here parses or validates values; they stay exactly as assigned.
 */
using System.ComponentModel;

namespace DruidesClient.Models
{
    public class PPCO
    {
        /// <summary>
        /// A long that defaults to 0 until assigned, so an unsaved or unset row reads as Id 0.
        /// </summary>
        [DisplayName("ID")]
        public long Id { get; set; }

        /// <summary>
        /// The null! initializer only silences nullable warnings: the property is actually null
        /// until set, so readers must still expect null.
        /// </summary>
        [DisplayName("N°Finess")]
        public string Finess { get; set; } = null!;

        [DisplayName("Type fichier")]
        public string TypeFichier { get; set; } = null!;

        [DisplayName("Année")]
        public string Annee { get; set; } = null!;

        [DisplayName("Période")]
        public string Periode { get; set; } = null!;

        [DisplayName("File active de patients")]
        public string FileActive { get; set; } = null!;

        /// <summary>
        /// Counts are strings, so sums or comparisons need parsing first, and a blank or
        /// non-numeric value passes through untouched.
        /// </summary>
        [DisplayName("Nb total consult.")]
        public string NbConsultTotal { get; set; } = null!;

        [DisplayName("Nb Consult. VoieIV")]
        public string NbConsultVoieIV { get; set; } = null!;

        [DisplayName("Nb Consult. Sous-cutanee")]
        public string NbConsultSousCutanee { get; set; } = null!;

        [DisplayName("Durée inf. 30 mn")]
        public string NbConsultInf30 { get; set; } = null!;

        [DisplayName("Durée 30-60 mn")]
        public string NbConsult30_60 { get; set; } = null!;

        [DisplayName("Durée 60-120 mn")]
        public string NbConsult60_120 { get; set; } = null!;

        [DisplayName("Durée sup. 120 mn")]
        public string NbConsultSup120 { get; set; } = null!;

        /// <summary>
        /// From here on the display labels repeat the property names rather than giving a readable
        /// heading.
        /// </summary>
        [DisplayName("NbAutreIntervTotal")]
        public string NbAutreIntervTotal { get; set; } = null!;

        [DisplayName("NbAutreMedecin")]
        public string NbAutreMedecin { get; set; } = null!;

        [DisplayName("NbAutrePharma")]
        public string NbAutrePharma { get; set; } = null!;

        [DisplayName("NbAutreInfirmier")]
        public string NbAutreInfirmier { get; set; } = null!;

        [DisplayName("NbAutreProf")]
        public string NbAutreProf { get; set; } = null!;

        [DisplayName("NbAutreHorsProf")]
        public string NbAutreHorsProf { get; set; } = null!;

        [DisplayName("NbAutreAssitSoc")]
        public string NbAutreAssitSoc { get; set; } = null!;

        [DisplayName("NbPatientTotal")]
        public string NbPatientTotal { get; set; } = null!;

        [DisplayName("NbPatients1erFois")]
        public string NbPatient1erFois { get; set; } = null!;

        [DisplayName("NbPatients1erTraite")]
        public string NbPatient1erTrait { get; set; } = null!;

        [DisplayName("NbPatientsSup1an")]
        public string NbPatientSup1an { get; set; } = null!;

        [DisplayName("NbPatientsSup5ans")]
        public string NbPatientSup5ans { get; set; } = null!;
    }
}

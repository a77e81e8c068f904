// Written for the build: one parsed FICHCOMP MED cancer (DGF) line, as the controls read it.
using System.ComponentModel;
using SharedMedCancerMcoDgf.Models;

namespace SharedMedCancerMcoDgf.Domaine
{
    [TypeConverter(typeof(MedCancerMcoDgfTypeConverter))]
    public class MedCancerMcoDgf
    {
        public string DateAdministration { get; set; }
        public string Code { get; set; }
        public string Quantite { get; set; }
        public string PrixUnitaireAchat { get; set; }
        public string Validation { get; set; }
        public string Indication { get; set; }
    }
}

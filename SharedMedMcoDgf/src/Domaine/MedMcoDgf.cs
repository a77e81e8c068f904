// Written for the build: one parsed FICHCOMP MED (DGF) line, as the MED controls read it.
using System.ComponentModel;
using SharedMedMcoDgf.Models;

namespace SharedMedMcoDgf.Domaine
{
    [TypeConverter(typeof(MedMcoDgfTypeConverter))]
    public class MedMcoDgf
    {
        public string DateAdministration { get; set; }
        public string Code { get; set; }
        public string Quantite { get; set; }
        public string PrixUnitaireAchat { get; set; }
        public string Validation { get; set; }
        public string Indication { get; set; }
    }
}

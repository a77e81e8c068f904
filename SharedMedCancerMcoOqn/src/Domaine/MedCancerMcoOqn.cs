// Written for the build: one parsed FICHCOMP MED cancer (OQN) line, as the controls read it.
using System.ComponentModel;
using SharedMedCancerMcoOqn.Models;

namespace SharedMedCancerMcoOqn.Domaine
{
    [TypeConverter(typeof(MedCancerMcoOqnTypeConverter))]
    public class MedCancerMcoOqn
    {
        public string DateAdministration { get; set; }
        public string Code { get; set; }
        public string Quantite { get; set; }
        public string PrixUnitaireAchat { get; set; }
        public string Validation { get; set; }
        public string Indication { get; set; }
    }
}

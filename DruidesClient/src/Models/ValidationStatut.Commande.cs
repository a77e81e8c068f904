// Written from its caller (DruidesUI.GererStatutValidation): the validation command sent to the platform.
namespace DruidesClient.Models
{
    public partial class ValidationStatut
    {
        public enum Commande { SIMULATE }
    }
}

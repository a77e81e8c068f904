// Written from its callers (ucMcoRsfOqn): the progress title of a transmission and the status of a successful answer.
namespace DruidesClient.Models
{
    public static partial class Cst
    {
        public const string mTransmissionDonnees = "Transmission des données";

        public static class SendResponse
        {
            public const string retour0 = "OK";
        }
    }
}

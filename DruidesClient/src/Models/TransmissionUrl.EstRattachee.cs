// Written from its callers (ucMcoFichsup.ExportSousCategorie / .EnvoiTransmission, export and transmission of the FICHSUP files): a row
// is attached when the check gave it the URL its basket is exported and sent under.
namespace DruidesClient.Models
{
    public partial class TransmissionUrl
    {
        public bool EstRattachee => !string.IsNullOrEmpty(Url);
    }
}

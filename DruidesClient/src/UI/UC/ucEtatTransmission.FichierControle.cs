// Written from its caller (ucMcoFichsup.cb_CheckedChanged, RIHN files): the file a state control follows
// and what its transmission check covers.
namespace DruidesClient.UI.UC
{
    public partial class ucEtatTransmission
    {
        public bool Selected { get; set; }
        public string NomFichier { get; set; }
        public string FichierImport { get; set; }
        public EtatTransmissionAControler etatTransmissionRihnEmetteur { get; set; }
        public EtatTransmissionAControler etatTransmissionDestinataire { get; set; }
    }

    /// <summary>The file whose transmission is checked and the states (sent, ended in error, ended well) looked for.</summary>
    public class EtatTransmissionAControler
    {
        public string nomFichierControle;
        public bool etatTransmission;
        public bool etatTransmissionFinKo;
        public bool etatTransmissionFinOk;
    }
}

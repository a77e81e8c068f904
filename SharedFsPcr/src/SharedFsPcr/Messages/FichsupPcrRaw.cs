// Written for the build: the raw PCR fichsup line as the processes submit it.
using SharedCommon;

namespace SharedFsPcr.Messages
{
    public class FichsupPcrRaw : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string AnneePeriode { get; set; }
        public string Statut { get; set; }
        public string RawData { get; set; }
    }
}

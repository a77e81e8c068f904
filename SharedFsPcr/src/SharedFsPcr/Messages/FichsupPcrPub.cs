// Written for the build: the parsed PCR fichsup message the controls check.
using SharedCommon;
using SharedFsPcr.Domaine;

namespace SharedFsPcr.Messages
{
    public class FichsupPcrPub : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string AnneePeriode { get; set; }
        public string Statut { get; set; }
        public PcrMcoDgf Data { get; set; }
    }
}

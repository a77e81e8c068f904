// Written for the build: the parsed IUM (DGF) message the controls check.
using SharedCommon;
using SharedIumMcoDgf.Domaine;

namespace SharedIumMcoDgf.Messages
{
    public class PublicFileMessage : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string Annee { get; set; }
        public IumMcoDgf Data { get; set; }
    }
}

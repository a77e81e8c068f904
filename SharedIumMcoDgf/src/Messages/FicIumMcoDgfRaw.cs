// Written for the build: the raw IUM (DGF) line with its establishment and year.
using SharedCommon;

namespace SharedIumMcoDgf.Messages
{
    public class FicIumMcoDgfRaw : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string Annee { get; set; }
        public string RawData { get; set; }
    }
}

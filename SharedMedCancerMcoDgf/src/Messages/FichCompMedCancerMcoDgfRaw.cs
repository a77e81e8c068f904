// Written for the build: the raw FICHCOMP MED cancer (DGF) line with its stay dates.
using System;
using SharedCommon;

namespace SharedMedCancerMcoDgf.Messages
{
    public class FichCompMedCancerMcoDgfRaw : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public DateTime DateEntree { get; set; }
        public DateTime DateSortie { get; set; }
        public string RawData { get; set; }
    }
}

// Written for the build: the raw FICHCOMP MED (DGF) line with its stay dates.
using System;
using SharedCommon;

namespace SharedMedMcoDgf.Messages
{
    public class FichCompMedMcoDgfRaw : IFichPmsi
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

// Written from the callers in Quatevia (no source for it in the tree), on the pattern of the other FichComp messages.
using System;
using SharedCommon;

namespace SharedDmiMcoDgf.Messages
{
    /// <summary>One line as read from the file, with its stay dates.</summary>
    public class FichCompDmiMcoDgfRaw : IFichPmsi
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

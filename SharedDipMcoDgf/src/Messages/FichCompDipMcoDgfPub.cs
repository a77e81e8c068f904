// Written from the callers in Quatevia (no source for it in the tree), on the pattern of the other FichComp messages.
using System;
using SharedCommon;
using SharedDipMcoDgf.Domaine;

namespace SharedDipMcoDgf.Messages
{
    /// <summary>The same line cut into fields (Data), handed to the checks.</summary>
    public class FichCompDipMcoDgfPub : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public DateTime DateEntree { get; set; }
        public DateTime DateSortie { get; set; }
        public DipMcoDgf Data { get; set; }
    }
}

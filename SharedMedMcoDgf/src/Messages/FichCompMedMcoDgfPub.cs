// Written for the build: the parsed FICHCOMP MED (DGF) message the controls check, with the stay dates.
using System;
using SharedCommon;
using SharedMedMcoDgf.Domaine;

namespace SharedMedMcoDgf.Messages
{
    public class FichCompMedMcoDgfPub : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public DateTime DateEntree { get; set; }
        public DateTime DateSortie { get; set; }
        public MedMcoDgf Data { get; set; }
    }
}

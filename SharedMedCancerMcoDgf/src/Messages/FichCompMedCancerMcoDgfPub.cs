// Written for the build: the parsed FICHCOMP MED cancer (DGF) message the controls check, with the stay dates.
using System;
using SharedCommon;
using SharedMedCancerMcoDgf.Domaine;

namespace SharedMedCancerMcoDgf.Messages
{
    public class FichCompMedCancerMcoDgfPub : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public DateTime DateEntree { get; set; }
        public DateTime DateSortie { get; set; }
        public MedCancerMcoDgf Data { get; set; }
    }
}

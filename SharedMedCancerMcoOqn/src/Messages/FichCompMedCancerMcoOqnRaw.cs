// Written for the build: the raw FICHCOMP MED cancer (OQN) line with its stay dates.
using System;
using SharedCommon;

namespace SharedMedCancerMcoOqn.Messages
{
    public class FichCompMedCancerMcoOqnRaw : IFichPmsi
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

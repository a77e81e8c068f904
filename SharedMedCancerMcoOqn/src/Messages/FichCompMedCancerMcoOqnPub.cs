// Written for the build: the parsed FICHCOMP MED cancer (OQN) message the controls check, with the stay dates.
using System;
using SharedCommon;
using SharedMedCancerMcoOqn.Domaine;

namespace SharedMedCancerMcoOqn.Messages
{
    public class FichCompMedCancerMcoOqnPub : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public DateTime DateEntree { get; set; }
        public DateTime DateSortie { get; set; }
        public MedCancerMcoOqn Data { get; set; }
    }
}

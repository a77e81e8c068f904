/*
 * Carries a record's identifiers and stay dates together with its parsed DrugAdministration. It is
 * the structured counterpart of FichCompMedMcoOqnRaw.
 */
using System;
using SharedCommon;
using SharedMedMcoOqn.Domaine;

namespace SharedMedMcoOqn.Messages
{
    public class FichCompMedMcoOqnPub : IFichPmsi
    {
        public string Id { get; set; }

        public string UidTraitement { get; set; }

        public string UidDossier { get; set; }

        public string UidRecord { get; set; }

        public DateTime DateEntree { get; set; }

        public DateTime DateSortie { get; set; }

        public DrugAdministration Data { get; set; }
    }
}

/*
 * Carries the same identifiers and stay dates as FichCompMedMcoOqnPub, but keeps the record as
 * unparsed text in RawData instead of a DrugAdministration.
 */
using System;
using SharedCommon;

namespace SharedMedMcoOqn.Messages
{
    public class FichCompMedMcoOqnRaw : IFichPmsi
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

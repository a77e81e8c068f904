/*
 * Carries a record's identifiers and stay dates with its content already split into a PieMcoDgf,
 * the parsed counterpart of the raw-string message with the same other fields.
 */
using System;
using SharedCommon;
using SharedPieMcoDgf.Domaine;

namespace SharedPieMcoDgf.Messages
{
    public class FichCompPieMcoDgfPub : IFichPmsi
    {
        public string Id { get; set; }
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public DateTime DateEntree { get; set; }
        public DateTime DateSortie { get; set; }
        public PieMcoDgf Data { get; set; }
    }
}

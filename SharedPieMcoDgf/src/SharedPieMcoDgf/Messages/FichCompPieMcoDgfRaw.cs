/*
 * Same identifiers and dates as the parsed message, but the record content stays one unsplit
 * string, the input type PieMcoDgfTypeConverter accepts.
 */
using System;
using SharedCommon;

namespace SharedPieMcoDgf.Messages
{
    public class FichCompPieMcoDgfRaw : IFichPmsi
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

/*
 * Carries one record's unparsed text in RawData, with the same identifiers as the parsed message.
 */
using SharedCommon;

namespace SharedFsRihnp.Messages
{
    public class FichsupRihnpRaw : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string RawData { get; set; }
        public string IdPeriode { get; set; }
    }
}

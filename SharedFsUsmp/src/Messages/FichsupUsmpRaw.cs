/*
 * Message carrying one record as unparsed text in RawData, with the same four identifiers as the
 * parsed message.
 */
using SharedCommon;

namespace SharedFsUsmp.Messages
{
    public class FichsupUsmpRaw : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string RawData { get; set; }
        public string IdPeriode { get; set; }

    }
}

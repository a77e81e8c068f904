/*
 * Carries the same identifiers as the parsed message, but keeps the record as the unsplit line in
 * RawData.
 */
using SharedCommon;

namespace SharedFsMonkeyPox.Messages
{
    public class FichsupMonkeyPoxRaw : IFichPmsi
    {
        public string? UidTraitement { get; set; }
        public string? UidDossier { get; set; }
        public string? UidRecord { get; set; }
        public string? AnneePeriode { get; set; }    
        public string? RawData { get; set; }
     }
}

/*
 * Carries one record under the same five IFichPmsi identifiers as the Pub message, but leaves its
 * content as the unparsed string RawData.
 */
using SharedCommon;

namespace SharedDatexpCarTCellsSuiviMcoDgf.Messages
{
    public class DatexpCarTCellsSuiviMcoDgfRaw : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }

        public string RawData { get; set; }
    }
}

/*
 * Carries one record's unconverted text in RawData, along with the same identifier and period
 * fields as the converted message.
 */
using SharedCommon;

namespace SharedDatexpCarTCellsPatientMcoDgf.Messages
{
    /// <summary>
    /// Publication des contenus Raw
    /// </summary>
    public class DatexpCarTCellsPatientMcoDgfRaw : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }

        public string RawData { get; set; }
    }
}

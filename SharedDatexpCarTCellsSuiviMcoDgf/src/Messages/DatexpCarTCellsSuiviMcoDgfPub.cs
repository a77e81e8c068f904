/*
 * Carries one record under the five IFichPmsi identifiers, with its content as a
 * DatexpCarTCellsSuiviMcoDgf object instead of the plain RawData string the Raw message keeps.
 */
using SharedCommon;
using SharedDatexpCarTCellsSuiviMcoDgf.Domaine;

namespace SharedDatexpCarTCellsSuiviMcoDgf.Messages
{
    public  class DatexpCarTCellsSuiviMcoDgfPub : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }

        public DatexpCarTCellsSuiviMcoDgf Data { get; set; }
    }
}

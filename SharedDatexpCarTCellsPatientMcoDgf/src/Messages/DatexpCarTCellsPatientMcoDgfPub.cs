/*
 * Carries one record already converted into the domain object, along with the processing, file,
 * record, establishment and period identifiers required by the shared file interface.
 */
using SharedCommon;
using SharedDatexpCarTCellsPatientMcoDgf.Domaine;

namespace SharedDatexpCarTCellsPatientMcoDgf.Messages
{
    public class DatexpCarTCellsPatientMcoDgfPub : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string FinessEpmsi { get; set; }
        public string AnneePeriode { get; set; }

        /// <summary>
        /// Holds the converted record, and stays null unless a producer assigns it.
        /// </summary>
        public DatexpCarTCellsPatientMcoDgf Data { get; set; }
    }
}

/*
 * Carries one parsed record in Data, together with the processing, folder, record and period
 * identifiers.
 */
using SharedCommon;
using SharedFsRihnp.Domaine;

namespace SharedFsRihnp.Messages
{
    public class FichsupRihnpPub : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string IdPeriode { get; set; }
        public RihnpMcoDgf Data { get; set; }
    }
}

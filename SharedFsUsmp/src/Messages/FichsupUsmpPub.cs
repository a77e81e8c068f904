/*
 * Message carrying one parsed UsmpMcoDgf record in Data, tagged with processing, folder, record
 * and period identifiers.
 */
using SharedCommon;
using SharedFsUsmp.Domaine;


namespace SharedFsUsmp.Messages
{
    public class FichsupUsmpPub : IFichPmsi
    {
        public string UidTraitement { get; set; }
        public string UidDossier { get; set; }
        public string UidRecord { get; set; }
        public string IdPeriode { get; set; }
        public UsmpMcoDgf Data { get; set; }


    }
}

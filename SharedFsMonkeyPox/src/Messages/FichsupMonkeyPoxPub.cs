/*
 * Carries a parsed record together with the treatment, folder and record identifiers and the
 * year-period it belongs to.
 */
using SharedCommon;
using SharedFsMonkeyPox.Domaine;

namespace SharedFsMonkeyPox.Messages
{
    public class FichsupMonkeyPoxPub : IFichPmsi
    {
        public string? UidTraitement { get; set; }
        public string? UidDossier { get; set; }
        public string? UidRecord { get; set; }
        public string? AnneePeriode { get; set; }
        public MonkeyPoxMcoDgf? Data { get; set; }
    }
}

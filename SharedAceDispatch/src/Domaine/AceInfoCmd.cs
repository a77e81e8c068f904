/*
 * Plain command data type implementing ICmdPmsi, holding four settable strings with no validation,
 * defaults or behavior.
 */
using SharedCommon;

namespace SharedAceDispatch.Domaine
{
    public class AceInfoCmd : ICmdPmsi
    {
        public string FinessEpmsi { get; set; }
        public string UidTraitement { get; set; }

        public string FileToProcess { get; set; }
        public string IdPeriode { get; set; }
    }
}

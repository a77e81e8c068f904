/*
 * Plain data holder implementing ICmdPmsi, with four settable string properties and no validation,
 * so any of them may be null.
 */
using SharedCommon;
using SharedSejDispatch.Utils;

namespace SharedSejDispatch.Domaine
{
    public class SejInfoCmd : ICmdPmsi
    {
        public string FinessEpmsi { get; set; }
        public string UidTraitement { get;set; }
        public string FileToProcess { get; set; }
        public string IdPeriode { get; set; }
    }
}

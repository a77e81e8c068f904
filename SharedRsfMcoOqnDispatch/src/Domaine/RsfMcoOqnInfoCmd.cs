/*
 * Mutable command object that carries the identifiers, period and file path of one processing
 * request under the shared command interface.
 */
namespace SharedRsfMcoOqnDispatch.Domaine
{
    public class RsfMcoOqnInfoCmd : SharedCommon.ICmdPmsi
    {
        public string FinessEpmsi { get; set; }
        public string UidTraitement { get; set; }
        public string FileToProcess { get; set; }
        public string IdPeriode { get; set; }

        public RsfMcoOqnInfoCmd()
        {
        }
    }
}

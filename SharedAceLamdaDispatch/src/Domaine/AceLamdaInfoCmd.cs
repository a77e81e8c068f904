/*
 * Command data implementing ICmdPmsi that carries identifiers, a file to process and a period;
 * every new instance starts with IsAtDbInit true.
 */
using SharedCommon;

namespace SharedAceLamdaDispatch.Domaine
{
    public class AceLamdaInfoCmd: ICmdPmsi
    {
        public string FinessEpmsi { get; set; }
        public string UidTraitement { get; set; }
        public string FileToProcess { get; set; }
        public string IdPeriode { get; set; }
        public bool IsAtDbInit { get; set; }

        public AceLamdaInfoCmd() : base()
        {
            // Stays true unless a caller sets it false.
            this.IsAtDbInit = true;
        }
    }
}

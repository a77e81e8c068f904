/*
 * Plain data carrier with five settable string properties that implements SharedCommon's ICmdPmsi
 * interface.
 */
using SharedCommon;

namespace SharedFsDispatch.Domaine
{
    public class FsInfoCmd : SharedCommon.ICmdPmsi
    {
        /// <summary>
        /// No property is validated or initialised here, so each stays null until a caller sets it.
        /// </summary>
        public string FinessEpmsi { get; set; }
        public string UidTraitement { get; set; }
        public string FileToProcess { get; set; }
        public string IdFichsup { get; set; }
        public string IdPeriode { get; set; }
    }
}

/*
 * Plain data carrier implementing ICmdPmsi, with five public string properties that can be set
 * freely and no logic.
 */
using SharedCommon;

namespace SharedFsOqnDispatch.Domaine
{
    /// <summary>
    /// Commande qui va etre publiée  
    /// </summary>
    public class FsOqnInfoCmd : ICmdPmsi
    {
        /// <summary>
        /// Nothing here validates values, so any property may stay null.
        /// </summary>
        public string FinessEpmsi { get; set; }
        public string UidTraitement { get; set; }
        public string FileToProcess { get; set; }
        public string IdFichsup { get; set; }
        public string IdPeriode { get; set; }
    }

}

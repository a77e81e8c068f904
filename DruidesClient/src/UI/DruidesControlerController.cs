// Written for the build from its caller (DruidesUI.Valider): the global control of a FINESS once the platform
// holds its data, the wait between two tries, and the OVALIDE results service of the data controlled.
using System.Threading.Tasks;
using DruidesClient.Models;
using DruidesClient.Services;

namespace DruidesClient.UI
{
    public static class DruidesControlerController
    {
        /// <summary>Orders the processing of all the FINESS's data for the period chosen.</summary>
        public static Task<bool> ValidationData(string finessData)
            => DruidesInfos.TraitSrv.ProcessCommandOnPmsi(Cst.MCO.ProcessType.All, DruidesInfos.AnneePeriode, null, finessData, DruidesInfos.PeriodeForM0);

        public static Task wait20Seconds() => Task.Delay(20000);
    }

    /// <summary>A new OVALIDE results service, on the platform connection of the current one.</summary>
    public class ValidationValoSrv : ResultatsOvalideSrv
    {
        public ValidationValoSrv() : base(DruidesInfos.ResultOvalideSrv) { }
    }
}

// Written from its caller (DruidesUI.Valider): whether the platform holds the data of a FINESS for a period.
using System.Threading.Tasks;
using DruidesClient.Common;
using DruidesClient.Models;

namespace DruidesClient.Services
{
    public static partial class DruidesInfosSrv
    {
        /// <summary>True when the platform gives a known validation state for the FINESS and period.</summary>
        public static async Task<bool> isAvailablePipeLineFinesses(string anneeperiode, string finessData)
            => Utils.ToEnum((await DruidesInfos.ValidSrv.GetEtatValidation(anneeperiode, finessData)).Etat, EtatValidation.INDETERMINE) != EtatValidation.INDETERMINE;
    }
}

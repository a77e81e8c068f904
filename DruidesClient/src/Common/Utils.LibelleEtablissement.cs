// Written from its caller (ucMcoRsfOqn): the label of a geographic FINESS shown while it is processed.
using DruidesClient.Models;
using DruidesClient.Services;

namespace DruidesClient.Common
{
    public static partial class Utils
    {
        /// <summary>"finess - raison sociale" from the FINESS reference of the PMSI establishment, else the finess alone.</summary>
        public static string GetLibelleEtablissement(string finess)
        {
            try
            {
                var info = new UmMcoSrv().ListFinessGeo(DruidesInfos.FinessPmsi).Find(f => f.FinessGeo == finess);
                if (info != null) return finess + " - " + info.RaisonSociale;
            }
            catch (System.Exception) { }
            return finess;
        }
    }
}

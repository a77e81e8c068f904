using System.Collections.Generic;
using Newtonsoft.Json;
using FinessInfos = MsDatexpCarTCellsPatientMcoDgf.Domaine.FinessInfos;

namespace MsDatexpCarTCellsPatientMcoOqn.Domaine
{
    /// <summary>
    /// Reconstitue les données depuis shared pour facilité exploitation finess
    /// </summary>
    public class FinessRef
    {
        /// <summary>
        /// JSON names are pinned so the cached payload maps onto these properties.
        /// </summary>
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { set; get; }

        /// <summary>
        /// Each entry holds a year, a geographic facility and an Mco flag that Controles matches
        /// on.
        /// </summary>
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { set; get; }
    }
}

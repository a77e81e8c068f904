using Newtonsoft.Json;
using System.Collections.Generic;
using FinessInfos = MsDatexpCarTCellsPatientMcoDgf.Domaine.FinessInfos;

namespace MsDatexpCarTCellsSuiviMcoOqn.Domaine
{
    /// <summary>
    /// Code ce qui se trouve dans la cache finesse.
    /// </summary>
    public class FinessRef
    {
        /// <summary>
        /// Cache entry for one legal entity, deserialised from JSON with these property names.
        /// </summary>
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get; set; }

        /// <summary>
        /// One entry per year and geographic site, filtered on the Mco, Annee and FinessGeo values.
        /// </summary>
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }
    }
}

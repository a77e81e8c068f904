using Newtonsoft.Json;
using System.Collections.Generic;

namespace MsDatexpCarTCellsPatientMcoDgf.Domaine
{
    /// <summary>
    /// FinessRef
    /// </summary>
    public class FinessRef
    {

        /// <summary>
        /// Finess d'envoi
        /// </summary>
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get; set; }

        /// <summary>
        /// Liste des infos de rattachement
        /// </summary>
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }
    }
}

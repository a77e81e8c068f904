/*
 * The cached reference entry Controles.Run looks up; the JSON key FinessInfos fills
 * listFinessInfos.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MsDatexpDmIntraGhsMcoOqn.Domaine
{
    public class FinessRef
    {
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get; set; }
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }

    }
}

/*
 * Reference entry for one legal entity, whose JSON FinessInfos array fills listFinessInfos for
 * Controles' geographic checks.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using MsFsSmur.Domaine;


namespace MsFsSmur.Domaine
{
    public class FinessRef
    {
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get; set; } 

        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }
    }
}

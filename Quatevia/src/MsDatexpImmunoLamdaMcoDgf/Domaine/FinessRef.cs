/*
 * Deserialization shape pairing a FinessPmsi value with the list read from the JSON key
 * FinessInfos into listFinessInfos.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MsDatexpImmunoLamdaMcoDgf.Domaine
{
    public class FinessRef
    {
        [JsonProperty("FinessPmsi")]
        public string FinessPmsi { get; set; }
        [JsonProperty("FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }
    }
}

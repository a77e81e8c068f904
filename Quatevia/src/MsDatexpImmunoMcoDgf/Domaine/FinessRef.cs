/*
 * Holds a facility reference entry: a PMSI identifier plus its list of detail records, bound to
 * JSON keys by Newtonsoft.Json attributes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MsDatexpImmunoMcoDgf.Domaine
{
    public class FinessRef
    {
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get; set; }
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }
    }
}

/*
 * JSON-mapped reference entry that links a PMSI FINESS identifier to its list of FinessInfos
 * records.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MsFsPpco.Domaine
{
    public class FinessRef
    {
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get; set; }

        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }
    }
}

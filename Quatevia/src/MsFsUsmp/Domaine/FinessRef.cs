/*
 * Maps a JSON object to a FinessPmsi string and a list of FinessInfos entries, using
 * Newtonsoft.Json property names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MsFsUsmp.Domaine
{
    public partial class FinessRef
    {
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get; set; }
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }
    }
}

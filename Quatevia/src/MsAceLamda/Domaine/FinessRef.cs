/*
 * Maps a JSON object's FinessPmsi and FinessInfos properties to a string and a list of
 * FinessInfos.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace MsAceLamda.Domaine
{
    public class FinessRef
    {
        [JsonProperty("FinessPmsi")]
        public string FinessPmsi { get; set; }
        [JsonProperty("FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }
    }
}

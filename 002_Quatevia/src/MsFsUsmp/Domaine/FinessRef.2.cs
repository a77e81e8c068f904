using Newtonsoft.Json;
using System.Collections.Generic;

namespace MsFsUsmp.Domaine
{
    public class FinessRef
    {
        /// <summary>
        /// Key value under which the reference entry is looked up.
        /// </summary>
        [JsonProperty("FinessPmsi")]
        public string FinessPmsi { get; set; }

        /// <summary>
        /// Holds one FinessInfos per establishment row attached to this key.
        /// </summary>
        [JsonProperty("FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }

    }
}

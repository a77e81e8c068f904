/*
 * Holds one PMSI FINESS together with its list of FinessInfos, read from and written to JSON by
 * Newtonsoft.Json.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace MsFsMonkeyPox.Domaine
{
    public class FinessRef
    {
        private string _FinessPmsi;
        /// <summary>
        /// FinessPmsi
        /// </summary>
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi
        {
            get { return _FinessPmsi; }
            set { _FinessPmsi = value; }
        }

        /// <summary>
        /// The list maps to the JSON key "FinessInfos" rather than the property name
        /// listFinessInfos, and is null until set.
        /// </summary>
        private List<FinessInfos> _listFinessInfos;
        /// <summary>
        /// listFinessInfos
        /// </summary>
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos
        {
            get { return _listFinessInfos; }
            set { _listFinessInfos = value; }
        }
    }
}

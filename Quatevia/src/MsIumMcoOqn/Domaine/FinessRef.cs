/*
 * Holds a FinessPmsi string and a list of FinessInfos entries for JSON reading and writing with
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MsIumMcoOqn.Domaine
{
    public class FinessRef
    {
        private string _FinessPmsi;
        private List<FinessInfos> _FinessInfos;

        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi
        {
            get { return _FinessPmsi; }
            set { _FinessPmsi = value; }
        }

        /// <summary>
        /// The C# property is named listFinessInfos, but JSON reads and writes it under the key
        /// FinessInfos.
        /// </summary>
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos
        {
            get { return _FinessInfos; }
            set { _FinessInfos = value; }
        }
    }
}

/*
 * Reference entry linking a PMSI FINESS code to its list of FINESS details, read and written by
 * Newtonsoft.Json under fixed property names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MsFsVaccin.Domaine
{
    public class FinessRef
    {
        private string _finessPmsi;
        private List<FinessInfos> _finessInfos;

        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi
        {
            get => this._finessPmsi;
            set => this._finessPmsi = value;
        }

        /// <summary>
        /// The JSON key FinessInfos maps to listFinessInfos, whose C# name differs.
        /// </summary>
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos
        {
            get => this._finessInfos;
            set => this._finessInfos = value;
        }
    }
}

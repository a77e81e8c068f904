/*
 * Maps facility reference JSON into typed objects: a PMSI facility identifier and per-site records
 * with legal and geographic identifiers, a company name, activity fields and a year, each bound to
 * its JSON key by Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MsDatexpMedCancerMcoDgf.Domaine
{
    /// <summary>
    /// Reference entry read from the cache under the "DatexpMedCancerMcoDgf_Verification" region. Only whether it exists is
    /// checked here.
    /// </summary>
    public class FinessRef
    {
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get; set; }
        /// <summary>
        /// The JSON key is FinessInfos while the property is listFinessInfos, so only this
        /// attribute binds them.
        /// </summary>
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }
    }
    /// <summary>
    /// One element of the FinessInfos array. Every field stays a string, so deserialization does no
    /// numeric or flag conversion.
    /// </summary>
    public class FinessInfos
    {
        [JsonProperty(PropertyName = "FinessJuridique")]
        public string FinessJuridique { get; set; }
        [JsonProperty(PropertyName = "FinessGeo")]
        public string FinessGeo { get; set; }
        [JsonProperty(PropertyName = "RaisonSociale")]
        public string RaisonSociale { get; set; }
        [JsonProperty(PropertyName = "Mco")]
        public string Mco { get; set; }
        [JsonProperty(PropertyName = "McoAce")]
        public string McoAce { get; set; }
        [JsonProperty(PropertyName = "McoSmur")]
        public string McoSmur { get; set; }
        [JsonProperty(PropertyName = "Ssr")]
        public string Ssr { get; set; }
        [JsonProperty(PropertyName = "Had")]
        public string Had { get; set; }
        [JsonProperty(PropertyName = "Psy")]
        public string Psy { get; set; }
        [JsonProperty(PropertyName = "Ides")]
        public string Ides { get; set; }
        [JsonProperty(PropertyName = "Niveau")]
        public string Niveau { get; set; }
        [JsonProperty(PropertyName = "Annee")]
        public string Annee { get; set; }
    }

}

/*
 * Defines the JSON shape of a Finess referential entry, which is the type Controles casts cache
 * entries to. Each JsonProperty fixes the JSON key, so renaming a C# property leaves the mapping
 * unchanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MsDatexpDmIntraGhsMcoDgf.Domaine
{
    public class FinessRef
    {
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get; set; }

        /// <summary>
        /// Filled from the JSON key "FinessInfos", not from the property's own lower-case name.
        /// </summary>
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }

    }

    /// <summary>
    /// One item of a FinessRef list; every value, Annee included, is kept as a raw string with no
    /// parsing or checks here.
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

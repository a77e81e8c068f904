/*
 * Describes a FINESS reference entry as read from JSON. Controles casts cache entries to
 * FinessRef, and each FinessRef carries a PMSI finess number and a list of FinessInfos whose JSON
 * fields map one-to-one onto string properties.
 */
namespace MsFsPcr.Domaine
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    public class FinessRef
    {
        /// <summary>
        /// finess pmsi.
        /// </summary>
        [JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get; set; }
        /// <summary>
        /// The property is serialized under the JSON name FinessInfos, and it stays null when that
        /// field is absent from the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }
    }
    /// <summary>
    /// Every field is a string, including Annee and Niveau, so deserialization does no numeric
    /// parsing or validation.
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

/*
 * Holds one FinessInfos entry of the JSON list inside a FinessRef. Each JsonProperty name matches
 * its property, so the JSON keys map one to one. Every value stays a string, and nothing here
 * parses or validates it.
 */
using Newtonsoft.Json;

namespace MsDatexpDmIntraGhsMcoOqn.Domaine
{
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
        /// <summary>
        /// Only its first four characters would matter if treated like AnneePeriode, but this class
        /// does no such slicing and leaves Annee as given.
        /// </summary>
        [JsonProperty(PropertyName = "Annee")]
        public string Annee { get; set; }
    }
}

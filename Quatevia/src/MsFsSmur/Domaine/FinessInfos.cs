/*
 * Holds one reference row describing a geographic establishment under a legal entity, with
 * Json.NET property names identical to the C# names. Controles filters these rows by FinessGeo,
 * Annee and an Mco value of 1, and the other flags are carried as strings.
 */
using Newtonsoft.Json;

namespace MsFsSmur.Domaine
{
    public class FinessInfos
    {
        [JsonProperty(PropertyName = "FinessJuridique")]
        public string FinessJuridique { get; set; }

        [JsonProperty(PropertyName = "FinessGeo")]
        public string FinessGeo { get; set; } 

        [JsonProperty(PropertyName = "RaisonSociale")]
        public string RaisonSociale { get; set; } 

        /// <summary>
        /// Compared to the string 1 in Controles, so it stays text rather than a boolean.
        /// </summary>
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

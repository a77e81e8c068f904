/*
 * Holds one establishment's reference data as plain strings, serialized with Newtonsoft.Json. Each
 * JsonProperty name repeats its property name, so the JSON keys stay the same even if a property
 * is renamed.
 */
using Newtonsoft.Json;

namespace MsDatexpImmunoLamdaMcoDgf.Domaine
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
        /// Annee is a string like every other field, so deserialization does no number or date
        /// parsing.
        /// </summary>
        [JsonProperty(PropertyName = "Annee")]
        public string Annee { get; set; }
    }
}

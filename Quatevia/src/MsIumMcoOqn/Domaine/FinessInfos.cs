/*
 * Holds one record of string fields that Newtonsoft.Json reads from or writes to JSON, each under
 * a key equal to its property name.
 */
using Newtonsoft.Json;

namespace MsIumMcoOqn.Domaine
{
    public class FinessInfos
    {
        /// <summary>
        /// Each attribute fixes the JSON key, so renaming a property keeps its key unless the
        /// attribute changes too; a key missing from the input leaves its property null.
        /// </summary>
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
        /// Annee is kept as text, so no numeric check happens on read.
        /// </summary>
        [JsonProperty(PropertyName = "Annee")]
        public string Annee { get; set; }


    }
}

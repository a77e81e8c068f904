/*
 * Holds one set of establishment details as plain strings, each bound by Newtonsoft.Json to a JSON
 * property of the same name. Because the attributes set each JSON key explicitly, renaming a C#
 * property does not change the key it reads or writes. No value is parsed or checked here, not
 * even Annee or Niveau.
 */
namespace MsFsVaccin.Domaine
{
    using Newtonsoft.Json;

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

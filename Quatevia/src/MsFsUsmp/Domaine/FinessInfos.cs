/*
 * Holds one establishment's reference data as read or written with Newtonsoft.Json, and every
 * value is kept as a string. Each JsonProperty attribute fixes the JSON key explicitly, so
 * renaming a C# property leaves the serialized key unchanged. Changing an attribute's text,
 * however, breaks reading of existing JSON under the old key.
 */
using Newtonsoft.Json;

namespace MsFsUsmp.Domaine
{
    public class FinessInfos
    {
        [JsonProperty("FinessJuridique")]
        public string FinessJuridique { get; set; }
        [JsonProperty("FinessGeo")]
        public string FinessGeo  { get; set; }
        [JsonProperty("RaisonSociale")]
        public string RaisonSociale  { get; set; }
        [JsonProperty("Mco")]
        public string Mco  { get; set; }
        [JsonProperty("McoAce")]
        public string McoAce  { get; set; }
        [JsonProperty("McoSmur")]
        public string McoSmur  { get; set; }
        [JsonProperty("Ssr")]
        public string Ssr  { get; set; }
        [JsonProperty("Had")]
        public string Had  { get; set; }
        [JsonProperty("Psy")]
        public string Psy  { get; set; }
        [JsonProperty("Ides")]
        public string Ides  { get; set; }
        [JsonProperty("Niveau")]
        public string Niveau { get; set; }
        [JsonProperty("Annee")]
        public string Annee { get; set; }
    }
}

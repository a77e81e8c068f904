/*
 * Carries one establishment's identifiers, name and activity fields between JSON and code; each
 * member is a string under an explicit Newtonsoft name equal to its C# name, with no validation or
 * conversion.
 */
namespace MsAceLamda.Domaine
{
    public class FinessInfos
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "FinessJuridique")]
        public string FinessJuridique { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "FinessGeo")]
        public string FinessGeo { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "RaisonSociale")]
        public string RaisonSociale { get; set; }
        /// <summary>
        /// These codes stay raw text, so callers interpret them; a key absent from the JSON leaves
        /// its property null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Mco")]
        public string Mco { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "McoAce")]
        public string McoAce { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "McoSmur")]
        public string McoSmur { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Ssr")]
        public string Ssr { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Had")]
        public string Had { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Psy")]
        public string Psy { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Ides")]
        public string Ides { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Niveau")]
        public string Niveau { get; set; }
        /// <summary>
        /// Annee is a string, so a year arrives unparsed.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Annee")]
        public string Annee { get; set; }
    }
}

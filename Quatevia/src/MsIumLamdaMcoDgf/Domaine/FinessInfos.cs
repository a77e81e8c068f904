using Newtonsoft.Json;

namespace MsIumLamdaMcoDgf.Domaine
{
    /// <summary>
    /// Healthcare facility record exchanged as JSON. Each JsonProperty name is the wire key, and
    /// several differ from their C# names: "Mco" maps to McoActivity, "Ssr" to RehabActivity, "Had"
    /// to HomeHospActivity and "Psy" to PsychiatryActivity. A C# property can be renamed freely,
    /// but changing a PropertyName breaks existing payloads. Every field, including Niveau and
    /// Annee, is kept as a string with no parsing or checks here, so a key absent from the JSON
    /// simply leaves its property null.
    /// </summary>
    public class FinessInfos
    {
        /// <summary>
        /// Numéro FINESS Juridique
        /// </summary>
        [JsonProperty(PropertyName = "FinessJuridique")]
        public string FinessJuridique { get; set; }
        /// <summary>
        /// Numéro FINESS Géographique
        /// </summary>
        [JsonProperty(PropertyName = "FinessGeo")]
        public string FinessGeo { get; set; }
        /// <summary>
        /// Raison Sociale
        /// </summary>
        [JsonProperty(PropertyName = "RaisonSociale")]
        public string RaisonSociale { get; set; }
        /// <summary>
        /// MCO
        /// </summary>
        [JsonProperty(PropertyName = "Mco")]
        public string McoActivity { get; set; }
        /// <summary>
        /// MCO ACE
        /// </summary>
        [JsonProperty(PropertyName = "McoAce")]
        public string McoAceActivity { get; set; }
        /// <summary>
        /// MCO SMUR - SSR - HAD - Psy - IDES
        /// </summary>
        [JsonProperty(PropertyName = "McoSmur")]
        public string McoSmur { get; set; }
        /// <summary>
        /// SSR
        /// </summary>
        [JsonProperty(PropertyName = "Ssr")]
        public string RehabActivity { get; set; }
        /// <summary>
        /// HAD
        /// </summary>
        [JsonProperty(PropertyName = "Had")]
        public string HomeHospActivity { get; set; }
        /// <summary>
        /// Psy
        /// </summary>
        [JsonProperty(PropertyName = "Psy")]
        public string PsychiatryActivity { get; set; }
        /// <summary>
        /// Ides
        /// </summary>
        [JsonProperty(PropertyName = "Ides")]
        public string Ides { get; set; }
        /// <summary>
        /// Niveau
        /// </summary>
        [JsonProperty(PropertyName = "Niveau")]
        public string Niveau { get; set; }
        /// <summary>
        /// Annee
        /// </summary>
        [JsonProperty(PropertyName = "Annee")]
        public string Annee { get; set; }
    }
}

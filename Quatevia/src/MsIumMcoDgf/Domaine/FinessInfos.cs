using Newtonsoft.Json;

namespace MsIumMcoDgf.Domaine
{
    /// <summary>
    /// Record of one facility's registry data, read and written as JSON. Every field is a string,
    /// including the flags, the level and the year, so code reading them compares text rather than
    /// numbers. Each authorisation flag holds its activity code when the authorisation exists and
    /// "0" otherwise, so a test must check against "0", not for null or empty. The level is
    /// compared as "1", "2" or "3". The JsonProperty names match the property names today, but they
    /// pin the JSON keys, so renaming a property leaves stored files readable.
    /// </summary>
    public class FinessInfos
    {
        /// <summary>
        /// Numéro FINESS juridique
        /// </summary>
        [JsonProperty("FinessJuridique")]
        public string FinessJuridique { get; set; }

        /// <summary>
        /// Numéro Finess géographique
        /// </summary>
        [JsonProperty("FinessGeo")]
        public string FinessGeo { get; set; }

        /// <summary>
        /// Nom de l'établissement
        /// </summary>
        [JsonProperty("RaisonSociale")]
        public string RaisonSociale { get; set; }

        /// <summary>
        /// MCO ou CAS si établissement avec autorisation MCO et/ou CAS, 0 sinon
        /// </summary>
        [JsonProperty("Mco")]
        public string Mco { get; set; }

        /// <summary>
        /// ACE si l'établissement a une autorisation MCO et chirurgie ambulatoire, 0 sinon
        /// </summary>
        [JsonProperty("McoAce")]
        public string McoAce { get; set; }

        /// <summary>
        /// SMUR si l'établissement a une autorisation MCO et structure mobile d'urgence et de réanimation (SMUR), 0 sinon
        /// </summary>
        [JsonProperty("McoSmur")]
        public string McoSmur { get; set; }

        /// <summary>
        /// SSR si l'établissement a une autorisation SSR, 0 sinon
        /// </summary>
        [JsonProperty("Ssr")]
        public string Ssr { get; set; }

        /// <summary>
        /// HAD si l'établissement a une autorisation HAD, 0 sinon
        /// </summary>
        [JsonProperty("Had")]
        public string Had { get; set; }

        /// <summary>
        /// PSY si l'établissement a une autorisation PSY avec prise en charge à temps plein, 0 sinon
        /// </summary>
        [JsonProperty("Psy")]
        public string Psy { get; set; }

        /// <summary>
        /// IDES si l'établissement a une autorisation PSY avec prise en charge à temps plein en psychiatrie de l'enfant et l'adolescent, 0 sinon
        /// </summary>
        [JsonProperty("Ides")]
        public string Ides { get; set; }

        /// <summary>
        /// 1 : établissement de niveau 1 (pas d'autorisation C et pas de centre de référence de niveau 4) 
        /// 2 : Etablissement de niveau 2 (autorisation C et pas de centre de référence niveau 4)
        /// 3 : Etablissement de niveau 3 (autorisation C et centre de référence de niveau 4)
        /// </summary>
        [JsonProperty("Niveau")]
        public string Niveau { get; set; }

        /// <summary>
        /// Année de récupération des données d'autorisation Finess 
        /// </summary>
        [JsonProperty("Annee")]
        public string Annee { get; set; }
    }
}

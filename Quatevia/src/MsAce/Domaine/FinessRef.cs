using System.Collections.Generic;

namespace MsAce.Domaine
{
    /// <summary>
    /// Représente une référence finess.ini.
    /// </summary>
    public class FinessRef
    {
        /// <summary>
        /// Finess géographique.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "FinessPmsi")]
        public string FinessPmsi { get; set; }

        /// <summary>
        /// Liste des infos finess juridique associées au finess géogaphique.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "FinessInfos")]
        public List<FinessInfos> listFinessInfos { get; set; }
    }

    /// <summary>
    /// Représente un etablissement finess.ini
    /// </summary>
    public class FinessInfos
    {
        /// <summary>
        /// FINESS juridique.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "FinessJuridique")]
        public string FinessJuridique { get; set; }

        /// <summary>
        /// FINESS géographique.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "FinessGeo")]
        public string FinessGeo { get; set; }

        /// <summary>
        /// Raison sociale.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "RaisonSociale")]
        public string RaisonSociale { get; set; }

        /// <summary>
        /// Indicateur de suppression mco.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Mco")]
        public string Mco { get; set; }

        /// <summary>
        /// Indicateur de suppression mco ace.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "McoAce")]
        public string McoAce { get; set; }

        /// <summary>
        /// Indicateur de suppression mco smur.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "McoSmur")]
        public string McoSmur { get; set; }

        /// <summary>
        /// Indicateur de suppression ssr.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Ssr")]
        public string Ssr { get; set; }

        /// <summary>
        /// Indicateur de suppression had.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Had")]
        public string Had { get; set; }

        /// <summary>
        /// Indicateur de suppression psy.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Psy")]
        public string Psy { get; set; }

        /// <summary>
        /// Indicateur de suppression ides.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Ides")]
        public string Ides { get; set; }

        /// <summary>
        /// Niveau de prise en compte du finess géographique.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Niveau")]
        public string Niveau { get; set; }

        /// <summary>
        /// Année de référence des tables de correspondance.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Annee")]
        public string Annee { get; set; }
    }
}

/*
 * Holds one establishment's reference entry as read from JSON. Every property is a string mapped
 * by JsonProperty to a key with the same name. Renaming a C# property therefore leaves the JSON
 * key unchanged, while editing an attribute changes which key is read. Keys missing from the JSON
 * leave their properties null.
 */
using System;
using Newtonsoft.Json;

namespace MsFsMonkeyPox.Domaine
{
    public class FinessInfos
    {
        [JsonProperty(PropertyName = "FinessJuridique")]
        public String FinessJuridique { get; set; }

        [JsonProperty(PropertyName = "FinessGeo")]
        public String FinessGeo { get; set; }

        [JsonProperty(PropertyName = "RaisonSociale")]
        public String RaisonSociale { get; set; }

        [JsonProperty(PropertyName = "Mco")]
        public String Mco { get; set; }

        [JsonProperty(PropertyName = "McoAce")]
        public String McoAce { get; set; }

        [JsonProperty(PropertyName = "McoSmur")]
        public String McoSmur { get; set; }

        [JsonProperty(PropertyName = "Ssr")]
        public String Ssr { get; set; }

        [JsonProperty(PropertyName = "Had")]
        public String Had { get; set; }

        [JsonProperty(PropertyName = "Psy")]
        public String Psy { get; set; }

        [JsonProperty(PropertyName = "Ides")]
        public String Ides { get; set; }

        [JsonProperty(PropertyName = "Niveau")]
        public String Niveau { get; set; }

        /// <summary>
        /// Kept as a string, so the year is never parsed or checked when the object is
        /// deserialized.
        /// </summary>
        [JsonProperty(PropertyName = "Annee")]
        public String Annee { get; set; }
    }
}

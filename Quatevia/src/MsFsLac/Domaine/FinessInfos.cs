/*
 * Holds one record of establishment data as a flat set of string properties that Newtonsoft.Json
 * reads from and writes to JSON. Each JsonProperty attribute pins the JSON key to the same text as
 * the property name, so renaming a property in C# leaves the wire format unchanged.
 */
using System;
using System.Runtime.CompilerServices;

namespace MsFsLac.Domaine
{

    /// <summary>
    /// Every field, Annee included, is a string, so deserializing does no numeric or date checks. A
    /// key missing from the JSON leaves its property null.
    /// </summary>
    public class FinessInfos
    {
    [Newtonsoft.Json.JsonProperty(PropertyName = "FinessJuridique")]
        public String FinessJuridique { get; set; }
    [Newtonsoft.Json.JsonProperty(PropertyName = "FinessGeo")]
        public String FinessGeo { get; set; }
    [Newtonsoft.Json.JsonProperty(PropertyName = "RaisonSociale")]
        public String RaisonSociale { get; set; }
    [Newtonsoft.Json.JsonProperty(PropertyName = "Mco")]
        public String Mco { get; set; }
    [Newtonsoft.Json.JsonProperty(PropertyName = "McoAce")]
        public String McoAce { get; set; }
    [Newtonsoft.Json.JsonProperty(PropertyName = "McoSmur")]
        public String McoSmur { get; set; }
    [Newtonsoft.Json.JsonProperty(PropertyName = "Ssr")]
        public String Ssr { get; set; }
    [Newtonsoft.Json.JsonProperty(PropertyName = "Had")]
        public String Had { get; set; }
    [Newtonsoft.Json.JsonProperty(PropertyName = "Psy")]
        public String Psy { get; set; }
    [Newtonsoft.Json.JsonProperty(PropertyName = "Ides")]
        public String Ides { get; set; }
    [Newtonsoft.Json.JsonProperty(PropertyName = "Niveau")]
        public String Niveau { get; set; }
    [Newtonsoft.Json.JsonProperty(PropertyName = "Annee")]
        public String Annee { get; set; }
    }
}

/*
 * Holds a medicine reference entry read from JSON with Newtonsoft.Json: two codes, Ucd7 and Ucd13,
 * a validity period, and a list of dated indications. Every date pair, on both the entry and each
 * indication, is converted by JsonDateTimeConverter.
 */
using System;
using System.Collections.Generic;
using Common.JSon;
using Newtonsoft.Json;

namespace MsMedLamdaMcoDgf.Domaine
{
    /// <summary>
    /// Les éléments communs au Privé
    /// </summary>
    public class RefMedMcoDgf
    {
        [JsonProperty(PropertyName = "Ucd7")]
        public string Ucd7 { get; set; }

        [JsonProperty(PropertyName = "Ucd13")]
        public string Ucd13 { get; set; }

        [JsonProperty(PropertyName = "DateDebut")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }

        [JsonProperty(PropertyName = "DateFin")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }

        /// <summary>
        /// The JSON key Indications maps to the property listIndications, so the serialized name
        /// and the C# name differ. Each IndicationUcd carries its own date range and text.
        /// </summary>
        [JsonProperty(PropertyName = "Indications")]
        public List<MsMedLamdaMcoDgf.Domaine.IndicationUcd> listIndications { get; set; }
    }

    public class IndicationUcd
    {
        [JsonProperty(PropertyName = "DateDebut")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }

        [JsonProperty(PropertyName = "DateFin")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }

        [JsonProperty(PropertyName = "Indication")]
        public string Indication { get; set; }

    }
}

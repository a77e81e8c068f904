/*
 * Data shapes for one medication reference entry read from JSON with Newtonsoft.Json. Each entry
 * is identified by its Ucd7 and Ucd13 codes and carries a validity period and a list of dated
 * indications. Every date goes through JsonDateTimeConverter.
 */
using Common.JSon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MsMedMcoOqn.Domaine
{
    public class RefMedMcoOqn
    {
        //"Ucd7": "1234567",
        [JsonProperty(PropertyName = "Ucd7")]
        public string Ucd7 { get; set; }

        //"Ucd13": "1234567891011",
        [JsonProperty(PropertyName = "Ucd13")]
        public string Ucd13 { get; set; }

        //"DateDebut": "19970101",
        [JsonProperty(PropertyName = "DateDebut")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }

        //"DateFin": "20180101",
        [JsonProperty(PropertyName = "DateFin")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }

        /// <summary>
        /// Bound to the JSON key Indications by the attribute, because the C# name differs;
        /// renaming the key would leave this list unfilled.
        /// </summary>
        [JsonProperty(PropertyName = "Indications")]
        public List<IndicationUcd> listIndications { get; set; }

    }
    /// <summary>
    /// One indication with its own validity period, nested inside a RefMedMcoOqn entry.
    /// </summary>
    public class IndicationUcd
    {
        //"DateDebut": "19970101",
        [JsonProperty(PropertyName = "DateDebut")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }

        //"DateFin": "20120521",
        [JsonProperty(PropertyName = "DateFin")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }

        //"Indication": "9-AFFECTIONS A VIRUS VARICELLE ZOSTER (HEPATITE B, SIDA...)",
        [JsonProperty(PropertyName = "Indication")]
        public string Indication { get; set; }
    }
}

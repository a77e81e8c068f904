/*
 * Holds one reference entry read from JSON, made of a code with its start and end dates;
 * JsonDateTimeConverter parses both dates.
 */
using System;
using System.Xml.Serialization;
using Common.JSon;
using Newtonsoft.Json;

namespace MsDmiLamdaMcoDgf.Domaine

{
    public class RefDmiMcoDgf
    {
        [JsonProperty(PropertyName = "Code")]
        public string Code { get; set; }
        [JsonProperty(PropertyName = "DateDebut")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }
        [JsonProperty(PropertyName = "DateFin")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }
    }
}

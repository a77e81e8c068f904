/*
 * A reference entry with two code fields, a validity period and indications that carry their own
 * start and end dates, unlike the text-only list in RefAtuMcoDgf.
 */
using Common.JSon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MsAceLamda.Domaine
{
    public class RefMedMcoDgf
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "Ucd7")]
        public string Ucd7 { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Ucd13")]
        public string Ucd13 { get; set; }
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateDebut")]
        public DateTime DateDebut { get; set; }
        /// <summary>
        /// The attribute order differs from DateDebut but has no effect on mapping.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateFin")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Indications")]
        public System.Collections.Generic.List<IndicationUcd> listIndications { get; set; }
    }
}

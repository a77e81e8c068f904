/*
 * A dated code entry: one string code with start and end dates, each converted by
 * JsonDateTimeConverter.
 */
using Common.JSon;
using Newtonsoft.Json;
using System;

namespace MsAceLamda.Domaine
{
    public class RefDmiMcoDgf
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "Code")]
        public string Code { get; set; }
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateDebut")]
        public DateTime DateDebut { get; set; }
        /// <summary>
        /// Absent from the JSON, DateFin keeps default(DateTime).
        /// </summary>
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin { get; set; }
    }
}

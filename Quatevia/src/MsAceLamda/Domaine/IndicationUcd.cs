/*
 * IndicationUcdAtu carries only indication text, while IndicationUcd adds start and end dates,
 * both passed through JsonDateTimeConverter.
 */
using Common.JSon;
using Newtonsoft.Json;
using System;

namespace MsAceLamda.Domaine
{
    public class IndicationUcdAtu
    {
        public string Indication { get; set; }
    }
    public class IndicationUcd
    {
        /// <summary>
        /// A date missing from the JSON leaves DateTime's default value, since the type is not
        /// nullable.
        /// </summary>
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateDebut")]
        public DateTime DateDebut { get; set; }
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Indication")]
        public string Indication { get; set; }
    }
}

/*
 * A dated entry for one Nabm string code, with start and end dates converted by
 * JsonDateTimeConverter; nothing here checks that DateDebut precedes DateFin.
 */
using Common.JSon;
using Newtonsoft.Json;
using System;

namespace MsAceLamda.Domaine
{
    public class RefNabm
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "Nabm")]
        public string Nabm { get; set; }
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateDebut")]
        public DateTime DateDebut { get; set; }
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin { get; set; }
    }
}

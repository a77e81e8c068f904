/*
 * Reference entry for a PIE code loaded from JSON, holding the code and its validity period.
 * Controles reads it from the cache region RefPieMcoDgf and checks prestation dates against
 * DateDebut and DateFin, bounds included.
 */
using Common.JSon;
using Newtonsoft.Json;
using System;

namespace MsPieMcoDgf.Domaine
{
    public class RefPieMcoDgf
    {
        //"Code": "P05ZA02",
        [JsonProperty(PropertyName = "Code")]
        public string Code { get; set; }

        //"DateDebut": "19000101",
        [JsonProperty(PropertyName = "DateDebut")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }

        //"DateFin": "18940101"
        [JsonProperty(PropertyName = "DateFin")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }

    }
}

/*
 * Maps a JSON reference row of a supplement code with its validity dates. Controles reads it from
 * the cache and rejects service dates outside DateDebut to DateFin, both inclusive.
 */
using System;
using Common.JSon;
using Newtonsoft.Json;

namespace MsPieLamdaMcoDgf.Domaine
{
    /// <summary>
    /// Les éléments communs au Privé
    /// </summary>
    public class RefPieMcoDgf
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

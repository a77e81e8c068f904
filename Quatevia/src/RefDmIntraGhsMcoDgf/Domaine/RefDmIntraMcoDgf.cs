/*
 * Maps one reference code and its validity period from JSON through Newtonsoft.Json. Both dates
 * are read and written through JsonDateTimeConverter rather than the default date handling.
 */
using System;
using Common.JSon;
using Newtonsoft.Json;

namespace RefDmIntraGhsMcoDgf.Domaine
{
    /// <summary>
    /// Domaine RefDmIntraMcoDgf
    /// </summary>
    public class RefDmIntraMcoDgf
    {
        [JsonProperty(PropertyName = "Code")]
        public string Code { get; set; }
        
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateDebut")]
        public DateTime DateDebut { get; set; }
        
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin { get; set; }
    }
}

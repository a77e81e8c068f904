/*
 * JSON-mapped RIHN code reference entry. Controles reads it from the "RIHN" cache region by code
 * and accepts a declared month only when its first day falls between DateDebut and DateFin, both
 * inclusive.
 */
using System;
using Common.JSon;
using Newtonsoft.Json;

namespace MsFsRihnd.Domaine
{
    public class RihnLcDemandeurMcoDgfRef
    {
        [JsonProperty(PropertyName = "CodeRihn")]
        public string CodeRihn { get; set; }

        [JsonProperty(PropertyName = "Libelle")]
        public string Libelle { get; set; }

        [JsonProperty(PropertyName = "Tarif")]
        public string Tarif { get; set; }

        /// <summary>
        /// Both dates are parsed with JsonDateTimeConverter.
        /// </summary>
        [JsonProperty(PropertyName = "DateDebut")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }

        [JsonConverter(typeof(JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin { get; set; }
    }
}

/*
 * A reference entry with two code fields, a validity period and date-less IndicationUcdAtu
 * indications; both dates go through JsonDateTimeConverter.
 */
using Common.JSon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MsAceLamda.Domaine
{
    public class RefAtuMcoDgf
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "MedAtu7")]
        public string MedAtu7 { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "MedAtu13")]
        public string MedAtu13 { get; set; }
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateDebut")]
        public DateTime DateDebut { get; set; }
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin { get; set; }
        /// <summary>
        /// The JSON key is Indications though the property is listIndications; with no initializer
        /// the list stays null when the key is absent.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Indications")]
        public System.Collections.Generic.List<IndicationUcdAtu> listIndications { get; set; }
    }
}

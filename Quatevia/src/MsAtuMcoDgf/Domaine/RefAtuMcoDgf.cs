/*
 * Maps one reference entry from JSON through Newtonsoft.Json: two forms of a code, a validity
 * period read through JsonDateTimeConverter, and its accepted indications.
 */
using System;
using System.Collections.Generic;
using Common.JSon;
using Newtonsoft.Json;

namespace MsAtuMcoDgf.Domaine
{
    /// <summary>
    /// Domaine RefAtuMcoDgf
    /// </summary>
    public class RefAtuMcoDgf
    {
        [JsonProperty(PropertyName = "MedAtu7")]
        public string MedAtu7 { get; set; }

        [JsonProperty(PropertyName = "MedAtu13")]
        public string MedAtu13 { get; set; }

        [JsonProperty(PropertyName = "DateDebut")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }

        [JsonConverter(typeof(JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin { get; set; }

        /// <summary>
        /// Run checks the input indication against this list by exact string equality, and it
        /// writes MedAtu13 into the flat line.
        /// </summary>
        [JsonProperty(PropertyName = "Indications")]
        public List<IndicationUcd> listIndications { get; set; }

    }

    public class IndicationUcd
    {
        public string Indication { get; set; }
    }

}

/*
 * Maps a JSON reference record, keyed by Code, to its list of tariffs, each valid between a start
 * and an end date; both dates are read and written through JsonDateTimeConverter.
 */
using Common.JSon;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MsPorgMcoDgf.Domaine
{
    public class RefPorgMcoDgf
    {
        public const string RegionName = "IndexRefPorgMcoDgf";

        [JsonProperty(PropertyName= "Code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "Tarifs")]
        public List<TarifsPorg> listTarifs { get; set; }
    }

    public class TarifsPorg
    {
        [JsonConverter(typeof(JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateDebut")]
        public DateTime DateDebut { get; set; }

        [JsonConverter(typeof(JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin { get; set; }

        [JsonProperty(PropertyName = "Tarif")]
        public decimal Tarif { get; set; }
    }
}

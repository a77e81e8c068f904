/*
 * Describes a JSON record that pairs a code with a list of dated tariffs, each with a start date,
 * an end date and a decimal amount; Newtonsoft maps the "Code" and "Tarifs" keys onto these
 * properties.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;



namespace MsPorgLamdaMcoDgf.Domaine
{
    public class RefPorgMcoDgf
    {

        [JsonProperty(PropertyName = "Code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "Tarifs")]
        public List<TarifsPorg> listTarifs { get; set; }

    }

    public class TarifsPorg
    {
        /// <summary>
        /// Both dates go through the shared custom converter rather than Newtonsoft's default date
        /// handling.
        /// </summary>
        [JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateDebut")]
        public DateTime DateDebut { get; set; }

        [JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        [JsonProperty(PropertyName = "DateFin")]
        public DateTime DateFin { get; set; }

        [JsonProperty(PropertyName = "Tarif")]
        public decimal Tarif { get; set; }
    }
}

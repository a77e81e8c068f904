/*
 * JSON model of a reference entry with code, label and tarif as strings and a validity period
 * whose two dates are read and written through JsonDateTimeConverter.
 */
using System;
using Newtonsoft.Json;
using Common.JSon;

namespace DruidesClient.Models
{
    public class RihnMcoDgfRef
    {
        string codeRihn;
        [JsonProperty(PropertyName = "CodeRihn")]
        public string CodeRihn { get => codeRihn; set => codeRihn = value; }

        string libelle;
        [JsonProperty(PropertyName = "Libelle")]
        public string Libelle { get => libelle; set => libelle = value; }

        string tarif;
        [JsonProperty(PropertyName = "Tarif")]
        public string Tarif { get => tarif; set => tarif = value; }

        DateTime dateDebut;
        [JsonProperty(PropertyName = "DateDebut"), JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateDebut { get => dateDebut; set => dateDebut = value; }

        /// <summary>
        /// DateTime is not nullable, so a missing DateDebut or DateFin key leaves DateTime.MinValue
        /// rather than null.
        /// </summary>
        DateTime dateFin;
        [JsonProperty(PropertyName = "DateFin"), JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateFin { get => dateFin; set => dateFin = value; }
    }
}

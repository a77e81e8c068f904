using System;
using Common.JSon;
using Newtonsoft.Json;

namespace MsDmiMcoDgf.Domaine
{
    /// <summary>
    /// Représente les dates début et fin de validité pour chaque info qui peut changer d'une année sur l'autre.
    /// </summary>
    public class RefDmiMcoDgf
    {
        /// <summary>
        /// Identifies the reference item whose validity window is given by the two dates.
        /// </summary>
        [JsonProperty(PropertyName = "Code")]
        public string Code { get; set; }

        /// <summary>
        /// Start of validity, read and written through the project's date converter, not the
        /// library default.
        /// </summary>
        [JsonProperty(PropertyName = "DateDebut")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }

        /// <summary>
        /// End of validity, using the same converter as DateDebut so both dates share one format.
        /// </summary>
        [JsonProperty(PropertyName = "DateFin")]
        [JsonConverter(typeof(JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }
    }
}

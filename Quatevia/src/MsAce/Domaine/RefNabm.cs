using System;

namespace MsAce.Domaine
{
    /// <summary> Représente une fiche de référence NABM. </summary>
    public class RefNabm
    {
        /// <summary> Code NABM. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Nabm")]
        public string Nabm { get; set; }

        /// <summary> Date de debut de la référence. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateDebut"), Newtonsoft.Json.JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }

        /// <summary> Date de fin de la référence. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateFin"), Newtonsoft.Json.JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }
    }
}

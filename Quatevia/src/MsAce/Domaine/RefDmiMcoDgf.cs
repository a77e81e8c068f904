using System;

namespace MsAce.Domaine
{
    /// <summary> Représente une fiche de référence des Dmis du MCO. </summary>
    public class RefDmiMcoDgf
    {
        /// <summary> Code Dmi. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Code")]
        public string Code { get; set; }

        /// <summary> Date de debut de la fiche Dmi. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateDebut"), Newtonsoft.Json.JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }

        /// <summary> Date de fin de la fiche Dmi. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateFin"), Newtonsoft.Json.JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace MsAce.Domaine
{
    /// <summary> Représente une ligne d'indication associée à une ucd. </summary>
    public class IndicationUcd
    {
        /// <summary> Date de debut de la ligne d'indication. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateDebut"), Newtonsoft.Json.JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }

        /// <summary> Date de fin de la ligne d'indication. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateFin"), Newtonsoft.Json.JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }

        /// <summary> Indication </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Indication")]
        public string Indication { get; set; }
    }

    /// <summary> Représente une fiche de référence écrase.ini des médicaments soumis à l'ATU. </summary>
    public class RefMedMcoDgf
    {
        /// <summary> Code UCD. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Ucd7")]
        public string Ucd7 { get; set; }

        /// <summary> Code UCD. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Ucd13")]
        public string Ucd13 { get; set; }

        /// <summary> Date de debut de l'ucd. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateDebut"), Newtonsoft.Json.JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }

        /// <summary> Date de fin de l'ucd. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "DateFin"), Newtonsoft.Json.JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }

        /// <summary>
        /// Liste des indications associées à une ucd/date.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Indications")]
        public List<IndicationUcd> listIndications { get; set; }
    }
}

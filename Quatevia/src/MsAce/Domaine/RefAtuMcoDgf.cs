using System;
using System.Collections.Generic;

namespace MsAce.Domaine
{
    /// <summary> Représente une indication associée à un médicament soumis à l'ATU. </summary>
    public class IndicationUcdAtu
    {
        /// <summary> Indication </summary>
        public string Indication { get; set; }
    }

    /// <summary> Représente une fiche de référence écrase.ini des médicaments soumis à l'ATU. </summary>
    public class RefAtuMcoDgf
    {
        /// <summary> Code UCD. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "MedAtu7")]
        public string MedAtu7 { get; set; }

        /// <summary> Code UCD. </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "MedAtu13")]
        public string MedAtu13 { get; set; }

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
        public List<IndicationUcdAtu> listIndications { get; set; }
    }
}

/*
 * Reference record for a drug code, read from JSON with Newtonsoft: the code in its 7- and
 * 13-character forms, the period in which the code is valid, and the dated indications allowed for
 * it. Each date goes through the shared JsonDateTimeConverter.
 */
namespace MsMedMcoDgf.Domaine
{
    using Newtonsoft.Json;
    using SharedCommon;
    using SharedMedMcoDgf.Messages;
    using System;
    using System.Collections.Generic;
    using System.IO.Compression;

    public class RefMedMcoDgf
    {
        [JsonProperty(PropertyName = "Ucd7")]
        public string Ucd7 { get; set; }
        [JsonProperty(PropertyName = "Ucd13")]
        public string Ucd13 { get; set; }
        [JsonProperty(PropertyName = "DateDebut")]
        [JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }
        [JsonProperty(PropertyName = "DateFin")]
        [JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }
        /// <summary>
        /// Filled from the JSON key Indications; each entry carries its own validity period, inside
        /// which that indication may be used.
        /// </summary>
        [JsonProperty(PropertyName = "Indications")]
        public List<IndicationUcd> listIndications { get; set; }

    }
    public class IndicationUcd
    {
        [JsonProperty(PropertyName = "DateDebut")]
        [JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime DateDebut { get; set; }
        [JsonProperty(PropertyName = "DateFin")]
        [JsonConverter(typeof(Common.JSon.JsonDateTimeConverter))]
        public DateTime DateFin { get; set; }
        [JsonProperty(PropertyName = "Indication")]
        public string Indication { get; set; }
    }
}

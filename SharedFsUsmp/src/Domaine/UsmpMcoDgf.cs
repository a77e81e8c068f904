/*
 * Holds one record's five fields as strings, serialized by Json.NET under lowercase property
 * names; the TypeConverter attribute lets TypeDescriptor build an instance from a single text
 * line.
 */
using Newtonsoft.Json;
using SharedFsUsmp.Models;
using System.ComponentModel;

namespace SharedFsUsmp.Domaine
{
    [TypeConverter(typeof(UsmpMcoDgfTypeConverter))]
    public class UsmpMcoDgf
    {
        [JsonProperty(PropertyName = "finessepmsi")]
        public string FinessEpmsi { get; set; }
        [JsonProperty(PropertyName = "annee")]
        public string Annee { get; set; }
        [JsonProperty(PropertyName = "periode")]
        public string Periode { get; set; }
        [JsonProperty(PropertyName = "codeucd")]
        public string CodeUcd { get; set; }
        /// <summary>
        /// Kept as text; the converter trims it and then zero-pads it back to full field width.
        /// </summary>
        [JsonProperty(PropertyName = "montanttotalttc")]
        public string MontantTotalTTC { get; set; }
    }
}

/*
 * Holds the four fields cut from one fixed-width record, kept as strings; the attribute lets a
 * string convert into this type, and JsonProperty sets lower-case JSON keys.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using SharedPieMcoDgf.Models;

namespace SharedPieMcoDgf.Domaine
{
    [TypeConverter(typeof(PieMcoDgfTypeConverter))]
    public class PieMcoDgf
    {
        [JsonProperty(PropertyName = "datedebutpresta")]
        public string DateDebutPresta { get; set; }
        [JsonProperty(PropertyName = "datefinpresta")]
        public string DateFinPresta { get; set; }
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }
        /// <summary>
        /// Zero-padded on the left by the converter, not parsed as a number.
        /// </summary>
        [JsonProperty(PropertyName = "nbsupppayes")]
        public string NbSuppPayes { get; set; }
    }
}

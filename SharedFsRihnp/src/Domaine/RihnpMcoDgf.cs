/*
 * Holds one parsed record as eight string fields, each written to JSON under a lowercase key. The
 * TypeConverter attribute lets a raw text line become an instance through the type descriptor.
 */
using Newtonsoft.Json;
using SharedFsRihnp.Models;
using System.ComponentModel;

namespace SharedFsRihnp.Domaine
{
    /// <summary>
    /// TypeDescriptor.GetConverter for this type returns the converter, so callers can parse a line
    /// without naming the converter class.
    /// </summary>
    [TypeConverter(typeof(RihnpMcoDgfTypeConverter))]
    public class RihnpMcoDgf
    {
        [JsonProperty(PropertyName = "finessepmsi")]
        public string FinessEpmsi { get; set; }
        [JsonProperty(PropertyName = "annee")]
        public string Annee { get; set; }
        [JsonProperty(PropertyName = "periode")]
        public string Periode { get; set; }
        [JsonProperty(PropertyName = "identbeneficiaire")]
        public string IdentBeneficiaire { get; set; }
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }
        /// <summary>
        /// The counts and the amount stay strings, zero-padded by the converter.
        /// </summary>
        [JsonProperty(PropertyName = "nbactesrealises")]
        public string NbActesRealises { get; set; }
        [JsonProperty(PropertyName = "nbactesfactures")]
        public string NbActesFactures { get; set; }
        [JsonProperty(PropertyName = "montantfacture")]
        public string MontantFacture { get; set; }
    }
}

/*
 * Holds one SMUR record with all fields kept as strings and serialized to JSON under lowercase
 * names. The TypeConverter attribute lets a raw text line be turned into an instance through
 * SmurMcoDgfTypeConverter.
 */
using Newtonsoft.Json;
using SharedFsSmur.Models;

namespace SharedFsSmur.Domaine
{
	[System.ComponentModel.TypeConverterAttribute(typeof(SmurMcoDgfTypeConverter))]
	public class SmurMcoDgf
	{
		[JsonProperty(PropertyName = "finessepmsi")]
		public string FinessEpmsi { get; set; }

		[JsonProperty(PropertyName = "annee")]
		public string Annee { get; set; }

		[JsonProperty(PropertyName = "periode")]
		public string Periode { get; set; }

		[JsonProperty(PropertyName = "finesssmur")]
		public string FinessSmur { get; set; }

		/// <summary>
		/// The three counts stay text; the converter stores them trimmed and zero-padded to their
		/// field width.
		/// </summary>
		[JsonProperty(PropertyName = "nbsortiesprimaires")]
		public string NbSortiesPrimaires { get; set; }

		[JsonProperty(PropertyName = "nbsortiessecondaires")]
		public string NbSortiesSecondaires { get; set; }

		[JsonProperty(PropertyName = "nbtiih")]
		public string NbTiih { get; set; }
	}
}

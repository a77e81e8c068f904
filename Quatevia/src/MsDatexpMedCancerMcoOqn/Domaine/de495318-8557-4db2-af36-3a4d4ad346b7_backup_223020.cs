/*
 * Declares the Json.NET mapping for a reference record: a FinessPmsi code plus a list of
 * FinessInfos entries, each holding finess codes, a RaisonSociale and per-activity, Niveau and
 * Annee values, all kept as strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace MsDatexpMedCancerMcoOqn.Domaine
{
	public class FinessRef
	{
		[JsonProperty(PropertyName = "FinessPmsi")]
		public string FinessPmsi { get; set; }

		/// <summary>
		/// The JSON key FinessInfos binds to the property listFinessInfos. Renaming the property
		/// leaves deserialization unchanged, but changing PropertyName changes which JSON key is
		/// read.
		/// </summary>
		[JsonProperty(PropertyName = "FinessInfos")]
		public List<FinessInfos> listFinessInfos { get; set; }

	} // Fin de la classe FinessRef

	public class FinessInfos
	{
		[JsonProperty(PropertyName = "FinessJuridique")]
		public string FinessJuridique { get; set; }

		[JsonProperty(PropertyName = "FinessGeo")]
		public string FinessGeo { get; set; }

		[JsonProperty(PropertyName = "RaisonSociale")]
		public string RaisonSociale { get; set; }

		[JsonProperty(PropertyName = "Mco")]
		public string Mco { get; set; }

		[JsonProperty(PropertyName = "McoAce")]
		public string McoAce { get; set; }

		[JsonProperty(PropertyName = "McoSmur")]
		public string McoSmur { get; set; }

		[JsonProperty(PropertyName = "Ssr")]
		public string Ssr { get; set; }

		[JsonProperty(PropertyName = "Had")]
		public string Had { get; set; }

		[JsonProperty(PropertyName = "Psy")]
		public string Psy { get; set; }

		[JsonProperty(PropertyName = "Ides")]
		public string Ides { get; set; }

		[JsonProperty(PropertyName = "Niveau")]
		public string Niveau { get; set; }

		[JsonProperty(PropertyName = "Annee")]
		public string Annee { get; set; }

	}

}

/*
 * Holds one establishment's identifiers and activity fields as strings for JSON mapping with
 * Newtonsoft.Json. Each JsonProperty name equals its C# property name, so renaming a property
 * leaves the JSON key unchanged.
 */
namespace MsDatexpCarTCellsPatientMcoDgf.Domaine{
	using Newtonsoft.Json;

	public class FinessInfos 
	{
		[JsonProperty(PropertyName = "FinessJuridique")]
		public string FinessJuridique 
		{
			get;
			set;
		}
		
		[JsonProperty(PropertyName = "FinessGeo")]
		public string FinessGeo 
		{
			get;
			set;
		}
		
		[JsonProperty(PropertyName = "RaisonSociale")]
		public string RaisonSociale 
		{
			get;
			set;
		}
		
		[JsonProperty(PropertyName = "Mco")]
		public string Mco 
		{
			get;
			set;
		}
		
		[JsonProperty(PropertyName = "McoAce")]
		public string McoAce 
		{
			get;
			set;
		}
		
		[JsonProperty(PropertyName = "McoSmur")]
		public string McoSmur 
		{
			get;
			set;
		}
		
		[JsonProperty(PropertyName = "Ssr")]
		public string Ssr 
		{
			get;
			set;
		}
		
		[JsonProperty(PropertyName = "Had")]
		public string Had 
		{
			get;
			set;
		}
		
		[JsonProperty(PropertyName = "Psy")]
		public string Psy 
		{
			get;
			set;
		}
		
		[JsonProperty(PropertyName = "Ides")]
		public string Ides 
		{
			get;
			set;
		}
		
		[JsonProperty(PropertyName = "Niveau")]
		public string Niveau 
		{
			get;
			set;
		}
		
		/// <summary>
		/// The year is kept as text like every other field, so no format or range is enforced here.
		/// </summary>
		[JsonProperty(PropertyName = "Annee")]
		public string Annee 
		{
			get;
			set;
		}
	}
}

/*
 * Holds a FinessPmsi value and its FinessInfos list, mapped from the JSON keys of the same names
 * by Newtonsoft.Json attributes.
 */
namespace MsIumLamdaMcoDgf.Domaine
{
	using Newtonsoft.Json;

	using System.Collections.Generic;

	using SharedCommon;

	/// <summary>
	/// </summary>
	public class FinessRef
	{
		private string _finessPmsi;

		/// <summary>
		/// </summary>
		[JsonProperty(PropertyName = "FinessPmsi")]
		public string FinessPmsi
		{
			get { return _finessPmsi; }
			set { _finessPmsi = value; }
		}

		/// <summary>
		/// Serialized under the key "FinessInfos" even though the property is named
		/// listFinessInfos.
		/// </summary>
		private List<FinessInfos> _listFinessInfos;

		/// <summary>
		/// </summary>
		[JsonProperty(PropertyName = "FinessInfos")]
		public List<FinessInfos> listFinessInfos
		{
			get { return _listFinessInfos; }
			set { _listFinessInfos = value; }
		}
	}
}

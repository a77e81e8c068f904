/*
 * Groups a list of FinessInfos entries under one FinessPmsi string, with both mapped to fixed JSON
 * keys.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace MsRsfMcoOqn.Domaine
{
	public class FinessRef
	{
		private string _finessPmsi;

		private List<FinessInfos> _listFinessInfos;

		[JsonProperty(PropertyName = "FinessPmsi")]
		public string FinessPmsi
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _finessPmsi;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_finessPmsi = value;
			}
		}

		/// <summary>
		/// The JSON key is FinessInfos, not listFinessInfos, and the list stays null when that key
		/// is absent.
		/// </summary>
		[JsonProperty(PropertyName = "FinessInfos")]
		public List<FinessInfos> listFinessInfos
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _listFinessInfos;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_listFinessInfos = value;
			}
		}
	}
}

/*
 * Maps one JSON reference entry to MedAtu7 and MedAtu13 code strings, a DateDebut and DateFin
 * pair, and a list of IndicationUcd. Every JSON key is fixed by JsonProperty, and both dates go
 * through the shared JsonDateTimeConverter, so their text form is set by that converter rather
 * than by Newtonsoft's default.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common.JSon;
using Newtonsoft.Json;

namespace MsAtuMcoOqn.Domaine
{
	public class RefAtuMcoOqn
	{
		private string _medAtu7;

		private string _medAtu13;

		/// <summary>
		/// Both date fields start at DateTime.MinValue, and they stay at that value when the JSON
		/// has no matching key.
		/// </summary>
		private DateTime _dateDebut;

		private DateTime _dateFin;

		/// <summary>
		/// Stays null unless it is set or filled from JSON, because nothing here creates an empty
		/// list, so callers must check it before iterating.
		/// </summary>
		private List<IndicationUcd> _listIndications;

		[JsonProperty(PropertyName = "MedAtu7")]
		public string MedAtu7
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _medAtu7;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_medAtu7 = value;
			}
		}

		[JsonProperty(PropertyName = "MedAtu13")]
		public string MedAtu13
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _medAtu13;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_medAtu13 = value;
			}
		}

		[JsonProperty(PropertyName = "DateDebut")]
		[JsonConverter(typeof(JsonDateTimeConverter))]
		public DateTime DateDebut
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _dateDebut;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_dateDebut = value;
			}
		}

		[JsonProperty(PropertyName = "DateFin")]
		[JsonConverter(typeof(JsonDateTimeConverter))]
		public DateTime DateFin
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _dateFin;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_dateFin = value;
			}
		}

		/// <summary>
		/// The JSON key is Indications, so renaming this lower-case property does not change the
		/// serialized shape.
		/// </summary>
		[JsonProperty(PropertyName = "Indications")]
		public List<IndicationUcd> listIndications
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _listIndications;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_listIndications = value;
			}
		}
	}
}

/*
 * Maps one JSON entry made of a Code and a DateDebut to DateFin pair, with both dates read and
 * written through JsonDateTimeConverter under fixed keys.
 */
using System;
using System.Runtime.CompilerServices;
using Common.JSon;
using Newtonsoft.Json;

namespace MsRsfMcoOqn.Domaine
{
	public class RefDmiMcoOqn
	{
		private string _code;

		/// <summary>
		/// An unset date holds DateTime.MinValue, and nothing here checks that DateDebut comes
		/// before DateFin.
		/// </summary>
		private DateTime _dateDebut;

		private DateTime _dateFin;

		[JsonProperty(PropertyName = "Code")]
		public string Code
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _code;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_code = value;
			}
		}

		/// <summary>
		/// The date text format is whatever JsonDateTimeConverter reads and writes, so changing
		/// that converter changes every class that shares it.
		/// </summary>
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
	}
}

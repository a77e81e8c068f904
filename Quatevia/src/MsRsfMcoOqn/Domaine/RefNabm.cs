/*
 * Maps one JSON entry made of a Nabm string and a DateDebut to DateFin pair, with both dates read
 * and written through JsonDateTimeConverter under fixed keys.
 */
using System;
using System.Runtime.CompilerServices;
using Common.JSon;
using Newtonsoft.Json;

namespace MsRsfMcoOqn.Domaine
{
	public class RefNabm
	{
		private string _nabm;

		/// <summary>
		/// An unset date holds DateTime.MinValue, and nothing here checks that DateDebut precedes
		/// DateFin or that Nabm is non-empty.
		/// </summary>
		private DateTime _dateDebut;

		private DateTime _dateFin;

		[JsonProperty(PropertyName = "Nabm")]
		public string Nabm
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _nabm;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_nabm = value;
			}
		}

		/// <summary>
		/// These date keys and this converter are the same as in RefDmiMcoOqn, so the two classes
		/// serialize their dates in the same way.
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

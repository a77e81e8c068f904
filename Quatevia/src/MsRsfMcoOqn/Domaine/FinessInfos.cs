/*
 * Maps one JSON object describing a single entry's identifiers, its RaisonSociale and a set of
 * flag-like fields, each kept as a plain string under an explicit JsonProperty key. No property
 * parses, trims or validates its value, so whatever text the JSON holds is stored unchanged. A key
 * that is missing leaves its property null. FinessRef gathers these objects into a list under its
 * FinessInfos key.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace MsRsfMcoOqn.Domaine
{
	/// <summary>
	/// Every property pairs a private field with accessors marked NoInlining, so each read and each
	/// write is a real method call.
	/// </summary>
	public class FinessInfos
	{
		/// <summary>
		/// FinessJuridique and FinessGeo are separate strings, and nothing here checks that they
		/// are related or differ.
		/// </summary>
		private string _finessJuridique;

		private string _finessGeo;

		private string _raisonSociale;

		/// <summary>
		/// Mco, McoAce, McoSmur, Ssr, Had, Psy and Ides are all strings, so any value the JSON
		/// sends is kept as text and never converted to bool.
		/// </summary>
		private string _mco;

		private string _mcoAce;

		private string _mcoSmur;

		private string _ssr;

		private string _had;

		private string _psy;

		private string _ides;

		/// <summary>
		/// Niveau and Annee are strings as well, so no numeric parsing or range check happens here,
		/// and a value such as "01" keeps its leading zero.
		/// </summary>
		private string _niveau;

		private string _annee;

		/// <summary>
		/// Each JsonProperty name matches its property name, so the key stays the same even if the
		/// C# property is renamed.
		/// </summary>
		[JsonProperty(PropertyName = "FinessJuridique")]
		public string FinessJuridique
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _finessJuridique;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_finessJuridique = value;
			}
		}

		[JsonProperty(PropertyName = "FinessGeo")]
		public string FinessGeo
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _finessGeo;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_finessGeo = value;
			}
		}

		[JsonProperty(PropertyName = "RaisonSociale")]
		public string RaisonSociale
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _raisonSociale;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_raisonSociale = value;
			}
		}

		[JsonProperty(PropertyName = "Mco")]
		public string Mco
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _mco;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_mco = value;
			}
		}

		[JsonProperty(PropertyName = "McoAce")]
		public string McoAce
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _mcoAce;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_mcoAce = value;
			}
		}

		[JsonProperty(PropertyName = "McoSmur")]
		public string McoSmur
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _mcoSmur;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_mcoSmur = value;
			}
		}

		[JsonProperty(PropertyName = "Ssr")]
		public string Ssr
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _ssr;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_ssr = value;
			}
		}

		[JsonProperty(PropertyName = "Had")]
		public string Had
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _had;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_had = value;
			}
		}

		[JsonProperty(PropertyName = "Psy")]
		public string Psy
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _psy;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_psy = value;
			}
		}

		[JsonProperty(PropertyName = "Ides")]
		public string Ides
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _ides;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_ides = value;
			}
		}

		[JsonProperty(PropertyName = "Niveau")]
		public string Niveau
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _niveau;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_niveau = value;
			}
		}

		/// <summary>
		/// Annee is read and written as text, so comparing two entries by this property compares
		/// strings, not numbers.
		/// </summary>
		[JsonProperty(PropertyName = "Annee")]
		public string Annee
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _annee;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_annee = value;
			}
		}
	}
}

/*
 * Holds one B-type record as plain string auto-properties, with no parsing, validation or
 * defaults, so every property starts as null. Conversion from other representations is delegated
 * to RsfAceBTypeConverter through the class attribute.
 */
using SharedAce.Models;
using System.ComponentModel;

namespace SharedAce.Domaine
{
	/// <summary>
	/// With this attribute, TypeDescriptor.GetConverter on this type returns RsfAceBTypeConverter
	/// rather than a default converter.
	/// </summary>
	[TypeConverter(typeof(RsfAceBTypeConverter))]
	public class RsfAceB : IRsfAce
	{
		public string TypeEnrgt
		{
			get;
			set;
		}

		public string FinessPmsi
		{
			get;
			set;
		}

		public string FinessGeo
		{
			get;
			set;
		}

		public string NumImmatAss
		{
			get;
			set;
		}

		public string CleNumImmat
		{
			get;
			set;
		}

		public string RgBenef
		{
			get;
			set;
		}

		public string NumEnt
		{
			get;
			set;
		}

		public string NumImmatInd
		{
			get;
			set;
		}

		public string CleNumImmatInd
		{
			get;
			set;
		}

		public string ModeTrait
		{
			get;
			set;
		}

		public string DisciplPrest
		{
			get;
			set;
		}

		public string JustifExoTM
		{
			get;
			set;
		}

		public string SpecExec
		{
			get;
			set;
		}

		/// <summary>
		/// The date is kept as text. Nothing here parses it or checks its format.
		/// </summary>
		public string DateSoins
		{
			get;
			set;
		}

		public string CodeActe
		{
			get;
			set;
		}

		public string Qte
		{
			get;
			set;
		}

		public string Coeff
		{
			get;
			set;
		}

		public string TypePresta
		{
			get;
			set;
		}

		public string CoeffMCO
		{
			get;
			set;
		}

		public string Denbmnt
		{
			get;
			set;
		}

		/// <summary>
		/// Amounts, rates and quantities are strings too. No arithmetic link between them is
		/// computed or enforced here.
		/// </summary>
		public string PrixUnit
		{
			get;
			set;
		}

		public string MntBaseRemb
		{
			get;
			set;
		}

		public string TauxPrest
		{
			get;
			set;
		}

		public string MntRembAMO
		{
			get;
			set;
		}

		public string MntTotDep
		{
			get;
			set;
		}

		public string MntRembAMC
		{
			get;
			set;
		}

		/// <summary>
		/// No uniqueness or presence check is made on this value.
		/// </summary>
		public string NumFacture
		{
			get;
			set;
		}
	}
}

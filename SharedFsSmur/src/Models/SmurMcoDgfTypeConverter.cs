using Newtonsoft.Json;
using SharedFsSmur.Domaine;
using System;
using System.Globalization;

namespace SharedFsSmur.Models
{
	/// <summary>
	/// Parses a fixed-width record of at least 45 characters; a shorter string makes Substring
	/// throw. Characters 9 to 11 are skipped.
	/// </summary>
	public class SmurMcoDgfTypeConverter : System.ComponentModel.TypeConverter
	{
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Non-string values fall through to the base converter, which throws for unsupported
		/// types.
		/// </summary>
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string strvalue = value as string;
			if (strvalue == null)
			{
				return base.ConvertFrom(context, culture, value);
			}

			// Counts are trimmed then left-padded to six digits, so "  42  " becomes "000042" and
			// an all-blank field becomes "000000".
			return new SmurMcoDgf
			{
				FinessEpmsi = strvalue.Substring(0, 9),
				Annee = strvalue.Substring(12, 4),
				Periode = strvalue.Substring(16, 2),
				FinessSmur = strvalue.Substring(18, 9),
				NbSortiesPrimaires = strvalue.Substring(27, 6).Trim().PadLeft(6, '0'),
				NbSortiesSecondaires = strvalue.Substring(33, 6).Trim().PadLeft(6, '0'),
				NbTiih = strvalue.Substring(39, 6).Trim().PadLeft(6, '0')
			};
		}
	}
}

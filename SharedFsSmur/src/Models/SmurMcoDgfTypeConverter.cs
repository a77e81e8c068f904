/*
 * Parses a fixed-width text line into a SmurMcoDgf by cutting each field at the offset and length
 * held in Constants. Values that are not strings go to the base TypeConverter.
 */
using Newtonsoft.Json;
using SharedFsSmur.Domaine;
using SharedFsSmur.Utils;
using System;
using System.Globalization;

namespace SharedFsSmur.Models
{
	public class SmurMcoDgfTypeConverter : System.ComponentModel.TypeConverter
	{
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string strvalue = value as string;
			if (strvalue == null)
			{
				return base.ConvertFrom(context, culture, value);
			}

			// Substring throws ArgumentOutOfRangeException when the line ends before any field's
			// end, since the length is not checked first.
			return new SmurMcoDgf
			{
				FinessEpmsi = strvalue.Substring(Constants.POS_FINESS_PMSI, Constants.LG_FINESS_PMSI),
				Annee = strvalue.Substring(Constants.POS_ANNEE, Constants.LG_ANNEE),
				Periode = strvalue.Substring(Constants.POS_PERIODE, Constants.LG_PERIODE),
				FinessSmur = strvalue.Substring(Constants.POS_FINESS_SMUR, Constants.LG_FINESS_SMUR),
				NbSortiesPrimaires = strvalue.Substring(Constants.POS_NBSORTIESPRIMAIRES, Constants.LG_NBSORTIESPRIMAIRES).Trim().PadLeft(Constants.LG_NBSORTIESPRIMAIRES, '0'),
				NbSortiesSecondaires = strvalue.Substring(Constants.POS_NBSORTIESSECONDAIRES, Constants.LG_NBSORTIESSECONDAIRES).Trim().PadLeft(Constants.LG_NBSORTIESSECONDAIRES, '0'),
				NbTiih = strvalue.Substring(Constants.POS_NBTIIH, Constants.LG_NBTIIH).Trim().PadLeft(Constants.LG_NBTIIH, '0')
			};
		}
	}
}

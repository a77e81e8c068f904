/*
 * Builds a PieMcoDgf from a fixed-width string by cutting substrings at PositionPieMcoDgf offsets
 * with Longueur widths; non-string input goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SharedPieMcoDgf.Domaine;
using SharedPieMcoDgf.Utils;

namespace SharedPieMcoDgf.Models
{
    public class PieMcoDgfTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // String is the only source type added here; any other type is left to the base class.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string s))
                return base.ConvertFrom(context, culture, value);

            // Dates are copied as-is, the code is upper-cased then trimmed, and the count is
            // trimmed then left-padded with zeros, so with a width of 3 " 7 " becomes "007" and a
            // blank field all zeros; Substring throws if the line ends before a field does.
            return new PieMcoDgf()
            {
              DateDebutPresta = s.Substring(PositionPieMcoDgf.DateDebutPresta(), Longueur.LG_DATE_DEB_PRESTA),
              DateFinPresta = s.Substring(PositionPieMcoDgf.DateFinPresta(), Longueur.LG_DATE_FIN_PRESTA),

              Code = s.Substring(PositionPieMcoDgf.Code(), Longueur.LG_CODE).ToUpper().Trim(),
              NbSuppPayes = s.Substring(PositionPieMcoDgf.NbSuppl(), Longueur.LG_NB_SUP).Trim().PadLeft(Longueur.LG_NB_SUP, '0'),
            };
        }
    }
}

/*
 * Turns a fixed-width line into a MonkeyPoxMcoDgf by cutting substrings at positions and lengths
 * from Constants; any input that is not a string goes to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SharedFsMonkeyPox.Domaine;
using SharedFsMonkeyPox.Utils;

namespace SharedFsMonkeyPox.Models
{
    public class MonkeyPoxMcoDgfTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string)
                ? true
                : base.CanConvertFrom(context, sourceType);
        }

        public override object? ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var strValue = value as string;
            // The base TypeConverter throws NotSupportedException for values it cannot convert.
            if (strValue == null)
                return base.ConvertFrom(context, culture, value);
            else
            { 
                // Substring throws ArgumentOutOfRangeException if the line ends before any field's
                // position plus length. NbPrestation is trimmed, then zero-padded on the left, so
                // with a length of 3 the text " 7 " becomes "007".
                return new MonkeyPoxMcoDgf
                {
                    FinessEpmsi = strValue.Substring (Constants.POS_FINESS_PMSI,Constants.LG_FINESS_PMSI),
                    Prestation = strValue.Substring (Constants.POS_PRESTA, Constants.LG_PRESTA).ToUpper(),
                    Periode = strValue.Substring (Constants.POS_PERIODE, Constants.LG_PERIODE),
                    NbPrestation = strValue.Substring (Constants.POS_NB_PRESTA, Constants.LG_NB_PRESTA).Trim().PadLeft(Constants.LG_NB_PRESTA,'0'),
                };
            }
        }
    }
}

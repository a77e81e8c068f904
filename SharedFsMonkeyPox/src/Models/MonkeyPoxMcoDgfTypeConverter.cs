using System;
using System.ComponentModel;
using System.Globalization;
using SharedFsMonkeyPox.Domaine;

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
            // Non-string input goes to the base converter, which throws NotSupportedException.
            if (strValue == null)
                return base.ConvertFrom(context, culture, value);
            else
            { 
                // Fixed-width slicing: columns 9 to 11 are skipped, and a line shorter than 26
                // characters makes Substring throw ArgumentOutOfRangeException.
                return new MonkeyPoxMcoDgf
                {
                    FinessEpmsi = strValue.Substring (0,9),
                    Prestation = strValue.Substring (12, 3).ToUpper(),
                    Periode = strValue.Substring (15, 1),
                    NbPrestation = strValue.Substring (16, 10).Trim().PadLeft(10,'0'),
                };
            }
        }
    }
}

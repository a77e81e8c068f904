using System;
using System.ComponentModel;
using System.Globalization;
using SharedFsUsmp.Domaine;

namespace SharedFsUsmp.Models
{
    /// <summary>
    /// Reads one fixed-width line into a UsmpMcoDgf; the line must hold at least 40 characters or
    /// Substring throws.
    /// </summary>
    public class UsmpMcoDgfTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string line))
            {
                return base.ConvertFrom(context, culture, value);
            }


            // Characters 9 to 11 are skipped; amount "  1234" becomes "000001234".
            return new UsmpMcoDgf
            {
                FinessEpmsi = line.Substring(0, 9),
                Annee = line.Substring(12, 4),
                Periode = line.Substring(16, 2),
                CodeUcd = line.Substring(18, 13).Trim(),
                MontantTotalTTC = line.Substring(31, 9).Trim().PadLeft(9, '0')
            };
        }

    }

    
}

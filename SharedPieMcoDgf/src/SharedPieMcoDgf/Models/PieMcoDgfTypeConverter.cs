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
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// The line must be at least 82 characters long, because the count field ends at 72 + 10. A
        /// shorter line makes Substring throw ArgumentOutOfRangeException. The dates are kept as
        /// raw 8-character strings and are not parsed or checked.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Non-string input goes to the base converter, which throws for types it cannot
            // convert.
            if (!(value is string s))
                return base.ConvertFrom(context, culture, value);

            return new PieMcoDgf()
            {
              DateDebutPresta = s.Substring(PositionPieMcoDgf.DateDebutPresta(), 8),
              DateFinPresta = s.Substring(PositionPieMcoDgf.DateFinPresta(), 8),

              Code = s.Substring(PositionPieMcoDgf.Code(), 15).ToUpper().Trim(),
              NbSuppPayes = s.Substring(PositionPieMcoDgf.NbSuppl(), 10).Trim().PadLeft(10, '0'),
            };
        }
    }
}

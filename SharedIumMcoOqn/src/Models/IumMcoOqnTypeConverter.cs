using SharedIumMcoOqn.Domaine;
using System;
using System.ComponentModel;
using System.Globalization;

namespace SharedIumMcoOqn.Models
{
    /// <summary>
    /// Parses one fixed-width line of at least 28 characters; a shorter string makes Substring
    /// throw ArgumentOutOfRangeException. Non-string values go to the base converter.
    /// </summary>
    public class IumMcoOqnTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        => value is string raw
            ? new HospitalAuthorization
            {
                NumUM = raw.Substring(0, 4).Trim().PadRight(4),
                FinessGeo = raw.Substring(4, 9),
                TypeAutorisation = raw.Substring(13, 3).Trim().PadRight(3),
                DateEffet = raw.Substring(16, 8),
                NbLits = raw.Substring(24, 3).Trim().PadLeft(3, '0'),
                ModeHospit = raw.Substring(27, 1)

            }
            : base.ConvertFrom(context, culture, value);
    }
}

/*
 * Converts a string into a DatexpImmunoMcoDgf whose Immuno property holds that string unchanged,
 * and is found through TypeDescriptor via the attribute on the domain class.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SharedDatexpImmunoMcoDgf.Domaine;


namespace SharedDatexpImmunoMcoDgf.Models
{
    public class DatexpImmunoMcoDgfTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Any non-string input, null included, goes to the base converter, which throws
            // NotSupportedException.
            if (!(value is string st))
            {
                return base.ConvertFrom(context, culture, value);
            }
            return new DatexpImmunoMcoDgf
            {
                Immuno = st
            };
        }
    }
}

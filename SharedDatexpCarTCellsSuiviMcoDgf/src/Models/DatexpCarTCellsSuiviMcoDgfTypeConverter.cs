/*
 * Lets TypeDescriptor-based code turn a string into a DatexpCarTCellsSuiviMcoDgf. CanConvertFrom
 * accepts string sources, and ConvertFrom wraps the whole string, with no splitting or checks,
 * into CarTCellsSuivi; "a;b" yields CarTCellsSuivi "a;b".
 */
using SharedDatexpCarTCellsSuiviMcoDgf.Domaine;
using System;
using System.ComponentModel;

namespace SharedDatexpCarTCellsSuiviMcoDgf.Models
{
    public class DatexpCarTCellsSuiviMcoDgfTypeConverter: TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Anything that is not a string, null included, goes to the base converter, which
            // throws NotSupportedException for sources it cannot handle.
            if (!(value is string))
                return base.ConvertFrom(context, culture, value);
            return new DatexpCarTCellsSuiviMcoDgf
            {
                CarTCellsSuivi = (string)value,
            };
        }
    }
}

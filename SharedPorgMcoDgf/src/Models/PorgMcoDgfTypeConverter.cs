/*
 * Builds a PorgMcoDgf from one fixed-width text line. It cuts three fields at offsets from
 * PositionPorgMcoDgf, with lengths from Longueur. Any non-string input goes to the base
 * TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedPorgMcoDgf.Domaine;

using SharedPorgMcoDgf.Utils;

namespace SharedPorgMcoDgf.Models
{
    public class PorgMcoDgfTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null value fails the type pattern, so stringValue is never null below.
            if (!(value is string stringValue)) return base.ConvertFrom(context, culture, value);

            // The date is copied as is. The code is upper-cased and then trimmed. The quantity is
            // trimmed and zero-padded, so with a width of 3, "  7" becomes "007".
            return new PorgMcoDgf
            {
                DatePrelevement = stringValue.Substring(PositionPorgMcoDgf.DateReal(), Longueur.LG_DATE_REAL),
                Code = stringValue.Substring(PositionPorgMcoDgf.CodePo(), Longueur.LG_CODE).ToUpper().Trim(),
                Quantite = stringValue.Substring(PositionPorgMcoDgf.Nombre(), Longueur.LG_NOMBRE).Trim().PadLeft(Longueur.LG_NOMBRE, '0')
            };
        }
    }
}

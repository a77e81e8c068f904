/*
 * Builds an IvgMcoDgf from a raw fixed-width line. Each field is cut at an offset from
 * PositionIvgMcoDgf with a length from Longueur, trimmed, then left-padded with '0' back to that
 * length.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedIvgMcoDgf.Domaine;
using SharedIvgMcoDgf.Utils;

namespace SharedIvgMcoDgf.Models
{
    /// <summary>
    /// Converter pour IvgMcoDgf
    /// </summary>
    public class IvgMcoDgfTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null value also fails this pattern and goes to the base converter, as other
            // non-string input does.
            if (!(value is string text))
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Substring throws ArgumentOutOfRangeException if the line ends before a field does. A
            // blank field becomes all zeros, and with a length of 2 the text " 3" becomes "03".
            return new IvgMcoDgf
            {
                NbIvgAnter = text.Substring(PositionIvgMcoDgf.NbIvgAnt(), Longueur.LG_NB_IVG_ANT).Trim().PadLeft(Longueur.LG_NB_IVG_ANT, '0'),
                AnneeDernIvg = text.Substring(PositionIvgMcoDgf.AnneeDernIvg(), Longueur.LG_ANNEE_DER_IVG).Trim().PadLeft(Longueur.LG_ANNEE_DER_IVG, '0'),
                NbNaisVivAnter = text.Substring(PositionIvgMcoDgf.NbNaissVivanteAnt(), Longueur.LG_NB_NAISS_VIV_ANT).Trim().PadLeft(Longueur.LG_NB_NAISS_VIV_ANT, '0')
            };
        }
    }
}

/*
 * Builds a MaisnaisMcoDgf from a fixed-width text line by cutting the admission field at
 * PositionMaisNaisMcoDgf.NumAdmin; non-string input goes to the base TypeConverter.
 */
using SharedMaisnaisMcoDgf.Utils;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

namespace SharedMaisnaisMcoDgf.Models
{
    public class MaisnaisMcoDgfTypeConverter : TypeConverter
    {
        [DebuggerStepThrough]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [DebuggerStepThrough]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string txtValue = value as string;
            if (txtValue == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Trim then PadRight keeps the field LG_NUM_ADMIN wide with blanks only at the end; a
            // line shorter than 11 plus that width makes Substring throw.
            return new Domaine.MaisnaisMcoDgf
            {
                NumAdmLocalSejour = txtValue.Substring(PositionMaisNaisMcoDgf.NumAdmin(), Longueur.LG_NUM_ADMIN).Trim().PadRight(Longueur.LG_NUM_ADMIN),
            };
        }
    }
}

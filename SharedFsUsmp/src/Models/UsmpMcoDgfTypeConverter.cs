/*
 * Parses a fixed-width text line into a UsmpMcoDgf by cutting each field at the offsets and
 * lengths held in Constants; inputs that are not strings go to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SharedFsUsmp.Domaine;
using SharedFsUsmp.Utils;

namespace SharedFsUsmp.Models
{
    public class UsmpMcoDgfTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Anything that is not a string goes to the base converter, which typically throws
            // NotSupportedException.
            if (!(value is string line))
            {
                return base.ConvertFrom(context, culture, value);
            }


            // Substring throws ArgumentOutOfRangeException if the line ends before a field does;
            // finess, year and period keep their spaces, while UCD code and amount are trimmed.
            return new UsmpMcoDgf
            {
                FinessEpmsi = line.Substring(Constants.POS_FINESS_PMSI, Constants.LG_FINESS_PMSI),
                Annee = line.Substring(Constants.POS_ANNEE, Constants.LG_ANNEE),
                Periode = line.Substring(Constants.POS_PERIODE, Constants.LG_PERIODE),
                CodeUcd = line.Substring(Constants.POS_CODEUCD, Constants.LG_CODEUCD).Trim(),
                MontantTotalTTC = line.Substring(Constants.POS_MONTANTTOTALTTC, Constants.LG_MONTANTTOTALTTC).Trim().PadLeft(Constants.LG_MONTANTTOTALTTC, '0')
            };
        }

    }

    
}

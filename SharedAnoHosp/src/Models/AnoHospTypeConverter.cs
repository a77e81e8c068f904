/*
 * Turns a fixed-layout string into an AnoHosp. It first reads a format code at a fixed position,
 * then uses that code to look up where the admission number, signature and trailing text start.
 * Non-string sources go to the base converter.
 */
using SharedAnoHosp.Domaine;
using SharedAnoHosp.Utils;
using System;
using System.ComponentModel;
using System.Globalization;

namespace SharedAnoHosp.Models
{
    public class AnoHospTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var str = value as string;
            // Substring throws ArgumentOutOfRangeException if the string ends before the format
            // field does. Null yields an empty format, but null input is then handed to the base
            // converter.
            var format = str != null ? str.Substring(Constants.POS_FMT, LongueurAnoHosp.LG_FMT) : string.Empty;
            if (str == null)
                return base.ConvertFrom(context, culture, value);
            return new AnoHosp
            {
                NumAdmLocalSejour = str.Substring(PositionAnoHosp.NumAdminSej(format), LongueurAnoHosp.LG_NUM_ADMIN).Trim().PadRight(LongueurAnoHosp.LG_NUM_ADMIN),
                IntegrityCheckString = str.Substring(PositionAnoHosp.Sign(format), LongueurAnoHosp.LG_SIGN),
                AnoHospStr = str.Substring(PositionAnoHosp.AnoStr(format))
            };
        }
    }
}

// Written for the build: reads a PCR fichsup line laid out as Utils.Constants gives.
using System;
using System.ComponentModel;
using System.Globalization;
using SharedFsPcr.Domaine;
using SharedFsPcr.Utils;

namespace SharedFsPcr.Models
{
    public class PcrMcoDgfTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string s))
                return base.ConvertFrom(context, culture, value);
            return new PcrMcoDgf
            {
                FinessEpmsi = s.Substring(Constants.POS_FINESS_PMSI, Constants.LG_FINESS_PMSI),
                TypActPerExec = s.Substring(Constants.POS_TYP_COD_PER, Constants.LG_TYP_COD_PER),
                NbAct = s.Substring(Constants.POS_NB_ACT, Constants.LG_NB_ACT).Trim(),
            };
        }
    }
}

// Written for the build: reads an IUM (DGF) line laid out as Utils.Constants gives, trimming and
// padding the fields as the OQN IUM converter does.
using System;
using System.ComponentModel;
using System.Globalization;
using SharedIumMcoDgf.Domaine;
using static SharedIumMcoDgf.Utils.Constants;

namespace SharedIumMcoDgf.Models
{
    public class IumMcoDgfTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string s))
                return base.ConvertFrom(context, culture, value);
            return new IumMcoDgf
            {
                NumUM = s.Substring(POS_NUM_UM, LG_NUM_UM).Trim().PadRight(LG_NUM_UM),
                FinessGeo = s.Substring(POS_FINESS_GEO, LG_FINESS_GEO),
                TypeAutorisation = s.Substring(POS_TYP_AUTO, LG_TYP_AUTO).Trim().PadRight(LG_TYP_AUTO),
                DateEffet = s.Substring(POS_DATE_EFFET, LG_DATE_EFFET),
                NbLits = s.Substring(POS_NB_LITS, LG_NB_LITS).Trim().PadLeft(LG_NB_LITS, '0'),
                ModeHospit = s.Substring(POS_MODE_HOSP, LG_MODE_HOSP),
            };
        }
    }
}

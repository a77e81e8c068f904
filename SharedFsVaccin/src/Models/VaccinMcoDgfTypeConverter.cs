// Written for the build: reads a vaccination fichsup line laid out as Utils.Constants gives.
using System;
using System.ComponentModel;
using System.Globalization;
using SharedFsVaccin.Domaine;
using static SharedFsVaccin.Utils.Constants;

namespace SharedFsVaccin.Models
{
    public class VaccinMcoDgfTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string s))
                return base.ConvertFrom(context, culture, value);
            return new VaccinMcoDgf
            {
                FinessEpmsi = s.Substring(POS_FINESS_PMSI, LG_FINESS_PMSI),
                Prestation = s.Substring(POS_PRESTA, LG_PRESTA).Trim(),
                Periode = s.Substring(POS_PERIODE, LG_PERIODE),
                NbPrestation = s.Substring(POS_NB_PRESTA, LG_NB_PRESTA).Trim(),
            };
        }
    }
}

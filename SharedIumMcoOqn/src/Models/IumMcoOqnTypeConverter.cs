/*
 * Cuts one fixed-width line into a HospitalAuthorization at positions and lengths taken from
 * Constants; non-string values go to the base TypeConverter.
 */
using SharedIumMcoOqn.Domaine;
using SharedIumMcoOqn.Utils;
using System;
using System.ComponentModel;
using System.Globalization;

namespace SharedIumMcoOqn.Models
{
    public class IumMcoOqnTypeConverter : TypeConverter
    {
        /// <summary>
        /// Advertising string input is what lets TypeDescriptor pick this converter for strings.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        /// <summary>
        /// Substring throws if the line ends before any field does. Trimming then padding restores
        /// full width: NumUM and TypeAutorisation get trailing spaces and NbLits gets leading
        /// zeros, so a width-4 " 12 " becomes "0012".
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        => value is string raw
            ? new HospitalAuthorization
            {
                NumUM = raw.Substring(Constants.POS_NUM_UM, Constants.LG_NUM_UM).Trim().PadRight(Constants.LG_NUM_UM),
                FinessGeo = raw.Substring(Constants.POS_FINESS_GEO, Constants.LG_FINESS_GEO),
                TypeAutorisation = raw.Substring(Constants.POS_TYP_AUTO, Constants.LG_TYP_AUTO).Trim().PadRight(Constants.LG_TYP_AUTO),
                DateEffet = raw.Substring(Constants.POS_DATE_EFFET, Constants.LG_DATE_EFFET),
                NbLits = raw.Substring(Constants.POS_NB_LITS, Constants.LG_NB_LITS).Trim().PadLeft(Constants.LG_NB_LITS, '0'),
                ModeHospit = raw.Substring(Constants.POS_MODE_HOSP, Constants.LG_MODE_HOSP)

            }
            : base.ConvertFrom(context, culture, value);
    }
}

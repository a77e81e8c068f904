/*
 * Turns a fixed-width text line into a DrugAdministration. It cuts each field at its start offset
 * from PositionMedMcoOqn and its length from Longueur. Input that is not a string goes to the base
 * TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedMedMcoOqn.Utils;

namespace SharedMedMcoOqn.Models
{
    public class MedMcoOqnTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is not string text)
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Substring throws ArgumentOutOfRangeException if the line ends before any offset plus
            // its length. Quantity and price are trimmed, then left-padded with '0' back to full
            // width, so a field of only spaces becomes all zeros. The code is only trimmed, while
            // date, validation and indication keep any spaces.
            return new Domaine.DrugAdministration
            {
                DateAdministration = text.Substring(PositionMedMcoOqn.DateAdmin(), Longueur.LG_DATE_ADMIN),
                Code = text.Substring(PositionMedMcoOqn.CodeUcd(), Longueur.LG_UCD).Trim(),
                Quantite = text.Substring(PositionMedMcoOqn.QteAdmin(), Longueur.LG_QTE_ADMIN).Trim().PadLeft(Longueur.LG_QTE_ADMIN, '0'),
                PrixUnitaireAchat = text.Substring(PositionMedMcoOqn.Prix(), Longueur.LG_PRIX).Trim().PadLeft(Longueur.LG_PRIX,'0'),
                Validation = text.Substring(PositionMedMcoOqn.Valid(), Longueur.LG_VALID),
                Indication = text.Substring(PositionMedMcoOqn.Indication(), Longueur.LG_INDIC)
            };
        }
    }
}

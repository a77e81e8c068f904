/*
 * Turns one fixed-width text line into a McoFundingRecord by cutting each field at the position
 * and length given in Constants. Because McoFundingRecord names this converter in its
 * TypeConverter attribute, converting a string to that type through TypeDescriptor comes here.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedFsRihnd.Domaine;
using SharedFsRihnd.Utils;

namespace SharedFsRihnd.Models
{
    /// <summary>
    /// Convertit une ligne d'un fichier PAYS_DGF_PU en objet McoFundingRecord.
    /// </summary>
    public class RihndMcoDgfTypeConverter : TypeConverter
    {
        /// <summary>
        /// Indique si le sourceType peut être converti.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string sources are claimed here, and any other type gets the base converter's
            // answer.
            return (sourceType == typeof(string)) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Convert une ligne d'un fichier PAYS_DGF_PU en objet McoFundingRecord.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Non-string values are handed to the base converter rather than parsed.
            if (!(value is string line))
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Substring throws when the line is shorter than a field's position plus length, so
            // short lines fail instead of giving partial records. Nombre and Montant are trimmed
            // and then left-padded with zeros, so for a 10-character field "   42     " becomes
            // "0000000042".
            return new McoFundingRecord
            {
                FinessEpmsi = line.Substring(Constants.POS_FINESS_PMSI, Constants.LG_FINESS_PMSI),
                Annee = line.Substring(Constants.POS_ANNEE, Constants.LG_ANNEE),
                Periode = line.Substring(Constants.POS_PERIODE, Constants.LG_PERIODE),
                FinessProd = line.Substring(Constants.POS_FINESSPROD, Constants.LG_FINESSPROD).ToUpper(),
                Code = line.Substring(Constants.POS_CODE, Constants.LG_CODE).ToUpper(),
                Nombre = line.Substring(Constants.POS_NOMBRE, Constants.LG_NOMBRE).Trim().PadLeft(Constants.LG_NOMBRE, '0'),
                Montant = line.Substring(Constants.POS_MONTANT, Constants.LG_MONTANT).Trim().PadLeft(Constants.LG_MONTANT, '0')
            };
        }
    }
}

using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedFsRihnd.Domaine;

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
            // Only string is accepted beyond what the base type allows.
            return (sourceType == typeof(string)) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Convert une ligne d'un fichier PAYS_DGF_PU en objet McoFundingRecord.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Non-string values, including null, go to the base converter, which throws
            // NotSupportedException.
            if (!(value is string line))
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Fixed layout: columns 9–11 are skipped, and a line must hold at least 51 characters
            // or Substring throws. Nombre and Montant are trimmed, then left-padded with zeros to
            // 10, so " 42" becomes "0000000042"; an all-blank field becomes "0000000000".
            return new McoFundingRecord
            {
                FinessEpmsi = line.Substring(0, 9),
                Annee = line.Substring(12, 4),
                Periode = line.Substring(16, 2),
                FinessProd = line.Substring(18, 9).ToUpper(),
                Code = line.Substring(27, 4).ToUpper(),
                Nombre = line.Substring(31, 10).Trim().PadLeft(10, '0'),
                Montant = line.Substring(41, 10).Trim().PadLeft(10, '0')
            };
        }
    }
}

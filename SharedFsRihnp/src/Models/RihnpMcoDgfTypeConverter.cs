using SharedFsRihnp.Domaine;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace SharedFsRihnp.Models
{
    /// <summary>
    /// Turns one fixed-width line into a record; the line must be at least 61 characters or
    /// Substring throws.
    /// </summary>
    public class RihnpMcoDgfTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)] public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Non-string input falls back to the base converter, which typically throws
            // NotSupportedException.
            if (!(value is string s))
                return base.ConvertFrom(context, culture, value);
            // Characters 9 to 11 are skipped. Counts and amount are trimmed then left-padded with
            // zeros, so " 42" becomes "0000000042".
            return new RihnpMcoDgf()
            {
                FinessEpmsi = s.Substring(0, 9),
                Annee = s.Substring(12, 4),
                Periode = s.Substring(16, 2),
                IdentBeneficiaire = s.Substring(18, 9).ToUpper(),
                Code = s.Substring(27, 4).ToUpper(),
                NbActesRealises = s.Substring(31, 10).Trim().PadLeft(10, '0'),
                NbActesFactures = s.Substring(41, 10).Trim().PadLeft(10, '0'),
                MontantFacture = s.Substring(51, 10).Trim().PadLeft(10, '0')
            };
        }
    }
}

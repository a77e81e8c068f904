using System;
using System.ComponentModel;
using System.Globalization;
using SharedFsLac.Domaine;

namespace SharedFsLac.Models
{
    public class LacMcoDgfTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object? value)
        {
            // Non-string input goes to the base converter, which throws NotSupportedException for
            // types it cannot handle.
            if (value is not string valeur)
            {
                return base.ConvertFrom(context, culture, value);
            }

            // The record must hold at least 83 characters, or Substring throws
            // ArgumentOutOfRangeException. Characters 18 to 20 are skipped. Each quantity field is
            // trimmed and left-padded to seven digits, so " 12    " becomes "0000012" and an
            // all-blank field becomes "0000000".
            return new LacMcoDgf
            {
                FinessEpmsi = valeur.Substring(0, 9),
                FinessGeo = valeur.Substring(9, 9),
                Annee = valeur.Substring(21, 4),
                Periode = valeur.Substring(25, 2),
                QteLaitDonPersonalise = valeur.Substring(27, 7).Trim().PadLeft(7, '0'),
                QteLaitDonAnonyme = valeur.Substring(34, 7).Trim().PadLeft(7, '0'),
                QteLaitCongeleDonPersonnalise = valeur.Substring(41, 7).Trim().PadLeft(7, '0'),
                QteLaitCongeleDonAnonyme = valeur.Substring(48, 7).Trim().PadLeft(7, '0'),
                QteLaitCongeleTotDonAnonyme = valeur.Substring(55, 7).Trim().PadLeft(7, '0'),
                QteLaitCongeleVendu = valeur.Substring(62, 7).Trim().PadLeft(7, '0'),
                QteLaitCongeleConso = valeur.Substring(69, 7).Trim().PadLeft(7, '0'),
                QteLaitLyoConso = valeur.Substring(76, 7).Trim().PadLeft(7, '0'),
            };
        }
    }
}

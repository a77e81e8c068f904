/*
 * Turns one fixed-width text line into a record by cutting each field at the offsets and lengths
 * given in Constants, then normalizing case and zero padding. Any input that is not a string goes
 * to the base converter.
 */
using SharedFsRihnp.Domaine;
using SharedFsRihnp.Utils;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace SharedFsRihnp.Models
{
    public class RihnpMcoDgfTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)] public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Substring throws ArgumentOutOfRangeException when the line is shorter than a field's
            // position plus its length, and nothing checks the length first.
            if (!(value is string s))
                return base.ConvertFrom(context, culture, value);
            // The counts and the amount are trimmed and then left-padded back to full width: a
            // width-5 field " 12 " becomes "12", then "00012". The beneficiary and code fields are
            // uppercased, and the other fields are copied as they are.
            return new RihnpMcoDgf()
            {
                FinessEpmsi = s.Substring(Constants.POS_FINESS_PMSI, Constants.LG_FINESS_PMSI),
                Annee = s.Substring(Constants.POS_ANNEE, Constants.LG_ANNEE),
                Periode = s.Substring(Constants.POS_PERIODE, Constants.LG_PERIODE),
                IdentBeneficiaire = s.Substring(Constants.POS_IDENTBENEFICIAIRE, Constants.LG_IDENTBENEFICIAIRE).ToUpper(),
                Code = s.Substring(Constants.POS_CODE, Constants.LG_CODE).ToUpper(),
                NbActesRealises = s.Substring(Constants.POS_NBACTESREALISES, Constants.LG_NBACTESREALISES).Trim().PadLeft(Constants.LG_NBACTESREALISES, '0'),
                NbActesFactures = s.Substring(Constants.POS_NBACTESFACTURES, Constants.LG_NBACTESFACTURES).Trim().PadLeft(Constants.LG_NBACTESFACTURES, '0'),
                MontantFacture = s.Substring(Constants.POS_MONTANTFACTURE, Constants.LG_MONTANTFACTURE).Trim().PadLeft(Constants.LG_MONTANTFACTURE, '0')
            };
        }
    }
}

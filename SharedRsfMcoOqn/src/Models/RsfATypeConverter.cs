using System;
using System.ComponentModel;
using System.Globalization;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Utils;

namespace SharedRsfMcoOqn.Models
{
    /// <summary>
    ///     Converteur pour les enregistrements RsfA
    /// </summary>
    public class RsfATypeConverter : TypeConverter
    {

        /// <summary>
        /// Accepts only string input here; any other source type is left to the base TypeConverter,
        /// which may still refuse it.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Slices one fixed-width A line into an RsfA record. Every offset comes from PositionRsfA
        /// and depends on the full line length, so the same field can sit at different offsets in
        /// lines of different lengths.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null or non-string value falls through to the base converter, which throws for
            // types it cannot handle, so null never yields an empty record.
            var data = value as string;
            if (data == null)
                return base.ConvertFrom(context, culture, value);

            // The line length selects the layout. Trailing characters must not be trimmed before
            // this call, or the offsets shift and Substring reads the wrong columns or throws
            // ArgumentOutOfRangeException.
            var lenEnrgt = data.Length;
            // Amounts are trimmed and left-padded with '0' so that "  1250" becomes "00001250" and
            // all-blank becomes "00000000". Identifiers such as NumRss and IPP are trimmed,
            // upper-cased and right-padded to 20, so "ab12 " becomes "AB12" plus 16 spaces. Other
            // fields keep their raw text, spaces included.
            return new RsfA
            {
                TypeEnrgt = data.Substring(PositionRsfA.TypeEnreg(lenEnrgt), 1),
                FinessPmsi = data.Substring(PositionRsfA.FinessPmsi(lenEnrgt), 9),
                NumRss = data.Substring(PositionRsfA.NumRss(lenEnrgt), 20).Trim().ToUpper().PadRight(20),
                Sexe = data.Substring(PositionRsfA.Sexe(lenEnrgt), 1),
                CodeCivil = data.Substring(PositionRsfA.CodeCivil(lenEnrgt), 1),
                NumImmatAss = data.Substring(PositionRsfA.NumImmat(lenEnrgt), 13),
                CleNumImmat = data.Substring(PositionRsfA.CleNumImmat(lenEnrgt), 2),
                RgBenef = data.Substring(PositionRsfA.RangBenef(lenEnrgt), 3),
                NumFact = data.Substring(PositionRsfA.NumFact(lenEnrgt), 9),
                NumImmatInd = data.Substring(PositionRsfA.NumImmatIndivid(lenEnrgt), 13),
                CleNumImmatInd = data.Substring(PositionRsfA.CleNumImmatIndivid(lenEnrgt), 2),
                NatOpe = data.Substring(PositionRsfA.NatureOpe(lenEnrgt), 1),
                NatAss = data.Substring(PositionRsfA.NatureAssur(lenEnrgt), 2),
                TypeContratCompl = data.Substring(PositionRsfA.TypeContratCompl(lenEnrgt), 2),
                JustifExoTM = data.Substring(PositionRsfA.JustifExoTM(lenEnrgt), 1),
                CodePec = data.Substring(PositionRsfA.CodePec(lenEnrgt), 1),
                CodeGdRegime = data.Substring(PositionRsfA.CodeGdRegime(lenEnrgt), 2),
                DateNaiss = data.Substring(PositionRsfA.DateNaissance(lenEnrgt), 8),
                RangNaiss = data.Substring(PositionRsfA.RangNaissance(lenEnrgt), 1),
                DateEntree = data.Substring(PositionRsfA.DateEntree(lenEnrgt), 8),
                DateSortie = data.Substring(PositionRsfA.DateSortie(lenEnrgt), 8),
                CodePostal = data.Substring(PositionRsfA.CodePostal(lenEnrgt), 5),
                TotBaseRemb = data.Substring(PositionRsfA.TotBaseRemb(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                TotRembAMO = data.Substring(PositionRsfA.TotRembAmo(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                TotHonoFact = data.Substring(PositionRsfA.TotHonoFact(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                TotHonoRembAM = data.Substring(PositionRsfA.TotHonoRembAm(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                TotPartAvtOC = data.Substring(PositionRsfA.TotPartAvtOc(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                TotRembOCPourPH = data.Substring(PositionRsfA.TotRembOcPourPh(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                TotRembOCPourHono = data.Substring(PositionRsfA.TotRembOcPourHono(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                MntTotFactPH = data.Substring(PositionRsfA.MontantTotFactPh(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                EtatLiquidFact = data.Substring(PositionRsfA.EtatLiquidFact(lenEnrgt), 1),
                BenefCMU = data.Substring(PositionRsfA.BenefCMU(lenEnrgt), 1),
                CodeGestion = data.Substring(PositionRsfA.CodeGestion(lenEnrgt), 2),
                NumFactMere = data.Substring(PositionRsfA.NumFactMere(lenEnrgt), 9),
                NumOrgCompl = data.Substring(PositionRsfA.NumOrgCompl(lenEnrgt), 10),
                NumAcc = data.Substring(PositionRsfA.NumAcc(lenEnrgt), 9),
                IPP = data.Substring(PositionRsfA.Ipp(lenEnrgt), 20).Trim().ToUpper().PadRight(20),
                INS = lenEnrgt != LongueurRsfA.LG_ENREG_2021
                    ? data.Substring(PositionRsfA.Ins(lenEnrgt), 15)
                    : string.Empty.PadRight(15),
                Art51 = lenEnrgt != LongueurRsfA.LG_ENREG_2021
                    ? data.Substring(PositionRsfA.Art51(lenEnrgt), 1)
                    : string.Empty
            };
        }
    }
}

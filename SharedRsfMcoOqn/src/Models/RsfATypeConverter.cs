/*
 * Parses one fixed-width RsfA text line into an RsfA object through the System.ComponentModel
 * TypeConverter contract. CanConvertFrom accepts string as a source type, and ConvertFrom then
 * cuts the line field by field. Each start offset comes from a PositionRsfA method that is given
 * the whole line length, and each width comes from a LongueurRsfA constant. Identifier fields are
 * upper-cased and padded with spaces, amount fields are padded with zeros, and INS and Art51 are
 * not read when the line length equals LG_ENREG_2021.
 */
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
        /// Declares string as a convertible source so that TypeDescriptor-based callers send text
        /// lines here; any other source type gets whatever the base TypeConverter answers.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Builds a fresh RsfA on every call and keeps no state between calls, so one converter
        /// instance can be reused for any number of lines. Every field is cut with Substring, which
        /// throws ArgumentOutOfRangeException when a computed offset plus width runs past the end
        /// of a line that is too short for its layout; no partial object is returned in that case.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null value, or any value that is not a string, goes to the base implementation.
            // The base throws NotSupportedException for any type it does not handle itself.
            var data = value as string;
            if (data == null)
                return base.ConvertFrom(context, culture, value);

            // The line length selects the layout. Every PositionRsfA call receives it, so records
            // of different lengths can place the same field at different offsets, while the field
            // widths stay fixed.
            var lenEnrgt = data.Length;
            // Plain text fields are copied as-is, spaces included. NumRss and IPP are trimmed,
            // upper-cased and padded on the right back to full width, so ' ab12' in a six-wide
            // field becomes 'AB12  '. Amount fields are trimmed and padded on the left with '0',
            // so '  125' in a five-wide field becomes '00125', and a blank field becomes all
            // zeros. For an LG_ENREG_2021-length line, INS becomes LG_INS spaces and Art51 becomes
            // an empty string, and their positions are never computed.
            return new RsfA
            {
                TypeEnrgt = data.Substring(PositionRsfA.TypeEnreg(lenEnrgt), LongueurRsfA.LG_TYPEENRGT),
                FinessPmsi = data.Substring(PositionRsfA.FinessPmsi(lenEnrgt), LongueurRsfA.LG_FINESSPMSI),
                NumRss = data.Substring(PositionRsfA.NumRss(lenEnrgt), LongueurRsfA.LG_NUMRSS).Trim().ToUpper().PadRight(LongueurRsfA.LG_NUMRSS),
                Sexe = data.Substring(PositionRsfA.Sexe(lenEnrgt), LongueurRsfA.LG_SEXE),
                CodeCivil = data.Substring(PositionRsfA.CodeCivil(lenEnrgt), LongueurRsfA.LG_CODECIVIL),
                NumImmatAss = data.Substring(PositionRsfA.NumImmat(lenEnrgt), LongueurRsfA.LG_NUMIMMATASS),
                CleNumImmat = data.Substring(PositionRsfA.CleNumImmat(lenEnrgt), LongueurRsfA.LG_CLENUMIMMAT),
                RgBenef = data.Substring(PositionRsfA.RangBenef(lenEnrgt), LongueurRsfA.LG_RGBENEF),
                NumFact = data.Substring(PositionRsfA.NumFact(lenEnrgt), LongueurRsfA.LG_NUMFACT),
                NumImmatInd = data.Substring(PositionRsfA.NumImmatIndivid(lenEnrgt), LongueurRsfA.LG_NUMIMMATIND),
                CleNumImmatInd = data.Substring(PositionRsfA.CleNumImmatIndivid(lenEnrgt), LongueurRsfA.LG_CLENUMIMMATIND),
                NatOpe = data.Substring(PositionRsfA.NatureOpe(lenEnrgt), LongueurRsfA.LG_NATOPE),
                NatAss = data.Substring(PositionRsfA.NatureAssur(lenEnrgt), LongueurRsfA.LG_NATASS),
                TypeContratCompl = data.Substring(PositionRsfA.TypeContratCompl(lenEnrgt), LongueurRsfA.LG_TYPECONTRATCOMPL),
                JustifExoTM = data.Substring(PositionRsfA.JustifExoTM(lenEnrgt), LongueurRsfA.LG_JUSTIFEXOTM),
                CodePec = data.Substring(PositionRsfA.CodePec(lenEnrgt), LongueurRsfA.LG_CODEPEC),
                CodeGdRegime = data.Substring(PositionRsfA.CodeGdRegime(lenEnrgt), LongueurRsfA.LG_CODEGDREGIME),
                DateNaiss = data.Substring(PositionRsfA.DateNaissance(lenEnrgt), LongueurRsfA.LG_DATENAISS),
                RangNaiss = data.Substring(PositionRsfA.RangNaissance(lenEnrgt), LongueurRsfA.LG_RANGNAISS),
                DateEntree = data.Substring(PositionRsfA.DateEntree(lenEnrgt), LongueurRsfA.LG_DATEENTREE),
                DateSortie = data.Substring(PositionRsfA.DateSortie(lenEnrgt), LongueurRsfA.LG_DATESORTIE),
                CodePostal = data.Substring(PositionRsfA.CodePostal(lenEnrgt), LongueurRsfA.LG_CODEPOSTAL),
                TotBaseRemb = data.Substring(PositionRsfA.TotBaseRemb(lenEnrgt), LongueurRsfA.LG_TOTBASEREMB).Trim().PadLeft(LongueurRsfA.LG_TOTBASEREMB, '0'),
                TotRembAMO = data.Substring(PositionRsfA.TotRembAmo(lenEnrgt), LongueurRsfA.LG_TOTREMBAMO).Trim().PadLeft(LongueurRsfA.LG_TOTREMBAMO, '0'),
                TotHonoFact = data.Substring(PositionRsfA.TotHonoFact(lenEnrgt), LongueurRsfA.LG_TOTHONOFACT).Trim().PadLeft(LongueurRsfA.LG_TOTHONOFACT, '0'),
                TotHonoRembAM = data.Substring(PositionRsfA.TotHonoRembAm(lenEnrgt), LongueurRsfA.LG_TOTHONOREMBAM).Trim().PadLeft(LongueurRsfA.LG_TOTHONOREMBAM, '0'),
                TotPartAvtOC = data.Substring(PositionRsfA.TotPartAvtOc(lenEnrgt), LongueurRsfA.LG_TOTPARTAVTOC).Trim().PadLeft(LongueurRsfA.LG_TOTPARTAVTOC, '0'),
                TotRembOCPourPH = data.Substring(PositionRsfA.TotRembOcPourPh(lenEnrgt), LongueurRsfA.LG_TOTREMBOCPOURPH).Trim().PadLeft(LongueurRsfA.LG_TOTREMBOCPOURPH, '0'),
                TotRembOCPourHono = data.Substring(PositionRsfA.TotRembOcPourHono(lenEnrgt), LongueurRsfA.LG_TOTREMBOCPOURHONO).Trim().PadLeft(LongueurRsfA.LG_TOTREMBOCPOURHONO, '0'),
                MntTotFactPH = data.Substring(PositionRsfA.MontantTotFactPh(lenEnrgt), LongueurRsfA.LG_MNTTOTFACTPH).Trim().PadLeft(LongueurRsfA.LG_MNTTOTFACTPH, '0'),
                EtatLiquidFact = data.Substring(PositionRsfA.EtatLiquidFact(lenEnrgt), LongueurRsfA.LG_ETATLIQUIDFACT),
                BenefCMU = data.Substring(PositionRsfA.BenefCMU(lenEnrgt), LongueurRsfA.LG_BENEFCMU),
                CodeGestion = data.Substring(PositionRsfA.CodeGestion(lenEnrgt), LongueurRsfA.LG_CODEGESTION),
                NumFactMere = data.Substring(PositionRsfA.NumFactMere(lenEnrgt), LongueurRsfA.LG_NUMFACTMERE),
                NumOrgCompl = data.Substring(PositionRsfA.NumOrgCompl(lenEnrgt), LongueurRsfA.LG_NUMORGCOMPL),
                NumAcc = data.Substring(PositionRsfA.NumAcc(lenEnrgt), LongueurRsfA.LG_NUMACC),
                IPP = data.Substring(PositionRsfA.Ipp(lenEnrgt), LongueurRsfA.LG_IPP).Trim().ToUpper().PadRight(LongueurRsfA.LG_IPP),
                INS = lenEnrgt != LongueurRsfA.LG_ENREG_2021
                    ? data.Substring(PositionRsfA.Ins(lenEnrgt), LongueurRsfA.LG_INS)
                    : string.Empty.PadRight(LongueurRsfA.LG_INS),
                Art51 = lenEnrgt != LongueurRsfA.LG_ENREG_2021
                    ? data.Substring(PositionRsfA.Art51(lenEnrgt), LongueurRsfA.LG_ART51)
                    : string.Empty
            };
        }
    }
}

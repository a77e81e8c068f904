/*
 * Parses one fixed-width RsfC text line into an RsfC object through the ComponentModel
 * TypeConverter contract. Each field's start offset comes from a PositionRsfC method given the
 * full line length, and its width comes from a LongueurRsfC constant. Codes, dates and identifiers
 * are copied unchanged, NumRss is upper-cased and space-padded, and counts, coefficients, rates
 * and amounts become zero-padded strings of fixed width.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Utils;

namespace SharedRsfMcoOqn.Models
{
    /// <summary>
    ///     Converteur pour les enregistrements RsfC
    /// </summary>
    public class RsfCTypeConverter : TypeConverter
    {

        /// <summary>
        /// Declares string as a convertible source; other source types fall back to the base
        /// TypeConverter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Creates a new RsfC per call, with no state kept between calls. Substring throws
        /// ArgumentOutOfRangeException if a line is shorter than the offsets and widths its length
        /// implies, so malformed lines fail instead of yielding a partial record.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null or non-string values go to the base implementation, which throws
            // NotSupportedException for types it does not handle.
            var data = value as string;
            if (data == null)
                return base.ConvertFrom(context, culture, value);

            // The line length is handed to every PositionRsfC method so that offsets can differ
            // between layouts of different lengths.
            var lenEnrgt = data.Length;
            // TypeEnrgt, FinessPmsi, SpecExec, DateActe and CodeActe are raw slices with spaces
            // kept. Qte, Coeff, Denbmnt, PrixUnit, TauxRemb and the amount fields are trimmed and
            // padded on the left with '0': '  42' in a six-wide field becomes '000042', and an
            // empty slot becomes all zeros. NumRss is trimmed, upper-cased and padded with spaces
            // back to LG_NUMRSS.
            return new RsfC
            {
                TypeEnrgt = data.Substring(PositionRsfC.TypeEnreg(lenEnrgt), LongueurRsfC.LG_TYPEENRGT),
                FinessPmsi = data.Substring(PositionRsfC.FinessPmsi(lenEnrgt), LongueurRsfC.LG_FINESSPMSI),
                NumRss = data.Substring(PositionRsfC.NumRss(lenEnrgt), LongueurRsfC.LG_NUMRSS).Trim().ToUpper().PadRight(LongueurRsfC.LG_NUMRSS),
                NumImmatAss = data.Substring(PositionRsfC.NumImmat(lenEnrgt), LongueurRsfC.LG_NUMIMMATASS),
                CleNumImmat = data.Substring(PositionRsfC.CleNumImmat(lenEnrgt), LongueurRsfC.LG_CLENUMIMMAT),
                RgBenef = data.Substring(PositionRsfC.RangBenef(lenEnrgt), LongueurRsfC.LG_RGBENEF),
                NumFact = data.Substring(PositionRsfC.NumFact(lenEnrgt), LongueurRsfC.LG_NUMFACT),
                NumImmatInd = data.Substring(PositionRsfC.NumImmatIndivid(lenEnrgt), LongueurRsfC.LG_NUMIMMATIND),
                CleNumImmatInd = data.Substring(PositionRsfC.CleNumImmatIndivid(lenEnrgt), LongueurRsfC.LG_CLENUMIMMATIND),
                ModeTrait = data.Substring(PositionRsfC.ModeTrait(lenEnrgt), LongueurRsfC.LG_MODETRAIT),
                DisciplPrest = data.Substring(PositionRsfC.DisciplinePresta(lenEnrgt), LongueurRsfC.LG_DISCIPLPREST),
                JustifExoTM = data.Substring(PositionRsfC.JustifExoTM(lenEnrgt), LongueurRsfC.LG_JUSTIFEXOTM),
                SpecExec = data.Substring(PositionRsfC.SpecExe(lenEnrgt), LongueurRsfC.LG_SPECEXEC),
                DateActe = data.Substring(PositionRsfC.DateActe(lenEnrgt), LongueurRsfC.LG_DATEACTE),
                CodeActe = data.Substring(PositionRsfC.CodeActe(lenEnrgt), LongueurRsfC.LG_CODEACTE),
                Qte = data.Substring(PositionRsfC.Quantite(lenEnrgt), LongueurRsfC.LG_QTE).Trim().PadLeft(LongueurRsfC.LG_QTE, '0'),
                Coeff = data.Substring(PositionRsfC.Coeff(lenEnrgt), LongueurRsfC.LG_COEFF).Trim().PadLeft(LongueurRsfC.LG_COEFF, '0'),
                Denbmnt = data.Substring(PositionRsfC.Denombrement(lenEnrgt), LongueurRsfC.LG_DENBMNT).Trim().PadLeft(LongueurRsfC.LG_DENBMNT, '0'),
                PrixUnit = data.Substring(PositionRsfC.PrixUnit(lenEnrgt), LongueurRsfC.LG_PRIXUNIT).Trim().PadLeft(LongueurRsfC.LG_PRIXUNIT, '0'),
                MntBaseRemb = data.Substring(PositionRsfC.MontantBaseRemb(lenEnrgt), LongueurRsfC.LG_MNTBASEREMB).Trim().PadLeft(LongueurRsfC.LG_MNTBASEREMB, '0'),
                TauxRemb = data.Substring(PositionRsfC.TauxRemb(lenEnrgt), LongueurRsfC.LG_TAUXREMB).Trim().PadLeft(LongueurRsfC.LG_TAUXREMB, '0'),
                MntRembAMO = data.Substring(PositionRsfC.MontantRembAMO(lenEnrgt), LongueurRsfC.LG_MNTREMBAMO).Trim().PadLeft(LongueurRsfC.LG_MNTREMBAMO, '0'),
                MntHono = data.Substring(PositionRsfC.MontantHonor(lenEnrgt), LongueurRsfC.LG_MNTHONOR).Trim().PadLeft(LongueurRsfC.LG_MNTHONOR, '0'),
                MntRembAMC = data.Substring(PositionRsfC.MontantRembAMC(lenEnrgt), LongueurRsfC.LG_MNTREMBAMC).Trim().PadLeft(LongueurRsfC.LG_MNTREMBAMC, '0'),
                MntRembNoemieRet = data.Substring(PositionRsfC.MontantRembNoemieRet(lenEnrgt), LongueurRsfC.LG_MNTREMBNOEMIERET).Trim().PadLeft(LongueurRsfC.LG_MNTREMBNOEMIERET, '0'),
                NatOpeNoemieRet = data.Substring(PositionRsfC.NatureOpeNoemieRet(lenEnrgt), LongueurRsfC.LG_NATOPENOEMIERET)
            };
        }
    }
}

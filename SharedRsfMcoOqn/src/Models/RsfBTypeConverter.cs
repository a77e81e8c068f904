/*
 * Parses one fixed-width RsfB text line into an RsfB object through the ComponentModel
 * TypeConverter contract. Offsets come from PositionRsfB methods, each given the full line length,
 * and widths come from LongueurRsfB constants, so one converter handles every line length
 * PositionRsfB supports. Codes, dates and identifiers are kept as they appear in the line.
 * Quantities, coefficients, prices, rates and amounts are normalised to zero-padded strings of
 * fixed width.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Utils;

namespace SharedRsfMcoOqn.Models
{
    /// <summary>
    ///     Converteur pour les enregistrements RsfB
    /// </summary>
    public class RsfBTypeConverter : TypeConverter
    {

        /// <summary>
        /// Declares string as a convertible source; any other source type is left to the base
        /// TypeConverter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Returns a new RsfB on each call with no shared state. A line too short for the offsets
        /// derived from its length makes Substring throw ArgumentOutOfRangeException before any
        /// object is returned.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null or non-string input goes to the base implementation, which throws
            // NotSupportedException for types it does not handle.
            var data = value as string;
            if (data == null)
                return base.ConvertFrom(context, culture, value);

            // The record length is passed to every PositionRsfB call, so the same field may start
            // at different offsets depending on how long the line is.
            var lenEnrgt = data.Length;
            // TypeEnrgt and FinessPmsi are trimmed and not padded back, so they can be shorter
            // than their declared width, unlike in RsfA. NumRss is trimmed, upper-cased and padded
            // with spaces to LG_NUMRSS. Numeric fields are trimmed and then padded on the left
            // with '0': ' 3 ' in a three-wide field becomes '003', and a blank field becomes
            // '000'. NumGHS, CodeActe and NatOpeNoemieRet keep any spaces they contain.
            return new RsfB
            {
                TypeEnrgt = data.Substring(PositionRsfB.TypeEnreg(lenEnrgt), LongueurRsfB.LG_TYPEENRGT).Trim(),
                FinessPmsi = data.Substring(PositionRsfB.FinessPmsi(lenEnrgt), LongueurRsfB.LG_FINESSPMSI).Trim(),
                NumRss = data.Substring(PositionRsfB.NumRss(lenEnrgt), LongueurRsfB.LG_NUMRSS).Trim().ToUpper().PadRight(LongueurRsfB.LG_NUMRSS),
                NumImmatAss = data.Substring(PositionRsfB.NumImmat(lenEnrgt), LongueurRsfB.LG_NUMIMMATASS),
                CleNumImmat = data.Substring(PositionRsfB.CleNumImmat(lenEnrgt), LongueurRsfB.LG_CLENUMIMMAT),
                RgBenef = data.Substring(PositionRsfB.RangBenef(lenEnrgt), LongueurRsfB.LG_RGBENEF),
                NumFact = data.Substring(PositionRsfB.NumFact(lenEnrgt), LongueurRsfB.LG_NUMFACT),
                NumImmatInd = data.Substring(PositionRsfB.NumImmatIndivid(lenEnrgt), LongueurRsfB.LG_NUMIMMATIND),
                CleNumImmatInd = data.Substring(PositionRsfB.CleNumImmatIndivid(lenEnrgt), LongueurRsfB.LG_CLENUMIMMATIND),
                ModeTrait = data.Substring(PositionRsfB.ModeTrait(lenEnrgt), LongueurRsfB.LG_MODETRAIT),
                DisciplPrest = data.Substring(PositionRsfB.DisciplinePresta(lenEnrgt), LongueurRsfB.LG_DISCIPLPREST),
                JustifExoTM = data.Substring(PositionRsfB.JustifExoTM(lenEnrgt), LongueurRsfB.LG_JUSTIFEXOTM),
                TypePrestaInter = data.Substring(PositionRsfB.TypePrestaInter(lenEnrgt), LongueurRsfB.LG_TYPEPRESTINTER),
                DateDebSej = data.Substring(PositionRsfB.DateDebutSej(lenEnrgt), LongueurRsfB.LG_DATEDEBSEJ),
                DateFinSej = data.Substring(PositionRsfB.DateFinSej(lenEnrgt), LongueurRsfB.LG_DATEFINSEJ),
                CodeActe = data.Substring(PositionRsfB.CodeActe(lenEnrgt), LongueurRsfB.LG_CODEACTE),
                Qte = data.Substring(PositionRsfB.Quantite(lenEnrgt), LongueurRsfB.LG_QTE).Trim().PadLeft(LongueurRsfB.LG_QTE, '0'),
                Coeff = data.Substring(PositionRsfB.Coeff(lenEnrgt), LongueurRsfB.LG_COEFF).Trim().PadLeft(LongueurRsfB.LG_COEFF, '0'),
                CodePecFJ = data.Substring(PositionRsfB.CodePecFj(lenEnrgt), LongueurRsfB.LG_CODEPECFJ),
                CoeffMCO = data.Substring(PositionRsfB.CoeffMCO(lenEnrgt), LongueurRsfB.LG_COEFFMCO).Trim().PadLeft(LongueurRsfB.LG_COEFFMCO, '0'),
                PrixUnit = data.Substring(PositionRsfB.PrixUnit(lenEnrgt), LongueurRsfB.LG_PRIXUNIT).Trim().PadLeft(LongueurRsfB.LG_PRIXUNIT, '0'),
                MntBaseRemb = data.Substring(PositionRsfB.MontantBaseRemb(lenEnrgt), LongueurRsfB.LG_MNTBASEREMB).Trim().PadLeft(LongueurRsfB.LG_MNTBASEREMB, '0'),
                TauxPrest = data.Substring(PositionRsfB.TauxPresta(lenEnrgt), LongueurRsfB.LG_TAUXPREST).Trim().PadLeft(LongueurRsfB.LG_TAUXPREST, '0'),
                MntRembAMO = data.Substring(PositionRsfB.MontantRembAMO(lenEnrgt), LongueurRsfB.LG_MNTREMBAMO).Trim().PadLeft(LongueurRsfB.LG_MNTREMBAMO, '0'),
                MntTotDep = data.Substring(PositionRsfB.MontantTotDep(lenEnrgt), LongueurRsfB.LG_MNTTOTDEP).Trim().PadLeft(LongueurRsfB.LG_MNTTOTDEP, '0'),
                MntRembAMC = data.Substring(PositionRsfB.MontantRembAMC(lenEnrgt), LongueurRsfB.LG_MNTREMBAMC).Trim().PadLeft(LongueurRsfB.LG_MNTREMBAMC, '0'),
                NumGHS = data.Substring(PositionRsfB.NumGhs(lenEnrgt), LongueurRsfB.LG_NUMGHS),
                MntRembNoemieRet = data.Substring(PositionRsfB.MontantRembNoemieRet(lenEnrgt), LongueurRsfB.LG_MNTREMBNOEMIERET).Trim().PadLeft(LongueurRsfB.LG_MNTREMBNOEMIERET, '0'),
                NatOpeNoemieRet = data.Substring(PositionRsfB.NatureOpeNoemieRet(lenEnrgt), LongueurRsfB.LG_NATOPENOEMIERET)
            };
        }
    }
}

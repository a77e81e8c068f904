/*
 * Parses one fixed-width RsfH text line into an RsfH object through the ComponentModel
 * TypeConverter contract. Offsets come from PositionRsfH methods given the line length, and widths
 * come from LongueurRsfH constants. Identifiers, the stay start date, CodeUCD and Indication are
 * copied as-is, while coefficients, prices, quantities and amounts are normalised to zero-padded
 * fixed-width strings.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Utils;

namespace SharedRsfMcoOqn.Models
{
    /// <summary>
    ///     Converteur pour les enregistrements RsfH
    /// </summary>
    public class RsfHTypeConverter : TypeConverter
    {

        /// <summary>
        /// Declares string as a convertible source; other source types fall back to the base
        /// TypeConverter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof (string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Returns a new RsfH per call. A line whose length leads to offsets past its end makes
        /// Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null or non-string input goes to the base implementation, which throws
            // NotSupportedException for types it does not handle.
            var data = value as string;
            if (data == null)
                return base.ConvertFrom(context, culture, value);

            // Every PositionRsfH call receives this length, so the offsets follow the layout the
            // line length implies.
            var lenEnrgt = data.Length;
            // CoeffFract, PrixAchatUnit, both indemnity-gap amounts, Qte and MntTotFact are
            // trimmed and padded on the left with '0', so ' 7 ' in a four-wide field becomes
            // '0007'. NumRss is trimmed, upper-cased and padded with spaces to LG_NUMRSS. Every
            // other field keeps its spaces.
            return new RsfH
            {
                TypeEnrgt = data.Substring(PositionRsfH.TypeEnreg(lenEnrgt), LongueurRsfH.LG_TYPEENRGT),
                FinessPmsi = data.Substring(PositionRsfH.FinessPmsi(lenEnrgt), LongueurRsfH.LG_FINESSPMSI),
                NumRss = data.Substring(PositionRsfH.NumRss(lenEnrgt), LongueurRsfH.LG_NUMRSS).Trim().ToUpper().PadRight(LongueurRsfH.LG_NUMRSS),
                NumImmatAss = data.Substring(PositionRsfH.NumImmat(lenEnrgt), LongueurRsfH.LG_NUMIMMATASS),
                CleNumImmat = data.Substring(PositionRsfH.CleNumImmat(lenEnrgt), LongueurRsfH.LG_CLENUMIMMAT),
                RgBenef = data.Substring(PositionRsfH.RangBenef(lenEnrgt), LongueurRsfH.LG_RGBENEF),
                NumFact = data.Substring(PositionRsfH.NumFact(lenEnrgt), LongueurRsfH.LG_NUMFACT),
                NumImmatInd = data.Substring(PositionRsfH.NumImmatIndivid(lenEnrgt), LongueurRsfH.LG_NUMIMMATIND),
                CleNumImmatInd = data.Substring(PositionRsfH.CleNumImmatIndivid(lenEnrgt), LongueurRsfH.LG_CLENUMIMMATIND),
                DateDebSej = data.Substring(PositionRsfH.DateDebutSejour(lenEnrgt), LongueurRsfH.LG_DATEDEBSEJ),
                CodeUCD = data.Substring(PositionRsfH.CodeUCD(lenEnrgt), LongueurRsfH.LG_CODEUCD),
                Indication = data.Substring(PositionRsfH.Indication(lenEnrgt), LongueurRsfH.LG_INDICATION),
                CoeffFract = data.Substring(PositionRsfH.CoeffFract(lenEnrgt), LongueurRsfH.LG_COEFFFRACT).Trim().PadLeft(LongueurRsfH.LG_COEFFFRACT, '0'),
                PrixAchatUnit = data.Substring(PositionRsfH.PrixAchatUnit(lenEnrgt), LongueurRsfH.LG_PRIXACHATUNIT).Trim().PadLeft(LongueurRsfH.LG_PRIXACHATUNIT, '0'),
                MntUnitEcartIndemn = data.Substring(PositionRsfH.MontantUnitEcartIndemn(lenEnrgt), LongueurRsfH.LG_MNTUNITECARTINDEMN).Trim().PadLeft(LongueurRsfH.LG_MNTUNITECARTINDEMN, '0'),
                MntTotEcartIndemn = data.Substring(PositionRsfH.MontantTotEcartIdemn(lenEnrgt), LongueurRsfH.LG_MNTTOTECARTINDEMN).Trim().PadLeft(LongueurRsfH.LG_MNTTOTECARTINDEMN, '0'),
                Qte = data.Substring(PositionRsfH.Quantite(lenEnrgt), LongueurRsfH.LG_QTE).Trim().PadLeft(LongueurRsfH.LG_QTE, '0'),
                MntTotFact = data.Substring(PositionRsfH.MontantTotFactTTC(lenEnrgt), LongueurRsfH.LG_MNTTOTFACT).Trim().PadLeft(LongueurRsfH.LG_MNTTOTFACT, '0')
            };
        }
    }
}

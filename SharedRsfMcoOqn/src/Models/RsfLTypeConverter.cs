/*
 * Parses one fixed-width RsfL text line into an RsfL object through the ComponentModel
 * TypeConverter contract. Offsets come from PositionRsfL methods given the line length, and widths
 * come from LongueurRsfL constants. Each line carries up to five date, quantity and act-code
 * triples. Each triple is normalised: quantities are zero-padded, act codes lose leading zeros and
 * surrounding spaces, and dates 2 to 5 are zero-padded.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Utils;

namespace SharedRsfMcoOqn.Models
{
    /// <summary>
    ///     Converteur pour les enregistrements RsfL
    /// </summary>
    public class RsfLTypeConverter : TypeConverter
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
        /// Builds a new RsfL per call with no shared state. Substring throws
        /// ArgumentOutOfRangeException if the line is shorter than the offsets and widths its
        /// length implies.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null or non-string input goes to the base implementation, which throws
            // NotSupportedException for types it does not handle.
            var data = value as string;
            if (data == null)
                return base.ConvertFrom(context, culture, value);

            // The line length is given to every PositionRsfL method, so field offsets follow the
            // layout that length implies.
            var lenEnrgt = data.Length;
            // Each CodeActe first loses leading '0' and space characters, then trailing
            // whitespace, so '00 AB12 ' becomes 'AB12'. A code made only of zeros and spaces
            // becomes an empty string, so these fields vary in length. DateActe2 to DateActe5 are
            // trimmed and padded on the left with '0', so an unused slot becomes all zeros;
            // DateActe1 is copied unchanged, blanks included. Qte1 to Qte5 are zero-padded to
            // their widths, and NumRss is upper-cased and padded with spaces to LG_NUMRSS.
            return new RsfL
            {
                TypeEnrgt = data.Substring(PositionRsfL.TypeEnreg(lenEnrgt), LongueurRsfL.LG_TYPEENRGT),
                FinessPmsi = data.Substring(PositionRsfL.FinessPmsi(lenEnrgt), LongueurRsfL.LG_FINESSPMSI),
                NumRss = data.Substring(PositionRsfL.NumRss(lenEnrgt), LongueurRsfL.LG_NUMRSS).Trim().ToUpper().PadRight(LongueurRsfL.LG_NUMRSS),
                NumImmatAss = data.Substring(PositionRsfL.NumImmat(lenEnrgt), LongueurRsfL.LG_NUMIMMATASS),
                CleNumImmat = data.Substring(PositionRsfL.CleNumImmat(lenEnrgt), LongueurRsfL.LG_CLENUMIMMAT),
                RgBenef = data.Substring(PositionRsfL.RangBenef(lenEnrgt), LongueurRsfL.LG_RGBENEF),
                NumFact = data.Substring(PositionRsfL.NumFact(lenEnrgt), LongueurRsfL.LG_NUMFACT),
                NumImmatInd = data.Substring(PositionRsfL.NumImmatIndivid(lenEnrgt), LongueurRsfL.LG_NUMIMMATIND),
                CleNumImmatInd = data.Substring(PositionRsfL.CleNumImmatIndivid(lenEnrgt), LongueurRsfL.LG_CLENUMIMMATIND),
                ModeTrait = data.Substring(PositionRsfL.ModeTrait(lenEnrgt), LongueurRsfL.LG_MODETRAIT),
                DisciplPrest = data.Substring(PositionRsfL.DisciplinePresta(lenEnrgt), LongueurRsfL.LG_DISCIPLPREST),
                DateActe1 = data.Substring(PositionRsfL.DateActe1(lenEnrgt), LongueurRsfL.LG_DATEACTE1),
                Qte1 = data.Substring(PositionRsfL.QuantiteActe1(lenEnrgt), LongueurRsfL.LG_QTE1).Trim().PadLeft(LongueurRsfL.LG_QTE1, '0'),
                CodeActe1 =
                    data.Substring(PositionRsfL.CodeActe1(lenEnrgt), LongueurRsfL.LG_CODEACTE1).TrimStart(new[] {'0', ' '}).Trim(),

                DateActe2 = data.Substring(PositionRsfL.DateActe2(lenEnrgt), LongueurRsfL.LG_DATEACTE2).Trim().PadLeft(LongueurRsfL.LG_DATEACTE2, '0'),
                Qte2 = data.Substring(PositionRsfL.QuantiteActe2(lenEnrgt), LongueurRsfL.LG_QTE2).Trim().PadLeft(LongueurRsfL.LG_QTE2, '0'),
                CodeActe2 =
                    data.Substring(PositionRsfL.CodeActe2(lenEnrgt), LongueurRsfL.LG_CODEACTE2).TrimStart(new[] {'0', ' '}).Trim(),
                DateActe3 = data.Substring(PositionRsfL.DateActe3(lenEnrgt), LongueurRsfL.LG_DATEACTE3).Trim().PadLeft(LongueurRsfL.LG_DATEACTE3, '0'),
                Qte3 = data.Substring(PositionRsfL.QuantiteActe3(lenEnrgt), LongueurRsfL.LG_QTE3).Trim().PadLeft(LongueurRsfL.LG_QTE3, '0'),
                CodeActe3 =
                    data.Substring(PositionRsfL.CodeActe3(lenEnrgt), LongueurRsfL.LG_CODEACTE3).TrimStart(new[] {'0', ' '}).Trim(),
                DateActe4 = data.Substring(PositionRsfL.DateActe4(lenEnrgt), LongueurRsfL.LG_DATEACTE4).Trim().PadLeft(LongueurRsfL.LG_DATEACTE4, '0'),
                Qte4 = data.Substring(PositionRsfL.QuantiteActe4(lenEnrgt), LongueurRsfL.LG_QTE4).Trim().PadLeft(LongueurRsfL.LG_QTE4, '0'),
                CodeActe4 =
                    data.Substring(PositionRsfL.CodeActe4(lenEnrgt), LongueurRsfL.LG_CODEACTE4).TrimStart(new[] {'0', ' '}).Trim(),
                DateActe5 = data.Substring(PositionRsfL.DateActe5(lenEnrgt), LongueurRsfL.LG_DATEACTE5).Trim().PadLeft(LongueurRsfL.LG_DATEACTE5, '0'),
                Qte5 = data.Substring(PositionRsfL.QuantiteActe5(lenEnrgt), LongueurRsfL.LG_QTE5).Trim().PadLeft(LongueurRsfL.LG_QTE5, '0'),
                CodeActe5 =
                    data.Substring(PositionRsfL.CodeActe5(lenEnrgt), LongueurRsfL.LG_CODEACTE5).TrimStart(new[] {'0', ' '}).Trim()
            };
        }
    }
}

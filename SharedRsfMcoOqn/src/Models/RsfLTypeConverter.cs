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
        /// Accepts only string input here; any other source type is left to the base TypeConverter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof (string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Slices one fixed-width L line, which carries up to five procedure slots, into an RsfL
        /// record using the length-dependent offsets from PositionRsfL. A short line makes
        /// Substring throw.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var data = value as string;
            if (data == null)
                return base.ConvertFrom(context, culture, value);

            // The untrimmed length drives the offsets, so trailing spaces in the line are
            // significant.
            var lenEnrgt = data.Length;
            // Each CodeActeN loses leading zeros and spaces and then the trailing blanks, so
            // "00001234" becomes "1234" and an all-zero or blank slot becomes an empty string.
            // DateActe2 to DateActe5 are zero-padded, so an empty slot reads "00000000". DateActe1
            // is copied raw, and the QteN fields become "00" when blank.
            return new RsfL
            {
                TypeEnrgt = data.Substring(PositionRsfL.TypeEnreg(lenEnrgt), 1),
                FinessPmsi = data.Substring(PositionRsfL.FinessPmsi(lenEnrgt), 9),
                NumRss = data.Substring(PositionRsfL.NumRss(lenEnrgt), 20).Trim().ToUpper().PadRight(20),
                NumImmatAss = data.Substring(PositionRsfL.NumImmat(lenEnrgt), 13),
                CleNumImmat = data.Substring(PositionRsfL.CleNumImmat(lenEnrgt), 2),
                RgBenef = data.Substring(PositionRsfL.RangBenef(lenEnrgt), 3),
                NumFact = data.Substring(PositionRsfL.NumFact(lenEnrgt), 9),
                NumImmatInd = data.Substring(PositionRsfL.NumImmatIndivid(lenEnrgt), 13),
                CleNumImmatInd = data.Substring(PositionRsfL.CleNumImmatIndivid(lenEnrgt), 2),
                ModeTrait = data.Substring(PositionRsfL.ModeTrait(lenEnrgt), 2),
                DisciplPrest = data.Substring(PositionRsfL.DisciplinePresta(lenEnrgt), 3),
                DateActe1 = data.Substring(PositionRsfL.DateActe1(lenEnrgt), 8),
                Qte1 = data.Substring(PositionRsfL.QuantiteActe1(lenEnrgt), 2).Trim().PadLeft(2, '0'),
                CodeActe1 =
                    data.Substring(PositionRsfL.CodeActe1(lenEnrgt), 8).TrimStart(new[] {'0', ' '}).Trim(),

                DateActe2 = data.Substring(PositionRsfL.DateActe2(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                Qte2 = data.Substring(PositionRsfL.QuantiteActe2(lenEnrgt), 2).Trim().PadLeft(2, '0'),
                CodeActe2 =
                    data.Substring(PositionRsfL.CodeActe2(lenEnrgt), 8).TrimStart(new[] {'0', ' '}).Trim(),
                DateActe3 = data.Substring(PositionRsfL.DateActe3(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                Qte3 = data.Substring(PositionRsfL.QuantiteActe3(lenEnrgt), 2).Trim().PadLeft(2, '0'),
                CodeActe3 =
                    data.Substring(PositionRsfL.CodeActe3(lenEnrgt), 8).TrimStart(new[] {'0', ' '}).Trim(),
                DateActe4 = data.Substring(PositionRsfL.DateActe4(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                Qte4 = data.Substring(PositionRsfL.QuantiteActe4(lenEnrgt), 2).Trim().PadLeft(2, '0'),
                CodeActe4 =
                    data.Substring(PositionRsfL.CodeActe4(lenEnrgt), 8).TrimStart(new[] {'0', ' '}).Trim(),
                DateActe5 = data.Substring(PositionRsfL.DateActe5(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                Qte5 = data.Substring(PositionRsfL.QuantiteActe5(lenEnrgt), 2).Trim().PadLeft(2, '0'),
                CodeActe5 =
                    data.Substring(PositionRsfL.CodeActe5(lenEnrgt), 8).TrimStart(new[] {'0', ' '}).Trim()
            };
        }
    }
}

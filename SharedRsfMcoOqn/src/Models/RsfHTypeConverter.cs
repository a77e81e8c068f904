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
        /// Accepts only string input here; any other source type is left to the base TypeConverter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof (string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Slices one fixed-width H line into an RsfH record using the length-dependent offsets
        /// from PositionRsfH. A short line makes Substring throw.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var data = value as string;
            if (data == null)
                return base.ConvertFrom(context, culture, value);

            // The untrimmed length drives the offsets, so trailing spaces in the line are
            // significant.
            var lenEnrgt = data.Length;
            // CodeUCD and Indication keep their raw 7 characters. Amounts, CoeffFract and Qte are
            // zero-padded, so "  3" becomes "003" and an all-blank price becomes "0000000".
            return new RsfH
            {
                TypeEnrgt = data.Substring(PositionRsfH.TypeEnreg(lenEnrgt), 1),
                FinessPmsi = data.Substring(PositionRsfH.FinessPmsi(lenEnrgt), 9),
                NumRss = data.Substring(PositionRsfH.NumRss(lenEnrgt), 20).Trim().ToUpper().PadRight(20),
                NumImmatAss = data.Substring(PositionRsfH.NumImmat(lenEnrgt), 13),
                CleNumImmat = data.Substring(PositionRsfH.CleNumImmat(lenEnrgt), 2),
                RgBenef = data.Substring(PositionRsfH.RangBenef(lenEnrgt), 3),
                NumFact = data.Substring(PositionRsfH.NumFact(lenEnrgt), 9),
                NumImmatInd = data.Substring(PositionRsfH.NumImmatIndivid(lenEnrgt), 13),
                CleNumImmatInd = data.Substring(PositionRsfH.CleNumImmatIndivid(lenEnrgt), 2),
                DateDebSej = data.Substring(PositionRsfH.DateDebutSejour(lenEnrgt), 8),
                CodeUCD = data.Substring(PositionRsfH.CodeUCD(lenEnrgt), 7),
                Indication = data.Substring(PositionRsfH.Indication(lenEnrgt), 7),
                CoeffFract = data.Substring(PositionRsfH.CoeffFract(lenEnrgt), 5).Trim().PadLeft(5, '0'),
                PrixAchatUnit = data.Substring(PositionRsfH.PrixAchatUnit(lenEnrgt), 7).Trim().PadLeft(7, '0'),
                MntUnitEcartIndemn = data.Substring(PositionRsfH.MontantUnitEcartIndemn(lenEnrgt), 7).Trim().PadLeft(7, '0'),
                MntTotEcartIndemn = data.Substring(PositionRsfH.MontantTotEcartIdemn(lenEnrgt), 7).Trim().PadLeft(7, '0'),
                Qte = data.Substring(PositionRsfH.Quantite(lenEnrgt), 3).Trim().PadLeft(3, '0'),
                MntTotFact = data.Substring(PositionRsfH.MontantTotFactTTC(lenEnrgt), 7).Trim().PadLeft(7, '0')
            };
        }
    }
}

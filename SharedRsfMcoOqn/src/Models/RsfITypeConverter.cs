using System;
using System.ComponentModel;
using System.Globalization;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Utils;

namespace SharedRsfMcoOqn.Models
{
    /// <summary>
    ///     Converteur pour les enregistrements RsfI
    /// </summary>
    public class RsfITypeConverter : TypeConverter
    {

        /// <summary>
        /// Accepts only string input here; any other source type is left to the base TypeConverter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof (string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var data = value as string;
            if (data == null)
                return base.ConvertFrom(context, culture, value);

            // The untrimmed length drives the offsets, so trailing spaces in the line are
            // significant.
            var lenEnrgt = data.Length;
            // Apart from NumRss, every field is copied raw with its padding, including the
            // 14-character EtabTransfert.
            return new RsfI
            {
                TypeEnrgt = data.Substring(PositionRsfI.TypeEnreg(lenEnrgt), 1),
                FinessPmsi = data.Substring(PositionRsfI.FinessPmsi(lenEnrgt), 9),
                NumRss = data.Substring(PositionRsfI.NumRss(lenEnrgt), 20).Trim().ToUpper().PadRight(20),
                NumImmatAss = data.Substring(PositionRsfI.NumImmat(lenEnrgt), 13),
                CleNumImmat = data.Substring(PositionRsfI.CleNumImmat(lenEnrgt), 2),
                RgBenef = data.Substring(PositionRsfI.RangBenef(lenEnrgt), 3),
                NumFact = data.Substring(PositionRsfI.NumFact(lenEnrgt), 9),
                NumImmatInd = data.Substring(PositionRsfI.NumImmatIndivid(lenEnrgt), 13),
                CleNumImmatInd = data.Substring(PositionRsfI.CleNumImmatIndivid(lenEnrgt), 2),
                DateDebSej = data.Substring(PositionRsfI.DateDebutSej(lenEnrgt), 8),
                DateFinSej = data.Substring(PositionRsfI.DateFinSej(lenEnrgt), 8),
                NatInterrup = data.Substring(PositionRsfI.NatureInterrup(lenEnrgt), 1),
                EtabTransfert = data.Substring(PositionRsfI.EtabTrabsfert(lenEnrgt), 14)
            };
        }
    }
}

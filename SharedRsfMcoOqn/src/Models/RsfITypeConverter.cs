/*
 * Parses one fixed-width RsfI text line into an RsfI object through the ComponentModel
 * TypeConverter contract, reading each field at a PositionRsfI offset derived from the line length
 * and with a LongueurRsfI width.
 */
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
        /// Declares string as a convertible source; other source types fall back to the base
        /// TypeConverter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof (string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Returns a new RsfI per call. Substring throws ArgumentOutOfRangeException when the line
        /// is too short for the offsets its length yields.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null or non-string values go to the base implementation, which throws
            // NotSupportedException for types it does not handle.
            var data = value as string;
            if (data == null)
                return base.ConvertFrom(context, culture, value);

            // The length is passed to each PositionRsfI method to select field offsets.
            var lenEnrgt = data.Length;
            // Only NumRss is normalised, by trimming, upper-casing and padding with spaces back to
            // LG_NUMRSS. The dates, NatInterrup, EtabTransfert and the identifiers are raw slices
            // with their spaces kept.
            return new RsfI
            {
                TypeEnrgt = data.Substring(PositionRsfI.TypeEnreg(lenEnrgt), LongueurRsfI.LG_TYPEENRGT),
                FinessPmsi = data.Substring(PositionRsfI.FinessPmsi(lenEnrgt), LongueurRsfI.LG_FINESSPMSI),
                NumRss = data.Substring(PositionRsfI.NumRss(lenEnrgt), LongueurRsfI.LG_NUMRSS).Trim().ToUpper().PadRight(LongueurRsfI.LG_NUMRSS),
                NumImmatAss = data.Substring(PositionRsfI.NumImmat(lenEnrgt), LongueurRsfI.LG_NUMIMMATASS),
                CleNumImmat = data.Substring(PositionRsfI.CleNumImmat(lenEnrgt), LongueurRsfI.LG_CLENUMIMMAT),
                RgBenef = data.Substring(PositionRsfI.RangBenef(lenEnrgt), LongueurRsfI.LG_RGBENEF),
                NumFact = data.Substring(PositionRsfI.NumFact(lenEnrgt), LongueurRsfI.LG_NUMFACT),
                NumImmatInd = data.Substring(PositionRsfI.NumImmatIndivid(lenEnrgt), LongueurRsfI.LG_NUMIMMATIND),
                CleNumImmatInd = data.Substring(PositionRsfI.CleNumImmatIndivid(lenEnrgt), LongueurRsfI.LG_CLENUMIMMATIND),
                DateDebSej = data.Substring(PositionRsfI.DateDebutSej(lenEnrgt), LongueurRsfI.LG_DATEDEBSEJ),
                DateFinSej = data.Substring(PositionRsfI.DateFinSej(lenEnrgt), LongueurRsfI.LG_DATEFINSEJ),
                NatInterrup = data.Substring(PositionRsfI.NatureInterrup(lenEnrgt), LongueurRsfI.LG_NATINTERRUP),
                EtabTransfert = data.Substring(PositionRsfI.EtabTrabsfert(lenEnrgt), LongueurRsfI.LG_ETABTRANSFERT)
            };
        }
    }
}

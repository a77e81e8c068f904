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
        /// Accepts only string input here; any other source type is left to the base TypeConverter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Slices one fixed-width C line into an RsfC record using the length-dependent offsets
        /// from PositionRsfC. A short line makes Substring throw.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var data = value as string;
            if (data == null)
                return base.ConvertFrom(context, culture, value);

            // The untrimmed length drives the offsets, so trailing spaces in the line are
            // significant.
            var lenEnrgt = data.Length;
            // Widths differ from the B line for similar fields: Qte is 2 wide, Coeff 6, and
            // MntBaseRemb 7. Each numeric field is zero-padded to its own width, so a blank
            // Denbmnt becomes "00".
            return new RsfC
            {
                TypeEnrgt = data.Substring(PositionRsfC.TypeEnreg(lenEnrgt), 1),
                FinessPmsi = data.Substring(PositionRsfC.FinessPmsi(lenEnrgt), 9),
                NumRss = data.Substring(PositionRsfC.NumRss(lenEnrgt), 20).Trim().ToUpper().PadRight(20),
                NumImmatAss = data.Substring(PositionRsfC.NumImmat(lenEnrgt), 13),
                CleNumImmat = data.Substring(PositionRsfC.CleNumImmat(lenEnrgt), 2),
                RgBenef = data.Substring(PositionRsfC.RangBenef(lenEnrgt), 3),
                NumFact = data.Substring(PositionRsfC.NumFact(lenEnrgt), 9),
                NumImmatInd = data.Substring(PositionRsfC.NumImmatIndivid(lenEnrgt), 13),
                CleNumImmatInd = data.Substring(PositionRsfC.CleNumImmatIndivid(lenEnrgt), 2),
                ModeTrait = data.Substring(PositionRsfC.ModeTrait(lenEnrgt), 2),
                DisciplPrest = data.Substring(PositionRsfC.DisciplinePresta(lenEnrgt), 3),
                JustifExoTM = data.Substring(PositionRsfC.JustifExoTM(lenEnrgt), 1),
                SpecExec = data.Substring(PositionRsfC.SpecExe(lenEnrgt), 2),
                DateActe = data.Substring(PositionRsfC.DateActe(lenEnrgt), 8),
                CodeActe = data.Substring(PositionRsfC.CodeActe(lenEnrgt), 5),
                Qte = data.Substring(PositionRsfC.Quantite(lenEnrgt), 2).Trim().PadLeft(2, '0'),
                Coeff = data.Substring(PositionRsfC.Coeff(lenEnrgt), 6).Trim().PadLeft(6, '0'),
                Denbmnt = data.Substring(PositionRsfC.Denombrement(lenEnrgt), 2).Trim().PadLeft(2, '0'),
                PrixUnit = data.Substring(PositionRsfC.PrixUnit(lenEnrgt), 7).Trim().PadLeft(7, '0'),
                MntBaseRemb = data.Substring(PositionRsfC.MontantBaseRemb(lenEnrgt), 7).Trim().PadLeft(7, '0'),
                TauxRemb = data.Substring(PositionRsfC.TauxRemb(lenEnrgt), 3).Trim().PadLeft(3, '0'),
                MntRembAMO = data.Substring(PositionRsfC.MontantRembAMO(lenEnrgt), 7).Trim().PadLeft(7, '0'),
                MntHono = data.Substring(PositionRsfC.MontantHonor(lenEnrgt), 7).Trim().PadLeft(7, '0'),
                MntRembAMC = data.Substring(PositionRsfC.MontantRembAMC(lenEnrgt), 6).Trim().PadLeft(6, '0'),
                MntRembNoemieRet = data.Substring(PositionRsfC.MontantRembNoemieRet(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                NatOpeNoemieRet = data.Substring(PositionRsfC.NatureOpeNoemieRet(lenEnrgt), 3)
            };
        }
    }
}

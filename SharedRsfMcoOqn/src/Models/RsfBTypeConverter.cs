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
        /// Accepts only string input here; any other source type is left to the base TypeConverter.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Slices one fixed-width B line into an RsfB record using the length-dependent offsets
        /// from PositionRsfB. A line shorter than the layout expects makes Substring throw instead
        /// of returning a partial record.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var data = value as string;
            if (data == null)
                return base.ConvertFrom(context, culture, value);

            // Offsets are computed from the untrimmed length, so the raw line must be passed as
            // read.
            var lenEnrgt = data.Length;
            // Here TypeEnrgt and FinessPmsi are trimmed, unlike the other line types. Numeric
            // fields are zero-padded to their column width, so a blank quantity becomes "000" and
            // a blank amount "00000000". Codes such as NumGHS and CodeActe keep their spaces.
            return new RsfB
            {
                TypeEnrgt = data.Substring(PositionRsfB.TypeEnreg(lenEnrgt), 1).Trim(),
                FinessPmsi = data.Substring(PositionRsfB.FinessPmsi(lenEnrgt), 9).Trim(),
                NumRss = data.Substring(PositionRsfB.NumRss(lenEnrgt), 20).Trim().ToUpper().PadRight(20),
                NumImmatAss = data.Substring(PositionRsfB.NumImmat(lenEnrgt), 13),
                CleNumImmat = data.Substring(PositionRsfB.CleNumImmat(lenEnrgt), 2),
                RgBenef = data.Substring(PositionRsfB.RangBenef(lenEnrgt), 3),
                NumFact = data.Substring(PositionRsfB.NumFact(lenEnrgt), 9),
                NumImmatInd = data.Substring(PositionRsfB.NumImmatIndivid(lenEnrgt), 13),
                CleNumImmatInd = data.Substring(PositionRsfB.CleNumImmatIndivid(lenEnrgt), 2),
                ModeTrait = data.Substring(PositionRsfB.ModeTrait(lenEnrgt), 2),
                DisciplPrest = data.Substring(PositionRsfB.DisciplinePresta(lenEnrgt), 3),
                JustifExoTM = data.Substring(PositionRsfB.JustifExoTM(lenEnrgt), 1),
                TypePrestaInter = data.Substring(PositionRsfB.TypePrestaInter(lenEnrgt), 1),
                DateDebSej = data.Substring(PositionRsfB.DateDebutSej(lenEnrgt), 8),
                DateFinSej = data.Substring(PositionRsfB.DateFinSej(lenEnrgt), 8),
                CodeActe = data.Substring(PositionRsfB.CodeActe(lenEnrgt), 5),
                Qte = data.Substring(PositionRsfB.Quantite(lenEnrgt), 3).Trim().PadLeft(3, '0'),
                Coeff = data.Substring(PositionRsfB.Coeff(lenEnrgt), 5).Trim().PadLeft(5, '0'),
                CodePecFJ = data.Substring(PositionRsfB.CodePecFj(lenEnrgt), 1),
                CoeffMCO = data.Substring(PositionRsfB.CoeffMCO(lenEnrgt), 5).Trim().PadLeft(5, '0'),
                PrixUnit = data.Substring(PositionRsfB.PrixUnit(lenEnrgt), 7).Trim().PadLeft(7, '0'),
                MntBaseRemb = data.Substring(PositionRsfB.MontantBaseRemb(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                TauxPrest = data.Substring(PositionRsfB.TauxPresta(lenEnrgt), 3).Trim().PadLeft(3, '0'),
                MntRembAMO = data.Substring(PositionRsfB.MontantRembAMO(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                MntTotDep = data.Substring(PositionRsfB.MontantTotDep(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                MntRembAMC = data.Substring(PositionRsfB.MontantRembAMC(lenEnrgt), 7).Trim().PadLeft(7, '0'),
                NumGHS = data.Substring(PositionRsfB.NumGhs(lenEnrgt), 4),
                MntRembNoemieRet = data.Substring(PositionRsfB.MontantRembNoemieRet(lenEnrgt), 8).Trim().PadLeft(8, '0'),
                NatOpeNoemieRet = data.Substring(PositionRsfB.NatureOpeNoemieRet(lenEnrgt), 3)
            };
        }
    }
}

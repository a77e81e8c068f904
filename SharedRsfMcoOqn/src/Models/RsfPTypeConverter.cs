using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Globalization;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Utils;

namespace SharedRsfMcoOqn.Models
{
    /// <summary>
    /// Parses one medical device line into an RsfP. As with RsfM, offsets come from PositionRsfP
    /// and vary with the line length.
    /// </summary>
    public class RsfPTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(String) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // Non-string input is delegated to the base converter, which throws for types it does
            // not support.
            if (!(value is String))
            {
                return base.ConvertFrom(context, culture, value);
            }
            else
            {
                // A null line, or one shorter than any offset plus its width, throws instead of
                // yielding a partial record.
                string line = value as string;
                // The quantity and amount fields are trimmed and zero-padded on the left to their
                // full width, so a field of "  1250" becomes "0001250" and an all-blank amount
                // becomes "0000000". They stay strings; no decimal point is inserted and no number
                // is parsed here.
                var rsfP = new RsfP
                {
                    TypeEnrgt = line.Substring(PositionRsfP.TypeEnreg(line.Length), 1),           // Type d'enregistrement
                    FinessPmsi = line.Substring(PositionRsfP.FinessPmsi(line.Length), 9),          // Finess PMSI
                    NumRss = line.Substring(PositionRsfP.NumRss(line.Length), 20).Trim().ToUpper().PadRight(20), // RSS
                    NumImmatAss = line.Substring(PositionRsfP.NumImmat(line.Length), 13),            // Numéro d'immatriculation de l'assuré
                    CleNumImmat = line.Substring(PositionRsfP.CleNumImmat(line.Length), 2),            // Clé du numéro d'immatriculation de l'assuré
                    RgBenef = line.Substring(PositionRsfP.RangBenef(line.Length), 3),                 // Rang bénéficiaire
                    NumFact = line.Substring(PositionRsfP.NumFact(line.Length), 9),                 // Numéro de facture
                    NumImmatInd = line.Substring(PositionRsfP.NumImmatIndivid(line.Length), 13),           // Numéro d'immatriculation individuel
                    CleNumImmatInd = line.Substring(PositionRsfP.CleNumImmatIndivid(line.Length), 2),        // Clé du numéro d'immatriculation individuel
                    DateDebSej = line.Substring(PositionRsfP.DateDebutSejour(line.Length), 8),        // Date de début de séjour
                    CodeLPP = line.Substring(PositionRsfP.CodeLPP(line.Length), 13),               // Code LPP
                    Qte = line.Substring(PositionRsfP.Quantite(line.Length), 2).Trim().PadLeft(2, '0'),           // Quantité
                    TarifLPP = line.Substring(PositionRsfP.TarifLPP(line.Length), 7).Trim().PadLeft(7, '0'),        // Tarif LPP
                    MntTotFact = line.Substring(PositionRsfP.MontantTotFact(line.Length), 7).Trim().PadLeft(7, '0'),    // Montant total facturé
                    PrixAchatUnit = line.Substring(PositionRsfP.PrixAchatUnit(line.Length), 7).Trim().PadLeft(7, '0'),
                    MntUnitIndem = line.Substring(PositionRsfP.MontantUnitEcartIndemn(line.Length), 7).Trim().PadLeft(7, '0'),  // Montant unitaire déclaré de l'écart d'indemnisation
                    MntTotIndem = line.Substring(PositionRsfP.MontantTotEcartIdemn(line.Length), 7).Trim().PadLeft(7, '0')     // Montant total à octroyer au titre de l'écart indemnisation

                };
                // NumRss is normalised the same way as in RsfM, so records of both types share one
                // RSS key format.
                return rsfP;
            }
        }

    }

}

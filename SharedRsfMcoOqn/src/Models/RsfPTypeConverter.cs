/*
 * Parses one fixed-width line into an RsfP in the same way RsfMTypeConverter builds an RsfM, but
 * using the offsets from PositionRsfP and the widths from LongueurRsfP. Identity fields are copied
 * raw, and the RSS number is upper-cased and right-padded with spaces. Quantity, tariff, price and
 * amount fields are trimmed and left-padded with zeros. Any value that is not a string goes to the
 * base TypeConverter.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Globalization;
using SharedRsfMcoOqn.Domaine;
using SharedRsfMcoOqn.Utils;

namespace SharedRsfMcoOqn.Models
{
    /// <summary>
    /// RsfTypeConverter creates a new instance for every line that starts with "P". The class holds
    /// no state between calls.
    /// </summary>
    public class RsfPTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // String is accepted as a source, and every other source type gets the base class's
            // answer.
            return sourceType == typeof(String) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // A null value fails this test as well, so it goes to the base converter instead of
            // being parsed.
            if (!(value is String))
            {
                return base.ConvertFrom(context, culture, value);
            }
            else
            {
                // The offsets are computed from line.Length. Substring throws
                // ArgumentOutOfRangeException when the line cannot hold a field, so one short line
                // aborts the whole conversion.
                string line = value as string;
                // Zero-padding keeps numeric fields at full width. For example, a 5-wide Qte of "
                // 12" becomes "12" and then "00012", and an all-blank amount becomes all zeros. No
                // decimal point is inserted, and the digits stay as text.
                var rsfP = new RsfP
                {
                    TypeEnrgt = line.Substring(PositionRsfP.TypeEnreg(line.Length), LongueurRsfP.LG_TYPEENRGT),           // Type d'enregistrement
                    FinessPmsi = line.Substring(PositionRsfP.FinessPmsi(line.Length), LongueurRsfP.LG_FINESSPMSI),          // Finess PMSI
                    NumRss = line.Substring(PositionRsfP.NumRss(line.Length), LongueurRsfP.LG_NUMRSS).Trim().ToUpper().PadRight(LongueurRsfP.LG_NUMRSS), // RSS
                    NumImmatAss = line.Substring(PositionRsfP.NumImmat(line.Length), LongueurRsfP.LG_NUMIMMATASS),            // Numéro d'immatriculation de l'assuré
                    CleNumImmat = line.Substring(PositionRsfP.CleNumImmat(line.Length), LongueurRsfP.LG_CLENUMIMMAT),            // Clé du numéro d'immatriculation de l'assuré
                    RgBenef = line.Substring(PositionRsfP.RangBenef(line.Length), LongueurRsfP.LG_RGBENEF),                 // Rang bénéficiaire
                    NumFact = line.Substring(PositionRsfP.NumFact(line.Length), LongueurRsfP.LG_NUMFACT),                 // Numéro de facture
                    NumImmatInd = line.Substring(PositionRsfP.NumImmatIndivid(line.Length), LongueurRsfP.LG_NUMIMMATIND),           // Numéro d'immatriculation individuel
                    CleNumImmatInd = line.Substring(PositionRsfP.CleNumImmatIndivid(line.Length), LongueurRsfP.LG_CLENUMIMMATIND),        // Clé du numéro d'immatriculation individuel
                    DateDebSej = line.Substring(PositionRsfP.DateDebutSejour(line.Length), LongueurRsfP.LG_DATEDEBSEJ),        // Date de début de séjour
                    CodeLPP = line.Substring(PositionRsfP.CodeLPP(line.Length), LongueurRsfP.LG_CODELPP),               // Code LPP
                    Qte = line.Substring(PositionRsfP.Quantite(line.Length), LongueurRsfP.LG_QTE).Trim().PadLeft(LongueurRsfP.LG_QTE, '0'),           // Quantité
                    TarifLPP = line.Substring(PositionRsfP.TarifLPP(line.Length), LongueurRsfP.LG_TARIFLPP).Trim().PadLeft(LongueurRsfP.LG_TARIFLPP, '0'),        // Tarif LPP
                    MntTotFact = line.Substring(PositionRsfP.MontantTotFact(line.Length), LongueurRsfP.LG_MNTTOTFACT).Trim().PadLeft(LongueurRsfP.LG_MNTTOTFACT, '0'),    // Montant total facturé
                    PrixAchatUnit = line.Substring(PositionRsfP.PrixAchatUnit(line.Length), LongueurRsfP.LG_PRIXACHATUNIT).Trim().PadLeft(LongueurRsfP.LG_PRIXACHATUNIT, '0'),
                    MntUnitIndem = line.Substring(PositionRsfP.MontantUnitEcartIndemn(line.Length), LongueurRsfP.LG_MNTUNITINDEM).Trim().PadLeft(LongueurRsfP.LG_MNTUNITINDEM, '0'),  // Montant unitaire déclaré de l'écart d'indemnisation
                    MntTotIndem = line.Substring(PositionRsfP.MontantTotEcartIdemn(line.Length), LongueurRsfP.LG_MNTTOTINDEM).Trim().PadLeft(LongueurRsfP.LG_MNTTOTINDEM, '0')     // Montant total à octroyer au titre de l'écart indemnisation

                };
                // The result is returned boxed as Object, and callers such as RsfTypeConverter
                // cast it back to RsfP.
                return rsfP;
            }
        }

    }

}

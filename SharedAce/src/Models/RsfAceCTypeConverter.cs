using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedAce.Domaine;
using SharedAce.Utils;

namespace SharedAce.Models
{
    /// <summary>
    /// Converts one fixed-width billing line of kind C into an RsfAceC. Offsets come from
    /// PositionRsfAceC for the given line length, so the same field can sit at different positions
    /// in the older and newer layouts.
    /// </summary>
    public class RsfAceCTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are accepted; other source types defer to the base TypeConverter.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
#pragma warning disable format
            // A value that is not a string is handed to the base converter, which throws for types
            // it cannot convert.
            if (!(value is string ls)) return base.ConvertFrom(context, culture, value);

            // Code fields are kept as cut, spaces included. Numeric amounts are trimmed and then
            // left-padded with zeros back to their full width, so a blank amount becomes all zeros
            // and "  12" becomes "0012". A value wider than its field after trimming is not
            // shortened, but Substring already caps it at that width. Text between digits stays.
            // The invoice number is empty only at length 152, the shorter layout; every other
            // length must reach NumFacture plus 9 or Substring throws.
            RsfAceC lc = new RsfAceC()
            {
                   TypeEnrgt       = ls.Substring(PositionRsfAceC.TypeEnreg(ls.Length), 1)                                      // Type d'enregistrement
                  ,FinessPmsi      = ls.Substring(PositionRsfAceC.FinessPmsi(ls.Length), 9)                                     // Finess PMSI
                  ,FinessGeo       = ls.Substring(PositionRsfAceC.FinessGeo(ls.Length), 9)                                      // Finess géo
                  ,NumImmatAss     = ls.Substring(PositionRsfAceC.NumImmat(ls.Length), 13)                                      // Numéro d'immatriculation du bénéficiaire
                  ,CleNumImmat     = ls.Substring(PositionRsfAceC.CleNumImmat(ls.Length), 2)                                    // Clé du numéro d'immatriculation du bénéficiaire
                  ,RgBenef         = ls.Substring(PositionRsfAceC.RangBenef(ls.Length), 3)                                      // Rang du bénéficiaire
                  ,NumEnt          = ls.Substring(PositionRsfAceC.NumEntree(ls.Length), 9)                                      // Numéro d'entrée
                  ,NumImmatInd     = ls.Substring(PositionRsfAceC.NumImmatIndivid(ls.Length), 13)                               // Numéro d'immat de l'individu
                  ,CleNumImmatInd  = ls.Substring(PositionRsfAceC.CleNumImmatIndivid(ls.Length), 2)                             // Clé du numéro d'immat de l'individu
                  ,ModeTrait       = ls.Substring(PositionRsfAceC.ModeTrait(ls.Length), 2)                                      // Mode de traitement
                  ,DisciplPrest    = ls.Substring(PositionRsfAceC.DisciplinePresta(ls.Length), 3)                               // Discipline des prestations
                  ,JustifExoTM     = ls.Substring(PositionRsfAceC.JustifExoTM(ls.Length), 1)                                    // Justificatif exo TM
                  ,SpecExec        = ls.Substring(PositionRsfAceC.SpecExe(ls.Length), 2)                                        // Spécialité d'exercice de l'acte ou des frais
                  ,DateSoins       = ls.Substring(PositionRsfAceC.DateSoins(ls.Length), 8)                                      // Date du soin
                  ,CodeActe        = ls.Substring(PositionRsfAceC.CodeActe(ls.Length), 5)                                       // Code acte
                  ,Qte             = ls.Substring(PositionRsfAceC.Quantite(ls.Length), 3).Trim().PadLeft(3, '0')                // Quantité
                  ,Coeff           = ls.Substring(PositionRsfAceC.Coeff(ls.Length), 6).Trim().PadLeft(6, '0')                   // Coefficient
                  ,Denbmnt         = ls.Substring(PositionRsfAceC.Denombrement(ls.Length), 2).Trim().PadLeft(2, '0')            // Dénombrement
                  ,PrixUnit        = ls.Substring(PositionRsfAceC.PrixUnit(ls.Length), 7).Trim().PadLeft(7, '0')                // Prix unitaire
                  ,MntBaseRemb     = ls.Substring(PositionRsfAceC.MontantBaseRemb(ls.Length), 8).Trim().PadLeft(8, '0')         // Montant base de remboursement
                  ,TauxPrest       = ls.Substring(PositionRsfAceC.TauxPresta(ls.Length), 3).Trim().PadLeft(3, '0')              // Taux de prestation
                  ,MntRembAMO      = ls.Substring(PositionRsfAceC.MontantRembAMO(ls.Length), 8).Trim().PadLeft(8, '0')          // Montant AMO
                  ,MntTotDep       = ls.Substring(PositionRsfAceC.MontantTotDep(ls.Length), 8).Trim().PadLeft(8, '0')           // Montant total dépense
                  ,MntRembAMC      = ls.Substring(PositionRsfAceC.MontantRembAMC(ls.Length), 7).Trim().PadLeft(7, '0')          // Montant AMC
                  ,TypeUnitConsult = ls.Substring(PositionRsfAceC.TypeUniteConsult(ls.Length), 2)                               // Type d'unité de base des consultations ou type de supp
                  ,CoeffMCO        = ls.Substring(PositionRsfAceC.CoeffMCO(ls.Length), 5).Trim().PadLeft(5, '0')                // Coefficient MCO
                  ,NumFacture      = (ls.Length == LongueurRsfAceC.LG_ENREG_2021) ? string.Empty : ls.Substring(PositionRsfAceC.NumFacture(ls.Length), 9) //Numéro de facture
            };

            // The record comes back with every field set; none is left null.
            return lc;
#pragma warning restore format
        }
    }
}

using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedAce.Domaine;
using SharedAce.Utils;

namespace SharedAce.Models
{
    /// <summary>
    /// Converts one fixed-width billing line of kind P into an RsfAceP, with offsets from
    /// PositionRsfAceP for the line length.
    /// </summary>
    public class RsfAcePTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are accepted; other types are left to the base class.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
#pragma warning disable format
            // A non-string value goes to the base converter, which throws when it cannot handle
            // it.
            if (!(value is string ls)) return base.ConvertFrom(context, culture, value);
            
            // CodeLPP is only trimmed, so its length varies and can be empty. The quantity and the
            // amounts are trimmed and zero-padded to full width, so blank amounts read "0000000".
            // A length of 119 is the older layout without an invoice number. This is the same
            // length that marks the older kind H layout, so the kind has to be known before this
            // converter is chosen.
            RsfAceP lp = new RsfAceP()
            {
                TypeEnrgt          = ls.Substring(PositionRsfAceP.TypeEnreg(ls.Length), 1) //Type enregistrement
                  , FinessPmsi     = ls.Substring(PositionRsfAceP.FinessPmsi(ls.Length), 9) //Numéro Finess établissement (PSPMSI)
                  , FinessGeo      = ls.Substring(PositionRsfAceP.FinessGeo(ls.Length), 9) //Numéro Finess établissement (FINEG)
                  , NumImmatAss    = ls.Substring(PositionRsfAceP.NumImmat(ls.Length), 13) //Numéro d'immatriculation de l'assuré social du bénéficiaire des soins
                  , CleNumImmat    = ls.Substring(PositionRsfAceP.CleNumImmat(ls.Length), 2) //Clé du numéro d'immatriculation du bénéficiaire des soins
                  , RgBenef        = ls.Substring(PositionRsfAceP.RangBenef(ls.Length), 3) //Rang du bénéficiaire des soins
                  , NumEnt         = ls.Substring(PositionRsfAceP.NumEntree(ls.Length), 9) //Numéro d'entrée
                  , NumImmatInd    = ls.Substring(PositionRsfAceP.NumImmatIndivid(ls.Length), 13) //Numéro d'immatriculation de l'individu
                  , CleNumImmatInd = ls.Substring(PositionRsfAceP.CleNumImmatIndivid(ls.Length), 2) //Clé du numéro d'immatriculation de l'individu
                  ,DateDebSej      = ls.Substring(PositionRsfAceP.DateDebutSejour(ls.Length), 8) //Date de début de séjour
                  ,CodeLPP         = ls.Substring(PositionRsfAceP.CodeLPP(ls.Length), 13).Trim() //Code LPP
                  ,Qte             = ls.Substring(PositionRsfAceP.Quantite(ls.Length), 2).Trim().PadLeft(2, '0') //Quantité
                  ,TarifLPP        = ls.Substring(PositionRsfAceP.TarifLPP(ls.Length), 7).Trim().PadLeft(7, '0') //Tarif LPP
                  ,MntTotFact      = ls.Substring(PositionRsfAceP.MontantTotFact(ls.Length), 7).Trim().PadLeft(7, '0') //Montant total facturé
                  ,PrixAchatUnit   = ls.Substring(PositionRsfAceP.PrixAchatUnit(ls.Length), 7).Trim().PadLeft(7, '0') //Prix d'achat unitaire
                  ,MntUnitIndem    = ls.Substring(PositionRsfAceP.MontantUnitEcartIndemn(ls.Length), 7).Trim().PadLeft(7, '0') //Montant unitaire de l'écart indemnisable
                  ,MntTotIndem     = ls.Substring(PositionRsfAceP.MontantTotEcartIdemn(ls.Length), 7).Trim().PadLeft(7, '0') //Montant total de l'écart indemnisable
                  ,NumFacture   = (ls.Length == LongueurRsfAceP.LG_ENREG_2021) ? string.Empty : ls.Substring(PositionRsfAceP.NumFacture(ls.Length), 9) //Numéro de facture
            };
            // The returned record never has a null NumFacture.
            return lp;
#pragma warning restore format
        }
    }
}

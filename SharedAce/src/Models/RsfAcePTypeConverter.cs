/*
 * Maps one fixed-width line onto an RsfAceP record. Each field's start comes from PositionRsfAceP
 * for the line's length, and its width comes from LongueurRsfAceP. Identity columns and DateDebSej
 * are copied as they are, and CodeLPP is only trimmed, so its length can shrink. The Qte,
 * TarifLPP, MntTotFact, PrixAchatUnit, MntUnitIndem and MntTotIndem columns are trimmed and
 * zero-padded back to their width. NumFacture is empty for lines of exactly LG_ENREG_2021
 * characters.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedAce.Domaine;
using SharedAce.Utils;

namespace SharedAce.Models
{
    public class RsfAcePTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Declares string as a supported source; other types defer to the base converter.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
#pragma warning disable format
            // Null and non-string values go to the base converter, so only strings reach the
            // parsing below.
            if (!(value is string ls)) return base.ConvertFrom(context, culture, value);
            
            // CodeLPP gets no filling: surrounding spaces are removed, so its length follows its
            // content and a blank code becomes empty. The padded columns keep their width; with a
            // width of 7, a TarifLPP reading '  1500 ' becomes '0001500'. If any start plus width
            // passes the end of ls, Substring throws ArgumentOutOfRangeException and no record is
            // built.
            RsfAceP lp = new RsfAceP()
            {
                TypeEnrgt          = ls.Substring(PositionRsfAceP.TypeEnreg(ls.Length), LongueurRsfAceP.LG_TYPEENRGT) //Type enregistrement
                  , FinessPmsi     = ls.Substring(PositionRsfAceP.FinessPmsi(ls.Length), LongueurRsfAceP.LG_FINESSPMSI) //Numéro Finess établissement (PSPMSI)
                  , FinessGeo      = ls.Substring(PositionRsfAceP.FinessGeo(ls.Length), LongueurRsfAceP.LG_FINESSGEO) //Numéro Finess établissement (FINEG)
                  , NumImmatAss    = ls.Substring(PositionRsfAceP.NumImmat(ls.Length), LongueurRsfAceP.LG_NUMIMMATASS) //Numéro d'immatriculation de l'assuré social du bénéficiaire des soins
                  , CleNumImmat    = ls.Substring(PositionRsfAceP.CleNumImmat(ls.Length), LongueurRsfAceP.LG_CLENUMIMMAT) //Clé du numéro d'immatriculation du bénéficiaire des soins
                  , RgBenef        = ls.Substring(PositionRsfAceP.RangBenef(ls.Length), LongueurRsfAceP.LG_RGBENEF) //Rang du bénéficiaire des soins
                  , NumEnt         = ls.Substring(PositionRsfAceP.NumEntree(ls.Length), LongueurRsfAceP.LG_NUMENT) //Numéro d'entrée
                  , NumImmatInd    = ls.Substring(PositionRsfAceP.NumImmatIndivid(ls.Length), LongueurRsfAceP.LG_NUMIMMATIND) //Numéro d'immatriculation de l'individu
                  , CleNumImmatInd = ls.Substring(PositionRsfAceP.CleNumImmatIndivid(ls.Length), LongueurRsfAceP.LG_CLENUMIMMATIND) //Clé du numéro d'immatriculation de l'individu
                  ,DateDebSej      = ls.Substring(PositionRsfAceP.DateDebutSejour(ls.Length), LongueurRsfAceP.LG_DATEDEBSEJ) //Date de début de séjour
                  ,CodeLPP         = ls.Substring(PositionRsfAceP.CodeLPP(ls.Length), LongueurRsfAceP.LG_CODELPP).Trim() //Code LPP
                  ,Qte             = ls.Substring(PositionRsfAceP.Quantite(ls.Length), LongueurRsfAceP.LG_QTE).Trim().PadLeft(LongueurRsfAceP.LG_QTE, '0') //Quantité
                  ,TarifLPP        = ls.Substring(PositionRsfAceP.TarifLPP(ls.Length), LongueurRsfAceP.LG_TARIFLPP).Trim().PadLeft(LongueurRsfAceP.LG_TARIFLPP, '0') //Tarif LPP
                  ,MntTotFact      = ls.Substring(PositionRsfAceP.MontantTotFact(ls.Length), LongueurRsfAceP.LG_MNTTOTFACT).Trim().PadLeft(LongueurRsfAceP.LG_MNTTOTFACT, '0') //Montant total facturé
                  ,PrixAchatUnit   = ls.Substring(PositionRsfAceP.PrixAchatUnit(ls.Length), LongueurRsfAceP.LG_PRIXACHATUNIT).Trim().PadLeft(LongueurRsfAceP.LG_PRIXACHATUNIT, '0') //Prix d'achat unitaire
                  ,MntUnitIndem    = ls.Substring(PositionRsfAceP.MontantUnitEcartIndemn(ls.Length), LongueurRsfAceP.LG_MNTUNITINDEM).Trim().PadLeft(LongueurRsfAceP.LG_MNTUNITINDEM, '0') //Montant unitaire de l'écart indemnisable
                  ,MntTotIndem     = ls.Substring(PositionRsfAceP.MontantTotEcartIdemn(ls.Length), LongueurRsfAceP.LG_MNTTOTINDEM).Trim().PadLeft(LongueurRsfAceP.LG_MNTTOTINDEM, '0') //Montant total de l'écart indemnisable
                  ,NumFacture   = (ls.Length == LongueurRsfAceP.LG_ENREG_2021) ? string.Empty : ls.Substring(PositionRsfAceP.NumFacture(ls.Length), LongueurRsfAceP.LG_NUMFACT) //Numéro de facture
            };
            // The record is returned whole, with every padded column at its declared width and
            // blank amounts reading as zeros.
            return lp;
#pragma warning restore format
        }
    }
}

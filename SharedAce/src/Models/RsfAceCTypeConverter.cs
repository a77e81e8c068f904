/*
 * Parses one fixed-width line into an RsfAceC record. ConvertFrom slices each field at a start
 * that PositionRsfAceC derives from the line length, using the width from LongueurRsfAceC. It then
 * normalises the numeric columns: Qte, Coeff, Denbmnt, PrixUnit, the amount columns, TauxPrest and
 * CoeffMCO are trimmed and left-padded with '0' back to their width. Identity, code and date
 * columns keep their raw text, and the invoice number is empty for lines of exactly LG_ENREG_2021
 * characters and sliced otherwise.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedAce.Domaine;
using SharedAce.Utils;

namespace SharedAce.Models
{
    /// <summary>
    /// Keeps no state; every result depends only on the string handed to ConvertFrom.
    /// </summary>
    public class RsfAceCTypeConverter : TypeConverter
    {
        /// <summary>
        /// NoInlining keeps this override out of JIT inlining, so it stays a separate frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Advertises string input; for other source types the base converter decides.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
#pragma warning disable format
            // Anything that is not a string, null included, is passed to the base TypeConverter,
            // so the parsing below only ever sees a string.
            if (!(value is string ls)) return base.ConvertFrom(context, culture, value);

            // Trim followed by PadLeft(width, '0') gives every numeric column exactly its declared
            // width. With a width of 4, a raw '  12' becomes '12' and then '0012', and an
            // all-blank column becomes '0000'. Trim can only shorten the text and PadLeft never
            // truncates, so the width holds for any content. TypeUnitConsult is not padded, so its
            // spaces survive. If any start plus width passes the end of ls, Substring throws
            // ArgumentOutOfRangeException and no record is returned. For LG_ENREG_2021-length
            // lines, the NumFacture position is never computed.
            RsfAceC lc = new RsfAceC()
            {
                   TypeEnrgt       = ls.Substring(PositionRsfAceC.TypeEnreg(ls.Length), LongueurRsfAceC.LG_TYPEENRGT)                                      // Type d'enregistrement
                  ,FinessPmsi      = ls.Substring(PositionRsfAceC.FinessPmsi(ls.Length), LongueurRsfAceC.LG_FINESSPMSI)                                     // Finess PMSI
                  ,FinessGeo       = ls.Substring(PositionRsfAceC.FinessGeo(ls.Length), LongueurRsfAceC.LG_FINESSGEO)                                      // Finess géo
                  ,NumImmatAss     = ls.Substring(PositionRsfAceC.NumImmat(ls.Length), LongueurRsfAceC.LG_NUMIMMATASS)                                      // Numéro d'immatriculation du bénéficiaire
                  ,CleNumImmat     = ls.Substring(PositionRsfAceC.CleNumImmat(ls.Length), LongueurRsfAceC.LG_CLENUMIMMAT)                                    // Clé du numéro d'immatriculation du bénéficiaire
                  ,RgBenef         = ls.Substring(PositionRsfAceC.RangBenef(ls.Length), LongueurRsfAceC.LG_RGBENEF)                                      // Rang du bénéficiaire
                  ,NumEnt          = ls.Substring(PositionRsfAceC.NumEntree(ls.Length), LongueurRsfAceC.LG_NUMENT)                                      // Numéro d'entrée
                  ,NumImmatInd     = ls.Substring(PositionRsfAceC.NumImmatIndivid(ls.Length), LongueurRsfAceC.LG_NUMIMMATIND)                               // Numéro d'immat de l'individu
                  ,CleNumImmatInd  = ls.Substring(PositionRsfAceC.CleNumImmatIndivid(ls.Length), LongueurRsfAceC.LG_CLENUMIMMATIND)                             // Clé du numéro d'immat de l'individu
                  ,ModeTrait       = ls.Substring(PositionRsfAceC.ModeTrait(ls.Length), LongueurRsfAceC.LG_MODETRAIT)                                      // Mode de traitement
                  ,DisciplPrest    = ls.Substring(PositionRsfAceC.DisciplinePresta(ls.Length), LongueurRsfAceC.LG_DISCIPLPREST)                               // Discipline des prestations
                  ,JustifExoTM     = ls.Substring(PositionRsfAceC.JustifExoTM(ls.Length), LongueurRsfAceC.LG_JUSTIFEXOTM)                                    // Justificatif exo TM
                  ,SpecExec        = ls.Substring(PositionRsfAceC.SpecExe(ls.Length), LongueurRsfAceC.LG_SPECEXEC)                                        // Spécialité d'exercice de l'acte ou des frais
                  ,DateSoins       = ls.Substring(PositionRsfAceC.DateSoins(ls.Length), LongueurRsfAceC.LG_DATESOINS)                                      // Date du soin
                  ,CodeActe        = ls.Substring(PositionRsfAceC.CodeActe(ls.Length), LongueurRsfAceC.LG_CODEACTE)                                       // Code acte
                  ,Qte             = ls.Substring(PositionRsfAceC.Quantite(ls.Length), LongueurRsfAceC.LG_QTE).Trim().PadLeft(LongueurRsfAceC.LG_QTE, '0')                // Quantité
                  ,Coeff           = ls.Substring(PositionRsfAceC.Coeff(ls.Length), LongueurRsfAceC.LG_COEFF).Trim().PadLeft(LongueurRsfAceC.LG_COEFF, '0')                   // Coefficient
                  ,Denbmnt         = ls.Substring(PositionRsfAceC.Denombrement(ls.Length), LongueurRsfAceC.LG_DENBMNT).Trim().PadLeft(LongueurRsfAceC.LG_DENBMNT, '0')            // Dénombrement
                  ,PrixUnit        = ls.Substring(PositionRsfAceC.PrixUnit(ls.Length), LongueurRsfAceC.LG_PRIXUNIT).Trim().PadLeft(LongueurRsfAceC.LG_PRIXUNIT, '0')                // Prix unitaire
                  ,MntBaseRemb     = ls.Substring(PositionRsfAceC.MontantBaseRemb(ls.Length), LongueurRsfAceC.LG_MNTBASEREMB).Trim().PadLeft(LongueurRsfAceC.LG_MNTBASEREMB, '0')         // Montant base de remboursement
                  ,TauxPrest       = ls.Substring(PositionRsfAceC.TauxPresta(ls.Length), LongueurRsfAceC.LG_TAUXPREST).Trim().PadLeft(LongueurRsfAceC.LG_TAUXPREST, '0')              // Taux de prestation
                  ,MntRembAMO      = ls.Substring(PositionRsfAceC.MontantRembAMO(ls.Length), LongueurRsfAceC.LG_MNTREMBAMO).Trim().PadLeft(LongueurRsfAceC.LG_MNTREMBAMO, '0')          // Montant AMO
                  ,MntTotDep       = ls.Substring(PositionRsfAceC.MontantTotDep(ls.Length), LongueurRsfAceC.LG_MNTTOTDEP).Trim().PadLeft(LongueurRsfAceC.LG_MNTTOTDEP, '0')           // Montant total dépense
                  ,MntRembAMC      = ls.Substring(PositionRsfAceC.MontantRembAMC(ls.Length), LongueurRsfAceC.LG_MNTREMBAMC).Trim().PadLeft(LongueurRsfAceC.LG_MNTREMBAMC, '0')          // Montant AMC
                  ,TypeUnitConsult = ls.Substring(PositionRsfAceC.TypeUniteConsult(ls.Length), LongueurRsfAceC.LG_TYPEUNITCONSULT)                               // Type d'unité de base des consultations ou type de supp
                  ,CoeffMCO        = ls.Substring(PositionRsfAceC.CoeffMCO(ls.Length), LongueurRsfAceC.LG_COEFFMCO).Trim().PadLeft(LongueurRsfAceC.LG_COEFFMCO, '0')                // Coefficient MCO
                  ,NumFacture      = (ls.Length == LongueurRsfAceC.LG_ENREG_2021) ? string.Empty : ls.Substring(PositionRsfAceC.NumFacture(ls.Length), LongueurRsfAceC.LG_NUMFACT) //Numéro de facture
            };

            // Padded columns never keep blanks at their ends, so an empty amount comes back as a
            // run of zeros rather than spaces, while the unpadded columns still carry whatever
            // spaces the line held.
            return lc;
#pragma warning restore format
        }
    }
}

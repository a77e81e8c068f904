/*
 * Reads one fixed-width line into an RsfAceH record using PositionRsfAceH offsets, which vary with
 * the line's length, and LongueurRsfAceH widths. Identity columns, DateDebSej, CodeUCD and
 * Indication are copied verbatim. CoeffFract, PrixAchatUnit, MntUnitEcartIndemn,
 * MntTotEcartIndemn, Qte and MntTotFact are trimmed and zero-padded to their width. NumFacture is
 * sliced only when the line length differs from LG_ENREG_2021.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedAce.Domaine;
using SharedAce.Utils;

namespace SharedAce.Models
{
    public class RsfAceHTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Declares string as the source handled here, on top of whatever the base converter
            // accepts.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
#pragma warning disable format
            // Null and non-string inputs are delegated to the base converter and never reach the
            // slicing.
            if (!(value is string ls)) return base.ConvertFrom(context, culture, value);

            // For the padded columns, a width-10 amount reading '     1250 ' trims to '1250' and
            // pads to '0000001250'. An out-of-range start or width makes Substring throw, so a
            // truncated line produces an exception rather than a partial RsfAceH.
            RsfAceH lh = new RsfAceH()
            {
                TypeEnrgt          = ls.Substring(PositionRsfAceH.TypeEnreg(ls.Length), LongueurRsfAceH.LG_TYPEENRGT)
                ,FinessPmsi        = ls.Substring(PositionRsfAceH.FinessPmsi(ls.Length), LongueurRsfAceH.LG_FINESSPMSI)
                ,FinessGeo         = ls.Substring(PositionRsfAceH.FinessGeo(ls.Length), LongueurRsfAceH.LG_FINESSGEO)
                ,NumImmatAss       = ls.Substring(PositionRsfAceH.NumImmat(ls.Length), LongueurRsfAceH.LG_NUMIMMATASS)
                ,CleNumImmat       = ls.Substring(PositionRsfAceH.CleNumImmat(ls.Length), LongueurRsfAceH.LG_CLENUMIMMAT)
                ,RgBenef           = ls.Substring(PositionRsfAceH.RangBenef(ls.Length), LongueurRsfAceH.LG_RGBENEF)
                ,NumEnt            = ls.Substring(PositionRsfAceH.NumEntree(ls.Length), LongueurRsfAceH.LG_NUMENT)
                ,NumImmatInd       = ls.Substring(PositionRsfAceH.NumImmatIndivid(ls.Length), LongueurRsfAceH.LG_NUMIMMATIND)
                ,CleNumImmatInd    = ls.Substring(PositionRsfAceH.CleNumImmatIndivid(ls.Length), LongueurRsfAceH.LG_CLENUMIMMATIND)
                ,DateDebSej        = ls.Substring(PositionRsfAceH.DateDebutSejour(ls.Length), LongueurRsfAceH.LG_DATEDEBSEJ)
                ,CodeUCD           = ls.Substring(PositionRsfAceH.CodeUCD(ls.Length), LongueurRsfAceH.LG_CODEUCD)
                ,CoeffFract        = ls.Substring(PositionRsfAceH.CoeffFract(ls.Length), LongueurRsfAceH.LG_COEFFFRACT).Trim().PadLeft(LongueurRsfAceH.LG_COEFFFRACT, '0')
                ,PrixAchatUnit     = ls.Substring(PositionRsfAceH.PrixAchatUnit(ls.Length), LongueurRsfAceH.LG_PRIXACHATUNIT).Trim().PadLeft(LongueurRsfAceH.LG_PRIXACHATUNIT, '0')
                ,MntUnitEcartIndemn= ls.Substring(PositionRsfAceH.MontantUnitEcartIndemn(ls.Length), LongueurRsfAceH.LG_MNTUNITECARTINDEMN).Trim().PadLeft(LongueurRsfAceH.LG_MNTUNITECARTINDEMN, '0')
                ,MntTotEcartIndemn = ls.Substring(PositionRsfAceH.MontantTotEcartIdemn(ls.Length), LongueurRsfAceH.LG_MNTTOTECARTINDEMN).Trim().PadLeft(LongueurRsfAceH.LG_MNTTOTECARTINDEMN, '0')
                ,Qte               = ls.Substring(PositionRsfAceH.Quantite(ls.Length), LongueurRsfAceH.LG_QTE).Trim().PadLeft(LongueurRsfAceH.LG_QTE, '0')
                ,MntTotFact        = ls.Substring(PositionRsfAceH.MontantTotFactTTC(ls.Length), LongueurRsfAceH.LG_MNTTOTFACT).Trim().PadLeft(LongueurRsfAceH.LG_MNTTOTFACT, '0')
                ,Indication        = ls.Substring(PositionRsfAceH.Indication(ls.Length), LongueurRsfAceH.LG_INDICATION)
                ,NumFacture        = (ls.Length == LongueurRsfAceH.LG_ENREG_2021) ? string.Empty : ls.Substring(PositionRsfAceH.NumFacture(ls.Length), LongueurRsfAceH.LG_NUMFACT) 
            };
            // For LG_ENREG_2021-length lines NumFacture is string.Empty, whereas a present but
            // blank column comes back as spaces, so the two cases stay distinguishable.
            return lh;
#pragma warning restore format
        }
    }
}

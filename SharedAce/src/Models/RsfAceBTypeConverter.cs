/*
 * Turns one fixed-width text line into an RsfAceB record through the TypeConverter mechanism.
 * CanConvertFrom advertises string as a source, and ConvertFrom cuts every field with Substring.
 * Each field starts where PositionRsfAceB says for the line's own length and spans a width from
 * LongueurRsfAceB, so lines of different lengths can hold the same field at different offsets.
 * Field text is copied exactly as it appears, with no trimming or padding, and NumFacture is left
 * empty when the line has the LG_ENREG_2021 length.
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
    /// Holds no fields, so each conversion depends only on the value passed in.
    /// </summary>
    public class RsfAceBTypeConverter : TypeConverter
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this override, so it always keeps its own stack
        /// frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // True for string; any other source type gets the base TypeConverter's answer, which
            // ConvertFrom also falls back to.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
#pragma warning disable format
            // Null and non-string values go to the base converter, so only a string, bound to ls,
            // reaches the slicing below.
            if (!(value is string ls)) return base.ConvertFrom(context, culture, value);

            // Each Substring throws ArgumentOutOfRangeException when its start plus width passes
            // the end of ls, so a line too short for any field ends in an exception and no partly
            // filled record is returned. For a line of exactly LG_ENREG_2021 characters,
            // NumFacture is string.Empty and PositionRsfAceB.NumFacture is never called.
            RsfAceB lb = new RsfAceB()
            {
                TypeEnrgt      = ls.Substring(PositionRsfAceB.TypeEnreg(ls.Length), LongueurRsfAceB.LG_TYPEENRGT)
                , FinessPmsi   = ls.Substring(PositionRsfAceB.FinessPmsi(ls.Length), LongueurRsfAceB.LG_FINESSPMSI)
                , FinessGeo    = ls.Substring(PositionRsfAceB.FinessGeo(ls.Length), LongueurRsfAceB.LG_FINESSGEO)
                , NumImmatAss  = ls.Substring(PositionRsfAceB.NumImmat(ls.Length), LongueurRsfAceB.LG_NUMIMMATASS)
                , CleNumImmat  = ls.Substring(PositionRsfAceB.CleNumImmat(ls.Length), LongueurRsfAceB.LG_CLENUMIMMAT)
                , RgBenef      = ls.Substring(PositionRsfAceB.RangBenef(ls.Length), LongueurRsfAceB.LG_RGBENEF)
                , NumEnt       = ls.Substring(PositionRsfAceB.NumEntree(ls.Length), LongueurRsfAceB.LG_NUMENT)
                ,NumImmatInd   = ls.Substring(PositionRsfAceB.NumImmatIndivid(ls.Length), LongueurRsfAceB.LG_NUMIMMATIND)
                ,CleNumImmatInd    = ls.Substring(PositionRsfAceB.CleNumImmatIndivid(ls.Length), LongueurRsfAceB.LG_CLENUMIMMATIND)
                ,ModeTrait         = ls.Substring(PositionRsfAceB.ModeTrait(ls.Length), LongueurRsfAceB.LG_MODETRAIT)
                ,DisciplPrest      = ls.Substring(PositionRsfAceB.DisciplinePresta(ls.Length), LongueurRsfAceB.LG_DISCIPLPREST)
                ,JustifExoTM       = ls.Substring(PositionRsfAceB.JustifExoTM(ls.Length), LongueurRsfAceB.LG_JUSTIFEXOTM)
                ,SpecExec          = ls.Substring(PositionRsfAceB.SpecExe(ls.Length), LongueurRsfAceB.LG_SPECEXEC)
                ,DateSoins         = ls.Substring(PositionRsfAceB.DateSoins(ls.Length), LongueurRsfAceB.LG_DATESOINS)
                ,CodeActe          = ls.Substring(PositionRsfAceB.CodeActe(ls.Length), LongueurRsfAceB.LG_CODEACTE)
                ,Qte               = ls.Substring(PositionRsfAceB.Quantite(ls.Length), LongueurRsfAceB.LG_QTE)
                ,Coeff             = ls.Substring(PositionRsfAceB.Coeff(ls.Length), LongueurRsfAceB.LG_COEFF)
                ,TypePresta        = ls.Substring(PositionRsfAceB.TypePresta(ls.Length), LongueurRsfAceB.LG_TYPEPRESTA)
                ,CoeffMCO          = ls.Substring(PositionRsfAceB.CoeffMCO(ls.Length), LongueurRsfAceB.LG_COEFFMCO)
                ,Denbmnt           = ls.Substring(PositionRsfAceB.Denombrement(ls.Length), LongueurRsfAceB.LG_DENBMNT)
                ,PrixUnit          = ls.Substring(PositionRsfAceB.PrixUnit(ls.Length), LongueurRsfAceB.LG_PRIXUNIT)
                ,MntBaseRemb       = ls.Substring(PositionRsfAceB.MontantBaseRemb(ls.Length), LongueurRsfAceB.LG_MNTBASEREMB)
                ,TauxPrest         = ls.Substring(PositionRsfAceB.TauxPresta(ls.Length), LongueurRsfAceB.LG_TAUXPREST)
                ,MntRembAMO        = ls.Substring(PositionRsfAceB.MontantRembAMO(ls.Length), LongueurRsfAceB.LG_MNTREMBAMO)
                ,MntTotDep         = ls.Substring(PositionRsfAceB.MontantTotDep(ls.Length), LongueurRsfAceB.LG_MNTTOTDEP)
                ,MntRembAMC        = ls.Substring(PositionRsfAceB.MontantRembAMC(ls.Length), LongueurRsfAceB.LG_MNTREMBAMC)
                ,NumFacture        = (ls.Length == LongueurRsfAceB.LG_ENREG_2021) ? string.Empty : ls.Substring(PositionRsfAceB.NumFacture(ls.Length), LongueurRsfAceB.LG_NUMFACT)
            };  

            // The returned record keeps each field's raw text, spaces included; unlike the C, H,
            // L, M and P converters, this one trims and pads nothing.
            return lb;
#pragma warning restore format
        }
    }
}

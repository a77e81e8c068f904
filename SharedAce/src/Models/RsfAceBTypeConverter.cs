using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedAce.Domaine;
using SharedAce.Utils;

namespace SharedAce.Models
{
    /// <summary>
    /// Converts one fixed-width billing line of kind B into an RsfAceB. Every field is cut by an
    /// offset that PositionRsfAceB derives from the line length, so a line of a length it does not
    /// handle gives wrong offsets or an exception.
    /// </summary>
    public class RsfAceBTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only strings are parsed here; any other source type is left to the base
            // TypeConverter.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
#pragma warning disable format
            // A non-string value goes to the base converter, which throws NotSupportedException
            // for types it cannot handle.
            if (!(value is string ls)) return base.ConvertFrom(context, culture, value);

            // Every field keeps its raw width, padding included, and nothing here trims or
            // zero-pads, unlike the other record kinds. A line shorter than an offset plus width
            // makes Substring throw ArgumentOutOfRangeException.
            RsfAceB lb = new RsfAceB()
            {
                TypeEnrgt      = ls.Substring(PositionRsfAceB.TypeEnreg(ls.Length), 1)
                , FinessPmsi   = ls.Substring(PositionRsfAceB.FinessPmsi(ls.Length), 9)
                , FinessGeo    = ls.Substring(PositionRsfAceB.FinessGeo(ls.Length), 9)
                , NumImmatAss  = ls.Substring(PositionRsfAceB.NumImmat(ls.Length), 13)
                , CleNumImmat  = ls.Substring(PositionRsfAceB.CleNumImmat(ls.Length), 2)
                , RgBenef      = ls.Substring(PositionRsfAceB.RangBenef(ls.Length), 3)
                , NumEnt       = ls.Substring(PositionRsfAceB.NumEntree(ls.Length), 9)
                ,NumImmatInd   = ls.Substring(PositionRsfAceB.NumImmatIndivid(ls.Length), 13)
                ,CleNumImmatInd    = ls.Substring(PositionRsfAceB.CleNumImmatIndivid(ls.Length), 2)
                ,ModeTrait         = ls.Substring(PositionRsfAceB.ModeTrait(ls.Length), 2)
                ,DisciplPrest      = ls.Substring(PositionRsfAceB.DisciplinePresta(ls.Length), 3)
                ,JustifExoTM       = ls.Substring(PositionRsfAceB.JustifExoTM(ls.Length), 1)
                ,SpecExec          = ls.Substring(PositionRsfAceB.SpecExe(ls.Length), 2)
                ,DateSoins         = ls.Substring(PositionRsfAceB.DateSoins(ls.Length), 8)
                ,CodeActe          = ls.Substring(PositionRsfAceB.CodeActe(ls.Length), 5)
                ,Qte               = ls.Substring(PositionRsfAceB.Quantite(ls.Length), 3)
                ,Coeff             = ls.Substring(PositionRsfAceB.Coeff(ls.Length), 6)
                ,TypePresta        = ls.Substring(PositionRsfAceB.TypePresta(ls.Length), 1)
                ,CoeffMCO          = ls.Substring(PositionRsfAceB.CoeffMCO(ls.Length), 5)
                ,Denbmnt           = ls.Substring(PositionRsfAceB.Denombrement(ls.Length), 2)
                ,PrixUnit          = ls.Substring(PositionRsfAceB.PrixUnit(ls.Length), 7)
                ,MntBaseRemb       = ls.Substring(PositionRsfAceB.MontantBaseRemb(ls.Length), 8)
                ,TauxPrest         = ls.Substring(PositionRsfAceB.TauxPresta(ls.Length), 3)
                ,MntRembAMO        = ls.Substring(PositionRsfAceB.MontantRembAMO(ls.Length), 8)
                ,MntTotDep         = ls.Substring(PositionRsfAceB.MontantTotDep(ls.Length), 8)
                ,MntRembAMC        = ls.Substring(PositionRsfAceB.MontantRembAMC(ls.Length), 7)
                ,NumFacture        = (ls.Length == LongueurRsfAceB.LG_ENREG_2021) ? string.Empty : ls.Substring(PositionRsfAceB.NumFacture(ls.Length), 9)
            };  

            // A length of 155 marks the older format with no invoice number, so NumFacture is
            // empty there; any other length reads 9 characters.
            return lb;
#pragma warning restore format
        }
    }
}

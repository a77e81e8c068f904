using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedAce.Domaine;
using SharedAce.Utils;

namespace SharedAce.Models
{
    /// <summary>
    /// Converts one fixed-width billing line of kind H into an RsfAceH, with offsets taken from
    /// PositionRsfAceH for the line length.
    /// </summary>
    public class RsfAceHTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string input is parsed here; the base class decides for anything else.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
#pragma warning disable format
            // Non-string values fall through to the base converter, which throws when it cannot
            // convert them.
            if (!(value is string ls)) return base.ConvertFrom(context, culture, value);

            // The amount, quantity and coefficient fields are trimmed and zero-padded to their
            // width, so an all-blank field such as Qte becomes "000". Codes, dates and Indication
            // keep their raw characters. A length of 119 is the older layout, which has no invoice
            // number.
            RsfAceH lh = new RsfAceH()
            {
                TypeEnrgt          = ls.Substring(PositionRsfAceH.TypeEnreg(ls.Length), 1)
                ,FinessPmsi        = ls.Substring(PositionRsfAceH.FinessPmsi(ls.Length), 9)
                ,FinessGeo         = ls.Substring(PositionRsfAceH.FinessGeo(ls.Length), 9)
                ,NumImmatAss       = ls.Substring(PositionRsfAceH.NumImmat(ls.Length), 13)
                ,CleNumImmat       = ls.Substring(PositionRsfAceH.CleNumImmat(ls.Length), 2)
                ,RgBenef           = ls.Substring(PositionRsfAceH.RangBenef(ls.Length), 3)
                ,NumEnt            = ls.Substring(PositionRsfAceH.NumEntree(ls.Length), 9)
                ,NumImmatInd       = ls.Substring(PositionRsfAceH.NumImmatIndivid(ls.Length), 13)
                ,CleNumImmatInd    = ls.Substring(PositionRsfAceH.CleNumImmatIndivid(ls.Length), 2)
                ,DateDebSej        = ls.Substring(PositionRsfAceH.DateDebutSejour(ls.Length), 8)
                ,CodeUCD           = ls.Substring(PositionRsfAceH.CodeUCD(ls.Length), 7)
                ,CoeffFract        = ls.Substring(PositionRsfAceH.CoeffFract(ls.Length), 5).Trim().PadLeft(5, '0')
                ,PrixAchatUnit     = ls.Substring(PositionRsfAceH.PrixAchatUnit(ls.Length), 7).Trim().PadLeft(7, '0')
                ,MntUnitEcartIndemn= ls.Substring(PositionRsfAceH.MontantUnitEcartIndemn(ls.Length), 7).Trim().PadLeft(7, '0')
                ,MntTotEcartIndemn = ls.Substring(PositionRsfAceH.MontantTotEcartIdemn(ls.Length), 7).Trim().PadLeft(7, '0')
                ,Qte               = ls.Substring(PositionRsfAceH.Quantite(ls.Length), 3).Trim().PadLeft(3, '0')
                ,MntTotFact        = ls.Substring(PositionRsfAceH.MontantTotFactTTC(ls.Length), 7).Trim().PadLeft(7, '0')
                ,Indication        = ls.Substring(PositionRsfAceH.Indication(ls.Length), 7)
                ,NumFacture        = (ls.Length == LongueurRsfAceH.LG_ENREG_2021) ? string.Empty : ls.Substring(PositionRsfAceH.NumFacture(ls.Length), 9) 
            };
            // The returned record always has a non-null NumFacture, empty for the older layout.
            return lh;
#pragma warning restore format
        }
    }
}

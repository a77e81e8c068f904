/*
 * Converts one fixed-width line into an RsfAceL record with five act slots, each made of a
 * DateActeN, QteN and CodeActeN column. Offsets come from PositionRsfAceL for the line's length,
 * and widths come from LongueurRsfAceL. Unlike the sibling converters, it builds the record with
 * plain assignments after construction. Quantities and DateActe2 to DateActe5 are trimmed and
 * zero-padded, DateActe1 stays raw, and each act code loses its leading zeros and spaces, so its
 * length varies.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedAce.Domaine;
using SharedAce.Utils;

namespace SharedAce.Models
{
    public class RsfAceLTypeConverter : TypeConverter
    {
        /// <summary>
        /// NoInlining keeps this override from being inlined by the JIT.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // String is the source this converter handles; other types are left to the base class.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
#pragma warning disable format
            // Null and non-string values go to the base converter; only a string is sliced below.
            if (!(value is string ls)) return base.ConvertFrom(context, culture, value);

            // The braces that follow form an ordinary block, and the trailing semicolon is an
            // empty statement. Properties are set one by one on the already built object, so if
            // Substring throws part way through, ll is never returned.
            var ll = new RsfAceL();
            {
                ll.TypeEnrgt      = ls.Substring(PositionRsfAceL.TypeEnreg(ls.Length), LongueurRsfAceL.LG_TYPEENRGT);
                ll.FinessPmsi     = ls.Substring(PositionRsfAceL.FinessPmsi(ls.Length), LongueurRsfAceL.LG_FINESSPMSI);
                ll.FinessGeo      = ls.Substring(PositionRsfAceL.FinessGeo(ls.Length), LongueurRsfAceL.LG_FINESSGEO);
                ll.NumImmatAss    = ls.Substring(PositionRsfAceL.NumImmat(ls.Length), LongueurRsfAceL.LG_NUMIMMATASS);
                ll.CleNumImmat    = ls.Substring(PositionRsfAceL.CleNumImmat(ls.Length), LongueurRsfAceL.LG_CLENUMIMMAT);
                ll.RgBenef        = ls.Substring(PositionRsfAceL.RangBenef(ls.Length), LongueurRsfAceL.LG_RGBENEF);
                ll.NumEnt         = ls.Substring(PositionRsfAceL.NumEntree(ls.Length), LongueurRsfAceL.LG_NUMENT);
                ll.NumImmatInd    = ls.Substring(PositionRsfAceL.NumImmatIndivid(ls.Length), LongueurRsfAceL.LG_NUMIMMATIND);
                ll.CleNumImmatInd = ls.Substring(PositionRsfAceL.CleNumImmatIndivid(ls.Length), LongueurRsfAceL.LG_CLENUMIMMATIND);
                ll.ModeTrait      = ls.Substring(PositionRsfAceL.ModeTrait(ls.Length), LongueurRsfAceL.LG_MODETRAIT);
                ll.DisciplPrest   = ls.Substring(PositionRsfAceL.DisciplinePresta(ls.Length), LongueurRsfAceL.LG_DISCIPLPREST);
                // DateActe1 keeps its raw text, spaces included, while DateActe2 to DateActe5 are
                // zero-padded, so a blank first date stays blank but a blank later date becomes
                // all '0'.
                ll.DateActe1      = ls.Substring(PositionRsfAceL.DateActe1(ls.Length), LongueurRsfAceL.LG_DATEACTE1);
                ll.Qte1           = ls.Substring(PositionRsfAceL.QuantiteActe1(ls.Length), LongueurRsfAceL.LG_QTE1).Trim().PadLeft(LongueurRsfAceL.LG_QTE1, '0');
                // TrimStart strips every leading '0' and ' ' before the final Trim, so '000ABC12
                // ' becomes 'ABC12', and a column of only zeros and spaces becomes an empty
                // string; the same rule applies to CodeActe2 to CodeActe5.
                ll.CodeActe1      = ls.Substring(PositionRsfAceL.CodeActe1(ls.Length), LongueurRsfAceL.LG_CODEACTE1).TrimStart(new char[] { '0', ' ' }).Trim();
                ll.DateActe2      = ls.Substring(PositionRsfAceL.DateActe2(ls.Length), LongueurRsfAceL.LG_DATEACTE2).Trim().PadLeft(LongueurRsfAceL.LG_DATEACTE2, '0');
                ll.Qte2           = ls.Substring(PositionRsfAceL.QuantiteActe2(ls.Length), LongueurRsfAceL.LG_QTE2).Trim().PadLeft(LongueurRsfAceL.LG_QTE2, '0');
                ll.CodeActe2      = ls.Substring(PositionRsfAceL.CodeActe2(ls.Length), LongueurRsfAceL.LG_CODEACTE2).TrimStart(new char[] { '0', ' ' }).Trim();
                ll.DateActe3      = ls.Substring(PositionRsfAceL.DateActe3(ls.Length), LongueurRsfAceL.LG_DATEACTE3).Trim().PadLeft(LongueurRsfAceL.LG_DATEACTE3, '0');
                ll.Qte3           = ls.Substring(PositionRsfAceL.QuantiteActe3(ls.Length), LongueurRsfAceL.LG_QTE3).Trim().PadLeft(LongueurRsfAceL.LG_QTE3, '0');
                ll.CodeActe3      = ls.Substring(PositionRsfAceL.CodeActe3(ls.Length), LongueurRsfAceL.LG_CODEACTE3).TrimStart(new char[] { '0', ' ' }).Trim();
                ll.DateActe4      = ls.Substring(PositionRsfAceL.DateActe4(ls.Length), LongueurRsfAceL.LG_DATEACTE4).Trim().PadLeft(LongueurRsfAceL.LG_DATEACTE4, '0');
                ll.Qte4           = ls.Substring(PositionRsfAceL.QuantiteActe4(ls.Length), LongueurRsfAceL.LG_QTE4).Trim().PadLeft(LongueurRsfAceL.LG_QTE4, '0');
                ll.CodeActe4      = ls.Substring(PositionRsfAceL.CodeActe4(ls.Length), LongueurRsfAceL.LG_CODEACTE4).TrimStart(new char[] { '0', ' ' }).Trim();
                ll.DateActe5      = ls.Substring(PositionRsfAceL.DateActe5(ls.Length), LongueurRsfAceL.LG_DATEACTE5).Trim().PadLeft(LongueurRsfAceL.LG_DATEACTE5, '0');
                ll.Qte5           = ls.Substring(PositionRsfAceL.QuantiteActe5(ls.Length), LongueurRsfAceL.LG_QTE5).Trim().PadLeft(LongueurRsfAceL.LG_QTE5, '0');
                ll.CodeActe5      = ls.Substring(PositionRsfAceL.CodeActe5(ls.Length), LongueurRsfAceL.LG_CODEACTE5).TrimStart(new char[] { '0', ' ' }).Trim();
                // For a line of exactly LG_ENREG_2021 characters, NumFacture is empty and
                // PositionRsfAceL.NumFacture is never called; any other length must reach past the
                // invoice column or Substring throws.
                ll.NumFacture = (ls.Length == LongueurRsfAceL.LG_ENREG_2021) ? string.Empty : ls.Substring(PositionRsfAceL.NumFacture(ls.Length), LongueurRsfAceL.LG_NUMFACT);
            };

            // Slots with blank columns are still returned: zero-filled quantities and dates, and
            // empty codes.
            return ll;

#pragma warning restore format
        }
    }
}

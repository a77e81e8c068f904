/*
 * Turns a fixed-width string into a TransMcoDgf by cutting four substrings, using offsets from
 * PositionTransMcoDgf and lengths from Longueur. Input that is not a string is handed to the base
 * TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using SharedTransMcoDgf.Domaine;
using SharedTransMcoDgf.Utils;

namespace SharedTransMcoDgf.Models;

public class TransMcoDgfTypeConverter: TypeConverter
{
   [MethodImpl(MethodImplOptions.NoInlining)] public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
    {
       if (sourceType == typeof(string)) return true;
       return base.CanConvertFrom(context, sourceType);
    }

    [MethodImpl(MethodImplOptions.NoInlining)] public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
    {
        // The pattern match both checks the type and binds the string, so null or any other type
        // goes to the base implementation.
        if (!(value is string me)) return base.ConvertFrom(context, culture, value);
        return new TransMcoDgf
            {
                DateTransAller = me.Substring(PositionTransMcoDgf.DateTransportAller(), Longueur.LG_DATE_TRANS_ALLER),
                CodeForfait = me.Substring(PositionTransMcoDgf.CodeForfait(), Longueur.LG_CODE_FORFAIT),
                ClassDist = me.Substring(PositionTransMcoDgf.ClasseDist(), Longueur.LG_CLAS_DIST),
                FinessGeo = me.Substring(PositionTransMcoDgf.FinessGeo(), 9),
            };
    }
}

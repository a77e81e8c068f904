/*
 * Turns a list of encoded strings into a list of IRsfAce objects. The first character of each
 * string picks a per-kind converter, which parses the whole string into the matching type. Entries
 * are handled in order, so the result keeps the input order, apart from entries that get skipped.
 * Any value that is not a List<string> is passed to the base TypeConverter.
 */
using System.Collections.Generic;
using SharedAce.Domaine;

namespace SharedAce.Models
{
    public class RsfAceTypeConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            // Accepts string as a source type, but ConvertFrom parses only List<string> values; a
            // single string goes to the base converter.
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            List<IRsfAce> aces = new System.Collections.Generic.List<IRsfAce>();
            if (value is List<string> list)
            {
                foreach (var ace in list)
                {
                    // The first character is the kind id. An empty entry makes Substring throw,
                    // and a null entry throws even before that.
                    string id = ace.Substring(0, 1);
                    // An id that matches no case adds nothing, so that entry is dropped from the
                    // result.
                    switch (id)
                    {
                        case RsfConstant.AceIdA:
                            var convA = new RsfAceATypeConverter();
                            // The as cast adds null if the converter returns another type. A new
                            // converter is built for each entry.
                            aces.Add(convA.ConvertFrom(ace) as RsfAceA);
                            break;
                        case RsfConstant.AceIdB:
                            var convB = new RsfAceBTypeConverter();
                            aces.Add(convB.ConvertFrom(ace) as RsfAceB);
                            break;
                        case RsfConstant.AceIdC:
                            var convC = new RsfAceCTypeConverter();
                            aces.Add(convC.ConvertFrom(ace) as RsfAceC);
                            break;
                        case RsfConstant.AceIdH:
                            var convH = new RsfAceHTypeConverter();
                            aces.Add(convH.ConvertFrom(ace) as RsfAceH);
                            break;
                        case RsfConstant.AceIdL:
                            var convL = new RsfAceLTypeConverter();
                            aces.Add(convL.ConvertFrom(ace) as RsfAceL);
                            break;
                        case RsfConstant.AceIdM:
                            var convM = new RsfAceMTypeConverter();
                            aces.Add(convM.ConvertFrom(ace) as RsfAceM);
                            break;
                        case RsfConstant.AceIdP:
                            var convP = new RsfAcePTypeConverter();
                            aces.Add(convP.ConvertFrom(ace) as RsfAceP);
                            break;
                    }

                }
                // An empty input list gives an empty result, not null.
                return aces;
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}

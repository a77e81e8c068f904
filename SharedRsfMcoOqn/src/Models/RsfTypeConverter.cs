/*
 * Turns a list of raw lines into a list of IRsf records by sending each line to the converter for
 * its record kind. The first character of a line chooses one of the A, B, C, H, I, L, M or P
 * converters. A fresh converter parses the line and its result is appended, so the output keeps
 * the input order. Any value that is not a List<String> is passed to the base TypeConverter.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Globalization;
using System.Collections.Generic;
using SharedRsfMcoOqn.Domaine;

namespace SharedRsfMcoOqn.Models
{
    public class RsfTypeConverter : TypeConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(String) || base.CanConvertFrom(context, sourceType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            // The list is created before the type test, so an empty input list produces an empty
            // result rather than null.
            List<IRsf> rsfl = new List<IRsf>();

            // Only a List<String> itself matches this pattern. Arrays, other string collections
            // and null all take the base path.
            if (value is List<String> values)
            {
                foreach (string l in values)
                {
                    // A zero-length line makes Substring(0, 1) throw ArgumentOutOfRangeException,
                    // and a null entry throws NullReferenceException. Either one ends the whole
                    // conversion.
                    var typeLine = l.Substring(0, 1);
                    // Matching is exact and case-sensitive. A line that starts with any other
                    // character, including a lowercase letter, matches no case and is skipped
                    // without being added or reported.
                    switch (typeLine)
                    {
                        case "A":
                            RsfATypeConverter rsfATypeConverter = new RsfATypeConverter();
                            // The one-argument ConvertFrom supplies no context and the current
                            // culture. If the returned object is not an RsfA, the as cast turns it
                            // into null, and null is what gets added.
                            rsfl.Add(rsfATypeConverter.ConvertFrom(l) as RsfA);
                            break;
                        case "B":
                            RsfBTypeConverter rsfBTypeConverter = new RsfBTypeConverter();
                            rsfl.Add(rsfBTypeConverter.ConvertFrom(l) as RsfB);
                            break;
                        case "C":
                            RsfCTypeConverter rsfCTypeConverter = new RsfCTypeConverter();
                            rsfl.Add(rsfCTypeConverter.ConvertFrom(l) as RsfC);
                            break;
                        case "H":
                            RsfHTypeConverter rsfHTypeConverter = new RsfHTypeConverter();
                            rsfl.Add(rsfHTypeConverter.ConvertFrom(l) as RsfH);
                            break;
                        case "I":
                            RsfITypeConverter rsfITypeConverter = new RsfITypeConverter();
                            rsfl.Add(rsfITypeConverter.ConvertFrom(l) as RsfI);
                            break;
                        case "L":
                            RsfLTypeConverter rsfLTypeConverter = new RsfLTypeConverter();
                            rsfl.Add(rsfLTypeConverter.ConvertFrom(l) as RsfL);
                            break;
                        case "M":
                            RsfMTypeConverter rsfMTypeConverter = new RsfMTypeConverter();
                            // The whole line, including its type letter, is passed on, because
                            // RsfMTypeConverter computes its offsets from the full line length.
                            rsfl.Add(rsfMTypeConverter.ConvertFrom(l) as RsfM);
                            break;
                        case "P":
                            RsfPTypeConverter rsfPTypeConverter = new RsfPTypeConverter();
                            // RsfPTypeConverter also receives the complete line, since its offsets
                            // depend on line.Length in the same way.
                            rsfl.Add(rsfPTypeConverter.ConvertFrom(l) as RsfP);
                            break;
                    }
                }
                // The List<IRsf> is returned as Object, and callers must cast it back to use it.
                return rsfl;
            }
            else
            {
                return base.ConvertFrom(context, culture, value);
            }
        }
    }
}

/*
 * Maps a code to a category label by testing how it starts against prefixes fetched from
 * StringTable.StringLookup. The tests run in a fixed order, and the first test that matches
 * decides the result. A code that matches none gets a label built from its first two characters
 * plus one more looked-up string.
 */
namespace MsRsfMcoOqn.Controls
{
    public partial class Controles
    {
        /// <summary>
        /// A null code throws at the first StartsWith call. Every StartsWith here uses the overload
        /// without a comparison argument, so matching follows the current culture.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string ResolveCodePrefix(string code)
        {
            // The tests return on the first hit, top to bottom. If one prefix begins with another,
            // moving a test can change which label a code gets.
            if (code.StartsWith(StringTable.StringLookup.Lookup(6372)) || code.StartsWith(StringTable.StringLookup.Lookup(6382)))
            {
                return StringTable.StringLookup.Lookup(6392);
            }
            if (code.StartsWith(StringTable.StringLookup.Lookup(6406)) || code.StartsWith(StringTable.StringLookup.Lookup(6416)))
            {
                return StringTable.StringLookup.Lookup(6426);
            }
            if (code.StartsWith(StringTable.StringLookup.Lookup(6440)))
            {
                return StringTable.StringLookup.Lookup(6450);
            }
            if (code.StartsWith(StringTable.StringLookup.Lookup(6464)))
            {
                return StringTable.StringLookup.Lookup(6474);
            }
            if (code.StartsWith(StringTable.StringLookup.Lookup(6488)))
            {
                return StringTable.StringLookup.Lookup(6498);
            }
            if (code.StartsWith(StringTable.StringLookup.Lookup(6512)))
            {
                return StringTable.StringLookup.Lookup(6522);
            }
            if (code.StartsWith(StringTable.StringLookup.Lookup(6536)))
            {
                return StringTable.StringLookup.Lookup(6546);
            }
            if (code.StartsWith(StringTable.StringLookup.Lookup(6560)))
            {
                return StringTable.StringLookup.Lookup(6570);
            }
            if (code.StartsWith(StringTable.StringLookup.Lookup(6584)))
            {
                return StringTable.StringLookup.Lookup(6594);
            }
            if (code.StartsWith(StringTable.StringLookup.Lookup(6608)))
            {
                return StringTable.StringLookup.Lookup(6618);
            }
            if (code.StartsWith(StringTable.StringLookup.Lookup(6632)))
            {
                return StringTable.StringLookup.Lookup(6642);
            }
            // This prefix and the next two all return the same label, lookup entry 6664.
            if (code.StartsWith(StringTable.StringLookup.Lookup(6656)))
            {
                return StringTable.StringLookup.Lookup(6664);
            }
            if (code.StartsWith(StringTable.StringLookup.Lookup(6678)))
            {
                return StringTable.StringLookup.Lookup(6664);
            }
            if (code.StartsWith(StringTable.StringLookup.Lookup(6686)))
            {
                return StringTable.StringLookup.Lookup(6664);
            }
            // The fallback needs at least two characters. A one-character code that matched no
            // prefix makes Substring throw ArgumentOutOfRangeException, and a longer code keeps
            // only its first two characters.
            return code.Substring(0, 2) + StringTable.StringLookup.Lookup(6284);
        }
    }
}

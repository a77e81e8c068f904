// Stand-in for the string table that the shipped build hides its strings behind.
// Nothing is decoded: Lookup returns the number it is given, as text.
namespace StringTable
{
    internal static class StringLookup
    {
        internal static string Lookup(int id) => id.ToString();
    }
}

// Stand-in for the string table that the shipped build hides its strings behind.
// Nothing is decoded: Get returns the number it is given, as text.
namespace EncodedStrings
{
    internal static class StringTable
    {
        internal static string Get(int id) => id.ToString();
    }
}

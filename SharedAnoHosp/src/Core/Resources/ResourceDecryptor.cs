// Stand-in for the table that the shipped build hides its strings behind.
// Nothing is decoded: LoadEmbeddedString returns the number it is given, as text.
namespace Core.Resources
{
    internal static class ResourceDecryptor
    {
        internal static string LoadEmbeddedString(int id) => id.ToString();
    }
}

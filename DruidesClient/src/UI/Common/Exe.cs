// Stand-in for the string table that the shipped build hides EtatePmsiSimpleUI's strings behind.
// Nothing is decoded: it returns the number it is given, as text.
namespace DruidesClient.UI
{
    internal static class Exe
    {
        internal static string Lookup(int id) => id.ToString();
    }
}

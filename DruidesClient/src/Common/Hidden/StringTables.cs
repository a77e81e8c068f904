// Stand-ins for the string tables that the shipped build hides its strings behind.
// Nothing is decoded: each returns the number it is given, as text.
namespace Protection
{
    internal static class StringTable
    {
        internal static string Get(int id) => id.ToString();
    }
}

namespace ClientStrings
{
    internal static class HiddenStringTable
    {
        internal static string Lookup(int id) => id.ToString();
    }
}

namespace DruidesClient.Services
{
    /// <summary>Hidden strings of PPCOSrv.</summary>
    internal static class Chaines
    {
        internal static string Lire(int id) => id.ToString();
    }
}

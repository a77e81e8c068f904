// Stand-ins for the string tables that the shipped build hides its strings behind.
// Nothing is decoded: each returns the number it is given, as text.
namespace Protection
{
    internal static class StringTable
    {
        internal static string Get(int id) => id.ToString();
    }
}

namespace j5wkyNJoEQPLa8Rspw
{
    internal static class HRi1oSK7k1NQfXUmwB
    {
        internal static string jaF3pdf1Vb(int id) => id.ToString();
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

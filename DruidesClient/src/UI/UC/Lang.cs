// Stand-in for the numbered message table the FICHSUP check (ucMcoFichsup.Controle) takes its texts from: the
// table isn't in the tree, so, as for the other hidden-string tables, each message gives its number as text.
using System.Runtime.CompilerServices;

namespace DruidesClient.UI.UC
{
    internal static class Lang
    {
        private static string Numero([CallerMemberName] string nom = null) => nom.Substring("msg_".Length);

        public static string msg_00217100 => Numero();
        public static string msg_00217150 => Numero();
        public static string msg_00217170 => Numero();
        public static string msg_00217190 => Numero();
        public static string msg_00217270 => Numero();
        public static string msg_00217290 => Numero();
        public static string msg_00217310 => Numero();
        public static string msg_10000230 => Numero();
        public static string msg_99995900 => Numero();
        public static string msg_99998252 => Numero();
        public static string msg_99998258 => Numero();
        public static string msg_99998261 => Numero();
        public static string msg_99998262 => Numero();
        public static string msg_99998266 => Numero();
        public static string msg_99998267 => Numero();
        public static string msg_99999050 => Numero();
        public static string msg_99999070 => Numero();
        public static string msg_99999075 => Numero();
    }
}

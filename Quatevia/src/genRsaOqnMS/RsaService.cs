/*
 * Wraps two native libraries that export the same genrsa and freersa entry points, and picks one
 * by year at run time. A caller fills RumsGroupesRaw, RepTables, Ums and StatutEtab, then calls
 * genereRsa with a year string. That method empties the six output buffers and invokes the
 * matching extern through reflection, and the native code writes its results into those buffers.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace genRsaOqnMS
{
    public class RsaService
    {

        /// <summary>
        /// Both genrsa externs take the same twelve parameters, in the order of the argument array
        /// built in genereRsa; changing one signature means changing the other and that array.
        /// </summary>
        [DllImport("genrsa2022MSC", EntryPoint = "genrsa", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int genrsa2022(string[] prumGroupesRaw, int pnbRums, string paramDirtab, string[] lesums, int pnbums, int pstatut, StringBuilder prsaout, StringBuilder plegout, StringBuilder pstaout, StringBuilder pdifout, StringBuilder pficcleout, StringBuilder psejnonautorout);

        [DllImport("genrsa2022MSC", EntryPoint = "freersa", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void freersa2022();

        [DllImport("genrsa2023MSC", EntryPoint = "genrsa", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int genrsa2023(string[] prumGroupesRaw, int pnbRums, string paramDirtab, string[] lesums, int pnbums, int pstatut, StringBuilder prsaout, StringBuilder plegout, StringBuilder pstaout, StringBuilder pdifout, StringBuilder pficcleout, StringBuilder psejnonautorout);

        [DllImport("genrsa2023MSC", EntryPoint = "freersa", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void freersa2023();

        private string[] _rumsGroupesRaw;
        private string _repTables = string.Empty;
        private string[] _lesUms;
        /// <summary>
        /// Capacities are set once here, and ClearOut empties contents without shrinking them. A
        /// StringBuilder marshalled to native code is passed as a writable buffer sized by its
        /// capacity.
        /// </summary>
        private StringBuilder _rsaOut = new StringBuilder(2466321);
        private StringBuilder _legout = new StringBuilder(32768);
        private StringBuilder _staout = new StringBuilder(32768);
        private StringBuilder _difout = new StringBuilder(32768);
        private StringBuilder _ficcleout = new StringBuilder(32768);
        private StringBuilder _sejnonautorout = new StringBuilder(32768);
        private int _statutEtab = 0;

        public string[] RumsGroupesRaw { get => _rumsGroupesRaw; set => _rumsGroupesRaw = value; }
        public string RepTables { get => _repTables; set => _repTables = value; }
        public int StatutEtab { get => _statutEtab; set => _statutEtab = value; }
        public string[] Ums { get => _lesUms; set => _lesUms = value; }
        public StringBuilder RsaOut { get => _rsaOut; set => _rsaOut = value; }
        public StringBuilder Legout { get => _legout; set => _legout = value; }
        public StringBuilder Staout { get => _staout; set => _staout = value; }
        public StringBuilder Difout { get => _difout; set => _difout = value; }
        public StringBuilder Ficcleout { get => _ficcleout; set => _ficcleout = value; }
        public StringBuilder Sejnonautorout { get => _sejnonautorout; set => _sejnonautorout = value; }

        /// <summary>
        /// Runs before each generation so output from an earlier call does not mix with new output.
        /// It clears whatever objects the fields hold, including buffers swapped in through the
        /// setters.
        /// </summary>
        private void ClearOut()
        {
            _rsaOut.Clear();
            _legout.Clear();
            _staout.Clear();
            _difout.Clear();
            _ficcleout.Clear();
            _sejnonautorout.Clear(); ;
        }
        // Appelle la méthode RSA selon l'année
        public int genereRsa(string annee)
        {
            ClearOut();
            // The method name is built as "genrsa" plus annee, so only "2022" and "2023" match.
            // For any other year GetMethod returns null and Invoke throws NullReferenceException.
            // Both arrays must be non-null because their Length values are passed. The native int
            // result is unboxed and returned.
            return (int)typeof(RsaService).GetMethod($"genrsa{annee}").Invoke(null, new object[] { RumsGroupesRaw, RumsGroupesRaw.Length, RepTables, Ums, Ums.Length, StatutEtab, RsaOut, Legout, Staout, Difout, Ficcleout, Sejnonautorout });
        }

    }
}

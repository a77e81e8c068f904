/*
 * Calls a record-generation routine in one of two native libraries, one per year, through
 * P/Invoke. A caller sets the input arrays, the table directory and the status through the
 * properties, then calls genereRsa with a year. genereRsa clears the six output buffers, finds the
 * extern method by building its name from that year, and passes the instance fields to it. The
 * native code writes into those buffers, which the caller reads back through RsaOut, Legout and
 * the other output properties. The buffers belong to the instance and are reused by every call on
 * it.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace genRsaLamdaMS
{
    public class RsaService
    {
        #region dll rsa MCO 2022

        /// <summary>
        /// The string arrays are marshalled as arrays of ANSI C strings, and each [Out]
        /// StringBuilder as a writable buffer sized by its capacity.
        /// </summary>
        [DllImport("genrsa2022MSC", EntryPoint = "genrsa", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int genrsa2022(
                    [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] string[] prumGroupesRaw,
                    int pnbRums,
                    string paramDirtab,
                    [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] string[] lesums,
                    int pnbums,
                    int pstatut,
                    [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder prsaout,
                    [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder plegout,
                    [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder pstaout,
                    [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder pdifout,
                    [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder pficcleout,
                    [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder psejnonautorout
                );

        /// <summary>
        /// freersa takes no arguments and returns nothing.
        /// </summary>
        [DllImport("genrsa2022MSC", EntryPoint = "freersa", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void freersa2022();

        #endregion dll rsa MCO 2022

         #region dll rsa MCO 2023

        /// <summary>
        /// This signature matches the 2022 one, so genereRsa can pass the same argument array
        /// whichever year it picks.
        /// </summary>
        [DllImport("genrsa2023MSC", EntryPoint = "genrsa", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int genrsa2023(
                    [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] string[] prumGroupesRaw,
                    int pnbRums,
                    string paramDirtab,
                    [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] string[] lesums,
                    int pnbums,
                    int pstatut,
                    [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder prsaout,
                    [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder plegout,
                    [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder pstaout,
                    [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder pdifout,
                    [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder pficcleout,
                    [Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder psejnonautorout
                );

        [DllImport("genrsa2023MSC", EntryPoint = "freersa", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void freersa2023();

        #endregion dll rsa MCO 2023

        public const int OK = 0, ERR_AIRRS = 2, ERR_CHARGERSA = 3, ERR_ARGUMENTSMANQUANTS = 11, ERR_SEJUMDUPLIQUEES = 12;

        private string[] rumsGroupesRaw;
        private string repTables = string.Empty;
        private string[] lesums = null;
        private int statutEtab = 0;
        /// <summary>
        /// The capacity sets the size of the native buffer, so the main output gets far more room
        /// than the five 32768-character buffers.
        /// </summary>
        private System.Text.StringBuilder rsaout = new System.Text.StringBuilder(2466321);
        private System.Text.StringBuilder legout = new System.Text.StringBuilder(32768);
        private System.Text.StringBuilder staout = new System.Text.StringBuilder(32768);
        private System.Text.StringBuilder difout = new System.Text.StringBuilder(32768);
        private System.Text.StringBuilder ficcleout = new System.Text.StringBuilder(32768);
        private System.Text.StringBuilder sejnonautorout = new System.Text.StringBuilder(32768);

        public string[] RumsGroupesRaw { get => rumsGroupesRaw; set => rumsGroupesRaw = value; }
        public string RepTables { get => repTables; set => repTables = value; }
        public int StatutEtab { get => statutEtab; set => statutEtab = value; }
        public string[] Ums { get => lesums; set => lesums = value; }
        /// <summary>
        /// Assigning a new builder through these setters changes the buffer size passed to the next
        /// native call.
        /// </summary>
        public StringBuilder RsaOut { get => rsaout; set => rsaout = value; }
        public StringBuilder Legout { get => legout; set => legout = value; }
        public StringBuilder Staout { get => staout; set => staout = value; }
        public StringBuilder Difout { get => difout; set => difout = value; }
        public StringBuilder Ficcleout { get => ficcleout; set => ficcleout = value; }
        public StringBuilder Sejnonautorout { get => sejnonautorout; set => sejnonautorout = value; }

        public RsaService()
        {            
		}

        #region pour les rsas

        /// <summary>
        /// Clear resets the length to zero but keeps the capacity, so each buffer keeps its size
        /// from one call to the next.
        /// </summary>
        private void ClearStringBuilders()
        {
            rsaout.Clear();
            legout.Clear();
            staout.Clear();
            difout.Clear();
            ficcleout.Clear();
            sejnonautorout.Clear();
        }

        /// <summary>
        /// Generation du Rsa
        /// </summary>
        public int genereRsa(string annee)
        {
            ClearStringBuilders();

            // For annee "2023" this resolves genrsa2023 and invokes it as a static method with a
            // null target. An unknown year makes GetMethod return null, which then throws. Both
            // input arrays must be non-null because their Length is read here. Any exception from
            // the called method comes back wrapped in a TargetInvocationException.
            return (int)typeof(RsaService).GetMethod("genrsa" + annee).Invoke(null, new object[]{this.rumsGroupesRaw,rumsGroupesRaw.Length,this.repTables,lesums,this.lesums.Length,
            this.statutEtab,rsaout,legout,staout,difout,ficcleout,sejnonautorout});
            
        }

        #endregion
    }
}

/*
 * Wraps a native RSA-generation routine published in one library per year and exposes it through
 * genereRsa, which selects the yearly entry point by name at run time. Callers fill
 * RumsGroupesRaw, lesUms, RepTables and StatutEtab, then call genereRsa. The native code writes
 * its results into the six StringBuilder buffers, which are created once and cleared before each
 * call, so their contents come only from the latest call.
 */
namespace genrsaMS
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    public class RsaService
    {

        /// <summary>
        /// Each string array is passed with its length as a separate count, and each StringBuilder
        /// is marshalled as a writable ANSI buffer.
        /// </summary>
        [DllImport("genrsa2022MSC", EntryPoint = "genrsa", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int genrsa2022(string[] prumGroupesRaw, int pnbRums, string paramDirtab, string[] lesums, int pnbums, int pstatut, StringBuilder prsaout, StringBuilder plegout, StringBuilder pstaout, StringBuilder pdifout, StringBuilder pficcleout, StringBuilder psejnonautorout);

        [DllImport("genrsa2022MSC", EntryPoint = "freersa", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void freersa2022();

        [DllImport("genrsa2023MSC", EntryPoint = "genrsa", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int genrsa2023(string[] prumGroupesRaw, int pnbRums, string paramDirtab, string[] lesums, int pnbums, int pstatut, StringBuilder prsaout, StringBuilder plegout, StringBuilder pstaout, StringBuilder pdifout, StringBuilder pficcleout, StringBuilder psejnonautorout);

        [DllImport("genrsa2023MSC", EntryPoint = "freersa", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void freersa2023();

        public RsaService()
        {
            // These capacities set the sizes of the buffers handed to the native code, so reducing
            // them reduces what it can write.
            this.RsaOut = new StringBuilder(2466321);
            this.Legout = new StringBuilder(32768);
            this.Staout = new StringBuilder(32768);
            this.Difout = new StringBuilder(32768);
            this.Ficcleout = new StringBuilder(32768);
            this.Sejnonautorout = new StringBuilder(32768);
            this.RepTables = String.Empty;
            // Both arrays start null, and genereRsa reads their Length, so they must be assigned
            // before the first call.
            this.lesUms = null;
            this.RumsGroupesRaw = null;
        }

        public string[] RumsGroupesRaw { get; set; }

        public string RepTables { get; set; }

        public int StatutEtab { get; set; }

        public string[] lesUms { get; set; }

        public StringBuilder RsaOut { get; set; }

        public StringBuilder Legout { get; set; }

        public StringBuilder Staout { get; set; }

        public StringBuilder Difout { get; set; }

        public StringBuilder Ficcleout { get; set; }

        public StringBuilder Sejnonautorout { get; set; }

        private void ClearBuffers()
        {
            this.RsaOut.Clear();
            this.Legout.Clear();
            this.Staout.Clear();
            this.Difout.Clear();
            this.Ficcleout.Clear();
            this.Sejnonautorout.Clear();
        }

        /// <summary>
        /// Returns the native routine's integer result, with its text outputs left in the buffer
        /// properties.
        /// </summary>
        public int genereRsa(string annee)
        {
            this.ClearBuffers();
            var type = typeof(RsaService);
            // The year is appended to "genrsa", so "2023" resolves genrsa2023. A year without a
            // matching method yields null, and the Invoke below then throws.
            var method = type.GetMethod("genrsa" + annee);
            // A null target works because the extern methods are static, and the arguments are
            // passed in the order of the extern signature.
            var result = (int)method.Invoke(null, new object[] {
                    this.RumsGroupesRaw,
                    this.RumsGroupesRaw.Length,
                    this.RepTables,
                    this.lesUms,
                    this.lesUms.Length,
                    this.StatutEtab,
                    this.RsaOut,
                    this.Legout,
                    this.Staout,
                    this.Difout,
                    this.Ficcleout,
                    this.Sejnonautorout});
            return result;
        }

    }
}

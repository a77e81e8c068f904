/*
 * Fixed zero-based character offsets into a record line, passed to Substring; the type converter
 * reads the last three. NbIvgAnt and AnneeDernIvg start 2 and 4 characters before the next offset,
 * which caps those fields' widths.
 */
using System.Runtime.CompilerServices;

namespace SharedIvgMcoDgf.Utils
{
    /// <summary>
    /// Classs pour obtenir la position des caractères pour FichCompIvgMcoDgf 
    /// </summary>
    public static class PositionIvgMcoDgf
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FinessPmsi() { return 0; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TypePresta() { return 9; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumAdmin() { return 11; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateDebutSej() { return 31; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateFinSej() { return 39; }

        /// <summary>
        /// Each offset plus its Longueur length must not run into the next offset, or fields would
        /// share characters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NbIvgAnt() { return 47; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int AnneeDernIvg() { return 49; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NbNaissVivanteAnt() { return 53; }
    }
}

/*
 * Gives zero-based start offsets of fields in a fixed-width line; the type converter reads
 * NumAdmin.
 */
using System.Diagnostics;


namespace SharedMaisnaisMcoDgf.Utils
{
    public static class PositionMaisNaisMcoDgf
    {
        [DebuggerStepThrough]
        public static int FinessPmsi() { return 0; }
        /// <summary>
        /// Offset 9 leaves two characters before NumAdmin at 11.
        /// </summary>
        [DebuggerStepThrough]
        public static int TypePresta() { return 9; }
        [DebuggerStepThrough]
        public static int NumAdmin() { return 11; }
    }
}

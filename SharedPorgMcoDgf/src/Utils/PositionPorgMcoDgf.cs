/*
 * Gives zero-based character offsets of fields in the fixed-width line. The converter reads only
 * DateReal, CodePo and Nombre.
 */
using System.Runtime.CompilerServices;

namespace SharedPorgMcoDgf.Utils
{
    public static class PositionPorgMcoDgf
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FinessPmsi()
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TypePresta()
        {
            return 9;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumAdmin()
        {
            return 11;
        }

        /// <summary>
        /// Used directly as a Substring start index. Changing an offset shifts which characters
        /// every caller reads for that field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateReal()
        {
            return 41;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodePo()
        {
            return 57;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Nombre()
        {
            return 72;
        }
    }
}

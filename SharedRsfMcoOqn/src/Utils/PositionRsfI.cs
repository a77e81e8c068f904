/*
 * Returns, as constants, the starting character offsets of the fields of a short fixed-layout
 * record, and longueur is accepted but plays no part. The leading nine offsets match every other
 * PositionRsf class except PositionRsfA. After them the layout adds two dates and two trailing
 * fields.
 */
using System.Runtime.CompilerServices;

namespace SharedRsfMcoOqn.Utils
{
    public static class PositionRsfI
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TypeEnreg(int longueur)
        {
            return 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FinessPmsi(int longueur)
        {
            return 1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumRss(int longueur)
        {
            return 19;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumImmat(int longueur)
        {
            return 39;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CleNumImmat(int longueur)
        {
            return 52;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RangBenef(int longueur)
        {
            return 54;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumFact(int longueur)
        {
            return 57;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumImmatIndivid(int longueur)
        {
            return 66;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CleNumImmatIndivid(int longueur)
        {
            return 79;
        }
        /// <summary>
        /// DateDebutSej at 81 and DateFinSej at 89 each leave 8 characters before the next start.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateDebutSej(int longueur)
        {
            return 81;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateFinSej(int longueur)
        {
            return 89;
        }
        /// <summary>
        /// NatureInterrup leaves one character (97 to 98), and EtabTrabsfert at 98 is the last
        /// start defined here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NatureInterrup(int longueur)
        {
            return 97;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int EtabTrabsfert(int longueur)
        {
            return 98;
        }
    }
}

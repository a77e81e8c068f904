/*
 * Returns, as constants, the starting character offsets of a fixed-layout record that carries five
 * repeated groups of date, quantity and code, and longueur is not used in the result. The nine
 * shared leading starts come first, then ModeTrait at 81 and DisciplinePresta at 83. Each group k
 * then starts at 86 + 18 × (k − 1), with its QuantiteActe 8 further on and its CodeActe 10 further
 * on. For group 3, 86 + 36 = 122, so DateActe3 is 122, QuantiteActe3 130 and CodeActe3 132.
 */
using System.Runtime.CompilerServices;

namespace SharedRsfMcoOqn.Utils
{
    public static class PositionRsfL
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
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ModeTrait(int longueur)
        {
            return 81;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DisciplinePresta(int longueur)
        {
            return 83;
        }
        /// <summary>
        /// DateActe1 at 86 is where PositionRsfB and PositionRsfC have JustifExoTM, and this layout
        /// has no JustifExoTM method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateActe1(int longueur)
        {
            return 86;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int QuantiteActe1(int longueur)
        {
            return 94;
        }
        /// <summary>
        /// CodeActe1 leaves 8 characters (96 to 104) before DateActe2, which closes the
        /// 18-character group, and CodeActe2 to CodeActe4 do the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeActe1(int longueur)
        {
            return 96;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateActe2(int longueur)
        {
            return 104;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int QuantiteActe2(int longueur)
        {
            return 112;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeActe2(int longueur)
        {
            return 114;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateActe3(int longueur)
        {
            return 122;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int QuantiteActe3(int longueur)
        {
            return 130;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeActe3(int longueur)
        {
            return 132;
        }
        /// <summary>
        /// The offsets are literal returns and are not computed from the stride. Changing a width
        /// in one group therefore means editing every later start in this class by hand.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateActe4(int longueur)
        {
            return 140;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int QuantiteActe4(int longueur)
        {
            return 148;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeActe4(int longueur)
        {
            return 150;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateActe5(int longueur)
        {
            return 158;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int QuantiteActe5(int longueur)
        {
            return 166;
        }
        /// <summary>
        /// CodeActe5 at 168 is the last start defined, so no offset here marks the end of the fifth
        /// group.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeActe5(int longueur)
        {
            return 168;
        }
    }
}

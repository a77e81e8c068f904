/*
 * Returns the starting character offset of each field of a fixed-layout record as a constant,
 * ignoring the longueur argument. It keeps the nine leading starts (0 through 79) shared with
 * PositionRsfB, PositionRsfC, PositionRsfI and PositionRsfL. Its own fields begin with
 * DateDebutSejour at 81, which leaves 8 characters before CodeUCD.
 */
using System.Runtime.CompilerServices;

namespace SharedRsfMcoOqn.Utils
{
    public static class PositionRsfH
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
        public static int DateDebutSejour(int longueur)
        {
            return 81;
        }
        /// <summary>
        /// CodeUCD, Indication, PrixAchatUnit, MontantUnitEcartIndemn and MontantTotEcartIdemn each
        /// sit 7 below the next start (89, 96, 108, 115, 122). CoeffFract between them leaves 5
        /// (103 to 108).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeUCD(int longueur)
        {
            return 89;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Indication(int longueur)
        {
            return 96;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CoeffFract(int longueur)
        {
            return 103;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PrixAchatUnit(int longueur)
        {
            return 108;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantUnitEcartIndemn(int longueur)
        {
            return 115;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantTotEcartIdemn(int longueur)
        {
            return 122;
        }
        /// <summary>
        /// Quantite here starts at 129 and leaves 3 characters, which is not the offset Quantite
        /// has in PositionRsfB or PositionRsfC.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Quantite(int longueur)
        {
            return 129;
        }
        /// <summary>
        /// MontantTotFactTTC at 132 is the last start defined in this class, so nothing here marks
        /// where it ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantTotFactTTC(int longueur)
        {
            return 132;
        }
    }
}

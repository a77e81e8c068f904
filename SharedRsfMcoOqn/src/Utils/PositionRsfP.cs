/*
 * Each method returns a fixed constant whatever longueur is, and NoInlining keeps it a real call.
 * The widths in the trailing comments match the gaps between offsets.
 */
using System.Runtime.CompilerServices;

namespace SharedRsfMcoOqn.Utils
{
    /// <summary>
    /// Offsets de début (0-based) des champs RSF (élément P).
    /// </summary>
    public static class PositionRsfP
    {
        /// <summary>
        /// The fields from TypeEnreg through CleNumImmatIndivid (offsets 0 to 79) have the same
        /// offsets as in PositionRsfM, and the two layouts part at 81.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TypeEnreg(int longueur) => 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FinessPmsi(int longueur) => 1;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumRss(int longueur) => 19;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumImmat(int longueur) => 39;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CleNumImmat(int longueur) => 52;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RangBenef(int longueur) => 54;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumFact(int longueur) => 57;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumImmatIndivid(int longueur) => 66;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CleNumImmatIndivid(int longueur) => 79;

        /// <summary>
        /// Each width comment equals the step to the next offset; for example, CodeLPP at 89 plus
        /// 13 gives Quantite at 102.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateDebutSejour(int longueur) => 81;      // 8 car

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeLPP(int longueur) => 89;              // 13 car

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Quantite(int longueur) => 102;            // 2 car

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TarifLPP(int longueur) => 104;            // 7 car

        /// <summary>
        /// The amount fields from 111 are 7 characters apiece, starting at 111, 118, 125 and 132.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantTotFact(int longueur) => 111;      // 7 car

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PrixAchatUnit(int longueur) => 118;       // 7 car

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantUnitEcartIndemn(int longueur) => 125;  // 7 car

        /// <summary>
        /// MontantTotEcartIdemn starts 7 characters after MontantUnitEcartIndemn and closes the
        /// list of P offsets.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantTotEcartIdemn(int longueur) => 132;
    }
}

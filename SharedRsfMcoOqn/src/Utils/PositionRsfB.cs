/*
 * Gives the starting character offset of each field in a second fixed-layout record, with one
 * static method per field, each returning a constant whatever longueur is passed. The first nine
 * fields, TypeEnreg through CleNumImmatIndivid, start at 0, 1, 19, 39, 52, 54, 57, 66 and 79.
 * These are the same starts as in PositionRsfC, PositionRsfH, PositionRsfI and PositionRsfL, and
 * the fields from ModeTrait at 81 onward belong to this layout. Offsets grow in declaration order,
 * so the difference between adjacent results is the room before the next field.
 */
using System.Runtime.CompilerServices;

namespace SharedRsfMcoOqn.Utils
{
    public static class PositionRsfB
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
        /// <summary>
        /// NumImmat starts at 39 here, 2 earlier than in PositionRsfA, because this class defines
        /// no fields between NumRss and NumImmat.
        /// </summary>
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
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int JustifExoTM(int longueur)
        {
            return 86;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TypePrestaInter(int longueur)
        {
            return 87;
        }
        /// <summary>
        /// DateDebutSej at 89 and DateFinSej at 97 are 8 apart, and CodeActe follows at 105, so
        /// each date start leaves 8 characters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateDebutSej(int longueur)
        {
            return 89;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateFinSej(int longueur)
        {
            return 97;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeActe(int longueur)
        {
            return 105;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Quantite(int longueur)
        {
            return 110;
        }
        /// <summary>
        /// Coeff at 113 leaves 5 characters before CodePecFj's single character at 118. CoeffMCO
        /// then leaves 7 (119 to 126).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Coeff(int longueur)
        {
            return 113;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodePecFj(int longueur)
        {
            return 118;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CoeffMCO(int longueur)
        {
            return 119;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PrixUnit(int longueur)
        {
            return 126;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantBaseRemb(int longueur)
        {
            return 133;
        }
        /// <summary>
        /// TauxPresta leaves 3 characters (141 to 144) between the 8-character gaps of
        /// MontantBaseRemb and MontantRembAMO.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TauxPresta(int longueur)
        {
            return 141;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantRembAMO(int longueur)
        {
            return 144;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantTotDep(int longueur)
        {
            return 152;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantRembAMC(int longueur)
        {
            return 160;
        }
        /// <summary>
        /// NumGhs leaves 4 characters (167 to 171), and MontantRembAMC before it leaves 7 (160 to
        /// 167).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumGhs(int longueur)
        {
            return 167;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantRembNoemieRet(int longueur)
        {
            return 171;
        }
        /// <summary>
        /// NatureOpeNoemieRet at 179 is the last start in this class, and no later offset here
        /// marks where it ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NatureOpeNoemieRet(int longueur)
        {
            return 179;
        }
    }
}

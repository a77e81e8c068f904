/*
 * Gives the starting character offset of each field in another fixed-layout record, where every
 * static method returns a constant and ignores longueur. The first twelve starts, TypeEnreg
 * through JustifExoTM (0 up to 86), match PositionRsfB exactly. From SpecExe at 87 the layout
 * diverges, so same-named methods such as CodeActe, Quantite or PrixUnit return different offsets
 * here than in PositionRsfB. A caller must therefore use the class that matches the record being
 * read.
 */
using System.Runtime.CompilerServices;

namespace SharedRsfMcoOqn.Utils
{
    public static class PositionRsfC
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
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int JustifExoTM(int longueur)
        {
            return 86;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int SpecExe(int longueur)
        {
            return 87;
        }
        /// <summary>
        /// DateActe at 89 is where PositionRsfB has DateDebutSej, and the next start, CodeActe at
        /// 97, leaves 8 characters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateActe(int longueur)
        {
            return 89;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeActe(int longueur)
        {
            return 97;
        }
        /// <summary>
        /// Quantite leaves 2 characters here (102 to 104), against 3 in PositionRsfB, and Coeff
        /// then leaves 6 (104 to 110).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Quantite(int longueur)
        {
            return 102;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Coeff(int longueur)
        {
            return 104;
        }
        /// <summary>
        /// Denombrement leaves 2 characters (110 to 112) before PrixUnit, which in turn leaves 7.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Denombrement(int longueur)
        {
            return 110;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PrixUnit(int longueur)
        {
            return 112;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantBaseRemb(int longueur)
        {
            return 119;
        }
        /// <summary>
        /// TauxRemb leaves 3 characters (126 to 129) between MontantBaseRemb and MontantRembAMO,
        /// each of which leaves 7.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TauxRemb(int longueur)
        {
            return 126;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantRembAMO(int longueur)
        {
            return 129;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantHonor(int longueur)
        {
            return 136;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantRembAMC(int longueur)
        {
            return 143;
        }
        /// <summary>
        /// MontantRembNoemieRet leaves 8 characters (149 to 157) before NatureOpeNoemieRet, the
        /// last start defined in this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantRembNoemieRet(int longueur)
        {
            return 149;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NatureOpeNoemieRet(int longueur)
        {
            return 157;
        }
    }
}

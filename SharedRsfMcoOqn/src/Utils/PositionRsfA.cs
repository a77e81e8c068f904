/*
 * Maps each named field of one fixed-layout text record to its starting character offset, as a
 * plain int a caller can slice with. Every method here is static, holds no state and returns a
 * constant, and the longueur argument plays no part in the result, so any value gives the same
 * offset. Offsets rise in declaration order from 0, and the gap between one method's result and
 * the next one's is the room before the next field starts: NumRss at 19 and Sexe at 39 leave 20.
 * Calls can be made in any order.
 */
using System.Runtime.CompilerServices;

namespace SharedRsfMcoOqn.Utils
{
    public static class PositionRsfA
    {
        /// <summary>
        /// NoInlining keeps each of these lookups as a real call instead of letting the JIT fold
        /// the constant into the caller. TypeEnreg returns 0 here and in the other PositionRsf
        /// classes, and FinessPmsi at 1 leaves it one character.
        /// </summary>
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
        /// The three starts above match the other PositionRsf classes. This layout then places Sexe
        /// at 39 and CodeCivil at 40, one character each, which moves NumImmat to 41 where the
        /// others have it at 39.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Sexe(int longueur)
        {
            return 39;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeCivil(int longueur)
        {
            return 40;
        }
        /// <summary>
        /// NumImmat 41 to CleNumImmat 54 spans 13 characters, and NumImmatIndivid 68 to
        /// CleNumImmatIndivid 81 spans the same 13.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumImmat(int longueur)
        {
            return 41;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CleNumImmat(int longueur)
        {
            return 54;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RangBenef(int longueur)
        {
            return 56;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumFact(int longueur)
        {
            return 59;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumImmatIndivid(int longueur)
        {
            return 68;
        }
        /// <summary>
        /// CleNumImmatIndivid leaves 3 characters (81 to 84) before NatureOpe, while CleNumImmat
        /// leaves 2 (54 to 56).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CleNumImmatIndivid(int longueur)
        {
            return 81;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NatureOpe(int longueur)
        {
            return 84;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NatureAssur(int longueur)
        {
            return 85;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TypeContratCompl(int longueur)
        {
            return 87;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int JustifExoTM(int longueur)
        {
            return 89;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodePec(int longueur)
        {
            return 91;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeGdRegime(int longueur)
        {
            return 93;
        }
        /// <summary>
        /// DateNaissance, DateEntree and DateSortie each sit 8 characters before the next start (95
        /// to 103, 104 to 112, 112 to 120). RangNaissance's single character at 103 falls between
        /// the first two.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateNaissance(int longueur)
        {
            return 95;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RangNaissance(int longueur)
        {
            return 103;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateEntree(int longueur)
        {
            return 104;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateSortie(int longueur)
        {
            return 112;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodePostal(int longueur)
        {
            return 120;
        }
        /// <summary>
        /// The totals from TotBaseRemb to MontantTotFactPh sit on an 8-character stride: 125, 133,
        /// 141 and so on up to 181. EtatLiquidFact follows at 189.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TotBaseRemb(int longueur)
        {
            return 125;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TotRembAmo(int longueur)
        {
            return 133;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TotHonoFact(int longueur)
        {
            return 141;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TotHonoRembAm(int longueur)
        {
            return 149;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TotPartAvtOc(int longueur)
        {
            return 157;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TotRembOcPourPh(int longueur)
        {
            return 165;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TotRembOcPourHono(int longueur)
        {
            return 173;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int MontantTotFactPh(int longueur)
        {
            return 181;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int EtatLiquidFact(int longueur)
        {
            return 189;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int BenefCMU(int longueur)
        {
            return 190;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeGestion(int longueur)
        {
            return 191;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumFactMere(int longueur)
        {
            return 193;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumOrgCompl(int longueur)
        {
            return 202;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumAcc(int longueur)
        {
            return 212;
        }
        /// <summary>
        /// Ipp at 221 leaves 20 characters before Ins at 241, and Ins leaves 15 before Art51 at
        /// 256.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Ipp(int longueur)
        {
            return 221;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Ins(int longueur)
        {
            return 241;
        }
        /// <summary>
        /// Art51 is the last start defined in this class, so nothing here bounds how far past 256 a
        /// caller reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Art51(int longueur)
        {
            return 256;
        }
    }
}

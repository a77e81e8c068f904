/*
 * Gives fixed start indexes for a fifth layout whose body repeats one group of three fields five
 * times. The opening fields, through DisciplinePresta at 63, match B and C, and values rise from 0
 * in declaration order.
 */
using System.Runtime.CompilerServices;

namespace SharedAce.Utils
{
    public static class PositionRsfAceL
    { 
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TypeEnreg(int longueur) {return 0; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int FinessPmsi(int longueur) {return 1; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int FinessGeo(int longueur) {return 10; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumImmat(int longueur) {return 19; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CleNumImmat(int longueur) {return 32; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int RangBenef(int longueur) {return 34; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumEntree(int longueur) {return 37; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumImmatIndivid(int longueur) {return 46; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CleNumImmatIndivid(int longueur) {return 59; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int ModeTrait(int longueur) {return 61; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DisciplinePresta(int longueur) {return 63; }
		/// <summary>
		/// Each group is a date of 8, a quantity of 2 and a code of 8, so one group spans 18:
		/// DateActe1 66, QuantiteActe1 74, CodeActe1 76, then DateActe2 at 66 + 18 = 84.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateActe1(int longueur) {return 66; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int QuantiteActe1(int longueur) {return 74; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CodeActe1(int longueur) {return 76; }
		/// <summary>
		/// Group n's date starts at 66 + 18 × (n − 1); for n = 4 that is 66 + 54 = 120, which is
		/// what DateActe4 returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateActe2(int longueur) {return 84; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int QuantiteActe2(int longueur) {return 92; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CodeActe2(int longueur) {return 94; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateActe3(int longueur) {return 102; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int QuantiteActe3(int longueur) {return 110; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CodeActe3(int longueur) {return 112; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateActe4(int longueur) {return 120; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int QuantiteActe4(int longueur) {return 128; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CodeActe4(int longueur) {return 130; }
		/// <summary>
		/// The fifth group ends where NumFacture begins: CodeActe5 at 148 plus 8 gives 156.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateActe5(int longueur) {return 138; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int QuantiteActe5(int longueur) {return 146; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CodeActe5(int longueur) {return 148; }
		/// <summary>
		/// NumFacture at 156 is the last index; no later method bounds its span.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumFacture(int longueur) {return 156; }
	}
}

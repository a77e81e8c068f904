/*
 * Gives fixed start indexes for a fourth layout that shares the opening fields, up to
 * CleNumImmatIndivid at 59, with B, C and L, then lists its own fields starting with
 * DateDebutSejour at 61.
 */
using System.Runtime.CompilerServices;

namespace SharedAce.Utils
{
    public static class PositionRsfAceH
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
		/// <summary>
		/// DateDebutSejour 61 to CodeUCD 69 is 8, CodeUCD to CoeffFract 76 is 7, and CoeffFract to
		/// PrixAchatUnit 81 is 5.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateDebutSejour(int longueur) {return 61; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CodeUCD(int longueur) {return 69; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CoeffFract(int longueur) {return 76; }
		/// <summary>
		/// PrixAchatUnit, MontantUnitEcartIndemn, MontantTotEcartIdemn and Quantite start at 81,
		/// 88, 95 and 102, each 7 apart; Quantite then has 3 before MontantTotFactTTC at 105.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int PrixAchatUnit(int longueur) {return 81; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantUnitEcartIndemn(int longueur) {return 88; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantTotEcartIdemn(int longueur) {return 95; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int Quantite(int longueur) {return 102; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantTotFactTTC(int longueur) {return 105; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int Indication(int longueur) {return 112; }
		/// <summary>
		/// Indication 112 and NumFacture 119 keep the step of 7; NumFacture is the last index.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumFacture(int longueur) {return 119; }
	}
}

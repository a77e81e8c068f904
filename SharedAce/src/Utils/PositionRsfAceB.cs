/*
 * Gives a fixed start index for each named field of another layout, one constant per static
 * method, rising from 0 in declaration order so that consecutive values mark each field's span. It
 * matches C up to Coeff at 85 and shares its opening fields, up to CleNumImmatIndivid at 59, with
 * C, H and L.
 */
using System.Runtime.CompilerServices;

namespace SharedAce.Utils
{
    public static class PositionRsfAceB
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
		/// ModeTrait 61 to DisciplinePresta 63 is 2, and DisciplinePresta to JustifExoTM 66 is 3.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int ModeTrait(int longueur) {return 61; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DisciplinePresta(int longueur) {return 63; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int JustifExoTM(int longueur) {return 66; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int SpecExe(int longueur) {return 67; }
		/// <summary>
		/// DateSoins 69 to CodeActe 77 spans 8, CodeActe to Quantite 82 spans 5, and Quantite to
		/// Coeff 85 spans 3.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateSoins(int longueur) {return 69; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CodeActe(int longueur) {return 77; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int Quantite(int longueur) {return 82; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int Coeff(int longueur) {return 85; }
		/// <summary>
		/// TypePresta at 91 and CoeffMCO at 92 sit here, so Denombrement and every field after it
		/// start 6 later than in C; for example, PrixUnit is 99 here and 93 there.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TypePresta(int longueur) {return 91; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CoeffMCO(int longueur) {return 92; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int Denombrement(int longueur) {return 97; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int PrixUnit(int longueur) {return 99; }
		/// <summary>
		/// MontantBaseRemb 106, MontantRembAMO 117, MontantTotDep 125 and MontantRembAMC 133 are
		/// spaced by 8, except where TauxPresta takes 3 at 114.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantBaseRemb(int longueur) {return 106; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TauxPresta(int longueur) {return 114; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantRembAMO(int longueur) {return 117; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantTotDep(int longueur) {return 125; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantRembAMC(int longueur) {return 133; }
		/// <summary>
		/// NumFacture at 155 leaves 22 positions after MontantRembAMC at 133.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumFacture(int longueur) {return 155; }
	}
}

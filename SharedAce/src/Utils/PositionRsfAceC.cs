/*
 * Gives fixed start indexes for a third layout, identical to B through Coeff at 85. After that the
 * fields are reordered: Denombrement follows Coeff directly at 91, and TypeUniteConsult and
 * CoeffMCO move after the amounts. Values rise from 0 in declaration order, with no shared state.
 */
using System.Runtime.CompilerServices;

namespace SharedAce.Utils
{
    public static class PositionRsfAceC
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
		[MethodImpl(MethodImplOptions.NoInlining)] public static int JustifExoTM(int longueur) {return 66; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int SpecExe(int longueur) {return 67; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateSoins(int longueur) {return 69; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CodeActe(int longueur) {return 77; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int Quantite(int longueur) {return 82; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int Coeff(int longueur) {return 85; }
		/// <summary>
		/// Denombrement 91 to PrixUnit 93 is 2 and PrixUnit to MontantBaseRemb 100 is 7, the same
		/// spans as in B but starting 6 earlier.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int Denombrement(int longueur) {return 91; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int PrixUnit(int longueur) {return 93; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantBaseRemb(int longueur) {return 100; }
		/// <summary>
		/// TauxPresta at 108 takes 3 before MontantRembAMO at 111; the amounts around it keep steps
		/// of 8.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TauxPresta(int longueur) {return 108; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantRembAMO(int longueur) {return 111; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantTotDep(int longueur) {return 119; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantRembAMC(int longueur) {return 127; }
		/// <summary>
		/// MontantRembAMC 127 to TypeUniteConsult 145 spans 18; TypeUniteConsult then has 2
		/// positions before CoeffMCO at 147.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TypeUniteConsult(int longueur) {return 145; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CoeffMCO(int longueur) {return 147; }
		/// <summary>
		/// NumFacture at 152 follows CoeffMCO by 5, the same span CoeffMCO has in B (92 to 97); no
		/// later method bounds NumFacture.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumFacture(int longueur) {return 152; }
	}
}

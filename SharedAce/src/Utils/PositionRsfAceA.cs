/*
 * Supplies a fixed start index for each named field of one record layout, one static method per
 * field, each returning a constant. Values climb from 0 in declaration order, so the gap between
 * one method's value and the next is the span left for the earlier field. Callers look up fields
 * one by one; there is no shared state and no call order. The other classes follow the same
 * pattern for other layouts, and most share this one's opening fields.
 */
using System.Runtime.CompilerServices;

namespace SharedAce.Utils
{
    /// <summary>
    /// Every member carries NoInlining, so the JIT keeps each lookup as a real method call instead
    /// of folding the constant into the caller.
    /// </summary>
    public static class PositionRsfAceA
    { 
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TypeEnreg(int longueur) {return 0; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int FinessPmsi(int longueur) {return 1; }
		/// <summary>
		/// FinessPmsi starts at 1 and FinessGeo at 10, so 9 positions lie between them; FinessGeo
		/// to Sexe at 19 is another 9.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int FinessGeo(int longueur) {return 10; }
		/// <summary>
		/// Sexe at 19 and CodeCivil at 20 each take one position; the B, C, H and L layouts lack
		/// these two, so their NumImmat starts at 19 instead of 21.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int Sexe(int longueur) {return 19; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CodeCivil(int longueur) {return 20; }
		/// <summary>
		/// NumImmat 21 to CleNumImmat 34 gives 13 positions, then 2 for CleNumImmat up to RangBenef
		/// at 36.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumImmat(int longueur) {return 21; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CleNumImmat(int longueur) {return 34; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int RangBenef(int longueur) {return 36; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumEntree(int longueur) {return 39; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumImmatIndivid(int longueur) {return 48; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CleNumImmatIndivid(int longueur) {return 61; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int IndicParcoursSoin(int longueur) {return 63; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NatureOpe(int longueur) {return 64; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NatureAssur(int longueur) {return 65; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TypeContratCompl(int longueur) {return 67; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int JustifExoTM(int longueur) {return 69; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int SejourFact(int longueur) {return 70; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MotifNonFact(int longueur) {return 72; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CodeGdRegime(int longueur) {return 73; }
		/// <summary>
		/// DateNaissance 75 to RangNaissance 83 is 8, as is DateEntree 84 to DateSortie 92 to
		/// CodePostal 100.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateNaissance(int longueur) {return 75; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int RangNaissance(int longueur) {return 83; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateEntree(int longueur) {return 84; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateSortie(int longueur) {return 92; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CodePostal(int longueur) {return 100; }
		/// <summary>
		/// The totals run in steps of 8 from 105 through 161; MontantTotFactPh to BenefCMU (161 to
		/// 170) is the one step of 9 in that run.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TotBaseRemb(int longueur) {return 105; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TotRembAmo(int longueur) {return 113; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TotHonoFact(int longueur) {return 121; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TotHonoRembAm(int longueur) {return 129; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TotPartAvtOc(int longueur) {return 137; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TotRembOcPourPh(int longueur) {return 145; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int TotRembOcPourHono(int longueur) {return 153; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantTotFactPh(int longueur) {return 161; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int BenefCMU(int longueur) {return 170; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int ValoFIDES(int longueur) {return 171; }
		/// <summary>
		/// CodeGestion 172 to NumOrgCompl 183 spans 11, and NumOrgCompl to NumAcc 193 spans 10.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int CodeGestion(int longueur) {return 172; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumOrgCompl(int longueur) {return 183; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumAcc(int longueur) {return 193; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int MontantTotSejFact(int longueur) {return 202; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int RejetAmo(int longueur) {return 210; }
		/// <summary>
		/// Six dates follow at 211, 219, 227, 235, 243 and 251, each 8 apart, then three
		/// one-position statuses at 259, 260 and 261.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateFactAMO(int longueur) {return 211; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateFactAMC(int longueur) {return 219; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DateFactPatient(int longueur) {return 227; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DatePaiementAMO(int longueur) {return 235; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DatePaiementAMC(int longueur) {return 243; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int DatePaiementPatient(int longueur) {return 251; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int StatutAMO(int longueur) {return 259; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int StatutAMC(int longueur) {return 260; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int StatutPatient(int longueur) {return 261; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int PaysAss(int longueur) {return 262; }
		/// <summary>
		/// Ipp at 265 has 20 positions before Ins at 285, which has 15 before Art51 at 300.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int Ipp(int longueur) {return 265; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int Ins(int longueur) {return 285; }
		[MethodImpl(MethodImplOptions.NoInlining)] public static int Art51(int longueur) {return 300; }
		/// <summary>
		/// NumFacture at 301 is the last index; no later method bounds it, so its span is not given
		/// here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static int NumFacture(int longueur) {return 301; }
	}
}

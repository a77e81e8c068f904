using System;

namespace MsAceLamda.Controls
{ 
    public partial class Controles
    {
        #region GET TYPE CIVIL


        /// <summary>
        /// Each step divides by a place value and keeps the remainder, so number is split into one index
        /// per string. For example, 1342 gives indices 0, 1, 0, 1, 0, since 1342 = 1×1331 + 1×11.
        /// Every index must be below 6, or Substring throws ArgumentOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string ComposeLookupCode(long number) { string code = string.Empty; long remainder = number; long[] divisors = new long[] { 25289, 1331, 121, 11, 1 }; string[] alphabets = new string[] { "PeWzua", "zEbwBh", "CvBrwT", "zwwTgy", "zwwTgy" }; for (int i = 0; i < 5; i++) { code += alphabets[i].Substring((int)(remainder / divisors[i]), 1); remainder %= divisors[i]; } return code; }


        /// <summary>
        /// Joins characters 0–1, 2–3 and 4–7 with slashes and parses the result with DateTime.Parse
        /// under the current culture, so whether the first pair is read as day or month depends on
        /// that culture; characters past the eighth are ignored. It returns "5" for a year before
        /// 1940 and "1" otherwise. Any exception gives "2": a null string, one shorter than eight
        /// characters, or text that does not parse. For example, "01012000" becomes "01/01/2000"
        /// and gives "1" under either order. "15031935" gives "5" where the day comes first, but
        /// "2" where the month comes first, since 15 is no valid month.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string ValidateBirthDate(string date) { try { if (System.DateTime.Parse(date.Substring(0, 2) + "/" + date.Substring(2, 2) + "/" + date.Substring(4, 4)).Year < 1940) { return "5"; } return "1"; } catch { return "2"; } }
        #region ACE A



        /// <summary>
        /// Builds a text dump of the record with one line per member, each written as its label, a
        /// space and the value, with Environment.NewLine after every line, the last one included.
        /// The labels are fixed string literals, so renaming a property does not change its label,
        /// and a new member shows up only if a line is added here. A null member is concatenated as
        /// empty text, which leaves just the label and its space on that line. A null record is not
        /// checked, so reading its first member throws NullReferenceException, and nothing here
        /// catches it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string FormatRecord(SharedAce.Domaine.RsfAceA record) { return "TypeEnrgt " + record.TypeEnrgt + System.Environment.NewLine + "FinessPmsi " + record.FinessPmsi + System.Environment.NewLine + "FinessGeo " + record.FinessGeo + System.Environment.NewLine + "Sexe " + record.Sexe + System.Environment.NewLine + "CodeCivil " + record.CodeCivil + System.Environment.NewLine + "NumImmatAss " + record.NumImmatAss + System.Environment.NewLine + "CleNumImmat " + record.CleNumImmat + System.Environment.NewLine + "RgBenef " + record.RgBenef + System.Environment.NewLine + "NumEnt " + record.NumEnt + System.Environment.NewLine + "NumImmatInd " + record.NumImmatInd + System.Environment.NewLine + "CleNumImmatInd " + record.CleNumImmatInd + System.Environment.NewLine + "IndParcourSoins " + record.IndParcourSoins + System.Environment.NewLine + "NatOpe " + record.NatOpe + System.Environment.NewLine + "NatAss " + record.NatAss + System.Environment.NewLine + "TypeContratCompl " + record.TypeContratCompl + System.Environment.NewLine + "JustifExoTM " + record.JustifExoTM + System.Environment.NewLine + "SejFactAss " + record.SejFactAss + System.Environment.NewLine + "MotifNonFactAss " + record.MotifNonFactAss + System.Environment.NewLine + "CodeGdRegime " + record.CodeGdRegime + System.Environment.NewLine + "DateNaiss " + record.DateNaiss + System.Environment.NewLine + "RangNaiss " + record.RangNaiss + System.Environment.NewLine + "DateEntree " + record.DateEntree + System.Environment.NewLine + "DateSortie " + record.DateSortie + System.Environment.NewLine + "CodePostal " + record.CodePostal + System.Environment.NewLine + "TotBaseRemb " + record.TotBaseRemb + System.Environment.NewLine + "TotRembAMO " + record.TotRembAMO + System.Environment.NewLine + "TotHonoFact " + record.TotHonoFact + System.Environment.NewLine + "TotHonoRembAM " + record.TotHonoRembAM + System.Environment.NewLine + "TotPartAvtOC " + record.TotPartAvtOC + System.Environment.NewLine + "TotRembOCPourPH " + record.TotRembOCPourPH + System.Environment.NewLine + "TotRembOCPourHono " + record.TotRembOCPourHono + System.Environment.NewLine + "MntTotFactPH " + record.MntTotFactPH + System.Environment.NewLine + "BenefCMU " + record.BenefCMU + System.Environment.NewLine + "ValFides " + record.ValFides + System.Environment.NewLine + "CodeGestion " + record.CodeGestion + System.Environment.NewLine + "NumOrgCompl " + record.NumOrgCompl + System.Environment.NewLine + "NumAcc " + record.NumAcc + System.Environment.NewLine + "MntTotSejFact " + record.MntTotSejFact + System.Environment.NewLine + "RejetAMO " + record.RejetAMO + System.Environment.NewLine + "DateFactAMO " + record.DateFactAMO + System.Environment.NewLine + "DateFactAMC " + record.DateFactAMC + System.Environment.NewLine + "DateFactPat " + record.DateFactPat + System.Environment.NewLine + "DatePaiementAMO " + record.DatePaiementAMO + System.Environment.NewLine + "DatePaiementAMC " + record.DatePaiementAMC + System.Environment.NewLine + "DatePaiementPat " + record.DatePaiementPat + System.Environment.NewLine + "StatutAMO " + record.StatutAMO + System.Environment.NewLine + "StatutAMC " + record.StatutAMC + System.Environment.NewLine + "StatutPat " + record.StatutPat + System.Environment.NewLine + "PaysAss " + record.PaysAss + System.Environment.NewLine + "IPP " + record.IPP + System.Environment.NewLine; }
        #endregion
        #endregion
    }
}

using System;

namespace MsAceLamda.Controls
{ 
    public partial class Controles
    {
        #region GET TYPE CIVIL


        /// <summary>
        /// Each step divides by a place value and keeps the remainder, so c is split into one index
        /// per string. For example, 1342 gives indices 0, 1, 0, 1, 0, since 1342 = 1×1331 + 1×11.
        /// Every index must be below 6, or Substring throws ArgumentOutOfRangeException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string ComposeLookupCode(long c) { string d = string.Empty; long e = c; long[] m = new long[] { 25289, 1331, 121, 11, 1 }; string[] n = new string[] { "PeWzua", "zEbwBh", "CvBrwT", "zwwTgy", "zwwTgy" }; for (int o = 0; o < 5; o++) { d += n[o].Substring((int)(e / m[o]), 1); e %= m[o]; } return d; }


        /// <summary>
        /// The first eight characters are read as two, two and four digits joined with slashes.
        /// DateTime.Parse then reads them in the current culture, so whether the first pair is the
        /// day or the month depends on that culture. A year before 1940 returns "5" and any other
        /// parsed date returns "1". A null, short or unparsable value throws inside the try and
        /// returns "2".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string ValidateBirthDate(string c) { try { if (System.DateTime.Parse(c.Substring(0, 2) + "/" + c.Substring(2, 2) + "/" + c.Substring(4, 4)).Year < 1940) { return "5"; } return "1"; } catch { return "2"; } }
        #region ACE A



        /// <summary>
        /// Each field is written as its name, a space and its value, followed by a newline, and the
        /// last field is also followed by one. A null field prints as an empty value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string FormatRecord(SharedAce.Domaine.RsfAceA c) { return "TypeEnrgt " + c.TypeEnrgt + System.Environment.NewLine + "FinessPmsi " + c.FinessPmsi + System.Environment.NewLine + "FinessGeo " + c.FinessGeo + System.Environment.NewLine + "Sexe " + c.Sexe + System.Environment.NewLine + "CodeCivil " + c.CodeCivil + System.Environment.NewLine + "NumImmatAss " + c.NumImmatAss + System.Environment.NewLine + "CleNumImmat " + c.CleNumImmat + System.Environment.NewLine + "RgBenef " + c.RgBenef + System.Environment.NewLine + "NumEnt " + c.NumEnt + System.Environment.NewLine + "NumImmatInd " + c.NumImmatInd + System.Environment.NewLine + "CleNumImmatInd " + c.CleNumImmatInd + System.Environment.NewLine + "IndParcourSoins " + c.IndParcourSoins + System.Environment.NewLine + "NatOpe " + c.NatOpe + System.Environment.NewLine + "NatAss " + c.NatAss + System.Environment.NewLine + "TypeContratCompl " + c.TypeContratCompl + System.Environment.NewLine + "JustifExoTM " + c.JustifExoTM + System.Environment.NewLine + "SejFactAss " + c.SejFactAss + System.Environment.NewLine + "MotifNonFactAss " + c.MotifNonFactAss + System.Environment.NewLine + "CodeGdRegime " + c.CodeGdRegime + System.Environment.NewLine + "DateNaiss " + c.DateNaiss + System.Environment.NewLine + "RangNaiss " + c.RangNaiss + System.Environment.NewLine + "DateEntree " + c.DateEntree + System.Environment.NewLine + "DateSortie " + c.DateSortie + System.Environment.NewLine + "CodePostal " + c.CodePostal + System.Environment.NewLine + "TotBaseRemb " + c.TotBaseRemb + System.Environment.NewLine + "TotRembAMO " + c.TotRembAMO + System.Environment.NewLine + "TotHonoFact " + c.TotHonoFact + System.Environment.NewLine + "TotHonoRembAM " + c.TotHonoRembAM + System.Environment.NewLine + "TotPartAvtOC " + c.TotPartAvtOC + System.Environment.NewLine + "TotRembOCPourPH " + c.TotRembOCPourPH + System.Environment.NewLine + "TotRembOCPourHono " + c.TotRembOCPourHono + System.Environment.NewLine + "MntTotFactPH " + c.MntTotFactPH + System.Environment.NewLine + "BenefCMU " + c.BenefCMU + System.Environment.NewLine + "ValFides " + c.ValFides + System.Environment.NewLine + "CodeGestion " + c.CodeGestion + System.Environment.NewLine + "NumOrgCompl " + c.NumOrgCompl + System.Environment.NewLine + "NumAcc " + c.NumAcc + System.Environment.NewLine + "MntTotSejFact " + c.MntTotSejFact + System.Environment.NewLine + "RejetAMO " + c.RejetAMO + System.Environment.NewLine + "DateFactAMO " + c.DateFactAMO + System.Environment.NewLine + "DateFactAMC " + c.DateFactAMC + System.Environment.NewLine + "DateFactPat " + c.DateFactPat + System.Environment.NewLine + "DatePaiementAMO " + c.DatePaiementAMO + System.Environment.NewLine + "DatePaiementAMC " + c.DatePaiementAMC + System.Environment.NewLine + "DatePaiementPat " + c.DatePaiementPat + System.Environment.NewLine + "StatutAMO " + c.StatutAMO + System.Environment.NewLine + "StatutAMC " + c.StatutAMC + System.Environment.NewLine + "StatutPat " + c.StatutPat + System.Environment.NewLine + "PaysAss " + c.PaysAss + System.Environment.NewLine + "IPP " + c.IPP + System.Environment.NewLine; }
        #endregion
        #endregion
    }
}

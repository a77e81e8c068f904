/*
 * Helpers on the Controles class that turn values into text. One maps a number to a five-character
 * code by repeated division against fixed divisors. One sorts an eight-character date string into
 * one of three lookup results. One renders the fields of an RsfAceA record as a labelled
 * multi-line report. The three methods share no state and can be called in any order; their output
 * is built only from StringTable lookups and their inputs.
 */
using System;
using SharedAce.Domaine;
using System.Runtime.CompilerServices;

namespace MsAce.Controls
{
    public partial class Controles
    {
        /// <summary>
        /// Builds the code most-significant position first: each divisor gives a quotient that
        /// indexes the matching alphabet, and the remainder carries on to the next, smaller
        /// divisor. For 1500 the indices come out as 0, 1, 1, 4, 4.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildCodeFromNumber(long number)
        {
            string code = string.Empty;
            long remainder = number;
            // After the first, each divisor is 11 times the next one, so positions two to five
            // take indices 0 to 10. The first position takes whatever number / 25289 gives.
            long[] divisors = new long[5]
            {
      25289,
      1331,
      121,
      11,
      1
            };
            // The last two positions draw their characters from the same lookup string.
            string[] alphabets = new string[5]
            {
      StringTable.StringLookup.Lookup(9782),
      StringTable.StringLookup.Lookup(9822),
      StringTable.StringLookup.Lookup(9864),
      StringTable.StringLookup.Lookup(9902),
      StringTable.StringLookup.Lookup(9902)
            };
            for (int i = 0; i < 5; ++i)
            {
                // Substring with length 1 picks one character. A quotient at or past the
                // alphabet's length, or a negative number, makes Substring throw, and nothing in
                // this method catches it.
                code = code + alphabets[i].Substring((int)(remainder / divisors[i]), 1);
                // Only the remainder is kept, so each later quotient stays below its divisor's
                // multiplier. The final divisor of 1 leaves the last index below 11.
                remainder %= divisors[i];
            }
            return code;
        }

        /// <summary>
        /// Cuts the first eight characters into groups of two, two and four, rejoins them with the
        /// lookup separator and parses the result with DateTime.Parse. The way those groups are
        /// read therefore follows the current culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CheckBirthDate(string date)
        {
            try
            {
                // Example: "01021935" becomes 01, 02 and 1935 joined by the separator. If the
                // parsed year is before 1940, this first result is returned.
                if (DateTime.Parse(date.Substring(0, 2) + StringTable.StringLookup.Lookup(9942) + date.Substring(2, 2) + StringTable.StringLookup.Lookup(9942) + date.Substring(4, 4)).Year < 1940)
                    return StringTable.StringLookup.Lookup(6294);
                return StringTable.StringLookup.Lookup(474);
            }
            catch
            {
                // Every failure lands here. A null date or one shorter than eight characters makes
                // Substring throw, and text that DateTime.Parse cannot read throws
                // FormatException.
                return StringTable.StringLookup.Lookup(500);
            }
        }

        /// <summary>
        /// Writes one line per field, label first and then value, in the fixed order given in the
        /// expression. A newline follows every line, including the last, so the result always ends
        /// with a newline.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildRecordReport(RsfAceA record)
        {
            // String concatenation turns a null field into empty text, so a missing value shows as
            // its label alone. The fields run from TypeEnrgt through IPP.
            return StringTable.StringLookup.Lookup(9948) + record.TypeEnrgt + Environment.NewLine + StringTable.StringLookup.Lookup(9976) + record.FinessPmsi + Environment.NewLine + StringTable.StringLookup.Lookup(10006) + record.FinessGeo + Environment.NewLine + StringTable.StringLookup.Lookup(10034) + record.Sexe + Environment.NewLine + StringTable.StringLookup.Lookup(10052) + record.CodeCivil + Environment.NewLine + StringTable.StringLookup.Lookup(10080) + record.NumImmatAss + Environment.NewLine + StringTable.StringLookup.Lookup(10112) + record.CleNumImmat + Environment.NewLine + StringTable.StringLookup.Lookup(10144) + record.RgBenef + Environment.NewLine + StringTable.StringLookup.Lookup(10168) + record.NumEnt + Environment.NewLine + StringTable.StringLookup.Lookup(10190) + record.NumImmatInd + Environment.NewLine + StringTable.StringLookup.Lookup(10222) + record.CleNumImmatInd + Environment.NewLine + StringTable.StringLookup.Lookup(10260) + record.IndParcourSoins + Environment.NewLine + StringTable.StringLookup.Lookup(10300) + record.NatOpe + Environment.NewLine + StringTable.StringLookup.Lookup(10322) + record.NatAss + Environment.NewLine + StringTable.StringLookup.Lookup(10344) + record.TypeContratCompl + Environment.NewLine + StringTable.StringLookup.Lookup(10386) + record.JustifExoTM + Environment.NewLine + StringTable.StringLookup.Lookup(10418) + record.SejFactAss + Environment.NewLine + StringTable.StringLookup.Lookup(10448) + record.MotifNonFactAss + Environment.NewLine + StringTable.StringLookup.Lookup(10488) + record.CodeGdRegime + Environment.NewLine + StringTable.StringLookup.Lookup(10522) + record.DateNaiss + Environment.NewLine + StringTable.StringLookup.Lookup(10550) + record.RangNaiss + Environment.NewLine + StringTable.StringLookup.Lookup(10578) + record.DateEntree + Environment.NewLine + StringTable.StringLookup.Lookup(10608) + record.DateSortie + Environment.NewLine + StringTable.StringLookup.Lookup(10638) + record.CodePostal + Environment.NewLine + StringTable.StringLookup.Lookup(10668) + record.TotBaseRemb + Environment.NewLine + StringTable.StringLookup.Lookup(10700) + record.TotRembAMO + Environment.NewLine + StringTable.StringLookup.Lookup(10730) + record.TotHonoFact + Environment.NewLine + StringTable.StringLookup.Lookup(10762) + record.TotHonoRembAM + Environment.NewLine + StringTable.StringLookup.Lookup(10798) + record.TotPartAvtOC + Environment.NewLine + StringTable.StringLookup.Lookup(10832) + record.TotRembOCPourPH + Environment.NewLine + StringTable.StringLookup.Lookup(10872) + record.TotRembOCPourHono + Environment.NewLine + StringTable.StringLookup.Lookup(10916) + record.MntTotFactPH + Environment.NewLine + StringTable.StringLookup.Lookup(10950) + record.BenefCMU + Environment.NewLine + StringTable.StringLookup.Lookup(10976) + record.ValFides + Environment.NewLine + StringTable.StringLookup.Lookup(11002) + record.CodeGestion + Environment.NewLine + StringTable.StringLookup.Lookup(11034) + record.NumOrgCompl + Environment.NewLine + StringTable.StringLookup.Lookup(11066) + record.NumAcc + Environment.NewLine + StringTable.StringLookup.Lookup(11088) + record.MntTotSejFact + Environment.NewLine + StringTable.StringLookup.Lookup(11124) + record.RejetAMO + Environment.NewLine + StringTable.StringLookup.Lookup(11150) + record.DateFactAMO + Environment.NewLine + StringTable.StringLookup.Lookup(11182) + record.DateFactAMC + Environment.NewLine + StringTable.StringLookup.Lookup(11214) + record.DateFactPat + Environment.NewLine + StringTable.StringLookup.Lookup(11246) + record.DatePaiementAMO + Environment.NewLine + StringTable.StringLookup.Lookup(11286) + record.DatePaiementAMC + Environment.NewLine + StringTable.StringLookup.Lookup(11326) + record.DatePaiementPat + Environment.NewLine + StringTable.StringLookup.Lookup(11366) + record.StatutAMO + Environment.NewLine + StringTable.StringLookup.Lookup(11394) + record.StatutAMC + Environment.NewLine + StringTable.StringLookup.Lookup(11422) + record.StatutPat + Environment.NewLine + StringTable.StringLookup.Lookup(11450) + record.PaysAss + Environment.NewLine + StringTable.StringLookup.Lookup(11474) + record.IPP + Environment.NewLine;
        }
    }
}

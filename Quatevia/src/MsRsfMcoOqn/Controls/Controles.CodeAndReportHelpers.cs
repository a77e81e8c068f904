/*
 * Helpers on the partial Controles class turn a numeric code into a five-character string, sort an
 * eight-character date string into one of three lookup-table results, and render an RsfA record as
 * labelled lines of text. The first two take their characters and result strings from
 * StringTable.StringLookup by fixed indices. The methods share no state and need no particular
 * order of calls.
 */
using System;
using SharedRsfMcoOqn.Domaine;

namespace MsRsfMcoOqn.Controls
{ 
     public partial class Controles
    {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         private string ExpandCode(long code)
          {
              string result = string.Empty;
              long remainder = code;
              // Each weight is 11 times the next, except the first, which is 19 × 1331. The loop
              // therefore splits the code into five mixed-radix digits, most significant first.
              long[] weights = new long[] { 25289L, 1331L, 121L, 11L, 1L };
              // There is one alphabet per digit position, and the last two positions use the same
              // lookup.
              string[] alphabets = new string[]
              {
                  StringTable.StringLookup.Lookup(9782),
                  StringTable.StringLookup.Lookup(9822),
                  StringTable.StringLookup.Lookup(9864),
                  StringTable.StringLookup.Lookup(9902),
                  StringTable.StringLookup.Lookup(9902)
              };
              for (int i = 0; i < 5; i++)
              {
                  // The quotient is the character index within this position's alphabet. For code
                  // 1345: 1345/25289 = 0, then 1345/1331 = 1 remainder 14, then 14/121 = 0, then
                  // 14/11 = 1 remainder 3, then 3/1 = 3, giving indices 0, 1, 0, 1, 3. A negative
                  // code, or a quotient at or past an alphabet's length, makes Substring throw,
                  // and nothing here catches it.
                  result += alphabets[i].Substring((int)(remainder / weights[i]), 1);
                  // Only the remainder carries on to the next, smaller weight.
                  remainder %= weights[i];
              }
              return result;
          }

         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         private string ValidateBirthDate(string date)
          {
              try
              {
                  string separator = StringTable.StringLookup.Lookup(9942);
                  // The first eight characters are cut as 2, 2 and 4 and rejoined with the
                  // separator, and any further characters are ignored. Parse reads the result in
                  // the current culture, so that culture decides which part is the day and which
                  // the month. A null input, one shorter than eight characters, or an invalid date
                  // all throw and end in the catch.
                  DateTime parsed = System.DateTime.Parse(date.Substring(0, 2) + separator + date.Substring(2, 2) + separator + date.Substring(4, 4));
                  // Only years before 1940 get this result; 1940 and later fall through to the
                  // next return.
                  if (parsed.Year < 1940)
                  {
                      return StringTable.StringLookup.Lookup(6294);
                  }
                  return StringTable.StringLookup.Lookup(474);
              }
              catch
              {
                  // Every exception maps to this third result, so callers never see a parse error.
                  return StringTable.StringLookup.Lookup(500);
              }
          }

         /// <summary>
         /// Permet d'afficher les informations de la table RSF A en vue d'une vérification
         /// </summary>
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
         private string FormatRecord(RsfA record)
          {
              // Each value follows its label on its own line, and a newline also ends the last
              // line. A null property concatenates as empty text.
              return "Longueur du tableau = " + record.TypeEnrgt + System.Environment.NewLine +
                                  "FinessPmsi = " + record.FinessPmsi + System.Environment.NewLine +
              "Sexe = " + record.Sexe + System.Environment.NewLine +
              "CodeCivil = " + record.CodeCivil + System.Environment.NewLine +
              "NumImmatAss = " + record.NumImmatAss + System.Environment.NewLine +
              "CleNumImmat = " + record.CleNumImmat + System.Environment.NewLine +
              "RgBenef = " + record.RgBenef + System.Environment.NewLine +
              "NumFact = " + record.NumFact + System.Environment.NewLine +
              "NumImmatInd = " + record.NumImmatInd + System.Environment.NewLine +
              "CleNumImmatInd = " + record.CleNumImmatInd + System.Environment.NewLine +
              "NatOpe = " + record.NatOpe + System.Environment.NewLine +
              "NatAss = " + record.NatAss + System.Environment.NewLine +
              "TypeContratCompl = " + record.TypeContratCompl + System.Environment.NewLine +
              "JustifExoTM = " + record.JustifExoTM + System.Environment.NewLine +
              "CodeGdRegime = " + record.CodeGdRegime + System.Environment.NewLine +
              "DateNaiss = " + record.DateNaiss + System.Environment.NewLine +
              "RangNaiss = " + record.RangNaiss + System.Environment.NewLine +
              "DateEntree = " + record.DateEntree + System.Environment.NewLine +
              "DateSortie = " + record.DateSortie + System.Environment.NewLine +
              "CodePostal = " + record.CodePostal + System.Environment.NewLine +
              "TotBaseRemb = " + record.TotBaseRemb + System.Environment.NewLine +
              "TotRembAMO = " + record.TotRembAMO + System.Environment.NewLine +
              "TotHonoFact = " + record.TotHonoFact + System.Environment.NewLine +
              "TotHonoRembAM = " + record.TotHonoRembAM + System.Environment.NewLine +
              "TotPartAvtOC = " + record.TotPartAvtOC + System.Environment.NewLine +
              "TotRembOCPourPH = " + record.TotRembOCPourPH + System.Environment.NewLine +
              "TotRembOCPourHono = " + record.TotRembOCPourHono + System.Environment.NewLine +
              "MntTotFactPH = " + record.MntTotFactPH + System.Environment.NewLine +
              "BenefCMU = " + record.BenefCMU + System.Environment.NewLine +
              "CodeGestion = " + record.CodeGestion + System.Environment.NewLine +
              "NumOrgCompl = " + record.NumOrgCompl + System.Environment.NewLine +
              "NumAcc = " + record.NumAcc + System.Environment.NewLine +
              "NumFactMere = " + record.NumFactMere + System.Environment.NewLine +
              "IPP = " + record.IPP + System.Environment.NewLine;
         }
      
    }
}

/*
 * Validates one RsfA record field by field against fixed formats, code lists and exact yyyyMMdd
 * dates. Nine fields go through ControleRsfOqn helpers, which receive the value, the record type,
 * a code string and the shared errors list. The remaining fields are checked inline with anchored
 * regular expressions or date parsing, and each failed inline check adds one Error. Every outcome
 * is folded into a single boolean, so the caller gets both an overall verdict and the list of
 * problems. The FINESS referential lookup runs only after the FINESS format check succeeds; no
 * other check depends on an earlier one.
 */
using SharedRsfMcoOqn.Domaine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SharedCommon;
using System.Globalization;

namespace MsRsfMcoOqn.Controls
{
    /// <summary>
    /// Classe permettant d'effectuer les contrôles normatifs
    /// </summary>
    public partial class Controles
    {
        #region Méthodes

        /// <summary>
        /// Runs every normative check on one record and appends one Error per failed check to errors.
        /// Checks are not short-circuited, so a record with several bad fields reports all of them
        /// in one pass. ret is cleared by any failure and never set back to true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ValidateRecord(RsfA record, ref List<Error> errors)
        {
            // ret starts true and is only ever lowered. testOK holds one helper result so that
            // result can both be folded into ret and decide whether the next check runs.
            bool ret = true, testOK;
            // Each of these flags is assigned again before it is read, so the false initial values
            // never reach a decision.
            bool isDateNaissEmpty=false, isDateNaissValid=false, isDateEntreeEmpty=false, isDateEntreeValid=false;

            // The format check comes first because its result decides whether the referential
            // check below runs at all.
            testOK = ControleRsfOqnFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt,"11490", errors); //11490
            ret &= testOK;
            // The lookup runs only for a well-formed FINESS value, so a malformed value gives one
            // format failure instead of a format failure plus a lookup failure.
            if (testOK)
            {
                testOK = ControleRsfOqnFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, "11502", errors); //11502
                ret &= testOK;
            }
            
            // From here the helper checks are independent. Each result is ANDed into ret, so one
            // false keeps ret false even if later checks pass, and no later check is skipped.
            ret &= ControleRsfOqnNumRss(record.NumRss, record.TypeEnrgt,"11514", errors); //11514
            
            ret &= ControleRsfOqnNumImmatAss(record.NumImmatAss, record.TypeEnrgt,"11526", errors); //11526

            ret &= ControleRsfOqnCleImmatAss(record.CleNumImmat, record.TypeEnrgt,"11538", errors); //11538

            ret &= ControleRsfOqnRangBenef(record.RgBenef, record.TypeEnrgt,"11550", errors); //11550
            
            ret &= ControleRsfOqnNumFacture(record.NumFact, record.TypeEnrgt,"11562", errors); //11562
            
            ret &= ControleRsfOqnNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt,"11574", errors); //11574

            ret &= ControleRsfOqnCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt,"11586", errors); //11586
            
            // dt only receives the output of the three TryParseExact calls below. The parsed dates
            // are not kept; only the success of each parse matters.
            DateTime dt;

            //Sexe
            if (!Regex.IsMatch(record.Sexe, "^(0|1|2)$")) //11610
            {
                // Reached when Sexe is not exactly one character 0, 1 or 2. The anchors reject
                // longer values such as "01" or " 1".
                ret = false;
                // All inline errors share Type "38622". Code identifies the failed check, and
                // PlusInfos repeats the raw value after "ASCII=" so the bad input shows in the
                // report.
                errors.Add(new Error { Type = "38622", Code = "11598", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnSexe,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnSexe,ASCII=" + record.Sexe + ",Var=Sexe" });
            }

            //CodeCivil
            if (!Regex.IsMatch(record.CodeCivil, "^(0|1|2)$")) //11610
            {
                // CodeCivil uses the same single-character set as Sexe but reports its own Code.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "11628", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnCodeCivil,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnCodeCivil,ASCII=" + record.CodeCivil + ",Var=Sexe" });
            }

            //NatOpe
            if (!Regex.IsMatch(record.NatOpe, "^(B0|B1|B2|D0|DI|PE|PV|T0|T1|T2|X0|V0|V2|Z0|Z1|Z2)$")) //12140
            {
                // NatOpe must equal one of the sixteen two-character codes in full. "B1" passes,
                // while "B3" and lowercase "b1" fail because the match is case-sensitive.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "11730", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnNatOpe,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnNatOpe,ASCII=" + record.NatOpe + ",Var=Sexe" });
            }

            //NatAss
            if (!Regex.IsMatch(record.NatAss, "^(01|02|03|03|04|04|09|12|20|21|22|23|33|29|30|31|32)$")) //12320
            {
                // NatAss must equal one listed code exactly. "01" passes; "1" and "05" fail.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "11930", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnNatAss,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnNatAss,ASCII=" + record.NatAss + ",Var=Sexe" });
            }

            //TypeContratCompl
            if (!Regex.IsMatch(record.TypeContratCompl, "^[0-9]{2}$")) //40110
            {
                // TypeContratCompl needs exactly two digits, so "07" passes and "7" or "007"
                // fails.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "12162", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnTypeContratCompl,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnTypeContratCompl,ASCII=" + record.TypeContratCompl + ",Var=Sexe" });
            }

            //JustifExOTM
            ret &= ControleRsfOqnJustifExoTM(record.JustifExoTM, record.TypeEnrgt, "12360", errors); //12360

            //CodePec
            if (!Regex.IsMatch(record.CodePec, "^[0-9]{3}$")) //40158
            {
                // CodePec needs exactly three digits, for example "050". A two-digit "50" fails.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "12558", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnCodePec,", PlusInfos = "Indiv " + record.TypeEnrgt + " CodePec,ASCII=" + record.CodePec + ",Var=CodePec" });
            }

            //CodeGdRegime
            if (!Regex.IsMatch(record.CodeGdRegime, "^[0-9]{3}$")) //13464
            {
                // CodeGdRegime follows the same three-digit rule, checked on its own.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "12888", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnCodeGdRegime,", PlusInfos = "Indiv " + record.TypeEnrgt + " CodeGdRegime,ASCII=" + record.CodeGdRegime + ",Var=CodePec" });
            }

            //DateNaisse
            isDateNaissEmpty = false;
            if (string.IsNullOrWhiteSpace(record.DateNaiss))
            {
                // A blank date (null, empty or only whitespace) is reported here as missing. The
                // flag stops the format error below from being added as well.
                isDateNaissEmpty = true;
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "12920", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnDateNaissVIDE,", PlusInfos = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnDateNaissVIDE," });
            }
            // The parse also runs for a blank value, but its result is then ignored. Exact
            // "yyyyMMdd" with DateTimeStyles.None needs eight digits that form a real calendar
            // date: "20240229" parses, while "20230229" and "2024-02-29" fail.
            isDateNaissValid = DateTime.TryParseExact(record.DateNaiss, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
            if (!isDateNaissEmpty && !isDateNaissValid)
            {
                // Reached only for a non-blank value that fails to parse. A blank value gives only
                // the missing-date error, and "19991340" gives only this format error.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "13196", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnDateNaiss,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnDateNaiss,ASCII=" + record.DateNaiss + ",Var=DateNaiss" });
            }

            //RangNaiss
            if (!Regex.IsMatch(record.RangNaiss, "^[1-3]$")) //14020
            {
                // RangNaiss must be a single digit from 1 to 3, so "0" and "4" fail.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "13618", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnRangNaiss,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnRangNaiss,ASCII=" + record.RangNaiss + ",Var=CodePec" });
            }

            //DateEntree
            isDateEntreeEmpty = false;
            if (string.IsNullOrWhiteSpace(record.DateEntree))
            {
                // DateEntree follows the same two-step pattern as DateNaiss: a blank value gives
                // only the missing-date error.
                isDateEntreeEmpty = true;
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "13770", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnDateEntreeVIDE,", PlusInfos = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnDateEntreeVIDE," });
            }
            isDateEntreeValid = DateTime.TryParseExact(record.DateEntree, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
            if (!isDateEntreeEmpty && !isDateEntreeValid)
            {
                // Reached only for a non-blank DateEntree that does not parse as yyyyMMdd.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "13856", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnDateEntree,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnDateEntree,ASCII=" + record.DateEntree + ",Var=DateNaiss" });
            }

            //DateSortie
            if (!string.IsNullOrWhiteSpace(record.DateSortie) && !DateTime.TryParseExact(record.DateSortie, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            {
                // DateSortie is optional: a blank value passes without error, and because &&
                // short-circuits, parsing is attempted only for a non-blank value.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "14038", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnDateSortie,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnDateSortie,ASCII=" + record.DateSortie + ",Var=DateNaiss" });
            }

            //CodePostal
            if (string.IsNullOrWhiteSpace(record.CodePostal))
            {
                // Because of the else-if, a postal code yields at most one error: either missing
                // or badly formatted.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "14190", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnCodePostalVIDE,", PlusInfos = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnCodePostalVIDE," });
            }
            else if (!Regex.IsMatch(record.CodePostal, "^([0-9]{5}|999)$")) //926
            {
                // A postal code must be five digits or the literal "999". "75001" and "999" pass;
                // "7500" and "9999" fail.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "14268", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnCodePostal,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnCodePostal,ASCII=" + record.CodePostal + ",Var=CodePec" });
            }

            //TotBaseRemb
            if (!Regex.IsMatch(record.TotBaseRemb, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                // The amount pattern needs exactly 13 characters: A, C or E, then eleven digits,
                // then a final digit or N. "A000000012345" and "A00000001234N" pass;
                // "A00000001234" (too short) and "B000000012345" fail. The next seven amount
                // fields use the same pattern, each with its own Code.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "14430", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnTotBaseRemb,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnTotBaseRemb,ASCII=" + record.TotBaseRemb + ",Var=CodePec" });
            }

            //TotRembAMO
            if (!Regex.IsMatch(record.TotRembAMO, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                // Same 13-character amount pattern, applied to TotRembAMO.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "14596", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnTotRembAMO,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnTotRembAMO,ASCII=" + record.TotRembAMO + ",Var=CodePec" });
            }

            //TotHonoFact
            if (!Regex.IsMatch(record.TotHonoFact, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                // Same amount pattern, applied to TotHonoFact.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "14732", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnTotHonoFact,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnTotHonoFact,ASCII=" + record.TotHonoFact + ",Var=CodePec" });
            }

            //TotHonoRembAM
            if (!Regex.IsMatch(record.TotHonoRembAM, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                // Same amount pattern, applied to TotHonoRembAM.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "14988", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnTotHonoRembAM,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnTotHonoRembAM,ASCII=" + record.TotHonoRembAM + ",Var=CodePec" });
            }

            //TotPartAvtOC
            if (!Regex.IsMatch(record.TotPartAvtOC, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                // Same amount pattern, applied to TotPartAvtOC.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "15264", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnTotPartAvtOC,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnTotPartAvtOC,ASCII=" + record.TotPartAvtOC + ",Var=CodePec" });
            }

            //TotRembOCPourPH
            if (!Regex.IsMatch(record.TotRembOCPourPH, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                // Same amount pattern, applied to TotRembOCPourPH.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "15536", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnTotRembOCPourPH,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnTotRembOCPourPH,ASCII=" + record.TotRembOCPourPH + ",Var=CodePec" });
            }

            //TotRembOCPourHono
            if (!Regex.IsMatch(record.TotRembOCPourHono, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                // Same amount pattern, applied to TotRembOCPourHono.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "15712", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnTotRembOCPourHono,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnTotRembOCPourHono,ASCII=" + record.TotRembOCPourHono + ",Var=CodePec" });
            }

            //MntTotFactPH
            if (!Regex.IsMatch(record.MntTotFactPH, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                // Same amount pattern, applied to MntTotFactPH.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "15922", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnMntTotFactPH,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnMntTotFactPH,ASCII=" + record.MntTotFactPH + ",Var=CodePec" });
            }

            //EtatLiquidFact
            if (!Regex.IsMatch(record.EtatLiquidFact, "^(0|1|2|3)$")) //40332
            {
                // EtatLiquidFact must be a single digit from 0 to 3.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "16146", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnEtatLiquidFact,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnEtatLiquidFact,ASCII=" + record.EtatLiquidFact + ",Var=CodePec" });
            }

            //BenefCMU
            if (!Regex.IsMatch(record.BenefCMU, "^(0|1)$")) //40556
            {
                // BenefCMU accepts only "0" or "1".
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "16362", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnBenefCMU,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnBenefCMU,ASCII=" + record.BenefCMU + ",Var=CodePec" });
            }

            //CodeGestion
            if (!Regex.IsMatch(record.CodeGestion, "^(A|S|D|P)$")) //17192
            {
                // CodeGestion must be exactly one uppercase letter among A, S, D and P. Lowercase
                // letters fail.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "16610", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnCodeGestion,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnCodeGestion,ASCII=" + record.CodeGestion + ",Var=CodePec" });
            }

            //NumFactMere
            if (!Regex.IsMatch(record.NumFactMere.Trim(), "^?.{0,20}$")) //40580
            {
                // NumFactMere is trimmed before matching, so surrounding spaces do not count
                // toward the pattern. PlusInfos still shows the untrimmed value.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "16832", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnNumFactMereSpec,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnNumFactMereSpec,ASCII=" + record.NumFactMere + ",Var=CodePec" });
            }

            //NumOrgCompl
            if (!Regex.IsMatch(record.NumOrgCompl, "^(01|02|03|04|05|06|07|08|09|10)$")) //17354
            {
                // NumOrgCompl must be a two-digit code from 01 to 10. "10" passes; "1" and "11"
                // fail.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "17036", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnNumOrgCompl,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnNumOrgCompl,ASCII=" + record.NumOrgCompl + ",Var=CodePec" });
            }

            //NumAcc
            if (!Regex.IsMatch(record.NumAcc, "^[0-9]{14}$")) //2490
            {
                // NumAcc must be exactly fourteen digits, with no spaces or separators.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "17222", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnNumAcc,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnNumAcc,ASCII=" + record.NumAcc + ",Var=CodePec" });
            }

            //Art51
            if (!Regex.IsMatch(record.Art51, "^(0|10)$")) //24450
            {
                // Art51 accepts only "0" or "10". "1" and "00" fail.
                ret = false;
                errors.Add(new Error { Type = "38622", Code = "17392", Message = "Indiv " + record.TypeEnrgt + " PasConf ControleRsfOqnArt51,", PlusInfos = "Indiv " + record.TypeEnrgt + " ControleRsfOqnArt51,ASCII=" + record.Art51 + ",Var=CodePec" });
            }

            // The result is true only when every check above passed. The caller reads this result
            // together with the errors list.
            return ret;
        }
        #endregion
    }
}

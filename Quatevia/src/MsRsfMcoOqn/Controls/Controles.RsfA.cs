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
        /// Runs every normative check on one record and appends one Error per failed check to d.
        /// Checks are not short-circuited, so a record with several bad fields reports all of them
        /// in one pass. ret is cleared by any failure and never set back to true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ValidateRecord(RsfA c, ref List<Error> d)
        {
            bool ret = true, testOK;
            bool b1=false, b2=false, b3=false, b4=false;

            // The FINESS referential lookup runs only when the format check passed. A malformed
            // value therefore yields one format error rather than a second, misleading "not in
            // referential" error.
            testOK = ControleRsfOqnFormatFinessPmsi(c.FinessPmsi, c.TypeEnrgt,"11490", d); //11490
            ret &= testOK;
            if (testOK)
            {
                testOK = ControleRsfOqnFinessPmsiReferentiel(c.FinessPmsi, c.TypeEnrgt, "11502", d); //11502
                ret &= testOK;
            }
            
            // "ret &=" rather than "ret =" keeps an earlier failure from being overwritten by a
            // later success.
            ret &= ControleRsfOqnNumRss(c.NumRss, c.TypeEnrgt,"11514", d); //11514
            
            ret &= ControleRsfOqnNumImmatAss(c.NumImmatAss, c.TypeEnrgt,"11526", d); //11526

            ret &= ControleRsfOqnCleImmatAss(c.CleNumImmat, c.TypeEnrgt,"11538", d); //11538

            ret &= ControleRsfOqnRangBenef(c.RgBenef, c.TypeEnrgt,"11550", d); //11550
            
            ret &= ControleRsfOqnNumFacture(c.NumFact, c.TypeEnrgt,"11562", d); //11562
            
            ret &= ControleRsfOqnNumImmatIndivid(c.NumImmatInd, c.TypeEnrgt,"11574", d); //11574

            ret &= ControleRsfOqnCleImmatIndivid(c.CleNumImmatInd, c.TypeEnrgt,"11586", d); //11586
            
            // dt is only the out target required by TryParseExact. The parsed values are
            // discarded, and the same variable is reused for every date.
            DateTime dt;

            //Sexe
            if (!Regex.IsMatch(c.Sexe, "^(0|1|2)$")) //11610
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "11598", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnSexe,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnSexe,ASCII=" + c.Sexe + ",Var=Sexe" });
            }

            //CodeCivil
            if (!Regex.IsMatch(c.CodeCivil, "^(0|1|2)$")) //11610
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "11628", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnCodeCivil,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnCodeCivil,ASCII=" + c.CodeCivil + ",Var=Sexe" });
            }

            //NatOpe
            if (!Regex.IsMatch(c.NatOpe, "^(B0|B1|B2|D0|DI|PE|PV|T0|T1|T2|X0|V0|V2|Z0|Z1|Z2)$")) //12140
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "11730", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnNatOpe,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnNatOpe,ASCII=" + c.NatOpe + ",Var=Sexe" });
            }

            //NatAss
            if (!Regex.IsMatch(c.NatAss, "^(01|02|03|03|04|04|09|12|20|21|22|23|33|29|30|31|32)$")) //12320
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "11930", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnNatAss,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnNatAss,ASCII=" + c.NatAss + ",Var=Sexe" });
            }

            //TypeContratCompl
            if (!Regex.IsMatch(c.TypeContratCompl, "^[0-9]{2}$")) //40110
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "12162", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnTypeContratCompl,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnTypeContratCompl,ASCII=" + c.TypeContratCompl + ",Var=Sexe" });
            }

            //JustifExOTM
            ret &= ControleRsfOqnJustifExoTM(c.JustifExoTM, c.TypeEnrgt, "12360", d); //12360

            //CodePec
            if (!Regex.IsMatch(c.CodePec, "^[0-9]{3}$")) //40158
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "12558", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnCodePec,", PlusInfos = "Indiv " + c.TypeEnrgt + " CodePec,ASCII=" + c.CodePec + ",Var=CodePec" });
            }

            //CodeGdRegime
            if (!Regex.IsMatch(c.CodeGdRegime, "^[0-9]{3}$")) //13464
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "12888", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnCodeGdRegime,", PlusInfos = "Indiv " + c.TypeEnrgt + " CodeGdRegime,ASCII=" + c.CodeGdRegime + ",Var=CodePec" });
            }

            //DateNaisse
            b1 = false;
            if (string.IsNullOrWhiteSpace(c.DateNaiss))
            {
                b1 = true;
                ret = false;
                d.Add(new Error { Type = "38622", Code = "12920", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnDateNaissVIDE,", PlusInfos = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnDateNaissVIDE," });
            }
            // Accepts exactly eight digits in year, month, day order, and the day must exist in
            // the calendar. "20230230" is rejected because February has no 30th. With
            // DateTimeStyles.None, surrounding spaces also make the parse fail.
            b2 = DateTime.TryParseExact(c.DateNaiss, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
            if (!b1 && !b2)
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "13196", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnDateNaiss,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnDateNaiss,ASCII=" + c.DateNaiss + ",Var=DateNaiss" });
            }

            //RangNaiss
            if (!Regex.IsMatch(c.RangNaiss, "^[1-3]$")) //14020
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "13618", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnRangNaiss,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnRangNaiss,ASCII=" + c.RangNaiss + ",Var=CodePec" });
            }

            //DateEntree
            b3 = false;
            if (string.IsNullOrWhiteSpace(c.DateEntree))
            {
                b3 = true;
                ret = false;
                d.Add(new Error { Type = "38622", Code = "13770", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnDateEntreeVIDE,", PlusInfos = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnDateEntreeVIDE," });
            }
            b4 = DateTime.TryParseExact(c.DateEntree, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
            if (!b3 && !b4)
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "13856", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnDateEntree,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnDateEntree,ASCII=" + c.DateEntree + ",Var=DateNaiss" });
            }

            //DateSortie
            if (!string.IsNullOrWhiteSpace(c.DateSortie) && !DateTime.TryParseExact(c.DateSortie, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "14038", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnDateSortie,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnDateSortie,ASCII=" + c.DateSortie + ",Var=DateNaiss" });
            }

            //CodePostal
            if (string.IsNullOrWhiteSpace(c.CodePostal))
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "14190", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnCodePostalVIDE,", PlusInfos = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnCodePostalVIDE," });
            }
            else if (!Regex.IsMatch(c.CodePostal, "^([0-9]{5}|999)$")) //926
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "14268", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnCodePostal,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnCodePostal,ASCII=" + c.CodePostal + ",Var=CodePec" });
            }

            //TotBaseRemb
            if (!Regex.IsMatch(c.TotBaseRemb, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "14430", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnTotBaseRemb,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnTotBaseRemb,ASCII=" + c.TotBaseRemb + ",Var=CodePec" });
            }

            //TotRembAMO
            if (!Regex.IsMatch(c.TotRembAMO, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "14596", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnTotRembAMO,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnTotRembAMO,ASCII=" + c.TotRembAMO + ",Var=CodePec" });
            }

            //TotHonoFact
            if (!Regex.IsMatch(c.TotHonoFact, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "14732", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnTotHonoFact,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnTotHonoFact,ASCII=" + c.TotHonoFact + ",Var=CodePec" });
            }

            //TotHonoRembAM
            if (!Regex.IsMatch(c.TotHonoRembAM, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "14988", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnTotHonoRembAM,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnTotHonoRembAM,ASCII=" + c.TotHonoRembAM + ",Var=CodePec" });
            }

            //TotPartAvtOC
            if (!Regex.IsMatch(c.TotPartAvtOC, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "15264", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnTotPartAvtOC,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnTotPartAvtOC,ASCII=" + c.TotPartAvtOC + ",Var=CodePec" });
            }

            //TotRembOCPourPH
            if (!Regex.IsMatch(c.TotRembOCPourPH, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "15536", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnTotRembOCPourPH,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnTotRembOCPourPH,ASCII=" + c.TotRembOCPourPH + ",Var=CodePec" });
            }

            //TotRembOCPourHono
            if (!Regex.IsMatch(c.TotRembOCPourHono, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "15712", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnTotRembOCPourHono,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnTotRembOCPourHono,ASCII=" + c.TotRembOCPourHono + ",Var=CodePec" });
            }

            //MntTotFactPH
            if (!Regex.IsMatch(c.MntTotFactPH, "^(A|C|E)[0-9]{11}[0-9N]{1}$")) //4926
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "15922", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnMntTotFactPH,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnMntTotFactPH,ASCII=" + c.MntTotFactPH + ",Var=CodePec" });
            }

            //EtatLiquidFact
            if (!Regex.IsMatch(c.EtatLiquidFact, "^(0|1|2|3)$")) //40332
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "16146", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnEtatLiquidFact,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnEtatLiquidFact,ASCII=" + c.EtatLiquidFact + ",Var=CodePec" });
            }

            //BenefCMU
            if (!Regex.IsMatch(c.BenefCMU, "^(0|1)$")) //40556
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "16362", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnBenefCMU,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnBenefCMU,ASCII=" + c.BenefCMU + ",Var=CodePec" });
            }

            //CodeGestion
            if (!Regex.IsMatch(c.CodeGestion, "^(A|S|D|P)$")) //17192
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "16610", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnCodeGestion,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnCodeGestion,ASCII=" + c.CodeGestion + ",Var=CodePec" });
            }

            //NumFactMere
            if (!Regex.IsMatch(c.NumFactMere.Trim(), "^?.{0,20}$")) //40580
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "16832", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnNumFactMereSpec,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnNumFactMereSpec,ASCII=" + c.NumFactMere + ",Var=CodePec" });
            }

            //NumOrgCompl
            if (!Regex.IsMatch(c.NumOrgCompl, "^(01|02|03|04|05|06|07|08|09|10)$")) //17354
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "17036", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnNumOrgCompl,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnNumOrgCompl,ASCII=" + c.NumOrgCompl + ",Var=CodePec" });
            }

            //NumAcc
            if (!Regex.IsMatch(c.NumAcc, "^[0-9]{14}$")) //2490
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "17222", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnNumAcc,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnNumAcc,ASCII=" + c.NumAcc + ",Var=CodePec" });
            }

            //Art51
            if (!Regex.IsMatch(c.Art51, "^(0|10)$")) //24450
            {
                ret = false;
                d.Add(new Error { Type = "38622", Code = "17392", Message = "Indiv " + c.TypeEnrgt + " PasConf ControleRsfOqnArt51,", PlusInfos = "Indiv " + c.TypeEnrgt + " ControleRsfOqnArt51,ASCII=" + c.Art51 + ",Var=CodePec" });
            }

            return ret;
        }
        #endregion
    }
}

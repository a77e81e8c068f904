/*
 * Validates one fixed-width hospital stay record and turns it into an anonymized output line.
 * CreateAno upper-cases and truncates the input text, maps it onto the FMT_VIDHOSP_V014 structure,
 * builds a control block from a string of '0' characters, and then calls each method named in
 * FctCleTab by reflection, in list order. Each check reads fields of VidHospParam and writes a
 * status code into CtlVarUtilis: "0" means accepted, "1" rejected, "2" a value made only of zeros,
 * and "4" a bad check key or a blank hospitalization date. The key checks and
 * BuildReconstitutedKey read statuses set by earlier checks, and GenAno, listed last, concatenates
 * statuses, field values and pseudonyms into AnoHospStr.
 */
using System;
using System.Text;
using Quatevia.Magiclib.FORMATS;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Quatevia.Magiclib {
    /// <summary>
    /// Keeps the parsed record and its check results in fields between calls. The checks only give
    /// meaningful results after CreateAno has filled both structures for the current record.
    /// </summary>
    public class VidHospV014 : VidHospBase {
        /// <summary>
        /// Names of the check methods, in the order CreateAno invokes them. They are resolved by
        /// name at run time, so renaming a method also requires renaming its entry here.
        /// </summary>
        private string[] FctCleTab;
        /// <summary>
        /// Input record produced by CreateAno from VidHospStr. Every check reads its fields as
        /// strings.
        /// </summary>
        private FMT_VIDHOSP_V014 VidHospParam;
        /// <summary>
        /// Status block with one field per check. It is filled from a string of '0' characters
        /// before the checks run, so a field that no check writes keeps that initial content.
        /// </summary>
        private FMT_CTL_VAR_V014 CtlVarUtilis;

        /// <summary>
        /// Treats DATE_SORTIE as DDMMYYYY. Eight zeros or a blank value are accepted; any other
        /// value is accepted only if its day, month and year form a real calendar date.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlDateSortie() {
            try {
                // The zero test runs first, so "00000000" never reaches the DateTime constructor,
                // which would reject a zero month.
                if (Regex.IsMatch(VidHospParam.DATE_SORTIE, "^0{8}$") || string.IsNullOrEmpty(VidHospParam.DATE_SORTIE.Trim())) {
                    CtlVarUtilis.RET_CTL_DATE_SORTIE = "0";
                } else {
                    // The DateTime is built only to test the date. For "31022020" the call is
                    // DateTime(2020, 2, 31), which throws, while "29022020" succeeds because 2020
                    // is a leap year. A value shorter than eight characters makes Substring throw,
                    // and non-digits make Int32.Parse throw.
                    DateTime dt = new DateTime(Int32.Parse(VidHospParam.DATE_SORTIE.Substring(4, 4)), Int32.Parse(VidHospParam.DATE_SORTIE.Substring(2, 2)), Int32.Parse(VidHospParam.DATE_SORTIE.Substring(0, 2)));
                    CtlVarUtilis.RET_CTL_DATE_SORTIE = "0";
                }
            } catch (Exception ex) {
                // Every failure, whether it comes from Substring, Int32.Parse or the DateTime
                // constructor, becomes status "1".
                CtlVarUtilis.RET_CTL_DATE_SORTIE = "1";
            }
        }

        /// <summary>
        /// Applies the same DDMMYYYY rule to DATE_ENTREE. Unlike CtlDatHospit, this check accepts a
        /// blank value instead of flagging it "4".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlDateEntree() {
            try {
                if (Regex.IsMatch(VidHospParam.DATE_ENTREE, "^0{8}$") || string.IsNullOrEmpty(VidHospParam.DATE_ENTREE.Trim())) {
                    CtlVarUtilis.RET_CTL_DATE_ENTREE = "0";
                } else {
                    DateTime dt = new DateTime(Int32.Parse(VidHospParam.DATE_ENTREE.Substring(4, 4)), Int32.Parse(VidHospParam.DATE_ENTREE.Substring(2, 2)), Int32.Parse(VidHospParam.DATE_ENTREE.Substring(0, 2)));
                    CtlVarUtilis.RET_CTL_DATE_ENTREE = "0";
                }
            } catch (Exception ex) {
                CtlVarUtilis.RET_CTL_DATE_ENTREE = "1";
            }
        }

        /// <summary>
        /// DATE_FACT_AMO follows the DDMMYYYY rule. For example, "15032021" becomes DateTime(2021,
        /// 3, 15) and yields "0".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlDateFactAmo() {
            try {
                if (Regex.IsMatch(VidHospParam.DATE_FACT_AMO, "^0{8}$") || string.IsNullOrEmpty(VidHospParam.DATE_FACT_AMO.Trim())) {
                    CtlVarUtilis.RET_CTL_DATE_FACT_AMO = "0";
                } else {
                    DateTime dt = new DateTime(Int32.Parse(VidHospParam.DATE_FACT_AMO.Substring(4, 4)), Int32.Parse(VidHospParam.DATE_FACT_AMO.Substring(2, 2)), Int32.Parse(VidHospParam.DATE_FACT_AMO.Substring(0, 2)));
                    CtlVarUtilis.RET_CTL_DATE_FACT_AMO = "0";
                }
            } catch (Exception ex) {
                CtlVarUtilis.RET_CTL_DATE_FACT_AMO = "1";
            }
        }

        /// <summary>
        /// For DATE_FACT_AMC, "01132021" yields "1" because month 13 makes the DateTime constructor
        /// throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlDateFactAmc() {
            try {
                if (Regex.IsMatch(VidHospParam.DATE_FACT_AMC, "^0{8}$") || string.IsNullOrEmpty(VidHospParam.DATE_FACT_AMC.Trim())) {
                    CtlVarUtilis.RET_CTL_DATE_FACT_AMC = "0";
                } else {
                    DateTime dt = new DateTime(Int32.Parse(VidHospParam.DATE_FACT_AMC.Substring(4, 4)), Int32.Parse(VidHospParam.DATE_FACT_AMC.Substring(2, 2)), Int32.Parse(VidHospParam.DATE_FACT_AMC.Substring(0, 2)));
                    CtlVarUtilis.RET_CTL_DATE_FACT_AMC = "0";
                }
            } catch (Exception ex) {
                CtlVarUtilis.RET_CTL_DATE_FACT_AMC = "1";
            }
        }

        /// <summary>
        /// For DATE_FACT_PATIENT, a value made only of spaces trims to empty and is accepted as
        /// "0".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlDateFactPatient() {
            try {
                if (Regex.IsMatch(VidHospParam.DATE_FACT_PATIENT, "^0{8}$") || string.IsNullOrEmpty(VidHospParam.DATE_FACT_PATIENT.Trim())) {
                    CtlVarUtilis.RET_CTL_DATE_FACT_PATIENT = "0";
                } else {
                    DateTime dt = new DateTime(Int32.Parse(VidHospParam.DATE_FACT_PATIENT.Substring(4, 4)), Int32.Parse(VidHospParam.DATE_FACT_PATIENT.Substring(2, 2)), Int32.Parse(VidHospParam.DATE_FACT_PATIENT.Substring(0, 2)));
                    CtlVarUtilis.RET_CTL_DATE_FACT_PATIENT = "0";
                }
            } catch (Exception ex) {
                CtlVarUtilis.RET_CTL_DATE_FACT_PATIENT = "1";
            }
        }

        /// <summary>
        /// For DATE_PAI_AMO, "ab012020" yields "1" because Int32.Parse("ab") throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlDatePaiAmo() {
            try {
                if (Regex.IsMatch(VidHospParam.DATE_PAI_AMO, "^0{8}$") || string.IsNullOrEmpty(VidHospParam.DATE_PAI_AMO.Trim())) {
                    CtlVarUtilis.RET_CTL_DATE_PAI_AMO = "0";
                } else {
                    DateTime dt = new DateTime(Int32.Parse(VidHospParam.DATE_PAI_AMO.Substring(4, 4)), Int32.Parse(VidHospParam.DATE_PAI_AMO.Substring(2, 2)), Int32.Parse(VidHospParam.DATE_PAI_AMO.Substring(0, 2)));
                    CtlVarUtilis.RET_CTL_DATE_PAI_AMO = "0";
                }
            } catch (Exception ex) {
                CtlVarUtilis.RET_CTL_DATE_PAI_AMO = "1";
            }
        }

        /// <summary>
        /// For DATE_PAI_AMC, "00012020" is not all zeros, so it reaches DateTime(2020, 1, 0), which
        /// throws and yields "1".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlDatePaiAmc() {
            try {
                if (Regex.IsMatch(VidHospParam.DATE_PAI_AMC, "^0{8}$") || string.IsNullOrEmpty(VidHospParam.DATE_PAI_AMC.Trim())) {
                    CtlVarUtilis.RET_CTL_DATE_PAI_AMC = "0";
                } else {
                    DateTime dt = new DateTime(Int32.Parse(VidHospParam.DATE_PAI_AMC.Substring(4, 4)), Int32.Parse(VidHospParam.DATE_PAI_AMC.Substring(2, 2)), Int32.Parse(VidHospParam.DATE_PAI_AMC.Substring(0, 2)));
                    CtlVarUtilis.RET_CTL_DATE_PAI_AMC = "0";
                }
            } catch (Exception ex) {
                CtlVarUtilis.RET_CTL_DATE_PAI_AMC = "1";
            }
        }

        /// <summary>
        /// For DATE_PAI_PATIENT, only the first eight characters are parsed, so "150320219" is read
        /// as 15, 03 and 2021 and yields "0".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlDatePaiPatient() {
            try {
                if (Regex.IsMatch(VidHospParam.DATE_PAI_PATIENT, "^0{8}$") || string.IsNullOrEmpty(VidHospParam.DATE_PAI_PATIENT.Trim())) {
                    CtlVarUtilis.RET_CTL_DATE_PAI_PATIENT = "0";
                } else {
                    DateTime dt = new DateTime(Int32.Parse(VidHospParam.DATE_PAI_PATIENT.Substring(4, 4)), Int32.Parse(VidHospParam.DATE_PAI_PATIENT.Substring(2, 2)), Int32.Parse(VidHospParam.DATE_PAI_PATIENT.Substring(0, 2)));
                    CtlVarUtilis.RET_CTL_DATE_PAI_PATIENT = "0";
                }
            } catch (Exception ex) {
                CtlVarUtilis.RET_CTL_DATE_PAI_PATIENT = "1";
            }
        }

        /// <summary>
        /// Accepts exactly one character, 0, 1 or 2. The anchors make values such as "01" or " 1"
        /// fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlTopEclatflux() {
            CtlVarUtilis.RET_CTL_TOP_ECLAT_FLUX = Regex.IsMatch(VidHospParam.TOP_ECLAT_FLUX, "^(0|1|2){1}$") ? "0" : "1";
        }

        /// <summary>
        /// Accepts a single digit from 0 to 3. The field is not trimmed here, so any padding space
        /// makes it fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlregimPrestAssurr() {
            CtlVarUtilis.RET_CTL_REGIM_PRESTA_ASSUR = Regex.IsMatch(VidHospParam.REGIM_PRESTA_ASSUR, "^[0-3]{1}$") ? "0" : "1";
        }

        /// <summary>
        /// Applies the same single-digit 0-to-3 rule to ATTEST_DROIT_DELIVREE_PAR.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlAttestDroitDelivPar() {
            CtlVarUtilis.RET_CTL_ATTEST_DROIT_DELIVREE_PAR = Regex.IsMatch(VidHospParam.ATTEST_DROIT_DELIVREE_PAR, "^[0-3]{1}$") ? "0" : "1";
        }

        /// <summary>
        /// DATE_DEBUT_VALID_PEC uses the shared DDMMYYYY rule. GenAno writes its status right after
        /// the DATE_PEC status.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlDateDebValidPec() {
            try {
                if (Regex.IsMatch(VidHospParam.DATE_DEBUT_VALID_PEC, "^0{8}$") || string.IsNullOrEmpty(VidHospParam.DATE_DEBUT_VALID_PEC.Trim())) {
                    CtlVarUtilis.RET_CTL_DATE_DEBUT_VALID_PEC = "0";
                } else {
                    DateTime dt = new DateTime(Int32.Parse(VidHospParam.DATE_DEBUT_VALID_PEC.Substring(4, 4)), Int32.Parse(VidHospParam.DATE_DEBUT_VALID_PEC.Substring(2, 2)), Int32.Parse(VidHospParam.DATE_DEBUT_VALID_PEC.Substring(0, 2)));
                    CtlVarUtilis.RET_CTL_DATE_DEBUT_VALID_PEC = "0";
                }
            } catch (Exception ex) {
                CtlVarUtilis.RET_CTL_DATE_DEBUT_VALID_PEC = "1";
            }
        }

        /// <summary>
        /// Checks DATE_PEC with the DDMMYYYY rule and writes the result to RET_CTL_DATE_PEC.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlPecEtabLe() {
            try {
                if (Regex.IsMatch(VidHospParam.DATE_PEC, "^0{8}$") || string.IsNullOrEmpty(VidHospParam.DATE_PEC.Trim())) {
                    CtlVarUtilis.RET_CTL_DATE_PEC = "0";
                } else {
                    DateTime dt = new DateTime(Int32.Parse(VidHospParam.DATE_PEC.Substring(4, 4)), Int32.Parse(VidHospParam.DATE_PEC.Substring(2, 2)), Int32.Parse(VidHospParam.DATE_PEC.Substring(0, 2)));
                    CtlVarUtilis.RET_CTL_DATE_PEC = "0";
                }
            } catch (Exception ex) {
                CtlVarUtilis.RET_CTL_DATE_PEC = "1";
            }
        }

        /// <summary>
        /// Accepts a single digit from 0 to 4, untrimmed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNatPieceJustDroit() {
            CtlVarUtilis.RET_CTL_NAT_PIECE_JUST_DROIT = Regex.IsMatch(VidHospParam.NAT_PIECE_JUST_DROIT, "^(0|1|2|3|4){1}$") ? "0" : "1";
        }

        /// <summary>
        /// Runs after CtlNirBenef and may rewrite the status it set. Status "2" (all zeros) becomes
        /// "0" for both the number and its key, so a zero beneficiary number counts as accepted
        /// from here on. Status "1" only marks the key rejected. Status "0" triggers the modulo-97
        /// key comparison, and a mismatch downgrades the number's status to "4".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CltNirBenefKey() {
            if (CtlVarUtilis.RET_CTL_NIR_BENEF == "2") {
                CtlVarUtilis.RET_CTL_NIR_BENEF = "0";
                CtlVarUtilis.RET_CTL_CLE_NIR_BENEF = "0";
            } else {
                if (CtlVarUtilis.RET_CTL_NIR_BENEF != "0") {
                    CtlVarUtilis.RET_CTL_CLE_NIR_BENEF = "1";
                } else {
                    // Left-pads the trimmed key with '0', so a one-digit key "7" is compared as
                    // "07" and a blank key becomes "00".
                    string CleNIRTrouve = VidHospParam.CLE_NIR_BENEF.Trim().PadLeft(2, '0');

                    if (Regex.IsMatch(CleNIRTrouve, "^[0-9]{2}$")) {
                        // Replacing "2A" with "19" and "2B" with "18" leaves 13 digits, because
                        // CtlNirBenef's pattern already allowed only digits elsewhere.
                        // Convert.ToInt64 therefore always receives digits here.
                        long valNIR = Convert.ToInt64(VidHospParam.NIR_BENEF.Replace("2A", "19").Replace("2B", "18"));
                        long cleCalculee = 0;
                        // The expected key is 97 minus the number mod 97. For "1000000000000",
                        // 10^12 mod 97 is 50, so the expected key is 47; a remainder of 0 gives
                        // 97.
                        Math.DivRem(valNIR, 97, out cleCalculee);
                        cleCalculee = 97 - cleCalculee;
                        long valCleRecalculee = Convert.ToInt64(CleNIRTrouve);
                        // The comparison is numeric, so a key written "07" matches a computed 7.
                        CtlVarUtilis.RET_CTL_CLE_NIR_BENEF = valCleRecalculee == cleCalculee ? "0" : "1";
                    } else {
                        CtlVarUtilis.RET_CTL_CLE_NIR_BENEF = "1";
                    }

                    // This point is only reached when the number passed its format check, so "4"
                    // marks a well-formed number whose key did not match.
                    if (CtlVarUtilis.RET_CTL_CLE_NIR_BENEF != "0") {
                        CtlVarUtilis.RET_CTL_NIR_BENEF = "4";
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same flow as CltNirBenefKey for INS and CLE_INS, reading the status that
        /// CheckIns set just before it in FctCleTab.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlInsKey() {
            if (CtlVarUtilis.RET_CTL_INS == "2") {
                CtlVarUtilis.RET_CTL_INS = "0";
                CtlVarUtilis.RET_CTL_CLE_INS = "0";
            } else {
                if (CtlVarUtilis.RET_CTL_INS != "0") {
                    CtlVarUtilis.RET_CTL_CLE_INS = "1";
                } else {
                    string CleINSTrouve = VidHospParam.CLE_INS.Trim().PadLeft(2, '0');

                    if (Regex.IsMatch(CleINSTrouve, "^[0-9]{2}$")) {
                        long valINS = Convert.ToInt64(VidHospParam.INS.Replace("2A", "19").Replace("2B", "18"));
                        long cleCalculee = 0;
                        // Same rule as for the beneficiary number: a value whose remainder is 12
                        // needs the key 85.
                        Math.DivRem(valINS, 97, out cleCalculee);
                        cleCalculee = 97 - cleCalculee;
                        long valCleRecalculee = Convert.ToInt64(CleINSTrouve);
                        CtlVarUtilis.RET_CTL_CLE_INS = valCleRecalculee == cleCalculee ? "0" : "1";
                    } else {
                        CtlVarUtilis.RET_CTL_CLE_INS = "1";
                    }

                    if (CtlVarUtilis.RET_CTL_CLE_INS != "0") {
                        CtlVarUtilis.RET_CTL_INS = "4";
                    }
                }
            }
        }

        /// <summary>
        /// Returns "2" for one to fifteen zeros and "1" for anything that fails the pattern.
        /// Returns "0" for thirteen characters: a first digit of 1, 2, 5 or 7, then either twelve
        /// digits or four digits, "2A" or "2B", and six digits. "1234567890123" passes;
        /// "3234567890123" fails on its first digit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNirBenef() {
            CtlVarUtilis.RET_CTL_NIR_BENEF = Regex.IsMatch(VidHospParam.NIR_BENEF, "^0{1,15}$") ? "2" : Regex.IsMatch(VidHospParam.NIR_BENEF, "^[1257]([0-9]{12}|[0-9]{4}2[AB][0-9]{6})$") ? "0" : "1";
        }

        /// <summary>
        /// Applies the same three-way rule to INS. The zero test runs first, so "0000000000000"
        /// yields "2", not "0".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckIns() {
            CtlVarUtilis.RET_CTL_INS = Regex.IsMatch(VidHospParam.INS, "^0{1,15}$") ? "2" : Regex.IsMatch(VidHospParam.INS, "^[1257]([0-9]{12}|[0-9]{4}2[AB][0-9]{6})$") ? "0" : "1";
        }

        /// <summary>
        /// Accepts nine characters: a two-character prefix that is "2A", "2B", two digits, or "9"
        /// followed by A to F or 1 to 6, then seven digits. "2A1234567" and "9B1234567" pass;
        /// "2C1234567" fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlFinessPmsi() {
            CtlVarUtilis.RET_CTL_FINESS_PMSI = Regex.IsMatch(VidHospParam.FINESS_PMSI, "^(2A|2B|[0-9]{2}|9[A-F1-6]){1}[0-9]{7}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNoAdminMere() {
            // Acts only when NN_AUPRES_MERE is exactly "1", and then rejects a blank
            // NO_ADMIN_SEJ_MERE. For any other NN_AUPRES_MERE value, including an invalid one, the
            // status keeps its initial content.
            if (VidHospParam.NN_AUPRES_MERE == "1") {
                CtlVarUtilis.RET_CTL_NO_ADMIN_SEJ_MERE = string.IsNullOrEmpty(VidHospParam.NO_ADMIN_SEJ_MERE.Trim()) ? "1" : "0";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlHospitPO() {
            CtlVarUtilis.RET_CTL_HOSPIT_PO = Regex.IsMatch(VidHospParam.HOSPIT_PO, "^(0|1|2){1}$") ? "0" : "1";
        }

        /// <summary>
        /// Validates the same NN_AUPRES_MERE field that CtlNoAdminMere branches on. The two checks
        /// are independent, because CtlNoAdminMere reads the raw field, not this status.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlHospitNNPresMere() {
            CtlVarUtilis.RET_CTL_NN_AUPRES_MERE = Regex.IsMatch(VidHospParam.NN_AUPRES_MERE, "^(0|1|2){1}$") ? "0" : "1";
        }

        /// <summary>
        /// Accepts ART51 only as a single 0, 1 or 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckArt51() {
            CtlVarUtilis.RET_CTL_ART51 = Regex.IsMatch(VidHospParam.ART51, "^(0|1|2){1}$") ? "0" : "1";
        }

        /// <summary>
        /// Accepts BENEF_CMU only as a single 0 or 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlBenefCMU() {
            CtlVarUtilis.RET_CTL_BENEF_CMU = Regex.IsMatch(VidHospParam.BENEF_CMU, "^(0|1){1}$") ? "0" : "1";
        }

        /// <summary>
        /// Returns LG_ZONE_CHIFFREE 'X' characters unless CODE_GR is HN or MC and both the NIR and
        /// NO_ADMIN_SEJ statuses are "0". It relies on CheckNir, CltNirKey, CtlIdAdminSej,
        /// CtlNirBenef, CltNirBenefKey, CtlSexe and CtlDatNaiss having run, which GenAno's place at
        /// the end of FctCleTab ensures.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildReconstitutedKey() {
            string strCle = string.Empty.PadLeft(MagicConstants.LG_ZONE_CHIFFREE, 'X');

            // CltNirKey turns a key mismatch into "4" and leaves an all-zero NIR at "2", so only a
            // well-formed NIR with a matching key reaches encryption.
            if (Regex.IsMatch(VidHospParam.CODE_GR, "^(HN|MC){1}$") && CtlVarUtilis.RET_CTL_NIR == "0" && CtlVarUtilis.RET_CTL_NO_ADMIN_SEJ == "0") {
                // The plaintext is NIR, CLE_NIR, the beneficiary number and key (or 15 spaces),
                // the sex (or "0"), the birth date as year, month, day (or eight zeros), then
                // NO_ADMIN_SEJ; CODE_GR is passed as a second argument. An all-zero beneficiary
                // number is still included, because CltNirBenefKey reset its status to "0".
                strCle = MagicCrypt.CryptForRct(string.Format("{0}{1}{2}{3}{4}{5}", VidHospParam.NIR, VidHospParam.CLE_NIR, CtlVarUtilis.RET_CTL_NIR_BENEF == "0" ? VidHospParam.NIR_BENEF + VidHospParam.CLE_NIR_BENEF : string.Empty.PadLeft(15), CtlVarUtilis.RET_CTL_SEXE_PATIENT == "0" ? VidHospParam.SEXE_PATIENT : "0", CtlVarUtilis.RET_CTL_DATE_NAISS == "0" ? VidHospParam.ANNEE_NAISS + VidHospParam.MOIS_NAISS + VidHospParam.JOUR_NAISS : string.Empty.PadLeft(8, '0'), VidHospParam.NO_ADMIN_SEJ), VidHospParam.CODE_GR);
            }

            return strCle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlTauxRemb() {
            // After trimming, TAUX_REMB must be exactly five digits, so GenAno's padding to five
            // adds nothing to an accepted value.
            CtlVarUtilis.RET_CTL_TAUX_REMB = Regex.IsMatch(VidHospParam.TAUX_REMB.Trim(), "^([0-9]{5}){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckGrossAmount() {
            // Accepts an optional leading minus and nine digits after trimming, so accepted values
            // have nine or ten characters. GenAno left-pads them with '0' to ten: "123456789"
            // becomes "0123456789", while "-123456789" is unchanged.
            CtlVarUtilis.RET_CTL_MNT_BR = Regex.IsMatch(VidHospParam.MNT_BR.Trim(), "^(\\-|)[0-9]{9}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlMntMajorPs() {
            // Accepts one to four digits with no sign. GenAno later writes "12" as "0012".
            CtlVarUtilis.RET_CTL_MNT_MAJOR_PS = Regex.IsMatch(VidHospParam.MNT_MAJOR_PS.Trim(), "^[0-9]{1,4}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlMntRembAm() {
            // Uses the same signed nine-digit rule as CheckGrossAmount, applied to MNT_REMB_AM.
            CtlVarUtilis.RET_CTL_MNT_REMB_AM = Regex.IsMatch(VidHospParam.MNT_REMB_AM.Trim(), "^(\\-|)[0-9]{9}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckFjAmount() {
            // Uses the same signed nine-digit rule, applied to MNT_FACT_FJ.
            CtlVarUtilis.RET_CTL_MNT_FACT_FJ = Regex.IsMatch(VidHospParam.MNT_FACT_FJ.Trim(), "^(\\-|)[0-9]{9}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckTmAmount() {
            // Uses the same signed nine-digit rule, applied to MNT_FACT_TM.
            CtlVarUtilis.RET_CTL_MNT_FACT_TM = Regex.IsMatch(VidHospParam.MNT_FACT_TM.Trim(), "^(\\-|)[0-9]{9}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlMntTotSejFact() {
            CtlVarUtilis.RET_CTL_MNT_TOT_SEJ_FACT = Regex.IsMatch(VidHospParam.MNT_TOT_SEJ_FACT.Trim(), "^[\\-|0-9]{9}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNbVenFact() {
            // Accepts one to four digits after trimming. GenAno pads an accepted value to four
            // characters with leading zeros.
            CtlVarUtilis.RET_CTL_NB_VENUES = Regex.IsMatch(VidHospParam.NB_VENUES.Trim(), "^[0-9]{1,4}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlFact18Eur() {
            // Accepts FACT_18_EUR only as a single 0 or 1.
            CtlVarUtilis.RET_CTL_FACT_18_EUR = Regex.IsMatch(VidHospParam.FACT_18_EUR, "^(0|1){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlSejFactAm() {
            // Accepts only "0", "O", "C", "F" or "N". Lower-case input also passes, because
            // CreateAno upper-cased the whole record.
            CtlVarUtilis.RET_CTL_FACT_AM = Regex.IsMatch(VidHospParam.FACT_AM, "^(0|O|C|F|N){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlMotNonFactAm() {
            // Reads the raw FACT_AM, not its status. When it is "0", the reason must be 1 or 2.
            // For any other value, including an invalid FACT_AM, the reason must be "3".
            if (VidHospParam.FACT_AM == "0") {
                CtlVarUtilis.RET_CTL_MOT_NON_FACT_AM = Regex.IsMatch(VidHospParam.MOT_NON_FACT_AM, "^(1|2){1}$") ? "0" : "1";
            } else {
                CtlVarUtilis.RET_CTL_MOT_NON_FACT_AM = VidHospParam.MOT_NON_FACT_AM == "3" ? "0" : "1";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckAmoRejection() {
            // Accepts "R" or "V"; lower-case letters in the input pass too, because of the earlier
            // upper-casing.
            CtlVarUtilis.RET_CTL_REJ_AMO = Regex.IsMatch(VidHospParam.REJ_AMO, "^(R|V){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlStatutFtAmo() {
            // Accepts a single 0, 1 or 2. The same rule applies to the AMC and patient statuses
            // below.
            CtlVarUtilis.RET_CTL_STATUT_FT_AMO = Regex.IsMatch(VidHospParam.STATUT_FT_AMO, "^(0|1|2){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlStatutFtAmc() {
            CtlVarUtilis.RET_CTL_STATUT_FT_AMC = Regex.IsMatch(VidHospParam.STATUT_FT_AMC, "^(0|1|2){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlStatutFtPatient() {
            CtlVarUtilis.RET_CTL_STATUT_FT_PATIENT = Regex.IsMatch(VidHospParam.STATUT_FT_PATIENT, "^(0|1|2){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlTypeContratOc() {
            // Accepts two characters: "00" or 10 through 99. "05" is rejected because a leading
            // zero is allowed only in "00".
            CtlVarUtilis.RET_CTL_TYP_CONTRAT_OC = Regex.IsMatch(VidHospParam.TYP_CONTRAT_OC, "^(00{1}|[1-9]{1}[0-9]{1}){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNatAssur() {
            // Applies the same "00" or 10-to-99 rule to NAT_ASSUR.
            CtlVarUtilis.RET_CTL_NAT_ASSUR = Regex.IsMatch(VidHospParam.NAT_ASSUR, "^(00{1}|[1-9]{1}[0-9]{1}){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckApprovalFj() {
            // Accepts PEC_FJ only as a single 0 or 1.
            CtlVarUtilis.RET_CTL_PEC_FJ = Regex.IsMatch(VidHospParam.PEC_FJ, "^(0|1){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckTmExemption() {
            // Accepts EXO_TM only as a single 0 or 1.
            CtlVarUtilis.RET_CTL_EXO_TM = Regex.IsMatch(VidHospParam.EXO_TM, "^(0|1){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlIdAdminSej() {
            // Any non-blank NO_ADMIN_SEJ yields "0". This status gates BuildReconstitutedKey.
            CtlVarUtilis.RET_CTL_NO_ADMIN_SEJ = string.IsNullOrEmpty(VidHospParam.NO_ADMIN_SEJ.Trim()) ? "1" : "0";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlSexe() {
            // "0" yields "2", 1, 2 or 8 yield "0", and anything else yields "1".
            // BuildReconstitutedKey substitutes "0" for the sex whenever the status is not "0",
            // including status "2".
            CtlVarUtilis.RET_CTL_SEXE_PATIENT = VidHospParam.SEXE_PATIENT == "0" ? "2" : Regex.IsMatch(VidHospParam.SEXE_PATIENT, "^(1|2|8){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlCodeGR() {
            // Performs the same HN-or-MC test that BuildReconstitutedKey repeats on the raw field.
            CtlVarUtilis.RET_CTL_CODE_GR = Regex.IsMatch(VidHospParam.CODE_GR, "^(HN|MC){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlCodeGE() {
            // Accepts A, D or F followed by one digit, or B1, B2 or C1. "B3" and "C2" are
            // rejected.
            CtlVarUtilis.RET_CTL_CODE_GE = Regex.IsMatch(VidHospParam.CODE_GE, "^(A[0-9]{1}|B1|B2|C1|D[0-9]{1}|F[0-9]{1}){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlPaysAssurSocial() {
            // Accepted only if PAYS_ASSUR_SOCIAL, untrimmed, is found in
            // MagicConstants.CodesPaysAssurSocial.
            CtlVarUtilis.RET_CTL_PAYS_ASSUR_SOCIAL = MagicConstants.CodesPaysAssurSocial.Contains(VidHospParam.PAYS_ASSUR_SOCIAL) ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNumIPP() {
            // Any non-blank NUM_IPP yields "0".
            CtlVarUtilis.RET_CTL_NUM_IPP = !string.IsNullOrEmpty(VidHospParam.NUM_IPP.Trim()) ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CheckNir() {
            // Uses the same three-way rule as CtlNirBenef. CltNirKey, BuildReconstitutedKey and
            // GenAno all read the status it sets.
            CtlVarUtilis.RET_CTL_NIR = Regex.IsMatch(VidHospParam.NIR, "^0{1,15}$") ? "2" : Regex.IsMatch(VidHospParam.NIR, "^[1257]([0-9]{12}|[0-9]{4}2[AB][0-9]{6})$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CltNirKey() {
            // Unlike CltNirBenefKey, an all-zero NIR keeps status "2" here, and only its key is
            // marked accepted. This stops BuildReconstitutedKey from encrypting it.
            if (CtlVarUtilis.RET_CTL_NIR == "2") {
                CtlVarUtilis.RET_CTL_CLE_NIR = "0";
            } else {
                if (CtlVarUtilis.RET_CTL_NIR != "0") {
                    CtlVarUtilis.RET_CTL_CLE_NIR = "1";
                } else {
                    string CleNIRTrouve = VidHospParam.CLE_NIR.Trim().PadLeft(2, '0');

                    if (Regex.IsMatch(CleNIRTrouve, "^[0-9]{2}$")) {
                        long valNIR = Convert.ToInt64(VidHospParam.NIR.Replace("2A", "19").Replace("2B", "18"));
                        long cleCalculee = 0;
                        Math.DivRem(valNIR, 97, out cleCalculee);
                        cleCalculee = 97 - cleCalculee;
                        long valCleRecalculee = Convert.ToInt64(CleNIRTrouve);
                        CtlVarUtilis.RET_CTL_CLE_NIR = valCleRecalculee == cleCalculee ? "0" : "1";
                    } else {
                        CtlVarUtilis.RET_CTL_CLE_NIR = "1";
                    }

                    // A key mismatch turns the NIR status into "4", which also blocks
                    // BuildReconstitutedKey.
                    if (CtlVarUtilis.RET_CTL_CLE_NIR != "0") {
                        CtlVarUtilis.RET_CTL_NIR = "4";
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlDatNaiss() {
            try {
                // Joins day, month and year; if together they are exactly eight zeros, the status
                // is "2".
                if (Regex.IsMatch(VidHospParam.JOUR_NAISS + VidHospParam.MOIS_NAISS + VidHospParam.ANNEE_NAISS, "^0{8}$")) {
                    CtlVarUtilis.RET_CTL_DATE_NAISS = "2";
                } else {
                    // Parses the three fields separately, so an unpadded day such as "5" still
                    // parses. Any parse or calendar error gives "1".
                    DateTime dt = new DateTime(Int32.Parse(VidHospParam.ANNEE_NAISS), Int32.Parse(VidHospParam.MOIS_NAISS), Int32.Parse(VidHospParam.JOUR_NAISS));
                    CtlVarUtilis.RET_CTL_DATE_NAISS = "0";
                }
            } catch (Exception ex) {
                CtlVarUtilis.RET_CTL_DATE_NAISS = "1";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlDatHospit() {
            try {
                // There are four outcomes: eight zeros yield "2" and return before the blank test,
                // a blank value yields "4", a real DDMMYYYY date yields "0", and anything else
                // yields "1".
                if (Regex.IsMatch(VidHospParam.DATE_HOSPIT, "^0{8}$")) {
                    CtlVarUtilis.RET_CTL_DATE_HOSPIT = "2";
                    return;
                }

                if (string.IsNullOrEmpty(VidHospParam.DATE_HOSPIT.Trim())) {
                    CtlVarUtilis.RET_CTL_DATE_HOSPIT = "4";
                } else {
                    DateTime dt = new DateTime(Int32.Parse(VidHospParam.DATE_HOSPIT.Substring(4, 4)), Int32.Parse(VidHospParam.DATE_HOSPIT.Substring(2, 2)), Int32.Parse(VidHospParam.DATE_HOSPIT.Substring(0, 2)));
                    CtlVarUtilis.RET_CTL_DATE_HOSPIT = "0";
                }
            } catch (Exception ex) {
                CtlVarUtilis.RET_CTL_DATE_HOSPIT = "1";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlMntTotRembAmc() {
            // Uses the same signed nine-digit rule as the other amounts. GenAno pads an accepted
            // value to ten characters.
            CtlVarUtilis.RET_CTL_MNT_TOT_REMB_AMC = Regex.IsMatch(VidHospParam.MNT_TOT_REMB_AMC.Trim(), "^(\\-|)[0-9]{9}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlCodeParticipAssure() {
            // Accepts a single character from the class, which includes whitespace and the digits
            // 1 to 5, so a single space passes.
            CtlVarUtilis.RET_CTL_CODE_PARTICIP_ASSURE = Regex.IsMatch(VidHospParam.CODE_PARTICIP_ASSURE, "^[\\s|1-5]{1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNumEntree() {
            // Requires eight digits that are not all zero.
            CtlVarUtilis.RET_CTL_NUM_ENTREE = Regex.IsMatch(VidHospParam.NUM_ENTREE, "^[0-9]{8}$") && VidHospParam.NUM_ENTREE != "00000000" ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlRangNaiss() {
            // Accepts any single digit.
            CtlVarUtilis.RET_CTL_RANG_NAISS = Regex.IsMatch(VidHospParam.RANG_NAISS, "^[0-9]{1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlRangBenef() {
            // Accepts a single digit from 0 to 3.
            CtlVarUtilis.RET_CTL_RANG_BENEF = Regex.IsMatch(VidHospParam.RANG_BENEF, "^[0-3]{1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNumCaisseGest() {
            // Applies the same single-digit 0-to-3 rule to NUM_CAISS_GEST.
            CtlVarUtilis.RET_CTL_NUM_CAISSE_GEST = Regex.IsMatch(VidHospParam.NUM_CAISS_GEST, "^[0-3]{1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNumCentreGest() {
            // Requires "00" followed by two digits: "0042" passes, "0142" fails.
            CtlVarUtilis.RET_CTL_NUM_CENTRE_GEST = Regex.IsMatch(VidHospParam.NUM_CENTRE_GEST, "^00[0-9]{2}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlConfSoinsUrgents() {
            // Accepts a single 0, 1 or 2.
            CtlVarUtilis.RET_CTL_CONF_SOINS_URGENTS = Regex.IsMatch(VidHospParam.CONF_SOINS_URGENTS, "^(0|1|2){1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNumAccidentTrav() {
            CtlVarUtilis.RET_CTL_NUM_ACCIDENT_TRAV = Regex.IsMatch(VidHospParam.NUM_ACCIDENT_TRAV, "^[0-9]{1}$") ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNumOrganismeComp() {
            // Requires exactly three digits.
            CtlVarUtilis.RET_CTL_NUM_ORGANISME_COMP = Regex.IsMatch(VidHospParam.NUM_ORGANISME_COMP, "^[0-9]{3}$") ? "0" : "1";
        }

        /// <summary>
        /// Builds AnoHospStr in a fixed order: format code, identity statuses, the admin number
        /// between space runs, the other statuses, the field values, 50 spaces, then a hash, the
        /// reconstituted key and pseudonyms. Each append's position fixes where every later value
        /// lands, so inserting or reordering shifts all following columns. It runs last so that
        /// every status it reads has been set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GenAno() {
            StringBuilder sb = new StringBuilder();

            try {
                // Takes three characters from index 1 of NO_FORMAT. A NO_FORMAT shorter than four
                // characters throws here.
                sb.Append(VidHospParam.NO_FORMAT.Substring(1, 3));
                sb.Append(CtlVarUtilis.RET_CTL_NIR);
                sb.Append(CtlVarUtilis.RET_CTL_DATE_NAISS);
                sb.Append(CtlVarUtilis.RET_CTL_SEXE_PATIENT);
                sb.Append(CtlVarUtilis.RET_CTL_NO_ADMIN_SEJ);

                // Seventeen spaces sit on each side of the raw NO_ADMIN_SEJ.
                sb.Append(string.Empty.PadLeft(17));

                sb.Append(VidHospParam.NO_ADMIN_SEJ);

                sb.Append(string.Empty.PadLeft(17));

                sb.Append(VidHospParam.FINESS_PMSI);
                sb.Append(CtlVarUtilis.RET_CTL_CODE_GR);
                sb.Append(CtlVarUtilis.RET_CTL_CODE_GE);
                sb.Append(CtlVarUtilis.RET_CTL_EXO_TM);
                sb.Append(CtlVarUtilis.RET_CTL_PEC_FJ);
                sb.Append(CtlVarUtilis.RET_CTL_NAT_ASSUR);
                sb.Append(CtlVarUtilis.RET_CTL_TYP_CONTRAT_OC);
                sb.Append(CtlVarUtilis.RET_CTL_FACT_AM);
                sb.Append(CtlVarUtilis.RET_CTL_MOT_NON_FACT_AM);
                sb.Append(CtlVarUtilis.RET_CTL_FACT_18_EUR);
                sb.Append(CtlVarUtilis.RET_CTL_NB_VENUES);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_FACT_TM);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_FACT_FJ);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_REMB_AM);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_MAJOR_PS);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_BR);
                sb.Append(CtlVarUtilis.RET_CTL_TAUX_REMB);

                sb.Append(CtlVarUtilis.RET_CTL_BENEF_CMU);
                sb.Append(CtlVarUtilis.RET_CTL_NO_ADMIN_SEJ_MERE);
                sb.Append(CtlVarUtilis.RET_CTL_NN_AUPRES_MERE);

                sb.Append(CtlVarUtilis.RET_CTL_HOSPIT_PO);
                sb.Append(CtlVarUtilis.RET_CTL_DATE_HOSPIT);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_TOT_REMB_AMC);
                sb.Append(CtlVarUtilis.RET_CTL_CODE_PARTICIP_ASSURE);
                sb.Append(CtlVarUtilis.RET_CTL_NUM_ENTREE);
                sb.Append(CtlVarUtilis.RET_CTL_RANG_NAISS);
                sb.Append(CtlVarUtilis.RET_CTL_RANG_BENEF);
                sb.Append(CtlVarUtilis.RET_CTL_NUM_CAISSE_GEST);
                sb.Append(CtlVarUtilis.RET_CTL_NUM_CENTRE_GEST);
                sb.Append(CtlVarUtilis.RET_CTL_CONF_SOINS_URGENTS);
                sb.Append(CtlVarUtilis.RET_CTL_NUM_ACCIDENT_TRAV);
                sb.Append(CtlVarUtilis.RET_CTL_NUM_ORGANISME_COMP);

                sb.Append(CtlVarUtilis.RET_CTL_FINESS_PMSI);

                sb.Append(CtlVarUtilis.RET_CTL_NIR_BENEF);
                sb.Append(CtlVarUtilis.RET_CTL_NAT_PIECE_JUST_DROIT);
                sb.Append(CtlVarUtilis.RET_CTL_DATE_PEC);
                sb.Append(CtlVarUtilis.RET_CTL_DATE_DEBUT_VALID_PEC);
                sb.Append(CtlVarUtilis.RET_CTL_ATTEST_DROIT_DELIVREE_PAR);
                sb.Append(CtlVarUtilis.RET_CTL_REGIM_PRESTA_ASSUR);
                sb.Append(CtlVarUtilis.RET_CTL_TOP_ECLAT_FLUX);
                sb.Append(CtlVarUtilis.RET_CTL_DATE_ENTREE);
                sb.Append(CtlVarUtilis.RET_CTL_DATE_SORTIE);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_TOT_SEJ_FACT);
                sb.Append(CtlVarUtilis.RET_CTL_REJ_AMO);
                sb.Append(CtlVarUtilis.RET_CTL_DATE_FACT_AMO);
                sb.Append(CtlVarUtilis.RET_CTL_DATE_FACT_AMC);
                sb.Append(CtlVarUtilis.RET_CTL_DATE_FACT_PATIENT);
                sb.Append(CtlVarUtilis.RET_CTL_DATE_PAI_AMO);
                sb.Append(CtlVarUtilis.RET_CTL_DATE_PAI_AMC);
                sb.Append(CtlVarUtilis.RET_CTL_DATE_PAI_PATIENT);
                sb.Append(CtlVarUtilis.RET_CTL_STATUT_FT_AMO);
                sb.Append(CtlVarUtilis.RET_CTL_STATUT_FT_AMC);
                sb.Append(CtlVarUtilis.RET_CTL_STATUT_FT_PATIENT);
                sb.Append(CtlVarUtilis.RET_CTL_PAYS_ASSUR_SOCIAL);

                sb.Append(CtlVarUtilis.RET_CTL_NUM_IPP);

                sb.Append(CtlVarUtilis.RET_CTL_INS);
                sb.Append(CtlVarUtilis.RET_CTL_ART51);

                // Raw values follow from here, right-padded to fixed widths so that a short value
                // still fills its slot; a CODE_GR of "H" becomes "H ".
                sb.Append(VidHospParam.CODE_GR.PadRight(2));
                sb.Append(VidHospParam.CODE_GE.PadRight(2));
                sb.Append(VidHospParam.EXO_TM.PadRight(1));
                sb.Append(VidHospParam.PEC_FJ.PadRight(1));
                sb.Append(VidHospParam.NAT_ASSUR.PadRight(2));
                sb.Append(VidHospParam.TYP_CONTRAT_OC.PadRight(2));
                sb.Append(VidHospParam.FACT_AM.PadRight(1));
                sb.Append(VidHospParam.MOT_NON_FACT_AM.PadRight(1));
                sb.Append(VidHospParam.FACT_18_EUR.PadRight(1));
                // Accepted numeric values are written trimmed and left-padded with '0'. Rejected
                // ones are copied raw, so their width follows the input field.
                sb.Append(CtlVarUtilis.RET_CTL_NB_VENUES == "0" ? VidHospParam.NB_VENUES.Trim().PadLeft(4, '0') : VidHospParam.NB_VENUES);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_FACT_TM == "0" ? VidHospParam.MNT_FACT_TM.Trim().PadLeft(10, '0') : VidHospParam.MNT_FACT_TM);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_FACT_FJ == "0" ? VidHospParam.MNT_FACT_FJ.Trim().PadLeft(10, '0') : VidHospParam.MNT_FACT_FJ);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_REMB_AM == "0" ? VidHospParam.MNT_REMB_AM.Trim().PadLeft(10, '0') : VidHospParam.MNT_REMB_AM);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_MAJOR_PS == "0" ? VidHospParam.MNT_MAJOR_PS.Trim().PadLeft(4, '0') : VidHospParam.MNT_MAJOR_PS);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_BR == "0" ? VidHospParam.MNT_BR.Trim().PadLeft(10, '0') : VidHospParam.MNT_BR);
                sb.Append(CtlVarUtilis.RET_CTL_TAUX_REMB == "0" ? VidHospParam.TAUX_REMB.Trim().PadLeft(5, '0') : VidHospParam.TAUX_REMB);

                // From here on, values are appended as they are, with no trimming or padding.
                sb.Append(VidHospParam.BENEF_CMU);
                sb.Append(VidHospParam.NO_ADMIN_SEJ_MERE);
                sb.Append(VidHospParam.NN_AUPRES_MERE);

                sb.Append(VidHospParam.HOSPIT_PO);
                sb.Append(VidHospParam.DATE_HOSPIT);
                sb.Append(CtlVarUtilis.RET_CTL_MNT_TOT_REMB_AMC == "0" ? VidHospParam.MNT_TOT_REMB_AMC.Trim().PadLeft(10, '0') : VidHospParam.MNT_TOT_REMB_AMC);
                // The birth date is written as day, month, year here, while BuildReconstitutedKey
                // and the pseudonym calls below use year, month, day.
                sb.Append(VidHospParam.JOUR_NAISS + VidHospParam.MOIS_NAISS + VidHospParam.ANNEE_NAISS);
                sb.Append(VidHospParam.SEXE_PATIENT);
                sb.Append(VidHospParam.CODE_PARTICIP_ASSURE);
                sb.Append(VidHospParam.NUM_ENTREE);
                sb.Append(VidHospParam.RANG_NAISS);
                sb.Append(VidHospParam.RANG_BENEF);
                sb.Append(VidHospParam.NUM_CAISS_GEST);
                sb.Append(VidHospParam.NUM_CENTRE_GEST);
                sb.Append(VidHospParam.CONF_SOINS_URGENTS);
                sb.Append(VidHospParam.NUM_ACCIDENT_TRAV);
                sb.Append(VidHospParam.NUM_ORGANISME_COMP);

                sb.Append(VidHospParam.NAT_PIECE_JUST_DROIT);
                sb.Append(VidHospParam.DATE_PEC);
                sb.Append(VidHospParam.DATE_DEBUT_VALID_PEC);
                sb.Append(VidHospParam.ATTEST_DROIT_DELIVREE_PAR);
                sb.Append(VidHospParam.REGIM_PRESTA_ASSUR);
                sb.Append(VidHospParam.TOP_ECLAT_FLUX);
                sb.Append(VidHospParam.DATE_ENTREE);
                sb.Append(VidHospParam.DATE_SORTIE);
                // MNT_TOT_SEJ_FACT is copied raw, unlike the other amounts, which are padded when
                // accepted.
                sb.Append(VidHospParam.MNT_TOT_SEJ_FACT);
                sb.Append(VidHospParam.REJ_AMO);
                sb.Append(VidHospParam.DATE_FACT_AMO);
                sb.Append(VidHospParam.DATE_FACT_AMC);
                sb.Append(VidHospParam.DATE_FACT_PATIENT);
                sb.Append(VidHospParam.DATE_PAI_AMO);
                sb.Append(VidHospParam.DATE_PAI_AMC);
                sb.Append(VidHospParam.DATE_PAI_PATIENT);
                sb.Append(VidHospParam.STATUT_FT_AMO);
                sb.Append(VidHospParam.STATUT_FT_AMC);
                sb.Append(VidHospParam.STATUT_FT_PATIENT);
                sb.Append(VidHospParam.PAYS_ASSUR_SOCIAL);
                sb.Append(VidHospParam.NUM_IPP);
                sb.Append(VidHospParam.ART51);

                sb.Append(string.Empty.PadLeft(50));

                // Appends the result of MagicSign.ComputeMd5Code over FINESS_PMSI followed by
                // NO_ADMIN_SEJ.
                sb.Append(MagicSign.ComputeMd5Code(VidHospParam.FINESS_PMSI + VidHospParam.NO_ADMIN_SEJ));
                sb.Append(BuildReconstitutedKey()); // spécifique CLEf Reconstituée
                // These calls receive raw fields whatever their check status. The first combines
                // NIR, birth date and sex, the next takes INS, and GetPseudoCnam takes NIR, birth
                // date and sex joined without separators.
                sb.Append(Anonym.GetPseudoDateEncryptedAno(VidHospParam.NIR, string.Format("{0}{1}{2}", VidHospParam.ANNEE_NAISS, VidHospParam.MOIS_NAISS, VidHospParam.JOUR_NAISS), VidHospParam.SEXE_PATIENT));
                sb.Append(Anonym.GetEncryptedPseudoIns(VidHospParam.INS));
                sb.Append(Anonym.GetPseudoCnam(VidHospParam.NIR + VidHospParam.ANNEE_NAISS + VidHospParam.MOIS_NAISS + VidHospParam.JOUR_NAISS + VidHospParam.SEXE_PATIENT));
                // AnoHospStr is assigned only after every append succeeds, so an exception leaves
                // its previous value in place.
                AnoHospStr = sb.ToString();
            } catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Processes the single record held in VidHospStr: parses it, resets the statuses, then
        /// runs every check and GenAno through the FctCleTab list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CreateAno() {
            IntPtr pStr = IntPtr.Zero;
            IntPtr rStr = IntPtr.Zero;

            try {
                // Keeps the first LG_MIN_VID_HOSP_V014 characters and upper-cases them. A shorter
                // VidHospStr makes Substring throw before any unmanaged memory is allocated.
                this.VidHospStr = this.VidHospStr.Substring(0, MagicConstants.LG_MIN_VID_HOSP_V014).ToUpper();
                // StringToBSTR copies the text into unmanaged memory. PtrToStructure then reads it
                // back through FMT_VIDHOSP_V014's marshaling layout, splitting the string into
                // fields.
                pStr = Marshal.StringToBSTR(this.VidHospStr);
                this.VidHospParam = (FMT_VIDHOSP_V014)Marshal.PtrToStructure(pStr, typeof(FMT_VIDHOSP_V014));

                // Builds the control block the same way, from LG_CTL_FMT_V014 '0' characters, so
                // every status has its starting content before any check runs.
                rStr = Marshal.StringToBSTR(string.Empty.PadLeft(MagicConstants.LG_CTL_FMT_V014, '0'));
                this.CtlVarUtilis = (FMT_CTL_VAR_V014)Marshal.PtrToStructure(rStr, typeof(FMT_CTL_VAR_V014));

                // Invokes each name on this object's runtime type with no arguments, in array
                // order. An exception inside a check reaches the caller wrapped in
                // TargetInvocationException, and the remaining names are skipped.
                foreach (string s in this.FctCleTab) {
                    base.GetType().InvokeMember(s, BindingFlags.InvokeMethod, null, this, new object[] { });
                }
            } catch {
                throw;
            } finally {
                // Both BSTRs are freed whether parsing or a check fails. rStr is still IntPtr.Zero
                // if the failure happened before it was allocated.
                if (pStr != IntPtr.Zero) {
                    Marshal.FreeBSTR(pStr);
                }

                if (rStr != IntPtr.Zero) {
                    Marshal.FreeBSTR(rStr);
                }
            }
        }

        /// <summary>
        /// List order is run order. CtlNirBenef and CheckIns precede their key checks, and CheckNir
        /// precedes CltNirKey. GenAno comes last because it and BuildReconstitutedKey read statuses
        /// that all the others set; a check moved after GenAno would leave its status at its
        /// initial content in the output.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VidHospV014() {
            FctCleTab = new string[] {
                "CtlDateSortie",
                "CtlDateEntree",
                "CtlDateFactAmo",
                "CtlDateFactAmc",
                "CtlDateFactPatient",
                "CtlDatePaiAmo",
                "CtlDatePaiAmc",
                "CtlDatePaiPatient",
                "CtlTopEclatflux",
                "CtlregimPrestAssurr",
                "CtlAttestDroitDelivPar",
                "CtlDateDebValidPec",
                "CtlPecEtabLe",
                "CtlNatPieceJustDroit",
                "CtlNirBenef",
                "CheckIns",
                "CltNirBenefKey",
                "CtlInsKey",
                "CtlFinessPmsi",
                "CtlNoAdminMere",
                "CtlHospitPO",
                "CtlHospitNNPresMere",
                "CheckArt51",
                "CtlBenefCMU",
                "CtlTauxRemb",
                "CheckGrossAmount",
                "CtlMntMajorPs",
                "CtlMntRembAm",
                "CheckFjAmount",
                "CheckTmAmount",
                "CtlMntTotSejFact",
                "CtlNbVenFact",
                "CtlFact18Eur",
                "CtlSejFactAm",
                "CtlMotNonFactAm",
                "CheckAmoRejection",
                "CtlStatutFtAmo",
                "CtlStatutFtAmc",
                "CtlStatutFtPatient",
                "CtlTypeContratOc",
                "CtlNatAssur",
                "CheckApprovalFj",
                "CheckTmExemption",
                "CtlIdAdminSej",
                "CtlSexe",
                "CtlCodeGR",
                "CtlCodeGE",
                "CtlPaysAssurSocial",
                "CtlNumIPP",
                "CheckNir",
                "CltNirKey",
                "CtlDatNaiss",
                "CtlDatHospit",
                "CtlMntTotRembAmc",
                "CtlCodeParticipAssure",
                "CtlNumEntree",
                "CtlRangNaiss",
                "CtlRangBenef",
                "CtlNumCaisseGest",
                "CtlNumCentreGest",
                "CtlConfSoinsUrgents",
                "CtlNumAccidentTrav",
                "CtlNumOrganismeComp",
                "GenAno"
            };
        }
    }
}

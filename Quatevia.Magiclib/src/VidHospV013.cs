/*
 * Checks one fixed-width hospital record of layout V013, field by field, and builds an output line
 * from the results. CreateAno cuts the upper-cased input text into a FMT_VIDHOSP_V013 structure
 * and starts a FMT_CTL_VAR_V013 result structure filled with '0' characters. It then calls by
 * reflection, in array order, each method whose name the constructor put in ARRAY_CTL. Each
 * control reads input fields and writes a YES_VALUE, NO_VALUE, NO_APPLICABLE or NO_CONTROL marker
 * into its RET_CTL_ field, and some controls read markers that earlier ones wrote. GenAno joins
 * markers, padded raw values and codes from MagicSign, MagicCrypt and Anonym into AnoHospStr, so
 * it must run after the controls whose markers it reads.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Quatevia.Magiclib.FORMATS;

namespace Quatevia.Magiclib
{
    /// <summary>
    /// Uses the inherited VidHospStr as input and AnoHospStr as output, and overrides CreateAno.
    /// All per-record state lives in the three fields below, so calls on one instance share them.
    /// Each CreateAno call replaces the previous record's input and result structures.
    /// </summary>
    public class VidHospV013 : VidHospBase
    {
        /// <summary>
        /// Input record after CreateAno has mapped the upper-cased text onto it. Every control
        /// method, GetRctCrypt and GenAno read their raw values from here.
        /// </summary>
        private Quatevia.Magiclib.FORMATS.FMT_VIDHOSP_V013 VID_HOSP_V013;
        /// <summary>
        /// Per-field control markers. CreateAno rebuilds them on each call from LG_CTL_FMT_V013 '0'
        /// characters, so a marker that no control writes (see CtlNoAdminMere) keeps that initial
        /// content and GenAno appends it as is.
        /// </summary>
        private Quatevia.Magiclib.FORMATS.FMT_CTL_VAR_V013 CTL_VID_HOSP_V013;
        /// <summary>
        /// Method names that CreateAno invokes in array order. The constructor fills it once.
        /// </summary>
        private string[] ARRAY_CTL;
        

        /// <summary>
        /// Accepts the exit date when it matches PATTERN_DATE or is blank. Otherwise it reads the
        /// value as DDMMYYYY (day at index 0, month at 2, year at 4) and lets the DateTime
        /// constructor decide. Example: "29022020" builds 29 Feb 2020 and gives YES_VALUE, while
        /// "31022020" throws ArgumentOutOfRangeException and gives NO_VALUE. A value shorter than
        /// eight characters fails in Substring, and non-digits fail in int.Parse; both end as
        /// NO_VALUE.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlDateSortie()
        {
            try
            {
                // The regex is tested before the blank test, so a value matching PATTERN_DATE is
                // accepted without any calendar check.
                if (Regex.IsMatch(VID_HOSP_V013.DATE_SORTIE, MagicConstants.PATTERN_DATE) || string.IsNullOrEmpty(this.VID_HOSP_V013.DATE_SORTIE.Trim()))
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_SORTIE = MagicConstants.YES_VALUE;
                }
                else
                {
                    // The DateTime is discarded. It is built only so that an impossible day, month
                    // or year throws and reaches the catch below.
                    new DateTime(int.Parse(this.VID_HOSP_V013.DATE_SORTIE.Substring(4, 4)), int.Parse(this.VID_HOSP_V013.DATE_SORTIE.Substring(2, 2)), int.Parse(this.VID_HOSP_V013.DATE_SORTIE.Substring(0, 2)));
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_SORTIE = MagicConstants.YES_VALUE;
                }
            }
            catch (Exception)
            {
                // Every exception raised in the try block maps to NO_VALUE, so no exception leaves
                // this method.
                this.CTL_VID_HOSP_V013.RET_CTL_DATE_SORTIE = MagicConstants.NO_VALUE;
            }
        }

        /// <summary>
        /// Applies the CtlDateSortie rule to DATE_ENTREE and writes RET_CTL_DATE_ENTREE. A pattern
        /// match or a blank value passes; any other value must read as a real DDMMYYYY date.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlDateEntree()
        {
            try
            {
                if (Regex.IsMatch(VID_HOSP_V013.DATE_ENTREE, MagicConstants.PATTERN_DATE) || string.IsNullOrEmpty(this.VID_HOSP_V013.DATE_ENTREE.Trim()))
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_ENTREE = MagicConstants.YES_VALUE;

                }
                else {
                    // Year comes from characters 4 to 7, month from 2 to 3, and day from 0 to 1.
                    // For example "15132021" fails because month 13 is out of range.
                    new DateTime(int.Parse(this.VID_HOSP_V013.DATE_ENTREE.Substring(4, 4)), int.Parse(this.VID_HOSP_V013.DATE_ENTREE.Substring(2, 2)), int.Parse(this.VID_HOSP_V013.DATE_ENTREE.Substring(0, 2)));
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_ENTREE = MagicConstants.YES_VALUE;
                }

            }
            catch (Exception)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_DATE_ENTREE = MagicConstants.NO_VALUE;
            }

        }

        /// <summary>
        /// Same three outcomes for DATE_FACT_AMO: PATTERN_DATE match or blank gives YES_VALUE, a
        /// valid DDMMYYYY date gives YES_VALUE, and anything that throws gives NO_VALUE.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlDateFactAmo()
        {
            try
            {
                if (Regex.IsMatch(this.VID_HOSP_V013.DATE_FACT_AMO, MagicConstants.PATTERN_DATE) || string.IsNullOrEmpty(this.VID_HOSP_V013.DATE_FACT_AMO.Trim()))
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_FACT_AMO = MagicConstants.YES_VALUE;
                }
                else
                {
                    // Characters after the eighth are ignored, because only the three substrings
                    // are parsed; "010120209" is read as 1 Jan 2020.
                    new DateTime(int.Parse(this.VID_HOSP_V013.DATE_FACT_AMO.Substring(4, 4)), int.Parse(this.VID_HOSP_V013.DATE_FACT_AMO.Substring(2, 2)), int.Parse(this.VID_HOSP_V013.DATE_FACT_AMO.Substring(0, 2)));
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_FACT_AMO = MagicConstants.YES_VALUE;
                }
            }
            catch (Exception)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_DATE_FACT_AMO = MagicConstants.NO_VALUE;

            }
        }

        /// <summary>
        /// DATE_FACT_AMC gets the same pattern, blank or calendar test, and the result lands in
        /// RET_CTL_DATE_FACT_AMC.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlDateFactAmc()
        {
            try
            {
                if (Regex.IsMatch(this.VID_HOSP_V013.DATE_FACT_AMC, MagicConstants.PATTERN_DATE) || string.IsNullOrEmpty(this.VID_HOSP_V013.DATE_FACT_AMC.Trim()))
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_FACT_AMC = MagicConstants.YES_VALUE;

                }
                else
                {
                    new DateTime(int.Parse(this.VID_HOSP_V013.DATE_FACT_AMC.Substring(4, 4)), int.Parse(this.VID_HOSP_V013.DATE_FACT_AMC.Substring(2, 2)), int.Parse(this.VID_HOSP_V013.DATE_FACT_AMC.Substring(0, 2)));
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_FACT_AMC = MagicConstants.YES_VALUE;
                }
            }
            catch (Exception)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_DATE_FACT_AMC = MagicConstants.NO_VALUE;

            }
        }

        /// <summary>
        /// DATE_FACT_PATIENT is checked with the shared date rule; its marker is
        /// RET_CTL_DATE_FACT_PATIENT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlDateFactPatient()
        {
            try
            {
                if (Regex.IsMatch(this.VID_HOSP_V013.DATE_FACT_PATIENT, MagicConstants.PATTERN_DATE) || string.IsNullOrEmpty(this.VID_HOSP_V013.DATE_FACT_PATIENT.Trim()))
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_FACT_PATIENT = MagicConstants.YES_VALUE;
                }
                else
                {
                    new DateTime(int.Parse(this.VID_HOSP_V013.DATE_FACT_PATIENT.Substring(4, 4)), int.Parse(this.VID_HOSP_V013.DATE_FACT_PATIENT.Substring(2, 2)), int.Parse(this.VID_HOSP_V013.DATE_FACT_PATIENT.Substring(0, 2)));
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_FACT_PATIENT = MagicConstants.YES_VALUE;

                }
            }
            catch (Exception)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_DATE_FACT_PATIENT = MagicConstants.NO_VALUE;
            }
        }

        /// <summary>
        /// DATE_PAI_AMO follows the shared date rule. A leap-day value such as "29022021" fails
        /// because 2021 has no 29 February.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlDatePaiAmo()
        {
            try
            {
                if (Regex.IsMatch(this.VID_HOSP_V013.DATE_PAI_AMO, MagicConstants.PATTERN_DATE) || string.IsNullOrEmpty(this.VID_HOSP_V013.DATE_PAI_AMO.Trim()))
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_PAI_AMO = MagicConstants.YES_VALUE;

                }
                else
                {
                    new DateTime(int.Parse(this.VID_HOSP_V013.DATE_PAI_AMO.Substring(4, 4)), int.Parse(this.VID_HOSP_V013.DATE_PAI_AMO.Substring(2, 2)), int.Parse(this.VID_HOSP_V013.DATE_PAI_AMO.Substring(0, 2)));
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_PAI_AMO = MagicConstants.YES_VALUE;
                }
            }
            catch (Exception)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_DATE_PAI_AMO = MagicConstants.NO_VALUE;

            }
        }

        /// <summary>
        /// DATE_PAI_AMC follows the shared date rule and writes RET_CTL_DATE_PAI_AMC.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlDatePaiAmc()
        {
            try
            {
                if (Regex.IsMatch(this.VID_HOSP_V013.DATE_PAI_AMC, MagicConstants.PATTERN_DATE) || string.IsNullOrEmpty(this.VID_HOSP_V013.DATE_PAI_AMC.Trim()))
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_PAI_AMC = MagicConstants.YES_VALUE;

                }
                else
                {
                    new DateTime(int.Parse(this.VID_HOSP_V013.DATE_PAI_AMC.Substring(4, 4)), int.Parse(this.VID_HOSP_V013.DATE_PAI_AMC.Substring(2, 2)), int.Parse(this.VID_HOSP_V013.DATE_PAI_AMC.Substring(0, 2)));
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_PAI_AMC = MagicConstants.YES_VALUE;

                }
            }
            catch (Exception)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_DATE_PAI_AMC = MagicConstants.NO_VALUE;

            }
        }

        /// <summary>
        /// DATE_PAI_PATIENT follows the shared date rule and writes RET_CTL_DATE_PAI_PATIENT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlDatePaiPatient()
        {
            try
            {
                if (Regex.IsMatch(this.VID_HOSP_V013.DATE_PAI_PATIENT, MagicConstants.PATTERN_DATE) || string.IsNullOrEmpty(this.VID_HOSP_V013.DATE_PAI_PATIENT.Trim()))
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_PAI_PATIENT = MagicConstants.YES_VALUE;

                }
                else {
                    new DateTime(int.Parse(this.VID_HOSP_V013.DATE_PAI_PATIENT.Substring(4, 4)), int.Parse(this.VID_HOSP_V013.DATE_PAI_PATIENT.Substring(2, 2)), int.Parse(this.VID_HOSP_V013.DATE_PAI_PATIENT.Substring(0, 2)));
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_PAI_PATIENT = MagicConstants.YES_VALUE;

                }
            }
            catch (Exception)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_DATE_PAI_PATIENT = MagicConstants.NO_VALUE;

            }
        }

        /// <summary>
        /// A single regex test: TOP_ECLAT_FLUX passes only when it matches PATTERN_CTL_EFLUX. There
        /// is no blank exemption here, so a blank value passes only if the pattern itself accepts
        /// it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlTopEclatflux()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_TOP_ECLAT_FLUX = Regex.IsMatch(this.VID_HOSP_V013.TOP_ECLAT_FLUX, MagicConstants.PATTERN_CTL_EFLUX) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Uses PATTERN_CTL_REGIME, the same pattern as CtlAttestDroitDelivPar, so both fields
        /// accept the same set of values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlregimPrestAssurr()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_REGIM_PRESTA_ASSUR = Regex.IsMatch(this.VID_HOSP_V013.REGIM_PRESTA_ASSUR, MagicConstants.PATTERN_CTL_REGIME) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// ATTEST_DROIT_DELIVREE_PAR is tested untrimmed against PATTERN_CTL_REGIME.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlAttestDroitDelivPar()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_ATTEST_DROIT_DELIVREE_PAR = Regex.IsMatch(this.VID_HOSP_V013.ATTEST_DROIT_DELIVREE_PAR, MagicConstants.PATTERN_CTL_REGIME) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }


        /// <summary>
        /// DATE_DEBUT_VALID_PEC follows the shared date rule: pattern or blank passes, otherwise it
        /// must be a real DDMMYYYY date.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlDateDebValidPec()
        {
            try
            {
                if (Regex.IsMatch(this.VID_HOSP_V013.DATE_DEBUT_VALID_PEC, MagicConstants.PATTERN_DATE) || string.IsNullOrEmpty(this.VID_HOSP_V013.DATE_DEBUT_VALID_PEC.Trim()))
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_DEBUT_VALID_PEC = MagicConstants.YES_VALUE;
                }
                else
                {
                    new DateTime(int.Parse(this.VID_HOSP_V013.DATE_DEBUT_VALID_PEC.Substring(4, 4)), int.Parse(this.VID_HOSP_V013.DATE_DEBUT_VALID_PEC.Substring(2, 2)), int.Parse(this.VID_HOSP_V013.DATE_DEBUT_VALID_PEC.Substring(0, 2)));
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_DEBUT_VALID_PEC = MagicConstants.YES_VALUE;
                }
            }
            catch (Exception)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_DATE_DEBUT_VALID_PEC = MagicConstants.NO_VALUE;
            }
        }

        /// <summary>
        /// Checks DATE_PEC with the shared date rule and writes RET_CTL_DATE_PEC.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlPecEtabLe()
        {
            try
            {
                if (Regex.IsMatch(this.VID_HOSP_V013.DATE_PEC, MagicConstants.PATTERN_DATE) || string.IsNullOrEmpty(this.VID_HOSP_V013.DATE_PEC.Trim()))
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_PEC = MagicConstants.YES_VALUE;
                }
                else
                {
                    new DateTime(int.Parse(this.VID_HOSP_V013.DATE_PEC.Substring(4, 4)), int.Parse(this.VID_HOSP_V013.DATE_PEC.Substring(2, 2)), int.Parse(this.VID_HOSP_V013.DATE_PEC.Substring(0, 2)));
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_PEC = MagicConstants.YES_VALUE;
                }
            }
            catch (Exception)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_DATE_PEC = MagicConstants.NO_VALUE;
            }
        }

        /// <summary>
        /// NAT_PIECE_JUST_DROIT is tested as stored, without trimming, against
        /// PATTERN_CTL_NAT_PIECE_JUST.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlNatPieceJustDroit()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NAT_PIECE_JUST_DROIT = Regex.IsMatch(this.VID_HOSP_V013.NAT_PIECE_JUST_DROIT, MagicConstants.PATTERN_CTL_NAT_PIECE_JUST) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }


        /// <summary>
        /// Validates the two-digit key of the beneficiary NIR. It reads the marker that CtlNirBenef
        /// leaves in RET_CTL_NIR_BENEF, so it must run after that method. A NO_APPLICABLE marker
        /// turns both the NIR and key markers into YES_VALUE. Any other marker that is not
        /// YES_VALUE makes the key NO_VALUE. YES_VALUE leads to the modulo 97 check.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CltNirBenefKey()
        {

            if (this.CTL_VID_HOSP_V013.RET_CTL_NIR_BENEF == MagicConstants.NO_APPLICABLE)
            {
                // Unlike CltNirKey, which leaves RET_CTL_NIR at NO_APPLICABLE, this branch
                // rewrites the beneficiary marker to YES_VALUE. GetRctCrypt then takes that marker
                // as a passed beneficiary NIR and includes NIR_BENEF and CLE_NIR_BENEF.
                this.CTL_VID_HOSP_V013.RET_CTL_NIR_BENEF = MagicConstants.YES_VALUE;
                this.CTL_VID_HOSP_V013.RET_CTL_CLE_NIR_BENEF = MagicConstants.YES_VALUE;
            }
            else if (this.CTL_VID_HOSP_V013.RET_CTL_NIR_BENEF != MagicConstants.YES_VALUE)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_CLE_NIR_BENEF = MagicConstants.NO_VALUE;
            }
            else
            {
                // Surrounding spaces are trimmed and the value is left-padded with '0' to two
                // characters, so " 7" and "7" both become "07" before the pattern test. A longer
                // value is not cut.
                string value_str = this.VID_HOSP_V013.CLE_NIR_BENEF.Trim().PadLeft(2, '0');
                if (Regex.IsMatch(value_str, MagicConstants.PATTERN_CLE_NIR))
                {
                    // The substrings "2A" and "2B" are replaced by "19" and "18" wherever they
                    // occur, so the NIR can parse as a 64-bit integer. Any other non-digit makes
                    // Convert.ToInt64 throw FormatException, which this method does not catch.
                    long sNir = Convert.ToInt64(this.VID_HOSP_V013.NIR_BENEF.Replace("2A", "19").Replace("2B", "18"));
                    long sKeyNir = 0L;
                    // The expected key is 97 minus the remainder of the NIR divided by 97.
                    // Example: 1000000000000 mod 97 is 50, so the key must be 47. A remainder of 0
                    // gives an expected key of 97.
                    long sKeyNirC = Math.DivRem(sNir, 97L, out sKeyNir);
                    sKeyNir = 97L - sKeyNir;
                    long sKeyNirIn = Convert.ToInt64(value_str);
                    // Compared as integers, so a key written "07" matches a computed 7.
                    this.CTL_VID_HOSP_V013.RET_CTL_CLE_NIR_BENEF = (sKeyNirIn == sKeyNir) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
                }
                else
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_CLE_NIR_BENEF = MagicConstants.NO_VALUE;
                }
                // A failed key downgrades the NIR marker from YES_VALUE to NO_CONTROL. GetRctCrypt
                // and GenAno then see this beneficiary NIR as not passed.
                if (this.CTL_VID_HOSP_V013.RET_CTL_CLE_NIR_BENEF != MagicConstants.YES_VALUE)
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_NIR_BENEF = MagicConstants.NO_CONTROL;
                }
            }
        }

        /// <summary>
        /// Gives a three-way marker. A NIR_BENEF matching PN_STOP_0 is NO_APPLICABLE and is not
        /// checked further; one matching PATTERN_NIR_CORSE is YES_VALUE; anything else is NO_VALUE.
        /// CltNirBenefKey reads this marker. CtlNir uses PN_STOP instead of PN_STOP_0 for the
        /// insured NIR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlNirBenef()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NIR_BENEF = Regex.IsMatch(this.VID_HOSP_V013.NIR_BENEF, MagicConstants.PN_STOP_0) ? MagicConstants.NO_APPLICABLE : Regex.IsMatch(this.VID_HOSP_V013.NIR_BENEF, MagicConstants.PATTERN_NIR_CORSE) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// FINESS_PMSI must match PATTERN_FINESS_9 as stored, without trimming. GenAno also writes
        /// the raw value and uses it as hash input whether or not this passes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlFinessPmsi()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_FINESS_PMSI = Regex.IsMatch(this.VID_HOSP_V013.FINESS_PMSI, MagicConstants.PATTERN_FINESS_9) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Writes its marker only when NN_AUPRES_MERE equals NO_VALUE, and then requires a
        /// non-blank NO_ADMIN_SEJ_MERE. For any other NN_AUPRES_MERE value the marker keeps the '0'
        /// content set in CreateAno. It reads the raw field, not RET_CTL_NN_AUPRES_MERE, so it does
        /// not depend on CtlHospitNNPresMere.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlNoAdminMere()
        {
            if (this.VID_HOSP_V013.NN_AUPRES_MERE == MagicConstants.NO_VALUE)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_NO_ADMIN_SEJ_MERE = !string.IsNullOrEmpty(this.VID_HOSP_V013.NO_ADMIN_SEJ_MERE.Trim()) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
            }
        }

        /// <summary>
        /// Uses PATTERN_HOSPIT_PO, the same pattern applied to NN_AUPRES_MERE and
        /// CONF_SOINS_URGENTS.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlHospitPO()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_HOSPIT_PO = Regex.IsMatch(this.VID_HOSP_V013.HOSPIT_PO, MagicConstants.PATTERN_HOSPIT_PO) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// NN_AUPRES_MERE is checked with PATTERN_HOSPIT_PO. Its raw value, not this result,
        /// decides whether CtlNoAdminMere writes anything.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlHospitNNPresMere()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NN_AUPRES_MERE = Regex.IsMatch(this.VID_HOSP_V013.NN_AUPRES_MERE, MagicConstants.PATTERN_HOSPIT_PO) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// BENEF_CMU is tested as stored against PATTERN_CTL_BENEF_CMU.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlBenefCMU()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_BENEF_CMU = Regex.IsMatch(this.VID_HOSP_V013.BENEF_CMU, MagicConstants.PATTERN_CTL_BENEF_CMU) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Returns LG_ZONE_CHIFFREE 'X' characters unless CODE_GR matches PATTERN_CODE_GRADE and
        /// both RET_CTL_NIR and RET_CTL_NO_ADMIN_SEJ are YES_VALUE. When all three hold, it formats
        /// the identity fields with PARAM_BC_RCT_FORMAT and returns what MagicCrypt.CryptForRct
        /// gives for that text and CODE_GR. It reads markers, so it returns the 'X' zone whenever
        /// the NIR or admin-number control has not run or did not pass.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string  GetRctCrypt()
        {
            string sData = string.Empty.PadLeft(MagicConstants.LG_ZONE_CHIFFREE, 'X');
            if (Regex.IsMatch(this.VID_HOSP_V013.CODE_GR, MagicConstants.PATTERN_CODE_GRADE) &&
                this.CTL_VID_HOSP_V013.RET_CTL_NIR == MagicConstants.YES_VALUE &&
                this.CTL_VID_HOSP_V013.RET_CTL_NO_ADMIN_SEJ == MagicConstants.YES_VALUE)
            {
                // Each identity part falls back to a placeholder when its own control did not
                // pass: 15 spaces for beneficiary NIR plus key, ERROR_CHAR for the sex, and eight
                // '0' for the birth date. The date is put together as year, month, day, while
                // GenAno writes it as day, month, year.
                sData = MagicCrypt.CryptForRct(

                        string.Format(MagicConstants.PARAM_BC_RCT_FORMAT,
                        this.VID_HOSP_V013.NIR,
                        this.VID_HOSP_V013.CLE_NIR,
                        this.CTL_VID_HOSP_V013.RET_CTL_NIR_BENEF == MagicConstants.YES_VALUE ? this.VID_HOSP_V013.NIR_BENEF + this.VID_HOSP_V013.CLE_NIR_BENEF : string.Empty.PadLeft(15),
                        this.CTL_VID_HOSP_V013.RET_CTL_SEXE_PATIENT == MagicConstants.YES_VALUE ? this.VID_HOSP_V013.SEXE_PATIENT : MagicConstants.ERROR_CHAR,
                        this.CTL_VID_HOSP_V013.RET_CTL_DATE_NAISS == MagicConstants.YES_VALUE ? this.VID_HOSP_V013.ANNEE_NAISS + this.VID_HOSP_V013.MOIS_NAISS + this.VID_HOSP_V013.JOUR_NAISS : string.Empty.PadLeft(8, '0'),
                        this.VID_HOSP_V013.NO_ADMIN_SEJ),

                        this.VID_HOSP_V013.CODE_GR);
            }
            return sData;
        }

        /// <summary>
        /// TAUX_REMB is trimmed before the FORMAT_NUM_5 test, so surrounding spaces do not fail it.
        /// When it passes, GenAno writes the trimmed value zero-padded back to 5 characters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlTauxRemb()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_TAUX_REMB = Regex.IsMatch(this.VID_HOSP_V013.TAUX_REMB.Trim(), MagicConstants.FORMAT_NUM_5) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// FORMAT_NUM_10 is applied to the trimmed amount. On success GenAno writes it left-padded
        /// with '0' to 10 characters, so " 1250" becomes "0000001250".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlMntBr()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_MNT_BR = Regex.IsMatch(this.VID_HOSP_V013.MNT_BR.Trim(), MagicConstants.FORMAT_NUM_10) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Trimmed MNT_MAJOR_PS against FORMAT_NUM_4. GenAno pads a passing value to 4 characters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlMntMajorPs()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_MNT_MAJOR_PS = Regex.IsMatch(this.VID_HOSP_V013.MNT_MAJOR_PS.Trim(), MagicConstants.FORMAT_NUM_4) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Trimmed MNT_REMB_AM against FORMAT_NUM_10. GenAno zero-pads a passing value to 10
        /// characters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlMntRembAm()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_MNT_REMB_AM = Regex.IsMatch(this.VID_HOSP_V013.MNT_REMB_AM.Trim(), MagicConstants.FORMAT_NUM_10) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Trimmed MNT_FACT_FJ against FORMAT_NUM_10, padded to 10 in GenAno when it passes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlMntFj()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_MNT_FACT_FJ = Regex.IsMatch(this.VID_HOSP_V013.MNT_FACT_FJ.Trim(), MagicConstants.FORMAT_NUM_10) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Trimmed MNT_FACT_TM against FORMAT_NUM_10, padded to 10 in GenAno when it passes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlMntTm()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_MNT_FACT_TM = Regex.IsMatch(this.VID_HOSP_V013.MNT_FACT_TM.Trim(), MagicConstants.FORMAT_NUM_10) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Checked against FORMAT_NUM_8, but GenAno appends MNT_TOT_SEJ_FACT as stored whatever
        /// this result is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlMntTotSejFact()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_MNT_TOT_SEJ_FACT = Regex.IsMatch(this.VID_HOSP_V013.MNT_TOT_SEJ_FACT.Trim(), MagicConstants.FORMAT_NUM_8) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Trimmed NB_VENUES against FORMAT_NUM_4. On success GenAno turns " 12" into "0012".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlNbVenFact()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NB_VENUES = Regex.IsMatch(this.VID_HOSP_V013.NB_VENUES.Trim(), MagicConstants.FORMAT_NUM_4) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// FACT_18_EUR is tested untrimmed against PATTERN_FACT_18.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlFact18Eur()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_FACT_18_EUR = Regex.IsMatch(this.VID_HOSP_V013.FACT_18_EUR, MagicConstants.PATTERN_FACT_18) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// FACT_AM is tested untrimmed against PATTERN_STATUT_FACT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlSejFactAm()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_FACT_AM = Regex.IsMatch(this.VID_HOSP_V013.FACT_AM, MagicConstants.PATTERN_STATUT_FACT) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// The rule depends on the raw FACT_AM value, not on RET_CTL_FACT_AM. When FACT_AM equals
        /// YES_VALUE, the reason must match PATTERN_MOT_NON_FACT_AMO. Otherwise the reason passes
        /// only if it equals NO_APPLICABLE exactly, with no trimming.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlMotNonFactAm()
        {
            if (this.VID_HOSP_V013.FACT_AM == MagicConstants.YES_VALUE)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_MOT_NON_FACT_AM = Regex.IsMatch(this.VID_HOSP_V013.MOT_NON_FACT_AM, MagicConstants.PATTERN_MOT_NON_FACT_AMO) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
            }
            else
            {
                this.CTL_VID_HOSP_V013.RET_CTL_MOT_NON_FACT_AM = (this.VID_HOSP_V013.MOT_NON_FACT_AM == MagicConstants.NO_APPLICABLE) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
            }
        }

        /// <summary>
        /// REJ_AMO is tested untrimmed against PATTERN_REJ_AMO.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlRejAmo()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_REJ_AMO = Regex.IsMatch(this.VID_HOSP_V013.REJ_AMO, MagicConstants.PATTERN_REJ_AMO) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// The three status checks share PATTERN_STATUT, so the AMO, AMC and patient statuses
        /// accept the same values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlStatutFtAmo()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_STATUT_FT_AMO = Regex.IsMatch(this.VID_HOSP_V013.STATUT_FT_AMO, MagicConstants.PATTERN_STATUT) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// STATUT_FT_AMC against PATTERN_STATUT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlStatutFtAmc()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_STATUT_FT_AMC = Regex.IsMatch(this.VID_HOSP_V013.STATUT_FT_AMC, MagicConstants.PATTERN_STATUT) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// STATUT_FT_PATIENT against PATTERN_STATUT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlStatutFtPatient()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_STATUT_FT_PATIENT = Regex.IsMatch(this.VID_HOSP_V013.STATUT_FT_PATIENT, MagicConstants.PATTERN_STATUT) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// TYP_CONTRAT_OC is tested against PATTERN_CODE_REGIME_OC.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlTypeContratOc()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_TYP_CONTRAT_OC = Regex.IsMatch(this.VID_HOSP_V013.TYP_CONTRAT_OC, MagicConstants.PATTERN_CODE_REGIME_OC) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// NAT_ASSUR is tested against PATTERN_NAT_ASSUR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlNatAssur()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NAT_ASSUR = Regex.IsMatch(this.VID_HOSP_V013.NAT_ASSUR, MagicConstants.PATTERN_NAT_ASSUR) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// PEC_FJ is tested against PATTERN_PEC_FJ.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlPecFj()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_PEC_FJ = Regex.IsMatch(this.VID_HOSP_V013.PEC_FJ, MagicConstants.PATTERN_PEC_FJ) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// EXO_TM is tested against PATTERN_EXO_TM.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlExoTm()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_EXO_TM = Regex.IsMatch(this.VID_HOSP_V013.EXO_TM, MagicConstants.PATTERN_EXO_TM) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Only non-blank content is required; its form is not checked. A YES_VALUE here is one of
        /// the conditions GetRctCrypt needs before it encrypts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlIdAdminSej()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NO_ADMIN_SEJ = !string.IsNullOrEmpty(this.VID_HOSP_V013.NO_ADMIN_SEJ.Trim()) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// A value equal to ERROR_CHAR becomes NO_APPLICABLE before the pattern runs. GetRctCrypt
        /// writes ERROR_CHAR for any marker other than YES_VALUE, so NO_APPLICABLE and NO_VALUE
        /// produce the same character there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlSexe()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_SEXE_PATIENT = this.VID_HOSP_V013.SEXE_PATIENT == MagicConstants.ERROR_CHAR ? MagicConstants.NO_APPLICABLE : Regex.IsMatch(this.VID_HOSP_V013.SEXE_PATIENT, MagicConstants.PATTERN_SEXE) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// GetRctCrypt does not use this marker; it repeats the PATTERN_CODE_GRADE test on CODE_GR
        /// itself, so it does not depend on this method running first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlCodeGR()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_CODE_GR = Regex.IsMatch(this.VID_HOSP_V013.CODE_GR, MagicConstants.PATTERN_CODE_GRADE) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// CODE_GE is tested against PATTERN_CODE_EMISS.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlCodeGE()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_CODE_GE = Regex.IsMatch(this.VID_HOSP_V013.CODE_GE, MagicConstants.PATTERN_CODE_EMISS) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Exact, untrimmed membership test against MagicConstants.CodesPaysAssurSocial rather than
        /// a regex.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlPaysAssurSocial()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_PAYS_ASSUR_SOCIAL = MagicConstants.CodesPaysAssurSocial.Contains(this.VID_HOSP_V013.PAYS_ASSUR_SOCIAL) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Only requires NUM_IPP to be non-blank after trimming.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlNumIPP()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NUM_IPP = !string.IsNullOrEmpty(this.VID_HOSP_V013.NUM_IPP.Trim()) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Same three-way scheme as CtlNirBenef, but the NO_APPLICABLE case uses PN_STOP. CltNirKey
        /// and GetRctCrypt both read this marker.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlNir()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NIR = Regex.IsMatch(this.VID_HOSP_V013.NIR, MagicConstants.PN_STOP) ? MagicConstants.NO_APPLICABLE : Regex.IsMatch(this.VID_HOSP_V013.NIR, MagicConstants.PATTERN_NIR_CORSE) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Mirrors CltNirBenefKey for the insured NIR and CLE_NIR, and must run after CtlNir. A
        /// NO_APPLICABLE NIR makes only the key YES_VALUE and leaves RET_CTL_NIR unchanged, so
        /// GetRctCrypt, which needs RET_CTL_NIR to be YES_VALUE, still returns its 'X' zone for
        /// such records.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CltNirKey()
        {

            if (this.CTL_VID_HOSP_V013.RET_CTL_NIR == MagicConstants.NO_APPLICABLE)
            {
                CTL_VID_HOSP_V013.RET_CTL_CLE_NIR = MagicConstants.YES_VALUE;
            }
            else if (this.CTL_VID_HOSP_V013.RET_CTL_NIR != MagicConstants.YES_VALUE)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_CLE_NIR = MagicConstants.NO_VALUE;
            }
            else
            {
                // Trimmed and left-padded with '0' to two characters; "5" becomes "05".
                var value_str = this.VID_HOSP_V013.CLE_NIR.Trim().PadLeft(2, '0');

                if (Regex.IsMatch(value_str, MagicConstants.PATTERN_CLE_NIR))
                {

                    // For example "2A12345678901" becomes "1912345678901" before parsing. Because
                    // Replace works anywhere in the string, a "2A" at any position is rewritten.
                    Int64 sNir = Convert.ToInt64(this.VID_HOSP_V013.NIR.Replace("2A", "19").Replace("2B", "18"));
                    Int64 sKeyNir = 0;
                    // Example: 1000000000000 leaves remainder 50, so 97 − 50 = 47 is expected;
                    // CLE_NIR "47" passes and "46" fails.
                    Int64 sKeyNirC = Math.DivRem(sNir, 97, out sKeyNir);
                    sKeyNir = 97 - sKeyNir;
                    Int64 sKeyNirIn = Convert.ToInt64(value_str);
                    this.CTL_VID_HOSP_V013.RET_CTL_CLE_NIR = sKeyNirIn == sKeyNir ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;

                }
                else
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_CLE_NIR = MagicConstants.NO_VALUE;
                }

                // A wrong or malformed key downgrades RET_CTL_NIR to NO_CONTROL. GetRctCrypt then
                // skips encryption, and GenAno writes that marker.
                if (this.CTL_VID_HOSP_V013.RET_CTL_CLE_NIR != MagicConstants.YES_VALUE)
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_NIR = MagicConstants.NO_CONTROL;
                }
            }


        }

        /// <summary>
        /// The birth date comes from three separate fields. Day, month and year joined in that
        /// order are first tested against PATTERN_DATE_FICTIVE, and a match gives NO_APPLICABLE.
        /// Otherwise each part is parsed on its own and the three must form a real date, so a
        /// JOUR_NAISS of "30" with a MOIS_NAISS of "02" gives NO_VALUE.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlDatNaiss()
        {
            try
            {
                if (Regex.IsMatch(VID_HOSP_V013.JOUR_NAISS + VID_HOSP_V013.MOIS_NAISS + VID_HOSP_V013.ANNEE_NAISS, MagicConstants.PATTERN_DATE_FICTIVE))
                {
                    CTL_VID_HOSP_V013.RET_CTL_DATE_NAISS = MagicConstants.NO_APPLICABLE;
                }
                else
                {
                    // int.Parse accepts surrounding spaces in each part, so " 5" works. Letters
                    // throw FormatException and lead to NO_VALUE.
                    new DateTime(int.Parse(VID_HOSP_V013.ANNEE_NAISS), int.Parse(VID_HOSP_V013.MOIS_NAISS), int.Parse(VID_HOSP_V013.JOUR_NAISS));
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_NAISS = MagicConstants.YES_VALUE;

                }
            }
            catch (Exception)
            {
                CTL_VID_HOSP_V013.RET_CTL_DATE_NAISS = MagicConstants.NO_VALUE;
            }
        }

        /// <summary>
        /// Unlike the other DDMMYYYY checks, a blank date is not accepted here: it gives
        /// NO_CONTROL. A PATTERN_DATE_FICTIVE match, tested first, gives NO_APPLICABLE. Anything
        /// else must parse as a real date.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlDatHospit()
        {
            try
            {
                if (Regex.IsMatch(this.VID_HOSP_V013.DATE_HOSPIT, MagicConstants.PATTERN_DATE_FICTIVE))
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_HOSPIT = MagicConstants.NO_APPLICABLE;
                }
                else if (string.IsNullOrEmpty(this.VID_HOSP_V013.DATE_HOSPIT.Trim()))
                {
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_HOSPIT = MagicConstants.NO_CONTROL;
                }
                else
                {
                    // Read as DDMMYYYY; for example "01032019" is 1 March 2019.
                    new DateTime(int.Parse(this.VID_HOSP_V013.DATE_HOSPIT.Substring(4, 4)), int.Parse(this.VID_HOSP_V013.DATE_HOSPIT.Substring(2, 2)), int.Parse(this.VID_HOSP_V013.DATE_HOSPIT.Substring(0, 2)));
                    this.CTL_VID_HOSP_V013.RET_CTL_DATE_HOSPIT = MagicConstants.YES_VALUE;
                }
            }
            catch (Exception)
            {
                this.CTL_VID_HOSP_V013.RET_CTL_DATE_HOSPIT = MagicConstants.NO_VALUE;
            }
        }

        /// <summary>
        /// Trimmed MNT_TOT_REMB_AMC against FORMAT_NUM_10. GenAno zero-pads a passing value to 10
        /// characters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlMntTotRembAmc()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_MNT_TOT_REMB_AMC = Regex.IsMatch(this.VID_HOSP_V013.MNT_TOT_REMB_AMC.Trim(), MagicConstants.FORMAT_NUM_10) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// CODE_PARTICIP_ASSURE is tested against PATTERN_ASSURE_NUM.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlCodeParticipAssure()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_CODE_PARTICIP_ASSURE = Regex.IsMatch(this.VID_HOSP_V013.CODE_PARTICIP_ASSURE, MagicConstants.PATTERN_ASSURE_NUM) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Two conditions: NUM_ENTREE must match PATTERN_NUM_ENTREE and must not equal the
        /// NO_CONTROL marker string. Failing either one gives NO_VALUE.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlNumEntree()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NUM_ENTREE = Regex.IsMatch(this.VID_HOSP_V013.NUM_ENTREE, MagicConstants.PATTERN_NUM_ENTREE) ? ((this.VID_HOSP_V013.NUM_ENTREE != MagicConstants.NO_CONTROL) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE) : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// RANG_NAISS is tested against PATTERN_RANG_NAISS.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlRangNaiss()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_RANG_NAISS = Regex.IsMatch(this.VID_HOSP_V013.RANG_NAISS, MagicConstants.PATTERN_RANG_NAISS) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// RANG_BENEF and NUM_CAISS_GEST share FORMAT_NUM_2 and are tested untrimmed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlRangBenef()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_RANG_BENEF = Regex.IsMatch(this.VID_HOSP_V013.RANG_BENEF, MagicConstants.FORMAT_NUM_2) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Reads NUM_CAISS_GEST and writes RET_CTL_NUM_CAISSE_GEST.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlNumCaisseGest()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NUM_CAISSE_GEST = Regex.IsMatch(this.VID_HOSP_V013.NUM_CAISS_GEST, MagicConstants.FORMAT_NUM_2) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// NUM_CENTRE_GEST is tested against PATTERN_CENTRE_GESTION.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlNumCentreGest()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NUM_CENTRE_GEST = Regex.IsMatch(this.VID_HOSP_V013.NUM_CENTRE_GEST, MagicConstants.PATTERN_CENTRE_GESTION) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// CONF_SOINS_URGENTS uses PATTERN_HOSPIT_PO.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlConfSoinsUrgents()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_CONF_SOINS_URGENTS = Regex.IsMatch(this.VID_HOSP_V013.CONF_SOINS_URGENTS, MagicConstants.PATTERN_HOSPIT_PO) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// NUM_ACCIDENT_TRAV is tested against PATTERN_ACC_TRAV.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlNumAccidentTrav()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NUM_ACCIDENT_TRAV = Regex.IsMatch(this.VID_HOSP_V013.NUM_ACCIDENT_TRAV, MagicConstants.PATTERN_ACC_TRAV) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// NUM_ORGANISME_COMP is tested against PATTERN_ORG_COMP.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CtlNumOrganismeComp()
        {
            this.CTL_VID_HOSP_V013.RET_CTL_NUM_ORGANISME_COMP = Regex.IsMatch(this.VID_HOSP_V013.NUM_ORGANISME_COMP, MagicConstants.PATTERN_ORG_COMP) ? MagicConstants.YES_VALUE : MagicConstants.NO_VALUE;
        }

        /// <summary>
        /// Builds the output record in AnoHospStr by appending pieces in a fixed order: three
        /// characters of NO_FORMAT, then markers, padding, raw values and computed codes. Each
        /// piece's position depends on the lengths of all earlier pieces, so reordering or resizing
        /// any append shifts the rest of the layout. It reads every marker, so it must run after
        /// all controls. A marker whose control never ran appends its initial '0' content.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GenAno()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Substring(1, 3) needs NO_FORMAT to be at least four characters long; otherwise
                // it throws before anything is stored.
                sb.Append(this.VID_HOSP_V013.NO_FORMAT.Substring(1, 3));
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NIR);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_DATE_NAISS);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_SEXE_PATIENT);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NO_ADMIN_SEJ);
                // NO_ADMIN_SEJ is surrounded by 17 spaces on each side.
                sb.Append(string.Empty.PadLeft(17));
                sb.Append(this.VID_HOSP_V013.NO_ADMIN_SEJ);
                sb.Append(string.Empty.PadLeft(17));
                sb.Append(this.VID_HOSP_V013.FINESS_PMSI);
                // From here to the NUM_IPP marker, one marker per control is appended. The order
                // differs from ARRAY_CTL; only this sequence fixes each marker's position.
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_CODE_GR);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_CODE_GE);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_EXO_TM);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_PEC_FJ);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NAT_ASSUR);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_TYP_CONTRAT_OC);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_FACT_AM);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MOT_NON_FACT_AM);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_FACT_18_EUR);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NB_VENUES);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_FACT_TM);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_FACT_FJ);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_REMB_AM);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_MAJOR_PS);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_BR);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_TAUX_REMB);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_BENEF_CMU);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NO_ADMIN_SEJ_MERE);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NN_AUPRES_MERE);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_HOSPIT_PO);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_DATE_HOSPIT);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_TOT_REMB_AMC);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_CODE_PARTICIP_ASSURE);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NUM_ENTREE);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_RANG_NAISS);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_RANG_BENEF);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NUM_CAISSE_GEST);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NUM_CENTRE_GEST);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_CONF_SOINS_URGENTS);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NUM_ACCIDENT_TRAV);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NUM_ORGANISME_COMP);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_FINESS_PMSI);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NIR_BENEF);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NAT_PIECE_JUST_DROIT);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_DATE_PEC);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_DATE_DEBUT_VALID_PEC);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_ATTEST_DROIT_DELIVREE_PAR);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_REGIM_PRESTA_ASSUR);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_TOP_ECLAT_FLUX);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_DATE_ENTREE);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_DATE_SORTIE);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_TOT_SEJ_FACT);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_REJ_AMO);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_DATE_FACT_AMO);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_DATE_FACT_AMC);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_DATE_FACT_PATIENT);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_DATE_PAI_AMO);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_DATE_PAI_AMC);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_DATE_PAI_PATIENT);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_STATUT_FT_AMO);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_STATUT_FT_AMC);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_STATUT_FT_PATIENT);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_PAYS_ASSUR_SOCIAL);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NUM_IPP);
                // Code fields are right-padded with spaces to their width. PadRight never
                // truncates, so a longer value would push every later field.
                sb.Append(this.VID_HOSP_V013.CODE_GR.PadRight(2));
                sb.Append(this.VID_HOSP_V013.CODE_GE.PadRight(2));
                sb.Append(this.VID_HOSP_V013.EXO_TM.PadRight(1));
                sb.Append(this.VID_HOSP_V013.PEC_FJ.PadRight(1));
                sb.Append(this.VID_HOSP_V013.NAT_ASSUR.PadRight(2));
                sb.Append(this.VID_HOSP_V013.TYP_CONTRAT_OC.PadRight(2));
                sb.Append(this.VID_HOSP_V013.FACT_AM.PadRight(1));
                sb.Append(this.VID_HOSP_V013.MOT_NON_FACT_AM.PadRight(1));
                sb.Append(this.VID_HOSP_V013.FACT_18_EUR.PadRight(1));
                // Numeric fields are trimmed and zero-padded to the width in their check's
                // FORMAT_NUM_ name only when that check passed; otherwise the raw value is
                // written. Example: NB_VENUES " 12" with YES_VALUE becomes "0012".
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_NB_VENUES == MagicConstants.YES_VALUE ? this.VID_HOSP_V013.NB_VENUES.Trim().PadLeft(4, '0') : this.VID_HOSP_V013.NB_VENUES);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_FACT_TM == MagicConstants.YES_VALUE ? this.VID_HOSP_V013.MNT_FACT_TM.Trim().PadLeft(10, '0') : this.VID_HOSP_V013.MNT_FACT_TM);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_FACT_FJ == MagicConstants.YES_VALUE ? this.VID_HOSP_V013.MNT_FACT_FJ.Trim().PadLeft(10, '0') : this.VID_HOSP_V013.MNT_FACT_FJ);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_REMB_AM == MagicConstants.YES_VALUE ? this.VID_HOSP_V013.MNT_REMB_AM.Trim().PadLeft(10, '0') : this.VID_HOSP_V013.MNT_REMB_AM);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_MAJOR_PS == MagicConstants.YES_VALUE ? this.VID_HOSP_V013.MNT_MAJOR_PS.Trim().PadLeft(4, '0') : this.VID_HOSP_V013.MNT_MAJOR_PS);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_BR == MagicConstants.YES_VALUE ? this.VID_HOSP_V013.MNT_BR.Trim().PadLeft(10, '0') : this.VID_HOSP_V013.MNT_BR);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_TAUX_REMB == MagicConstants.YES_VALUE ? this.VID_HOSP_V013.TAUX_REMB.Trim().PadLeft(5, '0') : this.VID_HOSP_V013.TAUX_REMB);
                // From here on, raw fields are appended as stored, without padding or trimming.
                sb.Append(this.VID_HOSP_V013.BENEF_CMU);
                sb.Append(this.VID_HOSP_V013.NO_ADMIN_SEJ_MERE);
                sb.Append(this.VID_HOSP_V013.NN_AUPRES_MERE);
                sb.Append(this.VID_HOSP_V013.HOSPIT_PO);
                sb.Append(this.VID_HOSP_V013.DATE_HOSPIT);
                sb.Append(this.CTL_VID_HOSP_V013.RET_CTL_MNT_TOT_REMB_AMC == MagicConstants.YES_VALUE ? this.VID_HOSP_V013.MNT_TOT_REMB_AMC.Trim().PadLeft(10, '0') : this.VID_HOSP_V013.MNT_TOT_REMB_AMC);
                // Birth date in day, month, year order.
                sb.Append(this.VID_HOSP_V013.JOUR_NAISS + this.VID_HOSP_V013.MOIS_NAISS + this.VID_HOSP_V013.ANNEE_NAISS);
                sb.Append(this.VID_HOSP_V013.SEXE_PATIENT);
                sb.Append(this.VID_HOSP_V013.CODE_PARTICIP_ASSURE);
                sb.Append(this.VID_HOSP_V013.NUM_ENTREE);
                sb.Append(this.VID_HOSP_V013.RANG_NAISS);
                sb.Append(this.VID_HOSP_V013.RANG_BENEF);
                sb.Append(this.VID_HOSP_V013.NUM_CAISS_GEST);
                sb.Append(this.VID_HOSP_V013.NUM_CENTRE_GEST);
                sb.Append(this.VID_HOSP_V013.CONF_SOINS_URGENTS);
                sb.Append(this.VID_HOSP_V013.NUM_ACCIDENT_TRAV);
                sb.Append(this.VID_HOSP_V013.NUM_ORGANISME_COMP);
                sb.Append(this.VID_HOSP_V013.NAT_PIECE_JUST_DROIT);
                sb.Append(this.VID_HOSP_V013.DATE_PEC);
                sb.Append(this.VID_HOSP_V013.DATE_DEBUT_VALID_PEC);
                sb.Append(this.VID_HOSP_V013.ATTEST_DROIT_DELIVREE_PAR);
                sb.Append(this.VID_HOSP_V013.REGIM_PRESTA_ASSUR);
                sb.Append(this.VID_HOSP_V013.TOP_ECLAT_FLUX);
                sb.Append(this.VID_HOSP_V013.DATE_ENTREE);
                sb.Append(this.VID_HOSP_V013.DATE_SORTIE);
                sb.Append(this.VID_HOSP_V013.MNT_TOT_SEJ_FACT);
                sb.Append(this.VID_HOSP_V013.REJ_AMO);
                sb.Append(this.VID_HOSP_V013.DATE_FACT_AMO);
                sb.Append(this.VID_HOSP_V013.DATE_FACT_AMC);
                sb.Append(this.VID_HOSP_V013.DATE_FACT_PATIENT);
                sb.Append(this.VID_HOSP_V013.DATE_PAI_AMO);
                sb.Append(this.VID_HOSP_V013.DATE_PAI_AMC);
                sb.Append(this.VID_HOSP_V013.DATE_PAI_PATIENT);
                sb.Append(this.VID_HOSP_V013.STATUT_FT_AMO);
                sb.Append(this.VID_HOSP_V013.STATUT_FT_AMC);
                sb.Append(this.VID_HOSP_V013.STATUT_FT_PATIENT);
                sb.Append(this.VID_HOSP_V013.PAYS_ASSUR_SOCIAL);
                sb.Append(this.VID_HOSP_V013.NUM_IPP);
                // 50 spaces before the computed parts.
                sb.Append(string.Empty.PadLeft(50));
                // The hash input is FINESS_PMSI followed by NO_ADMIN_SEJ, both as stored.
                sb.Append(MagicSign.ComputeMd5Code(this.VID_HOSP_V013.FINESS_PMSI + this.VID_HOSP_V013.NO_ADMIN_SEJ));
                // Either the encrypted identity zone or LG_ZONE_CHIFFREE 'X' characters, as
                // decided by GetRctCrypt's marker checks.
                sb.Append(this.GetRctCrypt());
                // The birth date goes through BEN_DATE_NAISS_FORMAT with year, month and day
                // arguments. NIR and sex are passed as stored, whether or not their controls
                // passed.
                sb.Append(Anonym.GetPseudoDateEncryptedAno(
                    this.VID_HOSP_V013.NIR,
                    string.Format(MagicConstants.BEN_DATE_NAISS_FORMAT,
                    this.VID_HOSP_V013.ANNEE_NAISS,
                    this.VID_HOSP_V013.MOIS_NAISS,
                    this.VID_HOSP_V013.JOUR_NAISS), this.VID_HOSP_V013.SEXE_PATIENT));
                // Input is the plain concatenation of NIR, year, month, day and sex, with no
                // separator.
                sb.Append(Anonym.GetPseudoCnam(
                    this.VID_HOSP_V013.NIR +
                    this.VID_HOSP_V013.ANNEE_NAISS +
                    this.VID_HOSP_V013.MOIS_NAISS +
                    this.VID_HOSP_V013.JOUR_NAISS +
                    this.VID_HOSP_V013.SEXE_PATIENT));
                // AnoHospStr is assigned only after every append has succeeded, so a failure
                // leaves its previous value in place.
                AnoHospStr = sb.ToString();

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Truncates, parses and checks VidHospStr for the current record. Exceptions are rethrown
        /// unchanged, and both BSTRs are freed in the finally block whether or not the controls
        /// succeed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void CreateAno()
        {
            IntPtr vidPtr = IntPtr.Zero;
            IntPtr ctlPtr = IntPtr.Zero;
            try
            {
                // Keeps exactly LG_MIN_VID_HOSP_V013 characters and upper-cases them. A shorter
                // VidHospStr makes Substring throw ArgumentOutOfRangeException. The truncated text
                // is written back into VidHospStr.
                VidHospStr = VidHospStr.Substring(0, MagicConstants.LG_MIN_VID_HOSP_V013).ToUpper();
                // The string is placed in a BSTR so that PtrToStructure can read its characters
                // into FMT_VIDHOSP_V013 according to that type's declared layout.
                vidPtr = Marshal.StringToBSTR(VidHospStr);
                VID_HOSP_V013 = (FMT_VIDHOSP_V013)Marshal.PtrToStructure(vidPtr, typeof(FMT_VIDHOSP_V013));

                // The control structure starts from LG_CTL_FMT_V013 '0' characters, so each marker
                // holds '0' characters until a control writes it.
                ctlPtr = Marshal.StringToBSTR(string.Empty.PadLeft(MagicConstants.LG_CTL_FMT_V013, '0'));
                CTL_VID_HOSP_V013 = (FMT_CTL_VAR_V013)Marshal.PtrToStructure(ctlPtr, typeof(FMT_CTL_VAR_V013));

                // Runs every named method in array order with no arguments. A name without a
                // matching method makes InvokeMember throw, and an exception inside a control
                // arrives wrapped in TargetInvocationException. Either case stops the loop and
                // skips the remaining controls.
                foreach (string sMthInvoke in ARRAY_CTL)
                {
                    this.GetType().InvokeMember(
                        sMthInvoke,
                        System.Reflection.BindingFlags.InvokeMethod,
                        null,
                        this,
                        new object[] { });

                }
                return;
            }
            catch
            {
                throw;
            }
            finally
            {
                // Each pointer is freed only if it was allocated, since an exception can occur
                // before either allocation.
                if (vidPtr != IntPtr.Zero)
                {
                    Marshal.FreeBSTR(vidPtr);

                }

                if (ctlPtr != IntPtr.Zero)
                {
                    Marshal.FreeBSTR(ctlPtr);

                }

            }
        }

        /// <summary>
        /// Sets the control sequence that CreateAno runs. Entries are MagicConstants names resolved
        /// to methods at call time. A method that reads another's marker, such as CltNirKey reading
        /// CtlNir's result, must be listed after the method that writes it; this list's order is
        /// the only thing enforcing that.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public VidHospV013()
        {
            ARRAY_CTL = new string[]{
                MagicConstants.XC_PARTICIP,
                MagicConstants.XC_NIR,
                MagicConstants.XC_NIR_KEY,
                MagicConstants.XC_NIR_BENEF,
                MagicConstants.XC_NIR_BENEFKEY,
                MagicConstants.XC_SEXPAT,
                MagicConstants.XC_NATAS,
                MagicConstants.XC_NO_ADMIN,
                MagicConstants.XC_FINESS,
                MagicConstants.XC_DATNAISS,
                MagicConstants.XC_CODEMI,
                MagicConstants.XC_CODEGR,
                MagicConstants.XC_EXOTM,
                MagicConstants.XC_FJ,
                MagicConstants.XC_CONTRATOC,
                MagicConstants.XC_FACTAM,
                MagicConstants.XC_MOTNOFAC,
                MagicConstants.XC_TARIFJ,
                MagicConstants.XC_NBVENUES,
                MagicConstants.XC_MNTTM,
                MagicConstants.XC_MNTFJ,
                MagicConstants.XC_MNTRAM,
                MagicConstants.XC_MNTMAJ,
                MagicConstants.XC_MNTBR,
                MagicConstants.XC_TXRBT,
                MagicConstants.XC_MNTOT,
                MagicConstants.XC_REJAMO,
                MagicConstants.XC_DTFTAMO,
                MagicConstants.XC_DTFTAMC,
                MagicConstants.XC_DTFTBEN,
                MagicConstants.XC_DTPTAMO,
                MagicConstants.XC_DTPTAMC,
                MagicConstants.XC_DTPTBEN,
                MagicConstants.XC_STFTAMO,
                MagicConstants.XC_STFTAMC,
                MagicConstants.XC_STFTBEN,
                MagicConstants.XC_BENCMU,
                MagicConstants.XC_NOADMSM,
                MagicConstants.XC_NNAPM,
                MagicConstants.XC_POST,
                MagicConstants.XC_DATENT,
                MagicConstants.XC_MNTAMC,
                MagicConstants.XC_NOENT,
                MagicConstants.XC_RANGNAIS,
                MagicConstants.XC_RANGBEN,
                MagicConstants.XC_CGEST,
                MagicConstants.XC_CENTREGEST,
                MagicConstants.XC_URG,
                MagicConstants.XC_ACCTRAV,
                MagicConstants.XC_ORGCOMP,
                MagicConstants.XC_JD,
                MagicConstants.XC_DTPEC,
                MagicConstants.XC_DEBVAL,
                MagicConstants.XC_ATLDD,
                MagicConstants.XC_REGIMP,
                MagicConstants.XC_TOPECLAT,
                MagicConstants.XC_DTENTREE,
                MagicConstants.XC_DTSORTIE,
                MagicConstants.XC_PAYSEXO,
                MagicConstants.XC_NUMIPP,
                MagicConstants.XC_CONTROLE
            };
        }
    }
}

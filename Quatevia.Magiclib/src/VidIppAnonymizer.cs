/*
 * Checks the fields of a fixed-width record and builds an anonymized output string from them.
 * CreateAno cuts the record to a minimum length and uppercases it. It then maps the record onto
 * FMT_VIDIPP_I00B and creates a zero-filled control struct. Next it calls each method named in
 * _methodesAppelees by reflection, in array order. Each check writes a status code into
 * _fmtCtlVar, and the key checks read the status left by their format check. GenAno runs last and
 * joins raw fields, status codes, a hash and encrypted segments into AnoHospStr.
 */
using Quatevia.Magiclib.FORMATS;
using System;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Quatevia.Magiclib
{
    public class VidIppAnonymizer : VidHospBase
    {
        /// <summary>
        /// Names of the public methods that CreateAno calls by reflection, in array order. The
        /// constructor fills it once.
        /// </summary>
        private string[] _methodesAppelees;
        /// <summary>
        /// Input fields mapped from the uppercased record on each CreateAno call. Every check and
        /// GenAno read from it.
        /// </summary>
        private FMT_VIDIPP_I00B _fmtVidHosp;
        /// <summary>
        /// One status string per checked field, all starting as zeros and then written by the
        /// checks. Later checks and GenAno read these, so the values only mean something once the
        /// earlier calls in the sequence have run.
        /// </summary>
        private FMT_CTL_VAR_I00B _fmtCtlVar;

        #region CONTROLE INS
        //Ctl. Format de l'INS
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ValidateIns()
        {
            // Gives "2" when INS is only zeros, "0" when it is only digits and "1" otherwise,
            // including when it is empty. The all-zero test must come first because zeros also
            // match the digit pattern.
            _fmtCtlVar.RET_CTL_INS =
                (Regex.IsMatch(_fmtVidHosp.INS, "^0+$") ?
                    "2" : (Regex.IsMatch(_fmtVidHosp.INS, @"^[0-9]+$") ? "0" : "1"));
        }

        //Ctl. Validité de la clé de l'INS
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlInsKey()
        {
            //Involontaire
            if (_fmtCtlVar.RET_CTL_INS == "2")
            {
                // An all-zero INS is treated as valid: both results become "0", so GenAno reports
                // "0" rather than "2" for it.
                _fmtCtlVar.RET_CTL_INS = "0";
                _fmtCtlVar.RET_CTL_CLE_INS = "0";
                return;
            }

            //Non conforme (digit)
            if (_fmtCtlVar.RET_CTL_INS != "0")
            {
                // The format has already failed, so the key is marked wrong without being
                // computed, and RET_CTL_INS keeps its "1".
                _fmtCtlVar.RET_CTL_CLE_INS = "1";
                return;
            }

            //Contrôle de la clé
            string strCleCtl = _fmtVidHosp.CLE_INS.Trim().PadLeft(2, '0');
            // The key is first trimmed and left-padded to two characters, so " 7" becomes "07" and
            // an empty key becomes "00". A key with any non-digit goes to the else branch.
            if (Regex.IsMatch(strCleCtl, @"^[0-9]+$"))
            {
                // This runs only when RET_CTL_INS is "0", so INS holds only digits.
                // Convert.ToInt64 throws OverflowException above the long range, and with no catch
                // here that exception leaves CreateAno.
                long iVarCalc = Convert.ToInt64
                        (_fmtVidHosp.INS.Replace("A", "1").Replace("B", "2"));
                long iReste = 0;
                Math.DivRem(iVarCalc, 97, out iReste);

                // The expected key is 97 minus the remainder mod 97, so it runs from 1 to 97 and
                // "00" never matches. For example, INS 13 leaves remainder 13 and needs key 84,
                // while INS 194 leaves remainder 0 and needs key 97.
                iReste = 97 - iReste;
                long iCleCnr = Convert.ToInt64(strCleCtl);
                _fmtCtlVar.RET_CTL_CLE_INS = iCleCnr == iReste ? "0" : "1";
            }
            else //cle INS non conforme (doit être numérique)
            {
                _fmtCtlVar.RET_CTL_CLE_INS = "1";
            }

            // Any key failure downgrades the format result to "4", so GenAno sees one combined
            // status.
            if (_fmtCtlVar.RET_CTL_CLE_INS != "0")
            {
                _fmtCtlVar.RET_CTL_INS = "4";
            }
        }
        #endregion

        #region CONTROLE SEXE
        //Ctl. Sexe du patient
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlSexe()
        {
            try
            {
                // "0" gives "2", exactly "1" or "2" gives "0", and anything else, such as a padded
                // or empty value, gives "1".
                _fmtCtlVar.RET_CTL_SEXE_PATIENT = _fmtVidHosp.SEXE_PATIENT == "0" ? "2" :
                    Regex.IsMatch(_fmtVidHosp.SEXE_PATIENT, @"^[12]$") ? "0" : "1";
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region CONTROLE NIR DU PATIENT
        //Ctl. NIR du patient
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ValidateNir()
        {
            try
            {
                // Uses the same three-way coding as ValidateIns: "2" for all zeros, "0" for digits
                // only and "1" otherwise.
                _fmtCtlVar.RET_CTL_NIR = Regex.IsMatch(_fmtVidHosp.NIR, "^(0)+$") ? "2" :
                    Regex.IsMatch(_fmtVidHosp.NIR, @"^[0-9]+$") ? "0" : "1";
            }
            catch
            {
                throw;
            }
        }

        //Ctl. Clé du NIR du patient
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CltNirKey()
        {
            try
            {
                //Involontaire
                if (_fmtCtlVar.RET_CTL_NIR == "2")
                {
                    // Unlike CtlInsKey, RET_CTL_NIR keeps its "2" here. GenAno then writes "2",
                    // and GetCryptRct returns its filler because it needs "0".
                    _fmtCtlVar.RET_CTL_CLE_NIR = "0";
                    return;
                }

                //Non conforme (digit)
                if (_fmtCtlVar.RET_CTL_NIR != "0")
                {
                    _fmtCtlVar.RET_CTL_CLE_NIR = "1";
                    return;
                }

                //Contrôle de la clé
                string strCleCtl = _fmtVidHosp.CLE_NIR.Trim().PadLeft(2, '0');
                if (Regex.IsMatch(strCleCtl, @"^[0-9]+$"))
                {
                    // Applies the same mod-97 rule as CtlInsKey: the two-digit key must equal 97
                    // minus the NIR mod 97.
                    long iVarCalc = Convert.ToInt64
                            (_fmtVidHosp.NIR.Replace("A", "1").Replace("B", "2"));
                    long iReste = 0;
                    Math.DivRem(iVarCalc, 97, out iReste);

                    iReste = 97 - iReste;
                    long iCleCnr = Convert.ToInt64(strCleCtl);
                    _fmtCtlVar.RET_CTL_CLE_NIR = iCleCnr == iReste ? "0" : "1";
                }
                else //cle NIR non conforme (doit être numérique)
                {
                    _fmtCtlVar.RET_CTL_CLE_NIR = "1";
                }

                if (_fmtCtlVar.RET_CTL_CLE_NIR != "0")
                {
                    // A wrong or non-numeric key sets RET_CTL_NIR to "4", which also makes
                    // GetCryptRct return its 'X' filler.
                    _fmtCtlVar.RET_CTL_NIR = "4";
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region CONTROLE NIR DE L'INDIVIDU AFFILIE
        //Ctl. NIR de l'individu affilié
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNir_INDIVIDU()
        {
            try
            {
                // Uses the same three-way coding as the other identifiers, and CltNirKey_INDIVIDU
                // reads the result.
                _fmtCtlVar.RET_CTL_NIR_INDIVIDU = Regex.IsMatch(_fmtVidHosp.NIR_INDIVIDU, "^0+$") ? "2" :
                    Regex.IsMatch(_fmtVidHosp.NIR_INDIVIDU, @"^[0-9]+$") ? "0" : "1";
            }
            catch
            {
                throw;
            }
        }

        //Ctl. Clé du NIR de l'individu affilié
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CltNirKey_INDIVIDU()
        {
            //Involontaire
            if (_fmtCtlVar.RET_CTL_NIR_INDIVIDU == "2")
            {
                // As with INS, an all-zero affiliated NIR counts as valid. GetCryptRct then puts
                // its zeros and key into the encrypted text.
                _fmtCtlVar.RET_CTL_NIR_INDIVIDU = "0";
                _fmtCtlVar.RET_CTL_CLE_NIR_INDIVIDU = "0";
                return;
            }

            //Non conforme (digit)
            if (_fmtCtlVar.RET_CTL_NIR_INDIVIDU != "0")
            {
                _fmtCtlVar.RET_CTL_CLE_NIR_INDIVIDU = "1";
                return;
            }

            //Contrôle de la clé
            string strCleCtl = _fmtVidHosp.CLE_NIR_INDIVIDU.Trim().PadLeft(2, '0');
            if (Regex.IsMatch(strCleCtl, @"^[0-9]+$"))
            {
                long iVarCalc = Convert.ToInt64
                        (_fmtVidHosp.NIR_INDIVIDU.Replace("A", "1").Replace("B", "2"));
                long iReste = 0;
                Math.DivRem(iVarCalc, 97, out iReste);

                iReste = 97 - iReste;
                long iCleCnr = Convert.ToInt64(strCleCtl);
                // Applies the same mod-97 comparison as the other key checks.
                _fmtCtlVar.RET_CTL_CLE_NIR_INDIVIDU = iCleCnr == iReste ? "0" : "1";
            }
            else //cle NIR non conforme (doit être numérique)
            {
                _fmtCtlVar.RET_CTL_CLE_NIR_INDIVIDU = "1";
            }

            if (_fmtCtlVar.RET_CTL_CLE_NIR_INDIVIDU != "0")
            {
                // "4" makes GetCryptRct put 15 spaces in place of the affiliated NIR and its key.
                _fmtCtlVar.RET_CTL_NIR_INDIVIDU = "4";
                return;
            }
        }
        #endregion

        //Ctl. Date de naissance
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlDatNaiss()
        {
            try
            {
                // Day, month and year are joined and tested for exactly eight zeros, which gives
                // "2" without any parsing.
                if
                    (Regex.IsMatch(_fmtVidHosp.JOUR_NAISS + _fmtVidHosp.MOIS_NAISS + _fmtVidHosp.ANNEE_NAISS, "^0{8}$"))
                {
                    _fmtCtlVar.RET_CTL_DATE_NAISS = "2";
                    return;
                }

                // The DateTime is built only to validate the date. int.Parse rejects non-numeric
                // parts, and the constructor rejects impossible dates such as day 31 of month 02
                // or year 0. The catch turns either failure into "1".
                DateTime d = new DateTime(int.Parse(_fmtVidHosp.ANNEE_NAISS),
                    int.Parse(_fmtVidHosp.MOIS_NAISS),
                    int.Parse(_fmtVidHosp.JOUR_NAISS));
                _fmtCtlVar.RET_CTL_DATE_NAISS = "0";
            }
            //Erreur dans la date
            catch (Exception)
            {
                _fmtCtlVar.RET_CTL_DATE_NAISS = "1";
            }
        }

        //Ctl. Rang de naissance
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlRangNaiss()
        {
            try
            {
                // Digits only gives "0", while an empty value or any other character gives "1".
                _fmtCtlVar.RET_CTL_RANG_NAISS = Regex.IsMatch(_fmtVidHosp.RANG_NAISS, @"^[0-9]+$") ? "0" : "1";
            }
            catch
            {
                throw;
            }
        }

        //Ctl. Rang de naissance du bénéficiaire
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlRangBenef()
        {
            try
            {
                _fmtCtlVar.RET_CTL_RANG_BENEF = Regex.IsMatch(_fmtVidHosp.RANG_BENEF, @"^[0-9]+$") ? "0" : "1";
            }
            catch
            {
                throw;
            }
        }

        //Ctl. FINESS du PMSI
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlFinessPmsi()
        {
            // Accepts one or more nine-character groups, each being "98" or "99" followed by seven
            // digits. For example, "980012345" gives "0", while a value of another length or
            // prefix gives "1".
            _fmtCtlVar.RET_CTL_FINESS_PMSI =
                Regex.IsMatch(_fmtVidHosp.FINESS_PMSI, "^(9[8-9][0-9]{7})+$") ? "0" : "1";
        }

        //Ctl. N° IPP
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CtlNumIPP()
        {
            // A blank or whitespace-only IPP gives "1". Any other text gives "0", with no check on
            // what it contains.
            _fmtCtlVar.RET_CTL_NUM_IPP = !string.IsNullOrEmpty(_fmtVidHosp.NUM_IPP.Trim()) ? "0" : "1";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GenAno()
        {
            // Segments are appended in a fixed order, so each one's position depends on the widths
            // of all those before it. Reordering or resizing one segment shifts every later
            // segment.
            StringBuilder strAny = new StringBuilder();
            try
            {
                // Takes three characters starting at index 1 of NO_FORMAT. Substring throws if
                // NO_FORMAT has fewer than four characters.
                strAny.Append(_fmtVidHosp.NO_FORMAT.Substring(1, 3));                            //R0080 = Numéro de format
                strAny.Append(_fmtCtlVar.RET_CTL_NIR);                                            //R0081
                strAny.Append(_fmtCtlVar.RET_CTL_DATE_NAISS);                                     //R0082
                strAny.Append(_fmtCtlVar.RET_CTL_SEXE_PATIENT);                                   //R0083
                strAny.Append(_fmtCtlVar.RET_CTL_NUM_IPP);                                        //R0084
                strAny.Append(string.Empty.PadLeft(17));                        //R0085
                strAny.Append(_fmtVidHosp.NUM_IPP);                                               //R0086
                strAny.Append(string.Empty.PadLeft(17));                        //R0087
                strAny.Append(_fmtVidHosp.FINESS_PMSI);                                           //R0088
                strAny.Append(_fmtCtlVar.RET_CTL_RANG_NAISS);                                     //R0090 - CONTROLE
                strAny.Append(_fmtCtlVar.RET_CTL_RANG_BENEF);                                     //R0091 - CONTROLE
                strAny.Append(_fmtCtlVar.RET_CTL_FINESS_PMSI);                                    //R0100 - CONTROLE
                strAny.Append(_fmtCtlVar.RET_CTL_NIR_INDIVIDU);                                   //R0130 - CONTROLE
                strAny.Append(_fmtCtlVar.RET_CTL_INS);                                            //R0130.B - CONTROLE

                // The date appears here in day-month-year order, while the pseudonym call and the
                // encrypted block use year-month-day.
                strAny.Append(_fmtVidHosp.JOUR_NAISS + _fmtVidHosp.MOIS_NAISS + _fmtVidHosp.ANNEE_NAISS);   //R0081
                strAny.Append(_fmtVidHosp.SEXE_PATIENT);                                         //R0131
                strAny.Append(_fmtVidHosp.RANG_NAISS);                                           //R0090
                strAny.Append(_fmtVidHosp.RANG_BENEF);                                           //R0091
                strAny.Append(string.Empty.PadLeft(20));                        //R0092
                // MD5 of FINESS followed by IPP, computed from the raw values whatever their
                // control results.
                strAny.Append(MagicSign.ComputeMd5Code(_fmtVidHosp.FINESS_PMSI + _fmtVidHosp.NUM_IPP)); //R0320
                // Either an encrypted block or LG_ZONE_CHIFFREE 'X' characters, depending on the
                // NIR and IPP controls.
                strAny.Append(GetCryptRct());                                                     //R0322-R0323

                // The raw NIR, the date as year-month-day and the sex are passed even when their
                // checks failed.
                strAny.Append(Anonym.GetPseudoDateEncryptedAno(_fmtVidHosp.NIR,
                    string.Format("{0}{1}{2}",
                    _fmtVidHosp.ANNEE_NAISS,
                    _fmtVidHosp.MOIS_NAISS,
                    _fmtVidHosp.JOUR_NAISS),
                    _fmtVidHosp.SEXE_PATIENT));                                                   //R0321
                strAny.Append(Anonym.GetEncryptedPseudoIns(_fmtVidHosp.INS));                    //R0130.C

                /*******VALIDATION CNAM********/
                strAny.Append(Anonym.GetPseudoCnam(_fmtVidHosp.NIR +
                    _fmtVidHosp.ANNEE_NAISS +
                    _fmtVidHosp.MOIS_NAISS +
                    _fmtVidHosp.JOUR_NAISS +
                    _fmtVidHosp.SEXE_PATIENT));

                // The result is exposed only through AnoHospStr, which is assigned last, so any
                // exception leaves its earlier value in place.
                AnoHospStr = strAny.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CreateAno()
        {
            IntPtr ptr1 = IntPtr.Zero;
            IntPtr ptr2 = IntPtr.Zero;
            try
            {
                // Input shorter than LG_MIN_VID_IPP_I00B makes Substring throw, and longer input
                // is cut to that length. The uppercasing happens before any check reads the
                // fields.
                VidHospStr = VidHospStr.Substring(0, MagicConstants.LG_MIN_VID_IPP_I00B).ToUpper();
                // The string is copied into an unmanaged BSTR so that PtrToStructure can map its
                // characters onto the struct layout. The pointer is freed in finally.
                ptr1 = Marshal.StringToBSTR(VidHospStr);
                _fmtVidHosp = (FMT_VIDIPP_I00B)Marshal.PtrToStructure(ptr1, typeof(FMT_VIDIPP_I00B));

                // A string of LG_CTL_FMT_I00B '0' characters gives a control struct whose fields
                // all start as zeros. Any field that no check reaches keeps those zeros.
                ptr2 = Marshal.StringToBSTR(string.Empty.PadLeft(MagicConstants.LG_CTL_FMT_I00B, '0'));
                _fmtCtlVar = (FMT_CTL_VAR_I00B)Marshal.PtrToStructure(ptr2, typeof(FMT_CTL_VAR_I00B));
                // Methods run in array order on this instance, and only public instance methods
                // resolve. A misspelled name throws MissingMethodException, and an exception
                // inside an invoked method arrives wrapped in TargetInvocationException.
                foreach (string methode in _methodesAppelees)
                    GetType().InvokeMember(methode, BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, this, null);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Each BSTR is freed only if it was allocated, so a failure before an allocation
                // does not free a zero pointer.
                if (ptr1 != IntPtr.Zero)
                    Marshal.FreeBSTR(ptr1);
                if (ptr2 != IntPtr.Zero)
                    Marshal.FreeBSTR(ptr2);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetCryptRct()
        {
            // The default is LG_ZONE_CHIFFREE 'X' characters, returned unless both the NIR and IPP
            // controls are "0".
            string strRet = string.Empty.PadLeft(MagicConstants.LG_ZONE_CHIFFREE, 'X');
            if (_fmtCtlVar.RET_CTL_NIR == "0" && _fmtCtlVar.RET_CTL_NUM_IPP == "0")
            {
                // The plaintext is the NIR and its key, then the affiliated NIR and key or 15
                // spaces, then the sex or "0", then the birth date as year-month-day or eight
                // zeros, then the IPP. These placeholders keep the layout fixed when an optional
                // control failed.
                strRet = MagicCrypt.CryptForRct(
                string.Format("{0}{1}{2}{3}{4}{5}",
                    _fmtVidHosp.NIR,
                    _fmtVidHosp.CLE_NIR,
                    _fmtCtlVar.RET_CTL_NIR_INDIVIDU == "0" ? _fmtVidHosp.NIR_INDIVIDU + _fmtVidHosp.CLE_NIR_INDIVIDU : string.Empty.PadLeft(15),
                    _fmtCtlVar.RET_CTL_SEXE_PATIENT == "0" ? _fmtVidHosp.SEXE_PATIENT : "0",
                    _fmtCtlVar.RET_CTL_DATE_NAISS == "0" ? _fmtVidHosp.ANNEE_NAISS + _fmtVidHosp.MOIS_NAISS + _fmtVidHosp.JOUR_NAISS : string.Empty.PadLeft(8, '0'),
                    _fmtVidHosp.NUM_IPP
                ), @"PMSI@Publi"
                );
            }
            return strRet;
        }

        //*********************************************************
        //Permet d'initialiser le tableau des méthodes appelées
        //*********************************************************
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VidIppAnonymizer()
        {
            // Order matters here: each key check needs its format check to run first. GenAno must
            // come last because it reads every control result and calls GetCryptRct. Renaming a
            // method without updating this array causes a failure at runtime.
            _methodesAppelees = new string[13] { "ValidateIns", "CtlInsKey",
                        "CtlSexe", "ValidateNir",  "CltNirKey",
                        "CtlNir_INDIVIDU", "CltNirKey_INDIVIDU",
                        "CtlDatNaiss" , "CtlRangNaiss", "CtlRangBenef",
                        "CtlFinessPmsi", "CtlNumIPP", "GenAno"
                        };
        }
    }
}

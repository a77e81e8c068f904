/*
 * Checks every field of an RsfAceM record and returns one verdict, adding an error entry to the
 * caller's list for each check that fails. The facility-number checks come first and depend on one
 * another: the format check, then the lookup, and only when both facility numbers hold up, the
 * check of the link between them. After that come independent helper checks, one date parse and a
 * run of regular-expression checks on the coding and tooth fields. Two things are shared across
 * the whole run: the running isValid flag and the errors list, which the helpers and the inline
 * checks all append to in call order.
 */
namespace MsAce.Controls
{
    public partial class Controles
    {
        /// <summary>
        /// Validates one outpatient billing record field by field. Every check runs, even after an
        /// earlier one fails, so a single pass gathers all faults into errors rather than stopping at
        /// the first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ValidateRsfAceRecord(SharedAce.Domaine.RsfAceM record, ref System.Collections.Generic.List<SharedCommon.Error> errors)
        {
            // isValid is the running verdict: each check is combined into it with &=, so a single
            // failure leaves it false for the rest of the method.
            bool isValid = true;
            // isFinessGeoValid holds the result of the geographic facility format check, which later decides
            // whether the link between the two facility numbers is checked.
            bool isFinessGeoValid = true;
            // isFinessPmsiValid holds the latest facility number result. It is overwritten by the lookup below, so
            // afterwards it means both the format and the lookup passed.
            bool isFinessPmsiValid = true;

            // The helper's result does two jobs: it is folded into isValid, and it is kept in
            // isFinessPmsiValid to decide whether the lookup runs and, later, whether the link
            // check runs.
            isFinessPmsiValid = ControleRsfAceFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(30658), errors);
            // With &=, a false result turns isValid false, and a later true cannot set it back.
            // For example, true &= false gives false, and false &= true stays false.
            isValid &= isFinessPmsiValid;
            // The lookup runs only on a well-formed number. A malformed FinessPmsi therefore
            // yields only the format error, with no second lookup error added for the same value.
            if (isFinessPmsiValid)
            {
                // Reassigning isFinessPmsiValid here means the link check further down also needs this lookup to
                // have succeeded, not only the format.
                isFinessPmsiValid = ControleRsfAceFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(30670), errors);
                // If the format passed but the lookup fails, isFinessPmsiValid becomes false here.
                // That single value is what blocks the link check below.
                isValid &= isFinessPmsiValid;
            }

            // The geographic format check does not depend on the FinessPmsi outcome. Its error is
            // reported even when the FinessPmsi checks have already failed.
            isFinessGeoValid = ControleRsfAceFormatFinessGeo(record.FinessGeo, record.TypeEnrgt, StringTable.StringLookup.Lookup(30682), errors);
            // isFinessGeoValid is not overwritten after this point, so it reflects only the format
            // check.
            isValid &= isFinessGeoValid;
            // Both operands are plain bool variables, so using & instead of && changes nothing
            // here. Trace: if FinessPmsi passes the format but fails the lookup, the flag is false
            // and the link check is skipped. If FinessGeo is malformed, the check is also skipped.
            // The link check runs only when the format, the lookup and the geographic format all
            // passed.
            if (isFinessPmsiValid & isFinessGeoValid)
            {
                // The link result goes straight into isValid and is not stored, since nothing
                // later in the method depends on it.
                isValid &= ControleRsfAceRattachFinessGeo(record.FinessGeo, record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(30694), errors);
            }

            // The remaining identity and treatment fields are independent of each other. Each
            // helper gets the record type for its messages and adds its own entries to errors.
            isValid &= ControleRsfAceNumImmatAss(record.NumImmatAss, record.TypeEnrgt, StringTable.StringLookup.Lookup(30706), errors);
            // Only CleNumImmat is passed here, not NumImmatAss, so this helper sees the key on its
            // own. This method never checks the key against the number.
            isValid &= ControleRsfAceCleImmatAss(record.CleNumImmat, record.TypeEnrgt, StringTable.StringLookup.Lookup(30718), errors);
            // Each of these calls runs whatever the results before it, so one record can produce
            // errors from several helpers in this order.
            isValid &= ControleRsfAceRangBenef(record.RgBenef, record.TypeEnrgt, StringTable.StringLookup.Lookup(30730), errors);
            isValid &= ControleRsfAceNumEntree(record.NumEnt, record.TypeEnrgt, StringTable.StringLookup.Lookup(30742), errors);
            // Like the insured-person pair above, the individual number and its key go to two
            // separate helpers.
            isValid &= ControleRsfAceNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(30754), errors);
            // Only CleNumImmatInd is passed, so this method does not compare the key with
            // NumImmatInd.
            isValid &= ControleRsfAceCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(30766), errors);
            // ModeTrait and DisciplPrest each get their own message string and add to the same
            // errors list as the checks above.
            isValid &= ControleRsfAceModeTrait(record.ModeTrait, record.TypeEnrgt, StringTable.StringLookup.Lookup(30778), errors);
            isValid &= ControleRsfAceDisciplPrest(record.DisciplPrest, record.TypeEnrgt, StringTable.StringLookup.Lookup(30790), errors);

            //D_ACTE
            System.DateTime dateActe;
            // The date must match the format exactly under the invariant culture. With
            // DateTimeStyles.None, leading or trailing spaces make the parse fail. A null date
            // also fails here rather than throwing. The parsed value dateActe is not used further; only
            // success matters.
            if (!System.DateTime.TryParseExact(record.DateActe, StringTable.StringLookup.Lookup(480),
            System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateActe))
            {
                // Unlike the helper calls, inline checks set isValid to false directly and build their
                // error here. The PlusInfos text repeats the raw date so the rejected value can be
                // seen in the report.
                isValid = false;
                // Every inline check builds its error the same way. Type is the same for all of
                // them, while Code differs for each check, so Code is what tells which field
                // failed. Message is a shared prefix, then TypeEnrgt, then a text for that check.
                // PlusInfos adds the raw field value. If DateActe is null, the string
                // concatenation treats it as empty, so the error is still built.
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(30802),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(30814),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(30920) + record.DateActe + StringTable.StringLookup.Lookup(4092)
                });
            }

            //C_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.CodeCCAM.Trim(), StringTable.StringLookup.Lookup(30968)))
            {
                // CodeCCAM is trimmed before matching, so spaces around the code do not cause a
                // failure. Because Trim is called first, CodeCCAM must not be null.
                isValid = false;
                // PlusInfos shows record.CodeCCAM as it was received, including any spaces that
                // the match ignored.
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(30998),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31010),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(31078) + record.CodeCCAM + StringTable.StringLookup.Lookup(1178)
                });
            }

            //C_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.ExtDoc.Trim(), StringTable.StringLookup.Lookup(31130)))
            {
                // ExtDoc is trimmed just like CodeCCAM, so it must also be non-null, and spaces
                // around it are ignored by the match.
                isValid = false;
                // As above, PlusInfos shows the untrimmed ExtDoc. The shared prefix and TypeEnrgt
                // start both the Message and PlusInfos texts.
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(31160),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31172),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(31270) + record.ExtDoc + StringTable.StringLookup.Lookup(1178)
                });
            }


            //C_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Activite, StringTable.StringLookup.Lookup(31352)))
            {
                // Activite is matched without trimming, so any padding must be allowed by the
                // pattern itself. Regex.IsMatch throws ArgumentNullException on null input rather
                // than returning false. Unless the pattern is anchored with ^ and $, input that
                // merely contains a match also passes.
                isValid = false;
                // This error uses a different closing string after the value than most other
                // checks do. Phase below uses the same one.
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(31376),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31388),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(31460) + record.Activite + StringTable.StringLookup.Lookup(3370)
                });
            }

            //C_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Phase, StringTable.StringLookup.Lookup(31514)))
            {
                // Like Activite, Phase is matched untrimmed against its own pattern.
                isValid = false;
                // The Code and Message strings are specific to this field. Type and the prefix are
                // the same as in every other inline error.
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(31532),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31544),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(31612) + record.Phase + StringTable.StringLookup.Lookup(3370)
                });
            }

            //C_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Modif1, StringTable.StringLookup.Lookup(31662)))
            {
                // Modif1 through Modif4 all use the same pattern, so changing that one pattern
                // changes the rule for all four. Each still has its own Code and texts, so the
                // report says which of the four failed.
                isValid = false;
                // If, for example, only Modif1 and Modif3 fail, two errors are added in that order
                // and isValid is false.
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(31694),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31706),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(31784) + record.Modif1 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //C_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Modif2, StringTable.StringLookup.Lookup(31662)))
            {
                // Modif2 uses the same pattern as Modif1, again untrimmed.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(31846),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31858),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(31936) + record.Modif2 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //C_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Modif3, StringTable.StringLookup.Lookup(31662)))
            {
                // Modif3 uses the same pattern as Modif1, with its own error Code.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(31998),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32010),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(32088) + record.Modif3 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //C_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Modif4, StringTable.StringLookup.Lookup(31662)))
            {
                // Modif4 is the last of the four and uses the same pattern with its own error
                // Code.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(32150),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32162),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(32240) + record.Modif4 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //C_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.CodeAssActeNonPrevu, StringTable.StringLookup.Lookup(32302)))
            {
                // CodeAssActeNonPrevu has its own pattern and is not trimmed before matching.
                isValid = false;
                // PlusInfos again shows the raw value between the label for this field and the
                // common closing string.
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(32336),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32348),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(32468) + record.CodeAssActeNonPrevu + StringTable.StringLookup.Lookup(1178)
                });
            }

            //C_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.CodeRembSousCond, StringTable.StringLookup.Lookup(32572)))
            {
                // CodeRembSousCond has its own pattern and is also matched untrimmed.
                isValid = false;
                // This error follows the same Type, Code, Message and PlusInfos layout as the
                // other inline checks.
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(32594),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32606),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(32722) + record.CodeRembSousCond + StringTable.StringLookup.Lookup(1178)
                });
            }


            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent1, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent1 through Dent16 all share one pattern, so a single change to it applies to
                // all sixteen fields. Each field still has a distinct Code, message and PlusInfos
                // label.
                isValid = false;
                // A record with several bad tooth fields gets one error per field, in the order
                // Dent1 to Dent16.
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(32846),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32858),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(32932) + record.Dent1 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent2, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent2 uses the shared tooth pattern without trimming.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(32990),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33002),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(33076) + record.Dent2 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent3, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent3 uses the shared tooth pattern.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(33134),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33146),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(33220) + record.Dent3 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent4, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent4 uses the shared tooth pattern.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(33278),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33290),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(33364) + record.Dent4 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent5, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent5 uses the shared tooth pattern. If only this field failed, it adds exactly
                // one error and the method returns false.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(33422),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33434),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(33508) + record.Dent5 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent6, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent6 uses the shared tooth pattern.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(33566),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33578),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(33652) + record.Dent6 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent7, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent7 uses the shared tooth pattern.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(33710),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33722),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(33796) + record.Dent7 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent8, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent8 uses the shared tooth pattern.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(33854),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33866),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(33940) + record.Dent8 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent9, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent9 uses the shared tooth pattern.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(33998),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34010),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(34084) + record.Dent9 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent10, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent10 uses the shared tooth pattern.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(34142),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34154),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(34230) + record.Dent10 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent11, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent11 uses the shared tooth pattern.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(34290),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34302),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(34378) + record.Dent11 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent12, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent12 uses the shared tooth pattern.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(34438),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34450),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(34526) + record.Dent12 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent13, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent13 uses the shared tooth pattern.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(34586),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34598),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(34674) + record.Dent13 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent14, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent14 uses the shared tooth pattern.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(34734),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34746),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(34822) + record.Dent14 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent15, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent15 uses the shared tooth pattern.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(34882),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34894),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(34970) + record.Dent15 + StringTable.StringLookup.Lookup(1178)
                });
            }

            //D_POSTE_CCAM
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.Dent16, StringTable.StringLookup.Lookup(32822)))
            {
                // Dent16 is the last check. Every error from this record is already in the list
                // once it finishes.
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(35030),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(35042),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt +
                    StringTable.StringLookup.Lookup(35118) + record.Dent16 + StringTable.StringLookup.Lookup(1178)
                });
            }

            // The result is true only if every check that ran passed; the link check counts only
            // when it ran. The list is added to but never cleared here, so a caller that reuses
            // one list across several records collects all their errors in order. For that reason
            // the caller should judge a record by this return value, not by whether the list is
            // empty.
            return isValid;
        }
    }
}

/*
 * Validates one RsfM record field by field and collects every failure instead of stopping at the
 * first one. It first passes FinessPmsi, NumRss, the immatriculation numbers and keys, RgBenef,
 * NumFact, ModeTrait and DisciplPrest to the ControleRsfOqn helpers of the partial Controles
 * class, together with the shared error list. It then checks DateActe against an exact date format
 * and the remaining act fields against regular expressions, with all formats, patterns and texts
 * fetched from StringTable by number. Each inline failure appends one Error and clears the
 * returned flag, so the caller gets a pass/fail answer and the full list in check order.
 */
using SharedCommon;
using SharedRsfMcoOqn.Domaine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MsRsfMcoOqn.Controls
{
    public partial class Controles
    {
        #region PRIVEE
        #region DESCRIPTIVES ACTES

        /// <summary>
        /// Contrôler les informations de descriptions d'acte
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ValidateRecord(RsfM record, ref List<Error> errors)
        {
            // Running verdict. It starts true and is only ever cleared, either by &= with a helper
            // result or by a direct assignment of false. Once any check fails it stays false for
            // the rest of the method, and no later success can restore it.
            bool result = true;
            // Holds the outcome of the FinessPmsi format check on its own, so the next step can
            // decide whether the referential check should run at all.
            bool currentResult = true;
            // Each helper receives the field value, the record's TypeEnrgt, a text looked up in
            // StringTable and the same errors list this method appends to. The list is taken by
            // ref here, but it is only ever added to and never replaced. Passing the reference on
            // to the helpers is therefore enough for them to share it.
            currentResult = ControleRsfOqnFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(30658), errors);
            result &= currentResult;
            // The referential check of FinessPmsi runs only when the format check passed, so a
            // malformed value never gets a second, referential verdict. Example: the format fails,
            // so currentResult is false and result is false; this block is skipped and control
            // continues at NumRss. When the block does run, its outcome is folded into result as
            // well.
            if (currentResult) { currentResult = ControleRsfOqnFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(30670), errors); result &= currentResult; }
            // From here on, helper results are combined with &=, which evaluates its right side
            // unconditionally, so every check runs even after an earlier failure. Replacing this
            // with && or an early return would skip later checks, and the caller would see only
            // part of the problems.
            result &= ControleRsfOqnNumRss(record.NumRss, record.TypeEnrgt, StringTable.StringLookup.Lookup(30682), errors);
            result &= ControleRsfOqnNumImmatAss(record.NumImmatAss, record.TypeEnrgt, StringTable.StringLookup.Lookup(30694), errors);
            result &= ControleRsfOqnCleImmatAss(record.CleNumImmat, record.TypeEnrgt, StringTable.StringLookup.Lookup(30706), errors);
            result &= ControleRsfOqnRangBenef(record.RgBenef, record.TypeEnrgt, StringTable.StringLookup.Lookup(30718), errors);
            result &= ControleRsfOqnNumFacture(record.NumFact, record.TypeEnrgt, StringTable.StringLookup.Lookup(30730), errors);
            // NumImmatInd and CleNumImmatInd are checked independently, as NumImmatAss and
            // CleNumImmat are above. A bad number does not suppress the check of its key, unlike
            // the FinessPmsi pair.
            result &= ControleRsfOqnNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(30742), errors);
            result &= ControleRsfOqnCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(30754), errors);
            result &= ControleRsfOqnModeTrait(record.ModeTrait, record.TypeEnrgt, StringTable.StringLookup.Lookup(30766), errors);
            result &= ControleRsfOqnDisciplPrest(record.DisciplPrest, record.TypeEnrgt, StringTable.StringLookup.Lookup(30778), errors);
            // dateActe serves only as the out target of TryParseExact. error is reused by every
            // failing check below, but each time it points to a new Error instance, so entries
            // already added to the list keep their contents.
            DateTime dateActe; Error error;
            // DateActe must match the looked-up format exactly under the invariant culture. With
            // DateTimeStyles.None, no leading or trailing whitespace is tolerated. A null or empty
            // DateActe makes TryParseExact return false, so those cases become an Error rather
            // than an exception.
            if (!DateTime.TryParseExact(record.DateActe, StringTable.StringLookup.Lookup(480), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateActe))
            {
                // Inline checks clear result by direct assignment rather than with &=. The effect
                // is the same, since result can only move from true to false.
                result = false;
                error = new Error();
                // Every Error built inline in this method uses the same Type text (key 38622).
                // Only Code, Message and PlusInfos vary from field to field.
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(30790);
                // Message joins a common prefix (key 1050), the record's TypeEnrgt and a
                // field-specific suffix, so entries from different record types can be told apart.
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(30814);
                // PlusInfos repeats the prefix and type, then quotes the rejected raw value
                // between a field label and a closing text. For the date, the closing text is key
                // 4092. Example: an unparsable DateActe gives text(1050) + TypeEnrgt + text(30920)
                // + DateActe + text(4092).
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(30920) + record.DateActe + StringTable.StringLookup.Lookup(4092);
                errors.Add(error);
            }
            // CodeCCAM is trimmed before matching, so padding spaces are not judged by the
            // pattern, yet PlusInfos below quotes the untrimmed value. Trim is called on the field
            // directly, so a null CodeCCAM throws NullReferenceException here instead of producing
            // an Error.
            if (!Regex.IsMatch(record.CodeCCAM.Trim(), StringTable.StringLookup.Lookup(30968)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(30802);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31010);
                // Most regex checks, this one included, close PlusInfos with key 1178.
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31078) + record.CodeCCAM + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // ExtDoc is trimmed before matching, exactly like CodeCCAM, and behaves the same way
            // on null. Every field after it is matched as stored, so its pattern must itself
            // accept whatever padding the field carries.
            if (!Regex.IsMatch(record.ExtDoc.Trim(), StringTable.StringLookup.Lookup(31130)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(30998);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31172);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31270) + record.ExtDoc + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // Regex.IsMatch succeeds on a match anywhere in the input unless the looked-up pattern
            // is anchored, so how tightly Activite is constrained depends entirely on the pattern
            // text. A null Activite makes Regex.IsMatch throw ArgumentNullException rather than
            // add an Error.
            if (!Regex.IsMatch(record.Activite, StringTable.StringLookup.Lookup(31352)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(31160);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31388);
                // Activite and Phase close PlusInfos with key 3370, where the other regex checks
                // use 1178.
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31460) + record.Activite + StringTable.StringLookup.Lookup(3370);
                errors.Add(error);
            }
            // Phase has its own pattern (key 31514) and its own codes, and its check does not
            // depend on Activite. A record with both fields wrong gets two errors, with Activite's
            // added first.
            if (!Regex.IsMatch(record.Phase, StringTable.StringLookup.Lookup(31514)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(31376);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31544);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31612) + record.Phase + StringTable.StringLookup.Lookup(3370);
                errors.Add(error);
            }
            // Modif1 to Modif4 share one pattern (key 31662) but each has its own Code and message
            // keys, so a failure can be traced to the exact slot. Changing that pattern changes
            // all four checks at once.
            if (!Regex.IsMatch(record.Modif1, StringTable.StringLookup.Lookup(31662)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(31532);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31706);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31784) + record.Modif1 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // Uses the same pattern as Modif1. A record with bad Modif1 and Modif2 gets two
            // separate entries, in that order.
            if (!Regex.IsMatch(record.Modif2, StringTable.StringLookup.Lookup(31662)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(31694);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31858);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(31936) + record.Modif2 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // Third slot with the shared modifier pattern. Its Code (key 31846) and texts are
            // distinct from the other slots.
            if (!Regex.IsMatch(record.Modif3, StringTable.StringLookup.Lookup(31662)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(31846);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32010);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32088) + record.Modif3 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // Last modifier slot. Like the others, it is matched untrimmed and checked even when
            // Modif1 to Modif3 already failed.
            if (!Regex.IsMatch(record.Modif4, StringTable.StringLookup.Lookup(31662)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(31998);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32162);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32240) + record.Modif4 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // CodeAssActeNonPrevu has its own pattern (key 32302). The whole raw value, untrimmed,
            // is both matched and quoted in PlusInfos.
            if (!Regex.IsMatch(record.CodeAssActeNonPrevu, StringTable.StringLookup.Lookup(32302)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(32150);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32348);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32468) + record.CodeAssActeNonPrevu + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // CodeRembSousCond is matched against its own pattern (key 32572) and, on failure,
            // adds one entry under Code key 32336.
            if (!Regex.IsMatch(record.CodeRembSousCond, StringTable.StringLookup.Lookup(32572)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(32336);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32606);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32722) + record.CodeRembSousCond + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // Dent1 to Dent16 all use pattern key 32822 and differ only in their Code and message
            // keys. Each slot is checked unconditionally, even when blank, so the pattern alone
            // decides whether an empty slot is accepted. Example: if Dent3 and Dent10 fail, two
            // errors are added with Dent3's first, and result is false.
            if (!Regex.IsMatch(record.Dent1, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(32594);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32858);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(32932) + record.Dent1 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // Second slot of the shared pattern; its failure adds an entry with Code key 32846.
            if (!Regex.IsMatch(record.Dent2, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(32846);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33002);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33076) + record.Dent2 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            if (!Regex.IsMatch(record.Dent3, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(32990);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33146);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33220) + record.Dent3 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // Slots are independent: a failure here is reported whether or not Dent1 to Dent3
            // passed.
            if (!Regex.IsMatch(record.Dent4, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(33134);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33290);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33364) + record.Dent4 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            if (!Regex.IsMatch(record.Dent5, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(33278);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33434);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33508) + record.Dent5 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            if (!Regex.IsMatch(record.Dent6, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(33422);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33578);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33652) + record.Dent6 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // Seventh slot; same pattern, with its own Code key 33566 and its own label in
            // PlusInfos.
            if (!Regex.IsMatch(record.Dent7, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(33566);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33722);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33796) + record.Dent7 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            if (!Regex.IsMatch(record.Dent8, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(33710);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33866);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(33940) + record.Dent8 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            if (!Regex.IsMatch(record.Dent9, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(33854);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34010);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34084) + record.Dent9 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // Tenth slot. Its Message suffix and PlusInfos label keys (34154 and 34230) belong to
            // this slot only.
            if (!Regex.IsMatch(record.Dent10, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(33998);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34154);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34230) + record.Dent10 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            if (!Regex.IsMatch(record.Dent11, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(34142);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34302);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34378) + record.Dent11 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            if (!Regex.IsMatch(record.Dent12, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(34290);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34450);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34526) + record.Dent12 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // Thirteenth slot; same pattern and the same 1178 closing text as the other slots.
            if (!Regex.IsMatch(record.Dent13, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(34438);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34598);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34674) + record.Dent13 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            if (!Regex.IsMatch(record.Dent14, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(34586);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34746);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34822) + record.Dent14 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            if (!Regex.IsMatch(record.Dent15, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(34734);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34894);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(34970) + record.Dent15 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // Last slot of the series. Any entry it adds lands at the end of the list, after all
            // earlier failures.
            if (!Regex.IsMatch(record.Dent16, StringTable.StringLookup.Lookup(32822)))
            {
                result = false;
                error = new Error();
                error.Type = StringTable.StringLookup.Lookup(38622);
                error.Code = StringTable.StringLookup.Lookup(34882);
                error.Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(35042);
                error.PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(35118) + record.Dent16 + StringTable.StringLookup.Lookup(1178);
                errors.Add(error);
            }
            // True only if every helper returned true and no inline check failed. The method
            // appends to errors and never clears it, so entries the caller placed there beforehand
            // are still present on return.
            return result;
        }

        #endregion
        #endregion
    }
}

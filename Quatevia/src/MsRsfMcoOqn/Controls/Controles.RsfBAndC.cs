/*
 * Validates the B and C records of an RSF file field by field, inside the partial Controles class.
 * Each method runs a fixed sequence of field checks. Most are delegated to ControleRsfOqn*
 * helpers, which receive the value, the record's TypeEnrgt and a looked-up string; a few are done
 * inline with Regex.IsMatch. All failures are appended to the one caller-supplied errors list, so
 * its order follows the record's field order. Each method returns true only when every check
 * passed, and the non-short-circuit & means a failing field never stops later fields from being
 * checked and reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using CacheManager.Core;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using SharedAceDispatch;
using SharedCommon;

namespace MsRsfMcoOqn.Controls
{
    /// <summary>
    /// Classe des contrôles
    /// </summary>
    public partial class Controles
    {
        /// <summary>
        /// Permet de vérifier les enregistrements B
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateRsfRecordB(SharedRsfMcoOqn.Domaine.RsfB record, ref List<SharedCommon.Error> errors) {
            // Starts true and is only ever cleared. Each &= ANDs in one check's result and the
            // inline regex blocks set it false directly, so once any check fails the method
            // returns false.
            bool isValid = true;
            bool stepValid = true;
            // The format result is kept in stepValid rather than folded straight into isValid,
            // because the next step depends on it.
            stepValid = ControleRsfOqnFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(24590), errors);
            isValid &= stepValid;
            // The FINESS is checked against the referential only when its format is correct, so a
            // malformed value produces only the format error and not a second referential error as
            // well.
            if (stepValid) {
                stepValid = ControleRsfOqnFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(24602), errors);
                isValid &= stepValid;
            }
            // From here each helper is called unconditionally. Since & evaluates its right operand
            // even when isValid is already false, every remaining field gets to add its own errors
            // to the list.
            isValid &= ControleRsfOqnNumRss(record.NumRss, record.TypeEnrgt, StringTable.StringLookup.Lookup(24614), errors);
            isValid &= ControleRsfOqnNumImmatAss(record.NumImmatAss, record.TypeEnrgt, StringTable.StringLookup.Lookup(24626), errors);
            isValid &= ControleRsfOqnCleImmatAss(record.CleNumImmat, record.TypeEnrgt, StringTable.StringLookup.Lookup(24638), errors);
            isValid &= ControleRsfOqnRangBenef(record.RgBenef, record.TypeEnrgt, StringTable.StringLookup.Lookup(24650), errors);
            isValid &= ControleRsfOqnNumFacture(record.NumFact, record.TypeEnrgt, StringTable.StringLookup.Lookup(24662), errors);
            isValid &= ControleRsfOqnNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(24674), errors);
            isValid &= ControleRsfOqnCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(24686), errors);
            isValid &= ControleRsfOqnModeTrait(record.ModeTrait, record.TypeEnrgt, StringTable.StringLookup.Lookup(24698), errors);
            isValid &= ControleRsfOqnDisciplPrest(record.DisciplPrest, record.TypeEnrgt, StringTable.StringLookup.Lookup(24710), errors);
            isValid &= ControleRsfOqnJustifExoTM(record.JustifExoTM, record.TypeEnrgt, StringTable.StringLookup.Lookup(24722), errors);

            // Inline check with no helper: the pattern itself is fetched from the string table.
            // Regex.IsMatch throws ArgumentNullException on a null input, so this field, like the
            // other inline ones, must be set before validation.
            if (!Regex.IsMatch(record.TypePrestaInter, StringTable.StringLookup.Lookup(24794)))
            {
                isValid = false;
                // The error is built here directly. Message names the record type, and PlusInfos
                // also embeds the rejected value so the report shows what was received.
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(38622),
                    Code = StringTable.StringLookup.Lookup(24734),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(24836),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(24950) + record.TypePrestaInter + StringTable.StringLookup.Lookup(1178)
                });
            }

            // The two stay dates are each checked on their own; nothing in this method compares
            // DateDebSej with DateFinSej.
            isValid &= ControleRsfOqnDateDebutSejour(record.DateDebSej, record.TypeEnrgt, StringTable.StringLookup.Lookup(24746), errors);
            isValid &= ControleRsfOqnDateFinSejour(record.DateFinSej, record.TypeEnrgt, StringTable.StringLookup.Lookup(24758), errors);
            isValid &= ControleRsfOqnCodeActe(record.CodeActe, record.TypeEnrgt, StringTable.StringLookup.Lookup(24770), errors);
            // The quantity helper takes an extra integer argument: 3 here, while the C record
            // passes 2. How it is used is decided inside ControleRsfOqnQuantite.
            isValid &= ControleRsfOqnQuantite(record.Qte, record.TypeEnrgt, StringTable.StringLookup.Lookup(24782), 3, errors);
            isValid &= ControleRsfOqnCoeff(record.Coeff, record.TypeEnrgt, StringTable.StringLookup.Lookup(24824), errors);


            // Same inline pattern as above, for CodePecFJ with its own pattern and error code. A
            // mismatch sets isValid false without skipping the checks that follow.
            if (!Regex.IsMatch(record.CodePecFJ, StringTable.StringLookup.Lookup(40784)))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(38622),
                    Code = StringTable.StringLookup.Lookup(25048),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(40804),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(40900) + record.CodePecFJ + StringTable.StringLookup.Lookup(1178)
                });
            }

            isValid &= ControleRsfOqnCoeffMCO(record.CoeffMCO, record.TypeEnrgt, StringTable.StringLookup.Lookup(25060), errors);
            isValid &= ControleRsfOqnPrixUnit(record.PrixUnit, record.TypeEnrgt, StringTable.StringLookup.Lookup(25072), errors);
            isValid &= ControleRsfOqnMntBaseRemb(record.MntBaseRemb, record.TypeEnrgt, StringTable.StringLookup.Lookup(25084), errors);
            isValid &= ControleRsfOqnTauxPrest(record.TauxPrest, record.TypeEnrgt, StringTable.StringLookup.Lookup(25096), errors);
            isValid &= ControleRsfOqnMntRembAMO(record.MntRembAMO, record.TypeEnrgt, StringTable.StringLookup.Lookup(25108), errors);
            isValid &= ControleRsfOqnMntTotDep(record.MntTotDep, record.TypeEnrgt, StringTable.StringLookup.Lookup(25120), errors);
            isValid &= ControleRsfOqnMntRembAMC(record.MntRembAMC, record.TypeEnrgt, StringTable.StringLookup.Lookup(40980), errors);

            // NumGHS is checked inline like the other regex fields, and its result does not gate
            // the two remaining helpers.
            if (!Regex.IsMatch(record.NumGHS, StringTable.StringLookup.Lookup(40992)))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(38622),
                    Code = StringTable.StringLookup.Lookup(41010),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(41022),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(41084) + record.NumGHS + StringTable.StringLookup.Lookup(1178)
                });
            }

            // The NOEMIE return checks run last, so any errors they add come at the end of the
            // list for a B record.
            isValid &= ControleRsfOqnMntRembNoemieRet(record.MntRembNoemieRet, record.TypeEnrgt, StringTable.StringLookup.Lookup(41130), errors);
            isValid &= ControleRsfOqnNatOpeNoemieRet(record.NatOpeNoemieRet, record.TypeEnrgt, StringTable.StringLookup.Lookup(41142), errors);
            // Each inline block added exactly one entry on failure, and the helpers added theirs
            // to the same list, so a false result comes with the reported entries.
            return isValid;
        }
        /// <summary>
        /// Permet de vérifier les enregistrement C (détail d'actes)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateRsfRecordC(SharedRsfMcoOqn.Domaine.RsfC record, ref List<SharedCommon.Error> errors) {
            // Mirrors the B validation with the same accumulation of isValid, the same gated
            // FINESS pair and the same identity helpers. Each call gets string ids specific to the
            // C record, so shared helpers report C-specific strings.
            bool isValid = true;
            bool stepValid = true;
            // As for B, the referential lookup on the next lines depends on this format result.
            stepValid = ControleRsfOqnFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(25132), errors);
            isValid &= stepValid;
            if (stepValid) {
                stepValid = ControleRsfOqnFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(25144), errors);
                isValid &= stepValid;
            }
            isValid &= ControleRsfOqnNumRss(record.NumRss, record.TypeEnrgt, StringTable.StringLookup.Lookup(25156), errors);
            isValid &= ControleRsfOqnNumImmatAss(record.NumImmatAss, record.TypeEnrgt, StringTable.StringLookup.Lookup(25168), errors);
            isValid &= ControleRsfOqnCleImmatAss(record.CleNumImmat, record.TypeEnrgt, StringTable.StringLookup.Lookup(25180), errors);
            isValid &= ControleRsfOqnRangBenef(record.RgBenef, record.TypeEnrgt, StringTable.StringLookup.Lookup(25192), errors);
            isValid &= ControleRsfOqnNumFacture(record.NumFact, record.TypeEnrgt, StringTable.StringLookup.Lookup(25204), errors);
            isValid &= ControleRsfOqnNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(25216), errors);
            isValid &= ControleRsfOqnCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(25228), errors);
            isValid &= ControleRsfOqnModeTrait(record.ModeTrait, record.TypeEnrgt, StringTable.StringLookup.Lookup(25240), errors);
            isValid &= ControleRsfOqnDisciplPrest(record.DisciplPrest, record.TypeEnrgt, StringTable.StringLookup.Lookup(25252), errors);
            isValid &= ControleRsfOqnJustifExoTM(record.JustifExoTM, record.TypeEnrgt, StringTable.StringLookup.Lookup(25264), errors);

            // SpecExec and Denbmnt below are both matched against the pattern from the same lookup
            // id, but each reports its own error code and messages.
            if (!Regex.IsMatch(record.SpecExec, StringTable.StringLookup.Lookup(2066)))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(38622),
                    Code = StringTable.StringLookup.Lookup(25276),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(25900),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(25972) + record.SpecExec + StringTable.StringLookup.Lookup(3370)
                });
            }

            // A C record has a single act date checked by ControleRsfOqnDateActe, whereas a B
            // record checks a stay start and end date.
            isValid &= ControleRsfOqnDateActe(record.DateActe, record.TypeEnrgt, StringTable.StringLookup.Lookup(25288), errors);
            isValid &= ControleRsfOqnCodeActe(record.CodeActe, record.TypeEnrgt, StringTable.StringLookup.Lookup(25300), errors);
            // Same quantity helper as for B, here with 2 as its extra argument.
            isValid &= ControleRsfOqnQuantite(record.Qte, record.TypeEnrgt, StringTable.StringLookup.Lookup(25312), 2, errors);
            isValid &= ControleRsfOqnCoeff(record.Coeff, record.TypeEnrgt, StringTable.StringLookup.Lookup(25324), errors);


            // Checked inline with the same pattern as SpecExec; the two fields fail independently,
            // so both can add an error for the same record.
            if (!Regex.IsMatch(record.Denbmnt, StringTable.StringLookup.Lookup(2066)))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error
                {
                    Type = StringTable.StringLookup.Lookup(38622),
                    Code = StringTable.StringLookup.Lookup(25336),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(25348),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(25422) + record.Denbmnt + StringTable.StringLookup.Lookup(1178)
                });
            }

            isValid &= ControleRsfOqnPrixUnit(record.PrixUnit, record.TypeEnrgt, StringTable.StringLookup.Lookup(25480), errors);
            isValid &= ControleRsfOqnMntBaseRemb(record.MntBaseRemb, record.TypeEnrgt, StringTable.StringLookup.Lookup(25492), errors);
            // Helpers are reused across differently named fields. TauxRemb goes through the
            // TauxPrest check, and MntHono goes through the MntTotDep check below, so a change to
            // either helper affects both record types.
            isValid &= ControleRsfOqnTauxPrest(record.TauxRemb, record.TypeEnrgt, StringTable.StringLookup.Lookup(25504), errors);
            isValid &= ControleRsfOqnMntRembAMO(record.MntRembAMO, record.TypeEnrgt, StringTable.StringLookup.Lookup(25516), errors);
            isValid &= ControleRsfOqnMntTotDep(record.MntHono, record.TypeEnrgt, StringTable.StringLookup.Lookup(25528), errors);
            isValid &= ControleRsfOqnMntRembAMC(record.MntRembAMC, record.TypeEnrgt, StringTable.StringLookup.Lookup(25540), errors);
            // The C record, unlike B, has no inline GHS check before these two NOEMIE return
            // checks.
            isValid &= ControleRsfOqnMntRembNoemieRet(record.MntRembNoemieRet, record.TypeEnrgt, StringTable.StringLookup.Lookup(25648), errors);
            isValid &= ControleRsfOqnNatOpeNoemieRet(record.NatOpeNoemieRet, record.TypeEnrgt, StringTable.StringLookup.Lookup(25876), errors);
            // As for B, the result is false if any check failed, and every field has had the
            // chance to report into errors before returning.
            return isValid;
        }
    }
}

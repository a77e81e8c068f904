/*
 * Validates the fields of the two RSF ACE record kinds, B and C, as part of the Controles class.
 * Each validator runs a fixed sequence of per-field ControleRsfAce helpers and ANDs their results
 * into one flag. It passes each helper the caller's error list and a message fragment from the
 * string table. A few fields are checked inline against a regular expression taken from the same
 * table, and these append an Error directly. The FINESS checks are chained: the PMSI referential
 * lookup needs a well-formed PMSI number, and the geographic attachment check needs both numbers
 * accepted and can be skipped by the caller.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SharedAce.Domaine;
using SharedCommon;

namespace MsAceLamda.Controls
{
    /// <summary>
    /// Classe de contrôle(API)
    /// </summary>
    public partial class Controles
    {
        /// <summary>
        /// Returns true only when every check on a type B record passes. Errors go into the
        /// caller's list in the order the checks run. For example, a malformed FinessPmsi makes the
        /// format check return false, which skips the referential and attachment checks. FinessGeo
        /// and all later fields are still checked, so one record can add several errors.
        /// </summary>
        private bool ValidateRsfAceB(RsfAceB record, bool ignoreRattachement, ref List<Error> errors)
        {
            // isValid is only ever cleared, never set back to true. Because `&=` on bool always
            // evaluates its right side, every later helper still runs and reports after an earlier
            // failure.
            bool isValid = true;
            bool finessGeoOk = true;
            bool finessPmsiOk = true;
            finessPmsiOk = ControleRsfAceFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(24590), errors);
            isValid &= finessPmsiOk;

            // The referential lookup runs only on a well-formed PMSI number, and its result
            // replaces finessPmsiOk. The attachment check below therefore sees format and
            // referential success together.
            if (finessPmsiOk)
            {
                finessPmsiOk = ControleRsfAceFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(24602), errors);
                isValid &= finessPmsiOk;
            }

            finessGeoOk = ControleRsfAceFormatFinessGeo(record.FinessGeo, record.TypeEnrgt, StringTable.StringLookup.Lookup(24614), errors);
            isValid &= finessGeoOk;

            // `&` binds tighter than `&&`, so this reads (finessPmsiOk & finessGeoOk) &&
            // !ignoreRattachement. With ignoreRattachement true, the geographic attachment check
            // never runs, even for valid numbers.
            if (finessPmsiOk & finessGeoOk && !ignoreRattachement)
            {
                isValid &= ControleRsfAceRattachFinessGeo(record.FinessGeo, record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(24626), errors);
            }

            // From here on the field checks are independent of one another. Each one receives the
            // record type so its message can name the record.
            isValid &= ControleRsfAceNumImmatAss(record.NumImmatAss, record.TypeEnrgt, StringTable.StringLookup.Lookup(24638), errors);
            isValid &= ControleRsfAceCleImmatAss(record.CleNumImmat, record.TypeEnrgt, StringTable.StringLookup.Lookup(24650), errors);
            isValid &= ControleRsfAceRangBenef(record.RgBenef, record.TypeEnrgt, StringTable.StringLookup.Lookup(24662), errors);
            isValid &= ControleRsfAceNumEntree(record.NumEnt, record.TypeEnrgt, StringTable.StringLookup.Lookup(24674), errors);
            isValid &= ControleRsfAceNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(24686), errors);
            isValid &= ControleRsfAceCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(24698), errors);
            isValid &= ControleRsfAceModeTrait(record.ModeTrait, record.TypeEnrgt, StringTable.StringLookup.Lookup(24710), errors);
            isValid &= ControleRsfAceDisciplPrest(record.DisciplPrest, record.TypeEnrgt, StringTable.StringLookup.Lookup(24722), errors);
            isValid &= ControleRsfAceJustifExoTM(record.JustifExoTM, record.TypeEnrgt, StringTable.StringLookup.Lookup(24734), errors);
            isValid &= ControleRsfAceDateSoins(record.DateSoins, record.TypeEnrgt, StringTable.StringLookup.Lookup(24746), errors);
            isValid &= ControleRsfAceCodeActe(record.CodeActe, record.TypeEnrgt, StringTable.StringLookup.Lookup(24758), errors);
            // The quantity helper takes an extra argument, 3, which the C validator passes too.
            isValid &= ControleRsfAceQuantite(record.Qte, record.TypeEnrgt, StringTable.StringLookup.Lookup(24770), 3, errors);
            isValid &= ControleRsfAceCoeff(record.Coeff, record.TypeEnrgt, StringTable.StringLookup.Lookup(24782), errors);

            //Présence Type prestation (CONDITIONNEL)
            if (!Regex.IsMatch(record.TypePresta, StringTable.StringLookup.Lookup(24794)))
            {
                // A field that does not match the table pattern clears isValid directly.
                // Regex.IsMatch throws ArgumentNullException for a null TypePresta instead of
                // recording an error.
                isValid = false;
                // Type and the opening fragment (1050) are shared with the other inline checks.
                // PlusInfos repeats the record type and adds the rejected raw value, so the report
                // shows what was received.
                errors.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(24824),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(24836),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(24950) + record.TypePresta + StringTable.StringLookup.Lookup(1178)
                });
            }

            // The amount and rate checks run after the inline type-prestation check, so their
            // errors follow it in the list.
            isValid &= ControleRsfAceCoeffMCO(record.CoeffMCO, record.TypeEnrgt, StringTable.StringLookup.Lookup(25048), errors);
            isValid &= ControleRsfAcePrixUnit(record.PrixUnit, record.TypeEnrgt, StringTable.StringLookup.Lookup(25060), errors);
            isValid &= ControleRsfAceMntBaseRemb(record.MntBaseRemb, record.TypeEnrgt, StringTable.StringLookup.Lookup(25072), errors);
            isValid &= ControleRsfAceTauxPrest(record.TauxPrest, record.TypeEnrgt, StringTable.StringLookup.Lookup(25084), errors);
            isValid &= ControleRsfAceMntRembAMO(record.MntRembAMO, record.TypeEnrgt, StringTable.StringLookup.Lookup(25096), errors);
            isValid &= ControleRsfAceMntTotDep(record.MntTotDep, record.TypeEnrgt, StringTable.StringLookup.Lookup(25108), errors);
            isValid &= ControleRsfAceMntRembAMC(record.MntRembAMC, record.TypeEnrgt, StringTable.StringLookup.Lookup(25120), errors);
            // This is false if any helper returned false or the inline pattern check failed.
            return isValid;
        }

        /// <summary>
        /// Mirrors ValidateRsfAceB with the same FINESS chain and the same helper sequence, but
        /// uses its own string-table keys for every message. It drops the type-prestation check and
        /// adds inline checks on Denbmnt, TypeUnitConsult and SpecExec. The CoeffMCO check moves
        /// near the end.
        /// </summary>
        private bool ValidateRsfAceC(RsfAceC record, bool ignoreRattachement, ref List<Error> errors)
        {
            bool isValid = true;
            bool finessGeoOk = true;
            bool finessPmsiOk = true;

            // This uses the same format, then referential, then attachment gating as the B
            // validator, so a bad PMSI number suppresses the two dependent checks.
            finessPmsiOk = ControleRsfAceFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(25132), errors);
            isValid &= finessPmsiOk;

            if (finessPmsiOk)
            {
                finessPmsiOk = ControleRsfAceFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(25144), errors);
                isValid &= finessPmsiOk;
            }

            finessGeoOk = ControleRsfAceFormatFinessGeo(record.FinessGeo, record.TypeEnrgt, StringTable.StringLookup.Lookup(25156), errors);
            isValid &= finessGeoOk;

            // `&` binds tighter than `&&`, giving (finessPmsiOk & finessGeoOk) &&
            // !ignoreRattachement.
            if (finessPmsiOk & finessGeoOk && !ignoreRattachement)
            {
                isValid &= ControleRsfAceRattachFinessGeo(record.FinessGeo, record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(25168), errors);
            }

            isValid &= ControleRsfAceNumImmatAss(record.NumImmatAss, record.TypeEnrgt, StringTable.StringLookup.Lookup(25180), errors);
            isValid &= ControleRsfAceCleImmatAss(record.CleNumImmat, record.TypeEnrgt, StringTable.StringLookup.Lookup(25192), errors);
            isValid &= ControleRsfAceRangBenef(record.RgBenef, record.TypeEnrgt, StringTable.StringLookup.Lookup(25204), errors);
            isValid &= ControleRsfAceNumEntree(record.NumEnt, record.TypeEnrgt, StringTable.StringLookup.Lookup(25216), errors);
            isValid &= ControleRsfAceNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(25228), errors);
            isValid &= ControleRsfAceCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(25240), errors);
            isValid &= ControleRsfAceModeTrait(record.ModeTrait, record.TypeEnrgt, StringTable.StringLookup.Lookup(25252), errors);
            isValid &= ControleRsfAceDisciplPrest(record.DisciplPrest, record.TypeEnrgt, StringTable.StringLookup.Lookup(25264), errors);
            isValid &= ControleRsfAceJustifExoTM(record.JustifExoTM, record.TypeEnrgt, StringTable.StringLookup.Lookup(25276), errors);
            isValid &= ControleRsfAceDateSoins(record.DateSoins, record.TypeEnrgt, StringTable.StringLookup.Lookup(25288), errors);
            isValid &= ControleRsfAceCodeActe(record.CodeActe, record.TypeEnrgt, StringTable.StringLookup.Lookup(25300), errors);
            // The quantity check receives the same extra argument 3 as in the B validator.
            isValid &= ControleRsfAceQuantite(record.Qte, record.TypeEnrgt, StringTable.StringLookup.Lookup(25312), 3, errors);
            isValid &= ControleRsfAceCoeff(record.Coeff, record.TypeEnrgt, StringTable.StringLookup.Lookup(25324), errors);

            //Présence Dénominateur du montant (CONDITIONNEL)
            if (!Regex.IsMatch(record.Denbmnt, StringTable.StringLookup.Lookup(2066)))
            {
                // Denbmnt is matched against pattern key 2066, the same pattern applied to
                // SpecExec further down. A null Denbmnt makes Regex.IsMatch throw.
                isValid = false;
                errors.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(25336),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(25348),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(25422) + record.Denbmnt + StringTable.StringLookup.Lookup(1178)
                });
            }

            isValid &= ControleRsfAcePrixUnit(record.PrixUnit, record.TypeEnrgt, StringTable.StringLookup.Lookup(25480), errors);
            isValid &= ControleRsfAceMntBaseRemb(record.MntBaseRemb, record.TypeEnrgt, StringTable.StringLookup.Lookup(25492), errors);
            isValid &= ControleRsfAceTauxPrest(record.TauxPrest, record.TypeEnrgt, StringTable.StringLookup.Lookup(25504), errors);
            isValid &= ControleRsfAceMntRembAMO(record.MntRembAMO, record.TypeEnrgt, StringTable.StringLookup.Lookup(25516), errors);
            isValid &= ControleRsfAceMntTotDep(record.MntTotDep, record.TypeEnrgt, StringTable.StringLookup.Lookup(25528), errors);
            isValid &= ControleRsfAceMntRembAMC(record.MntRembAMC, record.TypeEnrgt, StringTable.StringLookup.Lookup(25540), errors);

            //Présence Type Unité de consultation (CONDITIONNEL)
            if (!Regex.IsMatch(record.TypeUnitConsult, StringTable.StringLookup.Lookup(25552)))
            {
                // TypeUnitConsult has its own pattern key (25552). On failure it builds its error
                // the same way as the other inline checks, with the raw value placed in PlusInfos.
                isValid = false;
                errors.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(25648),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(25660),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(25776) + record.TypeUnitConsult + StringTable.StringLookup.Lookup(1178)
                });
            }

            // In this validator CoeffMCO is checked after the amounts and the consultation unit
            // type, not right after the coefficient, so its error appears later in the list.
            isValid &= ControleRsfAceCoeffMCO(record.CoeffMCO, record.TypeEnrgt, StringTable.StringLookup.Lookup(25876), errors);

            // SpecExec uses the same presence pattern as Denbmnt, and a mismatch likewise clears
            // isValid and appends one Error.
            if (!Regex.IsMatch(record.SpecExec, StringTable.StringLookup.Lookup(2066)))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = StringTable.StringLookup.Lookup(1024),
                    Code = StringTable.StringLookup.Lookup(25888),
                    Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(25900),
                    PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(25972) + record.SpecExec + StringTable.StringLookup.Lookup(3370)
                });
            }

            // This is true only if every helper and all three inline pattern checks succeeded.
            return isValid;
        }
    }
}

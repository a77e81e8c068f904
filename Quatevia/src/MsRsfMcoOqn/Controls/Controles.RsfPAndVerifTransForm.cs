/*
 * Checks every record of the current data row against its type's rules and turns the outcome into
 * a VerifStatus. Each type-specific validator adds its failures to one shared error list and
 * returns a flag, and the flags are combined so that one failure marks the whole row invalid. The
 * type-P validator runs field controls, a code check against the cache, a date-window test and
 * amount pattern tests. It keeps going after a failure so that one pass reports every problem.
 * VerifTransForm sets currentYear before it dispatches any record, and its finally block closes
 * the static stream and reader whether it returns or throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using CacheManager.Core;
using MsRsfMcoOqn.Domaine;
using SharedCommon;
using SharedRsfMcoOqn.Domaine;

namespace MsRsfMcoOqn.Controls
{
    public partial class Controles
    {
        /// <summary>
        /// Validates one type-P record and returns true only when every check passes. Each failing
        /// check adds its own entry to errors. Results are combined with &amp;= or by setting
        /// isValid to false, so once any check fails the result stays false, yet the remaining
        /// checks still run.
        /// </summary>
        private bool ValidateStayRecord(RsfP record, ref List<SharedCommon.Error> errors)
        {
            // isValid is the overall result, and stepValid holds a single check's result so it can
            // gate a later check.
            bool isValid = true;
            bool stepValid = true;
            // codeValid stays true only while CodeLPP has passed the length test and the cache
            // lookup; the date-window test depends on it.
            bool codeValid = true;
            System.DateTime startDate;
            RefDmiMcoOqn reference = null;
            stepValid = ControleRsfOqnFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(35178), errors);
            isValid &= stepValid;

            // The referential check runs only when the format check passed, so a malformed value
            // produces one error rather than two.
            if (stepValid)
            {
                stepValid = ControleRsfOqnFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, StringTable.StringLookup.Lookup(35190), errors);
                isValid &= stepValid;
            }
            // These controls feed isValid but gate nothing after them.
            isValid &= ControleRsfOqnNumRss(record.NumRss, record.TypeEnrgt, StringTable.StringLookup.Lookup(35202), errors);
            isValid &= ControleRsfOqnNumImmatAss(record.NumImmatAss, record.TypeEnrgt, StringTable.StringLookup.Lookup(35214), errors);
            isValid &= ControleRsfOqnCleImmatAss(record.CleNumImmat, record.TypeEnrgt, StringTable.StringLookup.Lookup(35226), errors);
            isValid &= ControleRsfOqnRangBenef(record.RgBenef, record.TypeEnrgt, StringTable.StringLookup.Lookup(35238), errors);
            isValid &= ControleRsfOqnNumFacture(record.NumFact, record.TypeEnrgt, StringTable.StringLookup.Lookup(35250), errors);
            isValid &= ControleRsfOqnNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(35262), errors);
            isValid &= ControleRsfOqnCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, StringTable.StringLookup.Lookup(35274), errors);
            isValid &= ControleRsfOqnDateDebutSejourNonRens(record.DateDebSej, record.TypeEnrgt, StringTable.StringLookup.Lookup(35286), errors);
            isValid &= ControleRsfOqnDateDebutSejour(record.DateDebSej, record.TypeEnrgt, StringTable.StringLookup.Lookup(35298), errors);

            // The trimmed code must be exactly 7 characters. For example, " 1234567 " passes,
            // while "123456" fails and skips the cache lookup and the date-window test.
            if (codeValid && record.CodeLPP.Trim().Length != 7)
            {
                isValid = false;
                codeValid = false;
                errors.Add(new SharedCommon.Error() { Type = StringTable.StringLookup.Lookup(38622), Code = StringTable.StringLookup.Lookup(35310), Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(35334), PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(35408) + record.CodeLPP + StringTable.StringLookup.Lookup(26582) });
            }

            // Only a code of the right length is looked up. A cache miss means the code is not in
            // the reference and also clears codeValid.
            if (codeValid)
            {
                // The trimmed code is the key, and the cast expects entries in that cache region
                // to be RefDmiMcoOqn.
                reference = (RefDmiMcoOqn)cacheManager.Get(record.CodeLPP.Trim(), StringTable.StringLookup.Lookup(42056));

                if (reference == null)
                {
                    isValid = false;
                    codeValid = false;
                    errors.Add(new SharedCommon.Error() { Type = StringTable.StringLookup.Lookup(38622), Code = StringTable.StringLookup.Lookup(35322), Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(35508), PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(35408) + record.CodeLPP.Trim() + StringTable.StringLookup.Lookup(26854) });
                }
            }

            // The window test needs a start date that parses in the exact looked-up format and a
            // found reference; codeValid being true guarantees reference is not null here. If the
            // date does not parse, this block adds no error.
            if (System.DateTime.TryParseExact(record.DateDebSej, StringTable.StringLookup.Lookup(480), CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate) && codeValid)
            {
                // Both bounds are inclusive, so a start date equal to DateDebut or DateFin is
                // accepted. Only the date part of the parsed value is compared.
                if (startDate.Date < reference.DateDebut || startDate.Date > reference.DateFin)
                {
                    isValid = false;
                    errors.Add(new SharedCommon.Error() {
                        Type = StringTable.StringLookup.Lookup(38622), Code = StringTable.StringLookup.Lookup(35496), Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(35628), PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(35800) + record.DateDebSej + StringTable.StringLookup.Lookup(3270) });
                }
            }
            // The quantity control is folded into the result like the others, passing the extra
            // argument 2.
            isValid &= ControleRsfOqnQuantite(record.Qte, record.TypeEnrgt, StringTable.StringLookup.Lookup(35616), 2, errors);

            // All five amount fields below are tested against the same pattern. Each failure adds
            // an error with its own code, and none of them stops the rest.
            if (!System.Text.RegularExpressions.Regex.IsMatch(record.TarifLPP, StringTable.StringLookup.Lookup(4772)))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error() {
                    Type = StringTable.StringLookup.Lookup(38622), Code = StringTable.StringLookup.Lookup(35976), Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(36000), PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(36142) + record.TarifLPP + StringTable.StringLookup.Lookup(1178) });
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(record.MntTotFact, StringTable.StringLookup.Lookup(4772)))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error() {
                    Type = StringTable.StringLookup.Lookup(38622), Code = StringTable.StringLookup.Lookup(35988), Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27910), PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(28002) + record.MntTotFact + StringTable.StringLookup.Lookup(1178) });
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(record.PrixAchatUnit, StringTable.StringLookup.Lookup(4772)))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error() {
                    Type = StringTable.StringLookup.Lookup(38622), Code = StringTable.StringLookup.Lookup(36268), Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(36292), PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(36384) + record.PrixAchatUnit + StringTable.StringLookup.Lookup(1178) });
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(record.MntUnitIndem, StringTable.StringLookup.Lookup(4772)))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error() { Type = StringTable.StringLookup.Lookup(38622), Code = StringTable.StringLookup.Lookup(36280), Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27398), PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27528) + record.MntUnitIndem + StringTable.StringLookup.Lookup(1178) });
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(record.MntTotIndem, StringTable.StringLookup.Lookup(4772)))
            {
                isValid = false;
                errors.Add(new SharedCommon.Error() { Type = StringTable.StringLookup.Lookup(38622), Code = StringTable.StringLookup.Lookup(36460), Message = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27654), PlusInfos = StringTable.StringLookup.Lookup(1050) + record.TypeEnrgt + StringTable.StringLookup.Lookup(27778) + record.MntTotIndem + StringTable.StringLookup.Lookup(1178) });
            }

            return isValid;
        }

        /// <summary>
        /// Resets the static stream, reader and output string once, before the type is first used.
        /// Because they are static, every instance shares them.
        /// </summary>
        static Controles()
        {
            dataFileStream = null;
            dataReader = null;
            AnonymizedOutput = string.Empty;
        }

        /// <summary>
        /// True when the entry's McoAce equals the looked-up value and its Annee equals
        /// currentYear. That field is set at the start of VerifTransForm, so a call before then
        /// compares against whatever value was left there.
        /// </summary>
        private bool IsMatchingFiness(FinessInfos finess)
        {
            return finess.McoAce == StringTable.StringLookup.Lookup(442) && finess.Annee == currentYear;
        }

        /// <summary>
        /// Runs the validators over dataRow.Data and builds a VerifStatus that carries the
        /// identifiers of dataRow, the error list and a payload chosen by the outcome.
        /// </summary>
        public async Task<VerifStatus> VerifTransForm()
        {
            // currentYear is set before any record is validated, so code that reads it during
            // validation sees the year of this message.
            currentYear = rawMessage.Annee;
            List<SharedCommon.Error> errors = new List<SharedCommon.Error>();
            bool isValid = true;

            try
            {
                // Each item is tested against every record type in turn. An item that matches none
                // of them is skipped and adds no error. Types A, L and M all go to ValidateRecord
                // overloads.
                foreach (IRsf item in dataRow.Data)
                {
                    if (item is RsfA insuranceRecord)
                    {
                        isValid &= ValidateRecord(insuranceRecord, ref errors);
                    }

                    if (item is RsfB actRecord)
                    {
                        isValid &= ValidateRsfRecordB(actRecord, ref errors);
                    }

                    if (item is RsfC externalActRecord)
                    {
                        isValid &= ValidateRsfRecordC(externalActRecord, ref errors);
                    }

                    if (item is RsfH drugRecord)
                    {
                        isValid &= ValidateRsfH(drugRecord, ref errors);
                    }

                    if (item is RsfI transferRecord)
                    {
                        isValid &= ValidateRsfI(transferRecord, ref errors);
                    }

                    if (item is RsfL actesRecord)
                    {
                        isValid &= ValidateRecord(actesRecord, ref errors);
                    }

                    if (item is RsfM ccamRecord)
                    {
                        isValid &= ValidateRecord(ccamRecord, ref errors);
                    }

                    if (item is RsfP lppRecord)
                    {
                        isValid &= ValidateStayRecord(lppRecord, ref errors);
                    }
                }

                // On success, Data is the result of CreerFichierPseudo, built from the Data fields
                // and the raw message rather than from the raw message alone.
                if (isValid)
                {
                    // Task.FromResult is already complete, so awaiting it returns at once, and
                    // this method finishes without ever yielding.
                    return await Task.FromResult(new VerifStatus()
                    {
                        IsItOK = true,
                        Type = StringTable.StringLookup.Lookup(38622),
                        Id = dataRow.Id,
                        UidTraitement = dataRow.UidTraitement,
                        UidDossier = dataRow.UidDossier,
                        UidRecord = dataRow.UidRecord,
                        Errors = errors,
                        Data = CreerFichierPseudo(Data.FinessEpmsi, rawMessage.RawData, Data.FactureSansSejour, Data.DateNaissance, Data.Sexe, Data.DateEntreeSejour, Data.DateSortieSejour, Data.CodePostal)
                    }).ConfigureAwait(false);
                }

                // On failure the raw message is returned unchanged in Data, alongside every
                // collected error.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = false,
                    Type = StringTable.StringLookup.Lookup(38622),
                    Id = dataRow.Id,
                    UidTraitement = dataRow.UidTraitement,
                    UidDossier = dataRow.UidDossier,
                    UidRecord = dataRow.UidRecord,
                    Errors = errors,
                    Data = rawMessage.RawData
                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The finally block runs after either return or a thrown exception, so the shared
                // stream and reader are closed in every case.
                if (dataFileStream != null)
                {
                    dataFileStream.Close();
                    dataFileStream.Dispose();
                }

                if (dataReader != null)
                {
                    dataReader.Close();
                }
            }
        }
    }
}

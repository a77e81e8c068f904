/*
 * Validates decoded RSF ACE records and builds the verification result for one processed file.
 * VerifTransForm walks the records in publicMcoData.Data, dispatches each by its runtime type to
 * the matching validator, and folds the results into one flag, while all validators append to a
 * single shared error list. Type P records go to ValidateStayRecord, which runs format checks,
 * then referential lookups through cacheManager, then a date window check against the referential
 * entry it found. When everything passes, the result carries lines rebuilt from the raw data;
 * otherwise it carries the raw data unchanged. The file stream and binary reader fields are closed
 * when VerifTransForm finishes, whether it returns or throws.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SharedAce;
using SharedAce.Domaine;
using SharedCommon;
using System.Globalization;
using System.Threading.Tasks;
using CacheManager.Core;
using MsAce.Domaine;
namespace MsAce.Controls
{
    public partial class Controles
    {
        #region VerifRsfAce
        /// <summary>
        /// Checks one type P record field by field and appends every failure to errors, so a single call
        /// can report several errors. Returns false if any check failed.
        /// </summary>
        private bool ValidateStayRecord(RsfAceP record, ref List<Error> errors)
        {
            // isValid collects the overall result, while the other flags gate checks that depend
            // on an earlier one, so a failed prerequisite does not also produce follow-on errors.
            var isValid = true;
            var isFinessGeoValid = true;
            var isFinessPmsiValid = true;
            var isDateDebSejValid = true;
            var s_codeLppOk = true;
            // refDmi is set only by the cache lookup below and is read only while s_codeLppOk is
            // still true, which at that point means the lookup returned an entry.
            RefDmiMcoDgf refDmi = null;

            // The format check runs first and the referential check (RSF0157) is attempted only on
            // a well-formed value, so a malformed value yields just RSF0156.
            isFinessPmsiValid = ControleRsfAceFormatFinessPmsi(record.FinessPmsi, record.TypeEnrgt, "RSF0156", errors);
            isValid &= isFinessPmsiValid;

            if (isFinessPmsiValid)
            {
                isFinessPmsiValid = ControleRsfAceFinessPmsiReferentiel(record.FinessPmsi, record.TypeEnrgt, "RSF0157", errors);
                isValid &= isFinessPmsiValid;
            }

            isFinessGeoValid = ControleRsfAceFormatFinessGeo(record.FinessGeo, record.TypeEnrgt, "RSF0161", errors);
            isValid &= isFinessGeoValid;

            // RSF0162 checks the geographic and PMSI values together, so it runs only when both
            // passed their own checks.
            if (isFinessPmsiValid && isFinessGeoValid)
            {
                isValid &= ControleRsfAceRattachFinessGeo(record.FinessGeo, record.FinessPmsi, record.TypeEnrgt, "RSF0162", errors);
            }

            /*
               RSF0167
               Le numéro d’immatriculation de l’assuré est au bon format.
               [TypeEnrgt = P, LD, L]
               */
            isValid &= ControleRsfAceNumImmatAss(record.NumImmatAss, record.TypeEnrgt, "RSF0167", errors);
            // These checks do not depend on each other; because &= always evaluates its right
            // side, each one runs and adds its own error whatever the others returned.
            isValid &= ControleRsfAceCleImmatAss(record.CleNumImmat, record.TypeEnrgt, "RSF0168", errors);
            isValid &= ControleRsfAceRangBenef(record.RgBenef, record.TypeEnrgt, "RSF0170", errors);
            isValid &= ControleRsfAceNumEntree(record.NumEnt, record.TypeEnrgt, "RSF0172", errors);

            /*
               RSF0173
               Le numéro d’immatriculation individuel est au bon format.
               [TypeEnrgt = P, LD, C]
             */
            isValid &= ControleRsfAceNumImmatIndivid(record.NumImmatInd, record.TypeEnrgt, "RSF0173", errors);
            isValid &= ControleRsfAceCleImmatIndivid(record.CleNumImmatInd, record.TypeEnrgt, "RSF0174", errors);

            // A blank start date gets its own RSF0175 message; the parse below then fails too, but
            // the guard on the next check keeps that failure from adding a second RSF0175 error.
            if(string.IsNullOrWhiteSpace(record.DateDebSej))
            {
                isValid = false;
                errors.Add(new Error
                {
                    Type = "ERR",
                    Code = "RSF0175",
                    Message = "Le type d’enregistrement '" + record.TypeEnrgt + "' ne doit pas être à blanc.",
                    PlusInfos = "Le type d’enregistrement '" + record.TypeEnrgt + "' ne doit pas être à blanc.",
                });
            }

            /*
             RSF0175
             La date de début de séjour (ou date de prestation) est au bon format.
             [TypeEnrgt = P]
             */
            isDateDebSejValid = DateTime.TryParseExact(record.DateDebSej, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime DateDebSej);

            // Only a non-blank value that does not parse exactly as yyyyMMdd reaches this error,
            // for example one with separators or too few digits; in both the blank and the bad
            // case isDateDebSejValid is false, which skips RSF0180.
            if (!string.IsNullOrWhiteSpace(record.DateDebSej) && !isDateDebSejValid)
            {
                isValid = false;

                errors.Add(new Error
                {
                    Type = "ERR",
                    Code = "RSF0175",
                    Message = "Le type d’enregistrement '" + record.TypeEnrgt + "' est renseigné mais la date n'est pas dans un format valide.",
                    PlusInfos = "Le type d’enregistrement '" + record.TypeEnrgt + "' est renseigné mais la date '" + record.DateDebSej + "' n'est pas dans un format valide.",
                });
            }


            /*
            RSF0176 :
            Le code affecté à la prestation doit avoir le format attendu.
            [TypeEnrgt = P]
             */
            if (record.CodeLPP.Length != 7)
            {
                // Any length other than 7 fails, and clearing s_codeLppOk stops both the
                // referential lookup and the date window check for this code.
                isValid = false;
                s_codeLppOk = false;
                errors.Add(new Error
                {
                    Type = "ERR",
                    Code = "RSF0176",
                    Message = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un code prestation ne respectant pas le format.",
                    PlusInfos = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un code prestation '" + record.CodeLPP + "' ne respectant pas le format.",
                });
            }


            if (s_codeLppOk)
            {
                /*
                 RSF0177
                 Le code prestation doit être connu dans la référence code LPP.
                 [TypeEnrgt = P]
                 */
                refDmi = (RefDmiMcoDgf)cacheManager.Get(record.CodeLPP, ".RefDmiMcoDgf");
                // A missing cache entry means the code is not in the referential; s_codeLppOk is
                // cleared so the date check below never reads a null refDmi.
                if (refDmi == null)
                {
                    isValid = false;
                    s_codeLppOk = false;

                    errors.Add(new Error
                    {
                        Type = "ERR",
                        Code = "RSF0177",
                        Message = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un code prestation pas trouvé dans le référentiel.",
                        PlusInfos = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un code prestation '" + record.CodeLPP + "' pas trouvé dans le référentiel.",
                    });
                }
            }

            // Both a parsed date and a referential entry are required. The start date's time of
            // day is dropped before comparing, and a date equal to DateDebut or DateFin passes, so
            // the window is inclusive at both ends.
            if(isDateDebSejValid & s_codeLppOk)
            {
                /*
                 * RSF0180
                 * La date de début de séjour (ou date de prestation) doit être
                 * comprise entre la date début et la date fin de validité d'utilisation
                 * [TypeEnrgt = P]
                 */
                if (DateDebSej.Date < refDmi.DateDebut || DateDebSej.Date > refDmi.DateFin)
                {
                    isValid = false;

                    errors.Add(new Error
                    {
                        Type = "ERR",
                        Code = "RSF0180",
                        Message = "Le type d’enregistrement '" + record.TypeEnrgt + "' a une date de prestation non comprise entre la date début et la date fin de validité d'utilisation de la référence code LPP.",
                        PlusInfos = "Le type d’enregistrement '" + record.TypeEnrgt + "' a la date de prestation '" + record.DateDebSej + "' non comprise entre la date début et la date fin de validité d'utilisation de la référence code LPP.",
                    });
                }
            }

            isValid &= ControleRsfAceQuantite(record.Qte, record.TypeEnrgt, "RSF0215", 2, errors);

            // The amount pattern accepts up to seven digits with an optional dot followed by
            // exactly two digits: "1234.50" and "12" match, "1234.5" and "12345678" do not.
            // Because both parts are optional, an empty string also matches.
            if (!Regex.IsMatch(record.TarifLPP, @"^[0-9]{0,7}(\.[0-9]{2})?$"))
            {
                isValid = false;

                errors.Add(new Error
                {
                    Type = "ERR",
                    Code = "RSF0232",
                    Message = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un tarif LPP invalide.",
                    PlusInfos = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un tarif LPP '" + record.TarifLPP + "' invalide.",
                });
            }

            // Same pattern as the tariff check; each amount has its own error code, so several
            // amount errors can be reported for one record.
            if (!Regex.IsMatch(record.MntTotFact, @"^[0-9]{0,7}(\.[0-9]{2})?$"))
            {
                isValid = false;

                errors.Add(new Error
                {
                    Type = "ERR",
                    Code = "RSF0243",
                    Message = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un montant total facturé invalide.",
                    PlusInfos = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un montant total facturé '" + record.MntTotFact + "' invalide.",
                });
            }

            if (!Regex.IsMatch(record.PrixAchatUnit, @"^[0-9]{0,7}(\.[0-9]{2})?$"))
            {
                isValid = false;

                errors.Add(new Error
                {
                    Type = "ERR",
                    Code = "RSF0244",
                    Message = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un prix d’achat unitaire invalide.",
                    PlusInfos = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un prix d’achat unitaire '" + record.PrixAchatUnit + "' invalide.",
                });
            }

            if (!Regex.IsMatch(record.MntUnitIndem, @"^[0-9]{0,7}(\.[0-9]{2})?$"))
            {
                isValid = false;

                errors.Add(new Error
                {
                    Type = "ERR",
                    Code = "RSF0245",
                    Message = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un montant unitaire d’indemnisation invalide.",
                    PlusInfos = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un montant unitaire d’indemnisation '" + record.MntUnitIndem + "' invalide.",
                });
            }

            // This is the last amount check, so by the return below every format, referential and
            // amount rule for the record has been evaluated.
            if (!Regex.IsMatch(record.MntTotIndem, @"^[0-9]{0,7}(\.[0-9]{2})?$"))
            {
                isValid = false;

                errors.Add(new Error
                {
                    Type = "ERR",
                    Code = "RSF0255",
                    Message = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un montant total d’indemnisation invalide.",
                    PlusInfos = "Le type d’enregistrement '" + record.TypeEnrgt + "' a un montant total d’indemnisation '" + record.MntTotIndem + "' invalide.",
                });
            }

            // Every check above has already run, so errors holds all errors for this record, not just
            // the first one.
            return isValid;
        }
        #endregion
        #region VerifTransForm
        /// <summary>
        /// VerifTransForm
        /// </summary>
        /// <returns></returns>
        public async Task<VerifStatus> VerifTransForm()
        {
            // infoSuffix is a class field taken from the year of the raw data, so it stays set
            // after this call returns.
            infoSuffix = rawMcoData.Annee;
            // One error list is shared by every validator call in the loop, so the result reports
            // the errors of all records together.
            var errors = new List<Error>();
            var isValid = true;

            try
            {
                // A record that matches none of the cases falls through the switch and changes
                // neither isValid nor errors.
                foreach (var Uuid_rsf_aces in publicMcoData.Data)
                {

                    #region [B switch]

                    switch (Uuid_rsf_aces)
                    {
                        #region [TypeEnrgt = A]
                        case RsfAceA a:
                            // Record A is the only case that uses &&. Once isValid is false, a later A
                            // record is not validated and adds no errors, while the other types
                            // are always validated.
                            isValid = isValid && ControleRsfAceRecord(a, ref errors);
                            break;
                        #endregion
                        #region [TypeEnrgt = B]
                        case RsfAceB b:
                            // From here on &= always calls the validator, so B, C, H, L, M and P
                            // records are checked even after an earlier record failed.
                            isValid &= ValidateRsfAceB(b, ref errors);
                            break;
                        #endregion
                        #region [TypeEnrgt = C]
                        case RsfAceC c:
                            isValid &= ControleRsfAceC(c, ref errors);
                            break;
                        #endregion
                        #region [TypeEnrgt = H]
                        case RsfAceH h:
                            isValid &= ValidateRsfAce(h, ref errors);

                            break;
                        #endregion
                        #region [TypeEnrgt = L]
                        // The order of the cases matters. A subtype of RsfAceL that appears
                        // further down would be caught here first.
                        case RsfAceL lL:
                            // L and M records both go to ValidateRsfAceRecord; which overload runs
                            // depends on the static type of the pattern variable.
                            isValid &= ValidateRsfAceRecord(lL, ref errors);
                            break;
                        #endregion
                        #region [TypeEnrgt = M]
                        case RsfAceM m_rsf_actM:
                            isValid &= ValidateRsfAceRecord(m_rsf_actM, ref errors);
                            break;
                        #endregion
                        #region [TypeEnrgt = P]
                        case RsfAceP p:
                            isValid &= ValidateStayRecord(p, ref errors);
                            break;

                            #endregion
                    }
                    #endregion
                }

                // Both branches use Type "ERR" and the same identifiers and error list; they
                // differ in IsItOK and Data: a valid file gets lines rebuilt by BuildRecordLines
                // from Data.FinessEpmsi and the raw data, an invalid one gets the raw data as it
                // was.
                var toReturn = isValid ? new VerifStatus
                {
                    IsItOK = true,
                    Type = "ERR",
                    Id = publicMcoData.Id,
                    UidTraitement = publicMcoData.UidTraitement,
                    UidDossier = publicMcoData.UidDossier,
                    UidRecord = publicMcoData.UidRecord,
                    Errors = errors,
                    Data = BuildRecordLines(Data.FinessEpmsi, rawMcoData.RawData),
                }
                : new VerifStatus
                {
                    IsItOK = false,
                    Type = "ERR",
                    Id = publicMcoData.Id,
                    UidTraitement = publicMcoData.UidTraitement,
                    UidDossier = publicMcoData.UidDossier,
                    UidRecord = publicMcoData.UidRecord,
                    Errors = errors,
                    Data = rawMcoData.RawData,
                };

                // The result is already computed, so awaiting Task.FromResult completes at once.
                return await Task.FromResult(toReturn)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // This block runs whether the method returns or throws; the null checks cover a
                // call where no stream or reader was opened.
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                }
                if (binaryReader != null)
                {
                    binaryReader.Close();
                }
            }
        }
        #endregion
    }
}

/*
 * Validates the dossiers of one received record and hands each valid dossier's sub-collections to
 * their own processing methods. A null dossier list, or any repeated DossierId, produces one
 * failed VerifStatus and stops processing for the whole record. Otherwise each dossier is checked
 * for both stay dates and for entry not after exit; a dossier failing either check gets its own
 * failed status and is skipped, while the rest continue. The per-dossier and duplicate failures
 * also increment the pendingUploads entry for traitementId before the status is sent, and any
 * exception is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using QuickType.SejoursLamda;
using SharedCommon;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursLamdaMcoProcess
    {
        /// <summary>
        /// Runs the checks and dispatches one dossier at a time, awaiting each call in turn. The
        /// annee and periode arguments reach only the Immunos call, fusion reaches only the Iums
        /// call, and FinessEpmsi reaches the Immunos, Iums and patient-record calls.
        /// </summary>
        private async Task ProcessDossiersAsync(InfosSejoursLamda rec, string traitementId, string anneeTraitement, string periodeTraitement, string FinessEpmsi, bool fusion)
        {
            try
            {
                // A null list gets a status carrying only the traitementId, with no Id or
                // UidDossier, and unlike the other failures here it does not touch pendingUploads.
                if (rec.Dossiers == null)
                {
                    await ProcessVerifStatusAsync(new VerifStatus
                    {
                        IsItOK = false,
                        UidTraitement = traitementId,
                        Type = StringTable.StringLookup.Lookup(161504),
                        Errors = new List<Error>
                        {
                            new Error
                            {
                                Type = StringTable.StringLookup.Lookup(161504),
                                Code = StringTable.StringLookup.Lookup(129422),
                                Message = StringTable.StringLookup.Lookup(129432),
                                PlusInfos = StringTable.StringLookup.Lookup(129432)
                            }
                        }
                    }).ConfigureAwait(false);
                    return;
                }

                // Any repeat makes the distinct count smaller than the list count. For example,
                // ids A, B, A give 2 distinct against 3 entries, so the record is rejected and
                // none of its dossiers is processed.
                if (rec.Dossiers.Select(x => x.DossierId).Distinct().Count() != rec.Dossiers.Count)
                {
                    // Keeps only the ids whose group holds more than one dossier, so A, B, A, C, C
                    // yields [A, C].
                    List<string> duplicates = rec.Dossiers
                        .GroupBy(x => x.DossierId)
                        .Select(g => new { IDG = g.Key, cp = g.Count() })
                        .Where(t => t.cp > 1)
                        .Select(t => t.IDG)
                        .ToList();
                    string duplicateUid = Guid.NewGuid().ToString();
                    // The add value is 0 and the update adds 1, so the first failure for a
                    // traitementId stores 0, the second stores 1, and so on.
                    pendingUploads.AddOrUpdate(traitementId, 0L, (string self, long pos) => pos + 1);
                    VerifStatus duplicateStatus = new VerifStatus();
                    duplicateStatus.IsItOK = false;
                    // Builds the same four-part, separator-joined shape as recordId below, with
                    // both date parts left empty. Only the first duplicate id is used here and in
                    // UidDossier.
                    duplicateStatus.Id = rec.ListDossiersId + StringTable.StringLookup.Lookup(141596) + duplicates[0] + StringTable.StringLookup.Lookup(141596) + string.Empty + StringTable.StringLookup.Lookup(141596) + string.Empty;
                    duplicateStatus.UidTraitement = traitementId;
                    duplicateStatus.UidDossier = duplicates[0];
                    duplicateStatus.UidRecord = duplicateUid;
                    duplicateStatus.Type = StringTable.StringLookup.Lookup(161270);
                    duplicateStatus.Errors = new List<Error>
                    {
                        new Error
                        {
                            Type = StringTable.StringLookup.Lookup(161270),
                            Code = StringTable.StringLookup.Lookup(157736),
                            Message = StringTable.StringLookup.Lookup(161328),
                            PlusInfos = StringTable.StringLookup.Lookup(161414) + string.Join(StringTable.StringLookup.Lookup(58974), duplicates) + StringTable.StringLookup.Lookup(45258)
                        }
                    };
                    duplicateStatus.Data = duplicates;
                    await ProcessVerifStatusAsync(duplicateStatus).ConfigureAwait(false);
                    return;
                }

                foreach (Dossier det in rec.Dossiers)
                {
                    // This is the same lookup key as the separator used for the duplicate Id, so
                    // both Id forms share one separator.
                    string separator = StringTable.StringLookup.Lookup(141596);
                    string dateFormat = StringTable.StringLookup.Lookup(157668);

                    // Both dates are required. Without them no recordId can be built, and the
                    // continue skips every sub-collection for this dossier, including the Anohosp
                    // check.
                    if (!det.DateEntreeSejour.HasValue || !det.DateSortieSejour.HasValue)
                    {
                        string missingUid = Guid.NewGuid().ToString();
                        pendingUploads.AddOrUpdate(traitementId, 0L, (string self, long pos) => pos + 1);
                        VerifStatus missingStatus = new VerifStatus();
                        missingStatus.IsItOK = false;
                        // The Id has empty date parts, matching the shape used for duplicates.
                        missingStatus.Id = rec.ListDossiersId + separator + det.DossierId + separator + string.Empty + separator + string.Empty;
                        missingStatus.UidTraitement = traitementId;
                        missingStatus.UidDossier = det.DossierId;
                        missingStatus.UidRecord = missingUid;
                        missingStatus.Type = StringTable.StringLookup.Lookup(161270);
                        missingStatus.Errors = new List<Error>
                        {
                            new Error
                            {
                                Type = StringTable.StringLookup.Lookup(161270),
                                Code = StringTable.StringLookup.Lookup(157872),
                                Message = StringTable.StringLookup.Lookup(157882),
                                PlusInfos = StringTable.StringLookup.Lookup(157882)
                            }
                        };
                        missingStatus.Data = null;
                        await ProcessVerifStatusAsync(missingStatus).ConfigureAwait(false);
                        continue;
                    }

                    // Joins ListDossiersId, DossierId and both formatted dates with the separator.
                    // Both dates are known to have values here, so neither part is empty. This
                    // string is the key passed to every sub-collection call for the dossier.
                    string recordId = rec.ListDossiersId + separator + det.DossierId + separator + det.DateEntreeSejour?.ToString(dateFormat) + separator + det.DateSortieSejour?.ToString(dateFormat);

                    // Equal entry and exit dates pass, so a same-day stay is accepted. Only an
                    // entry date later than the exit date is rejected.
                    if (!(det.DateEntreeSejour.Value <= det.DateSortieSejour.Value))
                    {
                        string reversedUid = Guid.NewGuid().ToString();
                        pendingUploads.AddOrUpdate(traitementId, 0L, (string self, long pos) => pos + 1);
                        VerifStatus reversedStatus = new VerifStatus();
                        reversedStatus.IsItOK = false;
                        reversedStatus.Id = recordId;
                        reversedStatus.UidTraitement = traitementId;
                        reversedStatus.UidDossier = det.DossierId;
                        reversedStatus.UidRecord = reversedUid;
                        reversedStatus.Type = StringTable.StringLookup.Lookup(161270);
                        reversedStatus.Errors = new List<Error>
                        {
                            new Error
                            {
                                Type = StringTable.StringLookup.Lookup(161270),
                                Code = StringTable.StringLookup.Lookup(157802),
                                Message = StringTable.StringLookup.Lookup(157812),
                                PlusInfos = StringTable.StringLookup.Lookup(157812)
                            }
                        };
                        string entree = det.DateEntreeSejour?.ToString(dateFormat) ?? "";
                        string sortie = det.DateSortieSejour?.ToString(dateFormat) ?? "";
                        List<string> data = new List<string>();
                        // Data holds a single JSON string of the formatted entry and exit dates,
                        // so the offending pair travels with the error.
                        data.Add(JsonConvert.SerializeObject(new Utilities.DatePair<string, string>(entree, sortie)));
                        reversedStatus.Data = data;
                        await ProcessVerifStatusAsync(reversedStatus).ConfigureAwait(false);
                        continue;
                    }

                    // A null collection lifts Count to null, and null > 0 is false, so each block
                    // runs only for a present, non-empty collection. The calls are awaited one
                    // after another in this fixed order.
                    if (det.Meds?.Count > 0)
                    {
                        await ProcessMedsAsync(det.Meds, recordId, traitementId, det.DossierId, det.DateEntreeSejour, det.DateSortieSejour).ConfigureAwait(false);
                    }

                    if (det.Dmis?.Count > 0)
                    {
                        await ProcessDmisAsync(det.Dmis, recordId, traitementId, det.DossierId, det.DateEntreeSejour, det.DateSortieSejour).ConfigureAwait(false);
                    }

                    if (det.Dips?.Count > 0)
                    {
                        // Dips go through PadShortEntries before processing, whereas Meds and Dmis
                        // are passed as they are.
                        await ProcessDipsAsync(PadShortEntries(det.Dips), recordId, traitementId, det.DossierId, det.DateEntreeSejour, det.DateSortieSejour).ConfigureAwait(false);
                    }

                    if (det.Ivgs?.Count > 0)
                    {
                        await ProcessIvgAsync(det.Ivgs, recordId, traitementId, det.DossierId, det.DateEntreeSejour, det.DateSortieSejour).ConfigureAwait(false);
                    }

                    if (det.Pies?.Count > 0)
                    {
                        // Pies go through PadShortLines before processing.
                        await ProcessPiesAsync(PadShortLines(det.Pies), recordId, traitementId, det.DossierId, det.DateEntreeSejour, det.DateSortieSejour).ConfigureAwait(false);
                    }

                    if (det.Transps?.Count > 0)
                    {
                        await ProcessTransmissionsAsync(det.Transps, recordId, traitementId, det.DossierId, det.DateEntreeSejour, det.DateSortieSejour).ConfigureAwait(false);
                    }

                    if (det.Immunos?.Count > 0)
                    {
                        // Immunos receive the processing year, period and FinessEpmsi instead of
                        // the stay dates.
                        await ProcessImmunosAsync(det.Immunos, recordId, traitementId, det.DossierId, anneeTraitement, periodeTraitement, FinessEpmsi).ConfigureAwait(false);
                    }

                    if (det.Iums?.Count > 0)
                    {
                        // fusion is forwarded only here. The same Iums list is also handed to the
                        // Rums call below, even when this block did not run.
                        await ProcessSejourListAsync(det.Iums, recordId, traitementId, det.DossierId, anneeTraitement, FinessEpmsi, fusion).ConfigureAwait(false);
                    }

                    // A missing Anohosp is reported as a failure, but with no continue, so the
                    // Rums and Porgs below are still processed for this dossier.
                    if (!string.IsNullOrEmpty(det.Anohosp))
                    {
                        await ProcessPatientRecordAsync(det.Anohosp, FinessEpmsi, rec.ListDossiersId, recordId, traitementId, det.DossierId, det.DateEntreeSejour, det.DateSortieSejour, det.DateNaissance, det.Sexe).ConfigureAwait(false);
                    }
                    else
                    {
                        // This status uses the full recordId, because by this point both dates
                        // have passed their checks.
                        string anohospUid = Guid.NewGuid().ToString();
                        pendingUploads.AddOrUpdate(traitementId, 0L, (string self, long pos) => pos + 1);
                        VerifStatus anohospStatus = new VerifStatus();
                        anohospStatus.IsItOK = false;
                        anohospStatus.Id = recordId;
                        anohospStatus.UidTraitement = traitementId;
                        anohospStatus.UidDossier = det.DossierId;
                        anohospStatus.UidRecord = anohospUid;
                        anohospStatus.Type = StringTable.StringLookup.Lookup(86498);
                        anohospStatus.Errors = new List<Error>
                        {
                            new Error
                            {
                                Type = StringTable.StringLookup.Lookup(86498),
                                Code = StringTable.StringLookup.Lookup(161206),
                                Message = StringTable.StringLookup.Lookup(161216),
                                PlusInfos = StringTable.StringLookup.Lookup(161216)
                            }
                        };
                        anohospStatus.Data = null;
                        await ProcessVerifStatusAsync(anohospStatus).ConfigureAwait(false);
                    }

                    if (det.Rums?.Count > 0)
                    {
                        // Calling .Value on the exit date is valid because missing dates were
                        // filtered out above. The Rums are adjusted by ApplyPeriodPatch using the
                        // exit date, and the period code is also derived from the exit date.
                        await ProcessCampaignRowsAsync(ApplyPeriodPatch(det.Rums, det.DateSortieSejour.Value), det.Iums, recordId, traitementId, det.DossierId, GetPeriodCode(det.DateSortieSejour), det.TopMaisnais).ConfigureAwait(false);
                    }

                    if (det.Porgs?.Count > 0)
                    {
                        // Porgs go through PadShortRecords first and are the only collection that
                        // receives EstDecede.
                        await ProcessPorgsAsync(PadShortRecords(det.Porgs), recordId, traitementId, det.DossierId, det.DateEntreeSejour, det.DateSortieSejour, det.EstDecede).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Message and stack trace are joined by looked-up text into one log entry. The
                // bare throw rethrows with the original stack, so a failure in one dossier also
                // stops every dossier after it.
                logger.LogError(ex.Message + StringTable.StringLookup.Lookup(88330) + ex.StackTrace);
                throw;
            }
        }
    }
}

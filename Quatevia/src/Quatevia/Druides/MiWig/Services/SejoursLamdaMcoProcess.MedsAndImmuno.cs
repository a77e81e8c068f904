/*
 * Turns lists of raw fixed-width text records into verification results and hands each result to
 * ProcessVerifStatusAsync. Medication records must have the expected length. A two-character type
 * field then routes each one to cacheLookup.VerifyRecordAsync with a model type per code. Unknown
 * codes and wrong lengths become a failed VerifStatus built here. Immuno records go to
 * extraFees.VerifyDatexpImmunoAsync with a year-period string. Both methods handle records one at
 * a time, set the pendingUploads entry for the treatment to 0 before each record, and log then
 * rethrow any exception.
 */
using Quatevia.Magiclib._2016.Datagora.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Polly;
using QuickType;
using SharedAnoHosp.Utils;
using SharedAtuMcoDgf.Messages;
using SharedCommon;
using SharedDatexpImmunoMcoDgf;
using SharedDatexpImmunoMcoDgf.Messages;
using SharedMedCancerMcoDgf.Messages;
using SharedMedMcoDgf.Messages;
using SharedMedMcoDgf.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursLamdaMcoProcess
    {
        public async Task ProcessListOfMedsAsync(List<string> meds, string traitementId, string id, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                // A null list is treated as empty, so nothing is verified. Records are awaited in
                // list order, each fully before the next.
                foreach (string d in meds ?? new List<string>())
                {
                    // A fresh identifier is made per record, so two identical raw strings still
                    // give results that can be told apart.
                    string uidRecord = Guid.NewGuid().ToString();
                    // Sets the counter for traitementId to 0 whether or not an entry already
                    // exists, because the update delegate ignores the old value.
                    pendingUploads.AddOrUpdate(traitementId, 0, (key, oldValue) => 0);
                    // Etant donné que les informations sont spécifiques il faut les stocker dans des modèle spécifiques chaucn dans la base
                    if (d.Length == SharedMedMcoDgf.Utils.Longueur.RECORD_LENGTH)
                    {
                        // Runs only after the length check, so the type field is read from a
                        // record of exactly RECORD_LENGTH characters.
                        string typepresta = d.Substring(PositionMedMcoDgf.TypePresta(), 2);
                        switch (typepresta)
                        {
                            case "MD":
                                // A missing entry or exit date is sent as default(DateTime),
                                // midnight of 1 January 0001, not as null.
                                var verif = await cacheLookup.VerifyRecordAsync(new FichCompMedMcoDgfRaw { Id = id, UidTraitement = traitementId, UidDossier = dossierId, UidRecord = uidRecord, DateEntree = datEnt ?? new DateTime(), DateSortie = datSor ?? new DateTime(), RawData = d }).ConfigureAwait(false);
                                await ProcessVerifStatusAsync(verif).ConfigureAwait(false);
                                break;
                            case "MO":
                                var verifAtu = await cacheLookup.VerifyRecordAsync(new FichCompAtuMcoDgfRaw { Id = id, UidTraitement = traitementId, UidDossier = dossierId, UidRecord = uidRecord, DateEntree = datEnt ?? new DateTime(), DateSortie = datSor ?? new DateTime(), RawData = d }).ConfigureAwait(false);
                                await ProcessVerifStatusAsync(verifAtu).ConfigureAwait(false);
                                break;
                            case "LC":
                                var verifCancer = await cacheLookup.VerifyRecordAsync(new FichCompMedCancerMcoDgfRaw { Id = id, UidTraitement = traitementId, UidDossier = dossierId, UidRecord = uidRecord, DateEntree = datEnt ?? new DateTime(), DateSortie = datSor ?? new DateTime(), RawData = d }).ConfigureAwait(false);
                                await ProcessVerifStatusAsync(verifCancer).ConfigureAwait(false);
                                break;
                            // Any other code, including one that differs only in letter case, is
                            // not verified. It is reported as failed with code -224, and the raw
                            // record is kept in Data.
                            default:
                                await ProcessVerifStatusAsync(new VerifStatus
                                {
                                    IsItOK = false,
                                    Type = DisplayCode.D_0301,
                                    Id = id,
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = uidRecord,
                                    Errors = new List<Error> { new Error { Type = DisplayCode.D_0301, Code = "-224", Message = T_MedMcoDgf.MessagefromWeb664, PlusInfos = $"TypePresta '{typepresta}' ne correspond à aucun des cas possible, a verifier" } },
                                    Data = new List<string> { d }
                                }).ConfigureAwait(false);
                                break;
                        }

                    }
                    else
                    {
                        // A wrong-length record is rejected before any field is read. Here
                        // UidRecord is left empty, while the type-code failure carries the
                        // generated uidRecord.
                        await ProcessVerifStatusAsync(new VerifStatus
                        {
                            IsItOK = false,
                            Type = DisplayCode.D_0301,
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = string.Empty,
                            Errors = new List<Error> { new Error { Type = DisplayCode.D_0301, Code = "-33", Message = T_MedMcoDgf.MessageFromWeb639, PlusInfos = $"msg.Length '{d.Length}' ne correspond pas au {SharedMedMcoDgf.Utils.Longueur.RECORD_LENGTH} attendu" } },
                            Data = new List<string> { d }
                        }).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original stack trace. Records already handled stay
                // handled, and the rest of the list is skipped.
                logger.LogError($"{ex.Message}{Environment.NewLine}{ex.StackTrace}");
                throw;
            }
        }

        // Process "IMMUNO_DMI"
        public async Task ProcessListOfImmunoAsync(List<string> immunos, string traitementId, string id, string dossierId, string annee, string periode, string FinessPmsi)
        {
            try
            {
                // As with medications, a null list means no work, and each record is verified and
                // reported before the next starts.
                foreach (string d in immunos ?? new List<string>())
                {
                    string uidRecord = Guid.NewGuid().ToString();
                    pendingUploads.AddOrUpdate(traitementId, 0, (key, oldValue) => 0);
                    // periode is left-padded to two characters: "3" becomes "03" after annee, "12"
                    // stays as is, and a longer value is kept whole. A null periode throws here
                    // and is caught below.
                    var verif = await extraFees.VerifyDatexpImmunoAsync(new DatexpImmunoMcoDgfRaw { Id = id, UidTraitement = traitementId, UidDossier = dossierId, UidRecord = uidRecord, AnneePeriode = $"{annee}{periode.PadLeft(2, '0')}", FinessEpmsi = FinessPmsi, RawData = d }).ConfigureAwait(false);
                    await ProcessVerifStatusAsync(verif).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with its stack trace and rethrown, so the caller sees
                // the failure, and records after the failing one are not processed.
                logger.LogError($"{ex.Message}{Environment.NewLine}{ex.StackTrace}");
                throw;
            }
        }
    }
}

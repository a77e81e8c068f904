/*
 * Checks the lines of three kinds of stay files one record at a time and publishes a verification
 * status for every line. Each method walks its list in order and gives each line a new GUID as its
 * record id. It bumps the per-treatment counter in pendingFileKeys, wraps the raw line in a
 * message typed for its file kind and sends it to a cache's VerifyAsync. The returned status goes
 * to PublishVerifStatus. The med method also checks record length and a two-character presta type
 * first, publishing its own failure statuses for rejected lines. Exceptions are logged and
 * rethrown.
 */
using Microsoft.Extensions.Logging;
using SharedCommon;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursMcoProcess
    {

        /// <summary>
        /// Lines run one after another, each verify and publish awaited before the next, so
        /// statuses are published in input order; nullable entry and exit dates fall back to
        /// DateTime.MinValue through GetValueOrDefault.
        /// </summary>
        public async Task b_FichierMedSejoursPmsi(List<string> meds, string traitementId, string id, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                // A null list is treated as empty, so nothing is counted or published.
                foreach (var line in meds ?? new List<string>())
                {
                    string recordUid;
                    // A fresh GUID per line lets each published status be matched to exactly one
                    // input record.
                    Guid recordGuid= Guid.NewGuid();
                    recordUid = recordGuid.ToString();
                    // The counter is incremented before any validation, so lines later rejected
                    // for length or type are counted too; a treatment seen for the first time
                    // starts at 0 and each later line adds one, so three lines on a new key leave
                    // 2.
                    pendingFileKeys.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);

                    // Only lines of exactly RECORD_LENGTH go on to type dispatch; the length match
                    // also keeps the later two-character Substring inside the string.
                    if (line.Length == SharedMedMcoDgf.Utils.Longueur.RECORD_LENGTH)
                    {
                        // The two characters at the TypePresta position pick the message class:
                        // "01" builds a med record, "02" an ATU record and "03" a cancer med
                        // record, all verified by medicalCache.
                        switch (line.Substring(SharedMedMcoDgf.Utils.PositionMedMcoDgf.TypePresta(), 2))
                        {
                            case "01":
                                SharedCommon.VerifStatus ret = await medicalCache.VerifyAsync(new SharedMedMcoDgf.Messages.FichCompMedMcoDgfRaw { Id = id, UidTraitement = traitementId, UidDossier = dossierId, UidRecord = recordUid, DateEntree = datEnt.GetValueOrDefault(), DateSortie = datSor.GetValueOrDefault(), RawData = line }).ConfigureAwait(false);
                                await PublishVerifStatus(ret).ConfigureAwait(false);
                                break;
                            case "02":
                                SharedCommon.VerifStatus ret2 = await medicalCache.VerifyAsync(new SharedAtuMcoDgf.Messages.FichCompAtuMcoDgfRaw { Id = id, UidTraitement = traitementId, UidDossier = dossierId, UidRecord = recordUid, DateEntree = datEnt.GetValueOrDefault(), DateSortie = datSor.GetValueOrDefault(), RawData = line }).ConfigureAwait(false);
                                await PublishVerifStatus(ret2).ConfigureAwait(false);
                                break;
                            case "03":
                                SharedCommon.VerifStatus ret3 = await medicalCache.VerifyAsync(new SharedMedCancerMcoDgf.Messages.FichCompMedCancerMcoDgfRaw { Id = id, UidTraitement = traitementId, UidDossier = dossierId, UidRecord = recordUid, DateEntree = datEnt.GetValueOrDefault(), DateSortie = datSor.GetValueOrDefault(), RawData = line }).ConfigureAwait(false);
                                await PublishVerifStatus(ret3).ConfigureAwait(false);
                                break;
                            default:

                                // An unknown presta code is not sent to any cache; a failed status
                                // carrying the raw line and the offending two characters is
                                // published directly, still with the line's record id.
                                await PublishVerifStatus(new SharedCommon.VerifStatus
                                {
                                    IsItOK = false, Type = Quatevia.Druides.MiWigMiPg.Services.GraphClientService.RECORD_TYPE,
                                    Id = id, UidTraitement = traitementId, UidDossier = dossierId, UidRecord = recordUid,
                                    Errors = new List<SharedCommon.Error>
                                    {
                                        new SharedCommon.Error
                                        {
                                            Type = Quatevia.Druides.MiWigMiPg.Services.GraphClientService.RECORD_TYPE,
                                            Code = Quatevia.Druides.MiWigMiPg.Services.GraphClientService.CODE_TYPE_PRESTA_INCONNU,
                                            Message = Quatevia.Druides.MiWigMiPg.Services.GraphClientService.MSG_TYPE_PRESTA_INCONNU,
                                            PlusInfos =  Quatevia.Druides.MiWigMiPg.Services.GraphClientService.LOTYPEPRESTATRE +
                                            line.Substring(SharedMedMcoDgf.Utils.PositionMedMcoDgf.TypePresta(), 2) + "  dans rien dans middle"
                                        }
                                    },
                                    Data = new List<string> { line }
                                }).ConfigureAwait(false);
                                break;
                        }
                    }
                    else
                    {
                        // Wrong-length lines are published as failures with an empty UidRecord,
                        // and the error text holds the actual length followed by the expected
                        // RECORD_LENGTH.
                        await PublishVerifStatus(new SharedCommon.VerifStatus
                        {
                            IsItOK = false, Type = Quatevia.Druides.MiWigMiPg.Services.GraphClientService.RECORD_TYPE,
                            Id = id, UidTraitement = traitementId, UidDossier = dossierId, UidRecord = string.Empty,
                            Errors = new List<SharedCommon.Error>
                            {
                                new SharedCommon.Error
                                {
                                    Type = Quatevia.Druides.MiWigMiPg.Services.GraphClientService.RECORD_TYPE,
                                    Code = Quatevia.Druides.MiWigMiPg.Services.GraphClientService.ANALYSE_FICHIER_BRUT_PAS_LONGUEUR,
                                    Message = Quatevia.Druides.MiWigMiPg.Services.GraphClientService.MSG_LONGUEUR_NON_CONFORME,
                                    PlusInfos =   Quatevia.Druides.MiWigMiPg.Services.GraphClientService.TYPELENGTH + line.Length + Quatevia.Druides.MiWigMiPg.Services.GraphClientService.MED_LOG_LENGTH +
                                    SharedMedMcoDgf.Utils.Longueur.RECORD_LENGTH
                                }
                            },
                            Data = new List<string> { line }
                        }).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
              // The message, a separator constant and the stack trace are logged as one string;
              // lines handled before the failure stay published and counted.
              logger.LogError(ex.Message + Constants.LeTraceMessage + ex.StackTrace);
                // Bare throw rethrows the same exception with its original stack to the caller.
                throw;
            }
        }

        /// <summary>
        /// Every immuno line goes to actCache without a length or type check, tagged with the
        /// year-period and FinessPmsi values.
        /// </summary>
        public async Task b_FichierImmunoSejoursPmsi(List<string> immunos, string traitementId, string id, string dossierId, string annee, string periode, string FinessPmsi)
        {
            try
            {
                foreach (var line in immunos ?? new List<string>())
                {
                    string recordUid;
                    Guid recordGuid = Guid.NewGuid();
                    recordUid = recordGuid.ToString();
                    pendingFileKeys.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);

                    // AnneePeriode is annee followed by periode padded to two digits, so a periode
                    // of "3" is appended as "03"; periode must not be null or PadLeft throws,
                    // which the catch logs and rethrows.
                    SharedCommon.VerifStatus ret = await actCache.VerifyAsync(new SharedDatexpImmunoMcoDgf.Messages.DatexpImmunoMcoDgfRaw { Id = id, UidTraitement = traitementId, UidDossier = dossierId, UidRecord = recordUid, AnneePeriode = annee + periode.PadLeft(2, '0'), FinessEpmsi = FinessPmsi, RawData = line }).ConfigureAwait(false);
                    await PublishVerifStatus(ret).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + Constants.LeTraceMessage + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Follows the same loop as the immuno method, but builds DmIntraGhs messages.
        /// </summary>
        public async Task b_FichierDmIntraGhsSejoursPmsi(List<string> dmintraghs, string traitementId, string id, string dossierId, string annee, string periode, string FinessPmsi)
        {
            try
            {
                foreach (var line in dmintraghs ?? new List<string>())
                {
                    string recordUid;
                    Guid recordGuid = Guid.NewGuid();
                    recordUid = recordGuid.ToString();
                    pendingFileKeys.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);

                    // These DmIntraGhs records are verified through immunoCache, with AnneePeriode
                    // built the same way as in the immuno method.
                    SharedCommon.VerifStatus ret = await immunoCache.VerifyAsync(new SharedDatexpDmIntraGhsMcoDgf.Messages.DatexpDmIntraGhsMcoDgfRaw { Id = id, UidTraitement = traitementId, UidDossier = dossierId, UidRecord = recordUid, AnneePeriode = annee + periode.PadLeft(2, '0'), FinessEpmsi = FinessPmsi, RawData = line }).ConfigureAwait(false);
                    await PublishVerifStatus(ret).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // The log format and rethrow match the other two methods, so failures look alike
                // whichever file kind raised them.
                logger.LogError(ex.Message + Constants.LeTraceMessage + ex.StackTrace);
                throw;
            }
        }
            
    }
}

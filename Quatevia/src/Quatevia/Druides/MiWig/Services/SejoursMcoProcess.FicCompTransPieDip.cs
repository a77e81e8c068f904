/*
 * Checks the lines of complementary files of three kinds, one method per kind. Each raw line must
 * first have the exact record length its shared library defines, then carry a required
 * two-character service-type code at a position that library gives. A line that fails either check
 * becomes a failed VerifStatus built here. A line that passes both is wrapped in a raw message
 * with the processing, folder and record ids and the entry and exit dates, then handed to that
 * kind's verifier, which returns the status. Every outcome goes through PublishVerifStatus, one
 * awaited call per line, in list order, and all three methods log and rethrow errors the same way.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CacheManager.Core;
using Microsoft.Extensions.Logging;
using SharedCommon;
using SharedPieMcoDgf;
using SharedTransMcoDgf;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursMcoProcess
    {
        /// <summary>
        /// Validates transaction lines: a line reaches procedureCache.VerifTrans only if it has the
        /// SharedTransMcoDgf record length and the type code "60"; any other line is rejected here.
        /// Each input line yields exactly one published status, so a list of n lines gives n
        /// publications.
        /// </summary>
        public async Task ProcessFicCompTrans(
            List<string>? transps,
            string traitementId,
            string? id,
            string? dossierId,
            DateTime? datEnt,
            DateTime? datSor
        )
        {
            // Any exception from the checks, the verifier or publishing stops the loop at that
            // line. Lines already published stay published, and the error is logged before it is
            // rethrown to the caller.
            try
            {
                // A null list is treated as empty, so the method returns without publishing
                // anything.
                foreach (var lta in transps ?? new List<string>())
                {
                    // A fresh GUID per line becomes UidRecord, so every published status,
                    // rejections included, can be told apart even when two lines are identical.
                    var uid = Guid.NewGuid().ToString();

                    var iLines = pendingFileKeys.AddOrUpdate(traitementId, 0, (_, _) => 0); // lignes dans le fichier

                    // Length is checked first, so the type code is only read from a line of the
                    // expected fixed length. A line of the wrong length never reaches the
                    // verifier.
                    if (lta.Length != SharedTransMcoDgf.Utils.Longueur.RECORD_LENGTH)
                    {
                        // The rejection keeps the raw line in Data and puts the actual length in
                        // PlusInfos; for example, a 50-character line gives Obtenu=50.
                        var resVerif = new VerifStatus
                        {
                            IsItOK = false,
                            Type = SharedTransMcoDgf.Utils.Constants.RECORD_TYPE,
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            Errors =
                            [
                                new Error
                                {
                                    Type = SharedTransMcoDgf.Utils.Constants.RECORD_TYPE,
                                    Code = LoggingWig.TransUnauthorizedLength.Code,
                                    Message = LoggingWig.TransUnauthorizedLength.Message,
                                    PlusInfos =
                                        $"Title=/FICHCOMP/, Message=Longueur non conforme. Obtenu={lta.Length}, Attendu=63",
                                },
                            ],
                            Data = [lta],
                        };
                        await PublishVerifStatus(resVerif).ConfigureAwait(false);
                    }
                    else
                    {
                        // Reads the two characters starting at the offset given by the library as
                        // the service-type code.
                        var typePresta = lta.Substring(
                            SharedTransMcoDgf.Utils.PositionTransMcoDgf.TypePresta(),
                            2
                        );
                        // Only an exact match on "60" goes on to full verification. Any other
                        // pair, including blanks, gets a rule error instead.
                        if (typePresta == "60")
                        {
                            // Missing entry or exit dates become default(DateTime), that is
                            // DateTime.MinValue, because the raw message takes non-nullable dates.
                            var res = await procedureCache.VerifTrans(
                                new SharedTransMcoDgf.Messages.FichCompTransMcoDgfRaw
                                {
                                    Id = id,
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = uid,
                                    DateEntree = datEnt ?? new DateTime(),
                                    DateSortie = datSor ?? new DateTime(),
                                    RawData = lta,
                                }
                            ).ConfigureAwait(false);
                            // The verifier's own status, pass or fail, is published as returned.
                            await PublishVerifStatus(res).ConfigureAwait(false);
                        }
                        else
                        {
                            // The rejection reports the code actually read; for example, a line
                            // holding "61" at that offset gives Obtenu=61.
                            var resVerif = new VerifStatus
                            {
                                IsItOK = false,
                                Type = SharedTransMcoDgf.Utils.Constants.RECORD_TYPE,
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = uid,
                                Errors =
                                [
                                    new Error
                                    {
                                        Type = SharedTransMcoDgf.Utils.Constants.RECORD_TYPE,
                                        Code = LoggingWig.RuleAppliedOnError.Code,
                                        Message = LoggingWig.RuleAppliedOnError.Message,
                                        PlusInfos =
                                            $"Title=/FICHCOMP/, Message=Type de prestation non conforme. Obtenu={typePresta}, Attendu=60",
                                    },
                                ],
                                Data = [lta],
                            };
                            await PublishVerifStatus(resVerif).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Message and stack trace are written as one log entry. The bare throw that
                // follows keeps the original stack trace for the caller.
                logger.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Follows the same flow as ProcessFicCompTrans for diagnosis lines. It uses the
        /// SharedPieMcoDgf length, position and record type, requires the code "17", and calls
        /// diagnosisCache.VerifyAsync as the verifier.
        /// </summary>
        public async Task ProcessFicCompPie(
            List<string>? pies,
            string traitementId,
            string? id,
            string? dossierId,
            DateTime? datEnt,
            DateTime? datSor
        )
        {
            try
            {
                // A null list falls back to an empty collection expression, so the loop does not
                // run at all.
                foreach (var lta in pies ?? [])
                {
                    // Each line gets its own record id, as in the transaction path.
                    var uid = Guid.NewGuid().ToString();

                    var iLines = pendingFileKeys.AddOrUpdate(traitementId, 0, (_, _) => 0); // lignes dans le fichier

                    // A wrong-length line is rejected before any substring is taken from it.
                    if (lta.Length != SharedPieMcoDgf.Utils.Longueur.RECORD_LENGTH)
                    {
                        var resVerif = new VerifStatus
                        {
                            IsItOK = false,
                            Type = SharedPieMcoDgf.Utils.Constants.RECORD_TYPE,
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            Errors =
                            [
                                new Error
                                {
                                    Type = SharedPieMcoDgf.Utils.Constants.RECORD_TYPE,
                                    Code = LoggingWig.TransUnauthorizedLength.Code,
                                    Message = LoggingWig.TransUnauthorizedLength.Message,
                                    PlusInfos =
                                        $"Title=/FICHCOMP/, Message=Longueur non conforme. Obtenu={lta.Length}, Attendu=92",
                                },
                            ],
                            Data = [lta],
                        };
                        await PublishVerifStatus(resVerif).ConfigureAwait(false);
                    }
                    else
                    {
                        // The code is read at the position the diagnosis library defines, which is
                        // not necessarily the transaction offset.
                        var typePresta = lta.Substring(
                            SharedPieMcoDgf.Utils.PositionPieMcoDgf.TypePresta(),
                            2
                        );

                        // Only an exact match on "17" is verified; other codes are rejected
                        // without calling the verifier.
                        if (typePresta == "17")
                        {
                            // Null dates fall back to DateTime.MinValue here too, so the verifier
                            // always receives a value.
                            var res = await diagnosisCache.VerifyAsync(
                                new SharedPieMcoDgf.Messages.FichCompPieMcoDgfRaw
                                {
                                    Id = id,
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = uid,
                                    DateEntree = datEnt ?? new DateTime(),
                                    DateSortie = datSor ?? new DateTime(),
                                    RawData = lta,
                                }
                            ).ConfigureAwait(false);
                            await PublishVerifStatus(res).ConfigureAwait(false);
                        }
                        else
                        {
                            // The rejection reports the code read; for example, a line holding
                            // "18" gives Obtenu=18, with the raw line kept in Data.
                            var resVerif = new VerifStatus
                            {
                                IsItOK = false,
                                Type = SharedPieMcoDgf.Utils.Constants.RECORD_TYPE,
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = uid,
                                Errors =
                                [
                                    new Error
                                    {
                                        Type = SharedPieMcoDgf.Utils.Constants.RECORD_TYPE,
                                        Code = LoggingWig.RuleAppliedOnError.Code,
                                        Message = LoggingWig.RuleAppliedOnError.Message,
                                        PlusInfos =
                                            $"Title=/FICHCOMP/, Message=Type de prestation non conforme. Obtenu={typePresta}, Attendu=17",
                                    },
                                ],
                                Data = [lta],
                            };
                            await PublishVerifStatus(resVerif).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Same log-then-rethrow handling as the transaction path, so a failure ends
                // processing of the remaining lines.
                logger.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Follows the same flow for lines checked against SharedDipMcoDgf. The record length, type
        /// position and record type come from that library, the required code is "22", and
        /// episodeCache.SubmitDipMcoAsync produces the status.
        /// </summary>
        public async Task ProcessFicCompDip(
            List<string>? dips,
            string traitementId,
            string? id,
            string? dossierId,
            DateTime? datEnt,
            DateTime? datSor
        )
        {
            try
            {
                // A null list counts as empty, so nothing is published.
                foreach (var lta in dips ?? [])
                {
                    var uid = Guid.NewGuid().ToString();

                    var iLines = pendingFileKeys.AddOrUpdate(traitementId, 0, (_, _) => 0); // lignes dans le fichier

                    // A length mismatch is published as a failure with the raw line attached, and
                    // processing moves on to the next line.
                    if (lta.Length != SharedDipMcoDgf.Utils.Longueur.RECORD_LENGTH)
                    {
                        var resVerif = new VerifStatus
                        {
                            IsItOK = false,
                            Type = SharedDipMcoDgf.Utils.Constants.RECORD_TYPE,
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            Errors =
                            [
                                new Error
                                {
                                    Type = SharedDipMcoDgf.Utils.Constants.RECORD_TYPE,
                                    Code = LoggingWig.TransUnauthorizedLength.Code,
                                    Message = LoggingWig.TransUnauthorizedLength.Message,
                                    PlusInfos =
                                        $"Title=/FICHCOMP/, Message=Longueur non conforme. Obtenu={lta.Length}, Attendu=92",
                                },
                            ],
                            Data = [lta],
                        };
                        await PublishVerifStatus(resVerif).ConfigureAwait(false);
                    }
                    else
                    {
                        // The type code is read from the fixed-length line at the offset given by
                        // the SharedDipMcoDgf position helper.
                        var typePresta = lta.Substring(
                            SharedDipMcoDgf.Utils.PositionDipMcoDgf.TypePresta(),
                            2
                        );

                        // Only "22" is sent to the verifier; every other code goes to the
                        // rule-error branch below.
                        if (typePresta == "22")
                        {
                            // The raw message carries the same ids and fallback dates as the other
                            // two kinds; only the verifier differs.
                            var res = await episodeCache.SubmitDipMcoAsync(
                                new SharedDipMcoDgf.Messages.FichCompDipMcoDgfRaw
                                {
                                    Id = id,
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = uid,
                                    RawData = lta,
                                    DateEntree = datEnt ?? new DateTime(),
                                    DateSortie = datSor ?? new DateTime(),
                                }
                            ).ConfigureAwait(false);
                            // Whatever status the verifier returns is published unchanged, one per
                            // line.
                            await PublishVerifStatus(res).ConfigureAwait(false);
                        }
                        else
                        {
                            var resVerif = new VerifStatus
                            {
                                IsItOK = false,
                                Type = SharedDipMcoDgf.Utils.Constants.RECORD_TYPE,
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = uid,
                                Errors =
                                [
                                    new Error
                                    {
                                        Type = SharedDipMcoDgf.Utils.Constants.RECORD_TYPE,
                                        Code = LoggingWig.RuleAppliedOnError.Code,
                                        Message = LoggingWig.RuleAppliedOnError.Message,
                                        PlusInfos =
                                            "Title=/FICHCOMP/, Message=Type de prestation non conforme. Obtenu=XX, Attendu=22",
                                    },
                                ],
                                Data = [lta],
                            };
                            // Rule-error rejections are published one per line, like the other
                            // outcomes.
                            await PublishVerifStatus(resVerif).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                // Rethrowing after logging lets the caller decide how to handle the failed batch.
                throw;
            }
        }
    }
}

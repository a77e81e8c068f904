/*
 * Checks fixed-width text lines of four record kinds, one method per kind, and passes a
 * verification status for each line to ProcessVerifStatusAsync. Each method walks its list in
 * order. For every line it creates a fresh GUID as the record id and bumps the traitementId entry
 * in the shared pendingUploads map before any check. A line goes to a rule service
 * (reimbursementRules, groupingRules or patientCache) only when its length equals the kind's
 * RECORD_LENGTH and the two characters at its TypePresta offset match the expected code. Otherwise
 * a failed VerifStatus holding the raw line is built locally. Any exception is logged and
 * rethrown, which stops the rest of the list.
 */
#pragma warning disable CS1591, CS0168, CS0219

namespace Quatevia.Druides.MiWig.Services
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using SharedCommon;
    using SharedDipMcoDgf.Messages;
    using SharedIvgMcoDgf.Messages;
    using SharedIvgMcoDgf.Utils;
    using Microsoft.Extensions.Logging;
    using SharedPieMcoDgf.Messages;
    using SharedTransMcoDgf.Messages;

    public partial class SejoursLamdaMcoProcess
    {
        /// <summary>
        /// Checks each line of dips against the SharedDipMcoDgf layout constants and expects the
        /// type code 'PJ'. Valid lines are wrapped in FichCompTransMcoDgfRaw and sent to
        /// reimbursementRules.VerifyTransAsync, the same target TransAsync uses. id, traitementId
        /// and dossierId are copied onto every status, and datEnt and datSor apply to every line of
        /// the list.
        /// </summary>
        private async Task DipsAsync(List<string> dips, string traitementId, string id, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                // A null list is treated as empty, so nothing is counted or reported. A null entry
                // inside the list fails on raw.Length and lands in the catch below.
                foreach (var raw in dips ?? new List<string>())
                {
                    // A new GUID per line gives each status its own UidRecord, rejected lines
                    // included. Two identical lines therefore still produce two distinct records.
                    var record = Guid.NewGuid();
                    var sousSej = record.ToString();
                    // Runs before validation, so rejected lines update the entry too. AddOrUpdate
                    // stores 0 the first time traitementId is seen. Each later call stores one
                    // more than the previous value, because the prefix ++ on the lambda parameter
                    // returns the incremented value.
                    pendingUploads.AddOrUpdate(traitementId, 0, (prevKey, prevResult) => ++prevResult);
                    // The match must be exact: a line one character short or one too long takes
                    // the length-error branch, and its type code is never read.
                    if (raw.Length == SharedDipMcoDgf.Utils.Longueur.RECORD_LENGTH)
                    {
                        // Runs only after the length check, so the two-character slice at the
                        // zero-based TypePresta offset is taken from a line of full record length.
                        var typeQolt = raw.Substring(SharedDipMcoDgf.Utils.PositionDipMcoDgf.TypePresta(), 2);
                        // Plain string equality is ordinal and case-sensitive, so 'pj' is rejected
                        // just like any other code.
                        if (typeQolt == "PJ")
                        {
                            // A missing entry or exit date becomes DateTime.MinValue rather than
                            // null, so the callee always gets a value. The status the service
                            // returns is forwarded as is.
                            var verif = await reimbursementRules.VerifyTransAsync(new FichCompTransMcoDgfRaw
                            {
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = sousSej,
                                DateEntree = datEnt ?? DateTime.MinValue,
                                DateSortie = datSor ?? DateTime.MinValue,
                                RawData = raw,
                            }).ConfigureAwait(false);
                            // Awaited before the next line starts, so records are checked and
                            // reported one at a time in list order.
                            await ProcessVerifStatusAsync(verif).ConfigureAwait(false);
                        }
                        else
                        {
                            // Wrong type code: the status is built here without calling any rule
                            // service. It is flagged IsItOK false and keeps the whole raw line in
                            // Data for reporting.
                            await ProcessVerifStatusAsync(new VerifStatus
                            {
                                IsItOK = false,
                                Type = SharedCommon.Utils.TypageErr.ErrDipMCODGF,
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = sousSej,
                                Errors = [new Error {
                                    // The text reports TypePresta()+1 because the offset is
                                    // zero-based: if TypePresta() returned 10, the message would
                                    // name position 11. The two characters actually found are
                                    // appended after the field description.
                                    Type = SharedCommon.Utils.TypageErr.ErrDipMCODGF,
                                    Code = SharedCommon.Utils.TypageErr.CodeErrTypRecRejete,
                                    Message = SharedCommon.Utils.TypageErr.MessageErrTypRecRejete,
                                    PlusInfos = "type de RSS déclaré en position " + (SharedDipMcoDgf.Utils.PositionDipMcoDgf.TypePresta() + 1)
                                        + " du champ 'PRESTA' (NUMSEJ-NUMENS-NUMRSS-NUMRUM) de la ligne d'enregistrement : " + typeQolt
                                        + ", doit impérativement être égal à 'PJ'."
                                }],
                                Data = [raw]
                            }).ConfigureAwait(false);
                        }
                    }
                    else
                    {
                        // Length error: PlusInfos shows the actual length next to RECORD_LENGTH.
                        // For example, a 100-character line is reported as 100 beside the
                        // constant.
                        await ProcessVerifStatusAsync(new VerifStatus
                        {
                            IsItOK = false,
                            Type = SharedCommon.Utils.TypageErr.ErrDipMCODGF,
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = sousSej,
                            Errors = [new Error {
                                Type = SharedCommon.Utils.TypageErr.ErrDipMCODGF,
                                Code = SharedCommon.Utils.TypageErr.CodeErrDipMcoDgf,
                                Message = SharedCommon.Utils.TypageErr.MessageErrDipMcoDgf,
                                PlusInfos = "Longueur de la ligne d'enregistrement DIP MCO DGF : " + raw.Length + ", doit impérativement être de " + SharedDipMcoDgf.Utils.Longueur.RECORD_LENGTH + "."}],
                            Data = [raw]
                        }).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Message and stack trace are logged as one concatenated string. Lines before the
                // failure have already been counted and reported. The failing line has been
                // counted, and later lines are not processed.
                this.logger.LogError(ex.Message + "  StackTrace: " + ex.StackTrace);
                // A bare throw rethrows the same exception with its original stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// Same flow as DipsAsync for lines checked against the SharedIvgMcoDgf layout. Here the
        /// expected type code is 'IV', and valid lines go to groupingRules.SubmitAsync as
        /// FichCompIvgMcoDgfRaw.
        /// </summary>
        private async Task IvgsAsync(List<string> ivgs, string traitementId, string id, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                foreach (var raw in ivgs ?? new List<string>())
                {
                    var record = Guid.NewGuid();
                    var sousSej = record.ToString();
                    // Same per-treatment update as in the other methods, done before any check on
                    // this line.
                    pendingUploads.AddOrUpdate(traitementId, 0, (prevKey, prevResult) => ++prevResult);
                    if (raw.Length == SharedIvgMcoDgf.Utils.Longueur.RECORD_LENGTH)
                    {
                        // PositionIvgMcoDgf comes through the SharedIvgMcoDgf.Utils using
                        // directive, so it appears unqualified here, unlike the other three
                        // methods.
                        var typeQolt = raw.Substring(PositionIvgMcoDgf.TypePresta(), 2);
                        if (typeQolt == "IV")
                        {
                            // Dates default to DateTime.MinValue as elsewhere. The status returned
                            // by SubmitAsync is handed on unchanged.
                            var verif = await groupingRules.SubmitAsync(new FichCompIvgMcoDgfRaw
                            {
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = sousSej,
                                RawData = raw,
                                DateEntree = datEnt ?? DateTime.MinValue,
                                DateSortie = datSor ?? DateTime.MinValue,
                            }).ConfigureAwait(false);
                            await ProcessVerifStatusAsync(verif).ConfigureAwait(false);
                        }
                        else
                        {
                            // Type code other than 'IV': rejected locally with the IVG error type
                            // and the shared rejected-record code and message.
                            await ProcessVerifStatusAsync(new VerifStatus
                            {
                                IsItOK = false,
                                Type = SharedCommon.Utils.TypageErr.ErrIvgMCODGF,
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = sousSej,
                                Errors = [new Error {
                                    Type = SharedCommon.Utils.TypageErr.ErrIvgMCODGF,
                                    Code = SharedCommon.Utils.TypageErr.CodeErrTypRecRejete,
                                    Message = SharedCommon.Utils.TypageErr.MessageErrTypRecRejete,
                                    PlusInfos = "type de RSS déclaré en position " + (PositionIvgMcoDgf.TypePresta() + 1)
                                        + " du champ 'PRESTA' (NUMSEJ-NUMENS-NUMRSS-NUMRUM) de la ligne d'enregistrement : " + typeQolt
                                        + ", doit impérativement être égal à 'IV'"
                                }],
                                Data = [raw]
                            }).ConfigureAwait(false);
                        }
                    }
                    else
                    {
                        await ProcessVerifStatusAsync(new VerifStatus
                        {
                            IsItOK = false,
                            Type = SharedCommon.Utils.TypageErr.ErrIvgMCODGF,
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = sousSej,
                            Errors = [new Error {
                                // The expected length printed here is the literal 85 passed to
                                // string.Format. The test above compares against RECORD_LENGTH.
                                Type = SharedCommon.Utils.TypageErr.ErrIvgMCODGF,
                                Code = SharedCommon.Utils.TypageErr.CodeErrIvgMcoDgf,
                                Message = SharedCommon.Utils.TypageErr.MessageErrIvgMcoDgf,
                                PlusInfos = string.Format("Longueur de la ligne d'enregistrement IVG MCO DGF : {0}, doit impérativement être de {1}.", raw.Length, 85)}],
                            Data = [raw]
                        }).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex.Message + "  StackTrace: " + ex.StackTrace);
                throw;
            }
        }
       
        /// <summary>
        /// Same flow for lines checked against the SharedPieMcoDgf layout. The expected type code
        /// is 'PJ', and valid lines go to patientCache.VerifyPieAsync as FichCompPieMcoDgfRaw.
        /// </summary>
        private async Task PiesAsync(List<string> pies, string traitementId, string id, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                foreach (var raw in pies ?? new List<string>())
                {
                    var record = Guid.NewGuid();
                    var sousSej = record.ToString();
                    pendingUploads.AddOrUpdate(traitementId, 0, (prevKey, prevResult) => ++prevResult);
                    if (raw.Length == SharedPieMcoDgf.Utils.Longueur.RECORD_LENGTH)
                    {
                        var typeQolt = raw.Substring(SharedPieMcoDgf.Utils.PositionPieMcoDgf.TypePresta(), 2);
                        if (typeQolt == "PJ")
                        {
                            // Reached only for a full-length line with code 'PJ'. Missing dates
                            // become DateTime.MinValue, and the returned status is forwarded
                            // unchanged.
                            var verif = await patientCache.VerifyPieAsync(new FichCompPieMcoDgfRaw
                            {
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = sousSej,
                                DateEntree = datEnt ?? DateTime.MinValue,
                                DateSortie = datSor ?? DateTime.MinValue,
                                RawData = raw,
                            }).ConfigureAwait(false);
                            await ProcessVerifStatusAsync(verif).ConfigureAwait(false);
                        }
                        else
                        {
                            // Wrong type code: rejected locally with the PIE error type. The raw
                            // line is kept in Data, and no service is called.
                            await ProcessVerifStatusAsync(new VerifStatus
                            {
                                IsItOK = false,
                                Type = SharedCommon.Utils.TypageErr.ErrPieMCODGF,
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = sousSej,
                                Errors = [new Error {
                                    Type = SharedCommon.Utils.TypageErr.ErrPieMCODGF,
                                    Code = SharedCommon.Utils.TypageErr.CodeErrTypRecRejete,
                                    Message = SharedCommon.Utils.TypageErr.MessageErrTypRecRejete,
                                    PlusInfos = "type de RSS déclaré en position " + (SharedPieMcoDgf.Utils.PositionPieMcoDgf.TypePresta() + 1)
                                        + " du champ 'PRESTA' (NUMSEJ-NUMENS-NUMRSS-NUMRUM) de la ligne d'enregistrement : " + typeQolt
                                        + ", doit impérativement être égal à 'PJ'"
                                }],
                                Data = [raw]
                            }).ConfigureAwait(false);
                        }
                    }
                    else
                    {
                        await ProcessVerifStatusAsync(new VerifStatus
                        {
                            IsItOK = false,
                            Type = SharedCommon.Utils.TypageErr.ErrPieMCODGF,
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = sousSej,
                            Errors = [new Error {
                                // The expected length printed here is the literal 92. The test
                                // above compares against RECORD_LENGTH.
                                Type = SharedCommon.Utils.TypageErr.ErrPieMCODGF,
                                Code = SharedCommon.Utils.TypageErr.CodeErrPieMcoDgf,
                                Message = SharedCommon.Utils.TypageErr.MessageErrPieMcoDgf,
                                PlusInfos = string.Format("Longueur de la ligne d'enregistrement PIE MCO DGF : {0}, doit impérativement être de {1}.", raw.Length, 92)}],
                            Data = [raw]
                        }).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex.Message + "  StackTrace: " + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Same flow for lines checked against the SharedTransMcoDgf layout. The expected code is
        /// 'PJ', and valid lines go to reimbursementRules.VerifyTransAsync, the same call DipsAsync
        /// makes.
        /// </summary>
        private async Task TransAsync(List<string> transps, string traitementId, string id, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                foreach (var raw in transps ?? new List<string>())
                {
                    var record = Guid.NewGuid();
                    var sousSej = record.ToString();
                    pendingUploads.AddOrUpdate(traitementId, 0, (prevKey, prevResult) => ++prevResult);
                    if (raw.Length == SharedTransMcoDgf.Utils.Longueur.RECORD_LENGTH)
                    {
                        var typeQolt = raw.Substring(SharedTransMcoDgf.Utils.PositionTransMcoDgf.TypePresta(), 2);
                        if (typeQolt == "PJ")
                        {
                            // Reached only for a full-length line with code 'PJ'. The returned
                            // status is forwarded unchanged.
                            var verif = await reimbursementRules.VerifyTransAsync(new FichCompTransMcoDgfRaw
                            {
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = sousSej,
                                DateEntree = datEnt ?? DateTime.MinValue,
                                DateSortie = datSor ?? DateTime.MinValue,
                                RawData = raw,
                            }).ConfigureAwait(false);
                            await ProcessVerifStatusAsync(verif).ConfigureAwait(false);
                        }
                        else
                        {
                            // Wrong type code: rejected locally with the TRANS error type and the
                            // shared rejected-record code and message.
                            await ProcessVerifStatusAsync(new VerifStatus
                            {
                                IsItOK = false,
                                Type = SharedCommon.Utils.TypageErr.ErrTrsMCODGF,
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = sousSej,
                                Errors = [new Error {
                                    Type = SharedCommon.Utils.TypageErr.ErrTrsMCODGF,
                                    Code = SharedCommon.Utils.TypageErr.CodeErrTypRecRejete,
                                    Message = SharedCommon.Utils.TypageErr.MessageErrTypRecRejete,
                                    PlusInfos = "type de RSS déclaré en position " + (SharedTransMcoDgf.Utils.PositionTransMcoDgf.TypePresta() + 1)
                                        + " du champ 'PRESTA' (NUMSEJ-NUMENS-NUMRSS-NUMRUM) de la ligne d'enregistrement : " + typeQolt
                                        + ", doit impérativement être égal à 'PJ'."
                                }],
                                Data = [raw]
                            }).ConfigureAwait(false);
                        }
                    }
                    else
                    {
                        await ProcessVerifStatusAsync(new VerifStatus
                        {
                            IsItOK = false,
                            Type = SharedCommon.Utils.TypageErr.ErrTrsMCODGF,
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = sousSej,
                            Errors = [new Error {
                                // The expected length printed here is the literal 63. The test
                                // above compares against RECORD_LENGTH.
                                Type = SharedCommon.Utils.TypageErr.ErrTrsMCODGF,
                                Code = SharedCommon.Utils.TypageErr.CodeErrTransMcoDgf,
                                Message = SharedCommon.Utils.TypageErr.MessageErrTransMcoDgf,
                                PlusInfos = string.Format("Longueur de la ligne d'enregistrement TRANS MCO DGF : {0}, doit impérativement être de {1}.", raw.Length, 63)}],
                            Data = [raw]
                        }).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Same handling as the other three methods: log the failure, then rethrow with the
                // original stack. The remaining entries of transps are not processed.
                this.logger.LogError(ex.Message + "  StackTrace: " + ex.StackTrace);
                throw;
            }
        }
    }
}

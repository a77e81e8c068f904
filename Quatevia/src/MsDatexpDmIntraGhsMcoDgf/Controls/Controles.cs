/*
 * Checks one semicolon-separated record from Data.Data.DmIntraGhs and returns a VerifStatus. Run
 * first requires exactly seven fields. It then checks the first field against FinessRef entries in
 * the cache, fields 2 and 3 against fixed constants, field 4 as an optional date and field 5 as
 * mandatory, collecting every failure rather than stopping at the first. On failure the unchanged
 * raw line is returned; on success BuildOutputLine rebuilds Rawdata.RawData with the Finess and
 * period from Data. Both Data and Rawdata must be set before Run is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using CacheManager.Core;
using MsDatexpDmIntraGhsMcoDgf.Domaine;
using SharedCommon;
using SharedDatexpDmIntraGhsMcoDgf.Messages;

namespace MsDatexpDmIntraGhsMcoDgf.Controls
{
    public class Controles
    {
        /// <summary>
        /// Shared cache read in the FINESSREF region; any non-null entry for a key counts as an
        /// existing Finess.
        /// </summary>
        private readonly ICacheManager<object> _cache;
        /// <summary>
        /// Supplies the record to check, the three ids copied into the result, and the Finess and
        /// period written into the output line.
        /// </summary>
        public DatexpDmIntraGhsMcoDgfPub Data { get; set; }

        /// <summary>
        /// Its RawData is returned as is on failure and split again by BuildOutputLine on success.
        /// </summary>
        public DatexpDmIntraGhsMcoDgfRaw Rawdata { get; set; }

        public Controles(ICacheManager<object> cache)
        {
            _cache = cache;
        }

        /// <summary>
        /// No real asynchronous work happens; Task.FromResult only wraps a status that is already
        /// built.
        /// </summary>
        public async Task<VerifStatus> Run()
        {
            var errors = new List<Error>();
            var isItOk = true;

            var lc_splitDatev2 = Data.Data.DmIntraGhs.Split(';');
            // Later checks read fields 0 to 5, so a wrong count skips them all to avoid
            // out-of-range access; "a;b;c" gives a length of 3 and one error citing 3 and 7.
            if (lc_splitDatev2.Length != 7)
            {
                isItOk = false;
                errors.Add(new Error()
                {
                    Type = CommonConst.ERROR_TYPE_TECHNIQUE,
                    Code = MessagesError.DATA_BAD_FORMAT,
                    Message = MessagesError.DATA_BAD_FORMAT_M,
                    PlusInfos = string.Format(MessagesError.DATA_BAD_FORMAT_MI, lc_splitDatev2.Length, 7)
                });
            }
            if (isItOk)
            {
                if (lc_splitDatev2[0].Trim() != string.Empty)
                {
                    // Only the presence of an entry is checked; the content of the cast FinessRef
                    // is never inspected.
                    if ((FinessRef)_cache.Get(lc_splitDatev2[0], MessagesTracingFolder.FINESSREF) == null)
                    {
                        isItOk = false;
                        errors.Add(new Error()
                        {
                            Type = CommonConst.ERROR_TYPE_TECHNIQUE,
                            Code = MessagesError.FIELD_PLAUSIBLE_IS_UNEXISTING,
                            Message = MessagesError.FIELD_PLAUSIBLE_IS_UNEXISTING_M,
                            PlusInfos = $"Finess {lc_splitDatev2[0]} should exist in referential list"
                        });
                    }
                }
                else
                {
                    isItOk = false;
                    errors.Add(new Error()
                    {
                        Type = CommonConst.ERROR_TYPE_TECHNIQUE,
                        Code = MessagesError.FIELD_IS_EMPTY,
                        Message = MessagesError.FIELD_IS_EMPTY_M,
                        PlusInfos = MessagesError.FIELD_IS_EMPTY_M
                    });
                }
                // A single error covers both fields, raised when either value differs from its
                // constant.
                if (lc_splitDatev2[2] != FieldLength.DM_INTRAGHS || lc_splitDatev2[3] != FieldLength.PMSI)
                {
                    isItOk = false;
                    errors.Add(new Error()
                    {
                        Type = CommonConst.ERROR_TYPE_TECHNIQUE,
                        Code = MessagesError.OBLIGATOR_FIELD,
                        Message = MessagesError.OBLIGATOR_FIELD_M,
                        PlusInfos = $"Parametre {lc_splitDatev2[2]}{lc_splitDatev2[3]} should be filled with {FieldLength.DM_INTRAGHS}."
                    });
                }
                // A blank value is accepted; a non-blank one must be exactly yyyyMMdd, so
                // "20240315" passes and "2024-03-15" fails.
                if (lc_splitDatev2[4].Trim().Length > 0)
                {
                    if (!DateTime.TryParseExact(lc_splitDatev2[4], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var _))
                    {
                        isItOk = false;
                        errors.Add(new Error()
                        {
                            Type = CommonConst.ERROR_TYPE_TECHNIQUE,
                            Code = MessagesError.FIELD_BAD_FORMAT,
                            Message = MessagesError.FIELD_BAD_FORMAT_M,
                            PlusInfos = $"{lc_splitDatev2[4]} does not match the expected format type : ({MaskDate.DateYMD})"
                        });
                    }
                }
                if (lc_splitDatev2[5].Trim() == string.Empty)
                {
                    isItOk = false;
                    errors.Add(new Error()
                    {
                        Type = CommonConst.ERROR_TYPE_TECHNIQUE,
                        Code = MessagesError.OBLIGATOR_FIELD,
                        Message = MessagesError.OBLIGATOR_FIELD_M,
                        PlusInfos = MessagesError.OBLIGATOR_FIELD_M
                    });
                }
            }
            if (!isItOk)
            {
                // Type is set to technical whether or not the checks passed, so callers must read
                // IsItOK to tell the two cases apart.
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = false,
                    Type = CommonConst.ERROR_TYPE_TECHNIQUE,
                    UidTraitement = this.Data.UidTraitement,
                    UidDossier = this.Data.UidDossier,
                    UidRecord = this.Data.UidRecord,
                    Errors = errors,
                    Data = new List<string>() { this.Rawdata.RawData },
                }).ConfigureAwait(false);
            }
            else
            {
                return await Task.FromResult(new VerifStatus()
                {
                    IsItOK = true,
                    Type = CommonConst.ERROR_TYPE_TECHNIQUE,
                    UidTraitement = Data.UidTraitement,
                    UidDossier = Data.UidDossier,
                    UidRecord = Data.UidRecord,
                    Errors = errors,
                    Data = new List<string>() { BuildOutputLine(Rawdata.RawData, Data.FinessEpmsi, Data.AnneePeriode) },
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Drops field 1, replaces field 0 with finess, and splits period into year and month
        /// followed by an empty field; rawLine "X;Y;A;B;D;E;F", finess "N" and period "202403" give
        /// "N;A;B;2024;03;;D;E;F". period needs at least six characters.
        /// </summary>
        private string BuildOutputLine(string rawLine, string finess, string period)
        {
            var fields = rawLine.Split(';');
            return finess + ";" + fields[2] + ";" + fields[3] + ";" + period.Substring(0, 4) + ";" + period.Substring(4, 2) + ";;" + fields[4] + ";" + fields[5] + ";" + fields[6];
        }
    }
}

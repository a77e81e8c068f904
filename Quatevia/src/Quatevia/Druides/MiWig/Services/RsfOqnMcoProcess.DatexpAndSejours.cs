/*
 * Turns raw text lines into verification requests for remote clients, and passes every outcome to
 * HandleVerifStatusAsync, whether it came from a client or was built here as a rejection.
 * ProcessDatexpAsync picks one of three clients by the batch type, checks the batch header, and
 * sends each line on its own with a fresh record GUID. ProcessSejoursAsync checks one stay made of
 * RUM and IUM lines and sends it to the RSS client. Both methods update the shared counters entry
 * keyed by traitementId, and both log any exception and rethrow it.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using QuickType;
using Serialization2;
using StringTable;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Constantscartcellpatientoqn = SharedDatexpCarTCellsPatientMcoOqn.Utils.Constants;
using Messagesmedcancerooqnraw = SharedDatexpMedCancerMcoOqn.Messages.DatexpMedCancerMcoOqnRaw;
using Messagescartcellpatientoqnraw = SharedDatexpCarTCellsPatientMcoOqn.Messages.DatexpCarTCellsPatientMcoOqnRaw;
using Messagescartcellssuiviooqnraw = SharedDatexpCarTCellsSuiviMcoOqn.Messages.DatexpCarTCellsSuiviMcoOqnRaw;
using Errors = SharedCommon.Error;
using Verif = SharedCommon.VerifStatus;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class RsfOqnMcoProcess
    {
        /// <summary>
        /// Dispatches a batch on datexp.type. For each of the three known types, a header that
        /// matches case-insensitively sends each line of datexps to that type's client in order. A
        /// header that does not match yields a single local rejection that carries the whole batch
        /// as JSON. Any other type yields one rejection that names the type. A null datexps is
        /// treated as empty, so a matching header with no lines produces no status at all.
        /// </summary>
        public async Task ProcessDatexpAsync(InfosDatexpRsfMcoOqn datexp, string traitementId, string annee, string periode, string FinessEpmsi)
        {
            try
            {
                // The type is compared exactly, with no case folding, unlike the header checks
                // below.
                if (datexp.type == StringLookup.Lookup(157984))
                {
                    var uid = string.Empty;

                    // The reference header is built from annee and periode as given, while
                    // AnneePeriode below pads periode to two digits. With annee 2024 and periode
                    // 3, REF_ENTETE receives 20243 while the message gets 202403. A null entete
                    // throws here, and the catch logs and rethrows it.
                    if (datexp.entete.ToLower() == SharedDatexpCarTCellsPatientMcoOqn.Utils.Constants.REF_ENTETE(annee + periode).ToLower())
                    {
                        foreach (var data in datexp.datexps ?? new List<string>())
                        {
                            // Each line gets its own record GUID, so the statuses for the lines of
                            // one batch share only traitementId.
                            uid = Guid.NewGuid().ToString();
                            // Counted once per line sent. The call passes 0 for a traitementId not
                            // yet present and an increment otherwise, so the first line of a new
                            // treatment leaves the entry at 0 and the n-th leaves it at n-1.
                            counters.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
                            // Awaited inside the loop, so lines go to the client one at a time. An
                            // exception on one line ends the whole batch through the catch, and
                            // later lines are not sent.
                            var result = await patientClient.VerifyAsync(new Messagescartcellpatientoqnraw
                            {
                                UidTraitement = traitementId,
                                UidRecord = uid,
                                AnneePeriode = annee + periode.PadLeft(2, '0'),
                                FinessEpmsi = FinessEpmsi,
                                RawData = data
                            }).ConfigureAwait(false);

                            await HandleVerifStatusAsync(result).ConfigureAwait(false);
                        }
                    }
                    else
                    {
                        // A wrong header rejects the batch as a whole: one GUID, one status, and
                        // no counter change, unlike the per-line path above.
                        uid = Guid.NewGuid().ToString();
                        var result = new Verif()
                        {
                            IsItOK = false,
                            UidTraitement = traitementId,
                            UidRecord = uid,
                            Type = StringLookup.Lookup(106112),
                            Errors = new List<Errors> {
                                            new Errors()
                                            {
                                               // PlusInfos wraps the received header between two
                                               // fixed strings. Data holds the full batch, header
                                               // and all lines, serialized through JsonWrapper as
                                               // its only item.
                                               Type = StringLookup.Lookup(106112),
                                               Code = StringLookup.Lookup(71902),
                                               Message = StringLookup.Lookup(158178),
                                               PlusInfos = StringLookup.Lookup(158216) + datexp.entete + StringLookup.Lookup(3270)
                                            }
                                        },
                            Data = new List<string> { JsonConvert.SerializeObject(new JsonWrapper<InfosDatexpRsfMcoOqn>(datexp)) }
                        };

                        await HandleVerifStatusAsync(result).ConfigureAwait(false);
                    }
                }
                else if (datexp.type == StringLookup.Lookup(158022))
                {
                    // The second type follows the same pattern as the first, but checks the header
                    // against a fixed looked-up string instead of one built from annee and
                    // periode, and sends its lines to suiviClient.CalculAsync.
                    var uidVersion = string.Empty;

                    if (datexp.entete.ToLower() == StringLookup.Lookup(158258).ToLower())
                    {
                        foreach (var data in datexp.datexps ?? new List<string>())
                        {
                            uidVersion = Guid.NewGuid().ToString();
                            counters.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
                            var result = await suiviClient.CalculAsync(new Messagescartcellssuiviooqnraw
                            {
                                UidTraitement = traitementId,
                                UidRecord = uidVersion,
                                AnneePeriode = annee + periode.PadLeft(2, '0'),
                                FinessEpmsi = FinessEpmsi,
                                RawData = data
                            }).ConfigureAwait(false);

                            await HandleVerifStatusAsync(result).ConfigureAwait(false);
                        }
                    }
                    else
                    {
                        uidVersion = Guid.NewGuid().ToString();
                        // Same shape as the first type's rejection, differing only in the Type
                        // value on the status and its error.
                        var result = new Verif()
                        {
                            IsItOK = false,
                            UidTraitement = traitementId,
                            UidRecord = uidVersion,
                            Type = StringLookup.Lookup(105268),
                            Errors = new List<Errors>
                            {
                                new Errors()
                                {
                                    Type = StringLookup.Lookup(105268),
                                    Code = StringLookup.Lookup(71902),
                                    Message = StringLookup.Lookup(158178),
                                    PlusInfos = StringLookup.Lookup(158216) + datexp.entete + StringLookup.Lookup(3270)
                                }
                            },
                            Data = new List<string> { JsonConvert.SerializeObject(new JsonWrapper<InfosDatexpRsfMcoOqn>(datexp)) }
                        };

                        await HandleVerifStatusAsync(result).ConfigureAwait(false);
                    }
                }
                else if (datexp.type == StringLookup.Lookup(158056))
                {
                    // The third type checks its header against another fixed string and sends its
                    // lines to cancerClient. Its message sets the same fields as the other two
                    // types.
                    var uidMedicament = string.Empty;

                    if (datexp.entete.ToLower() == StringLookup.Lookup(159418).ToLower())
                    {
                        foreach (var data in datexp.datexps ?? new List<string>())
                        {
                            uidMedicament = Guid.NewGuid().ToString();
                            counters.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
                            var result = await cancerClient.VerifyDatexpMedCancerRawAsync(new Messagesmedcancerooqnraw
                            {
                                UidTraitement = traitementId,
                                UidRecord = uidMedicament,
                                FinessEpmsi = FinessEpmsi,
                                AnneePeriode = annee + periode.PadLeft(2, '0'),
                                RawData = data
                            }).ConfigureAwait(false);

                            await HandleVerifStatusAsync(result).ConfigureAwait(false);
                        }
                    }
                    else
                    {
                        // Rejection for a wrong header on the third type, again uncounted and
                        // carrying the serialized batch.
                        uidMedicament = Guid.NewGuid().ToString();
                        var result = new Verif()
                        {
                            IsItOK = false,
                            UidTraitement = traitementId,
                            UidRecord = uidMedicament,
                            Type = StringLookup.Lookup(104134),
                            Errors = new List<Errors>
                            {
                                new Errors()
                                {
                                    Type = StringLookup.Lookup(104134),
                                    Code = StringLookup.Lookup(71902),
                                    Message = StringLookup.Lookup(158178),
                                    PlusInfos = StringLookup.Lookup(158216) + datexp.entete + StringLookup.Lookup(3270)
                                }
                            },
                            Data = new List<string> { JsonConvert.SerializeObject(new JsonWrapper<InfosDatexpRsfMcoOqn>(datexp)) }
                        };

                        await HandleVerifStatusAsync(result).ConfigureAwait(false);
                    }
                }
                else
                {
                    // An unknown type is counted once, unlike a header mismatch, and is rejected
                    // with its own code and message. Here PlusInfos quotes the received type
                    // instead of the header.
                    var uids = Guid.NewGuid().ToString();
                    counters.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
                    var resultdefault = new Verif()
                    {
                        IsItOK = false,
                        UidTraitement = traitementId,
                        UidRecord = uids,
                        Type = StringLookup.Lookup(160104),
                        Errors = new List<Errors>()
                        {
                            new Errors()
                            {
                                Type = StringLookup.Lookup(160104),
                                Code = StringLookup.Lookup(157590),
                                Message = StringLookup.Lookup(158078),
                                PlusInfos = StringLookup.Lookup(158126) + datexp.type + StringLookup.Lookup(3270)
                            }
                        },
                        Data = new List<string> { JsonConvert.SerializeObject(new JsonWrapper<InfosDatexpRsfMcoOqn>(datexp)) }
                    };

                    await HandleVerifStatusAsync(resultdefault).ConfigureAwait(false);
                }

            }
            catch (Exception ex)
            {
                // The log entry joins the message and the stack trace with a fixed separator. The
                // bare throw then rethrows the same exception with its original stack, so callers
                // still see the failure.
                logger.LogError(ex.Message + StringLookup.Lookup(88330) + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Checks and sends one stay. A stay that passes the count rule and whose last RUM line is
        /// at least 192 characters goes to the RSS client. Otherwise a local rejection is built
        /// with rums as its Data. The topmaisnais and toptransposesu flags are passed through
        /// unchanged.
        /// </summary>
        public async Task ProcessSejoursAsync(List<string> iums, List<string> rums, string traitementId, bool rssFictif, string anneeCampagne, string id, string dossierId, bool topmaisnais = false, bool toptransposesu = false)
        {
            try
            {
                // Only the local parameters are replaced, so the caller's variables are unchanged.
                // From here on, Count and indexing cannot fail on a null list.
                iums = iums is null ? new List<string>() : iums;
                rums = rums is null ? new List<string>() : rums;
                // One GUID per stay, used by the RSS request or by whichever rejection is built.
                var uid = Guid.NewGuid().ToString();
                // Counted once per call, before any check, so rejected stays are counted as well.
                counters.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);

                // A stay needs both IUM and RUM lines, unless rssFictif is set, in which case it
                // goes to the length check even with no IUM lines.
                if ((iums.Count > 0 || rssFictif) && rums.Count > 0)
                {
                    // Only the last RUM line is measured, and earlier lines may be any length. A
                    // last line of 191 characters rejects the stay and PlusInfos reports 191,
                    // while 192 or more sends it. This check is reached only with a non-empty
                    // rums, so the index is in range.
                    if (rums[rums.Count - 1].Length >= 192)
                    {
                        // Secteur is fixed at 2 for every stay sent from here. RUM and IUM lines
                        // are passed as arrays in their given order, along with the campaign, id
                        // and folder identifiers.
                        var result = await rssClient.VerifyRssAsync(new SharedRss.Messages.RssRaw
                        {
                            Secteur = 2,
                            AnneeCampagne = anneeCampagne,
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            Rss = rums.ToArray(),
                            Ium = iums.ToArray(),
                            TopMaisnais = topmaisnais,
                            TopTransposeSU = toptransposesu
                        }).ConfigureAwait(false);

                        await HandleVerifStatusAsync(result).ConfigureAwait(false);
                    }
                    else
                    {
                        // The rejection keeps Id, UidDossier and UidRecord as the request would
                        // have, so it can be matched to the same stay.
                        await HandleVerifStatusAsync(new Verif
                        {
                            IsItOK = false,
                            Type = StringLookup.Lookup(73350),
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            Errors = new List<Errors>()
                            {
                                new Errors()
                                {
                                    Type = StringLookup.Lookup(73350),
                                    Code = StringLookup.Lookup(6284),
                                    Message = StringLookup.Lookup(156338),
                                    PlusInfos = string.Format(StringLookup.Lookup(160152),rums[rums.Count - 1].Length)
                                }
                            },
                            Data = rums
                        }).ConfigureAwait(false);
                    }
                }
                else
                {
                    // A stay with no RUM lines, or with no IUM lines and without rssFictif, is
                    // rejected with both counts, RUM first and IUM second.
                    await HandleVerifStatusAsync(new Verif
                    {
                        IsItOK = false,
                        Type = StringLookup.Lookup(73350),
                        Id = id,
                        UidTraitement = traitementId,
                        UidDossier = dossierId,
                        UidRecord = uid,
                        Errors = new List<Errors>()
                        {
                            new Errors()
                            {
                                // For example, two RUM lines and no IUM lines without rssFictif
                                // give the counts 2 and 0 in PlusInfos. Data is rums, which is the
                                // empty list substituted above when rums was null.
                                Type = StringLookup.Lookup(73350),
                                Code = StringLookup.Lookup(21694),
                                Message = StringLookup.Lookup(160240),
                                PlusInfos = string.Format(StringLookup.Lookup(160366), rums.Count, iums.Count)
                            }
                        },
                        Data = rums
                    }).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Same logging and rethrow as in ProcessDatexpAsync, so a failing RSS call reaches
                // the caller after being logged.
                logger.LogError(ex.Message + StringLookup.Lookup(88330) + ex.StackTrace);
                throw;
            }
        }
    }
}

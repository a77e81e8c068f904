/*
 * Checks hospital-stay input for one treatment run through three entry points: a stay's RUM and
 * IUM lines, a stay's fixed-width anohosp record, and a list of IUM records. Each method updates
 * the treatment's entry in the shared pendingUploads map and checks record lengths or format codes
 * locally. Well-formed records go to a verification service. Otherwise the method builds a failed
 * VerifStatus itself. Every result goes through ProcessVerifStatusAsync, and exceptions are logged
 * with their stack trace and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using SharedCommon;
using SharedAnoHosp.Messages;
using SharedIumMcoDgf.Messages;
using SharedRss.Messages;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursLamdaMcoProcess
    {
        /// <summary>
        /// Sends a stay's RUM and IUM lines for verification as one RssRaw record when both lists
        /// are non-empty and the last RUM has at least 192 characters; otherwise it reports a
        /// failed status whose Data holds the RUM lines.
        /// </summary>
        public async Task ProcessLine(string traitementId, string anneeCampagne, string id, string dossierId, List<string> iums, List<string> rums, bool topmaisnais)
        {
            try
            {
                // Null lists become empty, so the count check below sends them to the "RUMLIST
                // ZERO" error instead of throwing.
                var iumsList = iums ?? new List<string>();
                var rumsList = rums ?? new List<string>();
                // One new Guid per call becomes the UidRecord of whichever status is produced.
                var uuid = Guid.NewGuid();
                var uid = uuid.ToString();

                // With these arguments, a treatment seen for the first time is stored with 0, and
                // each later call overwrites its value with the current tick count.
                pendingUploads.AddOrUpdate(traitementId, 0, (x, y) => DateTime.Now.Ticks);



                // Both lists must hold at least one line; RUMs with an empty IUM list also land in
                // the error branch.
                if (iumsList.Count > 0 && rumsList.Count>0)
                {
                    // Only the last RUM's length is checked. For example, a last line of 180
                    // characters yields the format error with PlusInfos "structure sur 180
                    // positions".
                    if (rumsList[rumsList.Count-1].Length >= 192)
                    {
                        // Both lists are sent whole as arrays, together with the campaign year and
                        // the topmaisnais flag.
                        var verifStatus = await codeSession.VerifyAsync(new RssRaw
                        {
                            Secteur = 1,
                            AnneeCampagne = anneeCampagne,
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            Rss = rumsList.ToArray(),
                            Ium = iumsList.ToArray(),
                            TopMaisnais= topmaisnais

                    }).ConfigureAwait(false);

                        await ProcessVerifStatusAsync(verifStatus).ConfigureAwait(false);
                    }
                    else
                    {
                        await ProcessVerifStatusAsync(new VerifStatus
                        {
                            IsItOK = false,
                            Type = "SejoursLamdaMcoProcess",
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            Errors = new List<Error> { new Error {
                                Type = "SejoursLamdaMcoProcess",
                                Code = "NE RESPECTE PAS LE FORMAT",
                                Message = "LES PARAMS RSS NE RESPECTE PAS LE NOUVEAU RUM DE 192",
                                PlusInfos = $"structure sur {rumsList[rumsList.Count - 1].Length} positions"
                                }
                            },
                            Data = rumsList
                        }).ConfigureAwait(false);
                    }
                }
                else
                {
                    await ProcessVerifStatusAsync(new VerifStatus
                    {
                        IsItOK = false,
                        Type = "SejoursLamdaMcoProcess",
                        Id = id,
                        UidTraitement = traitementId,
                        UidDossier = dossierId,
                        UidRecord = uid,
                        Errors = new List<Error> { new Error {
                                Type = "SejoursLamdaMcoProcess",
                                Code = "RUMLIST ZERO",
                                Message = $"RUMLIST et IUMS LIST EST À 0. Cela implique que l'on à pas du tout de Tarif MCO => traitement impossible",
                                PlusInfos = $"RUM.Count={rumsList.Count} & IUM.Count={iumsList.Count}"
                                }
                        },
                        Data = rumsList
                    }).ConfigureAwait(false);
                }
            }
            catch (Exception er)
            {
                // The bare throw rethrows the original exception with its stack intact, so the
                // caller still sees the failure.
                logger.LogError(er.Message + "\n" + er.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Checks one stay's anohosp record by its format code and length, then sends it for
        /// verification with the stay's data and two MagicSign_32 fingerprints; other records yield
        /// a failed status holding the raw record.
        /// </summary>
        public async Task ProcessSej(string traitementId, string id, string dossierId,
            string finess, DateTime? datEnt, DateTime? datSor, DateTime? datNaiss, string Sexe, string anohosp, string noadmin)
        {
            try
            {
                // A null record becomes empty, which gives an empty format and so the "Sans
                // Format" branch.
                var anohospVal = anohosp ?? string.Empty;
                var uuid = Guid.NewGuid();
                var uid = uuid.ToString();

                pendingUploads.AddOrUpdate(traitementId, 0, (x, y) => DateTime.Now.Ticks);



                // The format is the three characters at zero-based positions 16 to 18; a record
                // shorter than 19 characters has no format.
                var format = anohospVal.Length >= 19 ? anohospVal.Substring(16, 3) : string.Empty;
                // Only these four codes count as known formats.
                bool isAnohospOrNoEnrFormat = new String[] { "01a", "010", "031", "032" }.Any(s => s == format);

                // A known format also needs a total length of exactly 1802 or 1933; any other
                // length with a known format goes to the format error below.
                if (isAnohospOrNoEnrFormat & (anohospVal.Length == 1802 || anohospVal.Length == 1933))
                {
                    var verifStatus = await tariffTable.VerifyAnoHospAsync(new EnrAnoHospRaw
                    {
                        Id = id,
                        UidTraitement = traitementId,
                        UidDossier = dossierId,
                        UidRecord = uid,
                        FinessEpmsi = finess,
                        DateEntree = datEnt.GetValueOrDefault(),
                        DateSortie = datSor.GetValueOrDefault(),
                        DateNaissance = datNaiss.GetValueOrDefault(),
                        Sexe = Sexe,
                        EmpreinteNumNoAdmin = Quatevia.Magiclib.MagicSign.MagicSign_32(noadmin.Trim()),
                        EmpreinteNumFinessAnneeSejNoRss = Quatevia.Magiclib.MagicSign.MagicSign_32(
                                finess +
                                datSor.GetValueOrDefault().Year.ToString().PadLeft(4, '0') +
                                dossierId
                            ),
                        Format = format,
                        RawData = anohospVal
                    }).ConfigureAwait(false);

                    await ProcessVerifStatusAsync(verifStatus).ConfigureAwait(false);
                }
                else
                {
                    // The format is known but the length is wrong, so the actual length is
                    // reported.
                    if (isAnohospOrNoEnrFormat)
                    {
                        await ProcessVerifStatusAsync(new VerifStatus
                        {
                            IsItOK = false,
                            Type = "SejoursLamdaMcoProcess",
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            Errors = new List<Error> { new Error {
                                Type = "SejoursLamdaMcoProcess",
                                Code = "NE RESPECTE PAS LE FORMAT",
                                Message = "LES PARAMS RSS NE RESPECTE PAS LE NOUVEAU RUM DE 192",
                                PlusInfos = $"structure sur {anohospVal.Length} positions"
                                }
                            },
                            Data = new List<string> { anohospVal }
                        }).ConfigureAwait(false);
                    }
                    else
                    {
                        // An unknown or missing format is reported with code "Sans Format" and the
                        // format found, which may be empty.
                        await ProcessVerifStatusAsync(new VerifStatus
                        {
                            IsItOK = false,
                            Type = "SejoursLamdaMcoProcess",
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            Errors = new List<Error> { new Error {
                                Type = "SejoursLamdaMcoProcess",
                                Code = "Sans Format",
                                Message = "LE SEJOUR est sans format donc aucun traitement à faire",
                                PlusInfos = $"',format'='{format}'"
                                }

                                    },
                            Data = new List<string> { anohospVal }
                        }).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception er)
            {
                logger.LogError(er.Message + "\n" + er.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Verifies each IUM record on its own, sending records of RECORD_LENGTH with the fusion
        /// flag, then removes each rejected record from the caller's list, which is changed in
        /// place.
        /// </summary>
        public async Task ProcessIums(string traitementId, string id, string dossierId, string anneeTraitement, List<string> iums, string FinessEpmsi, bool fusion)
        {
            try
            {
                // A null list is skipped and nothing is reported.
                if (iums != null)
                {
                    var iumRemoves = new List<string>();

                    foreach (var ium in iums)
                    {
                        var uuid = Guid.NewGuid();
                        // UidRecord joins a new Guid and the record's first 16 characters, or the
                        // whole record if it is shorter; a 10-character record gives the Guid, "@"
                        // and all ten characters.
                        var uid = $"{uuid.ToString()}@{(ium.Length >= 16 ? ium.Substring(0, 16) : ium)}";
                        pendingUploads.AddOrUpdate(traitementId, 0, (x, y) => DateTime.Now.Ticks);

                        // Records of any other length are reported as failed but stay in the list.
                        if (ium.Length == SharedIumMcoDgf.Utils.Constants.RECORD_LENGTH)
                        {
                            var verifStatus = await supplementLookup.VerifyWithFusionAsync(new FicIumMcoDgfRaw
                            {
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = uid,
                                Annee = anneeTraitement,
                                FinessEpmsi = FinessEpmsi,
                                RawData = ium
                            }, fusion).ConfigureAwait(false);

                            // Rejected records are only collected here, because removing from iums
                            // while the foreach walks it would throw an InvalidOperationException.
                            if (!verifStatus.IsItOK)
                            {
                                iumRemoves.Add(ium);
                            }

                            await ProcessVerifStatusAsync(verifStatus).ConfigureAwait(false);
                        }
                        else
                        {
                            await ProcessVerifStatusAsync(new VerifStatus
                            {
                                IsItOK = false,
                                Type = "FicIumMcoDgfRaw",
                                Id = id,
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = uid,
                                Errors = new List<Error> { new Error {
                                    Type = "FicIumMcoDgfRaw",
                                    Code = "NE RESPECTE PAS LE FORMAT",
                                    Message = "LES PARAMS RSS NE RESPECTE PAS LE NOUVEAU RUM DE 192",
                                    PlusInfos = $"LA LENGTH DU IUM EST {ium.Length} ! ET DEVRAIT ETRE {28}. NE RESPECTE PAS LE FORMAT"
                                    }
                            },
                                Data = new List<string> { ium }
                            }).ConfigureAwait(false);
                        }
                    }

                    // List.Remove drops the first equal string; a duplicated record that fails
                    // twice is collected twice, so every copy is removed.
                    foreach (var iumRemove in iumRemoves)
                    {
                        iums.Remove(iumRemove);
                    }
                }
            }
            catch (Exception er)
            {
                // An exception thrown during the loop skips the removals, so iums stays unchanged.
                logger.LogError(er.Message + "\n" + er.StackTrace);
                throw;
            }
        }
    }
}

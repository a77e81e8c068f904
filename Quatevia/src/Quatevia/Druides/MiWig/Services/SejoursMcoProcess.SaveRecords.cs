/*
 * Takes the raw text lines of one stay in a processing run and sends each kind of record to its
 * checker. RSS and IUM lines go together to transmissionSession.VerifRss, a hospital anomaly line
 * goes to dipsCache.SubmitAnoHospAsync, IUM lines go one by one to transposedStayCache, and
 * transport lines go to procedureCache.VerifTrans. Every record path updates the shared
 * pendingFileKeys entry for the traitementId, then hands a VerifStatus to PublishVerifStatus. That
 * status is either the checker's result or an error built here when a length or type check fails
 * first. Exceptions are logged with the class name and stack trace, then rethrown.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Quatevia.Druides.MiWig.Services
{
    using Microsoft.Extensions.Logging;
    using Quatevia.Magiclib;
    using SharedAnoHosp.Messages;

    public partial class SejoursMcoProcess
    {
        /// <summary>
        /// Checks an RSS set and its IUM lines as one record under a single new uid. It publishes
        /// one status per call: the checker's answer, an ETEDET error when the last RSS line is too
        /// short, or a LINSER error when a list is empty.
        /// </summary>
        public async Task SaveRssMcoAsync(List<string> iums, List<string> rums, string traitementId, string anneeCampagne, string id, string dossierId, bool topmaisnais, bool toptransposesu = false)
        {
            try
            {
                // Null lists become empty so the Count tests and the Data payload below never meet
                // null; such a call ends in the LINSER branch.
                if (iums == null) iums = new List<string>();
                if (rums == null) rums = new List<string>();
                var uid = Guid.NewGuid().ToString();
                // Adds the traitementId key with 0 when it is missing, otherwise adds one, so
                // three calls for one run leave the value at 2.
                pendingFileKeys.AddOrUpdate(traitementId, 0, (_, i) => i + 1);

                // Both lists must hold at least one line; if either is empty nothing is sent to
                // the checker.
                if (iums.Count > 0 && rums.Count > 0)
                {
                    // Only the last RSS line's length is tested, so a set whose last line has 191
                    // characters is rejected even if earlier lines are longer.
                    if (rums[rums.Count - 1].Length >= 192)
                    {
                        // The whole set goes to the checker as arrays in a single message tagged
                        // Secteur 1, and its returned status is published unchanged.
                        var b = await transmissionSession.VerifRss(new SharedRss.Messages.RssRaw()
                        {
                            Secteur = 1,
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
                        await PublishVerifStatus(b).ConfigureAwait(false);
                    }
                    else
                    {
                        // PlusInfos reports the character length of the last line, so a
                        // 150-character line gives "Nombre de lignes : 150"; the full RSS list is
                        // attached as Data.
                        await PublishVerifStatus(new SharedCommon.VerifStatus
                        {
                            IsItOK = false,
                            Type = "FIC_RSS_MCO_EMPREINTE",
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            Errors = new List<SharedCommon.Error>()
                            {
                                new SharedCommon.Error {
                                    Type = "FIC_RSS_MCO_EMPREINTE",
                                    Code = "ETEDET",
                                    Message = "Erreur dans le nombre de ligne du RSS",
                                    PlusInfos = $"Nombre de lignes : {rums[rums.Count - 1].Length}"
                                }
                            },
                            Data = rums
                        }).ConfigureAwait(false);
                    }
                }
                else
                {
                    // Reached when either list is empty, so 3 IUM lines with no RSS lines give
                    // "IUM => 3 - RSS => 0".
                    await PublishVerifStatus(new SharedCommon.VerifStatus
                    {
                        IsItOK = false,
                        Type = "FIC_RSS_MCO_EMPREINTE",
                        Id = id,
                        UidTraitement = traitementId,
                        UidDossier = dossierId,
                        UidRecord = uid,
                        Errors = new List<SharedCommon.Error>()
                            {
                                new SharedCommon.Error {
                                    Type = "FIC_RSS_MCO_EMPREINTE",
                                    Code = "LINSER",
                                    Message = "Le nombre de ligne des fichiers IUM et RSS est égal à 0.",
                                    PlusInfos = $"Nombre de lignes : IUM => {iums.Count} - RSS => {rums.Count}"
                                }
                            },
                        Data = rums
                    }).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                logger.LogError($"{ex.Message}{GetType().Name}=>{ex.StackTrace}");
                // A bare throw keeps the original stack trace for the caller after the log entry
                // is written.
                throw;
            }
        }

        /// <summary>
        /// Checks one hospital anomaly line by its type code and exact length, then submits it with
        /// two fingerprints built from the admission number and from finess, discharge year and
        /// dossierId. A rejected line is published as an error status holding the raw line.
        /// </summary>
        public async Task SaveAnoHospAsync(string anohosp, string traitementId, string id, string dossierId, string finess, DateTime? datEnt, DateTime? datSor, DateTime? datNaiss, string Sexe, string noadmin)
        {
            try
            {
                // A null line becomes empty, which gives an empty type code and so the DLIGID
                // error.
                var rss = anohosp ?? string.Empty;
                var uid = Guid.NewGuid().ToString();

                pendingFileKeys.AddOrUpdate(traitementId, 0, (_, i) => i + 1);

                // The type code is the three characters at positions 16 to 18; lines shorter than
                // 19 characters get an empty code instead of an exception.
                var subString = rss.Length >= 19 ? rss.Substring(16, 3) : string.Empty;
                if (subString == "GHS" ||
                    subString == "GHD" ||
                    subString == "DGF" ||
                    subString == "SDM")
                {
                    // Only the two exact lengths 1802 and 1933 are accepted; any other length of a
                    // known type gives ETEDET.
                    if (rss.Length == 1802 ||
                        rss.Length == 1933)
                    {
                        // Null dates become 0001-01-01, so a missing discharge date puts the year
                        // "0001" into the second fingerprint (finess + padded year + dossierId). A
                        // null noadmin makes Trim throw, which the catch logs and rethrows.
                        var anoReg = await dipsCache.SubmitAnoHospAsync(new SharedAnoHosp.Messages.EnrAnoHospRaw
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
                            EmpreinteNumNoAdmin = MagicSign.MagicSign_32(noadmin.Trim()),
                            EmpreinteNumFinessAnneeSejNoRss = MagicSign.MagicSign_32(finess + (datSor.GetValueOrDefault().Year.ToString().PadLeft(4, '0')) + dossierId),
                            Format = subString,
                            RawData = rss
                        }).ConfigureAwait(false);

                        // The cache's status is published as returned, whether it reports success
                        // or failure.
                        await PublishVerifStatus(anoReg).ConfigureAwait(false);
                    }
                    else
                    {
                        await PublishVerifStatus(new SharedCommon.VerifStatus
                        {
                            IsItOK = false,
                            Type = "FIC_ANOMALIE_HOSPITALIERE_EMPREINTE",
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            Errors = new List<SharedCommon.Error>()
                            {
                                new SharedCommon.Error {
                                    Type = "FIC_ANOMALIE_HOSPITALIERE_EMPREINTE",
                                    Code = "ETEDET",
                                    Message = "Erreur dans le nombre de ligne du RSS",
                                    PlusInfos = $"Nombre de lignes : {rss.Length}"
                                }
                            },
                            Data = new List<string>() { rss }
                        }).ConfigureAwait(false);
                    }
                }
                else
                {
                    await PublishVerifStatus(new SharedCommon.VerifStatus
                    {
                        IsItOK = false,
                        Type = "FIC_ANOMALIE_HOSPITALIERE_EMPREINTE",
                        Id = id,
                        UidTraitement = traitementId,
                        UidDossier = dossierId,
                        UidRecord = uid,
                        Errors = new List<SharedCommon.Error>()
                            {
                                new SharedCommon.Error {
                                    // PlusInfos echoes the code that was read, which is empty for
                                    // lines shorter than 19 characters.
                                    Type = "FIC_ANOMALIE_HOSPITALIERE_EMPREINTE",
                                    Code = "DLIGID",
                                    Message = $"Type de RSS inconnu [GHS, GHD, DGF, SDM]",
                                    PlusInfos = $"Type de RSS : { subString }"
                                }
                            },
                        Data = new List<string>() { rss }
                    }).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                logger.LogError($"{ex.Message}{GetType().Name}=>{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Submits each IUM line as its own record and publishes one status per line. Afterwards it
        /// removes, from the caller's own list, the lines the cache rejected.
        /// </summary>
        public async Task SaveIumsAsync(List<string> iums, string traitementId, string id, string dossierId, string anneeTraitement, string FinessEpmsi)
        {
            try
            {
                var listIums = new List<string>();

                // A null list is treated as empty, so nothing is counted or published.
                foreach (var item in iums ?? new List<string>())
                {
                    var uid = Guid.NewGuid().ToString();
                    // Lines shorter than 16 characters use the whole line in the record id, so the
                    // length check below still reports them.
                    var rawId = uid + "   " + (item.Length >= 16 ? item.Substring(0, 16) : item);
                    // The counter moves once per line, so a run with five IUM lines adds five to
                    // pendingFileKeys.
                    pendingFileKeys.AddOrUpdate(traitementId, 0, (_, i) => i + 1);

                    // Only lines of exactly RECORD_LENGTH characters reach the cache; any other
                    // length is published as ETEDET without a submit.
                    if (item.Length == SharedIumMcoDgf.Utils.Constants.RECORD_LENGTH)
                    {
                        var ret = await transposedStayCache.SubmitIumMcoAsync(new SharedIumMcoDgf.Messages.FicIumMcoDgfRaw
                        {
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = rawId,
                            Annee = anneeTraitement,
                            FinessEpmsi = FinessEpmsi,
                            RawData = item
                        }).ConfigureAwait(false);

                        // Only lines that were submitted and refused are collected; lines rejected
                        // for their length are not.
                        if (ret.IsItOK == false)
                        {
                            listIums.Add(item);
                        }

                        await PublishVerifStatus(ret).ConfigureAwait(false);
                    }
                    else
                    {
                        await PublishVerifStatus(new SharedCommon.VerifStatus
                        {
                            IsItOK = false,
                            Type = "FIC_IUM_MEDIODGF_EMPREINTE",
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = rawId,
                            Errors = new List<SharedCommon.Error>()
                            {
                                new SharedCommon.Error {
                                    Type = "FIC_IUM_MEDIODGF_EMPREINTE",
                                    Code = "ETEDET",
                                    Message = "Erreur dans le nombre de ligne du RSS",
                                    PlusInfos = $"Nombre de lignes : { item.Length } != { 28 }"
                                }
                            },
                            Data = new List<string>() { item }
                        }).ConfigureAwait(false);
                    }
                }

                // Removal changes the list the caller passed in, so later steps see it without the
                // refused lines. List.Remove drops the first equal string, so a line refused twice
                // is removed twice.
                foreach (var failed in listIums)
                {
                    iums.Remove(failed);
                }
            }
            catch (Exception ex)
            {
                logger.LogError($"{ex.Message}{GetType().Name}=>{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Sends each transport line to procedureCache.VerifTrans with the stay's entry and
        /// discharge dates, and publishes the returned status for every line.
        /// </summary>
        public async Task SaveTransportsAsync(List<string> transps, string traitementId, string id, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                foreach (var item in transps ?? new List<string>())
                {
                    var uid = Guid.NewGuid().ToString();

                    // Adds the key with 0 when it is missing; an existing value is written back
                    // unchanged.
                    pendingFileKeys.AddOrUpdate(traitementId, 0, (_, i) => i);

                    // Lines of any length reach VerifTrans with the same fields, so the length
                    // test does not change what is sent.
                    if (item.Length >= 192)
                    {
                        // Null dates are sent as new DateTime(), that is 0001-01-01.
                        var b = await procedureCache.VerifTrans(new SharedTransMcoDgf.Messages.FichCompTransMcoDgfRaw
                        {
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            RawData = item,
                            DateSortie = datSor ?? new DateTime(),
                            DateEntree = datEnt ?? new DateTime()
                        }).ConfigureAwait(false);

                        await PublishVerifStatus(b).ConfigureAwait(false);
                    }
                    else
                    {
                        var b = await procedureCache.VerifTrans(new SharedTransMcoDgf.Messages.FichCompTransMcoDgfRaw
                        {
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uid,
                            RawData = item,
                            DateSortie = datSor ?? new DateTime(),
                            DateEntree = datEnt ?? new DateTime()
                        }).ConfigureAwait(false);

                        await PublishVerifStatus(b).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.LogError($"{ex.Message}{GetType().Name}=>{ex.StackTrace}");
                throw;
            }
        }
    }
}

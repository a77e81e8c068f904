/*
 * Checks an uploaded JSON file of fixed-width lines for one run uid and prepares its transmission.
 * Process streams the file's items, checks each line with the loader for its format, and buffers
 * one VerifStatus per line in a shared bag that spills into the temporary local database. Once
 * indexed, every status is written to a zipped JSON result log. If accepted lines exist, they are
 * exported to flat files, zipped and turned into an archive. Output zips go to the transmission
 * database under the uid plus an extension, where the Get*Bytes methods read them back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Quatevia.Druides.MiWig.API;
using Common.Domaine;
using CacheManager.Core;
using CreateArchive.Archiver;
using FinessCachePcr;
using FinessCachePpco;
using Microsoft.Extensions.Logging;
using MonkeyPoxFinessCache;
using MsFsMcoOqnDispatch.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Polly;
using QuickType.FichSupOqn;
using RihnFinessCache;
using SharedCommon;
using SharedCommon.Utils;
using SharedFsMonkeyPox.Messages;
using SharedFsPcr.Messages;
using SharedFsPpco.Messages;
using SharedFsRihnd.Messages;
using SharedFsRihnp.Messages;
using SharedFsVaccin.Messages;
using VaccinFinessCache;
using Constants = SharedCommon.Utils.Constants;

namespace Quatevia.Druides.MiWig
{
    /// <summary>
    /// Setup builds the loader fields and TearDown clears them. The status bag and the counter
    /// dictionary live as long as the instance, so every Process call on one instance feeds the
    /// same bag and dictionary, with entries tagged by the run uid.
    /// </summary>
    public class FichSupOqnMcoProcess
    {
        /// <summary>
        /// Per-item handler shape used by ImportAndCalibrateRecordsAsync. Process passes
        /// DruidesErrorAgregation, whose parameters match in the same order: item, run uid, format
        /// id, period.
        /// </summary>
        private delegate Task FichsupRecordCallback(QuickType.FichSupOqn.FichSup rec, string traitementId, string idfichsup, string idperiode);

        /// <summary>
        /// There is one verifier per supported format, each built on the shared cache. ppco, pcr,
        /// vaccin and fs_mo lines go to their own loader, and both the 61- and the 51-character
        /// fs_rihnp layouts go to the rihn loader. The fields are null between TearDown and the
        /// next Setup, so a run in that window fails at the first line that reaches a loader.
        /// </summary>
        private PpcoFinessCacheLoader _ppcoFsMcoProcess;
        private PcrFinessCacheLoader _pcrFsMcoProcessV74;
        private FinessVaccinCache _vaccinFsMcoProcessV74;
        private RihnCacheLoader _rihnFsMcoProcess;
        private MonkeyPoxCacheLoader _monkeyPoxFsMcoProcess;

        /// <summary>
        /// Temporary store for a run's verification statuses. It is filled from the bag and
        /// indexed, read back by ControlDatasetAsync, queried and exported by
        /// AggregatedControlsIfNecessaryAsync, then cleared with RemoveFromDb at the end of
        /// Process.
        /// </summary>
        private readonly Quatevia.Druides.MiWig.FichSupOqn.Utils.DruidesLocalDb _druidesTempDb;
        /// <summary>
        /// Store for run outputs, keyed by uid plus an extension constant. The result log zip, the
        /// payload zip and the built archive are written here and read back by the three Get*Bytes
        /// methods.
        /// </summary>
        private readonly Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb _druidesTransDb;
        private readonly ILogger<FichSupOqnMcoProcess> _log;
        private readonly ICacheManager<object> _cache;
        private readonly DruidesFichsupOqnHelpers _druidesFichsupOqnHelpers;


        /// <summary>
        /// Buffer for statuses produced by line checks. SaveVerifStatus adds to it and hands it to
        /// the temp database once it holds 10,000 items. Process hands over whatever remains before
        /// the controls begin.
        /// </summary>
        private readonly ConcurrentBag<VerifStatus> _verifStatusBag;
        /// <summary>
        /// Per-run counter keyed by uid. It is reset to 0 when import starts and raised by one for
        /// each line checked and for each item with no lines. SaveVerifStatus reads it, and Process
        /// removes it at the start and at the end of a run.
        /// </summary>
        private readonly ConcurrentDictionary<string, long> _idsToProcess;

        /// <summary>
        /// Both local databases are initialised under the system temp folder before anything else,
        /// then Setup creates the loaders, so an instance is ready for Process as soon as it is
        /// built.
        /// </summary>
        public FichSupOqnMcoProcess(ICacheManager<object> cache, 
            DruidesFichsupOqnHelpers druidesFichsupOqnHelpers, 
            ILogger<FichSupOqnMcoProcess> log, 
            Quatevia.Druides.MiWig.FichSupOqn.Utils.DruidesLocalDb druidesTempDb,
            Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb druidesTransDb)
        {

            _druidesTempDb = druidesTempDb;
            _druidesTransDb = druidesTransDb;
            // Blocking on InitDb keeps construction synchronous. An initialisation failure
            // surfaces here as an AggregateException, and the instance is never created.
            _druidesTempDb.InitDb(Path.GetTempPath()).Wait();
            _druidesTransDb.InitDb(Path.GetTempPath()).Wait();
            _log = log;
            _cache = cache;
            _druidesFichsupOqnHelpers = druidesFichsupOqnHelpers;


            // The concurrency level is twice the core count, for example 16 on an 8-core machine.
            // The initial capacity is 2 entries, and the dictionary grows if more runs are
            // tracked.
            var concurrencyLevel = Environment.ProcessorCount * 2;
            _verifStatusBag = new ConcurrentBag<VerifStatus>();
            _idsToProcess = new ConcurrentDictionary<string, long>(concurrencyLevel, 2);
            Setup();
        }

        /// <summary>
        /// Creates each loader only when its field is null, so a second call keeps the existing
        /// loaders and a call after TearDown rebuilds the ones TearDown dropped. All five loaders
        /// share the injected cache.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Setup()
        {
            if (_ppcoFsMcoProcess == null)
            {
                _ppcoFsMcoProcess = new PpcoFinessCacheLoader(_cache);
            }

            if (_pcrFsMcoProcessV74 == null)
            {
                _pcrFsMcoProcessV74 = new PcrFinessCacheLoader(_cache);
            }

            if (_vaccinFsMcoProcessV74 == null)
            {
                _vaccinFsMcoProcessV74 = new FinessVaccinCache(_cache);
            }

            if (_rihnFsMcoProcess == null)
            {
                _rihnFsMcoProcess = new RihnCacheLoader(_cache);
            }

            if (_monkeyPoxFsMcoProcess == null)
            {
                _monkeyPoxFsMcoProcess = new MonkeyPoxCacheLoader(_cache);
            }
        }

        /// <summary>
        /// Drops the references to all five loaders, then forces a full collection and waits for
        /// finalizers. The collection sits in finally, so it runs even if clearing a field throws.
        /// Setup must be called again before the next Process, because the loaders are otherwise
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TearDown()
        {
            try
            {
                if (_ppcoFsMcoProcess != null)
                {
                    _ppcoFsMcoProcess = null;
                }

                if (_pcrFsMcoProcessV74 != null)
                {
                    _pcrFsMcoProcessV74 = null;
                }

                if (_vaccinFsMcoProcessV74 != null)
                {
                    _vaccinFsMcoProcessV74 = null;
                }

                if (_rihnFsMcoProcess != null)
                {
                    _rihnFsMcoProcess = null;
                }

                if (_monkeyPoxFsMcoProcess != null)
                {
                    _monkeyPoxFsMcoProcess = null;
                }
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Fetches the zipped result log that ControlDatasetAsync stored under uid plus
        /// RESZIPFILEEXT and passes it, with the output path, to the transmission database. Returns
        /// that call's result, or false after logging if it throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetLogBytes(string uid, string outputflie)
        {
            try
            {
                return await _druidesTransDb.GetByteArrayFromDbLite($"{uid}{Common.Utils.Constants.RESZIPFILEEXT}", outputflie).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _log.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Reads back the archive built by CreationArchive, which
        /// AggregatedControlsIfNecessaryAsync stores under uid plus FILEARCHIVEEXTENSION. Any
        /// exception is logged and reported as false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchBytes(string uid, string outputfile)
        {
            try
            {
                return await _druidesTransDb.GetByteArrayFromDbLite($"{uid}{Common.Utils.Constants.FILEARCHIVEEXTENSION}", outputfile).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _log.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Reads back the plain zip of exported flat files. It is stored under uid plus
        /// ARCHIVEFILEPAYLOADEXTENSION before the archive is built, so it can exist even when
        /// archive construction later fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchInBytes(string uid, string outputfile)
        {
            try
            {
                return await _druidesTransDb.GetByteArrayFromDbLite($"{uid}{Common.Utils.Constants.ARCHIVEFILEPAYLOADEXTENSION}", outputfile).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _log.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Forgets the run's counter. A missing uid is ignored, so the method can be called on both
        /// the success path and the error path of Process.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveIdToProcess(string uid)
        {
            _idsToProcess.TryRemove(uid, out _);
        }

        /// <summary>
        /// Runs a full check and maps it to a step. CONTROLS_FAULTED means no item was read or
        /// something threw. UNDEFINED means the result log could not be written.
        /// TRANSMIT_IMPOSSIBLE means OkRecordsSetNotEmpty returned false or the export failed.
        /// Anything else ends as TRANSMIT_POSSIBLE. champs and processType choose the working
        /// folder, and resLogGZip and resFileCounter are output paths replaced on each run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> Process(
            string file, string uid,
            string idfichsup, string idperiode, string finess,
            string champs, string processType, string resLogGZip, string resFileCounter)
        {
            // UNDEFINED is only the starting value; every path through the try assigns a step
            // explicitly before returning.
            ApiTransmissions.Models.TransmitSteps.StepEnum result = ApiTransmissions.Models.TransmitSteps.StepEnum.UNDEFINED;
            try
            {
                _log.LogWarning(new string('*', 80));
                _log.LogWarning($"{uid} : retrieving and calibrating data, please wait");

                // Démarrer le chronomètre
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // Réinitialiser les ids et les stocker pour des traitements plus efficaces
                this.RemoveIdToProcess(uid);

                // This run's uid subfolder is removed because the later zip creation uses
                // ZipArchiveMode.Create and fails on an existing file.
                string workingofolder = Path.Combine(Path.GetTempPath(), Common.Utils.Constants.STATICWORKINGDIR, champs, processType, uid);
                if (Directory.Exists(workingofolder))
                {
                    Directory.Delete(workingofolder, true);
                }
                // The result log path is deleted because ControlDatasetAsync copies the zip there
                // with File.Copy without overwrite. That copy throws if the file already exists,
                // which would end the run as UNDEFINED.
                if (File.Exists(resLogGZip))
                {
                    File.Delete(resLogGZip);
                }

                // The counter file is written only on the TRANSMIT_POSSIBLE path. Deleting it here
                // means a run that stops earlier leaves no counter file from a previous run at
                // this path.
                if (File.Exists(resFileCounter))
                {
                    File.Delete(resFileCounter);
                }

                // Import et calibration (throw Exception)
                var nbTotalRecords = await ImportAndCalibrateRecordsAsync(@file, uid, idfichsup, idperiode, finess,
                    this.DruidesErrorAgregation).ConfigureAwait(false);
                _log.LogWarning($"{uid} : records retrieved and calibrated");

                // The count is of top-level items read from the file, not of the lines inside
                // them. A file with one item holding 500 lines gives 1, and an empty file gives 0,
                // which ends the run as CONTROLS_FAULTED.
                if (nbTotalRecords > 0)
                {
                    result = ApiTransmissions.Models.TransmitSteps.StepEnum.CONTROLS_STARTED;
                }
                else
                {
                    result = ApiTransmissions.Models.TransmitSteps.StepEnum.CONTROLS_FAULTED;
                }

                if (result == ApiTransmissions.Models.TransmitSteps.StepEnum.CONTROLS_STARTED)
                {
                    // This call, with a threshold of 0 and the last flag set, comes before
                    // indexing so that statuses still buffered below the 10,000 spill size are
                    // passed to the database ahead of the reads below.
                    await _druidesTempDb.SaveVerifStatusToDb(_verifStatusBag, 0, true).ConfigureAwait(false);

                    _log.LogWarning($"{uid} : create db indexes");
                    // Indexes are dropped and recreated only after all statuses are written, ahead
                    // of the queries made by the control and export steps.
                    await _druidesTempDb.RazIndexes().ConfigureAwait(false);
                    await _druidesTempDb.CreateIndexes().ConfigureAwait(false);
                    _log.LogWarning($"{uid} : db indexes created");

                    // Control
                    var controlResult = await ControlDatasetAsync(uid, champs, processType, idfichsup, finess, idperiode, resLogGZip).ConfigureAwait(false);
                    // A false result means the result log could not be written, zipped, stored or
                    // copied. The run is then reported as UNDEFINED rather than as a control
                    // failure.
                    if (controlResult)
                    {
                        _log.LogWarning($"{uid} : data controled !!!");
                        result = ApiTransmissions.Models.TransmitSteps.StepEnum.CONTROLS_ENDED;

                        // Si le jeux d'enregistrement n'est pas vide on procède au chargement
                        controlResult = await _druidesTempDb.OkRecordsSetNotEmpty(uid).ConfigureAwait(false);

                        // Export is attempted only when OkRecordsSetNotEmpty returns true for the
                        // run. Otherwise no flat file or archive is produced, and the step is
                        // TRANSMIT_IMPOSSIBLE.
                        if (controlResult)
                        {
                            controlResult = await this.AggregatedControlsIfNecessaryAsync(uid, champs, processType, idfichsup, finess, idperiode).ConfigureAwait(false);
                            if (controlResult)
                            {
                                _log.LogWarning($"{uid} : Transmission possible ?");
                                result = ApiTransmissions.Models.TransmitSteps.StepEnum.TRANSMIT_POSSIBLE;

                                // The counter file at resFileCounter is written only on this path,
                                // after the payload zip and the archive are stored.
                                await _druidesTempDb.CreateDataCounterFromVerifStatus(uid, champs, processType, idfichsup, finess, idperiode, resFileCounter);
                            }
                            else
                            {
                                result = ApiTransmissions.Models.TransmitSteps.StepEnum.TRANSMIT_IMPOSSIBLE;
                            }
                        }
                        else
                        {
                            result = ApiTransmissions.Models.TransmitSteps.StepEnum.TRANSMIT_IMPOSSIBLE;
                        }
                    }
                    else
                    {
                        result = ApiTransmissions.Models.TransmitSteps.StepEnum.UNDEFINED;
                    }
                }
                else
                {
                    result = ApiTransmissions.Models.TransmitSteps.StepEnum.CONTROLS_FAULTED;
                }
                // The counter entry is dropped before cleanup. If RemoveFromDb then throws, the
                // catch removes the uid again and repeats the cleanup.
                this.RemoveIdToProcess(uid);

                // Nettoyage (throw Exception)
                await _druidesTempDb.RemoveFromDb(uid).ConfigureAwait(false);
                var timeAfterCleanUp = stopwatch.Elapsed;
                // Only the Hours component is printed, so whole days are left out for runs over 24
                // hours. Milliseconds divided by 10 give hundredths, for example 437 ms prints as
                // .43.
                string elapsed = $"{timeAfterCleanUp.Hours:00}:{timeAfterCleanUp.Minutes:00}:{timeAfterCleanUp.Seconds:00}.{timeAfterCleanUp.Milliseconds / 10:00}";
                _log.LogWarning($"{uid} : Total execution time elapsed = {elapsed}");
                _log.LogWarning($"{uid} result is {result}");
                return result;
            }
            catch (Exception e)
            {
                this.RemoveIdToProcess(uid);

                // Nettoyage
                await _druidesTempDb.RemoveFromDb(uid).ConfigureAwait(false);
                // Any exception from import, controls or cleanup ends here as CONTROLS_FAULTED
                // after the run's rows are removed. An exception from this second RemoveFromDb is
                // not caught and leaves Process.
                _log.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                return ApiTransmissions.Models.TransmitSteps.StepEnum.CONTROLS_FAULTED;
            }
        }

        /// <summary>
        /// Streams items from the file, passes each one with the run ids to funcToRun, and returns
        /// how many items were read. Any exception is logged and rethrown so Process can fault the
        /// run. A full collection is forced on every exit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<long> ImportAndCalibrateRecordsAsync(string fic2process, string uid, string idfichsup, string idperiode,
            string finess, FichsupRecordCallback funcToRun)
        {
            try
            {
                // The run counter restarts at 0 whether or not the uid was already present, so
                // SaveVerifStatus reads counts for this run only.
                _idsToProcess.AddOrUpdate(uid, 0, (key, oldValue) => 0);
                long i = 0;

                // ==============================================================
                // Strategie #3 : Création de plusieurs tâches
                // par enregistrement puis en controle d'exécution dans le
                // pipeline grâce à un bulkhead
                // ==============================================================
                var processorCount = Environment.ProcessorCount;
                // One core is left free when there are several: 8 cores give a bulkhead of 7, and
                // a single core still gives 1.
                var actualNbCPUs = processorCount > 1 ? processorCount - 1 : 1;
                var bulkhead = Policy.Bulkhead(actualNbCPUs);

                await foreach (var line in _druidesFichsupOqnHelpers.GetDataFromJonFileAsync(fic2process).ConfigureAwait(false))
                {
                    var recordToProcess = line;
                    i++;
                    // Execute on this synchronous bulkhead returns the handler's task, and the
                    // await completes that task before the loop reads the next item. Items are
                    // therefore handled one after another, in file order.
                    await bulkhead.Execute(async () =>
                    {
                        await funcToRun(recordToProcess, uid, idfichsup, idperiode);
                    }).ConfigureAwait(false);
                    // A progress line is logged every 100 items, for example at 100, 200 and 300.
                    // Files with fewer items log none.
                    if ((i % 100) == 0)
                    {
                        _log.LogWarning($"processId:{uid} - aggregate #{i} has entered the pipeline");
                    }
                }
                // i counts every item read, even one whose lines all failed, so a positive count
                // does not mean any line passed.
                return i;
            }
            catch (Exception e)
            {
                _log.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                throw;
            }
            finally
            {
                // The forced collection runs after success and failure alike; on failure it runs
                // after the exception has been logged.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Checks one fixed-width line against the format named by idfichsup and saves exactly one
        /// status for it unless a call throws. When the length and the three-character dossier code
        /// match, the status is the loader's result; otherwise it is a failed status holding the
        /// raw line and a French error text. traitementId is the run uid, and dossierId is the
        /// per-line guid from DruidesErrorAgregation.
        /// </summary>
        private async Task RecordAndProcessCalibrateAsync(string record, string idfichsup, string traitementId, string dossierId, string idperiode)
        {
            try
            {
                // Each line gets its own guid, used as UidRecord in every status built below.
                var guid = Guid.NewGuid();
                var dossier = string.Empty;
                // The counter grows by one per line, before the check, so SaveVerifStatus sees a
                // count that includes this line. An absent uid starts at 0 rather than 1.
                this._idsToProcess.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
                // Matching ignores case, so FS_PCR is treated as fs_pcr. A null idfichsup throws
                // here, and the exception is logged and rethrown.
                switch (idfichsup.ToLower())
                {
                    case "fs_ppco":
                        {
                            if (record.Length == SharedFsPpco.Utils.Constants.RECORD_LENGTH)
                            {
                                // Zero-based positions 9 to 11 hold the dossier code. Only "001"
                                // goes to the loader; any other value produces a failed status
                                // that quotes the code found.
                                dossier = record.Substring(9, 3);
                                if (dossier == "001")
                                {
                                    // The loader builds the status itself from the raw line and
                                    // the run, dossier and record ids, and its result is saved
                                    // unchanged.
                                    var verif1 = await this._ppcoFsMcoProcess.VerifyAsync(new FichsupPpcoRaw
                                    {
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        IdPeriode = idperiode,
                                        RawData = record
                                    }).ConfigureAwait(false);
                                    await this.SaveVerifStatus(verif1).ConfigureAwait(false);
                                }
                                else
                                {
                                    // A failed status keeps the raw line in Data, so the line
                                    // appears in the result log; passing statuses have Data
                                    // removed there.
                                    var psctl = new VerifStatus
                                    {
                                        IsItOK = false,
                                        Type = "Fs_ppco",
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        Errors = new List<Error>
                                        {
                                            new Error
                                            {
                                                Type = "Fs_ppco",
                                                Code = "_flatfile",
                                                Message = $"Enregistrement #{idfichsup} - Code de dossier inconnu",
                                                PlusInfos = $"Enregistrement #{idfichsup} - Code de dossier inconnu d'identifiant '{dossier}'{Environment.NewLine}Il aurait du être :{Environment.NewLine}001",
                                            },
                                        },
                                        Data = new List<string> { record }
                                    };
                                    await this.SaveVerifStatus(psctl).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                // A length mismatch skips the dossier check entirely, and the
                                // message states the actual length of the line.
                                await this
                                    .SaveVerifStatus(new VerifStatus
                                    {
                                        IsItOK = false,
                                        Type = "Fs_ppco",
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        Errors = new List<Error>
                                        {
                                            new Error
                                            {
                                                Type = "Fs_ppco",
                                                Code = "_flatfile",
                                                Message = $"Enregistrement #{idfichsup} - Longueur invalide",
                                                PlusInfos = $"Enregistrement #{idfichsup} - L'enregistrement est de longueur '{record.Length}' alors qu'il devrait être de '238'{Environment.NewLine}",
                                            },
                                        },
                                        Data = new List<string> { record }
                                    }).ConfigureAwait(false);
                            }
                            break;
                        }
                    case "fs_rihnp":
                        {
                            // fs_rihnp accepts two layouts: 61-character lines are checked as
                            // FichsupRihnpRaw and 51-character lines as FichsupRihndRaw, both by
                            // the rihn loader. Both lengths exceed 12, so the dossier Substring
                            // stays inside the line.
                            if (record.Length == 61)
                            {
                                dossier = record.Substring(9, 3);
                                if (dossier == "001")
                                {
                                    var verif1 = await this._rihnFsMcoProcess.VerifyAsync(new FichsupRihnpRaw
                                    {
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        IdPeriode = idperiode,
                                        RawData = record
                                    }).ConfigureAwait(false);
                                    // The status Type is overwritten with Fs_rihnp.
                                    // AggregatedControlsIfNecessaryAsync later selects lines by
                                    // exactly this Type string and by the Fs_rihnd one below, so
                                    // the strings must stay in step.
                                    verif1.Type = "Fs_rihnp";
                                    await this.SaveVerifStatus(verif1).ConfigureAwait(false);
                                }
                                else
                                {
                                    var psctl = new VerifStatus
                                    {
                                        IsItOK = false,
                                        Type = "Fs_rihnp",
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        Errors = new List<Error>
                                        {
                                            new Error
                                            {
                                                Type = "Fs_rihnp",
                                                Code = "_flatfile",
                                                Message = $"Enregistrement #{idfichsup} - Code de dossier inconnu",
                                                PlusInfos = $"Enregistrement #{idfichsup} - Code de dossier inconnu d'identifiant '{dossier}'{Environment.NewLine}Il aurait du être :{Environment.NewLine}001",
                                            },
                                        },
                                        Data = new List<string> { record }
                                    };
                                    await this.SaveVerifStatus(psctl).ConfigureAwait(false);
                                }
                            }
                            else if (record.Length == 51)
                            {
                                dossier = record.Substring(9, 3);
                                if (dossier == "001")
                                {
                                    var verif1 = await this._rihnFsMcoProcess.VerifyAsync(new FichsupRihndRaw
                                    {
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        IdPeriode = idperiode,
                                        RawData = record
                                    }).ConfigureAwait(false);
                                    // Fs_rihnd tags the 51-character layout so the export can
                                    // write it to its own file, separate from the Fs_rihnp lines.
                                    verif1.Type = "Fs_rihnd";
                                    await this.SaveVerifStatus(verif1).ConfigureAwait(false);
                                }
                                else
                                {
                                    var psctl = new VerifStatus
                                    {
                                        IsItOK = false,
                                        Type = "Fs_rihnd",
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        Errors = new List<Error>
                                        {
                                            new Error
                                            {
                                                Type = "Fs_rihnd",
                                                Code = "_flatfile",
                                                Message = $"Enregistrement #{idfichsup} - Code de dossier inconnu",
                                                PlusInfos = $"Enregistrement #{idfichsup} - Code de dossier inconnu d'identifiant '{dossier}'{Environment.NewLine}Il aurait du être :{Environment.NewLine}001",
                                            },
                                        },
                                        Data = new List<string> { record }
                                    };
                                    await this.SaveVerifStatus(psctl).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                // Any other length is rejected without a loader call, and the
                                // message names both accepted lengths.
                                var psctl = new VerifStatus
                                {
                                    IsItOK = false,
                                    Type = "fs_vaccin",
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = guid.ToString(),
                                    Errors = new List<Error>
                                    {
                                        new Error
                                        {
                                            Type = "fs_vaccin",
                                            Code = "_flatfile",
                                            Message = $"Enregistrement #{idfichsup} - Longueur invalide",
                                            PlusInfos = $"Enregistrement #{idfichsup} - L'enregistrement est de longueur '{record.Length}' alors qu'il devrait être de '61' ou de '51'{Environment.NewLine}",
                                        },
                                    },
                                    Data = new List<string> { record }
                                };
                                await this.SaveVerifStatus(psctl).ConfigureAwait(false);
                            }
                            break;
                        }
                    case "fs_pcr":
                        {
                            if (record.Length == 31)
                            {
                                dossier = record.Substring(9, 3);
                                if (dossier == "001")
                                {
                                    // The pcr loader receives the period with hyphens removed, so
                                    // a year and a period joined by a hyphen become one run of
                                    // digits. It also receives a fixed FINESS status value
                                    // alongside the raw line.
                                    var verif1 = await this._pcrFsMcoProcessV74.VerifyAsync(new FichsupPcrRaw
                                    {
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        AnneePeriode = idperiode.Replace("-", ""),
                                        Statut = "FINESS",
                                        RawData = record
                                    }).ConfigureAwait(false);
                                    await this.SaveVerifStatus(verif1).ConfigureAwait(false);
                                }
                                else
                                {
                                    var psctl = new VerifStatus
                                    {
                                        IsItOK = false,
                                        Type = "fs_pcr",
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        Errors = new List<Error>
                                        {
                                            new Error
                                            {
                                                Type = "fs_pcr",
                                                Code = "_flatfile",
                                                Message = $"Enregistrement #{idfichsup} - Code de dossier inconnu",
                                                PlusInfos = $"Enregistrement #{idfichsup} - Code de dossier inconnu d'identifiant '{dossier}'{Environment.NewLine}Il aurait du être :{Environment.NewLine}001",
                                            },
                                        },
                                        Data = new List<string> { record }
                                    };
                                    await this.SaveVerifStatus(psctl).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                await this
                                    .SaveVerifStatus(new VerifStatus
                                    {
                                        IsItOK = false,
                                        Type = "fs_pcr",
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        Errors = new List<Error>
                                        {
                                            new Error
                                            {
                                                Type = "fs_pcr",
                                                Code = "_flatfile",
                                                Message = $"Enregistrement #{idfichsup} - Longueur invalide",
                                                PlusInfos = $"Enregistrement #{idfichsup} - L'enregistrement est de longueur '{record.Length}' alors qu'il devrait être de '31'{Environment.NewLine}",
                                            },
                                        },
                                        Data = new List<string> { record }
                                    }).ConfigureAwait(false);
                            }
                            break;
                        }
                    case "fs_vaccin":
                        {
                            // fs_vaccin and fs_mo both expect 26-character lines but go to
                            // different loaders, chosen only by idfichsup.
                            if (record.Length == 26)
                            {
                                dossier = record.Substring(9, 3);
                                if (dossier == "001")
                                {
                                    // As with pcr, the vaccin loader receives AnneePeriode with
                                    // hyphens removed; no Statut is passed here.
                                    var verif1 = await this._vaccinFsMcoProcessV74.VerifyAsync(new FichsupVaccinRaw
                                    {
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        AnneePeriode = idperiode.Replace("-", ""),
                                        RawData = record
                                    }).ConfigureAwait(false);
                                    await this.SaveVerifStatus(verif1).ConfigureAwait(false);
                                }
                                else
                                {
                                    var psctl = new VerifStatus
                                    {
                                        IsItOK = false,
                                        Type = "fs_vaccin",
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        Errors = new List<Error>
                                        {
                                            new Error
                                            {
                                                Type = "fs_vaccin",
                                                Code = "_flatfile",
                                                Message = $"Enregistrement #{idfichsup} - Code de dossier inconnu",
                                                PlusInfos = $"Enregistrement #{idfichsup} - Code de dossier inconnu d'identifiant '{dossier}'{Environment.NewLine}Il aurait du être :{Environment.NewLine}001",
                                            },
                                        },
                                        Data = new List<string> { record }
                                    };
                                    await this.SaveVerifStatus(psctl).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                await this
                                    .SaveVerifStatus(new VerifStatus
                                    {
                                        IsItOK = false,
                                        Type = "fs_vaccin",
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        Errors = new List<Error>
                                        {
                                            new Error
                                            {
                                                Type = "fs_vaccin",
                                                Code = "_flatfile",
                                                Message = $"Enregistrement #{idfichsup} - Longueur invalide",
                                                PlusInfos = $"Enregistrement #{idfichsup} - L'enregistrement est de longueur '{record.Length}' alors qu'il devrait être de '26'{Environment.NewLine}",
                                            },
                                        },
                                        Data = new List<string> { record }
                                    }).ConfigureAwait(false);
                            }
                            break;
                        }
                    case "fs_mo":
                        {
                            if (record.Length == 26)
                            {
                                dossier = record.Substring(9, 3);
                                if (dossier == "001")
                                {
                                    // The MonkeyPoxCacheLoader receives the same inputs as the
                                    // vaccin loader: run, dossier and record ids, the dash-free
                                    // period and the raw line.
                                    var verif1 = await this._monkeyPoxFsMcoProcess.VerifyAsync(new FichsupMonkeyPoxRaw
                                    {
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        AnneePeriode = idperiode.Replace("-", ""),
                                        RawData = record
                                    }).ConfigureAwait(false);
                                    await this.SaveVerifStatus(verif1).ConfigureAwait(false);
                                }
                                else
                                {
                                    var psctl = new VerifStatus
                                    {
                                        IsItOK = false,
                                        Type = "fs_mo",
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        Errors = new List<Error>
                                        {
                                            new Error
                                            {
                                                Type = "fs_mo",
                                                Code = "_flatfile",
                                                Message = $"Enregistrement #{idfichsup} - Code de dossier inconnu",
                                                PlusInfos = $"Enregistrement #{idfichsup} - Code de dossier inconnu d'identifiant '{dossier}'{Environment.NewLine}Il aurait du être :{Environment.NewLine}001",
                                            },
                                        },
                                        Data = new List<string> { record }
                                    };
                                    await this.SaveVerifStatus(psctl).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                await this
                                    .SaveVerifStatus(new VerifStatus
                                    {
                                        IsItOK = false,
                                        Type = "fs_mo",
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = guid.ToString(),
                                        Errors = new List<Error>
                                        {
                                            new Error
                                            {
                                                Type = "fs_mo",
                                                Code = "_flatfile",
                                                Message = $"Enregistrement #{idfichsup} - Longueur invalide",
                                                PlusInfos = $"Enregistrement #{idfichsup} - L'enregistrement est de longueur '{record.Length}' alors qu'il devrait être de '26'{Environment.NewLine}",
                                            },
                                        },
                                        Data = new List<string> { record }
                                    }).ConfigureAwait(false);
                            }
                            break;
                        }
                    // An idfichsup not matched above still produces one failed status per line, so
                    // the run continues and the result log lists every line.
                    default:
                        {
                            await this
                                .SaveVerifStatus(new VerifStatus
                                {
                                    IsItOK = false,
                                    Type = "fs_vaccin",
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = guid.ToString(),
                                    Errors = new List<Error>
                                    {
                                        new Error
                                        {
                                            Type = "fs_vaccin",
                                            Code = "_flatfile",
                                            Message = "Format de fichier de support inconnu",
                                            PlusInfos = $"\"{idfichsup}\" non pris en charge",
                                        },
                                    },
                                    Data = new List<string> { record }
                                }).ConfigureAwait(false);
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                // Rethrowing after logging means one failing line stops the whole import, and
                // Process turns that into CONTROLS_FAULTED.
                _log.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Runs once per item read from the file. Each string in Fichsups is checked as its own
        /// line with a fresh dossier guid, in list order. When Fichsups is null, the item is
        /// counted once and recorded as a single build failure. An empty list adds no status at
        /// all.
        /// </summary>
        private async Task DruidesErrorAgregation(QuickType.FichSupOqn.FichSup rec, string traitementId, string idfichsup, string idperiode)
        {
            try
            {
                // errorGuid serves only as the dossier id of the build failure status below; items
                // that have lines never use it.
                var errorGuid = Guid.NewGuid();
                if (rec.Fichsups != null)
                {
                    foreach (var druides in rec.Fichsups)
                    {
                        var guid = Guid.NewGuid();
                        await this.RecordAndProcessCalibrateAsync(druides, idfichsup, traitementId, guid.ToString(), idperiode).ConfigureAwait(false);
                    }
                }
                else
                {
                    // en l'absence de retours faire:
                    this._idsToProcess.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
                    // The build failure status sets no UidRecord and no Data, so its result log
                    // entry carries only the run, dossier id and error text.
                    await this.SaveVerifStatus(new VerifStatus
                    { 
                        IsItOK = false,
                        Type = "DruidesErrorAgregation",
                        UidTraitement = traitementId,
                        UidDossier = errorGuid.ToString(),
                        Errors = new List<Error>
                        {
                            new Error
                            {
                                Type = "druides_error",
                                Code = "_build",
                                Message = "Problème de construction de l'enregistrement",
                                PlusInfos = "Problème de construction de l'enregistrement"
                            }
                        }
                    }).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                _log.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Adds one status to the shared bag and hands the bag to the temp database once it holds
        /// at least the threshold. Below the threshold it returns at once, and the status stays
        /// buffered until a later call or the final handover in Process.
        /// </summary>
        private async Task SaveVerifStatus(VerifStatus m)
        {
            try
            {
                this._verifStatusBag.Add(m);

                // A missing uid leaves the count at 0, which still yields the same threshold
                // below.
                this._idsToProcess.TryGetValue(m.UidTraitement, out var nbTotalRecordsLeft);
                // The result is 10,000 for every count. With 2,500,000 lines the division gives
                // 25,000, which is capped to 10,000; with 50 lines it gives 0, which is raised to
                // 10,000.
                var treshold = Math.Max(Math.Min(nbTotalRecordsLeft / 100, 10_000), 10_000);
                if (this._verifStatusBag.Count < treshold)
                {
                    return;
                }

                // Because the bag is shared across the instance, a handover may include statuses
                // of other runs that happened to be buffered at the same time.
                await this._druidesTempDb.SaveVerifStatusToDb(this._verifStatusBag, treshold).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _log.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Writes every status of the run, read back from the temp database, as one JSON array into
        /// the working folder. It then zips the file, stores the zip in the transmission database
        /// and copies it to resLogGZip. Returns false after logging on any failure, and forces a
        /// full collection on every exit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> ControlDatasetAsync(string uid, string champs, string processType,
            string idfichsup, string finess, string idperiode, string resLogGZip)
        {
            _log.LogWarning($"{uid} : controling data");
            FileStream fs = null;
            StreamWriter sw = null;
            JsonTextWriter jw = null;
            try
            {
                // UTF-8 without a byte order mark makes the JSON output start directly with the
                // array bracket.
                var encodingWithoutBom = new UTF8Encoding(false);

                // This is the same working folder that Process clears and that the export uses. It
                // is created here when missing.
                var workingofolder = Path.Combine(Path.GetTempPath(), Common.Utils.Constants.STATICWORKINGDIR, champs, processType, uid);
                if (!Directory.Exists(workingofolder))
                {
                    Directory.CreateDirectory(workingofolder);
                }

                // Dates are written in the JavaScript constructor form, and null properties are
                // left out. That omission is how passing statuses lose their Data field.
                var serializer = new JsonSerializer();
                serializer.Converters.Add(new JavaScriptDateTimeConverter());
                serializer.NullValueHandling = NullValueHandling.Ignore;
                
                try
                {
                    // FileMode.Create truncates a leftover file of the same name. The name joins
                    // finess, the dash-free period, idfichsup and uid, and is reused below for the
                    // zip entry.
                    fs = new FileStream(Path.Combine(workingofolder, $"{finess}_{idperiode.Replace("-", "")}_{idfichsup}_{uid}.json"), FileMode.Create, FileAccess.Write, FileShare.Write, bufferSize: 12288, useAsync: true);
                    sw = new StreamWriter(fs, encodingWithoutBom);
                    jw = new JsonTextWriter(sw);
                    
                    // Items are written as they arrive from the asynchronous enumeration, each one
                    // serialized directly into the open array.
                    await jw.WriteStartArrayAsync().ConfigureAwait(false);

                    await foreach (var item in this._druidesTempDb.GetVerifStatusList(uid).ConfigureAwait(false))
                    {
                        // Passing statuses drop their raw line before writing, while failed ones
                        // keep it so the rejected text is visible in the log.
                        if (item.IsItOK)
                        {
                            item.Data = null;
                        }
                        serializer.Serialize(jw, item);
                    }

                    // WriteEndAsync closes the array opened above, and the flush pushes buffered
                    // text to the file before the writers are closed.
                    await jw.WriteEndAsync().ConfigureAwait(false);
                    await jw.FlushAsync().ConfigureAwait(false);
                }
                finally
                {
                    // The writers are closed in finally so the JSON file is released before
                    // ZipFile reads it, even when serialization stopped midway.
                    if (jw != null)
                    {
                        await jw.CloseAsync().ConfigureAwait(false);
                    }
                    if (sw != null)
                    {
                        sw.Close();
                        sw.Dispose();
                    }
                    if (fs != null)
                    {
                        fs.Close();
                        fs.Dispose();
                    }
                }
                
                // ZipArchiveMode.Create throws if this zip already exists, which is why Process
                // deletes the uid folder first. The JSON is stored under its own file name with
                // the fastest compression.
                var resLog = Path.Combine(workingofolder, $"{finess}_{idperiode.Replace("-", "")}_{idfichsup}_{uid}.zip");
                using (var archive = ZipFile.Open(resLog, ZipArchiveMode.Create))
                {
                    archive.CreateEntryFromFile(Path.Combine(workingofolder, $"{finess}_{idperiode.Replace("-", "")}_{idfichsup}_{uid}.json"), $"{finess}_{idperiode.Replace("-", "")}_{idfichsup}_{uid}.json", CompressionLevel.Fastest);
                }
                
                // The zip is stored under uid plus RESZIPFILEEXT, the key that GetLogBytes reads.
                await this._druidesTransDb.SaveToDbLite($"{uid}{Common.Utils.Constants.RESZIPFILEEXT}", resLog).ConfigureAwait(false);
                // File.Copy without overwrite throws if resLogGZip exists; Process deletes that
                // path beforehand.
                File.Copy(resLog, resLogGZip);
                workingofolder = null;
                serializer = null;
                resLog = null;
                return true;
            }
            catch (Exception e)
            {
                // Any failure, including a zip name clash or the copy, returns false, and Process
                // maps that to UNDEFINED.
                _log.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                return false;
            }
            finally
            {
                // Force les finalizers à libérer la mémoire
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Exports the run's lines to flat files, zips them as the payload, builds the transmission
        /// archive with CreationArchive and stores both results in the transmission database.
        /// fs_rihnp gets up to two files, one per Type tag. Every other format gets one file named
        /// by the extension from the helpers. Returns false after logging on any failure inside the
        /// try.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> AggregatedControlsIfNecessaryAsync(string uid, string champs,
            string processType, string idfichsup, string finess, string idperiode)
        {
            var encodingWithoutBom = new UTF8Encoding(false);

            // Splitting happens before the try. A period without a hyphen, or with a non-numeric
            // second part, throws here and escapes to the catch in Process, which ends the run as
            // CONTROLS_FAULTED rather than TRANSMIT_IMPOSSIBLE.
            var year = idperiode.Split('-');
            var annee = year[0];
            // Converting through int drops leading zeros, so a period part "03" becomes "3" in
            // every file name, zip name and ArchiveInfos field below.
            var periode = Convert.ToInt32(year[1]).ToString();

            var workingofolder = Path.Combine(Path.GetTempPath(), Common.Utils.Constants.STATICWORKINGDIR, champs, processType, uid);

            List<string> listeFichiers = new List<string>();
            List<string> filesToArchive = new List<string>();
            string archtype;
            try
            {
                if (!Directory.Exists(workingofolder))
                {
                    Directory.CreateDirectory(workingofolder);
                }

                // Only an exact lowercase fs_rihnp takes this branch, unlike the case-insensitive
                // switch used when checking lines. The archive type is fixed here instead of
                // looked up.
                if (idfichsup == "fs_rihnp")
                {
                    archtype = "fs_rihnp";
                    // Each file is written only when OkRecordsSetNotEmpty returns true for its
                    // Type. If neither does, the payload zip below is created with no entries.
                    if (await this._druidesTempDb.OkRecordsSetNotEmpty(uid, "Fs_rihnd").ConfigureAwait(false))
                    {
                        // The using declarations dispose the writer and the file at the end of
                        // this if block, so the file is complete and closed before the zip step
                        // reads it.
                        using var file = new FileStream(Path.Combine(workingofolder, $"{finess}_{annee}_{periode}_{Const_Mco.PPC1NAMEOK}"), FileMode.Create, FileAccess.Write, FileShare.Write, bufferSize: 12288, useAsync: true);
                        using var rihndStreamWriter = new StreamWriter(file, encodingWithoutBom);
                        await this._druidesTempDb.SaveToFile(rihndStreamWriter, uid, "Fs_rihnd").ConfigureAwait(false);
                        listeFichiers.Add(Path.Combine(workingofolder, $"{finess}_{annee}_{periode}_{Const_Mco.PPC1NAMEOK}"));
                        filesToArchive.Add(Path.Combine(workingofolder, $"{finess}_{annee}_{periode}_{Const_Mco.PPC1NAMEOK}"));
                    }

                    // Fs_rihnp lines go to the file named by PPC1NAMEKO, while Fs_rihnd lines went
                    // to the file named by PPC1NAMEOK above.
                    if (await this._druidesTempDb.OkRecordsSetNotEmpty(uid, "Fs_rihnp").ConfigureAwait(false))
                    {
                        using var file = new FileStream(Path.Combine(workingofolder, $"{finess}_{annee}_{periode}_{Const_Mco.PPC1NAMEKO}"), FileMode.Create, FileAccess.Write, FileShare.Write, bufferSize: 12288, useAsync: true);
                        using var rihnpStreamWriter = new StreamWriter(file, encodingWithoutBom);
                        await this._druidesTempDb.SaveToFile(rihnpStreamWriter, uid, "Fs_rihnp").ConfigureAwait(false);
                        listeFichiers.Add(Path.Combine(workingofolder, $"{finess}_{annee}_{periode}_{Const_Mco.PPC1NAMEKO}"));
                        filesToArchive.Add(Path.Combine(workingofolder, $"{finess}_{annee}_{periode}_{Const_Mco.PPC1NAMEKO}"));
                    }
                }
                else
                {
                    // For other formats, both the archive type and the file extension come from
                    // the helpers. An unknown idfichsup throws here, the method returns false, and
                    // the run becomes TRANSMIT_IMPOSSIBLE.
                    if (!this._druidesFichsupOqnHelpers.TryGetEpmsiArchType(idfichsup, out archtype))
                    {
                        throw new Exception("Le format d'archive pour l'id fichsup n'a pas pu être identifié");
                    }

                    if (this._druidesFichsupOqnHelpers.TryGetEpmsiFileExt(idfichsup, out var epmsiFileExt))
                    {
                        // Here SaveToFile gets no Type argument, unlike the fs_rihnp branch, and
                        // all of its output goes into this single file.
                        using var file = new FileStream(Path.Combine(workingofolder, $"{finess}_{annee}_{periode}_{epmsiFileExt}"), FileMode.Create, FileAccess.Write, FileShare.Write, bufferSize: 12288, useAsync: true);
                        using var aggregateStreamWriter = new StreamWriter(file, encodingWithoutBom);
                        await this._druidesTempDb.SaveToFile(aggregateStreamWriter, uid).ConfigureAwait(false);
                        listeFichiers.Add(Path.Combine(workingofolder, $"{finess}_{annee}_{periode}_{epmsiFileExt}"));
                        filesToArchive.Add(Path.Combine(workingofolder, $"{finess}_{annee}_{periode}_{epmsiFileExt}"));
                        epmsiFileExt = null;
                    }
                    else
                    {
                        throw new Exception($"L'épmsi n'est pas pris en compte");
                    }
                }
                // Entries take only the file name, not the folder path. Create mode throws if a
                // zip of this name is left in the same folder.
                using (var archive = ZipFile.Open(Path.Combine(workingofolder, $"{finess}_{annee}_{periode}.zip"), ZipArchiveMode.Create))
                {
                    foreach (var file in filesToArchive)
                    {
                        archive.CreateEntryFromFile(file, new FileInfo(file).Name, CompressionLevel.Fastest);
                    }
                }

                // The payload zip is stored under uid plus ARCHIVEFILEPAYLOADEXTENSION before the
                // archive is attempted, so GetArchInBytes can return it even when the next step
                // fails.
                await this._druidesTransDb.SaveToDbLite($"{uid}{Common.Utils.Constants.ARCHIVEFILEPAYLOADEXTENSION}", Path.Combine(workingofolder, $"{finess}_{annee}_{periode}.zip")).ConfigureAwait(false);

                // The fields combine the run values with fixed labels. ArchiveFileName names a
                // different zip from the payload above, with idfichsup added to the name, and
                // ListeFichiers carries the same paths as the payload entries.
                var archiveInfo = new ArchiveInfos
                {
                    Annee = annee,
                    Periode = periode,
                    ChampPMSI = "MCO",
                    Finess = finess,
                    ApplicationCible = "APPLI-FIRST",
                    Statut = "PROD",
                    TypeArchive = archtype,
                    ApplicationGeneratrice = "DRUIDESAPPS",
                    SignatureApplicationGeneratrice = DruidesApiGlobal.SignatureAppliGen,
                    NbPartiesArchive = "1",
                    NumeroArchive = "1",
                    DatafileName = "MCO",
                    ArchiveID = $"Druides - {uid}",
                    Iscrypted = false,
                    ArchiveFileName = Path.Combine(workingofolder, $"{finess}_{annee}_{periode}_{idfichsup}.zip"),
                    ListeFichiers = listeFichiers,
                    SignaturePOP = "Druides-" + Crypto.ComputeSha256Hash(Constants.SIGNATUREEPOP, "HASH_SALT_PLACEHOLDER"),
                    DruidesTransmissionId = uid,
                    OnlyHvi = 0,
                };

                // ConstruitArchive receives the whole description. A false return is logged and
                // ends the method without storing the archive, so only the payload zip remains
                // stored for this uid.
                var creationArchive = new CreationArchive(archiveInfo);
                if (!creationArchive.ConstruitArchive())
                {
                    _log.LogError("Problème dans la création de l'archive ....\r\n");
                    return false;
                }

                // The built archive is stored under uid plus FILEARCHIVEEXTENSION, the key that
                // GetArchBytes reads.
                await this._druidesTransDb.SaveToDbLite($"{uid}{Common.Utils.Constants.FILEARCHIVEEXTENSION}", archiveInfo.ArchiveFileName).ConfigureAwait(false);
                return true;
            }
            catch (Exception e)
            {
                // A failure after the payload zip was stored leaves that entry in the transmission
                // database; Process later removes only the temp database rows.
                _log.LogError($"{e.Message}{Environment.NewLine}{e.StackTrace}");
                return false;
            }
            finally
            {
                // Force les finalizers à libérer la mémoire
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
    }
}

/*
 * Runs the controls on one JSON job file for a transmission uid and turns the results into a log,
 * archives and a counter file. Process drives the run: it clears leftovers, then streams the
 * file's records through RunWithBulkhead into ProcessFichsupRecords and DispatchFichsup.
 * DispatchFichsup checks each raw line against the layout expected for idfichsup and passes it to
 * one of eight cache loaders. Every resulting VerifStatus goes into the shared allVerifStatus bag,
 * which AddVerifStatus flushes to the local database in batches. WriteJsonLog and BuildArchives
 * then read those rows back and store zipped outputs in the transmit database under uid-suffixed
 * keys, which GetLogBytes, GetArchBytes and GetArchInBytes copy out to files.
 */
using ApiTransmissions.Models;
using ApiTransmissions.Models.TransmitSteps;
using Quatevia.Druides.MiWig.API;
using Quatevia.Druides.MiWig.FichSup.Utils;
using Quatevia.Druides.MiWig.Transmit.Utils;
using CacheManager.Core;
using CreateArchive.Archiver;
using Microsoft.Extensions.Logging;
using MsFsMcoDgfDispatch.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Polly;
using QuickType.FichSup;
using SharedCommon;
using SharedCommon.Utils;
using SharedFsLac.Messages;
using SharedFsPcr.Messages;
using SharedFsPpco.Messages;
using SharedFsRihnd.Messages;
using SharedFsRihnp.Messages;
using SharedFsSmur.Messages;
using SharedFsUsmp.Messages;
using SharedFsVaccin.Messages;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common.Domaine;
using SharedFsMonkeyPox.Messages;
using RihnFinessCache;
using LacFinessCache;
using FinessCachePcr;
using FinessCachePpco;
using FinessCacheSmur;
using FinessCacheUsmp;
using VaccinFinessCache;
using MonkeyPoxFinessCache;

namespace Quatevia.Druides.MiWig
{
    /// <summary>
    /// The instance carries the state of a run: the status bag and the per-uid counters.
    /// allVerifStatus is not keyed by uid, so every Process call handled by the same instance adds
    /// to the same bag.
    /// </summary>
    public class FichSupMcoProcess
    {
        #region Fields

        /// <summary>
        /// Multi-Thred write to DB
        /// </summary>
        const int bulkWriteCountVerifStatus = 10000;

        /// <summary>
        /// Handler de Fichsup
        /// </summary>
        LacCacheLoader? m_fichsupLacHandler;
        /// <summary>
        /// Per-type loaders. Setup builds them all on the shared cache and TearDown sets them all
        /// back to null. DispatchFichsup calls VerifyAsync on them without checking for null, so a
        /// run after TearDown needs Setup to be called first.
        /// </summary>
        PpcoFinessCacheLoader? m_fichsupPpcoHandler;
        RihnCacheLoader? m_fichsupRihnHandler;
        SmurFinessCacheLoader? m_fichsupSmurHandler;
        UsmpFinessCacheLoader? m_fichsupUsmpHandler;
        PcrFinessCacheLoader? m_fichsupPcrHandler;
        FinessVaccinCache? m_fichsupVaccinHandler;
        MonkeyPoxCacheLoader? m_fichsupMonkeyPoxHandler;
        /// <summary>
        /// Local DB
        /// </summary>
        private readonly Quatevia.Druides.MiWig.FichSup.Utils.DruidesLocalDb m_DruidesLocalDb;

        /// <summary>
        /// Shared DB
        /// </summary>
        private readonly Transmit.Utils.DruidesLocalDb m_DruidesTransmitDb;

        /// <summary>
        /// Logger
        /// </summary>
        private readonly ILogger m_Logger;
        /// <summary>
        /// Cache passed to every loader in Setup. This class never reads or writes it directly.
        /// </summary>
        private readonly ICacheManager<object> cache;

        /// <summary>
        /// Druides Helpers
        /// </summary>
        private readonly DruidesFichsupHelpers m_DruidesFichsupHelpers;

        /// <summary>
        /// Thread Bag for All Validation Status
        /// </summary>
        private readonly ConcurrentBag<VerifStatus> allVerifStatus;


        /// <summary>
        /// Per-uid count of dispatched lines. RunWithBulkhead resets it to 0, and
        /// ProcessFichsupRecords and DispatchFichsup add one per call. AddVerifStatus reads it, and
        /// RemoveCounter drops it at the start and end of Process and in its catch.
        /// </summary>
        private readonly ConcurrentDictionary<string, long> _tmpCounterDictionary;

        #endregion


        #region Constructor

        /// <summary>
        /// Both databases are initialised in the system temp folder, and construction blocks on
        /// each InitDb in turn. A failing init therefore surfaces from the constructor as the
        /// AggregateException thrown by Wait. Setup runs last, so all eight loaders exist before
        /// the first Process call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FichSupMcoProcess(
            ICacheManager<object> cache,
            DruidesFichsupHelpers druidesFichsupHelpers,
            ILogger<FichSupMcoProcess> log,
            Quatevia.Druides.MiWig.FichSup.Utils.DruidesLocalDb druidesTempDb,
            Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb druidesTransDb
            )
        {
            m_DruidesLocalDb = druidesTempDb;
            m_DruidesTransmitDb = druidesTransDb;
            m_DruidesLocalDb.InitDb(Path.GetTempPath()).Wait();
            m_DruidesTransmitDb.InitDb(Path.GetTempPath()).Wait();
            #region Logger
            m_Logger = log;
            #endregion
            #region Cache
            this.cache = cache;
            #endregion
            #region DruidesHelpers
            m_DruidesFichsupHelpers = druidesFichsupHelpers;
            #endregion
            // The counter dictionary's concurrency level is twice the processor count, so 16 on an
            // eight-core machine. Its initial capacity is 2 entries.
            var processorCount = Environment.ProcessorCount * 2;
            allVerifStatus = new ConcurrentBag<VerifStatus>();
            _tmpCounterDictionary = new ConcurrentDictionary<string, long>(processorCount, 2);
            Setup();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Setup
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Setup()
        {
            // A loader is created only when its field is null. Repeated Setup calls therefore keep
            // the existing loaders, and a call after TearDown rebuilds all of them.
            if (m_fichsupRihnHandler==null)
            {
                m_fichsupRihnHandler = new RihnCacheLoader(cache);
            }
            if (m_fichsupLacHandler==null)
            {
                m_fichsupLacHandler = new LacCacheLoader(cache);
            }
            if (m_fichsupPcrHandler==null)
            {
                m_fichsupPcrHandler = new PcrFinessCacheLoader(cache);
            }
            if (m_fichsupPpcoHandler==null)
            {
                m_fichsupPpcoHandler = new PpcoFinessCacheLoader(cache);
            }
            if (m_fichsupSmurHandler==null)
            {
                m_fichsupSmurHandler = new SmurFinessCacheLoader(cache);
            }
            if (m_fichsupUsmpHandler==null)
            {
                m_fichsupUsmpHandler = new UsmpFinessCacheLoader(cache);
            }
            if (m_fichsupVaccinHandler==null)
            {
                m_fichsupVaccinHandler= new FinessVaccinCache(cache);
            }
            if (m_fichsupMonkeyPoxHandler == null)
            {
                m_fichsupMonkeyPoxHandler = new MonkeyPoxCacheLoader(cache);
            }
        }

        /// <summary>
        /// TearDown
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TearDown()
        {
            // Dropping the references lets the loaders become collectable. The finally forces a
            // full collection and waits for pending finalizers, even if one of the assignments
            // threw.
            try
            {
                if (m_fichsupRihnHandler!=null)
                {
                    m_fichsupRihnHandler = null;
                }

                if (m_fichsupPcrHandler!=null)
                {
                    m_fichsupPcrHandler = null;
                }

                if (m_fichsupPpcoHandler!=null)
                {
                    m_fichsupPpcoHandler = null;
                }

                if (m_fichsupSmurHandler!=null)
                {
                    m_fichsupSmurHandler = null;
                }

                if (m_fichsupVaccinHandler!=null)
                {
                    m_fichsupVaccinHandler= null;
                }

                if (m_fichsupUsmpHandler!=null)
                {
                    m_fichsupUsmpHandler = null;
                }

                if (m_fichsupLacHandler!=null)
                {
                    m_fichsupLacHandler = null;
                }
                
                if (m_fichsupMonkeyPoxHandler != null)
                {
                    m_fichsupMonkeyPoxHandler = null;
                }
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
        /// <summary>
        /// Copies the blob that WriteJsonLog stored under uid + "_verif.gz" into outputflie and
        /// returns the helper's own result. Any exception is logged and returned as false, so a
        /// caller cannot tell a missing blob from a failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetLogBytes(string uid, string outputflie)
        {
            try
            {
                return await m_DruidesTransmitDb.GetByteArrayFromDbLite(uid + "_verif.gz", outputflie).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                m_Logger.LogError(e.Message + "-" + e.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Reads the final archive that BuildArchives saved under uid + "_arch.zip". That blob
        /// exists only when CreationArchive reported success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchBytes(string uid, string outputfile)
        {
            try
            {
                return await m_DruidesTransmitDb.GetByteArrayFromDbLite(uid + "_arch.zip", outputfile).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                m_Logger.LogError(e.Message + "-" + e.StackTrace);
                return false;
            }
        }
        /// <summary>
        /// Reads the temporary zip of CSV fragments saved under uid + "_arch_tmp.zip".
        /// BuildArchives stores it before it attempts the final archive, so this blob can exist
        /// even when GetArchBytes finds nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchInBytes(string uid, string outputfile)
        {
            try
            {
                return await m_DruidesTransmitDb.GetByteArrayFromDbLite(uid + "_arch_tmp.zip", outputfile).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                m_Logger.LogError(e.Message + "-" + e.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// All the Controls Process
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<ApiTransmissions.Models.TransmitSteps.StepEnum> Process(string file, string uid, string idfichsup, string idperiode, string finess, string champs, string processType, string resLogGZip, string resFileCounter)
        {
            // The returned step depends on where the run stops. Zero records read or any exception
            // gives CONTROLS_FAULTED, and a failed log write gives UNDEFINED. No OK records, or a
            // failed archive, gives TRANSMIT_IMPOSSIBLE; built archives give TRANSMIT_POSSIBLE.
            // CONTROLS_STARTED and CONTROLS_ENDED are only intermediate values and are always
            // replaced before the return.
            var m_step = ApiTransmissions.Models.TransmitSteps.StepEnum.UNDEFINED;
            try
            {

                m_Logger.LogWarning(new string('*', 80));

                m_Logger.LogWarning($"UID : {uid} - Début des traitements.");


                // Measures the whole run, from cleanup through archive building and removal of the
                // local rows.
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                // Clears any counter an earlier run left under the same uid before RunWithBulkhead
                // sets it again.
                RemoveCounter(uid);

                // The whole champs/processType work folder is deleted, including every uid
                // subfolder under it, because WriteJsonLog and BuildArchives open their zips with
                // ZipArchiveMode.Create, which fails on an existing file. The portal log is
                // deleted because WriteJsonLog's File.Copy does not overwrite. The counter file is
                // deleted so a failed run leaves none behind.
                var pathToCheckForRemove = Path.Combine(Path.GetTempPath(), "FichsupTemp", champs, processType);
                //Suppression du dossier
                if (Directory.Exists(pathToCheckForRemove)) { Directory.Delete(pathToCheckForRemove, true); }

                // Suppression du fichier Verif à destination du portail
                if (File.Exists(resLogGZip)) { File.Delete(resLogGZip); }

                // Suppression du fichier Count à destination du portail
                if (File.Exists(resFileCounter)) { File.Delete(resFileCounter); }

                // The count is of top-level records read from the file, not of inner lines. A file
                // with at least one record therefore goes on to the next steps even if every line
                // failed its control. Any exception rethrown from RunWithBulkhead jumps to the
                // catch.
                long lignesProcess = await RunWithBulkhead(file, uid, idfichsup, idperiode, finess, ProcessFichsupRecords).ConfigureAwait(false);
                m_Logger.LogWarning($"UID : {uid} - Fin des controles.");
                // Zero records, for example an empty file, means there is nothing to log or
                // archive, so the run ends as CONTROLS_FAULTED.
                if (lignesProcess > 0)
                {
                    m_step = ApiTransmissions.Models.TransmitSteps.StepEnum.CONTROLS_STARTED;
                }
                else
                {
                    m_step = ApiTransmissions.Models.TransmitSteps.StepEnum.CONTROLS_FAULTED;
                }

                if (m_step == ApiTransmissions.Models.TransmitSteps.StepEnum.CONTROLS_STARTED)
                {
                    // Final flush of the statuses still in the bag below the batch threshold. Only
                    // this call passes threshold 0 and true; the flushes during the run in
                    // AddVerifStatus pass the batch size and false.
                    await m_DruidesLocalDb.SaveVerifStatusToDb(allVerifStatus, 0, true).ConfigureAwait(false);
                    m_Logger.LogWarning($"UID : {uid} - Fin de la sauvegarde en base de donnée  statuts des controles.");

                    // Indexes are dropped and recreated only after every status row is saved,
                    // before the per-uid reads that follow.
                    await m_DruidesLocalDb.RazIndexes().ConfigureAwait(false);
                    await m_DruidesLocalDb.CreateIndexes().ConfigureAwait(false);
                    m_Logger.LogWarning($"UID : {uid} - Fin de la création des indexes pour la recherche rapide en base de donnée");

                    // The log must be written before any archive. If it fails, the step becomes
                    // UNDEFINED and no archive or counter file is produced.
                    if (await WriteJsonLog(uid, champs, processType, idfichsup, finess, idperiode, resLogGZip).ConfigureAwait(false))
                    {
                        m_Logger.LogWarning($"UID : {uid} - Fin de la création des archives.");
                        m_step = ApiTransmissions.Models.TransmitSteps.StepEnum.CONTROLS_ENDED;

                        // Archives are built only when the uid has at least one record that passed
                        // its controls; otherwise transmission is impossible.
                        if (await m_DruidesLocalDb.OkRecordsSetNotEmpty(uid).ConfigureAwait(false))
                        {
                            if (await BuildArchives(uid, champs, processType, idfichsup, finess, idperiode).ConfigureAwait(false))
                            {
                                m_Logger.LogWarning($"UID : {uid} - Fin de la création des champs à transmettre.");
                                m_step = ApiTransmissions.Models.TransmitSteps.StepEnum.TRANSMIT_POSSIBLE;
                                // The counter file is written only on the TRANSMIT_POSSIBLE path.
                                // If this call throws, the catch returns CONTROLS_FAULTED even
                                // though the archives are already stored.
                                await m_DruidesLocalDb.CreateDataCounterFromVerifStatus(uid, champs, processType, idfichsup, finess, idperiode, resFileCounter);
                            }
                            else
                            {
                                m_step = ApiTransmissions.Models.TransmitSteps.StepEnum.TRANSMIT_IMPOSSIBLE;
                            }
                        }
                        else
                        {
                            m_step = ApiTransmissions.Models.TransmitSteps.StepEnum.TRANSMIT_IMPOSSIBLE;
                        }
                    }
                    else
                    {
                        m_step = ApiTransmissions.Models.TransmitSteps.StepEnum.UNDEFINED;
                    }

                }
                else
                {
                    m_step = ApiTransmissions.Models.TransmitSteps.StepEnum.CONTROLS_FAULTED;
                }
                // On both the success path and the catch, the counter and the local rows for uid
                // are removed. The local database keeps nothing of a finished run, while the blobs
                // in the transmit database remain for the Get methods.
                RemoveCounter(uid);
                await m_DruidesLocalDb.RemoveFromDb(uid).ConfigureAwait(false);
                var elapsed = stopwatch.Elapsed;
                // Hundredths of a second come from the milliseconds divided by 10. For example, 1
                // h 2 min 3 s 456 ms prints as "01:02:03:45".
                string elapsedTime = $"{elapsed.Hours:00}:{elapsed.Minutes:00}:{elapsed.Seconds:00}:{elapsed.Milliseconds / 10:00}";
                m_Logger.LogWarning($"UID : {uid} - Traitement controles temps total : {elapsedTime}");
                m_Logger.LogWarning($"UID : {uid} - Traitement controles résultat : {m_step}");
            }
            catch (Exception e)
            {
                // If RemoveFromDb throws here, the exception leaves Process instead of a step
                // being returned.
                RemoveCounter(uid);
                // Suppression de la ligne
                await m_DruidesLocalDb.RemoveFromDb(uid).ConfigureAwait(false);
                m_Logger.LogError(e.Message + "-" + e.StackTrace);
                m_step = ApiTransmissions.Models.TransmitSteps.StepEnum.CONTROLS_FAULTED;
            }
            return m_step;
        }
        #endregion

        #region ChampsTranslation

        /// <summary>
        /// TryRemove does nothing when uid has no entry, so calling this at both the start and the
        /// end of Process is harmless.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveCounter(string uid)
        {
            _tmpCounterDictionary.TryRemove(uid, out _);
        }

        /// <summary>
        /// Exports this uid's data from the local database to CSV fragments and zips them into a
        /// temporary archive for the transmit database. CreationArchive then builds the final
        /// archive from the same fragments. Returns true only when every step succeeds. Any
        /// exception, including a malformed idperiode or an unknown idfichsup, is logged and turned
        /// into false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> BuildArchives(string uid, string champs, string processType, string idfichsup, string finess, string idperiode)
        {
            List<FileStream> fileStreamsVerif = new();
            List<StreamWriter> streamWritersVerif = new();
            // UTF-8 without a byte-order mark, so each CSV fragment starts directly with data.
            Encoding utf8EncodingVerif = new UTF8Encoding(false);
            // idperiode needs at least two dash-separated parts, the second numeric. "2024-03"
            // gives anneePeriode "2024" and periode "3", because the int round trip drops the
            // leading zero. "2024" alone throws IndexOutOfRangeException, and "2024-xx" throws
            // FormatException; both end in false.
            var periodeSplit = idperiode.Split('-');
            var anneePeriode = periodeSplit[0];
            var anneePeriodeInt = Convert.ToInt32(periodeSplit[1]);
            var periode = anneePeriodeInt.ToString();

            // Despite its name, this is the per-uid folder under the champs/processType root that
            // Process deletes at its start. All fragments and both zips are written here.
            string tmpVerifFilename = Path.Combine(Path.GetTempPath(), "FichsupTemp", champs, processType, uid);
            List<string> archFragFiles = new();
            List<string> filesToZipFrags = new();
            try
            {
                if (!Directory.Exists(tmpVerifFilename))
                {
                    Directory.CreateDirectory(tmpVerifFilename);
                }
                string typeArch;

                // The comparison is exact and case-sensitive. For "rihn", the two subsets are
                // exported separately, each only when it has OK rows, to files ending
                // _ARCC_RIHNP.csv and _ARCC_RIHND.csv. If both subsets are empty, no fragment is
                // written and the zip below gets no entries.
                if (idfichsup == "rihn")
                {
                    typeArch = "rihn";
                    if (await this.m_DruidesLocalDb.OkRecordsSetNotEmpty(uid, "fichsuprihnp").ConfigureAwait(
                            false))
                    {
                        // Asynchronous FileStream with a 12288-byte buffer. The stream and its
                        // writer are kept in lists and are closed only after every export, just
                        // before zipping.
                        FileStream fsVerifRihnp = new(Path.Combine(tmpVerifFilename,
                                             $"{finess}_{anneePeriode}_{periode}_ARCC_RIHNP.csv"),
                                         FileMode.Create, FileAccess.Write, FileShare.Write, 12288, true);
                        fileStreamsVerif.Add(fsVerifRihnp);
                        StreamWriter sfVerifRihnp = new(fsVerifRihnp, utf8EncodingVerif);
                        streamWritersVerif.Add(sfVerifRihnp);

                        // Writes this uid's data for the fichsuprihnp subset. The path is recorded
                        // twice: once for the temporary zip, and once as the file list given to
                        // CreationArchive.
                        await m_DruidesLocalDb.SaveToFile(sfVerifRihnp, uid, "fichsuprihnp").ConfigureAwait(false);
                        archFragFiles.Add(Path.Combine(tmpVerifFilename, $"{finess}_{anneePeriode}_{periode}_ARCC_RIHNP.csv"));
                        filesToZipFrags.Add(Path.Combine(tmpVerifFilename, $"{finess}_{anneePeriode}_{periode}_ARCC_RIHNP.csv"));
                    }

                    if (await this.m_DruidesLocalDb.OkRecordsSetNotEmpty(uid, "fichsuprihnd").ConfigureAwait(
                            false))
                    {

                        FileStream fsVerifRihnd = new(Path.Combine(tmpVerifFilename,
                                    $"{finess}_{anneePeriode}_{periode}_ARCC_RIHND.csv"),
                                FileMode.Create, FileAccess.Write, FileShare.Write, 12288, true);
                        fileStreamsVerif.Add(fsVerifRihnd);
                        StreamWriter sfVerifRihnd = new(fsVerifRihnd, utf8EncodingVerif);
                        streamWritersVerif.Add(sfVerifRihnd);

                        await m_DruidesLocalDb.SaveToFile(sfVerifRihnd, uid, "fichsuprihnd").ConfigureAwait(false);
                        archFragFiles.Add(Path.Combine(tmpVerifFilename, $"{finess}_{anneePeriode}_{periode}_ARCC_RIHND.csv"));
                        filesToZipFrags.Add(Path.Combine(tmpVerifFilename, $"{finess}_{anneePeriode}_{periode}_ARCC_RIHND.csv"));
                    }

                }
                else
                {
                    // Every other type needs both an archive type and a file extension from the
                    // helpers. A missing archive type or extension throws, which the catch turns
                    // into false. The single fragment is named finess_year_period_extension; for
                    // "2024-03" the name starts with the FINESS followed by "_2024_3_".
                    if (!m_DruidesFichsupHelpers.TryGetEpmsiArchType(idfichsup, out typeArch))
                    {
                        throw new Exception("Erreur identification du champs EPMSI pour le nommage du fichier.");
                    }
                    if (m_DruidesFichsupHelpers.TryGetEpmsiFileExt(idfichsup, out string? typeFileExt))
                    {
                        FileStream fsVerifRec = new(Path.Combine(tmpVerifFilename,
                                $"{finess}_{anneePeriode}_{periode}_{typeFileExt}"),
                            FileMode.Create, FileAccess.Write, FileShare.Write, 12288, true);
                        fileStreamsVerif.Add(fsVerifRec);
                        StreamWriter sfVerifRec = new(fsVerifRec, utf8EncodingVerif);
                        streamWritersVerif.Add(sfVerifRec);

                        // Every type except "rihn" uses the overload without a subset name.
                        await m_DruidesLocalDb.SaveToFile(sfVerifRec, uid).ConfigureAwait(false);
                        archFragFiles.Add(Path.Combine(tmpVerifFilename,
                            $"{finess}_{anneePeriode}_{periode}_{typeFileExt}"));
                        filesToZipFrags.Add(Path.Combine(tmpVerifFilename,
                            $"{finess}_{anneePeriode}_{periode}_{typeFileExt}"));
                        typeFileExt = null;
                    }
                    else
                    {
                        throw new Exception("Erreur identification du type de fichier pour le nommage du fichier.");
                    }
                }

                // Writers are closed before their streams, and all of them before zipping.
                // Buffered text thus reaches disk, and the files are no longer open when
                // CreateEntryFromFile reads them.
                foreach (var sw in streamWritersVerif)
                {
                    sw.Close();
                    sw.Dispose();
                }

                foreach (var fs in fileStreamsVerif)
                {
                    fs.Close();
                    fs.Dispose();
                }
                // Écrire les enregistrements dans des fichiers distincts pour chaque tâche
                using (ZipArchive archive = ZipFile.Open(Path.Combine(tmpVerifFilename,
                        $"{finess}_{anneePeriode}_{periode}.gz"), ZipArchiveMode.Create))
                {
                    // Despite its .gz name, the temporary archive is a zip. Each fragment is
                    // stored under its bare file name with the fastest compression level.
                    foreach (var fileVerifFrag in filesToZipFrags)
                    {
                        archive.CreateEntryFromFile(fileVerifFrag, new FileInfo(fileVerifFrag).Name, CompressionLevel.Fastest);
                    }
                }

                // Saved under uid + "_arch_tmp.zip", which GetArchInBytes reads back. This happens
                // before the final archive is attempted, so the blob survives a later failure.
                await m_DruidesTransmitDb.SaveToDbLite(uid + "_arch_tmp.zip", Path.Combine(tmpVerifFilename,
                $"{finess}_{anneePeriode}_{periode}.gz")).ConfigureAwait(false);

                // Metadata for CreationArchive: archive 1 of 1, unencrypted, status "ARCC", with
                // the type resolved above. The target file is finess_year_period_idfichsup.zip in
                // the same folder, and archFragFiles gives the same fragments that went into the
                // temporary zip.
                ArchiveInfos infos = new()
                {
                    Annee = anneePeriode,
                    Periode = periode,
                    ChampPMSI = "MCO",
                    Finess = finess,
                    ApplicationCible = "DRUIDES",
                    Statut = "ARCC",
                    TypeArchive = typeArch,
                    ApplicationGeneratrice = "DRUIDES.EMSCOD.CLIENTCLASSICAL",
                    SignatureApplicationGeneratrice = API.DruidesApiGlobal.SignatureAppliGen,
                    NbPartiesArchive = "1",
                    NumeroArchive = "1",
                    DatafileName = "DATA.csv",
                    ArchiveID = "ID" + uid,
                    Iscrypted = false,
                    ArchiveFileName = Path.Combine(tmpVerifFilename, $"{finess}_{anneePeriode}_{periode}_{idfichsup}.zip"),
                    ListeFichiers = archFragFiles,
                    SignaturePOP = $"ID{Crypto.ComputeSha256Hash(Constants.SIGNATUREEPOP, "Fichsup Arch")}",
                    DruidesTransmissionId = uid,
                    OnlyHvi = 0,
                };
                // ConstruitArchive reports failure by returning false. That is logged and returned
                // without storing anything, so only a built archive is saved under uid +
                // "_arch.zip".
                var crea = new CreationArchive(infos);
                if (crea.ConstruitArchive())
                {
                    await m_DruidesTransmitDb.SaveToDbLite(uid + "_arch.zip", infos.ArchiveFileName).ConfigureAwait(false);

                }
                else
                {
                    m_Logger.LogError($"Controls process - Erreur création archive.");
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                m_Logger.LogError(e.Message + "-" + e.StackTrace);
                return false;
            }
            finally
            {
                // A full collection and a wait for finalizers run after every outcome, including
                // the early false returns.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }


        /// <summary>
        /// Exports every VerifStatus of uid from the local database as a single JSON array and zips
        /// it. The zip is stored in the transmit database under uid + "_verif.gz" and copied to
        /// resLogGZip. Any exception is logged and gives false, which makes Process return
        /// UNDEFINED.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> WriteJsonLog(string uid, string champs, string processType, string idfichsup, string finess, string idperiode, string resLogGZip)
        {
            m_Logger.LogWarning($"UID : {uid} - Début de l'écriture du fichier log de l'idFichsup.");
            // Declared outside the inner try so the inner finally can close whichever of the three
            // objects was actually created.
            FileStream? fs = null;
            StreamWriter? sfVerifLog = null;
            JsonTextWriter? jsonTextWriter = null;
            try
            {
                // UTF-8 without a byte-order mark, so the log starts directly with the opening
                // bracket.
                UTF8Encoding utf8Encoding = new(false);

                string tmpVerifLogFilename = Path.Combine(Path.GetTempPath(), "FichsupTemp", champs, processType, uid);
                if (!Directory.Exists(tmpVerifLogFilename))
                {
                    Directory.CreateDirectory(tmpVerifLogFilename);
                }

                // JavaScriptDateTimeConverter writes dates as new Date(...) constructor calls
                // rather than ISO strings. NullValueHandling.Ignore leaves out every null property
                // instead of writing null.
                var serialVerifLog = new JsonSerializer();
                serialVerifLog.Converters.Add(new JavaScriptDateTimeConverter());
                serialVerifLog.NullValueHandling = NullValueHandling.Ignore;
                try
                {
                    // The file has an .ndjson name but holds one JSON array, opened here and
                    // closed after the loop. The name joins finess, idperiode with its dashes
                    // turned into underscores ("2024-03" becomes "2024_03"), idfichsup, uid and a
                    // _TMP suffix.
                    fs = new FileStream(Path.Combine(tmpVerifLogFilename,
                        $"{finess}_{idperiode.Replace("-", "_")}_{idfichsup}_{uid}_TMP.ndjson"), FileMode.Create,
                        FileAccess.Write, FileShare.Write, 12288, true);
                    sfVerifLog = new StreamWriter(fs, utf8Encoding);
                    jsonTextWriter = new JsonTextWriter(sfVerifLog);

                    await jsonTextWriter.WriteStartArrayAsync().ConfigureAwait(false);
                    // Statuses are consumed from the database as an async stream and serialized
                    // one at a time into the open array.
                    await foreach (var verifStatus in m_DruidesLocalDb.GetVerifStatusList(uid).ConfigureAwait(false))
                    {
                        // Si le controle est bon, pas besoin des data
                        if (verifStatus.IsItOK)
                        {
                            verifStatus.Data = null;
                        }
                        serialVerifLog.Serialize(jsonTextWriter, verifStatus);
                    }
                    // WriteEnd closes the open array. Flush pushes the text through the
                    // StreamWriter buffer before the finally closes the chain.
                    await jsonTextWriter.WriteEndAsync().ConfigureAwait(false);
                    await jsonTextWriter.FlushAsync().ConfigureAwait(false);
                }
                finally
                {
                    // Closed in the reverse order of creation, the JSON writer first and then the
                    // StreamWriter and the FileStream.
                    if (jsonTextWriter != null)
                    {
                        await jsonTextWriter.CloseAsync().ConfigureAwait(false);
                    }
                    if (sfVerifLog != null)
                    {
                        sfVerifLog.Close();
                        sfVerifLog.Dispose();
                    }
                    if (fs != null)
                    {
                        fs.Close();
                        fs.Dispose();
                    }
                }
                // Also a zip despite its .gz name. ZipArchiveMode.Create fails if this file
                // already exists, which Process prevents by deleting the work folder at its start.
                string resDir = Path.Combine(tmpVerifLogFilename,
                    $"{finess}_{idperiode.Replace("-", "_")}_{idfichsup}_{uid}_TMP.gz");
                // The zip holds a single entry under the same name as the .ndjson file.
                using (var archive = ZipFile.Open(resDir, ZipArchiveMode.Create))
                {
                    archive.CreateEntryFromFile(
                        Path.Combine(tmpVerifLogFilename,
                            $"{finess}_{idperiode.Replace("-", "_")}_{idfichsup}_{uid}_TMP.ndjson"),
                        $"{finess}_{idperiode.Replace("-", "_")}_{idfichsup}_{uid}_TMP.ndjson", CompressionLevel.Fastest);
                }

                // Stored first in the transmit database, where GetLogBytes finds it. File.Copy
                // then throws if resLogGZip already exists, which is why Process deletes that file
                // before the controls run.
                await m_DruidesTransmitDb.SaveToDbLite(uid + "_verif.gz", resDir).ConfigureAwait(false);
                File.Copy(resDir, resLogGZip);

                return true;
            }
            catch (Exception e)
            {
                m_Logger.LogError(e.Message + "-" + e.StackTrace);
                return false;
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Execute Controls for Job File
        /// </summary>
        /// <param name="fic2process"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<long> RunWithBulkhead(string fic2process, string uid, string idfichsup, string idperiode, string finess, FichsupHandler funcToRun)
        {
            // Records are read from the JSON file as an async stream, and each is handed to
            // funcToRun through a Polly bulkhead. Its task is awaited before the next record is
            // read. The return value is the number of records read; any exception is logged and
            // rethrown to Process.
            try
            {
                // Sets the uid counter to 0 whether or not an entry already exists.
                _tmpCounterDictionary.AddOrUpdate(uid, 0, (key, oldValue) => 0);

                var maxConcLevel = Environment.ProcessorCount;

                // Bulkhead size is one less than the processor count but at least 1. Eight cores
                // give 7, and a single core gives 1.
                var demiMaxConcLevel = maxConcLevel > 1 ? maxConcLevel - 1 : 1;

                var resultPolicy = Policy.Bulkhead(demiMaxConcLevel);

                // Streamreader
                long counterTmp = 0;
                await foreach (var rec in m_DruidesFichsupHelpers.GetDataFromJonFileAsync(fic2process).ConfigureAwait(false))
                {
                    // Counted before the handler runs, so a record whose handler throws is
                    // included in the count logged with the error.
                    counterTmp++;
                    // The synchronous Execute only wraps the call that creates the task. The await
                    // then waits for the record's whole processing.
                    await resultPolicy.Execute(() => funcToRun(rec, uid, idfichsup, idperiode)).ConfigureAwait(false);


                    // Progress is logged after every 100th record, for example at 100 and 200, but
                    // not for the last partial hundred.
                    if (counterTmp % 100 == 0)
                    {
                        m_Logger.LogWarning($"UID : {uid} - Nombre d'enregistrements enregistrés : {counterTmp}");
                    }
                }
                return counterTmp;
            }
            catch (Exception e)
            {
                m_Logger.LogError($"{e.Message}-{e.StackTrace}");
                throw;
            }
            finally
            {
                // A full collection and a wait for finalizers run even when the exception is
                // rethrown.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Expands one record into its lines. Each line is dispatched in order with its own new
        /// dossier GUID, so no two lines share a UidDossier. An empty but non-null list dispatches
        /// nothing and adds no status.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessFichsupRecords(QuickType.FichSup.FichSup rec, string traitementId, string idfichsup, string idperiode)
        {
            try
            {
                // A null list produces one failed status with code 50 and a random UidDossier,
                // with no UidRecord and no Data.
                if (rec.Fichsups == null)
                {
                    var recordNameEmpty = Guid.NewGuid();
                    var recNameEmpty = recordNameEmpty.ToString();
                    // AddOrUpdate stores 0 when the uid has no entry and otherwise adds one.
                    // RunWithBulkhead has already created the entry, so each call here counts one.
                    _tmpCounterDictionary.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
                    await AddVerifStatus(new VerifStatus()
                    {
                        IsItOK = false,
                        UidTraitement = traitementId,
                        UidDossier = recNameEmpty,
                        Type = "Errors",
                        Errors = new List<Error>()
                {
                    new()
                    {
                        Type = "Errors",
                        Code = "50",
                        Message = $"Erreur conversion des fichiers N de chaque enregistrement Fichsup",
                        PlusInfos = $"Erreur conversion des fichiers N de chaque enregistrement Fichsup"
                    }
                }
                    }).ConfigureAwait(false);
                    return;

                }

                foreach (var m in rec.Fichsups)
                {
                    // Each dispatch is awaited before the next line starts, so the lines of a
                    // record are checked one at a time.
                    await DispatchFichsup(m, idfichsup, traitementId, Guid.NewGuid().ToString(), idperiode).ConfigureAwait(false);
                }


            }
            catch (Exception fsex)
            {
                // The rethrow goes through the bulkhead to RunWithBulkhead and Process, so one
                // failing line fails the whole run as CONTROLS_FAULTED.
                m_Logger.LogError($"{fsex.Message}-{fsex.StackTrace}");
                throw;
            }
        }


        /// <summary>
        /// Checks one raw fixed-width line against the layout for idfichsup, compared in lowercase:
        /// first an exact length, then a three-character tag at a fixed offset. A match goes to the
        /// matching loader's VerifyAsync, whose status is stored. A wrong tag or length stores a
        /// failed status with code 1 and the raw line in Data. An unknown idfichsup stores code 20.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task DispatchFichsup(string rawData, string idfichsup, string traitementId, string dossierId, string idperiode)
        {
            try
            {

                // On fait une premiere boucle car un enregistrement peut en contenir plusieurs de type différents. L'inverse est normalement inenvisageable mais bon, va savoir
                // Exemple : LAC
                var recordName = Guid.NewGuid();
                // Each line gets its own UidRecord GUID, separate from the dossier id passed in.
                var recName = recordName.ToString();
                // Stays empty unless the length check passes, because the tag is read only then.
                var nameD = string.Empty;
                // One increment per line, whatever the outcome below.
                _tmpCounterDictionary.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
                switch (idfichsup.ToLower())
                {
                    case "minr":
                        // For "minr", the line must be exactly 83 characters, and characters 19 to
                        // 21 (offset 18) must read "LAC". An 82-character line gets the length
                        // error reporting 82 instead of 83.
                        if (rawData.Length == 83)
                        {
                            nameD = rawData.Substring(18, 3);
                            if (nameD == "LAC")
                            {
                                // The status returned by the loader is stored unchanged. Its
                                // IsItOK value later decides which records count as OK for the
                                // archives.
                                var statusLac = await m_fichsupLacHandler.VerifyAsync(new FichsupLacRaw()
                                {
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = recName,
                                    IdPeriode = idperiode,
                                    RawData = rawData
                                }).ConfigureAwait(false);
                                await AddVerifStatus(statusLac).ConfigureAwait(false);
                                break;
                            }
                            // Right length but wrong tag: the tag actually read is reported in
                            // PlusInfos, and the raw line is kept in Data.
                            await AddVerifStatus(new VerifStatus()
                            {
                                IsItOK = false,
                                Type = "Errors",
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = recName,
                                Errors = new List<Error>()
                                {
                                    new()
                                    {
                                        Type = "Errors",
                                        Code = "1",
                                        Message = $"Fichsup de type {idfichsup} mal traité. Enregistrement LAC attendu.",
                                        PlusInfos = $"Fichsup de type {idfichsup} mal traité. Type enregistrement {nameD} au lieu de LAC."
                                    }
                                },
                                Data = new List<string>() { rawData }
                            }).ConfigureAwait(false);
                            break;
                        }
                        await AddVerifStatus(new VerifStatus()
                        {
                            IsItOK = false,
                            Type = "Errors",
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = recName,
                            Errors = new List<Error>()
                {
                    new()
                    {
                        Type = "Errors",
                        Code = "1",
                        Message = $"Fichsup de type {idfichsup} mal traité. Longeur enregistrement incorrecte.",
                        PlusInfos = string.Format("Fichsup de type {0} mal traité. Longeur enregistrement {1} au lieu de {2}.", idfichsup, rawData.Length, 83)
                    }
                },
                            Data = new List<string>() { rawData }
                        }).ConfigureAwait(false);

                        break;
                    case "minp":
                        // For "minp", the line must be exactly 45 characters, with "SMU" at offset
                        // 9, that is characters 10 to 12.
                        if (rawData.Length == 45)
                        {
                            nameD = rawData.Substring(9, 3);

                            if (nameD == "SMU")
                            {
                                var statusSmur = await m_fichsupSmurHandler.VerifyAsync(new FichsupSmurRaw()
                                {
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = recName,
                                    IdPeriode = idperiode,
                                    RawData = rawData
                                }).ConfigureAwait(false);
                                await AddVerifStatus(statusSmur).ConfigureAwait(false);
                                break;

                            }
                            await AddVerifStatus(new VerifStatus()
                            {
                                IsItOK = false,
                                Type = "Errors",
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = recName,
                                Errors = new List<Error>()
                                {
                                    new()
                                    {
                                        Type = "Errors",
                                        Code = "1",
                                        Message = $"Fichsup de type {idfichsup} mal traité. Enregistrement SMUR attendu.",
                                        PlusInfos = $"Fichsup de type {idfichsup} mal traité. Type enregistrement {nameD} au lieu de SMUR."
                                    }
                                },
                                Data = new List<string>() { rawData }
                            }).ConfigureAwait(false);
                            break;
                        }

                        await AddVerifStatus(new VerifStatus()
                        {
                            IsItOK = false,
                            Type = "Errors",
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = recName,
                            Errors = new List<Error>()
                {
                    new()
                    {
                        Type = "Errors",
                        Code = "1",
                        Message = $"Fichsup de type {idfichsup} mal traité. Longeur enregistrement incorrecte.",
                        PlusInfos = string.Format("Fichsup de type {0} mal traité. Longeur enregistrement {1} au lieu de {2}.", idfichsup, rawData.Length, 45)
                    }
                },
                            Data = new List<string>() { rawData }
                        }).ConfigureAwait(false);

                        break;
                    case "mac":
                        // For "mac", the expected length comes from
                        // SharedFsPpco.Utils.Constants.RECORD_LENGTH, and the tag at offset 9 must
                        // be "PPC".
                        if (rawData.Length == SharedFsPpco.Utils.Constants.RECORD_LENGTH)
                        {
                            nameD = rawData.Substring(9, 3);
                            if (nameD == "PPC")
                            {
                                var statusPpco = await m_fichsupPpcoHandler.VerifyAsync(new FichsupPpcoRaw()
                                {
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = recName,
                                    IdPeriode = idperiode,
                                    RawData = rawData
                                }).ConfigureAwait(false);
                                await AddVerifStatus(statusPpco).ConfigureAwait(false);
                                break;

                            }
                            await AddVerifStatus(new VerifStatus()
                            {
                                IsItOK = false,
                                Type = "Errors",
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = recName,
                                Errors = new List<Error>()
                                {
                                    new()
                                    {
                                        Type = "Errors",
                                        Code = "1",
                                        Message = $"Fichsup de type {idfichsup} mal traité. Enregistrement PPC attendu.",
                                        PlusInfos = $"Fichsup de type {idfichsup} mal traité. Type enregistrement {nameD} au lieu de PPC."
                                    }
                                },
                                Data = new List<string>() { rawData }
                            }).ConfigureAwait(false);
                            break;
                        }
                        await AddVerifStatus(new VerifStatus()
                        {
                            IsItOK = false,
                            Type = "Errors",
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = recName,
                            Errors = new List<Error>()
                {
                    new()
                    {
                        Type = "Errors",
                        Code = "1",
                        Message = $"Fichsup de type {idfichsup} mal traité. Longeur enregistrement incorrecte.",
                        PlusInfos = string.Format("Fichsup de type {0} mal traité. Longeur enregistrement {1} au lieu de {2}.", idfichsup, rawData.Length, 238)
                    }
                },
                            Data = new List<string>() { rawData }
                        }).ConfigureAwait(false);

                        break;
                    case "mat":
                        // For "mat", the line must be exactly 40 characters, with "USM" at offset
                        // 9.
                        if (rawData.Length == 40)
                        {

                            nameD = rawData.Substring(9, 3);
                            if (nameD == "USM")
                            {

                                var statusUsmp = await m_fichsupUsmpHandler.VerifyAsync(new FichsupUsmpRaw()
                                {
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = recName,
                                    IdPeriode = idperiode,
                                    RawData = rawData
                                }).ConfigureAwait(false);
                                await AddVerifStatus(statusUsmp).ConfigureAwait(false);
                                break;
                            }
                            await AddVerifStatus(new VerifStatus()
                            {
                                IsItOK = false,
                                Type = "Errors",
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = recName,
                                Errors = new List<Error>()
                                {
                                    new()
                                    {
                                        Type = "Errors",
                                        Code = "1",
                                        Message = $"Fichsup de type {idfichsup} mal traité. Enregistrement USM attendu.",
                                        PlusInfos = $"Fichsup de type {idfichsup} mal traité. Type enregistrement {nameD} au lieu de USM."
                                    }
                                },
                                Data = new List<string>() { rawData }
                            }).ConfigureAwait(false);
                            break;
                        }
                        await AddVerifStatus(new VerifStatus()
                        {
                            IsItOK = false,
                            Type = "Errors",
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = recName,
                            Errors = new List<Error>()
                {
                    new()
                    {
                        Type = "Errors",
                        Code = "1",
                        Message = $"Fichsup de type {idfichsup} mal traité. Longeur enregistrement incorrecte.",
                        PlusInfos = string.Format("Fichsup de type {0} mal traité. Longeur enregistrement {1} au lieu de {2}.", idfichsup, rawData.Length, 40)
                    }
                },
                            Data = new List<string>() { rawData }
                        }).ConfigureAwait(false);

                        break;
                    case "rihn":
                        // "rihn" accepts two lengths. 61 characters go to the loader as
                        // FichsupRihnpRaw and 51 as FichsupRihndRaw; both need "RIH" at offset 9,
                        // and the same loader handles both. Any other length, for example 56, gets
                        // an error listing both expected values.
                        if (rawData.Length == 61)
                        {
                            nameD = rawData.Substring(9, 3);
                            if (nameD == "RIH")
                            {
                                var statusRihnp = await m_fichsupRihnHandler.VerifyAsync(new FichsupRihnpRaw()
                                {
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = recName,
                                    IdPeriode = idperiode,
                                    RawData = rawData
                                }).ConfigureAwait(false);
                                await AddVerifStatus(statusRihnp).ConfigureAwait(false);
                                break;
                            }
                            await AddVerifStatus(new VerifStatus()
                            {
                                IsItOK = false,
                                Type = "fichsuprihnd",
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = recName,
                                Errors = new List<Error>()
                                {
                                    new()
                                    {
                                        Type = "fichsuprihnd",
                                        Code = "1",
                                        Message = $"Fichsup de type {idfichsup} mal traité. Enregistrement RIHNP attendu.",
                                        PlusInfos = $"Fichsup de type {idfichsup} mal traité. Type enregistrement {nameD} au lieu de RIHNP."
                                    }
                                },
                                Data = new List<string>() { rawData }
                            }).ConfigureAwait(false);
                            break;
                        }
                        // Reached only when the line is not 61 characters long, because every
                        // branch of the 61-character check ends in break.
                        if (rawData.Length == 51)
                        {
                            nameD = rawData.Substring(9, 3);
                            if (nameD == "RIH")
                            {
                                var statusRihnd = await m_fichsupRihnHandler.VerifyAsync(new FichsupRihndRaw()
                                {
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = recName,
                                    IdPeriode = idperiode,
                                    RawData = rawData
                                }).ConfigureAwait(false);
                                await AddVerifStatus(statusRihnd).ConfigureAwait(false);
                                break;
                            }
                            await AddVerifStatus(new VerifStatus()
                            {
                                IsItOK = false,
                                Type = "fichsuprihnp",
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = recName,
                                Errors = new List<Error>()
                                {
                                    new()
                                    {
                                        Type = "fichsuprihnp",
                                        Code = "1",
                                        Message = $"Fichsup de type {idfichsup} mal traité. Enregistrement RIH attendu.",
                                        PlusInfos = $"Fichsup de type {idfichsup} mal traité. Type enregistrement {nameD} au lieu de RIH."
                                    }
                                },
                                Data = new List<string>() { rawData }
                            }).ConfigureAwait(false);
                            break;
                        }
                        await AddVerifStatus(new VerifStatus()
                        {
                            IsItOK = false,
                            Type = "Errors",
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = recName,
                            Errors = new List<Error>()
                {
                    new()
                    {
                        Type = "Errors",
                        Code = "1",
                        Message = $"Fichsup de type {idfichsup} mal traité. Longeur enregistrement incorrecte.",
                        PlusInfos = string.Format("Fichsup de type {0} mal traité. Longeur enregistrement {1} au lieu de {2} ou {3}.", idfichsup, rawData.Length, 61, 51)
                    }
                },
                            Data = new List<string>() { rawData }
                        }).ConfigureAwait(false);

                        break;
                    case "pcr":
                        // For "pcr", the line must be exactly 31 characters, with "PCR" at offset
                        // 9.
                        if (rawData.Length == 31)
                        {
                            nameD = rawData.Substring(9, 3);
                            if (nameD == "PCR")
                            {
                                // FichsupPcrRaw takes the period with its dashes removed, so
                                // "2024-03" becomes "202403". Unlike the other raw types, it also
                                // gets Statut "ARCC".
                                var statusPcr = await m_fichsupPcrHandler.VerifyAsync(new FichsupPcrRaw()
                                {
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = recName,
                                    AnneePeriode = idperiode.Replace("-", ""),
                                    Statut = "ARCC",
                                    RawData = rawData
                                }).ConfigureAwait(false);
                                await AddVerifStatus(statusPcr).ConfigureAwait(false);
                                break;
                            }
                            await AddVerifStatus(new VerifStatus()
                            {
                                IsItOK = false,
                                Type = "Errors",
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = recName,
                                Errors = new List<Error>()
                                {
                                    new()
                                    {
                                        Type = "Errors",
                                        Code = "1",
                                        Message = $"Fichsup de type {idfichsup} mal traité. Enregistrement PCR attendu.",
                                        PlusInfos = $"Fichsup de type {idfichsup} mal traité. Type enregistrement {nameD} au lieu de PCR."
                                    }
                                },
                                Data = new List<string>() { rawData }
                            }).ConfigureAwait(false);
                            break;
                        }

                        await AddVerifStatus(new VerifStatus()
                        {
                            IsItOK = false,
                            Type = "Errors",
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = recName,
                            Errors = new List<Error>()
                {
                    new()
                    {
                        Type = "Errors",
                        Code = "1",
                        Message = $"Fichsup de type {idfichsup} mal traité. Longeur enregistrement incorrecte.",
                        PlusInfos = string.Format("Fichsup de type {0} mal traité. Longeur enregistrement {1} ({2}) au lieu de {3}.", idfichsup, rawData.Length, nameD, 31)
                    }
                },
                            Data = new List<string>() { rawData }
                        }).ConfigureAwait(false);

                        break;
                    case "mir":
                        // For "mir", the line must be exactly 26 characters, with "VAC" at offset
                        // 9. The period is passed without dashes, as for "pcr".
                        if (rawData.Length == 26)
                        {
                            nameD = rawData.Substring(9, 3);
                            if (nameD == "VAC")
                            {
                                var statusVaccin = await m_fichsupVaccinHandler.VerifyAsync(new FichsupVaccinRaw()
                                {

                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = recName,
                                    AnneePeriode = idperiode.Replace("-", ""),
                                    RawData = rawData
                                }).ConfigureAwait(false);
                                await AddVerifStatus(statusVaccin).ConfigureAwait(false);
                                break;
                            }
                            await AddVerifStatus(new VerifStatus()
                            {
                                IsItOK = false,
                                Type = "Errors",
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = recName,
                                Errors = new List<Error>()
                                {
                                    new()
                                    {
                                        Type = "Errors",
                                        Code = "1",
                                        Message = $"Fichsup de type {idfichsup} mal traité. Enregistrement VAC attendu.",
                                        PlusInfos = $"Fichsup de type {idfichsup} mal traité. Type d'enregistrement {nameD} au lieu de VAC."
                                    }
                                },
                                Data = new List<string>() { rawData }
                            }).ConfigureAwait(false);
                            break;
                        }

                        await AddVerifStatus(new VerifStatus()
                        {
                            IsItOK = false,
                            Type = "Errors",
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = recName,
                            Errors = new List<Error>()
                            {
                                new()
                                {
                                    Type = "Errors",
                                    Code = "1",
                                    Message = $"Fichsup de type {idfichsup} mal traité. Longueur enregistrement incorrecte.",
                                    PlusInfos = string.Format("Fichsup de type {0} mal traité. Longueur enregistrement {1} au lieu de {2}.", idfichsup, rawData.Length, 26)
                                }
                            },
                            Data = new List<string>() { rawData }
                        }).ConfigureAwait(false);

                        break;
                        // For "mnh", lines are also 26 characters long, like "mir", but the tag at
                        // offset 9 must be "PRQ". The case label alone decides which loader a
                        // 26-character line reaches.
                        case "mnh":
                            if (rawData.Length == 26)
                            {
                                nameD = rawData.Substring(9, 3);
                                if (nameD == "PRQ")
                                {
                                    // FichsupMonkeyPoxRaw also takes the period with its dashes
                                    // removed, so "2024-03" becomes "202403".
                                    var statusMonkeyPox = await m_fichsupMonkeyPoxHandler.VerifyAsync(new FichsupMonkeyPoxRaw()
                                    {
                                        UidTraitement = traitementId,
                                        UidDossier = dossierId,
                                        UidRecord = recName,
                                        AnneePeriode = idperiode.Replace("-", ""),
                                        RawData = rawData
                                    }).ConfigureAwait(false);
                                    await AddVerifStatus(statusMonkeyPox).ConfigureAwait(false);
                                    break;
                                }
                                await AddVerifStatus(new VerifStatus()
                                {
                                    IsItOK = false,
                                    Type = "Errors",
                                    UidTraitement = traitementId,
                                    UidDossier = dossierId,
                                    UidRecord = recName,
                                    Errors = new List<Error>()
                                    {
                                        new()
                                        {
                                            Type = "Errors",
                                            Code = "1",
                                            Message = $"Fichsup de type {idfichsup} mal traité. Enregistrement PRQ attendu.",
                                            PlusInfos = $"Fichsup de type {idfichsup} mal traité. Type d'enregistrement {nameD} au lieu de PRQ."
                                        }
                                    },
                                    Data = new List<string>() { rawData }
                                }).ConfigureAwait(false);
                                break;
                            }

                            await AddVerifStatus(new VerifStatus()
                            {
                                IsItOK = false,
                                Type = "Errors",
                                UidTraitement = traitementId,
                                UidDossier = dossierId,
                                UidRecord = recName,
                                Errors = new List<Error>()
                                {
                                    new()
                                    {
                                        Type = "Errors",
                                        Code = "1",
                                        Message = $"Fichsup de type {idfichsup} mal traité. Longueur enregistrement incorrecte.",
                                        PlusInfos = string.Format("Fichsup de type {0} mal traité. Longueur enregistrement {1} au lieu de {2}.", idfichsup, rawData.Length, 26)
                                    }
                                },
                                Data = new List<string>() { rawData }
                            }).ConfigureAwait(false);

                            break;
                    // Any other idfichsup, once lowercased, stores code 20 with the raw line.
                    // Every line of such a file gets this same error.
                    default:
                        await AddVerifStatus(new VerifStatus()
                        {
                            IsItOK = false,
                            Type = "Errors",
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = recName,
                            Errors = new List<Error>()
                {
                    new()
                    {
                        Type = "Errors",
                        Code = "20",
                        Message = $"idFichsup non reconnu",
                        PlusInfos = $"idFichsup {idfichsup} non reconnu"
                    }
                },
                            Data = new List<string>() { rawData }
                        }).ConfigureAwait(false);
                        break;
                }
            }
            catch (Exception fsex)
            {
                // Rethrown after logging, so the caller's run ends in its catch.
                m_Logger.LogError($"{fsex.Message}-{fsex.StackTrace}");
                throw;
            }
        }


        /// <summary>
        /// Add a verification status and save the batch to DB once the threshold is reached
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task AddVerifStatus(VerifStatus status)
        {
            try
            {
                // The bag is shared by every dispatch and every run on this instance.
                allVerifStatus.Add(status);

                // counter stays 0 when the uid has no entry.
                _tmpCounterDictionary.TryGetValue(status.UidTraitement, out long counter);

                // The inner Min never exceeds 10000, so the outer Max always yields 10000. With
                // counter 50000, Min gives 500 and Max gives 10000; with counter 5000000, both
                // give 10000.
                long threshold = Math.Max(Math.Min(counter / 100, bulkWriteCountVerifStatus), bulkWriteCountVerifStatus);

                // Once the bag reaches the threshold, the batch goes to the local database.
                // Statuses still below it are saved by the final flush in Process.
                if (allVerifStatus.Count >= threshold)
                {
                    await m_DruidesLocalDb.SaveVerifStatusToDb(allVerifStatus, threshold, false).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                m_Logger.LogError(e.Message + "-" + e.StackTrace);
                throw;
            }
        }




        /// <summary>
        /// Per-record callback that RunWithBulkhead invokes. ProcessFichsupRecords is the only
        /// method passed to it in this class.
        /// </summary>
        private delegate Task FichsupHandler(QuickType.FichSup.FichSup rec, string traitementId, string idfichsup, string idperiode);

        #endregion
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using CacheManager.Core;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Polly;
using QuickType.Sejours;
using Druides.Utils;
using ApiTransmissions.Models.TransmitSteps;
using SharedCommon;
using SharedFsMonkeyPox;
using Microsoft.Data.Sqlite;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursMcoProcess
    {
        #region Variables
        private MedicalCaching.MedicalCacheLoader medicalCache;
        private DmiMcoRegistry.DmiMcoCacheLoader sejourRecordCache;
        private ShtApIEMTcn3iGWOGVf.PatientCacheLoader patientCache;
        private DipMcoRegistry.DipMcoCacheLoader episodeCache;
        private PieMcoCaching.PieMcoCacheLoader diagnosisCache;
        private Slqj1Ul0nL0nsVEsI3.TransMcoVerifier procedureCache;
        private CacheSync.Datexp.DatexpCacheLoader actCache;
        private CacheSync.DatexpDm.DatexpDmCacheLoader immunoCache;
        private DatexpCarTCellsPatientLoading.DatexpCarTCellsPatientFinessLoader deceasedCache;
        private DatexpCarTCellsSuiviLoading.DatexpCarTCellsSuiviFinessLoader misCache;
        private DatexpMedCancerLoading.DatexpMedCancerFinessLoader medsCache;
        private IumMcoRegistry.IumMcoCacheLoader transposedStayCache;
        private AnoHospRegistry.AnoHospCacheLoader dipsCache;
        private ifoOCEk414N9vsBXnI.RssVerifier transmissionSession;

        private readonly ILogger logger;
        private readonly ICacheManager<object> cacheManager;

        private DruidesSejoursHelpers druidesHelpers;
        private ConcurrentBag<VerifStatus> verifStatuses;
        // Outil de notification d'avancement de traitement
        private ConcurrentDictionary<string, long> pendingFileKeys;

        // base de donnée temporaire pour stocker les données avant de les envoyer vers l'API
        private readonly Quatevia.Druides.MiWig.Sejours.Utils.DruidesLocalDb tempDb;
        private readonly Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb transmitDb;
        #endregion

        #region Constructor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SejoursMcoProcess(ICacheManager<object> cache, DruidesSejoursHelpers druidesSejoursHelpers, ILogger<SejoursMcoProcess> log, Quatevia.Druides.MiWig.Sejours.Utils.DruidesLocalDb druidesTempDb, Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb druidesTransDb)
        {
            tempDb = druidesTempDb;
            transmitDb = druidesTransDb;
            // Both local databases are created under the system temp folder, and the constructor
            // blocks until each InitDb has finished, so every later query can assume the tables
            // exist.
            tempDb.InitDb(System.IO.Path.GetTempPath()).Wait();
            transmitDb.InitDb(System.IO.Path.GetTempPath()).Wait();

            logger = log;
            cacheManager = cache;
            druidesHelpers = druidesSejoursHelpers;

            #region instantiation des classes
            // The concurrency level passed to the dictionary is twice the processor count, so on
            // an 8-core machine 16 threads can write to it at once; the initial capacity of 2 only
            // sizes the first allocation.
            int capacity = System.Environment.ProcessorCount * 2;
            // The field initialisers leave these collections null, so each is built exactly once
            // per instance here.
            if (verifStatuses == null)
            {
                verifStatuses = new ConcurrentBag<VerifStatus>();
            }
            if (pendingFileKeys == null)
            {
                pendingFileKeys = new ConcurrentDictionary<string, long>(capacity, 2);
            }
            #endregion

            // appel des entités du modèle
            Setup();
        }

        /// <summary>
        /// Each loader is built on the shared cacheManager, so every loader reads and writes the
        /// same cache store.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Setup()
        {
            if (medicalCache == null)
            {
                medicalCache = new MedicalCaching.MedicalCacheLoader(cacheManager);
            }
            if (sejourRecordCache == null)
            {
                sejourRecordCache = new DmiMcoRegistry.DmiMcoCacheLoader(cacheManager);
            }
            if (patientCache == null)
            {
                patientCache = new ShtApIEMTcn3iGWOGVf.PatientCacheLoader(cacheManager);
            }
            if (episodeCache == null)
            {
                episodeCache = new DipMcoRegistry.DipMcoCacheLoader(cacheManager);
            }
            if (diagnosisCache == null)
            {
                diagnosisCache = new PieMcoCaching.PieMcoCacheLoader(cacheManager);
            }
            if (procedureCache == null)
            {
                procedureCache = new Slqj1Ul0nL0nsVEsI3.TransMcoVerifier(cacheManager);
            }
            if (actCache == null)
            {
                actCache = new CacheSync.Datexp.DatexpCacheLoader(cacheManager);
            }
            if (immunoCache == null)
            {
                immunoCache = new CacheSync.DatexpDm.DatexpDmCacheLoader(cacheManager);
            }
            if (deceasedCache == null)
            {
                deceasedCache = new DatexpCarTCellsPatientLoading.DatexpCarTCellsPatientFinessLoader(cacheManager);
            }
            if (misCache == null)
            {
                misCache = new DatexpCarTCellsSuiviLoading.DatexpCarTCellsSuiviFinessLoader(cacheManager);
            }
            if (medsCache == null)
            {
                medsCache = new DatexpMedCancerLoading.DatexpMedCancerFinessLoader(cacheManager);
            }
            if (transposedStayCache == null)
            {
                transposedStayCache = new IumMcoRegistry.IumMcoCacheLoader(cacheManager);
            }
            if (dipsCache == null)
            {
                dipsCache = new AnoHospRegistry.AnoHospCacheLoader(cacheManager);
            }
            if (transmissionSession == null)
            {
                transmissionSession = new ifoOCEk414N9vsBXnI.RssVerifier(cacheManager);
            }
        }

        /// <summary>
        /// Releases every loader so that Setup can rebuild them. Of all the loaders, only
        /// transmissionSession is disposed; the others are just dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TearDown()
        {
            try
            {
                if (medicalCache != null)
                {
                    medicalCache = null;
                }
                if (sejourRecordCache != null)
                {
                    sejourRecordCache = null;
                }
                if (patientCache != null)
                {
                    patientCache = null;
                }
                if (episodeCache != null)
                {
                    episodeCache = null;
                }
                if (diagnosisCache != null)
                {
                    diagnosisCache = null;
                }
                if (procedureCache != null)
                {
                    procedureCache = null;
                }
                if (actCache != null)
                {
                    actCache = null;
                }
                if (immunoCache != null)
                {
                    immunoCache = null;
                }
                if (deceasedCache != null)
                {
                    deceasedCache = null;
                }
                if (misCache != null)
                {
                    misCache = null;
                }
                if (medsCache != null)
                {
                    medsCache = null;
                }
                if (transposedStayCache != null)
                {
                    transposedStayCache = null;
                }
                if (dipsCache != null)
                {
                    dipsCache = null;
                }
                if (transmissionSession != null)
                {
                    // The session is disposed before its reference is cleared, because once the
                    // field is null it can no longer be disposed.
                    transmissionSession.Dispose();
                    transmissionSession = null;
                }
            }
            finally
            {
                // The finally block forces a full collection and then waits for finalizers, so
                // dropped loaders are reclaimed even if disposing the session throws.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
        #endregion

        #region Process Archive's Methods
        // Produit les bytes du fichier a transmettre
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetLogBytes(string uid, string outputfile)
        {
            var (annee, websoumFinnessNumEntite) = await getUidInfos(uid);
            return await _rsfProcess.GenerateLogsFile(uid, annee, websoumFinnessNumEntite, outputfile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchBytes(string uid, string outputfile)
        {
            var (annee, websoumFinnessNumEntite) = await getUidInfos(uid);
            return await _fsProcess.GenerateArchFile(uid, annee, websoumFinnessNumEntite, outputfile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchInBytes(string uid, string outputfile)
        {
            var (annee, websoumFinnessNumEntite) = await getUidInfos(uid);
            return await _fsProcess.GenerateArchinFile(uid, annee, websoumFinnessNumEntite, outputfile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchDifBytes(string uid, string outputfile)
        {
            var (annee, websoumFinnessNumEntite) = await getUidInfos(uid);
            return await _fsProcess.GenerateArchDifFile(uid, annee, websoumFinnessNumEntite, outputfile);
        }
        #endregion

        #region Process Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<StepEnum> Process(string file, string fileDatexp, string uid, string idperiode, string finess, string champs, string processType, string categorie, string versionAppli, string resLogGZip, string resFileCounter)
        {
            try
            {
                if (processType == TypeProcessTraitement.RsfAsync.Etape)
                {
                    // The task is started but not awaited, so the loop below can publish check
                    // results while the processing is still running.
                    var task = ProcessSejoursRsfAsync(file, uid, champs, processType, categorie, versionAppli, finess, idperiode);

                    #region Gestion des verifs MiWIG
                    // This loop publishes statuses with no delay between passes, so it keeps
                    // republishing the accumulated checks until the task completes. The pass that
                    // sees the task completed sends finished = true and then exits.
                    while (true)
                    {
                        // Check results are grouped by uid, so each uid gets one status that
                        // merges all of its checks.
                        var keys = verifStatuses.Select(x => x.uid).Distinct().ToList();
                        foreach (var item in keys)
                        {
                            IEnumerable<VerifStatus> verifs = verifStatuses.Where(x => x.uid == item);
                            await PublishVerifStatus(new VerifStatus
                            {
                                verifs = verifs.SelectMany(x => x.verifs).ToList(),
                                uid = item,
                                idperiode = idperiode,
                                finess = finess,
                                champs = item == uid ? champs : UID_LEN_OFFSETS,
                                processType = item == uid ? processType : TypeProcessTraitement.VerificationFinale.Value.ToString(),
                                categorie = item == uid ? categorie : uid,
                                versionAppli = versionAppli,
                                finished = task.IsCompleted,
                                logbytes = item == uid ? task.IsCompleted ? (await GetLogBytes(item, resLogGZip)).ToString() : TypeProcessTraitement.VerificationFinale.Value.ToString() : TypeProcessTraitement.VerificationFinale.Value.ToString()
                            });
                        }

                        if (task.IsCompleted)
                        {
                            break;
                        }
                    }

                    // The bag is replaced after publishing, so results from this run do not carry
                    // over into the next call on the same instance.
                    verifStatuses = new ConcurrentBag<VerifStatus>();

                    // After publishing, this waits in 2-second steps for the shared
                    // ProcessFinished flag; the method cannot return until another step sets that
                    // flag.
                    while (!ProcessFinished)
                    {
                        await Task.Delay(2000);
                    }
                    #endregion

                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.RsfSync.Etape)
                {
                    // Unlike the async paths, this task is never awaited, so the log file below is
                    // built without waiting for the processing to finish.
                    var task = ProcessSejoursRsfSync(file, 0, 0, uid, champs, processType, categorie, versionAppli, finess, idperiode);

                    _ = await _rsfProcess.GenerateLogsFile(uid, categorie, finess, resLogGZip);
                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.FsAsync.Etape)
                {
                    // Follows the same publishing rules as the RSF async path, except that the
                    // final status carries the archive file instead of the log file.
                    var task = ProcessSejoursFsAsync(file, uid, champs, processType, categorie, versionAppli, finess, idperiode);

                    #region Gestion des verifs MiWIG
                    while (true)
                    {
                        var keys = verifStatuses.Select(x => x.uid).Distinct().ToList();
                        foreach (var item in keys)
                        {
                            IEnumerable<VerifStatus> verifs = verifStatuses.Where(x => x.uid == item);
                            await PublishVerifStatus(new VerifStatus
                            {
                                verifs = verifs.SelectMany(x => x.verifs).ToList(),
                                uid = item,
                                idperiode = idperiode,
                                finess = finess,
                                champs = item == uid ? champs : UID_LEN_OFFSETS,
                                processType = item == uid ? processType : TypeProcessTraitement.VerificationFinale.Value.ToString(),
                                categorie = item == uid ? categorie : uid,
                                versionAppli = versionAppli,
                                finished = task.IsCompleted,
                                logbytes = item == uid ? task.IsCompleted ? (await GetArchBytes(item, resLogGZip)).ToString() : TypeProcessTraitement.VerificationFinale.Value.ToString() : TypeProcessTraitement.VerificationFinale.Value.ToString()
                            });
                        }

                        if (task.IsCompleted)
                        {
                            break;
                        }
                    }
                    // The bag is reset here for the same reason as in the RSF path, so check
                    // results do not leak into the next call.
                    verifStatuses = new ConcurrentBag<VerifStatus>();

                    while (!ProcessFinished)
                    {
                        await Task.Delay(2000);
                    }
                    #endregion

                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.FsSync.Etape)
                {
                    // As with the sync RSF path, the task is not awaited before the archive is
                    // generated.
                    var task = ProcessSejoursFsSync(file, 0, 0, uid, champs, processType, categorie, versionAppli, finess, idperiode);
                    _ = await _fsProcess.GenerateArchFile(uid, categorie, finess, resLogGZip);
                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.FsIn.Etape)
                {
                    var task = ProcessSejoursFsSync(file, 0, 0, uid, champs, processType, categorie, versionAppli, finess, idperiode);
                    _ = await _fsProcess.GenerateArchinFile(uid, categorie, finess, resLogGZip);
                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.FsDif.Etape)
                {
                    var task = ProcessSejoursFsSync(file, 0, 0, uid, champs, processType, categorie, versionAppli, finess, idperiode);
                    _ = await _fsProcess.GenerateArchDifFile(uid, categorie, finess, resLogGZip);
                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.DatexpCAR_T.Etape)
                {
                    // This path and the other DATEXP paths below poll every 2 seconds until their
                    // task completes, then wait for ProcessFinished. They publish no check
                    // results.
                    var task = ProcessSejoursDatexpAsync(file, fileDatexp, TypeProcessTraitement.DatexpCAR_T, uid, champs, processType, categorie, versionAppli, finess, idperiode);

                    while (true)
                    {
                        if (task.IsCompleted)
                        {
                            break;
                        }
                        await Task.Delay(2000);
                    }

                    while (!ProcessFinished)
                    {
                        await Task.Delay(2000);
                    }

                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.DatexpDmIntraGhs.Etape)
                {
                    var task = ProcessSejoursDatexpAsync(file, fileDatexp, TypeProcessTraitement.DatexpDmIntraGhs, uid, champs, processType, categorie, versionAppli, finess, idperiode);

                    while (true)
                    {
                        if (task.IsCompleted)
                        {
                            break;
                        }
                        await Task.Delay(2000);
                    }

                    while (!ProcessFinished)
                    {
                        await Task.Delay(2000);
                    }

                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.DatexpMED_CANCER.Etape)
                {
                    var task = ProcessSejoursDatexpAsync(file, fileDatexp, TypeProcessTraitement.DatexpMED_CANCER, uid, champs, processType, categorie, versionAppli, finess, idperiode);

                    while (true)
                    {
                        if (task.IsCompleted)
                        {
                            break;
                        }
                        await Task.Delay(2000);
                    }

                    while (!ProcessFinished)
                    {
                        await Task.Delay(2000);
                    }

                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.DatexpMONKEYPOX.Etape)
                {
                    var task = ProcessSejoursDatexpAsync(file, fileDatexp, TypeProcessTraitement.DatexpMONKEYPOX, uid, champs, processType, categorie, versionAppli, finess, idperiode);

                    while (true)
                    {
                        if (task.IsCompleted)
                        {
                            break;
                        }
                        await Task.Delay(2000);
                    }

                    while (!ProcessFinished)
                    {
                        await Task.Delay(2000);
                    }

                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.DatexpIMMUNO.Etape)
                {
                    var task = ProcessSejoursDatexpAsync(file, fileDatexp, TypeProcessTraitement.DatexpIMMUNO, uid, champs, processType, categorie, versionAppli, finess, idperiode);

                    while (true)
                    {
                        if (task.IsCompleted)
                        {
                            break;
                        }
                        await Task.Delay(2000);
                    }

                    while (!ProcessFinished)
                    {
                        await Task.Delay(2000);
                    }

                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.FsRihndSync.Etape)
                {
                    // This path and the other per-file-type sync paths below need both the uid's
                    // year and entity number and the datametrie session id before the archive can
                    // be built.
                    var (annee, websoumFinnessNumEntite) = await getUidInfos(uid);
                    var idItem = await GetUserDatametrieSessionId(uid);
                    _ = await _fsRihndProcess.GenerateArchRihndFile(idItem, annee, websoumFinnessNumEntite, resLogGZip);
                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.FsLacSync.Etape)
                {
                    var (annee, websoumFinnessNumEntite) = await getUidInfos(uid);
                    var idItem = await GetUserDatametrieSessionId(uid);
                    _ = await _fsLacProcess.GenerateArchLacFile(idItem, annee, websoumFinnessNumEntite, resLogGZip);
                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.FsPccoSync.Etape)
                {
                    var (annee, websoumFinnessNumEntite) = await getUidInfos(uid);
                    var idItem = await GetUserDatametrieSessionId(uid);
                    _ = await _fsPccoProcess.GenerateArchPccoFile(idItem, annee, websoumFinnessNumEntite, resLogGZip);
                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.FsPcrSync.Etape)
                {
                    var (annee, websoumFinnessNumEntite) = await getUidInfos(uid);
                    var idItem = await GetUserDatametrieSessionId(uid);
                    _ = await _fsPcrProcess.GenerateArchPcrFile(idItem, annee, websoumFinnessNumEntite, resLogGZip);
                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.FsRihnpSync.Etape)
                {
                    var (annee, websoumFinnessNumEntite) = await getUidInfos(uid);
                    var idItem = await GetUserDatametrieSessionId(uid);
                    _ = await _fsRihnpProcess.GenerateArchRihnpFile(idItem, annee, websoumFinnessNumEntite, resLogGZip);
                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.FsSmurSync.Etape)
                {
                    var (annee, websoumFinnessNumEntite) = await getUidInfos(uid);
                    var idItem = await GetUserDatametrieSessionId(uid);
                    _ = await _fsSmurProcess.GenerateArchSmurFile(idItem, annee, websoumFinnessNumEntite, resLogGZip);
                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.FsUsmpSync.Etape)
                {
                    var (annee, websoumFinnessNumEntite) = await getUidInfos(uid);
                    var idItem = await GetUserDatametrieSessionId(uid);
                    _ = await _fsUsmpProcess.GenerateArchUsmpFile(idItem, annee, websoumFinnessNumEntite, resLogGZip);
                    return StepEnum.Finished;
                }
                else
                if (processType == TypeProcessTraitement.FsVaccinSync.Etape)
                {
                    var (annee, websoumFinnessNumEntite) = await getUidInfos(uid);
                    var idItem = await GetUserDatametrieSessionId(uid);
                    _ = await _fsVaccinProcess.GenerateArchVaccinFile(idItem, annee, websoumFinnessNumEntite, resLogGZip);
                    return StepEnum.Finished;
                }

                return StepEnum.Finished;
            }
            catch (Exception)
            {
                // The session is deleted before rethrowing, so a failed run leaves no temporary
                // session behind.
                await DeleteTemporarySessionId(uid); // Suppression de la session
                throw new Exception("Process Sejour MCO Error");
            }
        }
        #endregion

        #region Tools
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> SaveLogArchive(string uid, string champs, string processType, string finess, string idperiode, string resLogGZip)
        {
            try
            {
                string _uid = string.Empty;

                #region Processing Sejours Fs
                string inputFilePath = file;

                using (SqliteConnection cnx = new SqliteConnection($"Data Source={inputFilePath}"))
                {
                    cnx.Open();
                    // The connection is closed as soon as the uid list has been built, so the file
                    // is not held open during the long per-uid processing.
                    var filesToProcess = druidesHelpers.ConstructListFileFromTempFile(cnx);
                    cnx.Close();

                    #region for loop
                    for (int u = 0; u < filesToProcess.Count; u++)
                    {
                        if (uid == filesToProcess.ElementAt(u).Key)
                        {
                            string v_uid = filesToProcess.ElementAt(u).Key;
                            _uid = v_uid;

                            // Counters are reset for each uid, so the counts from one file are
                            // never added to the next.
                            _cmpteur = 0;
                            _cmpteurGHM = 0;


                            // Verif aggregee
                            _verifDiags.Clear();
                            _verifActes.Clear();
                            // Dictionary.Add throws if the key is already present. The
                            // empty-string key is added again on every matching pass without being
                            // cleared first, so this line can throw on a later call.
                            _verifMedicaments.Add(string.Empty, new VerifResult());

                            // Creation du fichier d'Archive
                            _ = await _fsProcess.GenerateArchFile(v_uid, categorie, finess, resLogGZip);

                            await Task.Run(() =>
                            {
                                WriteStatus(_uid, "FS_S9", $"Traitement des sejours FS terminé - Processus finalisé", 98, "90");
                            });
                            // SessionFinished is set only for the uid that matches, not for any of
                            // the other uids.
                            SessionFinished = true;
                        }
                        else
                        {
                            string v_uid = filesToProcess.ElementAt(u).Key;

                            variable_uid = v_uid;

                            _cmpteur = 0;
                            _cmpteurGHM = 0;

                            // Verif aggregee
                            verifStatuses.Add(new VerifStatus { uid = v_uid, verifs = await _fsProcess.ProcessSejoursFsAsync(v_uid), processType = processType, categorie = v_uid.Substring(svUid.FSXXXXXXXXXX.Start, svUid.FSXXXXXXXXXX.Length) });
                        }
                    }
                    #endregion
                }
                #endregion

                // Fin de traitement
                await Task.Run(() =>
                {
                    WriteStatus(_uid, "FIN", $"Finalisation du processus", 100, "--");
                });
                return true;
            }
            catch(Exception ee)
            {
                // On any failure the session is deleted and an ERREUR status at 100% is written,
                // and false is returned instead of the exception being thrown.
                await DeleteTemporarySessionId(uid); // Suppression de la session

                await Task.Run(() =>
                {
                    WriteStatus(uid, "ERREUR", ee.Message, 100, "--");
                });

                return false;
            }
            finally
            {
                // variable_uid is cleared whether the method succeeds or fails, so the next run
                // never starts with a uid left over from this one.
                variable_uid = string.Empty;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> RunPeriodProcess(string uid, string champs, string processType, string categorie, string versionAppli, string finess, string idperiode)
        {
            try
            {
                string _uid = string.Empty;

                #region Processing Sejours Fs
                _cmpteur = 0;
                _cmpteurGHM = 0;

                // Verif aggregee
                _verifDiags.Clear();
                _verifActes.Clear();
                _verifMedicaments.Add(string.Empty, new VerifResult());

                string inputFilePath = file;
                string _uidFile = await druidesHelpers.CheckDruidesTempLocalDb(uid);

                List<int> ghmAvecPrestation = new List<int>();
                using (SqliteConnection bddempty = new SqliteConnection(tempDb.connectionString))
                {
                    bddempty.Open();

                    SqliteCommand empty = bddempty.CreateCommand();
                    // Collects the ghmV5 codes whose coordination is 9; the number of codes
                    // decides how many times the cleanup below runs.
                    empty.CommandText = $"SELECT ghmV5 FROM TGHM WHERE coordination = 9";

                    using (SqliteDataReader reader = empty.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ghmAvecPrestation.Add(reader.GetInt32(reader.GetOrdinal("ghmV5")));
                        }
                    }

                    bddempty.Close();
                }

                using (SqliteConnection bddempty = new SqliteConnection(tempDb.connectionString))
                {
                    bddempty.Open();

                    // The statement inside does not depend on ghm. After the first pass there are
                    // no matching rows left, so any extra passes do nothing.
                    foreach (int ghm in ghmAvecPrestation)
                    {
                        if (ghmAvecPrestation.Count > 0)
                        {
                            int corrFalse = 0;

                            SqliteCommand updatePares9 = bddempty.CreateCommand();
                            updatePares9.CommandText = "SELECT COUNT(*) FROM TSejoursMco WHERE champ_en_erreur LIKE 'Champ: A%' AND URAMPodepartPS = 0 AND champ_en_erreur <> '' AND UNIQUE_IDENTIFIANT = @uid";
                            // If no temp database is found for uid, the filter falls back to an
                            // empty identifier, and then only rows with an empty identifier are
                            // touched.
                            updatePares9.Parameters.AddWithValue("@uid", _uidFile ?? string.Empty);

                            // The row count is checked first, so the UPDATE runs only when at
                            // least one error starting with "Champ: A" exists with URAMPodepartPS
                            // = 0.
                            corrFalse = Convert.ToInt32(updatePares9.ExecuteScalar());
                            if (corrFalse > 0)
                            {
                                SqliteCommand updateMed = bddempty.CreateCommand();
                                updateMed.CommandText = "UPDATE TSejoursMco SET champ_en_erreur = '' WHERE champ_en_erreur LIKE 'Champ: A%' AND URAMPodepartPS = 0 AND champ_en_erreur <> '' AND UNIQUE_IDENTIFIANT = @uid";
                                updateMed.Parameters.AddWithValue("@uid", _uidFile ?? string.Empty);

                                corrFalse = Convert.ToInt32(updateMed.ExecuteNonQuery());
                            }
                        }
                    }
                    bddempty.Close();
                }

                using (SqliteConnection cnx = new SqliteConnection($"Data Source={inputFilePath}"))
                {
                    cnx.Open();
                    var filesToProcess = druidesHelpers.ConstructListFileFromTempFile(cnx);
                    cnx.Close();
                    #region for loop
                    for (int u = 0; u < filesToProcess.Count; u++)
                    {
                        if (uid == filesToProcess.ElementAt(u).Key)
                        {
                            string v_uid = filesToProcess.ElementAt(u).Key;
                            _uid = v_uid;

                            _cmpteur = 0;
                            _cmpteurGHM = 0;

                            // Verif aggregee
                            _verifDiags.Clear();
                            _verifActes.Clear();
                            _verifMedicaments.Add(string.Empty, new VerifResult());

                            #region Tarification PriceV16
                            await Task.Run(() =>
                            {
                                WriteStatus(_uid, "FS_S8", $"Tarification en cours", 89, "80");
                            });
                            #endregion

                            // Creation du fichier d'Archive
                            _ = await _fsProcess.GenerateArchFile(v_uid, categorie, finess, resLogGZip);

                            await Task.Run(() =>
                            {
                                WriteStatus(_uid, "FS_S9", $"Traitement des sejours FS terminé - Processus finalisé", 98, "90");
                            });
                            SessionFinished = true;
                        }
                        else
                        {
                            string v_uid = filesToProcess.ElementAt(u).Key;

                            variable_uid = v_uid;

                            _cmpteur = 0;
                            _cmpteurGHM = 0;

                            // Verif aggregee
                            verifStatuses.Add(new VerifStatus { uid = v_uid, verifs = await _fsProcess.ProcessSejoursFsAsync(v_uid), processType = TypeProcessTraitement.FsAsync.Type, categorie = v_uid.Substring(svUid.FSXXXXXXXXXX.Start, svUid.FSXXXXXXXXXX.Length) });
                        }
                    }
                    #endregion
                }
                #endregion

                // Fin de traitement
                await Task.Run(() =>
                    {
                        WriteStatus(_uid, "FIN", $"Finalisation du processus", 100, "--");
                    });
                return true;
            }
            catch (Exception ee)
            {
                await DeleteTemporarySessionId(uid); // Suppression de la session

                await Task.Run(() =>
                {
                    WriteStatus(uid, "ERREUR", ee.Message, 100, "--");
                });

                return false;
            }
            finally
            {
                variable_uid = string.Empty;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetPeriodCode(DateTime? datent)
        {
            if (datent.Value.Date >= new DateTime(2024, 3, 1).Date && datent.Value.Date < new DateTime(2025, 3, 1).Date)
            {
                return KeyAnomalies.ACTE_ENVOL_CAT_INVALIDE.Desc;
            }
            else if (datent.Value.Date >= new DateTime(2023, 1, 1).Date && datent.Value.Date < new DateTime(2024, 3, 1).Date)
            {
                return KeyAnomalies.ACTE_ENVOL_CAT_INVALIDE.Desc;
            }
            else if (datent.Value.Date >= new DateTime(2022, 1, 1).Date && datent.Value.Date < new DateTime(2023, 3, 1).Date)
            {
                return KeyAnomalies.ACTE_ENVOL_CAT_INVALIDE.Desc;
            }
            return string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> ApplyDateFilter(List<string> input, DateTime datent)
        {
            // Only entry dates from 1 January 2023 up to, but not including, 1 March 2023 are
            // reformatted; every other list is returned unchanged.
            if (datent.Date >= new DateTime(2023, 1, 1).Date && datent.Date < new DateTime(2023, 3, 1).Date)
            {
                return ReformatRecords(input);
            }
            else
            {
                return input;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> ReformatRecords(List<string> input)
        {
            List<string> output = new List<string>();

            foreach (var item in input)
            {
                output.Add(item.Substring(0, 9) + "0101" + item.Substring(12, 12) + "1233/12/31" + item.Substring(27));
            }

            return output;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> PadShortRecords(List<string> input)
        {
            List<string> output = new List<string>();

            foreach (var item in input)
            {
                // Vérification de la contrainte de 92 caractères pour chaque ligne
                if (item.Length >= 82 && item.Length < 92)
                {
                    output.Add(item.PadRight(92, ' '));
                }
                else
                {
                    output.Add(item);
                }
            }

            return output;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> PadShortRecordsList(List<string> input)
        {
            List<string> output = new List<string>();

            foreach (var item in input)
            {
                // Vérification de la contrainte de 92 caractères pour chaque ligne
                if (item.Length >= 82 && item.Length < 92)
                {
                    output.Add(item.PadRight(92, ' '));
                }
                else
                {
                    output.Add(item);
                }
            }

            return output;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<string> PadShortRecordLines(List<string> input)
        {
            List<string> output = new List<string>();

            foreach (var item in input)
            {
                // Vérification de la contrainte de 92 caractères pour chaque ligne
                if (item.Length >= 82 && item.Length < 92)
                {
                    output.Add(item.PadRight(92, ' '));
                }
                else
                {
                    output.Add(item);
                }
            }

            return output;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SaveImmunosTransmission(List<string> rums, List<string> iums, string id, string traitementId, string dossierId, string anneeCampagne, bool topmaisnais, bool toptransposesu)
        {
            BuildAE_Sejours(rums, id, topmaisnais, toptransposesu, dossierId, traitementId);
            // The 2022 campaign year uses its own unit-record builder; every other year uses
            // BuildUM.
            if (anneeCampagne == "2022")
            {
                await BuildUM_2022(iums, id, dossierId, traitementId);
            }
            else
            {
                await BuildUM(iums, id, dossierId, traitementId);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task ProcessSejourRow(string anohosp, string finess, string noadmin, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor, DateTime? datNaiss, string Sexe)
        {
            try
            {
                await BuildMP(anohosp, finess, noadmin, id, dossierId, traitementId);
            }
            catch (Exception)
            {
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendImmunoLines(List<string> iums, string id, string traitementId, string dossierId, string anneeTraitement, string FinessEpmsi)
        {
            try
            {
                await BuildIUM(iums, id, traitementId, dossierId,
                    anneeTraitement, FinessEpmsi);
            }
            catch (Exception)
            {
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendTransposedStays(List<string> transps, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                await BuildTransplantes(transps, id, traitementId, dossierId, datEnt, datSor);
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendPiesRecords(List<string> pies, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                await BuildPies(pies, id, traitementId, dossierId, datEnt, datSor);
            }
            catch (Exception)
            {
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendDipsRecords(List<string> dips, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                await BuildDipM(dips, id, traitementId, dossierId, datEnt, datSor);
            }
            catch (Exception)
            {
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendDeceasedRecords(List<string> porgs, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor, bool estDecede)
        {
            try
            {
                await BuildPorgC(porgs, id, traitementId, dossierId, datEnt, datSor, estDecede);
            }
            catch (Exception)
            {
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendMisRecords(List<string> dmis, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                await BuildDmi(dmis, id, traitementId, dossierId, datEnt, datSor);
            }
            catch (Exception)
            {
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendMedicationRecords(List<string> meds, string id, string traitementId, string dossierId, DateTime? datEnt, DateTime? datSor)
        {
            try
            {
                await BuildMdSus(meds, id, traitementId, dossierId, datEnt, datSor);
            }
            catch (Exception)
            {
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendImmunosYear(List<string> immunos, string id, string traitementId, string dossierId, string annee, string periode, string FinessPmsi)
        {
            try
            {
                await ProcessSejoursDatexpAsync(
                    new InfosDatexpSejours()
                    {
                        IumsMco = immunos,
                        Id = id
                    },
                    TypeProcessTraitement.DatexpIMMUNO,
                    traitementId,
                    dossierId,
                    annee,
                    periode,
                    FinessPmsi);
            }
            catch (Exception)
            {
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendDmintraghsYear(List<string> dmintraghs, string id, string traitementId, string dossierId, string annee, string periode, string FinessPmsi)
        {
            try
            {
                await ProcessSejoursDatexpAsync(
                    new InfosDatexpSejours()
                    {
                        DmintraghsMco = dmintraghs,
                        Id = id
                    },
                    TypeProcessTraitement.DatexpDmIntraGhs,
                    traitementId,
                    dossierId,
                    annee,
                    periode,
                    FinessPmsi);
            }
            catch (Exception)
            {
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task SendDatexpSejours(InfosDatexpSejours datexp, string traitementId, string annee, string periode, string FinessEpmsi)
        {
            try
            {
                // Counts the lines that contain a tab-separated DATEXP marker across the four
                // lists. A null or empty list counts as zero.
                int totalErrors = (datexp.MedcancersMco != null && datexp.MedcancersMco.Count > 0) ? datexp.MedcancersMco.Count(x => x.Contains("\tDATEXP\t")) : 0;
                totalErrors += (datexp.MonkeypoxMco != null && datexp.MonkeypoxMco.Count > 0) ? datexp.MonkeypoxMco.Count(x => x.Contains("\tDATEXP\t")) : 0;
                totalErrors += (datexp.IumsMco != null && datexp.IumsMco.Count > 0) ? datexp.IumsMco.Count(x => x.Contains("\tDATEXP\t")) : 0;
                totalErrors += (datexp.DmintraghsMco != null && datexp.DmintraghsMco.Count > 0) ? datexp.DmintraghsMco.Count(x => x.Contains("\tDATEXP\t")) : 0;
            }
            catch (Exception ex)
            {
                // Any error here is logged and swallowed, so it never stops the calling run.
                logger.LogError("Erreur 701017 " + ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<long> RunWithFicFiles(string fic2process, string ficDatexp2process, string uid, string idperiode, string FinessEpmsi, ProcessStep funcToRun)
        {
            try
            {
                SetBddEncoding();
                    ResetListeRUM();

                    _cmpteur = 0;
                    _cmpteurGHM = 0;

                    string _uid = uid;
                    int cmpteurenregistrement = 0;

                    using (StreamReader file = new StreamReader(fic2process))
                    {
                        string ligne;
                        while ((ligne = await file.ReadLineAsync()) != null)
                        {
                            #region Progress
                            // A temporary progress status is written once every 100 lines, and
                            // then the counter restarts.
                            if (cmpteurenregistrement == 100)
                            {
                                await Task.Run(() =>
                                {
                                    WriteStatus(_uid, "PROCESS", $"Traitement en cours ...", 2.0, "--", temp: true);
                                });
                                cmpteurenregistrement = 0;
                            }
                            #endregion

                            if (!string.IsNullOrEmpty(ligne))
                            {
                                int id = 0;
                                List<string> rums = new List<string>();
                                List<string> iums = new List<string>();
                                List<string> transps = new List<string>();
                                List<string> pies = new List<string>();
                                List<string> dips = new List<string>();
                                List<string> porgs = new List<string>();
                                List<string> meds = new List<string>();
                                List<string> dmis = new List<string>();
                                List<string> medssus = new List<string>();
                                List<string> immunos = new List<string>();

                            // Record ids start at 1 and follow the running counter, so the count
                            // from earlier records decides the id given to each new one.
                            id = _cmpteur + 1;
                                // Part 0 of a line holds the RUMs and part 4 holds the IUMs. A
                                // line with fewer than five parts throws IndexOutOfRange.
                                rums = ligne.Split(FSConstantes.C_FS_SEPARATEUR_LIGNE)[0].Split(FSConstantes.C_FS_SEPARATEUR_CHAMP_INVISIBLE_FS).ToList();
                                iums = ligne.Split(FSConstantes.C_FS_SEPARATEUR_LIGNE)[4].Split(FSConstantes.C_FS_SEPARATEUR_CHAMP_INVISIBLE_FS).ToList();

                                #region Rsf 22.1...
                            bool topmaisnais = false;
                                bool toptransposesu = false;

                            #region DateTime
                            DateTime? datEnt = rums[0].Substring(FSConstantes.C_FS_OFFSET_DATENT, FSConstantes.C_FS_LEN_DATENT).ToDateTime();
                                DateTime? datSor = rums[0].Substring(FSConstantes.C_FS_OFFSET_DATSOR, FSConstantes.C_FS_LEN_DATSOR).ToDateTime();
                                #endregion
                            if (rums[0].Substring(FSConstantes.C_FS_OFFSET_TOP_TRANSPOSE_SU_RSF3, FSConstantes.C_FS_LEN_TOP_TRANSPOSE_SU_RSF3).Contains(FSConstantes.C_FS_VALUES_YES) == true)
                            {
                                    // The NIR area is rebuilt from three pieces: the last 13
                                    // characters of the trimmed NIR, one character taken from the
                                    // fund-code offset, and the last 2 characters of the key. The
                                    // record must be long enough to reach all of these offsets.
                                    rums[0] = rums[0].Substring(0, FSConstantes.C_FS_OFFSET_TRANSPOSE_NIR_RSF3) + rums[0].Substring(FSConstantes.C_FS_OFFSET_TRANSPOSE_NIR_RSF3, FSConstantes.C_FS_LEN_TRANSPOSE_NIR_RSF3).Trim().PadRight(FSConstantes.C_FS_LEN_TRANSPOSE_NIR_RSF3).Right(13) + rums[0].Substring(FSConstantes.C_FS_OFFSET_CODE_CAISSE_ORGANISME_IDENTIFIANT, 1) + rums[0].Substring(FSConstantes.C_FS_OFFSET_CLE_NIR_IDENTIFIANT, FSConstantes.C_FS_LEN_TRANSPOSE_NIR_RSF3).Trim().PadRight(FSConstantes.C_FS_LEN_CLE_NIR_IDENTIFIANT).Trim().Right(2) + rums[0].Substring(FSConstantes.C_FS_OFFSET_TRANSPOSE_NIR_RSF3 + FSConstantes.C_FS_LEN_TRANSPOSE_NIR_RSF3, rums[0].Length - (FSConstantes.C_FS_OFFSET_TRANSPOSE_NIR_RSF3 + FSConstantes.C_FS_LEN_TRANSPOSE_NIR_RSF3));

                                    // The birth date is parsed with the current culture and
                                    // shortened to yyMMdd. For example, 1985-07-14 becomes
                                    // "850714".
                                    var datNaiss = DateTime.Parse(rums[0].Substring(FSConstantes.C_FS_OFFSET_DATE_NAISSANCE, FSConstantes.C_FS_LEN_DATE_NAISSANCE)).ToString("yyyyMMdd").Substring(2, 6);

                                    var anohosp = rums[0].Substring(FSConstantes.C_FS_OFFSET_ANONYMAT_HOSPITALIER, FSConstantes.C_FS_LEN_ANONYMAT_HOSPITALIER);
                                    var finessGeo = rums[0].Substring(FSConstantes.C_FS_OFFSET_FINESS, FSConstantes.C_FS_LEN_FINESS);
                                    var codeSoustet = rums[0].Substring(FSConstantes.C_FS_OFFSET_CODE_UHCD, FSConstantes.C_FS_LEN_CODE_UHCD);
                                    var noadmin = rums[0].Substring(FSConstantes.C_FS_OFFSET_DATE_NAISSANCE, FSConstantes.C_FS_LEN_DATE_NAISSANCE);

                                    // datEnt is written into this position using its default
                                    // string form, so the length of the record depends on the
                                    // current culture's DateTime format.
                                    rums[0] = rums[0].Substring(0, FSConstantes.C_FS_OFFSET_DATE_NAISSANCE) + datEnt + rums[0].Substring(FSConstantes.C_FS_OFFSET_DATE_NAISSANCE + FSConstantes.C_FS_LEN_DATE_NAISSANCE, rums[0].Length - (FSConstantes.C_FS_OFFSET_DATE_NAISSANCE + FSConstantes.C_FS_LEN_DATE_NAISSANCE));
                                    rums[0] = rums[0].Substring(0, FSConstantes.C_FS_OFFSET_DATE_NAISSANCE + FSConstantes.C_FS_LEN_DATE_NAISSANCE) + "0" + rums[0].Substring(FSConstantes.C_FS_OFFSET_DATE_NAISSANCE + FSConstantes.C_FS_LEN_DATE_NAISSANCE + FSConstantes.C_FS_LEN_CODE_UHCD, rums[0].Length - (FSConstantes.C_FS_OFFSET_DATE_NAISSANCE + FSConstantes.C_FS_LEN_DATE_NAISSANCE + FSConstantes.C_FS_LEN_CODE_UHCD));

                                    toptransposesu = true;
                                }
                            #endregion

                            int coordination = 0;
                                string line;
                                for (int v = 0; v < rums.Count; v++)
                            {
                                // RUMs shorter than 10 characters are skipped, so no fixed offset
                                // is ever read from them.
                                if (rums[v].Length >= 10)
                                {
                                    // topmaisnais is never set to true in this method, so every
                                    // RUM goes to the coordination switch below.
                                    if (topmaisnais == true)
                                    {
                                        var DATENT = rums[v].Substring(FSConstantes.C_FS_OFFSET_DATENT, FSConstantes.C_FS_LEN_DATENT);
                                            var DATSOR = rums[v].Substring(FSConstantes.C_FS_OFFSET_DATSOR, FSConstantes.C_FS_LEN_DATSOR);

                                            if (rums[v].StartsWith(FSConstantes.RUM_LINE_COORDO_2022_HEAD))
                                        {
                                            #region Rsf 22.1
                                            line = rums[v].Substring(0, FSConstantes.C_FS_OFFSET_GHS_NUMBER) + "            " + rums[v].Substring(FSConstantes.C_FS_OFFSET_GHS_NUMBER + FSConstantes.C_FS_LEN_GHS_NUMBER, rums[v].Length - (FSConstantes.C_FS_OFFSET_GHS_NUMBER + FSConstantes.C_FS_LEN_GHS_NUMBER));
                                            #endregion
                                        }
                                        else
                                        {
                                            if (int.Parse(rums[v].Substring(FSConstantes.C_FS_OFFSET_SEGMENT, FSConstantes.C_FS_LEN_SEGMENT)) == FSConstantes.C_FS_OFFSET_SEGMENT_USER)
                                            {
                                                #region Rsf 22.1x
                                                line = rums[v].Substring(0, FSConstantes.C_FS_OFFSET_GHS_NUMBER) + "            " + rums[v].Substring(FSConstantes.C_FS_OFFSET_GHS_NUMBER + FSConstantes.C_FS_LEN_GHS_NUMBER, rums[v].Length - (FSConstantes.C_FS_OFFSET_GHS_NUMBER + FSConstantes.C_FS_LEN_GHS_NUMBER));
                                                #endregion
                                            }
                                            else
                                            {
                                                #region Rsf 22.1x
                                                line = rums[v].Substring(0, FSConstantes.C_FS_OFFSET_GHS_NUMBER) + "            " + rums[v].Substring(FSConstantes.C_FS_OFFSET_GHS_NUMBER + FSConstantes.C_FS_LEN_GHS_NUMBER, rums[v].Length - (FSConstantes.C_FS_OFFSET_GHS_NUMBER + FSConstantes.C_FS_LEN_GHS_NUMBER));
                                                // Only non-coordination segments whose segment value
                                                // is not the user value also lose their last 2
                                                // characters.
                                                line = line.Substring(0, line.Length - 2);
                                                #endregion
                                            }
                                        }

                                            _cmpteur += 1;

                                        rums[v] = line;
                                    }
                                    // Operations
                                    else
                                    {
                                        switch (rums[v].Substring(FSConstantes.C_FS_OFFSET_COORDINATION, FSConstantes.C_FS_LEN_COORDINATION))
                                        {
                                            case "0":
                                                _cmpteur += 1;
                                                break;

                                            // The empty case can only match if the coordination
                                            // length is zero. If it does match, Convert.ToInt32 on
                                            // an empty string throws.
                                            case "":
                                                coordination = Convert.ToInt32(rums[v].Substring(Convert.ToInt32(FSConstantes.C_FS_OFFSET_COORDINATION), FSConstantes.C_FS_LEN_COORDINATION)) + 1;
                                                rums[v] = rums[v].Substring(0, FSConstantes.C_FS_OFFSET_COORDINATION) + coordination + rums[v].Substring(FSConstantes.C_FS_OFFSET_COORDINATION + FSConstantes.C_FS_LEN_COORDINATION, rums[v].Length - (FSConstantes.C_FS_OFFSET_COORDINATION + FSConstantes.C_FS_LEN_COORDINATION));
                                                break;
                                        }
                                    }
                                }
                            }

                                // Transposition du segment RSS02 en RSS 04
                                if (rums[0].Substring(FSConstantes.C_FS_OFFSET_TOP_REF_GHS, FSConstantes.C_FS_LEN_TOP_REF_GHS).Contains(FSConstantes.C_FS_VALUES_YES) == true)
                            {
                                    toptransposesu = true;
                                    rums[0] = rums[0].Substring(0, FSConstantes.C_FS_OFFSET_NBI_SEANCES_HAD) + rums[0].Substring(FSConstantes.C_FS_OFFSET_NBJ_HOSP_COMPRISES_PERIODE_HOSP, 4) + rums[0].Substring(FSConstantes.C_FS_OFFSET_NBJ_HOSP_COMPRISES_PERIODE_HOSP + 4, rums[0].Length - (FSConstantes.C_FS_OFFSET_NBJ_HOSP_COMPRISES_PERIODE_HOSP + 4));
                                    toptransposesu = true;
                                    // Twelve characters are copied from position 332 to the
                                    // billing offset. This requires the record to be more than 344
                                    // characters long.
                                    rums[0] = rums[0].Substring(0, FSConstantes.C_FS_OFFSET_GHS_ET_TYPE_ECGHS_BILLING) + rums[0].Substring(332, 12) + rums[0].Substring(332 + 12, rums[0].Length - (332 + 12));

                                    // Calcul clé de GHS - 8 caractères
                                    string cleghm = rums[0].Substring(346, 8);
                                    // The 8-character key at 346 is written back at the same
                                    // position, so the line is unchanged apart from requiring at
                                    // least 354 characters.
                                    rums[0] = rums[0].Substring(0, 346) + cleghm + rums[0].Substring(346 + 8, rums[0].Length - (346 + 8));
                                }

                                foreach (var ums in iums)
                                {
                                    // The single & evaluates both sides even when the first is
                                    // false, so every IUM must be at least 21 characters long.
                                    if (ums.Substring(10, 11).Trim() != "" & ums.Substring(16, 4).Trim() != "")
                                    {
                                        toptransposesu = TransposeUimSU2UimSM(ums, rums, toptransposesu);
                                    }
                                }

                                #region Rsf 17 Facturation
                                string changeMonth = rums[0].Substring(EZF.C_EZF_OFFSET_CHANGE_MONTH, EZF.C_EZF_LEN_CHANGE_MONTH);
                                if (changeMonth == EZF.C_EZF_VALUES_CHANGE_MONTH_2 || changeMonth == EZF.C_EZF_VALUES_CHANGE_MONTH_3)
                                {
                                    // The 253-byte block is space-filled first and then
                                    // overwritten in a repeating 52-byte cycle: cursor positions
                                    // 1, 6, 39, 49 and 52 get fixed digits and every other
                                    // position gets '1'. At 52 the cursor resets, so position 53
                                    // counts as 1 again.
                                    byte[] ezfByte = new byte[253];

                                    int ezfByteCursor = 0;
                                    for (int ezfi = 0; ezfi < 253; ezfi++)
                                        ezfByte[ezfi] = 0x20;
                                    for (int ezfi = 0; ezfi < 253; ezfi++)
                                    {
                                        ezfByteCursor++;

                                        switch (ezfByteCursor)
                                        {
                                            case 1:
                                                ezfByte[ezfi] = 0x33;
                                                break;

                                            case 6:
                                                ezfByte[ezfi] = 0x35;
                                                break;

                                            case 39:
                                                ezfByte[ezfi] = 0x38;
                                                break;

                                            case 49:
                                                ezfByte[ezfi] = 0x38;
                                                break;

                                            case 52:
                                                ezfByte[ezfi] = 0x32;
                                                ezfByteCursor = 0;
                                                break;

                                            default:
                                                ezfByte[ezfi] = 0x31;
                                                break;
                                        }
                                    }

                                    // Everything after the identification zone is replaced by the
                                    // 253-byte block, so any characters that came after that zone
                                    // are lost.
                                    rums[0] = rums[0].Substring(0, EZF.C_EZF_OFFSET_IDENTIFICATION_ZONE_TARIFAIRE) + rums[0].Substring(EZF.C_EZF_OFFSET_IDENTIFICATION_ZONE_TARIFAIRE, EZF.C_EZF_LEN_IDENTIFICATION_ZONE_TARIFAIRE) + System.Text.Encoding.UTF8.GetString(ezfByte);
                                }
                                #endregion

                                // Encore de la sécurité ...
                                if (rums.Count > 1 && rums.Count <= 49)
                                {
                                    await funcToRun(uid, idperiode, FinessEpmsi, rums, iums, id.ToString());
                                }
                            }
                            cmpteurenregistrement++;
                        }
                    }

                    await Task.Run(() =>
                    {
                        WriteStatus(_uid, "PROCESS", $"Traitement en cours ...", 98, "60");
                    });

                    return _cmpteur;
            }
            catch (Exception)
            {
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ForgetPendingKey(string uid)
        {
            long v;
            // The removed value is thrown away. A uid that is not in the dictionary is ignored.
            pendingFileKeys.TryRemove(uid, out v);
        }
        #endregion
    }
}

/*
 * Checks an RSF ACE input file for one processing uid and produces the log, data and archive files
 * that result from it. Process is the entry point. It clears leftovers for the uid, then streams
 * records through VerifForRsfAce into VerifRsfAce and stRsfAceToDone, which either reject a record
 * or pass it to the control object. Every resulting VerifStatus goes into a shared bag that
 * saveVerifStatus flushes to the temporary local db. After all records are read, crtDataAndArchive
 * builds the zipped log, and createVerAndDatapackets writes the data files, the .ver file and the
 * integrity archive. The zips are stored as blobs keyed by uid plus a suffix, and the status bag
 * and per-uid counter live on the instance, shared by every call.
 */
namespace Quatevia.Druides.MiWig.Services
{
    using Quatevia.Druides.MiWig.RsfAceLamda.Utils;
    using Quatevia.Druides.MiWig.Services.ControlProg.RsfAceLamdaCtl;
    using Quatevia.Druides.MiWig.Transmit.Utils;
    using Quatevia.Magiclib;
    using CacheManager.Core;
    using Common.Domaine;
    using CreateArchive.Archiver;
    using Microsoft.Extensions.Logging;
    using Polly;
    using Polly.Bulkhead;
    using QuickType;
    using SharedAce.Messages;
    using SharedAce.Utils;
    using SharedCommon;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using ApiTransmissions.Models.TransmitSteps;
    using Quatevia.Druides.MiWig.API;
    using SharedCommon.Utils;
    
    /// <summary>
    /// One instance keeps one status bag, one counter dictionary and one control object, so
    /// concurrent Process calls on the same instance share all three.
    /// </summary>
    public class RsfAceLamdaMcoProcess
    {
        /// <summary>
        /// Created by Setup and set to null by TearDown. stRsfAceToDone calls VerifData on it, so
        /// after TearDown, Setup must run again before Process, or every well-formed record throws
        /// and Process returns CONTROLS_FAULTED.
        /// </summary>
        private RsfAceLamdaCtl _rsfAceLamdaCtl;
        private readonly ILogger logger;

        //Cache Manager to be used by all process
        private readonly ICacheManager<object> mycache;

        //Helpers class to be used to perform archives creation
        private global::Druides.Utils.DruidesRsfAceLamdaHelpers _druidesRsfAceLamdaHelpers;

        /// <summary>
        /// Buffer of verification results filled by saveVerifStatus and written to _druidesTempDb
        /// in batches, with the remainder written by Process once all records are read.
        /// </summary>
        private ConcurrentBag<VerifStatus> verifStatusBag;
        /// <summary>
        /// Per-uid record counter. VerifForRsfAce resets it to 0, each handled record adds 1, and
        /// removeNbOkPerTraitement drops the entry before and after a run. Its value only feeds the
        /// batch-size formula in saveVerifStatus.
        /// </summary>
        private ConcurrentDictionary<string, long> NbOkPerTraitement;

        /// <summary>
        /// Local store for the current run: record types, verification statuses, indexes, the log
        /// and data files, and the archive blobs saved by this class.
        /// </summary>
        private readonly Quatevia.Druides.MiWig.RsfAceLamda.Utils.DruidesLocalDb _druidesTempDb;
        /// <summary>
        /// Store that the GetLogBytes, GetArchBytes and GetArchInBytes methods read their blobs
        /// from.
        /// </summary>
        private readonly Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb _druidesTransDb;

        /// <summary>
        /// Shared with the control object through Setup. Process calls Init before any record is
        /// read and Cleanup in its finally block.
        /// </summary>
        private Magic _magic;
        /// <summary>
        /// Both local dbs are initialised synchronously on the system temp directory before
        /// anything else, so the constructor blocks until InitDb finishes and any InitDb exception
        /// escapes the constructor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RsfAceLamdaMcoProcess
            (ICacheManager<object> cache, global::Druides.Utils.DruidesRsfAceLamdaHelpers druidesRsfAceLamdaHelpers
                , ILogger<SejoursLamdaMcoProcess> log, Quatevia.Druides.MiWig.RsfAceLamda.Utils.DruidesLocalDb druidesTempDb
                , Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb druidesTransDb
            )
        {
            _druidesTempDb = druidesTempDb;
            _druidesTransDb = druidesTransDb;
            _druidesTempDb.InitDb(Path.GetTempPath()).Wait();
            _druidesTransDb.InitDb(Path.GetTempPath()).Wait();
            logger = log;
            mycache = cache;
            _magic = new Magic();
            _druidesRsfAceLamdaHelpers = druidesRsfAceLamdaHelpers;
            // Concurrency level for the counter dictionary: twice the processor count, e.g. 16 on
            // an 8-core machine, with an initial capacity of 2.
            var procCount = ((Environment.ProcessorCount * 2));
            // On a freshly constructed object both collections are still null here, so these
            // checks always create them.
            if (verifStatusBag == null)
            {
                verifStatusBag = new ConcurrentBag<VerifStatus>();
            }

            if (NbOkPerTraitement == null)
            {
                NbOkPerTraitement = new ConcurrentDictionary<string, long>(procCount, 2);
            }


            // Creates the control object with the same cache and Magic instance held by this
            // class.
            this.Setup();
        }

        /// <summary>
        /// Create the control instance if needed
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Setup()
        {
            // Does nothing when the control object already exists, so calling it repeatedly keeps
            // the same instance.
            if (_rsfAceLamdaCtl == null)
                _rsfAceLamdaCtl = new RsfAceLamdaCtl(mycache, _magic);
        }

        /// <summary>
        /// Releases the control object and forces a full collection plus finalizer run. Call Setup
        /// again before the next Process.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void TearDown()
        {
            try
            {
                if (_rsfAceLamdaCtl != null)
                {
                    _rsfAceLamdaCtl = null;                    
                }
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Writes the zipped verification log stored under uid + "_verifstatus" to outputfile. It
        /// returns whatever GetByteArrayFromDb returns, or false after logging if that call throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async Task<bool> GetLogBytes(string uid, string outputfile)
        {
            try
            {
                return await _druidesTransDb.GetByteArrayFromDb(uid + "_verifstatus", outputfile).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Same pattern as GetLogBytes, for the blob stored under uid + "_archive", which
        /// createVerAndDatapackets saves after ConstruitArchive succeeds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchBytes(string uid, string outputfile)
        {
            try
            {
                return await _druidesTransDb.GetByteArrayFromDb(uid + "_archive", outputfile).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Same pattern as GetLogBytes, for the blob stored under uid + "_archivein", which
        /// createVerAndDatapackets saves before building the integrity archive.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchInBytes(string uid, string outputfile)
        {
            try
            {
                return await _druidesTransDb.GetByteArrayFromDb(uid + "_archivein", outputfile).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Returns UNDEFINED when no record was read or the log step failed. It returns
        /// CONTROLS_ENDED when the log exists but the data step was not reached,
        /// TRANSMIT_IMPOSSIBLE when there are no OK records or the data step failed,
        /// TRANSMIT_POSSIBLE on full success, and CONTROLS_FAULTED on any exception. The counter
        /// entry and the uid's temp-db rows are removed on both the normal and the exception path.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public async Task<StepEnum> Process(string file, String uid, string idperiode, string finess, string champs, String processType, string categorie, string versionAppli, string resLogGZip, String resFileCounter, bool fusion)
        {
            StepEnum res = StepEnum.UNDEFINED;
            //Timer for performances calculus
            Stopwatch timer;
            try
            {
                //Magiclib init
                _magic.Init();

                logger.LogWarning(new string('*', 80));
                logger.LogWarning("Début du process RSF ace : " + uid);
                //AES256 GCM key generation
                Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesNewKeyGen();

                // Measures the whole run, from cleanup to the removal of the uid's rows.
                timer = new Stopwatch();
                timer.Start();
                
                // Clears any counter left by a previous run with the same uid before
                // VerifForRsfAce resets it.
                removeNbOkPerTraitement(uid);
                // Removes previously stored "ace" records so this run's checks start from an empty
                // record set.
                await _druidesTempDb.RemoveFromDbByRecordType("ace").ConfigureAwait(false);
                
                // The whole finess/champs/processType folder is deleted, including the per-uid
                // subfolders of other runs under it. The zip steps depend on this, because
                // ZipFile.Open in Create mode fails if the zip file already exists.
                var uidPath = Path.Combine(Path.GetTempPath(), finess, champs, processType);
                if (Directory.Exists(uidPath))
                {
                    Directory.Delete(uidPath, true);
                }

                // Removing old result files matters because crtDataAndArchive uses File.Copy
                // without overwrite, which throws if resLogGZip still exists.
                if (File.Exists(resLogGZip))
                {
                    File.Delete(resLogGZip);
                }

                if (File.Exists(resFileCounter))
                {
                    File.Delete(resFileCounter);
                }


                // Reads every record of the file and runs VerifRsfAce on each. The returned count
                // includes rejected records, so any non-empty file goes on to the control steps.
                long nbRecords = await VerifForRsfAce(file, uid, idperiode, finess, fusion, VerifRsfAce).ConfigureAwait(false);
                logger.LogWarning("Début du process RSF ace : " + uid + ", vérification du fichier terminé !");

                if (nbRecords > 0)
                {
                    res = StepEnum.CONTROLS_STARTED;
                    // Writes whatever is still in the status bag after the last batch flush, with
                    // batch size 0 and the final flag set.
                    await _druidesTempDb.SaveVerifStatusToDb(verifStatusBag, 0, true).ConfigureAwait(false);
                    logger.LogWarning("Début du process RSF ace : " + uid + ", création des tables de contrôles terminé !");

                    // Indexes are dropped and rebuilt only after all statuses are written, so the
                    // log and data queries below run against the indexed tables.
                    await _druidesTempDb.RazIndexes().ConfigureAwait(false);
                    await _druidesTempDb.CreateIndexes().ConfigureAwait(false);
                    logger.LogWarning("Début du process RSF ace : " + uid + ", création des indexs terminé !");

                    // Builds the verification log zip, stores it and copies it to resLogGZip. On
                    // failure the result drops back to UNDEFINED.
                    if (await crtDataAndArchive(uid, champs, processType, finess, idperiode, resLogGZip).ConfigureAwait(false))
                    {
                        logger.LogWarning("Début du process RSF ace : " + uid + ", création fichiers des erreurs et archive terminé !");
                        res = StepEnum.CONTROLS_ENDED;

                        // Data packets are only built when the temp db holds at least one OK
                        // record for this uid. Otherwise the run stops at TRANSMIT_IMPOSSIBLE.
                        if (await _druidesTempDb.OkRecordsSetNotEmpty(uid).ConfigureAwait(false))
                        {
                            if (await createVerAndDatapackets(uid, champs, processType, categorie, versionAppli, finess, idperiode, fusion).ConfigureAwait(false))
                            {
                                logger.LogWarning("Début du process RSF ace : " + uid + ", création des données d'utilisations terminé !");
                                res = StepEnum.TRANSMIT_POSSIBLE;
                                // Writes the counter file to resFileCounter only on the
                                // TRANSMIT_POSSIBLE path.
                                await _druidesTempDb.CreateDataCounterFromVerifStatus(uid, champs, processType, finess, idperiode, resFileCounter);
                            }
                            else
                            {
                                logger.LogWarning("Début du process RSF ace : " + uid + ", création des données d'utilisations impossible  !");
                                res = StepEnum.TRANSMIT_IMPOSSIBLE;                            
                            }
                        }
                        else
                        {
                            logger.LogWarning("Début du process RSF ace : " + uid + ", le nombre de séjour recevable est de 0  !");
                            res = StepEnum.TRANSMIT_IMPOSSIBLE;
                        }
                    }
                    else
                    {
                        res = StepEnum.UNDEFINED;
                    }                
                }
                else
                {
                    res = StepEnum.UNDEFINED;
                }            

                // Cleanup runs on both outcomes. Blobs saved under uid plus a suffix are stored
                // before this RemoveFromDb(uid) call.
                removeNbOkPerTraitement(uid);
                await _druidesTempDb.RemoveFromDb(uid).ConfigureAwait(false);
                // The elapsed time is printed as hh:mm:ss.ms with two-digit padding. For example,
                // 1 h 2 min 3 s 45 ms gives "01:02:03.45", while 123 ms stays "123".
                var ts = timer.Elapsed;

                // Format and display the TimeSpan value.
                var elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:00}",
                    ts.Hours, ts.Minutes, ts.Seconds,
                    ts.Milliseconds);
                logger.LogWarning("Fin du temps d'attente des requetes : " + uid + " de " + elapsedTime);
                logger.LogWarning(string.Format("Fin du traitement {0} avec le statut {1}", uid, res));
                return res;
            }
            catch (Exception ex)
            {
                // Repeats the normal-path cleanup so a failed run leaves no counter entry or
                // temp-db rows for the uid, then reports CONTROLS_FAULTED instead of rethrowing.
                removeNbOkPerTraitement(uid);
                await _druidesTempDb.RemoveFromDb(uid).ConfigureAwait(false);
                logger.LogError(ex.Message + "\n" + ex.StackTrace);
                return StepEnum.CONTROLS_FAULTED;
            }
            finally
            {
                // Runs after both the return and the catch, pairing with the Init call at the
                // start of the try block.
                _magic.Cleanup();
            }
        }
        
        /// <summary>
        /// Create filling files, the .ver file and the integrity archive, and save the archives into db
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="champs"></param>
        /// <param name="processType"></param>
        /// <param name="categorie"></param>
        /// <param name="versionAppli"></param>
        /// <param name="finess"></param>
        /// <param name="idperiode"></param>
        /// <param name="fusion"></param>
        /// <returns></returns>
        private async Task<bool> createVerAndDatapackets(string uid, string champs, string processType, string categorie, string versionAppli, string finess, string idperiode, bool fusion)
        {
            // Streams and writers are collected here so they can all be closed before the zip and
            // archive steps read the files.
            List<FileStream> fss = new List<FileStream>();
            Dictionary<string, StreamWriter> streamWriters = new Dictionary<string, StreamWriter>(16);
            var utf8Encoding = new UTF8Encoding(false);

            // idperiode must hold at least two parts separated by '-', with a numeric second part,
            // or Split/Convert throws and the method returns false. For "2023-04", annee is "2023"
            // and mois becomes "4" without a leading zero.
            string[] a = idperiode.Split('-');
            string annee = a[0];
            int moisInt = Convert.ToInt32(a[1]);
            string mois = moisInt.ToString();

            // All files go into the per-uid folder that crtDataAndArchive also uses. Process
            // deleted its parent folder at the start of the run.
            string tmpPath = Path.Combine(Path.GetTempPath(), finess, champs, processType, uid);
            List<string> outputFiles = new List<string>();

            try
            {
                logger.LogWarning(string.Format("Création des fichiers d'integrité et du zip d'archive + de remplissages : {0}", uid));

                if (!Directory.Exists(tmpPath))
                {
                    Directory.CreateDirectory(tmpPath);
                }

                // Each writer is registered under a fixed key ("Anonymized", "ace", "stats",
                // "AnonymizedTot", "JonTot") that SaveRsfAceLamdaToFile uses to pick its target.
                // File names use the unpadded month, e.g. "…_2023_4-anonymized.jon".
                var f = new FileStream(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-anonymized.jon"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                fss.Add(f);
                var sw = new StreamWriter(f, utf8Encoding);
                streamWriters.Add("Anonymized", sw);
                outputFiles.Add(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-anonymized.jon"));

                var f2 = new FileStream(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + ".jon"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                fss.Add(f2);
                var sw2 = new StreamWriter(f2, utf8Encoding);
                streamWriters.Add("ace", sw2);
                outputFiles.Add(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + ".jon"));

                var f3 = new FileStream(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-stats.json"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                fss.Add(f3);
                var sw3 = new StreamWriter(f3, utf8Encoding);
                streamWriters.Add("stats", sw3);

                // outputFiles is the list of files handed to the integrity archive below, so each
                // entry added here ends up in ArchiveInfos.ListeFichiers.
                outputFiles.Add(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-stats.json"));
                outputFiles.Add(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-stats.json"));

                var f4 = new FileStream(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-facturesTot-anonymized.jon"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                fss.Add(f4);
                var sw4 = new StreamWriter(f4, utf8Encoding);
                streamWriters.Add("AnonymizedTot", sw4);

                outputFiles.Add(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-facturesTot-anonymized.jon"));
                // The -stats.csv path is listed for the archive but not opened here.
                // SaveRsfAceLamdaToFile receives its path as its last argument.
                outputFiles.Add(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-stats.csv"));

                var f5 = new FileStream(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-facturesTot.jon"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                fss.Add(f5);
                var sw5 = new StreamWriter(f5, utf8Encoding);
                streamWriters.Add("JonTot", sw5);

                outputFiles.Add(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-facturesTot.jon"));

                // This call gets the zero-padded month ("04"), while all file names in this method
                // use the unpadded one ("4").
                await _druidesTempDb.SaveRsfAceLamdaToFile(streamWriters, finess, annee, mois.PadLeft(2, '0'), uid, fusion, Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-stats.json"), Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-stats.csv")).ConfigureAwait(false);

                // StreamWriter.Close also closes its FileStream, so the second loop only disposes
                // streams that are already closed. Both loops must finish before the files are
                // zipped so buffered data is on disk.
                foreach (var kvp in streamWriters)
                {
                    if (kvp.Value != null)
                    {
                        kvp.Value.Close();
                        kvp.Value.Dispose();
                    }
                }

                foreach (var fileStream in fss)
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                    }
                }

                // Opening in Create mode and disposing at once leaves an empty zip file at this
                // path.
                using (ZipArchive zip = ZipFile.Open(Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-Verifsmco.zip"), ZipArchiveMode.Create))
                {}

                // The "_archivein" blob is read from the zip path before ConstruitArchive runs, so
                // it holds the file as it is at this point.
                await _druidesTempDb.SaveToDb(uid + "_archivein", Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-Verifsmco.zip")).ConfigureAwait(false);

                // The helper is expected to write the .ver file into tmpPath. The path listed next
                // uses a backslash separator and the unpadded month.
                _druidesRsfAceLamdaHelpers.CreateVerForRsfAce(uid, finess, annee, mois, categorie, versionAppli, tmpPath);

                outputFiles.Add(tmpPath + @"\" + finess + "_" + annee + "_" + mois + ".ver");
                // Describes the integrity archive. ArchiveFileName is the same -Verifsmco.zip path
                // saved above, and ListeFichiers is the list built in this method.
                ArchiveInfos infos = new();
                infos.Annee = annee;
                infos.Periode = mois;
                infos.ChampPMSI = "ATL";
                infos.Finess = finess;
                infos.ApplicationCible = "LAC";
                infos.Statut = "ERR";
                infos.TypeArchive = "INTEGRITE";
                infos.ApplicationGeneratrice = "Druides_PHP";
                infos.SignatureApplicationGeneratrice = DruidesApiGlobal.SignatureAppliGen;
                infos.NbPartiesArchive = "1";
                infos.NumeroArchive = "1";
                infos.DatafileName = "des";
                infos.ArchiveID = "des_" + uid;
                infos.Iscrypted = false;
                infos.ArchiveFileName = Path.Combine(tmpPath, finess + "_" + annee + "_" + mois + "-Verifsmco.zip");
                infos.ListeFichiers = outputFiles;
                // The POP signature is "des_" followed by the SHA-256 result that
                // Crypto.ComputeSha256Hash computes from the shared constant and "des".
                infos.SignaturePOP = "des_" + Crypto.ComputeSha256Hash(SharedCommon.Utils.Constants.SIGNATUREEPOP, "des");
                infos.DruidesTransmissionId = uid;
                infos.OnlyHvi = 1;

                var archtmp = new CreationArchive(infos);

                // The "_archive" blob is saved only when ConstruitArchive reports success.
                // Otherwise the method logs and returns false, which Process turns into
                // TRANSMIT_IMPOSSIBLE.
                if (archtmp.ConstruitArchive())
                {
                    await _druidesTempDb.SaveToDb(uid + "_archive", infos.ArchiveFileName).ConfigureAwait(false);
                }
                else
                {
                    logger.LogError($"Error constructing archive for {uid}");
                    return false;
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                // Runs on every exit path, including the false returns. Writers and streams opened
                // before an exception are not closed in this block.
                GC.Collect();
                GC.WaitForPendingFinalizers();

            }

            return true;
        }

        /// <summary>
        /// Create the log file from verification status, zip it, save the zip into db and copy it to the output file
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="champs"></param>
        /// <param name="processType"></param>
        /// <param name="finess"></param>
        /// <param name="idperiode"></param>
        /// <param name="resLogGZip"></param>
        /// <returns></returns>
        private async Task<bool> crtDataAndArchive(string uid, string champs, string processType, string finess, string idperiode, string resLogGZip)
        {
            try
            {
                // Returns false on any exception, which makes Process return UNDEFINED.
                logger.LogWarning("Début du process RSF ace : " + uid + ", création du fichier de log et de son archive");

                string tmpPath = Path.Combine(Path.GetTempPath(), finess, champs, processType, uid);

                if (!Directory.Exists(tmpPath))
                {
                    Directory.CreateDirectory(tmpPath);
                }

                // Newlines in idperiode become underscores so the file name stays on one line. For
                // finess "123", idperiode "2023-04" and uid "u1" this gives
                // "123_2023-04_log_u1.log".
                string logFileName = finess + "_" + idperiode.Replace("\n", "_") + "_log_" + uid + ".log";
                await _druidesTempDb.CreateLogFromVerifStatus(uid, Path.Combine(tmpPath, logFileName)).ConfigureAwait(false);

                string zipFileName = Path.Combine(tmpPath, finess + "_" + idperiode.Replace("\n", "_") + "_log_" + uid + ".zip");
                // ZipFile.Open in Create mode fails if the zip already exists. Process deletes the
                // parent folder first so a rerun with the same uid does not hit that.
                using (ZipArchive zip = ZipFile.Open(zipFileName, ZipArchiveMode.Create))
                {
                    // The archive holds one entry, named like the log file, compressed with the
                    // fastest setting.
                    zip.CreateEntryFromFile(Path.Combine(tmpPath, logFileName), logFileName, CompressionLevel.Fastest);
                }

                // Stored under uid + "_verifstatus", the key GetLogBytes reads back.
                await _druidesTempDb.SaveToDb(uid + "_verifstatus", zipFileName).ConfigureAwait(false);

                // File.Copy without overwrite throws if resLogGZip exists, which Process prevents
                // by deleting it at the start.
                File.Copy(zipFileName, resLogGZip);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return true;
        }

        /// <summary>
        /// Save verification status into db
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private async Task saveVerifStatus(VerifStatus m)
        {
            try
            {
                // ConcurrentBag allows adds from several callers at once. Whether the bag is
                // emptied after a flush depends on SaveVerifStatusToDb.
                verifStatusBag.Add(m);
                // A missing uid leaves nbOk at 0.
                NbOkPerTraitement.TryGetValue(m.UidTraitement, out long nbOk);
                // The outer Max with the same bound as the inner Min pins the result at 10000. For
                // nbOk 5000, Min(50, 10000) is 50 and Max(50, 10000) is 10000; for nbOk 2,000,000,
                // Min gives 10000 and Max keeps 10000.
                long bSize = Math.Max(Math.Min((nbOk / 100), 10000), 10000);
                // A flush happens once the bag holds at least the batch size. Anything left below
                // it is written by the final save in Process.
                if (verifStatusBag.Count >= bSize)
                {    
                    await _druidesTempDb.SaveVerifStatusToDb(verifStatusBag, bSize, false).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + "\n" + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Traits sorties ou entités hors séjour
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="traitementId"></param>
        /// <param name="idperiode"></param>
        /// <param name="FinessEpmsi"></param>
        /// <param name="fusion"></param>
        /// <returns></returns>
        private async Task VerifRsfAce(QuickType.InfosRsfAceLamdaMco rec, string traitementId, string idperiode, string FinessEpmsi, bool fusion)
        {
            try
            {
                // The random GUID is only the dossier id for records with no RSF lines. Otherwise
                // it is replaced by the invoice identifier.
                string dossierId, recordId;
                Guid uniqueId = Guid.NewGuid();
                dossierId = uniqueId.ToString();

                // A null line list is reported as an empty RSF field. An empty but non-null list
                // goes on and is reported by stRsfAceToDone as having fewer than one line.
                if (rec.RsfAces != null)
                {
                    // Lines of unrecognised record types are dropped here, and some lines are
                    // truncated depending on the exit date of the preceding A line.
                    List<string> lignes = rebuildRsfAceLines(rec.RsfAces);
                    dossierId = rec.IdentFacture;
                    recordId = Guid.NewGuid().ToString();

                    // Arguments are positional: the invoice identifier goes into stRsfAceToDone's
                    // id parameter, and the fresh GUID goes into its dossierId parameter.
                    await stRsfAceToDone(lignes, dossierId, traitementId, recordId, idperiode, FinessEpmsi, fusion).ConfigureAwait(false);
                }
                else
                {
                    // This branch counts the record itself, because stRsfAceToDone, which normally
                    // does it, is not called.
                    NbOkPerTraitement.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
                    // Data is null here because it comes from the null RsfAces list.
                    await saveVerifStatus(new VerifStatus
                    {
                        Errors = new List<Error>() {
                            new Error() {
                                Type="ace",
                                Code ="lac,ace",
                                Message = "Le champ RSF est vide !",
                                PlusInfos = "Le champ RSF est vide !"
                            }
                        },
                        IsItOK = false,
                        UidTraitement = traitementId,
                        UidDossier = dossierId,
                        Type = "ace",
                        Data = rec.RsfAces
                    }).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + "\n" + ex.StackTrace);
                // Rethrowing stops VerifForRsfAce and makes Process return CONTROLS_FAULTED.
                throw;
            }
        }

        /// <summary>
        /// Traits sorties ou entités
        /// </summary>
        /// <param name="rsface"></param>
        /// <param name="id"></param>
        /// <param name="traitementId"></param>
        /// <param name="dossierId"></param>
        /// <param name="idperiode"></param>
        /// <param name="FinessEpmsi"></param>
        /// <param name="fusion"></param>
        /// <returns></returns>
        private async Task stRsfAceToDone(List<string> rsface, string id, string traitementId, string dossierId, string idperiode, string FinessEpmsi, bool fusion)
        {
            try
            {
                // The caller passes only the year (the first part of Process's idperiode), so a[0]
                // is that year again.
                string[] a = idperiode.Split('-');
                var uid = Guid.NewGuid();

                String recordId2 = uid.ToString();

                String champBad = "";

                // Counts every record that reaches this method, whether or not it passes the
                // checks.
                NbOkPerTraitement.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);

                if (rsface.Count > 0)
                {
                    List<int> tab = new List<int>();
                    bool isVideCOne = true;
                    string champBadC = string.Empty;
                    string tempDate = string.Empty;

                    // Every line is checked, and the flag stays false once any line has an
                    // unexpected length. champBadC keeps the last failing line, and tab keeps the
                    // expected lengths of the last line checked.
                    foreach (var item in rsface)
                    {
                        // The type letter's position comes from PositionRsfAceA.TypeEnreg, which
                        // receives the line length, so lines of different lengths can place it
                        // differently.
                        if (item.Substring(PositionRsfAceA.TypeEnreg(item.Length), 1) == "A")
                        {
                            tempDate = item.Substring(PositionRsfAceA.DateSortie(item.Length), 8);
                            // Reorders the 8-character ddMMyyyy date to yyyyMMdd, e.g. "15032023"
                            // becomes "20230315". Lines that follow an A line reuse its date.
                            tempDate = tempDate.Substring(4, 4) + tempDate.Substring(2, 2) + tempDate.Substring(0, 2);
                        }

                        tab = recordLenghtsStRsfAce(item, tempDate);

                        // A type outside A, B, C, H, L, M and P gets an empty list, so such a line
                        // always fails this check.
                        if (!tab.Contains(item.Length))
                        {
                            champBadC = item;
                            isVideCOne = false;
                        }
                    }

                    // Only records whose lines all have an expected length reach the control
                    // object. Its VerifStatus is saved as returned.
                    if (isVideCOne)
                    {
                        var res = await _rsfAceLamdaCtl.VerifData(new RsfAceMcoRaw()
                        {
                            FinessEpmsi = FinessEpmsi,
                            Annee = a[0],
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = recordId2,
                            RawData = rsface
                        }, fusion);


                        await saveVerifStatus(res).ConfigureAwait(false);
                    }
                    else
                    {
                        // Joins the expected lengths with "_", e.g. [285, 310, 310, 310] gives
                        // "285_310_310_310".
                        for (int i = 0; i < tab.Count; i++)
                        {
                            champBad = champBad + String.Format("{0}{1}", (i > 0) ? "_" : "", tab[i]);
                        }

                        // Records with a bad line length get error code ace1, with the last bad
                        // line's length and the joined length list in PlusInfos.
                        await saveVerifStatus(new VerifStatus()
                        {
                            IsItOK = false,
                            Type = "ace",
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = recordId2,
                            Errors = new List<Error>() {
                                new Error()
                                {
                                    Type = "ace",
                                    Code = "ace1",
                                    Message = "La longueur de la ligne AC n'est pas 385 ou 415 et/ou sont égalemet différente de la valeur attendue !",
                                    PlusInfos = string.Format("La longueur de la ligne AC n'est pas 385 ou 415, 383, 387, 413, 417 et/ou sont égalemet différente de la valeur ={0} dont les id ={1} !", champBadC.Length, champBad)
                                }
                            },
                            Data = rsface
                        }).ConfigureAwait(false);
                    }
                }
                else
                {
                    // Records with no lines get error code ace3, which can happen when every line
                    // was dropped by rebuildRsfAceLines.
                    await saveVerifStatus(new VerifStatus()
                    {
                        IsItOK = false,
                        Type = "ace",
                        Id = id,
                        UidTraitement = traitementId,
                        UidDossier = dossierId,
                        UidRecord = recordId2,
                        Errors = new List<Error>() {
                            new Error()
                            {
                                Type = "ace",
                                Code = "ace3",
                                Message = string.Format("Le nombre de ligne est de : {0}, ce qui est inférieur à 1", rsface.Count),
                                PlusInfos = string.Format("Le nombre de ligne est de : {0}, ce qui est inférieur à 1", rsface.Count)
                            }
                        },
                        Data = rsface
                    }).ConfigureAwait(false);

                }

            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + "\n" + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Récuperer les longueurs attendues d'un enregistrement du fichier RSF ACE Lamda selon son type
        /// </summary>
        /// <param name="strDataLine"></param>
        /// <param name="tempDate"></param>
        /// <returns></returns>
        private List<int> recordLenghtsStRsfAce(string strDataLine, string tempDate)
        {
            // Returns the accepted lengths for the line's type letter; any other letter yields an
            // empty list. For "B", a 164-character line is accepted and a 160-character line is
            // not.
            String type = strDataLine.Substring(PositionRsfAceA.TypeEnreg(strDataLine.Length), 1);
            List<int> tab = new List<int>();
            switch (type)
            {
                // Each type lists a short length once and a longer length three times, so only two
                // distinct lengths are accepted per type.
                case "A":
                    tab.Add(285);
                    tab.Add(310);
                    tab.Add(310);
                    tab.Add(310);
                    break;
                case "B":
                    tab.Add(155);
                    tab.Add(164);
                    tab.Add(164);
                    tab.Add(164);
                    break;
                case "C":
                    tab.Add(152);
                    tab.Add(161);
                    tab.Add(161);
                    tab.Add(161);
                    break;
                case "H":
                    tab.Add(119);
                    tab.Add(128);
                    tab.Add(128);
                    tab.Add(128);
                    break;
                case "L":
                    tab.Add(156);
                    tab.Add(165);
                    tab.Add(165);
                    tab.Add(165);
                    break;
                case "M":
                    tab.Add(128);
                    tab.Add(137);
                    tab.Add(137);
                    tab.Add(137);
                    break;
                case "P":
                    tab.Add(119);
                    tab.Add(128);
                    tab.Add(128);
                    tab.Add(128);
                    break;
            }

            return tab;
        }


        /// <summary>
        /// Reconstruction du fichier ACE LAMDA à partir
        /// </summary>  
        /// <param name="c"></param>
        /// <returns></returns> 
        private List<string> rebuildRsfAceLines(List<string> c)
        {
            // Builds the line list passed to stRsfAceToDone. It keeps input order and omits any
            // line whose type letter has no case below.
            List<string> result = new List<string>();
            string type = string.Empty;
            // The date parsed from an A line carries over to all following lines until the next A
            // line. Lines before any A line see MinValue and are kept whole.
            DateTime result2 = DateTime.MinValue;
            foreach (var s in c)
            {
                type = s.Substring(PositionRsfAceA.TypeEnreg(s.Length), 1);
                switch (type)
                {
                    case @"A":
                        // An unparseable date becomes MinValue, so that A line and its following
                        // lines are kept at full length.
                        if (!DateTime.TryParseExact(s.Substring(PositionRsfAceA.DateSortie(s.Length), 8), "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result2))
                        {
                            result2 = DateTime.MinValue;
                        }
                        // For exit dates from 2022-01-01 up to but not including 2022-03-01, the
                        // line is cut at the position PositionRsfAceA.Ins gives for its length.
                        // For example, "15022022" is cut and "01032022" is kept whole.
                        if (result2.Date >= new DateTime(2022, 1, 1).Date && result2.Date < new DateTime(2022, 3, 1).Date)
                        {
                            result.Add(s.Substring(0, PositionRsfAceA.Ins(s.Length)));
                        }
                        else
                        {
                            result.Add(s);
                        }
                        break;
                    case @"B":
                        // Lines of types B, C, H, L, M and P are cut at their NumFacture position
                        // under the same date window, taken from the last A line.
                        if (result2.Date >= new DateTime(2022, 1, 1).Date && result2.Date < new DateTime(2022, 3, 1).Date)
                        {
                            result.Add(s.Substring(0, PositionRsfAceB.NumFacture(s.Length)));
                        }
                        else
                        {
                            result.Add(s);
                        }
                        break;
                    case @"C":
                        if (result2.Date >= new DateTime(2022, 1, 1).Date && result2.Date < new DateTime(2022, 3, 1).Date)
                        {
                            result.Add(s.Substring(0, PositionRsfAceC.NumFacture(s.Length)));
                        }
                        else
                        {
                            result.Add(s);
                        }
                        break;
                    case @"H":
                        if (result2.Date >= new DateTime(2022, 1, 1).Date && result2.Date < new DateTime(2022, 3, 1).Date)
                        {
                            result.Add(s.Substring(0, PositionRsfAceH.NumFacture(s.Length)));
                        }
                        else
                        {
                            result.Add(s);
                        }
                        break;
                    case @"L":
                        if (result2.Date >= new DateTime(2022, 1, 1).Date && result2.Date < new DateTime(2022, 3, 1).Date)
                        {
                            result.Add(s.Substring(0, PositionRsfAceL.NumFacture(s.Length)));
                        }
                        else
                        {
                            result.Add(s);
                        }
                        break;
                    case @"M":
                        if (result2.Date >= new DateTime(2022, 1, 1).Date && result2.Date < new DateTime(2022, 3, 1).Date)
                        {
                            result.Add(s.Substring(0, PositionRsfAceM.NumFacture(s.Length)));
                        }
                        else
                        {
                            result.Add(s);
                        }
                        break;
                    case @"P":
                        if (result2.Date >= new DateTime(2022, 1, 1).Date && result2.Date < new DateTime(2022, 3, 1).Date)
                        {
                            result.Add(s.Substring(0, PositionRsfAceP.NumFacture(s.Length)));
                        }
                        else
                        {
                            result.Add(s);
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Execute function to generate verif and lac 
        /// </summary>
        /// <param name="fic2process"></param>
        /// <param name="uid"></param>
        /// <param name="idperiode"></param>
        /// <param name="FinessEpmsi"></param>
        /// <param name="fusion"></param>
        /// <param name="funcToRun"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private async Task<long> VerifForRsfAce
            (string fic2process, string uid, string idperiode, string FinessEpmsi, bool fusion
            , RecordHandler funcToRun
        )
        {
            try
            {
                // The update function returns 0, so the counter restarts at 0 whether or not the
                // uid already had an entry.
                NbOkPerTraitement.AddOrUpdate(uid, 0, (key, oldValue) => 0);

                // Only the year part is passed on, so the handlers receive a[0] in their idperiode
                // parameter.
                string[] a = idperiode.Split('-');

                int processorCount = Environment.ProcessorCount;

                // Setup our Polly Bulkhead
                int normProcessorCount = processorCount > 1 ? processorCount - 1 : 1;
                // Limits concurrent executions to one less than the processor count, with a
                // minimum of one, e.g. 7 on an 8-core machine.
                var bulkhead = Polly.Policy.Bulkhead(normProcessorCount);

                long nbRec = 0;

                // Records are read as an async stream from the helper, so the file does not have
                // to be loaded as a whole.
                await foreach (QuickType.InfosRsfAceLamdaMco rec in _druidesRsfAceLamdaHelpers.GetDataFromJonFile(fic2process))
                {
                    nbRec++;
                    // The bulkhead runs the handler only to obtain its Task. The await then waits
                    // for that Task, so each record is fully handled before the next one is read.
                    await bulkhead.Execute(() => funcToRun(rec, uid, a[0], FinessEpmsi, fusion)).ConfigureAwait(false);

                    // Logs progress every 1000 records, e.g. after records 1000, 2000 and so on.
                    if ((nbRec % 1000) == 0)
                    {
                        logger.LogWarning(String.Format("vérification recordType ACE Lamda de FINESS [{0}] : {1} !", uid, nbRec));
                    }
                }

                // The count includes records that failed the checks.
                return nbRec;
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + "\n" + ex.StackTrace);
                throw;
            }
            finally
            {
                // Runs whether the loop finished or threw, followed by a forced collection and
                // finalizer run.
                genrsaMS.RsaService.freersa2022();
                genrsaMS.RsaService.freersa2023();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void removeNbOkPerTraitement(string uid)
        {
            // Does nothing when the uid has no entry.
            NbOkPerTraitement.TryRemove(uid, out _);
        }

        /// <summary>
        /// Signature of the per-record handler that VerifForRsfAce calls, matched by VerifRsfAce.
        /// Its idperiode argument receives the year only.
        /// </summary>
        private delegate Task RecordHandler(QuickType.InfosRsfAceLamdaMco rec, string traitementId, string idperiode, string FinessEpmsi, bool fusion);
    }
}

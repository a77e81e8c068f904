/*
 * Checks a transmission's records, then packages the results into a log archive and, when at least
 * one record passed, an output archive. Process drives one run: it clears the state left by
 * earlier runs and streams records through RunControls, where each one goes through ProcessRecord,
 * TruncateRecords and VerifyRsfAce. Every outcome becomes a VerifStatus, kept in a shared bag and
 * written to the temp database in batches by AddStatus. After the controls, SaveLogArchive and
 * BuildArchive read that database back to write files in a per-run temp folder and store the
 * zipped results under uid-based keys. The Get*Bytes methods later read those keys. Setup must
 * have run before any control, which the constructor ensures.
 */
using ApiTransmissions.Models.TransmitSteps;
using Quatevia.Druides.MiWig.RsfAce.Utils;
using Quatevia.Druides.MiWig.Services.ControlProgRsfAceMco.RsfAceCtl;
using Quatevia.Druides.MiWig.Transmit.Utils;
using Quatevia.Druides.MiWig.API;
using Quatevia.Security.Cryptography;
using CacheManager.Core;
using Common.Domaine;
using CreateArchive.Archiver;
using Druides.Utils;
using genrsaMS;
using Quatevia.Magiclib;
using Microsoft.Extensions.Logging;
using Polly;
using SharedAce.Messages;
using SharedAce.Utils;
using SharedCommon;
using SharedCommon.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Services
{
    public class RsfAceMcoProcess
    {
        /// <summary>
        /// Has the same signature as ProcessRecord, which Process hands to RunControls so that
        /// RunControls can call it once for each record read from the input file.
        /// </summary>
        private delegate Task RecordHandler(QuickType.InfosRsfAceMco rec, string traitementId, string idperiode, string FinessEpmsi);

        /// <summary>
        /// Runs the checks on a well-formed record. Setup creates it with the shared cache and
        /// _magic, and TearDown drops it.
        /// </summary>
        private RsfAceCtl _RsfAceCtl;

        private readonly ILogger _log;
        private readonly ICacheManager<object> _cache;
        private readonly DruidesRsfAceHelpers _dh;
        /// <summary>
        /// Collects every VerifStatus produced during a run. Parallel record handlers add to it
        /// through AddStatus, so it must stay a concurrent collection.
        /// </summary>
        private ConcurrentBag<VerifStatus> _statuses;
        /// <summary>
        /// Counts the records handled so far, keyed by processing uid. RunControls resets the entry
        /// to 0, VerifyRsfAce and ProcessRecord increment it, and RemoveStatusCount deletes it at
        /// the start and end of Process.
        /// </summary>
        private ConcurrentDictionary<string, long> _statusCount;
        /// <summary>
        /// Working database for the current run, holding verification statuses and saved files.
        /// Everything for a uid is removed from it when Process finishes or fails.
        /// </summary>
        private readonly Quatevia.Druides.MiWig.RsfAce.Utils.DruidesLocalDb _DruidesLocalDbTemp;
        private readonly Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb _DruidesLocalDb;
        /// <summary>
        /// Is created once here and shared with _RsfAceCtl. Process calls Init on it before each
        /// run and Cleanup after, even when the run fails.
        /// </summary>
        private Magic _magic;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RsfAceMcoProcess(
            ICacheManager<object> cache,
            DruidesRsfAceHelpers druidesRsfAceHelpers,
            ILogger<SejoursMcoProcess> log,
            Quatevia.Druides.MiWig.RsfAce.Utils.DruidesLocalDb druidesTempDb,
            Quatevia.Druides.MiWig.Transmit.Utils.DruidesLocalDb druidesTransDb
        )
        {
            // Both databases are created in the system temp folder, and the constructor blocks
            // until initialisation finishes, so the instance is usable as soon as it is built.
            _DruidesLocalDbTemp = druidesTempDb;
            _DruidesLocalDb = druidesTransDb;

            this._DruidesLocalDbTemp.InitDb(Path.GetTempPath()).Wait();
            this._DruidesLocalDb.InitDb(Path.GetTempPath()).Wait();

            _log = log;
            _cache = cache;
            _magic = new Magic();
            _dh = druidesRsfAceHelpers;
            // Twice the processor count is only the concurrency level of _statusCount. The initial
            // capacity of 2 is the second argument.
            var concurrencyLevel = Environment.ProcessorCount * 2;

            if (_statuses == null)
            {
                _statuses = new ConcurrentBag<VerifStatus>();
            }
            if (_statusCount == null)
            {
                _statusCount = new ConcurrentDictionary<string, long>(concurrencyLevel, 2);
            }
            // Runs last so that _cache and _magic are already assigned when RsfAceCtl is built.
            Setup();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Setup()
        {
            if (_RsfAceCtl == null)
            {
                _RsfAceCtl = new RsfAceCtl(_cache, _magic);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TearDown()
        {
            try
            {
                if (_RsfAceCtl != null)
                {
                    _RsfAceCtl = null;
                }
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetLogBytes(string uid, string outputfile)
        {
            try
            {
                return await _DruidesLocalDb.GetByteArrayFromDb($"{uid}_traitements.json", outputfile).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchBytes(string uid, string outputfile)
        {
            try
            {
                return await _DruidesLocalDb.GetByteArrayFromDb($"{uid}_archive.zip", outputfile).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> GetArchInBytes(string uid, string outputfile)
        {
            try
            {
                return await _DruidesLocalDb.GetByteArrayFromDb($"{uid}_in.json", outputfile).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<StepEnum> Process(string file, string uid, string idperiode, string finess, string champs, string processType, string categorie, string versionAppli, string resLogGZip, string resFileCounter)
        {
            StepEnum stepRes = StepEnum.UNDEFINED;
            try
            {
                _magic.Init();

                _log.LogWarning(new string('*', 80));
                _log.LogWarning($"Process, Start, uid={uid}");

                // A new AES key is generated on every run before any record is processed.
                SecurityUtilsQuatevia.AesNewKeyGen();

                // Start the watch
                Stopwatch watch = new Stopwatch();
                watch.Start();

                // Clears any count left for this uid from an interrupted run. RunControls then
                // sets it back to 0 explicitly.
                RemoveStatusCount(uid);

                // Removes every record of type "00" from the temp database, whatever its uid,
                // before this run adds its own.
                await _DruidesLocalDbTemp.RemoveFromDbByRecordType("00").ConfigureAwait(false);

                // Deletes the whole folder for this champs/processType, including other uids'
                // subfolders, so BuildArchive and SaveLogArchive start from empty directories.
                var workDir = Path.Combine(Path.GetTempPath(), @"Druides", champs, processType);
                if (Directory.Exists(workDir))
                {
                    Directory.Delete(workDir, true);
                }

                // Both outputs must be deleted here because SaveLogArchive copies with File.Copy
                // without overwrite, which would throw if resLogGZip already existed.
                if (File.Exists(resLogGZip))
                {
                    File.Delete(resLogGZip);
                }

                if (File.Exists(resFileCounter))
                {
                    File.Delete(resFileCounter);
                }

                // ret is the number of records read. An empty input returns 0 and marks the run
                // CONTROLS_FAULTED without building any archive.
                long ret = await RunControls(file, uid, idperiode, finess, ProcessRecord).ConfigureAwait(false);

                _log.LogWarning($"Process, uidTrans={uid}, controls");

                if (ret > 0)
                {
                    stepRes = StepEnum.CONTROLS_STARTED;
                }
                else
                {
                    stepRes = StepEnum.CONTROLS_FAULTED;
                }

                if (stepRes == StepEnum.CONTROLS_STARTED)
                {
                    // Once all records have been handled, the whole status bag is handed to the
                    // database again, this time with 0 and true. The threshold saves in AddStatus
                    // pass false.
                    await _DruidesLocalDbTemp.SaveVerifStatusToDb(_statuses, 0, true).ConfigureAwait(false);

                    _log.LogWarning($"Process, uidTrans={uid}, process_end");

                    // Indexes are dropped and rebuilt only after all statuses are written, before
                    // the queries in SaveLogArchive, OkRecordsSetNotEmpty and BuildArchive run.
                    await _DruidesLocalDbTemp.RazIndexes().ConfigureAwait(false);
                    await _DruidesLocalDbTemp.CreateIndexes().ConfigureAwait(false);

                    _log.LogWarning($"Process, uidTrans={uid}, SaveFile");

                    var res1 = await SaveLogArchive(uid, champs, processType, finess, idperiode, resLogGZip).ConfigureAwait(false);

                    if (res1)
                    {
                        _log.LogWarning($"Process, uidTrans={uid}, CONTROLS_ENDED");
                        stepRes = StepEnum.CONTROLS_ENDED;

                        // The output archive is built only if at least one record for this uid
                        // passed. A run where every record failed ends at TRANSMIT_IMPOSSIBLE even
                        // though the log archive exists.
                        var okRecordsSetNotEmpty = await _DruidesLocalDbTemp.OkRecordsSetNotEmpty(uid).ConfigureAwait(false);
                        if (okRecordsSetNotEmpty)
                        {
                            var res2 = await BuildArchive(uid, champs, processType, categorie, versionAppli, finess, idperiode).ConfigureAwait(false);

                            if (res2)
                            {
                                _log.LogWarning($"Process, uidTrans={uid}, TRANSMIT_POSSIBLE");
                                stepRes = StepEnum.TRANSMIT_POSSIBLE;
                                // The counter file at resFileCounter is written only on the
                                // TRANSMIT_POSSIBLE path. This call is awaited without
                                // ConfigureAwait, unlike the others.
                                await _DruidesLocalDbTemp.CreateDataCounterFromVerifStatus(uid, champs, processType, finess, idperiode, resFileCounter);
                            }
                            else
                            {
                                _log.LogWarning($"Process, uidTrans={uid}, TRANSMIT_IMPOSSIBLE, Cannot insert in transactions");
                                stepRes = StepEnum.TRANSMIT_IMPOSSIBLE;
                            }
                        }
                        else
                        {
                            _log.LogWarning($"Process, uidTrans={uid}, TRANSMIT_IMPOSSIBLE, No seconds to transmit, only 06 items");
                            stepRes = StepEnum.TRANSMIT_IMPOSSIBLE;
                        }
                    }
                    else
                    {
                        stepRes = StepEnum.UNDEFINED;
                    }
                }
                else
                {
                    stepRes = StepEnum.CONTROLS_FAULTED;
                }

                // Cleanup runs on success and in the catch block alike, so neither the count entry
                // nor this uid's temp rows outlive the run.
                RemoveStatusCount(uid);

                await _DruidesLocalDbTemp.RemoveFromDb(uid).ConfigureAwait(false);

                var ts = watch.Elapsed;
                // Milliseconds fill at least two digits and can take three. For example, 1 min 5 s
                // 250 ms prints as 00:01:05.250s.
                string elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:00}s", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds);

                _log.LogWarning($"Process, uidTrans={uid}, End " + elapsedTime);
                _log.LogWarning($"Process, uidTrans={uid}, stepRes={stepRes}");
            }
            catch (Exception exc)
            {
                RemoveStatusCount(uid);

                await _DruidesLocalDbTemp.RemoveFromDb(uid).ConfigureAwait(false);

                _log.LogError(exc.Message + Environment.NewLine + exc.StackTrace);
                stepRes = StepEnum.CONTROLS_FAULTED;
            }
            finally
            {

                // Cleanup of _magic sits in finally, so it also runs when the catch block itself
                // throws while removing database rows.
                _magic.Cleanup();
            }

            return stepRes;
        }

        /// <summary>
        /// Builds the output archive in &lt;temp&gt;/Druides/champs/processType/uid. It opens five
        /// writers, lets SaveRsfAceToFile fill them, closes them so the content is flushed, and
        /// adds a version file. It then lists all the files in ArchiveInfos for CreationArchive.
        /// Returns false if any step throws or the archive is not built.
        /// </summary>
        private async Task<bool> BuildArchive(string uid, string champs, string processType, string categorie, string versionAppli, string finess, string idperiode)
        {
            List<FileStream> lstFS = new List<FileStream>();
            Dictionary<string, StreamWriter> writers = new Dictionary<string, StreamWriter>(16);
            UTF8Encoding utf8WithoutBom = new UTF8Encoding(false);

            // idperiode must hold year and month separated by '-'. A missing part throws and is
            // caught below as false. The month goes through int, so "07" becomes "7" in file
            // names, and it is padded back to "07" only for SaveRsfAceToFile.
            string[] lstyearmonth = idperiode.Split(new char[] { '-' });
            string year = lstyearmonth[0];
            int monthint = System.Convert.ToInt32(lstyearmonth[1]);
            string month = monthint.ToString();

            string workDir = Path.Combine(new string[] { Path.GetTempPath(), @"Druides", champs, processType, uid });
            List<string> lstFilesToCreate = new List<string>();

            try
            {
                _log.LogWarning($"Process, uidTrans={uid}, SaveFile");

                if (!Directory.Exists(workDir))
                {
                    Directory.CreateDirectory(workDir);
                }

                // Each stream is recorded in lstFS and each writer in writers, so the two loops
                // below can close them all. The writer keys (RSF, Debug, RSFEN, Status, Errors)
                // are how SaveRsfAceToFile receives them.
                FileStream fileStreamText = new FileStream(Path.Combine(workDir, finess + "-" + year + "-" + month + ".rsf"), FileMode.Create, FileAccess.Write, FileShare.Write, 12288, true);
                lstFS.Add(fileStreamText);
                StreamWriter swText = new StreamWriter(fileStreamText, utf8WithoutBom);
                writers.Add("RSF", swText);

                lstFilesToCreate.Add(Path.Combine(workDir, finess + "-" + year + "-" + month + ".rsf"));

                FileStream fileStreamDebug = new FileStream(Path.Combine(workDir, finess + "-" + year + "-" + month + "debug.rsf"), FileMode.Create, FileAccess.Write, FileShare.Write, 12288, true);
                lstFS.Add(fileStreamDebug);

                StreamWriter swDebug = new StreamWriter(fileStreamDebug, utf8WithoutBom);
                writers.Add("Debug", swDebug);

                lstFilesToCreate.Add(Path.Combine(workDir, finess + "-" + year + "-" + month + "debug.rsf"));

                FileStream fileStreamTexten = new FileStream(Path.Combine(workDir, finess + "-" + year + "-" + month + "en.rsf"), FileMode.Create, FileAccess.Write, FileShare.Write, 12288, true);
                lstFS.Add(fileStreamTexten);
                StreamWriter swTexten = new StreamWriter(fileStreamTexten, utf8WithoutBom);
                writers.Add("RSFEN", swTexten);

                lstFilesToCreate.Add(Path.Combine(workDir, finess + "-" + year + "-" + month + "en.rsf"));
                // The "dn" files are not opened here. Their paths go to SaveRsfAceToFile as plain
                // paths and are also listed for the archive.
                lstFilesToCreate.Add(Path.Combine(workDir, finess + "-" + year + "-" + month + "dn.rsf"));

                FileStream fileStreamStatus = new FileStream(Path.Combine(workDir, finess + "-" + year + "-" + month + "-verif_status.csv"), FileMode.Create, FileAccess.Write, FileShare.Write, 12288, true);
                lstFS.Add(fileStreamStatus);
                StreamWriter swStatus = new StreamWriter(fileStreamStatus, utf8WithoutBom);
                writers.Add("Status", swStatus);

                lstFilesToCreate.Add(Path.Combine(workDir, finess + "-" + year + "-" + month + "-verif_status.csv"));
                lstFilesToCreate.Add(Path.Combine(workDir, finess + "-" + year + "-" + month + "dn-verif_status.csv"));

                FileStream fileStreamErrors = new FileStream(Path.Combine(workDir, finess + "-" + year + "-" + month + "-erreurs.csv"), FileMode.Create, FileAccess.Write, FileShare.Write, 12288, true);
                lstFS.Add(fileStreamErrors);
                StreamWriter swErrors = new StreamWriter(fileStreamErrors, utf8WithoutBom);
                writers.Add("Errors", swErrors);

                lstFilesToCreate.Add(Path.Combine(workDir, finess + "-" + year + "-" + month + "-erreurs.csv"));

                await _DruidesLocalDbTemp.SaveRsfAceToFile(writers, finess, year, month.PadLeft(2, '0'), uid, Path.Combine(workDir, finess + "-" + year + "-" + month + "dn.rsf"), Path.Combine(workDir, finess + "-" + year + "-" + month + "dn-verif_status.csv")).ConfigureAwait(false);

                // Writers are closed before their streams so buffered text reaches the files
                // before CreationArchive reads them. If an exception occurs before this point,
                // these loops are skipped.
                foreach (var item in writers)
                {
                    if (item.Value != null)
                    {
                        item.Value.Close();
                        item.Value.Dispose();
                    }
                }

                foreach (var item in lstFS)
                {
                    if (item != null)
                    {
                        item.Close();
                        item.Dispose();
                    }
                }

                // Creates the zip at the final archive path with no entries. That empty zip is
                // what gets stored under "{uid}_in.json".
                using (ZipArchive archive = ZipFile.Open(Path.Combine(workDir, $"{finess}-{year}-{month}_out.zip"), ZipArchiveMode.Create))
                {
                }

                await _DruidesLocalDbTemp.SaveToDb($"{uid}_in.json", Path.Combine(workDir, $"{finess}-{year}-{month}_out.zip")).ConfigureAwait(false);

                // Writes the version CSV into workDir, which is then appended to the file list.
                _dh.CreateVerForRsfAce(uid, finess, year, month, categorie, versionAppli, workDir);

                // Added after CreateVerForRsfAce has written this file into workDir.
                lstFilesToCreate.Add(workDir + @"\" + finess + "-" + year + "-" + month + "_verif_version.csv");

                // Metadata for CreationArchive. ArchiveFileName points at the same _out.zip path
                // created above, and ListeFichiers is the list of files to pack.
                ArchiveInfos liste_archive = new ArchiveInfos();

                liste_archive.Annee = year;
                liste_archive.Periode = month;
                liste_archive.ChampPMSI = @"MCO";
                liste_archive.Finess = finess;
                liste_archive.ApplicationCible = @"DRUIDES";
                liste_archive.Statut = @"PROD";
                liste_archive.TypeArchive = @"RETOUR_CONTROLE";
                liste_archive.ApplicationGeneratrice = @"DATEXP";
                liste_archive.SignatureApplicationGeneratrice = DruidesApiGlobal.SignatureAppliGen;
                liste_archive.NbPartiesArchive = "1";
                liste_archive.NumeroArchive = "1";
                liste_archive.DatafileName = "OUT";
                liste_archive.ArchiveID = @"01" + uid;
                liste_archive.Iscrypted = false;
                liste_archive.ArchiveFileName = Path.Combine(workDir, $"{finess}-{year}-{month}_out.zip");
                liste_archive.ListeFichiers = lstFilesToCreate;
                // The signature is "01" followed by the SHA-256 of a shared constant, hashed as
                // UTF-8.
                liste_archive.SignaturePOP = @"01" + SharedCommon.Utils.Crypto.ComputeSha256Hash(SharedCommon.Utils.Constants.SIGNATUREEPOP, "utf-8");
                liste_archive.OnlyHvi = 1;
                liste_archive.DruidesTransmissionId = uid;

                CreationArchive oca = new CreationArchive(liste_archive);
                // On success the built archive is stored under "{uid}_archive.zip" for
                // GetArchBytes. On failure nothing is stored and Process reports
                // TRANSMIT_IMPOSSIBLE.
                if (oca.ConstruitArchive())
                {
                    await _DruidesLocalDbTemp.SaveToDb($"{uid}_archive.zip", liste_archive.ArchiveFileName).ConfigureAwait(false);
                }
                else
                {
                    _log.LogError(@"Archive not created");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                _log.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Writes the verification log as JSON into the uid folder, zips it, stores the zip in the
        /// temp database under "{uid}_traitements.json" and copies it to resLogGZip. Any failure is
        /// logged and returns false, which leaves Process at UNDEFINED.
        /// </summary>
        private async Task<bool> SaveLogArchive(string uid, string champs, string processType, string finess, string idperiode, string resLogGZip)
        {
            try
            {
                _log.LogWarning($"Process, uidTrans={uid}, SaveFile");

                string workDir = Path.Combine(new string[] { Path.GetTempPath(), @"Druides", champs, processType, uid });
                if (!Directory.Exists(workDir))
                {
                    Directory.CreateDirectory(workDir);
                }

                // Dashes are removed from idperiode in the name, so a "yyyy-mm" period gives
                // "finess-yyyymm_LOG_uid.json".
                await _DruidesLocalDbTemp.CreateLogFromVerifStatus(uid, Path.Combine(workDir, finess + "-" + idperiode.Replace(@"-", "") + @"_LOG_" + uid + ".json")).ConfigureAwait(false);

                // Despite the .json extension, this file is a zip archive holding the log under
                // its original file name.
                var zipToGzipResFile = Path.Combine(workDir, finess + "-" + idperiode.Replace(@"-", "") + @"_LOG_" + uid + "_new.json");
                using (ZipArchive archive = ZipFile.Open(zipToGzipResFile, ZipArchiveMode.Create))
                {
                    archive.CreateEntryFromFile(Path.Combine(workDir, finess + "-" + idperiode.Replace(@"-", "") + @"_LOG_" + uid + ".json"),
                        finess + "-" + idperiode.Replace(@"-", "") + @"_LOG_" + uid + ".json",
                        CompressionLevel.Fastest);
                }

                await _DruidesLocalDbTemp.SaveToDb($"{uid}_traitements.json", zipToGzipResFile).ConfigureAwait(false);

                // Throws if resLogGZip already exists. Process deletes it beforehand for that
                // reason.
                File.Copy(zipToGzipResFile, resLogGZip);

                return true;
            }
            catch (Exception ex)
            {
                _log.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Adds one status to the shared bag and flushes to the database once the bag reaches the
        /// threshold. Exceptions are logged and rethrown, so they stop RunControls.
        /// </summary>
        private async Task AddStatus(VerifStatus m)
        {
            try
            {
                _statuses.Add(m);
                long totalDone;

                // Pour di-9, gestion d'un seuil a partir duquel on enregistre les infos dans la base de controles
                _statusCount.TryGetValue(m.UidTraitement, out totalDone);
                // The outer Max with 10000 wins over the inner Min, which is at most 10000, so the
                // threshold is always 10000. For example, totalDone 5,000,000 gives Min(50000,
                // 10000) = 10000, then Max(10000, 10000) = 10000.
                long seuil = Math.Max(Math.Min(totalDone / 100, 10000), 10000);
                if (_statuses.Count >= seuil)
                {
                    await _DruidesLocalDbTemp.SaveVerifStatusToDb(_statuses, seuil, false).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Handles one group of lines. An empty group becomes a "00" error WG-660001-27. A group
        /// with any line of unexpected length becomes a "00" error WG-660001-28. Otherwise
        /// _RsfAceCtl.VerifData checks the group. In every case exactly one VerifStatus goes to
        /// AddStatus.
        /// </summary>
        private async Task VerifyRsfAce(List<string> rsface, string id, string traitementId, string dossierId, string idperiode, string FinessEpmsi)
        {
            try
            {
                string[] lstyearmonth = idperiode.Split(new char[] { '-' });

                // Un identifiant de l'enregistrement qui est unique pour chaque enregistrement
                Guid recordGuid = Guid.NewGuid();
                string uidRecord = recordGuid.ToString();
                string msgerr = string.Empty;

                // Pour di-9, gestion d'un seuil a partir duquel on enregistre les infos dans la base de controles
                _statusCount.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);

                // The group can be empty even when the input had lines, because TruncateRecords
                // drops lines whose type letter is not one of A, B, C, H, L, M, P.
                if (rsface.Count > 0)
                {
                    List<int> valExpected = new List<int>();
                    bool allLengthOK = true;
                    string brokenLine = string.Empty;
                    string refStayDate = string.Empty;

                    foreach (string line in rsface)
                    {
                        // An A line sets the reference date for the lines after it. Its
                        // 8-character ddMMyyyy field is reordered to yyyyMMdd by taking characters
                        // 4-7, then 2-3, then 0-1.
                        if (line.Substring(PositionRsfAceA.TypeEnreg(line.Length), 1) == "A")
                        {
                            refStayDate = line.Substring(PositionRsfAceA.DateSortie(line.Length), 8);
                            refStayDate = refStayDate.Substring(4, 4) + refStayDate.Substring(2, 2) + refStayDate.Substring(0, 2);
                        }
                        // Each line is measured against the lengths allowed for its own type
                        // letter. An unknown letter gives an empty list, which matches no length.
                        valExpected = CalculTaille(line, refStayDate);
                        if (!valExpected.Contains(line.Length))
                        {
                            brokenLine = line;
                            allLengthOK = false;
                        }
                    }

                    if (allLengthOK == false)
                    {
                        // Joins the expected lengths with " ou ". For example, [285, 310, 310,
                        // 310] gives "285 ou 310 ou 310 ou 310".
                        for (int i = 0; i < valExpected.Count; i++)
                        {
                            msgerr += string.Format("{0}{1}", (i > 0 ? " ou " : ""), valExpected[i]);
                        }

                        await AddStatus(new VerifStatus
                        {
                            IsItOK = false,
                            Type = @"00",
                            Id = id,
                            UidTraitement = traitementId,
                            UidDossier = dossierId,
                            UidRecord = uidRecord,
                            Errors = new List<Error>() {
                                    new Error() {
                                        Type = @"00",
                                        Code = "WG-660001-28",
                                        Message = "Longueur de ligne non conforme aux spécifications.",
                                        PlusInfos = string.Format("Longueur constatée : {0} ({1} attendue)", brokenLine.Length, msgerr)
                                    }
                                },
                            Data = rsface
                        }).ConfigureAwait(false);
                    }
                    else
                    {
                        // Only groups whose lengths all match reach the control object. The year
                        // comes from the first part of idperiode.
                        VerifStatus ver = await _RsfAceCtl.VerifData(new RsfAceMcoRaw { FinessEpmsi = FinessEpmsi, Annee = lstyearmonth[0], Id = id, UidTraitement = traitementId, UidDossier = dossierId, UidRecord = uidRecord, RawData = rsface });

                        await AddStatus(ver).ConfigureAwait(false);
                    }
                }
                else
                {
                    await AddStatus(new VerifStatus
                    {
                        IsItOK = false,
                        Type = @"00",
                        Id = id,
                        UidTraitement = traitementId,
                        UidDossier = dossierId,
                        UidRecord = uidRecord,
                        Errors = new List<Error>() {
                            new Error() {
                                Type = @"00",
                                Code = "WG-660001-27",
                                Message = string.Format("Nombre de lignes non supérieur a : {0}", rsface.Count),
                                PlusInfos = string.Format("Nombre de lignes non supérieur a : {0}", rsface.Count),
                            }
                        },
                        Data = rsface
                    }).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the line lengths accepted for the record's type letter. A length passes if the
        /// list contains it, so repeated entries change nothing. An unlisted letter yields an empty
        /// list. numStaybillDate is not read.
        /// </summary>
        private List<int> CalculTaille(string txt, string numStaybillDate)
        {
            string recordType;
            List<int> def = new List<int>();

            recordType = txt.Substring(PositionRsfAceA.TypeEnreg(txt.Length), 1);
            switch (recordType)
            {
                case "A":
                    {
                        def.Add(285);
                        def.Add(310);
                        def.Add(310);
                        def.Add(310);
                        break;
                    }
                case "B":
                    {
                        def.Add(155);
                        def.Add(164);
                        def.Add(164);
                        def.Add(164);
                        break;
                    }
                case "C":
                    {
                        def.Add(152);
                        def.Add(161);
                        def.Add(161);
                        def.Add(161);
                        break;
                    }
                case "H":
                    {
                        def.Add(119);
                        def.Add(128);
                        def.Add(128);
                        def.Add(128);
                        break;
                    }
                case "L":
                    {
                        def.Add(156);
                        def.Add(165);
                        def.Add(165);
                        def.Add(165);
                        break;
                    }
                case "M":
                    {
                        def.Add(128);
                        def.Add(137);
                        def.Add(137);
                        def.Add(137);
                        break;
                    }
                case "P":
                    {
                        def.Add(119);
                        def.Add(128);
                        def.Add(128);
                        def.Add(128);
                        break;
                    }
            }
            return def;
        }

        /// <summary>
        /// Entry point for each record in RunControls. Records with RsfAces go to TruncateRecords
        /// and then VerifyRsfAce. A record without them gets an error status directly. Exceptions
        /// are logged and rethrown.
        /// </summary>
        private async Task ProcessRecord(QuickType.InfosRsfAceMco rec, string traitementId, string idperiode, string FinessEpmsi)
        {
            try
            {
                string dossierId = Guid.NewGuid().ToString();

                if (rec.RsfAces != null)
                {
                    // The dossier id passed here is a new Guid, separate from the dossierId local
                    // above, which is used only in the else branch.
                    await VerifyRsfAce(TruncateRecords(rec.RsfAces), rec.IdentFacture, traitementId, Guid.NewGuid().ToString(), idperiode, FinessEpmsi).ConfigureAwait(false);
                }
                else
                {
                    // Increments the count here because VerifyRsfAce, which normally does it, is
                    // skipped for this record.
                    _statusCount.AddOrUpdate(traitementId, 0, (key, oldValue) => oldValue + 1);
                    await AddStatus(new VerifStatus
                    {
                        IsItOK = false,
                        UidTraitement = traitementId,
                        UidDossier = dossierId,
                        Type = @"HdsjDrxOWUwMYuMN0Bt",
                        Errors = new List<Error>() {
                            new Error() {
                                Type = @"HdsjDrxOWUwMYuMN0Bt",
                                Code = "JtJprU2GOe2kitbEI7Fa",
                                Message = "Aucune donnée dans la ligne ou paquet binaire alambiqué",
                                PlusInfos = "Aucune donnée dans la ligne ou paquet binaire alambiqué"
                            }
                        },
                        Data = rec.RsfAces
                    }).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                _log.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Cuts lines to a shorter prefix when the exit date of the most recent A line falls inside
        /// the hard-coded window below. Other lines are kept whole, and lines with an unlisted type
        /// letter are dropped. Output order follows input order.
        /// </summary>
        private List<string> TruncateRecords(List<string> rsface)
        {
            List<string> def = new List<string>();
            string recordType = string.Empty;
            // Stays at MinValue until an A line parses, so lines before the first A line, or after
            // an A line with an unparseable date, are never cut.
            DateTime parsedDate_DemarreSurFacture = DateTime.MinValue;

            foreach (string line in rsface)
            {
                int length;
                recordType = line.Substring(PositionRsfAceA.TypeEnreg(line.Length), 1);
                switch (recordType)
                {
                    case "A":
                        {
                            // On récupère la date de sortie
                            if (!DateTime.TryParseExact(line.Substring(PositionRsfAceA.DateSortie(line.Length), 8), "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate_DemarreSurFacture))
                            {
                                parsedDate_DemarreSurFacture = DateTime.MinValue;
                            }
                            // The cut length for each type comes from a position helper that
                            // depends on the full line length. For an A line, line.Substring(0,
                            // length) keeps everything before that position.
                            length = PositionRsfAceA.Ins(line.Length);
                            break;
                        }
                    case "B":
                        {
                            length = PositionRsfAceB.NumFacture(line.Length);
                            break;
                        }
                    case "C":
                        {
                            length = PositionRsfAceC.NumFacture(line.Length);
                            break;
                        }
                    case "H":
                        {
                            length = PositionRsfAceH.NumFacture(line.Length);
                            break;
                        }
                    case "L":
                        {
                            length = PositionRsfAceL.NumFacture(line.Length);
                            break;
                        }
                    case "M":
                        {
                            length = PositionRsfAceM.NumFacture(line.Length);
                            break;
                        }
                    case "P":
                        {
                            length = PositionRsfAceP.NumFacture(line.Length);
                            break;
                        }
                    default:
                        // Skips the line entirely, so it is neither added to the result nor
                        // length-checked later.
                        continue;
                }

                // The date compared is from the last A line seen, so B, C, H, L, M and P lines
                // that follow an A line inside the window are cut too.
                if (parsedDate_DemarreSurFacture.Date >= new DateTime(2022, 1, 1).Date && parsedDate_DemarreSurFacture.Date < new DateTime(2022, 3, 1).Date)
                {
                    def.Add(line.Substring(0, length));
                }
                else
                {
                    def.Add(line);
                }
            }

            return def;
        }

        /// <summary>
        /// Streams records from the JSON file and hands each one to funcToRun. Returns the number
        /// of records read, and rethrows any handler failure after logging it. The finally block
        /// always frees the two RSA services and forces a garbage collection, even on failure.
        /// </summary>
        private async Task<long> RunControls(string fic2process, string uid, string idperiode, string FinessEpmsi, RecordHandler funcToRun)
        {
            try
            {
                // Resets this uid's counter to 0 whether or not it exists, so AddStatus starts
                // each run with totalDone at 0.
                _statusCount.AddOrUpdate(uid, 0, (key, oldValue) => 0);

                var processorCount = Environment.ProcessorCount;
                // One processor is left free when there are several. For example, 8 processors
                // give a bulkhead of 7, and 1 processor gives 1.
                var maxParallelization = processorCount > 1 ? processorCount - 1 : 1;

                var bulkheadPolicy = Policy.Bulkhead(maxParallelization);

                long count = 0;
                var records = _dh.GetDataFromJonFile(fic2process);
                await foreach (var recA in records)
                {
                    count++;
                    // Execute returns the handler's task, and that task is awaited before the next
                    // record is read, so records are handled one at a time in file order.
                    await bulkheadPolicy.Execute(async () => await funcToRun(recA, uid, idperiode, FinessEpmsi)).ConfigureAwait(false);
                    // Logs progress every 1000 records, for example at counts 1000, 2000 and so
                    // on.
                    if (count % 1000 == 0)
                    {
                        _log.LogWarning(string.Format("Process, uidTrans={0}, start_check_line={1}", uid, count));
                    }
                }

                return count;
            }
            catch (Exception ex)
            {
                _log.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                throw;
            }
            finally
            {
                genrsaMS.RsaService.freersa2022();
                genrsaMS.RsaService.freersa2023();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Discards this uid's counter. A missing key is ignored, so calling it twice is harmless.
        /// </summary>
        private void RemoveStatusCount(string uid)
        {
            long count;
            _statusCount.TryRemove(uid, out count);
        }
    }
}

/*
 * Builds a zipped JSON log of verification statuses for one uid and batches incoming statuses
 * toward the temp database. ProcessVerifStatus adds each status to the shared verifStatusBag and
 * hands the bag to tempDb once the batch size is reached. ProcessResLog has tempDb write the log,
 * zips it, stores the zip through tempDb and copies it to the caller's path.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Polly;
using QuickType.SejoursLamda;
using SharedCommon;
using static System.Net.Mime.MediaTypeNames;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursLamdaMcoProcess
    {
        #region private
        /// <summary>
        /// Returns true only when every step succeeds. Any exception is logged and reported as
        /// false instead of being thrown.
        /// </summary>
        private async Task<bool> ProcessResLog(string uid,
                                               string champs,
                                               string processType,
                                               string finess,
                                               string idperiode,
                                               string resLogGZip)
            {
            try
            {
                logger.LogWarning("passage par SejoursLamdaMcoProcess pour uid: " + uid + " et started");
                // Each champs, processType and uid combination gets its own folder under the temp
                // path.
                var workingFolder = System.IO.Path.Combine(Path.GetTempPath(), "sejLam_temp", champs, processType, uid);

                        if (!Directory.Exists(workingFolder))
                        {
                            Directory.CreateDirectory(workingFolder);
                        }
                //creation du fichier log

                await tempDb.CreateLogFromVerifStatus(uid,
                                    Path.Combine(workingFolder, finess + "_" + idperiode.Replace(".", "_") + "_log_" + uid + ".json")).ConfigureAwait(false);
                // For finess "F1", idperiode "1.2" and uid "u", the dot becomes an underscore,
                // giving F1_1_2_log_u.zip next to F1_1_2_log_u.json.
                string fulltxt = Path.Combine(workingFolder, finess + "_" + idperiode.Replace(".", "_") + "_log_" + uid + ".zip");

                // Create mode makes a new file, so a zip left over from an earlier run with the
                // same uid is deleted first. The using block must
                // close before SaveToDb and File.Copy, because the archive is only complete once
                // it is disposed.
                File.Delete(fulltxt);
                using (var archive = ZipFile.Open(fulltxt, ZipArchiveMode.Create))
                {
                    archive.CreateEntryFromFile(Path.Combine(workingFolder, finess + "_" + idperiode.Replace(".", "_") + "_log_" + uid + ".json"),
                                                finess + "_" + idperiode.Replace(".", "_") + "_log_" + uid + ".json", CompressionLevel.Fastest);
                }

                // The zip is stored under the uid followed by "Log".
                await tempDb.SaveToDb(uid + "Log", Path.Combine(workingFolder, finess + "_" + idperiode.Replace(".", "_") + "_log_" + uid + ".zip")).ConfigureAwait(false);
                // Without the overwrite flag, File.Copy throws if resLogGZip already exists, which
                // leads to the catch and a false result.
                File.Copy(fulltxt, resLogGZip);


                        return true;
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
            }

        /// <summary>
        /// Unlike ProcessResLog, this method logs errors and then rethrows them to the caller.
        /// </summary>
        private async Task ProcessVerifStatus(VerifStatus status)
        {
            try
            {
                verifStatusBag.Add(status);
                // If the uid is not in pendingUploads, nbLignes stays 0.
                pendingUploads.TryGetValue(status.UidTraitement, out long nbLignes);
                // Min caps the value at 10000 and Max raises it to 10000, so any nbLignes gives
                // 10000. For example, 5,000,000 / 100 = 50000, which is capped to 10000.
                long batchSize = Math.Max(Math.Min(nbLignes / 100L, 10000L), 10000L);
                if (verifStatusBag.Count >= batchSize)
                {
                    await tempDb.SaveVerifStatusToDb(verifStatusBag, batchSize, false).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + "\n" + ex.StackTrace);
                throw;
            }
        }
        #endregion 
        }
    }

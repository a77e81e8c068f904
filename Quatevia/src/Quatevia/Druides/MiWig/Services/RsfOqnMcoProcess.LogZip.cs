/*
 * Zips a run's verification log, stores it in the database and copies it out, and buffers incoming
 * verification statuses for batched saving through the shared temp database helper.
 */
using CacheManager.Core;
using Microsoft.Extensions.Logging;
using QuickType;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Remoting;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class RsfOqnMcoProcess
    {
        /// <summary>
        /// Any exception is logged and turns into false rather than propagating.
        /// </summary>
        public async Task<bool> CreateLogZipFileAsync(string uid, string finess, string idperiode, string processType, string champs, string resLogGZip, string hatuid)
        {
            logger.LogWarning("DEBUT " + uid + " début création log");
            try
            {

                string tempFolder = Path.Combine(Path.GetTempPath(), "Log", champs, processType, hatuid, uid);
                if (!Directory.Exists(tempFolder))
                {
                    Directory.CreateDirectory(tempFolder);
                }

                // The spreadsheet must be written here first because the zip step below reads it
                // from disk.
                await tempDb.CreateLogFromVerifStatus(uid, Path.Combine(tempFolder, finess + "-" + idperiode.Replace("-", "-") + "-" + uid + "-fichier.xlsx")).ConfigureAwait(false);

                string logfileZip = Path.Combine(tempFolder, finess + "-" + idperiode.Replace("-", "-") + "-" + uid + "-LOG.zip");
                // Create mode fails if the zip already exists, so rerunning the same uid without
                // clearing the folder returns false.
                using (ZipArchive archive = ZipFile.Open(logfileZip, ZipArchiveMode.Create))
                {
                    archive.CreateEntryFromFile(Path.Combine(tempFolder, finess + "-" + idperiode.Replace("-", "-") + "-" + uid + "-fichier.xlsx"), finess + "-" + idperiode.Replace("-", "-") + "-" + uid + "-fichier.xlsx", CompressionLevel.Fastest);
                }

                // sauver le fichier dans la BD
                await tempDb.SaveToDb(uid + "-Fichier", logfileZip).ConfigureAwait(false);

                // placer le fichier compressé à l'endroit habituel
                File.Copy(logfileZip, resLogGZip);

                tempFolder = null;
                logfileZip = null;

            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
            finally
            {
                // lance garbage collector
                GC.Collect();
                // Runs on both success and failure paths.
                GC.WaitForPendingFinalizers();
            }
            return true;
        }

        public async Task HandleVerifStatusAsync(SharedCommon.VerifStatus m)
        {

            try
            {

                verifStatuses.Add(m);
                // A run with no counter leaves nbrfiles at 0.
                counters.TryGetValue(m.UidTraitement, out long nbrfiles);

                // The result is always 10000: for 5,000,000 files, 50,000 is capped to 10000, and
                // for 0 files the floor gives 10000.
                long nbrlist = Math.Max(Math.Min(nbrfiles / 100, 10000), 10000);

                if (verifStatuses.Count >= nbrlist)
                {
                    await tempDb.SaveVerifStatusToDb(verifStatuses, nbrlist, false).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + Environment.NewLine + ex.StackTrace);
                // Rethrows so the caller still sees the failure after logging.
                throw;
            }

        }

    }
}

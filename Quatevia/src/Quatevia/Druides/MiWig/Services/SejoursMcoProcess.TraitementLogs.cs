/*
 * Handles the log output of a processing run. One method exports a run's verification results from
 * the temporary database into a SQLite file, zips it into a per-run temp folder and copies the
 * archive to a requested path. The other method buffers published verification statuses in
 * verifStatuses and hands them to the temporary database in batches. Both methods work through the
 * shared tempDb and logger fields of the partial class.
 */
using System;
using System.IO.Compression;
using System.Threading.Tasks;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using QuickType.Sejours;
using SharedAce;
using SharedAtuMcoDgf;
using SharedCommon;
using SharedDatexpCarTCellsPatientMcoDgf;
using SharedDatexpCarTCellsSuiviMcoDgf;
using SharedDatexpDmIntraGhsMcoDgf;
using SharedDatexpImmunoMcoDgf;
using SharedDatexpMedCancerMcoDgf;
using SharedDipMcoDgf;
using SharedDmiMcoDgf;
using SharedFsLac;
using SharedFsMonkeyPox;
using SharedFsPcr;
using SharedFsPpco;
using SharedFsRihnd;
using SharedFsRihnp;
using SharedFsSmur;
using SharedFsUsmp;
using SharedFsVaccin;
using SharedIumMcoDgf;
using SharedIvgMcoDgf;
using SharedMedCancerMcoDgf;
using SharedMedMcoDgf;
using SharedPieMcoDgf;
using SharedPorgMcoDgf;
using SharedRss;
using SharedTransMcoDgf;
using Formatting = Newtonsoft.Json.Formatting;
using static Quatevia.Druides.MiWig.Services.SejoursMcoProcess.Constants;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursMcoProcess
    {
        /// <summary>
        /// Returns true only when every step succeeds; any exception is logged and becomes false
        /// rather than propagating. File names are finess + "_" + idperiode +
        /// NOM_FICHIER_LOG_SQLITE + uid + extension, with dots in idperiode turned into
        /// underscores, so "A.1" becomes "A_1".
        /// </summary>
        private async Task<bool> FillTraitementLogsGzip(string uid, string 
            champs, string processType, string finess, string idperiode,
            string resLogGZip)
        {
            try
            {
                string destFolder;
                string destFile;
                logger.LogWarning("Can't get log from database" + uid + "getting from sqlite file");

                // Keeps each uid's files in their own folder under the system temp path, grouped
                // by champs and process type.
                destFolder = Path.Combine(Path.GetTempPath(), TMPLOGSFOLDER, champs,
                                processType, uid);
                if (!Directory.Exists(destFolder))
                {
                    Directory.CreateDirectory(destFolder);
                }

                // on recupere un dernier verif status
                await tempDb.WriteResultsSqliteAsync(uid,
                    Path.Combine(destFolder, finess + "_" +
                        idperiode.Replace(".", "_") + NOM_FICHIER_LOG_SQLITE + uid + SQLITE_EXT)).ConfigureAwait(false);

                destFile = Path.Combine(destFolder, finess + "_" +
                        idperiode.Replace(".", "_") + NOM_FICHIER_LOG_SQLITE + uid + ZIP_EXT);

                // Create mode opens the archive as a new file, so a zip left with the same name by
                // an earlier call makes this throw and the method return false.
                using (var zipFile = ZipFile.Open(destFile, ZipArchiveMode.Create))
                {
                    // The entry keeps the SQLite file's own name at the archive root.
                    zipFile.CreateEntryFromFile(Path.Combine(destFolder, finess + "_" +
                            idperiode.Replace(".", "_") + NOM_FICHIER_LOG_SQLITE + uid + SQLITE_EXT), 
                        finess + "_" +
                            idperiode.Replace(".", "_") + NOM_FICHIER_LOG_SQLITE + uid + SQLITE_EXT,
                        CompressionLevel.Fastest);
                }

                // Records the zip under the key uid + "_zip".
                await tempDb.SaveToDb(uid + "_zip", destFile)
                    .ConfigureAwait(false);

                // File.Copy without the overwrite flag throws if resLogGZip already exists, which
                // also ends in false.
                File.Copy(destFile, resLogGZip);

                destFolder = null;
                destFile = null;
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + "\r\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                // Runs on both success and failure, after the zip handle has been disposed.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            return true;
        }

        public async Task PublishVerifStatus(VerifStatus VerifStatus)
        {
            try
            {
                verifStatuses.Add(VerifStatus);
                // A uid missing from pendingFileKeys leaves oldTotal at 0.
                pendingFileKeys.TryGetValue(VerifStatus.UidTraitement, out var oldTotal);
                // Min caps the value at 10000 and Max then floors it at 10000, so every oldTotal
                // gives 10000: 0 gives Max(0, 10000), and 5,000,000 gives Min(50000, 10000).
                long bulkNumber = Math.Max(Math.Min(oldTotal / 100, 10000), 10000);

                if (verifStatuses.Count < bulkNumber)
                {
                    return;
                }

                await tempDb.FillInWithRecords(verifStatuses,
                    bulkNumber, false).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message + "\r\n" + ex.StackTrace);
                // Rethrows, unlike the export method, so the caller sees the failure.
                throw;
            }
        }
    }
}

namespace Quatevia.Druides.MiWig.Services
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    using ApiTransmissions.Models.TransmitSteps;

    using Quatevia.Security.Cryptography;

    using Microsoft.Extensions.Logging;

    public partial class SejoursMcoProcess
    {
        /// <summary>
        /// Write encrypted USMP sejours file 
        /// </summary>
        /// <param name="uid">Unique Id</param>
        /// <param name="outputfile">output filename</param>
        /// <returns>Success or not</returns>
        private async Task<bool> WriteSejourssUsmpFileAsync(string uid, string outputfile)
        {
            // Any exception from the database read is logged and reported as false, so callers see
            // a missing or failed file the same way as an unsuccessful read.
            try
            {
                return await this.transmitDb.GetByteArrayFromDb($"{uid}_MCO_USM_SEJOURS.txt", outputfile).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.logger.LogError($"{ex.Message}\n{ex.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Write encrypted PORG sejours file 
        /// </summary>
        /// <param name="uid">Unique Id</param>
        /// <param name="outputfile">output filename</param>
        /// <returns>Success or not</returns>
        private async Task<bool> WriteSejourssPorgFileAsync(string uid, string outputfile)
        {
            try
            {
                // The source entry name differs from the USMP writer only by the PDO segment; both
                // are keyed by uid so files from different runs stay apart.
                return await this.transmitDb.GetByteArrayFromDb($"{uid}_MCO_PDO_SEJOURS.txt", outputfile).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.logger.LogError($"{ex.Message}\n{ex.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Write encrypted MED sejours with AU file 
        /// </summary>
        /// <param name="uid">Unique Id</param>
        /// <param name="outputfile">output filename</param>
        /// <returns>Success or not</returns>
        private async Task<bool> WriteSejourssMedAuFileAsync(string uid, string outputfile)
        {
            try
            {
                return await this.transmitDb.GetByteArrayFromDb($"{uid}_MED_AU_SEJOURS.txt", outputfile).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.logger.LogError($"{ex.Message}\n{ex.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Write encrypted MED sejours with exhaustivity file 
        /// </summary>
        /// <param name="uid">Unique Id</param>
        /// <param name="outputfile">output filename</param>
        /// <returns>Success or not</returns>
        private async Task<bool> WriteSejourssMedExhFileAsync(string uid, string outputfile)
        {
            try
            {
                return await this.transmitDb.GetByteArrayFromDb($"{uid}_MED_EXH_SEJOURS.txt", outputfile).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.logger.LogError($"{ex.Message}\n{ex.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Do all process : save data to DB, checks records, return
        /// controls step, create required temporary files, compute
        /// data counter and transmit step
        /// </summary>
        /// <param name="uid">Unique Id</param>
        /// <param name="champs">champs</param>
        /// <param name="processType">processType</param>
        /// <param name="resLogGZip">log output</param>
        /// <param name="resFileCounter">data counter output</param>
        /// <param name="file">Sejours file</param>
        /// <param name="fileDatexp">Datexp dmi file</param>
        /// <param name="idperiode">IdPeriod</param>
        /// <param name="finess">Health Institution Finess</param>
        /// <param name="categorie">Category</param>
        /// <param name="versionAppli">Version</param>
        /// <returns>StepEnum</returns>
        public async Task<StepEnum> Process(
                                            string file,
                                            string fileDatexp,
                                            string uid,
                                            string idperiode,
                                            string finess,
                                            string champs,
                                            string processType,
                                            string categorie,
                                            string versionAppli,
                                            string resLogGZip,
                                            string resFileCounter)
        {
            // UNDEFINED is kept when the log archive failed; CONTROLS_FAULTED is returned when
            // nothing was loaded or when an exception reaches the catch block.
            StepEnum result = StepEnum.UNDEFINED;

            try
            {
                this.logger.LogWarning(new string('*', 80));
                this.logger.LogWarning($"--- SejoursMcoProcess.Process - uid: {uid} - BEGIN");

                // Generate a temporary key
                SecurityUtilsQuatevia.AesNewKeyGen();

                var watch = new Stopwatch();
                watch.Start();

                // Clears any key left pending for this uid before a new run, so a key from an
                // earlier attempt is not reused with the data loaded below.
                this.ForgetPendingKey(uid);

                // Remove DB records for uid
                await this.tempDb.RemoveFromDbByRecordType("SEJ").ConfigureAwait(false);

                // Remove temporary files and directories
                var outputdir = Path.Combine(Path.GetTempPath(), "Output", champs, processType);
                // The output directory is shared per champs and processType, not per uid, so every
                // earlier run's files for that pair are deleted here.
                if (Directory.Exists(outputdir))
                {
                    Directory.Delete(outputdir, true);
                }

                // Old log and counter outputs are removed first so that a run stopping early
                // leaves no stale file that looks like a result of this run.
                if (File.Exists(resLogGZip))
                {
                    File.Delete(resLogGZip);
                }

                if (File.Exists(resFileCounter))
                {
                    File.Delete(resFileCounter);
                }

                // Get data from sejours file and save it in DB
                var count = await this.RunRecordFilesAsync(this.Launching, uid, finess, idperiode, file, fileDatexp)
                                       .ConfigureAwait(false);

                this.logger.LogWarning($"--- SejoursMcoProcess.Process - uid: {uid} - SaveFlatfileToDbAsync exit");

                // A zero or negative line count means nothing usable was loaded, so controls are
                // marked faulted and every later step is skipped.
                if (count <= 0)
                {
                    result = StepEnum.CONTROLS_FAULTED;
                }
                else
                {
                    result = StepEnum.CONTROLS_STARTED;
                }

                // Each branch below only moves the result forward: CONTROLS_ENDED after the log
                // archive, then TRANSMIT_POSSIBLE or TRANSMIT_IMPOSSIBLE after the period process.
                if (result == StepEnum.CONTROLS_STARTED)
                {
                    // Save verification application status
                    await this.tempDb.FillInWithRecords(this.verifStatuses, 0, true).ConfigureAwait(false);

                    this.logger.LogWarning($"--- SejoursMcoProcess.Process - uid: {uid} - SaveFlatfileToDbAsync SaveVerifStatusToDb exit");

                    // Indexes creation
                    await this.tempDb.RazIndexes().ConfigureAwait(false);

                    // Indexes are dropped and rebuilt after the bulk load and before the controls,
                    // so the control queries run against indexes matching the newly inserted rows.
                    await this.tempDb.CreateIndexes().ConfigureAwait(false);

                    this.logger.LogWarning($"--- SejoursMcoProcess.Process - uid: {uid} - SaveFlatfileToDbAsync CreateIndexes exit");

                    // Do some controls
                    var bok = await this.FillTraitementLogsGzip(
                        uid,
                        champs,
                        processType,
                        finess,
                        idperiode,
                        resLogGZip).ConfigureAwait(false);

                    if (bok)
                    {
                        this.logger.LogWarning($"--- SejoursMcoProcess.Process - uid: {uid} - PerformControlsAsync bok");

                        // Controls count as ended even if nothing can be transmitted; the transmit
                        // outcome is decided separately below.
                        result = StepEnum.CONTROLS_ENDED;

                        // Check if there are any records where APPLI = OK. If not, we're in no file situation.
                        bok = await this.tempDb.OkRecordsSetNotEmpty(uid).ConfigureAwait(false);

                        if (bok)
                        {
                            // Possibility to create zip file
                            bok = await this.SejoursMco(uid, categorie, idperiode, versionAppli, finess, champs, processType).ConfigureAwait(false);

                            // The data counter file is written only when the period process
                            // succeeded, so resFileCounter exists only for TRANSMIT_POSSIBLE.
                            if (bok)
                            {
                                this.logger.LogWarning($"--- SejoursMcoProcess.Process - uid: {uid} - PerformControlsAsync bok CreatesFilesAsync");

                                result = StepEnum.TRANSMIT_POSSIBLE;

                                // Create DataCounter files
                                await this.tempDb.CreateDataCounterFromVerifStatus(uid, champs, processType, finess, idperiode, resFileCounter);
                            }
                            else
                            {
                                result = StepEnum.TRANSMIT_IMPOSSIBLE;
                            }
                        }
                        else
                        {
                            // There are no elligible data for transmission
                            result = StepEnum.TRANSMIT_IMPOSSIBLE;
                        }
                    }
                    else
                    {
                        // A failed log archive does not fault the run; it falls back to UNDEFINED
                        // and the uid records are still removed below.
                        result = StepEnum.UNDEFINED;
                    }
                }
                else
                {
                    result = StepEnum.CONTROLS_FAULTED;
                }

                // Key and uid records are cleared on the normal path here and again in the catch
                // block, so each exit leaves neither behind.
                this.ForgetPendingKey(uid);

                // Finally, remove records of uid from DB
                await this.tempDb.RemoveFromDb(uid).ConfigureAwait(false);

                var ts = watch.Elapsed;
                // Milliseconds are printed with at least two digits, so 1.5 seconds appears as
                // 0h00m01.500s and 1.05 seconds as 0h00m01.50s.
                var elapsedTime = string.Format("{0}h{1:00}m{2:00}.{3:00}s", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds);

                this.logger.LogWarning($"--- SejoursMcoProcess.Process - uid: {uid} ---> Execution time: {elapsedTime}");
                this.logger.LogWarning($"--- SejoursMcoProcess.Process - uid: {uid} - return result: {result}");
            }
            catch (Exception ex)
            {
                // Cleanup runs before logging; if RemoveFromDb throws here, the exception leaves
                // Process instead of returning CONTROLS_FAULTED.
                this.ForgetPendingKey(uid);

                await this.tempDb.RemoveFromDb(uid).ConfigureAwait(false);

                this.logger.LogError($"{ex.Message}\n{ex.StackTrace}");

                // Any exception in the run, including a failure while deleting the old output
                // files, is reported as CONTROLS_FAULTED.
                result = StepEnum.CONTROLS_FAULTED;
            }

            return result;
        }
    }
}

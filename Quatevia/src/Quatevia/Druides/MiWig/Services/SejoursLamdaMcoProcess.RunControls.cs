/*
 * Runs one control pass for an upload identified by uid and reports the outcome as a StepEnum.
 * RunControlsAsync first clears earlier state: the pending upload, temp records of one record
 * type, the working directory and both output files. It then passes the file to
 * StockageinLamdaAsync with ProcessInfosAsync as the batch callback. A positive count leads on to
 * saving verification status, rebuilding indexes, processing the result log and building an
 * archive. The status moves from CONTROLS_STARTED to CONTROLS_ENDED, then to TRANSMIT_POSSIBLE or
 * TRANSMIT_IMPOSSIBLE, while failures give CONTROLS_FAULTED or UNDEFINED.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Quatevia.Security.Cryptography;
using ApiTransmissions.Models.TransmitSteps;
using Microsoft.Extensions.Logging;

namespace Quatevia.Druides.MiWig.Services
{
  public partial class SejoursLamdaMcoProcess
  {
    /// <summary>
    /// Forms the key by appending a fixed suffix to uid and passes it with outputfile to
    /// transmitDb.GetByteArrayFromDb, returning that call's bool; any exception is logged with
    /// message and stack trace and becomes false, so callers never see a throw.
    /// </summary>
    private async Task <bool> GetByteArrayFromDb1Async(string uid, string outputfile)
    {
      try
      {
        return await this.transmitDb.GetByteArrayFromDb(uid + StringTable.StringLookup.Lookup(128756), outputfile).ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        this.logger.LogError(ex.Message + StringTable.StringLookup.Lookup(88330) + ex.StackTrace, Array.Empty<object>());
        return false;
      }
    }
    /// <summary>
    /// Works like GetByteArrayFromDb1Async, differing only in the suffix appended to uid.
    /// </summary>
    private async Task <bool> GetByteArrayFromDb2Async(string uid, string outputfile)
    {
      try
      {
        return await this.transmitDb.GetByteArrayFromDb(uid + StringTable.StringLookup.Lookup(128778), outputfile).ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        this.logger.LogError(ex.Message + StringTable.StringLookup.Lookup(88330) + ex.StackTrace, Array.Empty<object>());
        return false;
      }
    }
    /// <summary>
    /// Works like GetByteArrayFromDb1Async, differing only in the suffix appended to uid.
    /// </summary>
    private async Task <bool> GetByteArrayFromDb3Async(string uid, string outputfile)
    {
      try
      {
        return await this.transmitDb.GetByteArrayFromDb(uid + StringTable.StringLookup.Lookup(128802), outputfile).ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        this.logger.LogError(ex.Message + StringTable.StringLookup.Lookup(88330) + ex.StackTrace, Array.Empty<object>());
        return false;
      }
    }
    /// <summary>
    /// Works like GetByteArrayFromDb1Async, differing only in the suffix appended to uid.
    /// </summary>
    private async Task <bool> GetByteArrayFromDb4Async(string uid, string outputfile)
    {
      try
      {
        return await this.transmitDb.GetByteArrayFromDb(uid + StringTable.StringLookup.Lookup(156816), outputfile).ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        this.logger.LogError(ex.Message + StringTable.StringLookup.Lookup(88330) + ex.StackTrace, Array.Empty<object>());
        return false;
      }
    }
    public async Task<StepEnum> RunControlsAsync(string uid, string champs, string processType, string resLogGZip, string resFileCounter, string file, string idperiode, string finess, bool fusion, string categorie, string versionAppli)
    {
      // Stays UNDEFINED when ProcessResLog reports failure, so that outcome is distinct from
      // CONTROLS_FAULTED.
      StepEnum stepEnum = StepEnum.UNDEFINED;
      try
      {
        this.logger.LogWarning(new string('*', 80), Array.Empty<object>());
        this.logger.LogWarning(StringTable.StringLookup.Lookup(53744) + uid + (StringTable.StringLookup.Lookup(131134)), Array.Empty<object>());
        // A new AES key is generated at the start of every run, before any data is stored.
        SecurityUtilsQuatevia.AesNewKeyGen();
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();
        // Clearing the pending upload and temp records of this record type first means the run
        // starts without entries left from an earlier run.
        this.RemovePendingUpload(uid);
        await this.tempDb.RemoveFromDbByRecordType(StringTable.StringLookup.Lookup(73350)).ConfigureAwait(false);
        // The work directory sits under the system temp path, keyed by champs and processType;
        // deleting it recursively, along with the two output files, leaves nothing stale for
        // ProcessResLog or the counter step to pick up.
        string workDir = Path.Combine(Path.GetTempPath(), StringTable.StringLookup.Lookup(107478), champs, processType);
        if (Directory.Exists(workDir))
        {
          Directory.Delete(workDir, true);
        }
        if (File.Exists(resLogGZip))
        {
          File.Delete(resLogGZip);
        }
        if (File.Exists(resFileCounter))
        {
          File.Delete(resFileCounter);
        }
        // The returned count decides the branch: for example 0 gives CONTROLS_FAULTED, and the
        // whole control block below is skipped.
        long counterExecResult = await this.StockageinLamdaAsync(new BatchWorkFunc(this.ProcessInfosAsync), uid, finess, fusion, idperiode, file).ConfigureAwait(false);
        this.logger.LogWarning(StringTable.StringLookup.Lookup(53744) + uid + (StringTable.StringLookup.Lookup(131182)), Array.Empty<object>());
        if (counterExecResult > 0L)
        {
          stepEnum = StepEnum.CONTROLS_STARTED;
        }
        else
        {
          stepEnum = StepEnum.CONTROLS_FAULTED;
        }
        if (stepEnum == StepEnum.CONTROLS_STARTED)
        {
          // Verification status is saved before the indexes are dropped and recreated, in that
          // order, ahead of result-log processing.
          await this.tempDb.SaveVerifStatusToDb(this.verifStatusBag, 0L, true).ConfigureAwait(false);
          this.logger.LogWarning(StringTable.StringLookup.Lookup(53744) + uid + (StringTable.StringLookup.Lookup(131226)), Array.Empty<object>());
          await this.tempDb.RazIndexes().ConfigureAwait(false);
          await this.tempDb.CreateIndexes().ConfigureAwait(false);
          this.logger.LogWarning(StringTable.StringLookup.Lookup(53744) + uid + (StringTable.StringLookup.Lookup(131270)), Array.Empty<object>());
          if (await this.ProcessResLog(uid, champs, processType, finess, idperiode, resLogGZip).ConfigureAwait(false))
          {
            this.logger.LogWarning(StringTable.StringLookup.Lookup(53744) + uid + (StringTable.StringLookup.Lookup(131310)), Array.Empty<object>());
            stepEnum = StepEnum.CONTROLS_ENDED;
            // CONTROLS_ENDED is only interim: without OK records, or if archive building fails,
            // the result becomes TRANSMIT_IMPOSSIBLE.
            if (await this.tempDb.OkRecordsSetNotEmpty(uid).ConfigureAwait(false))
            {
              if (await this.BuildArchiveAsync(uid, champs, processType, categorie, versionAppli, finess, idperiode, fusion).ConfigureAwait(false))
              {
                this.logger.LogWarning(StringTable.StringLookup.Lookup(53744) + uid + (StringTable.StringLookup.Lookup(131350)), Array.Empty<object>());
                stepEnum = StepEnum.TRANSMIT_POSSIBLE;
                // The counter file is produced only on the TRANSMIT_POSSIBLE path.
                await this.tempDb.CreateDataCounterFromVerifStatus(uid, champs, processType, finess, idperiode, resFileCounter);
              }
              else
              {
                stepEnum = StepEnum.TRANSMIT_IMPOSSIBLE;
              }
            }
            else
            {
              stepEnum = StepEnum.TRANSMIT_IMPOSSIBLE;
            }
          }
          else
          {
            stepEnum = StepEnum.UNDEFINED;
          }
        }
        else
        {
          stepEnum = StepEnum.CONTROLS_FAULTED;
        }
        // This cleanup runs on every path that does not throw, whatever the status; the catch
        // block repeats it.
        this.RemovePendingUpload(uid);
        await this.tempDb.RemoveFromDb(uid).ConfigureAwait(false);
        stopwatch.Stop();
        TimeSpan elapsed = stopwatch.Elapsed;
        // Elapsed time is split into hours, minutes, seconds and milliseconds; for example, 62.5
        // seconds gives 0, 1, 2 and 500.
        string elapsedTime = string.Format(StringTable.StringLookup.Lookup(155950), elapsed.Hours, elapsed.Minutes, elapsed.Seconds, elapsed.Milliseconds);
        this.logger.LogWarning(StringTable.StringLookup.Lookup(53744) + uid + (StringTable.StringLookup.Lookup(131450)) + elapsedTime, Array.Empty<object>());
        this.logger.LogWarning(string.Format(StringTable.StringLookup.Lookup(131480), uid, stepEnum), Array.Empty<object>());
        return stepEnum;
      }
      catch (Exception ex)
      {
        // On any exception the same cleanup runs, then the error is logged and CONTROLS_FAULTED is
        // returned.
        this.RemovePendingUpload(uid);
        await this.tempDb.RemoveFromDb(uid).ConfigureAwait(false);
        this.logger.LogError(ex.Message + StringTable.StringLookup.Lookup(88330) + ex.StackTrace, Array.Empty<object>());
        stepEnum = StepEnum.CONTROLS_FAULTED;
      }
      return stepEnum;
    }
  }
}

using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Polly;
using QuickType.SejoursLamda;

namespace Quatevia.Druides.MiWig.Services
{
    /// <summary>
    /// Process converting MCO stays into Lamda (Sejours) data.
    /// </summary>
    public partial class SejoursLamdaMcoProcess
    {
        /// <summary>
        /// Work executed for each stay record read from the file to process.
        /// </summary>
        private delegate Task BatchWorkFunc(InfosSejoursLamda rec, string traitementId, string anneeTraitement, string periodeTraitement, string FinessEpmsi, bool fusion);

        /// <summary>
        /// Reads the stay records of a file and runs the given work on each of them, limiting concurrency with a bulkhead policy.
        /// </summary>
        /// <remarks>
        /// **Process Flow:**
        /// 1. Resets the counter entry of the given uid
        /// 2. Splits idperiode on '-' to extract annee and periode
        /// 3. Sizes the bulkhead from the processor count minus one (at least one)
        /// 4. Runs the work for each record read from the file
        /// 5. Logs a warning every 1000 records
        /// 6. Releases the RSA resources and forces a garbage collection at the end
        /// </remarks>
        /// <param name="funcToRun">Work to execute for each record, taking (record, uid, annee, periode, FinessEpmsi, fusion)</param>
        /// <param name="uid">Identifier of the processing</param>
        /// <param name="FinessEpmsi">Finess number of the ePMSI</param>
        /// <param name="fusion">Fusion flag passed to the work</param>
        /// <param name="idperiode">Period key in format 'YYYY-PP'</param>
        /// <param name="fic2process">File holding the records to process</param>
        /// <returns>The number of records processed.</returns>
        private async Task<long> StockageinLamdaAsync(BatchWorkFunc funcToRun, string uid, string FinessEpmsi, bool fusion,string idperiode,string fic2process)
        {
            try
            {
                // Resets the counter of this uid to zero whether or not an entry already exists.
                pendingUploads.AddOrUpdate(uid, 0,(k,v)=>0);
                // Expects the 'YYYY-PP' form; without a '-' the index of tk[1] throws when the
                // first record is handled, and an empty file throws nothing.
                var tk = idperiode.Split('-');

                // Adjust the batch size based on the number of processors, leaving one free
                var batchSize = Environment.ProcessorCount - 1;
                // Clamps to at least one, so a single-processor machine (0) and a dual-processor
                // one (1) both get a bulkhead of 1; eight processors give 7.
                batchSize = batchSize > 1 ? batchSize : 1;
                var policy = Policy.Bulkhead(batchSize);
               
                long j = 0;

                await foreach (var item in helpers.GetDataFromJonFile(fic2process))
                {
                    j++;
                    // The synchronous bulkhead only wraps the call that creates the task, and the
                    // task is awaited before the next record is read, so records are handled one
                    // at a time and the limit never queues or rejects work.
                    await policy.Execute(() => funcToRun(item, uid, tk[0], tk[1], FinessEpmsi, fusion)).ConfigureAwait(false);
                    if (j % 1000 == 0)
                    {
                        logger.LogWarning($"LamdaProcess {uid} element  n° {j}");
                    }

                }

                return j;
            }
            catch (Exception e)
            {
                // Logs here and rethrows with the original stack so the caller still sees the
                // failure.
                logger.LogError(e.Message + "\n" + e.StackTrace);

                throw;
            }
            finally
            {
                // Runs on success and failure alike, so the RSA resources are released even when
                // reading or a handler throws.
                genRsaLamdaMS.RsaService.freersa2022();
                genRsaLamdaMS.RsaService.freersa2023();
                // Waiting for finalizers after the collection lets objects with finalizers release
                // their resources before returning.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
        }

    }
}

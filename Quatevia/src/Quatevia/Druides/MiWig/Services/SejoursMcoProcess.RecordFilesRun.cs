/*
 * Streams stay records from the main file, then from the Datexp file if it exists, and passes each
 * one to the supplied step with the run id, the year and period split from idperiode, and the
 * FINESS code. It returns the number of records read from both files. A per-uid counter is reset
 * before reading, progress is logged every thousand records, and RSA release calls plus a forced
 * garbage collection end every run.
 */
namespace Quatevia.Druides.MiWig.Services;

using System;
using System.IO;
using System.Threading.Tasks;
using genrsaMS;
using Microsoft.Extensions.Logging;
using Polly;
using QuickType.Sejours;

public partial class SejoursMcoProcess
{
    private delegate Task ProcessStep(object rec, string traitementId, string anneeTraitement, string periodeTraitement, string FinessEpmsi);

    private async Task<long> RunRecordFilesAsync(ProcessStep funcToRun, string uid, string FinessEpmsi, string idperiode, string fic2process, string ficDatexp2process)
    {
        try
        {
            // Resets the uid's entry to zero, adding it if it is absent.
            pendingFileKeys.AddOrUpdate(uid, 0L, (key, previous) => 0L);
            // "2023-05" yields "2023" and "05". Without a dash, periodeParts[1] throws when the
            // first record is processed.
            string[] periodeParts = idperiode.Split(new[] { '-' });

            // Calcul du nombre de coeurs pour la parallélisation
            int totalProcessors = Environment.ProcessorCount;
            // Leaves one core free: 8 cores give 7, and a single core gives 1.
            int maxConcurrencyLevel = totalProcessors > 1 ? totalProcessors - 1 : 1;
            // Configuration Polly Bulkhead Isolation
            var bulkheadPolicy = Polly.Policy
                .Bulkhead(maxConcurrencyLevel);
            long count = 0;

            // Traitement des séjours MCO
            await foreach (var rec in druidesHelpers.GetDataFromJonFile<InfosSejours>(fic2process))
            {
                count++;
                // The step's task is awaited before the next record is read, so records are
                // handled one at a time.
                await bulkheadPolicy.Execute(() => funcToRun(rec, uid, periodeParts[0], periodeParts[1], FinessEpmsi)).ConfigureAwait(true);

                if (count % 1000 == 0)
                {
                    logger.LogWarning(string.Format(StringTable.StringLookup.Lookup(131110),
                        uid, count));
                }
            }

            // Traitement des séjours Datexp MCO
            if (File.Exists(ficDatexp2process))
            {
                await foreach (var rec in druidesHelpers.GetDataFromJonFile<InfosDatexpSejours>(ficDatexp2process))
                {
                    // Counting continues from the main file's total, so the thousand-record log
                    // spans both files.
                    count++;
                    await bulkheadPolicy.Execute(() => funcToRun(rec, uid, periodeParts[0], periodeParts[1], FinessEpmsi)).ConfigureAwait(true);

                    if (count % 1000 == 0)
                    {
                        logger.LogWarning(string.Format(StringTable.StringLookup.Lookup(131110),
                            uid, count));
                    }
                }
            }

            return count;

        }
        catch (Exception ex)
        {
            logger.LogError(ex.Message + StringTable.StringLookup.Lookup(88330) + ex.StackTrace);
            // A bare throw keeps the original stack trace for the caller.
            throw;
        }
        finally
        {
            // Runs whether the run succeeds or throws.
            RsaService.freersa2022();
            RsaService.freersa2023();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}

/*
 * Streams records from a JSON file, then from an optional second JSON file, and passes each one to
 * the caller's callback along with the uid, the two parts of the period id, the FinessEpmsi value
 * and the dialyse flag. Each callback is awaited before the next record is read, so records are
 * handled in file order. The running row count is logged every 1000 rows and returned. Any failure
 * is logged and rethrown, and two RsaService release calls plus a forced garbage collection always
 * run at the end.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Polly;
using QuickType;
using SharedAnoHosp;
using SharedRsfMcoOqn;
using System.IO.Compression;
using System.Runtime.ExceptionServices;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class RsfOqnMcoProcess
    {
        private delegate Task ProgressReporter(object rec, string traitementId, string anneeTraitement, string periodeTraitement, string FinessEpmsi, bool dialyse);
        private async Task<long> RunRecordFilesAsync(ProgressReporter funcToRun, string uid, string FinessEpmsi, bool dialyse, string idperiode, string fic2process, string ficDatexp2process)
        {
            try
            {
                // Resets this uid's counter to 0 whether or not an entry already exists.
                counters.AddOrUpdate(uid, 0, (key, oldValue) => 0);
                // idperiode is expected as two parts joined by a hyphen: "2023-03" gives "2023"
                // and "03". Without a hyphen, reading PERIODE_TRT[1] throws as soon as a record is
                // processed.
                string[] PERIODE_TRT = idperiode.Split('-');
                int MaxDegreeOfParallelism = Environment.ProcessorCount;
                // One less than the processor count, but never below 1: 8 processors give 7, and 1
                // processor gives 1.
                int MaxDegreeOfParallelism05 = MaxDegreeOfParallelism > 1 ? MaxDegreeOfParallelism - 1 : 1;
                var bulkhead = Policy.Bulkhead(MaxDegreeOfParallelism05);
                long nbligneTraite = 0;
                IAsyncEnumerator<InfosRsfMcoOqn> enumerator2 =
            helpers.GetDataFromJonFile<InfosRsfMcoOqn>(fic2process).GetAsyncEnumerator();
                // The error is held here so the enumerator is disposed before the error
                // propagates.
                Exception exception = null;
                try
                {
                    while (await enumerator2.MoveNextAsync())
                    {
                        InfosRsfMcoOqn rec = enumerator2.Current;
                        await bulkhead.Execute(async () =>
                        {
                            await funcToRun(rec, uid, PERIODE_TRT[0], PERIODE_TRT[1], FinessEpmsi, dialyse);
                        }).ConfigureAwait(false);

                        nbligneTraite = nbligneTraite + 1;
                        if (nbligneTraite % 1000 == 0)
                        {
                            logger.LogWarning($"Action:{uid},Row:{nbligneTraite}");
                        }
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
                finally
                {
                    if (enumerator2 != null)
                        await enumerator2.DisposeAsync();
                }
                // ExceptionDispatchInfo rethrows the captured error with its original stack trace.
                if (exception != null)
                    ExceptionDispatchInfo.Capture(exception).Throw();

                // The second file is optional and skipped silently if it is absent. Its rows add
                // to the same count, so the returned value covers both files.
                if (File.Exists(ficDatexp2process))
                {
                    IAsyncEnumerator<InfosDatexpRsfMcoOqn> enumerator3 =
                        helpers.GetDataFromJonFile<InfosDatexpRsfMcoOqn>(ficDatexp2process).GetAsyncEnumerator();
                    Exception exception2 = null;
                    try
                    { 
                        while (await enumerator3.MoveNextAsync())
                        {
                            InfosDatexpRsfMcoOqn datexprec = enumerator3.Current;
                            await bulkhead.Execute(async () =>
                            {
                                await funcToRun(datexprec, uid, PERIODE_TRT[0], PERIODE_TRT[1], FinessEpmsi, dialyse);
                            }).ConfigureAwait(false);

                            nbligneTraite = nbligneTraite + 1;
                            if (nbligneTraite % 1000 == 0)
                            {
                                logger.LogWarning($"Action:{uid},Row:{nbligneTraite}");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        exception2 = ex;
                    }
                    finally
                    {
                        if (enumerator3 != null)
                            await enumerator3.DisposeAsync();
                    }

                    if (exception2 != null)
                        ExceptionDispatchInfo.Capture(exception2).Throw();
                }
                return nbligneTraite;
            }
            catch (Exception ex)
            {
                logger.LogError($"{ex.Message}\n{ex.StackTrace}");
                // A bare throw keeps the stack trace for the caller after logging.
                throw;
            }
            finally
            {
                // This cleanup runs on both success and failure. If it throws, its exception
                // replaces any exception already propagating from the body.
                try
                {
                    genRsaOqnMS.RsaService.freersa2022();
                    genRsaOqnMS.RsaService.freersa2023();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch (Exception ex)
                {
                    logger.LogError($"{ex.Message}\n{ex.StackTrace}");
                    throw;
                }
            }
        }
    }
}

/*
 * Builds the grouped RSF JSON output file and returns the aggregation errors found while building
 * it. It first deletes any earlier output, then fills shared dictionaries from the source files on
 * parallel tasks, all adding to one error list. It then looks for unattached RSF records and runs
 * the aggregation pass only while the error count stays below DruidesInfos.NbErrAgregMax. Finally
 * it compresses the result, and on every exit it clears the dictionaries, deletes the ANSI
 * temporary files and forces a garbage collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Common;
using DruidesClient.Models;
using DruidesClient.Properties;
using Newtonsoft.Json;
using SharedMedMcoDgf;

namespace DruidesClient.Services
{
    /// <summary>
    /// Per standardized nomenclature writing
    /// </summary>
    public partial class McoAgregerJsonSrv
    {
        /// <summary>
        ///     To access lock mechanism to avoid Concurrent Modification
        ///     See https://msdn.microsoft.com/en-us/library/system.collections.generic.list(v=vs.110).aspx
        /// </summary>
        private readonly object lockListRsu = new object();

        /// <summary>
        ///     Start asynchronous writing
        /// </summary>
        /// <param name="ficRsf"></param>
        /// <returns>the aggregation errors</returns>
        public async Task<List<Record>> WriteRsfOQN(string ficRsf)
        {
            // The start time is kept in _d0 for the timing recorded later through Tick.
            _d0 = DateTime.Now;
            var taskList = new List<Task>();

            // reinit lstErrAgreg for agregation error
            var lstErrAgreg = new List<Record>();

            // try delete file normocompressif

            if (File.Exists(McoInfos.RsfOqn.FichierRegroupRsf))
            {
                // Both the plain and the GZip outputs are removed up front, so an output from an
                // earlier run cannot survive if this run fails before writing.
                File.Delete(McoInfos.RsfOqn.FichierRegroupRsf);
            }
            if (File.Exists(McoInfos.RsfOqn.FichierRegroupRsfGZip))
            {
                File.Delete(McoInfos.RsfOqn.FichierRegroupRsfGZip);
            }

            // Every step below runs inside this try, so any failure ends up in the single wrapped
            // exception thrown by the catch, and the finally cleanup still runs.
            try
            {
                // set datastore dictionnary
                taskList.Add(Task.Run(() =>
                {
                    // RSS and RSF are filled in the same task, so the RSF fill always starts after
                    // the RSS fill has finished.
                    FillDictionnaryRss(ref lstErrAgreg);
                    FillDictionnaryRsf(ref lstErrAgreg);
                }));

                // UM loading runs on its own task, in parallel with the RSS/RSF task.
                taskList.Add(Task.Run(() =>
                {
                    FillDictionnaryUm(ref lstErrAgreg);
                }));

                // Each optional complementary or DATEXP dictionary is loaded only when its source
                // file exists; otherwise no task is added and that dictionary keeps whatever
                // content it already had.
                if (File.Exists(McoInfos.RsfOqn.Fichcomp.FichierMed))
                {
                    taskList.Add(Task.Run(() =>
                {
                    FillDictionnaryFichcompMed(ref lstErrAgreg);
                }));
                }

                if (File.Exists(McoInfos.RsfOqn.Fichcomp.FichierMedacan))
                {
                    taskList.Add(Task.Run(() =>
                {
                    FillDictionnaryFichcompMedAcan(ref lstErrAgreg);
                }));
                }

                if (File.Exists(McoInfos.RsfOqn.Datexp.FichierDmIntraGhs))
                {
                    taskList.Add(Task.Run(() =>
                    {
                        FillDictionnaryDatexpDmIntraGhs(ref lstErrAgreg);
                    }));
                }

                // All dictionaries must be complete before the unattached-record search and the
                // aggregation read them.
                await Task.WhenAll(taskList);

                // Recherche non rattachés rsf
                RechercheNonRattachesRsfOqn(ref lstErrAgreg);

                // search the thread we need to show the progress bars and information  
                // call me from a form1 , you have the context, you can to use it
                if (SynchronizationContext.Current != null)
                {
                    // When a synchronization context is present, such as a WinForms UI thread,
                    // progress updates can be posted back to it.
                    uiThreadScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                }
                else
                {
                    uiThreadScheduler = TaskScheduler.Current; // to try before "synchronizationContext as singleThreadSynchronizationContext" within McoAgregerJsonSrv constructor
                }

                // Serialize JSON and write to a file.
                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                {
                    // AgregAsync receives the current error count, presumably so it can count
                    // against the same limit. Blocking with Wait surfaces a failure as an
                    // AggregateException, which is why the catch prefers InnerException.
                    var lstRecFiltrerBig = Task.Run(async () => await AgregAsync(McoInfos.RsfOqn.FichierRegroupRsf,
                                                                                                                    lstErrAgreg.Count));
                    lstRecFiltrerBig.Wait();

                    lstErrAgreg.AddRange(lstRecFiltrerBig.Result);
                }

                // This is checked again after aggregation because AddRange can push the count over
                // the limit. For example, with a maximum of 5, a count of 3 before aggregation
                // plus 2 errors from aggregation gives 5, and the output becomes an empty array.
                if (lstErrAgreg.Count >= DruidesInfos.NbErrAgregMax)
                {
                    // delete en cas d'exception, écriture fichier erreurs vide.
                    if (File.Exists(McoInfos.RsfOqn.FichierRegroupRsf))
                    {
                        File.Delete(McoInfos.RsfOqn.FichierRegroupRsf);
                    }

                    // An empty JSON array "[]" is written in UTF-8 without BOM, so a valid but
                    // empty file still exists for the compression step.
                    using (var file = new StreamWriter(McoInfos.RsfOqn.FichierRegroupRsf, false, utf8WithoutBom))
                    using (var writer = new JsonTextWriter(file))
                    {
                        writer.WriteStartArray();
                        writer.WriteEndArray();
                    }
                }

                // compression 
                Compress.CompressFile(McoInfos.RsfOqn.FichierRegroupRsf,
                    Resource.extFileNamePrefix, true);

                // Records the elapsed time for the error-search step.
                Tick(ref time, Resource.rechercheErreurAgregation);

                return lstErrAgreg;

            }
            catch (Exception exc)
            {
                // The message combines two resource texts with the inner exception's message when
                // there is one, and the thrown exception does not keep the original as its
                // InnerException.
                throw new Exception(Resource.FileFormatException +
                                    Environment.NewLine +
                                    Resource.erreurAgregationJson +
                                    (exc.InnerException ?? exc).Message);
            }
            finally
            {
                // Runs on success and on failure alike, so the shared dictionaries never keep data
                // between calls.
                hsIumPorteeGlobale.Clear();// clean out the dictionary for carbage satisfied

                dicoIUM.Clear();// clean out the dictionary for carbage satisfied
                dicoRss.Clear();
                dicoRsf.Clear();
                dicoRsfSansRss.Clear();
                dicoFichCompMedAtu.Clear();
                dicoFichCompIvg.Clear();
                dicoFichCompMedAcan.Clear();
                dicoDatexpDmIntraGhs.Clear();
                dicoJoinRssAdmin.Clear();
                dicoJoinAdminRss.Clear();
                time.Clear();

                // set to NULL
                hsIumPorteeGlobale = null;// clean out the dictionary for carbage satisfied

                // The fields are left null, so any later use must assign new instances to them
                // first.
                dicoIUM = null;// clean out the dictionary for carbage satisfied
                dicoRss = null;
                dicoRsf = null;
                dicoRsfSansRss = null;
                dicoFichCompMedAtu = null;
                dicoFichCompIvg = null;
                dicoFichCompMedAcan = null;
                dicoDatexpDmIntraGhs = null;
                dicoJoinRssAdmin = null;
                dicoJoinAdminRss = null;
                time = null;

                // delete temporary files
                if (File.Exists(McoInfos.RsfOqn.FichierRssAnsi))
                {
                    // Deletes the ANSI temporary files; each delete is guarded by File.Exists
                    // because the optional sources may never have produced theirs.
                    File.Delete(McoInfos.RsfOqn.FichierRssAnsi);
                }
                if (File.Exists(McoInfos.RsfOqn.FichierRsfAnsi))
                {
                    File.Delete(McoInfos.RsfOqn.FichierRsfAnsi);
                }
                if (File.Exists(McoInfos.RsfOqn.FichierUmAnsi))
                {
                    File.Delete(McoInfos.RsfOqn.FichierUmAnsi);
                }
                if (File.Exists(McoInfos.RsfOqn.Fichcomp.FichierMedAnsi))
                {
                    File.Delete(McoInfos.RsfOqn.Fichcomp.FichierMedAnsi);
                }
                if (File.Exists(McoInfos.RsfOqn.Fichcomp.FichierMedacanAnsi))
                {
                    File.Delete(McoInfos.RsfOqn.Fichcomp.FichierMedacanAnsi);
                }
                if (File.Exists(McoInfos.RsfOqn.Datexp.FichierDmIntraGhsAnsi))
                {
                    File.Delete(McoInfos.RsfOqn.Datexp.FichierDmIntraGhsAnsi);
                }
                // force to garbage actif memory
                GC.Collect();
                // Forces a collection so the memory held by the cleared dictionaries is reclaimed
                // right away.
                GC.WaitForPendingFinalizers();//Wait for finalizers to be done
            }
        }
    }
}

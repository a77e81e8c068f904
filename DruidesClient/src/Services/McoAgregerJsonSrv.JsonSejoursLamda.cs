/*
 * Merges a set of input files into one JSON file, compresses it and returns the error records
 * collected along the way. Inputs are first concatenated and the previous outputs deleted; then
 * one task per present file fills shared dictionaries in parallel, and once all have finished a
 * pass searches for unattached records. JSON is then written unless the error count reaches the
 * configured maximum, in which case an empty JSON array is written instead. The finally block
 * clears and nulls every shared dictionary field, so a later call on the same instance needs them
 * assigned again before use.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using ClientStrings;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace DruidesClient.Services
{
    public partial class McoAgregerJsonSrv
    {
        public async Task<List<Record>> AgregCreateJsonFileMco()
        {
            _d0 = DateTime.Now;

            List<Task> tasks = new List<Task>();
            // Every fill task and the serialization step add to this one list, passed by ref; its
            // count decides whether real data or an empty array is written.
            List<Record> lstErrAgreg = new List<Record>();

            try
            {
                ConcatFilesSejoursLamda();            
                // Removing the old output and its compressed copy here means a run that fails
                // before the write leaves neither file behind.
                if(File.Exists(McoInfos.SejoursLamda.FichierRegroupSejourLamda))
                    File.Delete(McoInfos.SejoursLamda.FichierRegroupSejourLamda);
                if (File.Exists(McoInfos.SejoursLamda.FichierRegroupSejourLamdaGZip))
                    File.Delete(McoInfos.SejoursLamda.FichierRegroupSejourLamdaGZip);

                // Runs on the calling thread and completes before any of the parallel tasks below
                // is started.
                if (McoInfos.SejoursLamda.HospPmsi)
                    FillDictionnaryHospPmsi();

                tasks.Add(Task.Run(() => FillDictionnaryUm(ref lstErrAgreg)));
                // FillDictionnaryRss and FillDictionnaryAnoHosp share one task, so the second
                // starts only after the first has returned.
                tasks.Add(Task.Run(() =>
                {
                    FillDictionnaryRss(ref lstErrAgreg);
                    FillDictionnaryAnoHosp(ref lstErrAgreg);
                }));
                // Each optional file gets its own task only when it exists on disk; a missing file
                // is skipped with no error recorded.
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMed))
                    tasks.Add(Task.Run(() => FillDictionnaryFichcompMed(ref lstErrAgreg)));
                // The Medapac file is read only when optionMed is DOUBLEFICHIERS; otherwise it is
                // ignored even if present.
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMedapac) && McoInfos.SejoursLamda.optionMed == OptionMed.DOUBLEFICHIERS)
                    tasks.Add(Task.Run(() => FillDictionnaryFichcompMedAtu(ref lstErrAgreg)));
                if(File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierDmi))
                    tasks.Add(Task.Run(() => FillDictionnaryFichcompDmi(ref lstErrAgreg)));
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierPo))
                    tasks.Add(Task.Run(() => FillDictionnaryFichcompPo(ref lstErrAgreg)));
                if(File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierPie))
                    tasks.Add(Task.Run(() => FillDictionnaryFichcompPie(ref lstErrAgreg)));
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierDip))
                    tasks.Add(Task.Run(() => FillDictionnaryFichcompDip(ref lstErrAgreg)));
                // Besides existing, the Ivg file is read only when DruidesInfos.Annee equals the
                // looked-up value.
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierIvg) && DruidesInfos.Annee == HiddenStringTable.Lookup(99194))
                    tasks.Add(Task.Run(() => FillDictionnaryFichcompIvg(ref lstErrAgreg)));
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMaisNaiss))
                    tasks.Add(Task.Run(() => FillDictionnaryFichcompMaisNaiss(ref lstErrAgreg)));
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierMedacan))
                    tasks.Add(Task.Run(() => FillDictionnaryFichcompMedAcan(ref lstErrAgreg)));
                if (File.Exists(McoInfos.SejoursLamda.Fichcomp.FichierTransp))
                    tasks.Add(Task.Run(() => FillDictionnaryFichcompTransp(ref lstErrAgreg)));
                if(File.Exists(McoInfos.SejoursLamda.Datexp.FichierImmuno))
                    tasks.Add(Task.Run(() => FillDictionnaryDatexpImmuno(ref lstErrAgreg)));
                //// regoupement de toutes les tches et attend la fin
                await Task.WhenAll(tasks);

                // Runs only after every fill task has finished, so it sees all dictionaries fully
                // built.
                RechercheNonRattachesSejoursLamda(ref lstErrAgreg);

                // The scheduler is chosen after the await, from whatever synchronization context
                // the method resumed on.
                if(SynchronizationContext.Current != null)
                    uiThreadScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                else uiThreadScheduler = TaskScheduler.Current;
                
                
                // For example, with NbErrAgregMax 100 and 40 errors, the data is written with 40
                // passed in; if serialization returns 70 more, the count becomes 110 and the block
                // below replaces the file.
                if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                {
                    // Wait blocks this thread until serialization completes, and any error records
                    // it returns are appended to the list.
                    var trtSerialize = Task.Run(async () => await WriteColJsonMco(McoInfos.SejoursLamda.FichierRegroupSejourLamda, lstErrAgreg.Count));
                    trtSerialize.Wait();
                    lstErrAgreg.AddRange(trtSerialize.Result);
                }
                // A separate check rather than an else, so it also covers a count pushed over the
                // limit by serialization itself.
                if (lstErrAgreg.Count >= DruidesInfos.NbErrAgregMax)
                {
                    if (File.Exists(McoInfos.SejoursLamda.FichierRegroupSejourLamda))
                        File.Delete(McoInfos.SejoursLamda.FichierRegroupSejourLamda);

                    // The false argument overwrites rather than appends, and the file is written
                    // as UTF-8 without a byte order mark.
                    using (StreamWriter sw = new StreamWriter(McoInfos.SejoursLamda.FichierRegroupSejourLamda, false, utf8WithoutBom))
                    using (JsonTextWriter writer = new JsonTextWriter(sw))
                    {
                        writer.WriteStartArray();
                        writer.WriteEndArray();
                    }
                }
                
                // Reached in both branches, so the compressed output holds either the aggregated
                // data or an empty array.
                Compress.CompressFile(McoInfos.SejoursLamda.FichierRegroupSejourLamda, HiddenStringTable.Lookup(97732), true);
                Tick(ref time, HiddenStringTable.Lookup(160262));
                return lstErrAgreg;
            }
            catch (Exception ex)
            {
                // The thrown exception carries only the inner message when there is one, else the
                // caught message, and does not keep the caught exception as its inner exception.
                throw new Exception("Erreur lors de l'agrgation " + Environment.NewLine + "Merci de consulter le fichier erreurs.txt " + (ex.InnerException?.Message ?? ex.Message));
            }
            finally
            {
                // Runs on success and on failure alike; each collection is emptied before its
                // field is set to null.
                hsIumPorteeGlobale.Clear();
                dicoHospPmsi.Clear();
                dicoIUM.Clear();
                dicoRss.Clear();
                dicoAnohosp.Clear();
                dicoFichCompMed.Clear();
                dicoFichCompMedAtu.Clear();
                dicoFichCompDmi.Clear();
                dicoFichCompDip.Clear();
                dicoFichCompPo.Clear();
                dicoFichCompPie.Clear();
                dicoFichCompIvg.Clear();
                dicoFichCompMedAcan.Clear();
                dicoFichCompMaisNaiss.Clear();
                dicoFichCompTransp.Clear();
                dicoDatexpImmuno.Clear();
                dicoRsf.Clear();
                dicoRsfSansRss.Clear();
                dicoJoinRssAdmin.Clear();
                dicoJoinAdminRss.Clear();
                time.Clear();

                hsIumPorteeGlobale = null;
                dicoHospPmsi = null;
                dicoIUM = null;
                dicoRss = null;
                dicoAnohosp = null;
                dicoFichCompMed = null;
                dicoFichCompMedAtu = null;
                dicoFichCompDmi = null;
                dicoFichCompDip = null;
                dicoFichCompPo = null;
                dicoFichCompPie = null;
                dicoFichCompIvg = null;
                dicoFichCompMedAcan = null;
                dicoFichCompMaisNaiss = null;
                dicoFichCompTransp = null;
                dicoDatexpImmuno = null;
                dicoRsf = null;
                dicoRsfSansRss = null;
                dicoJoinRssAdmin = null;
                dicoJoinAdminRss = null;
                time = null;

                // Forces a full collection and waits for pending finalizers before the method
                // returns or the exception propagates.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
    }
}

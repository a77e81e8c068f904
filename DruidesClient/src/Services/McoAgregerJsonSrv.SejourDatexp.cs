/*
 * Builds one JSON array from three Datexp export files and compresses it. Each source is first
 * converted through Utils.any2ansi into a temporary copy, and each copy is mapped to its Datexp
 * kind. Every copy is read line by line. Non-ASCII characters are stripped, the first non-empty
 * line becomes the header, and the remaining lines form the data list of an McoDatexps object,
 * which is serialized into the array. The finished file is handed to Common.Compress, and the
 * finally block deletes the temporary copies whether or not an error occurred.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using DruidesClient.Models;
using DruidesClient.Common;


namespace DruidesClient.Services
{
    // Inside the namespace so that they win over the global namespaces Sejours and Datexp of Quatevia
    using Sejours = DruidesClient.Models.McoInfos.Sejours;
    using Datexp = DruidesClient.Models.Datexp;

    public partial class McoAgregerJsonSrv
    {
        /// <summary>
		/// Agrège les fichiers Datexp dans un fichier JSON compressé.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public void AgregerSejourDatexpToJson()
        {
            Dictionary<string, double> dictTempsParSections = new Dictionary<string, double>();

            _d0 = DateTime.Now;
            TaskScheduler mainThread = SynchronizationContext.Current == null ?
                TaskScheduler.Current :
                TaskScheduler.FromCurrentSynchronizationContext();

            string jsonDatexp = string.Empty;
            string lignedatexp = string.Empty;
            
            bool premLignedatexp = true;
            int i = 0;
            // Links each Datexp kind to its converted copy; the key's name becomes the type of the
            // object built from that file.
            Dictionary<Datexp, string> dicoDxfiles = new Dictionary<Datexp, string>();


            try
            {
                // A copy left by an earlier run is removed before any2ansi writes the new one; the
                // other two sources get the same treatment below.
                if (File.Exists(Sejours.Datexp.FichierCarTCellsPatientAnsi))
                {
                    File.Delete(Sejours.Datexp.FichierCarTCellsPatientAnsi);
                }

                Utils.any2ansi(Sejours.Datexp.FichierCarTCellsPatient, Sejours.Datexp.FichierCarTCellsPatientAnsi);

                if (File.Exists(Sejours.Datexp.FichierCarTCellsSuiviAnsi))
                {
                    File.Delete(Sejours.Datexp.FichierCarTCellsSuiviAnsi);
                }

                Utils.any2ansi(Sejours.Datexp.FichierCarTCellsSuivi, Sejours.Datexp.FichierCarTCellsSuiviAnsi);

                if (File.Exists(Sejours.Datexp.FichierMedCancerAnsi))
                {
                    File.Delete(Sejours.Datexp.FichierMedCancerAnsi);
                }

                Utils.any2ansi(Sejours.Datexp.FichierMedCancer, Sejours.Datexp.FichierMedCancerAnsi);

                dicoDxfiles.Add(Datexp.CARTCELLS_PATIENT, Sejours.Datexp.FichierCarTCellsPatientAnsi);
                dicoDxfiles.Add(Datexp.CARTCELLS_SUIVI, Sejours.Datexp.FichierCarTCellsSuiviAnsi);
                dicoDxfiles.Add(Datexp.MEDCANCER, Sejours.Datexp.FichierMedCancerAnsi);


                // Both outputs are cleared first, so a run that fails before compression leaves no
                // result from a previous run behind.
                if (File.Exists(Sejours.FichierRegroupSejourDatexp))
                {
                    File.Delete(Sejours.FichierRegroupSejourDatexp);
                }

                if (File.Exists(Sejours.FichierRegroupSejourDatexpGZip))
                {
                    File.Delete(Sejours.FichierRegroupSejourDatexpGZip);
                }


                using (FileStream fs = File.Open(Sejours.FichierRegroupSejourDatexp, FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs, utf8WithoutBom))
                    using (JsonTextWriter writer = new JsonTextWriter(sw))
                    {
                        var serializer = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                        // JsonTextWriter adds no separators around raw text, so the writer
                        // supplies the array brackets and the commas between elements are added by
                        // hand below.
                        writer.WriteStartArray();

                        foreach (KeyValuePair<Datexp, string> item in dicoDxfiles)
                        {
                            // A missing copy is skipped without writing an element or advancing i,
                            // so the comma logic stays correct.
                            if (File.Exists(item.Value))
                            {
                                using (StreamReader sr = new StreamReader(item.Value, utf8WithoutBom))
                                {
                                    // Reset for each file so that file's own first line becomes
                                    // its header; otherwise a later file's header would land in
                                    // its data list.
                                    premLignedatexp = true;
                                    McoDatexps datexps = new McoDatexps();

                                    while ((lignedatexp = sr.ReadLine()) != null)
                                    {
                                        // Splitting on runs of characters above 0x7F and joining
                                        // the pieces drops those characters, so "Durée;3" becomes
                                        // "Dure;3". A line made only of such characters ends up
                                        // empty and is skipped, so it can never become the header.
                                        lignedatexp = string.Join("", Regex.Split(lignedatexp, @"[^\x00-\x7F]+")).TrimStart('\uFEFF');

                                        if ((lignedatexp.Length > 0))
                                        {
                                            if (premLignedatexp)
                                            {
                                                datexps.entete = lignedatexp;
                                                datexps.type = item.Key.ToString();
                                                premLignedatexp = false;
                                            }
                                            else
                                            {
                                                // The data list is created only when the first data
                                                // line appears, so a file holding just a header
                                                // produces an object whose list was never assigned.
                                                if (datexps.datexps == null)
                                                {
                                                    List<string> le = new List<string>();
                                                    le.Add(lignedatexp);
                                                    datexps.datexps = le;
                                                }
                                                else
                                                {
                                                    datexps.datexps.Add(lignedatexp);
                                                }
                                            }
                                        }
                                    }

                                    jsonDatexp = Newtonsoft.Json.JsonConvert.SerializeObject(datexps);
                                    // With all three copies present, the output reads "[" first ",
                                    // " second ",   " third "]". Here i counts elements already
                                    // written, so only the first element has no leading separator.
                                    writer.WriteRaw((i > 0 ? @",   " : string.Empty) + jsonDatexp);
                                    i++;
                                }
                            }
                        }

                        writer.WriteEndArray();
                    }
                }

                // Runs after the writers are disposed, so the JSON file is complete and closed
                // when it is compressed.
                Common.Compress.CompressFile(Sejours.FichierRegroupSejourDatexp, @"DatexpGz", true);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                dictTempsParSections.Clear();
                dictTempsParSections = null;
                dicoDxfiles.Clear();
                dicoDxfiles = null;
                // The temporary ANSI copies are removed here on both the success and the failure
                // path, and any exception still propagates afterwards.
                if (File.Exists(Sejours.Datexp.FichierCarTCellsPatientAnsi))
                {
                    File.Delete(Sejours.Datexp.FichierCarTCellsPatientAnsi);
                }

                if (File.Exists(Sejours.Datexp.FichierCarTCellsSuiviAnsi))
                {
                    File.Delete(Sejours.Datexp.FichierCarTCellsSuiviAnsi);
                }

                if (File.Exists(Sejours.Datexp.FichierMedCancerAnsi))
                {
                    File.Delete(Sejours.Datexp.FichierMedCancerAnsi);
                }

                // Forces a full collection and waits for pending finalizers before returning.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
    }
}

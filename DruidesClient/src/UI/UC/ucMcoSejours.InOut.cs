/*
 * Repackages the stays archive and sends it, with three CSV reports, through the transmission
 * service for each delivered transmission URL, then reports the outcome to the user.
 * TelechargerSejours loads the transmission records for the selected FINESS, year, period, field
 * and category. For each record that has a URL, it copies the original stays zip into a new
 * timestamped archive, adds the grouping file, and calls GenerationOutZip. A continuation on the
 * UI scheduler reads the returned ApiResponse and updates the progress bar and message boxes. The
 * control is re-enabled in the finally block, whatever the path out.
 */
using DruidesClient.Models;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO.Compression;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    using ApiResponse = IO.Swagger.Models.ApiResponse;

    public partial class ucMcoSejours : UserControl
    {
        private async Task<bool> TelechargerSejours(string repTelecharge)
        {
            int nbEtapes = 1;
            bool result = true;
            // Base name shared by every output, for example "<finess>_<annee>_<periode>"; it also
            // names the grouping file inside the new archive.
            string file_name_zip = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode;
            DateTime dt = DateTime.Now;
            // Each component below the year is left-padded to two digits, so a month of 3 becomes
            // "03"; the leading underscore plus the '_' added on the next line gives a double
            // underscore before the year.
            string nom_fichier_date = $"_{dt.Year}_{dt.Month.ToString().PadLeft(2, '0')}_{dt.Day.ToString().PadLeft(2, '0')}_{dt.Hour.ToString().PadLeft(2, '0')}_{dt.Minute.ToString().PadLeft(2, '0')}_{dt.Second.ToString().PadLeft(2, '0')}";
            string file_base_proc = file_name_zip + '_' + nom_fichier_date;
            // The locally built archive ends in "_ps_tra.zip"; the "_ps_cso.zip" path on the next
            // line is the target handed to the transmission service.
            string fichier_processed = Path.Combine(repTelecharge, file_base_proc+ "_ps_tra.zip");
            string zip_processed = Path.Combine(repTelecharge, file_base_proc+ "_ps_cso.zip");
            string zipFilename = string.Empty;
            List<string> files = new List<string>();
            TransmissionUrlSrv trsSrv = new TransmissionUrlSrv();
            // Captures the UI synchronization context when one exists, so the result continuation
            // runs on it; otherwise the current scheduler is used.
            TaskScheduler scheduler = System.Threading.SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;
            try
            {
                var transUrlsCSV = trsSrv.ChargerTransmissionUrlByKeys(
                    DruidesInfos.FinessPmsi,
                    DruidesInfos.Annee,
                    DruidesInfos.Periode,
                    DruidesInfos.champSelect.ToString(),
                    DruidesInfos.categorieSelect.ToString(),
                    SousCategories.SEJOURS.ToString());


                // If no transmission with a URL is available yet, the user is told the stays have not been
                // delivered and nothing is built.
                if (transUrlsCSV.Where(O => !string.IsNullOrEmpty(O.Url)).ToList().Count == 0)
                {
                    FlexibleMessageBox.Show("La " + SousCategories.SEJOURS.ToString() + " n'a pas encore été livrée par l'QUATEVIA.", string.Format("Inventaire des séjours {0} ", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return result;
                }


                // Only records with a non-empty URL are processed, matching the check above that
                // returns early when there are none.
                foreach (TransmissionUrl trsurl in transUrlsCSV.Where(O => !string.IsNullOrEmpty(O.Url)))
                {
                    Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Téléchargement pour digital"); }));
                    // ZipArchiveMode.Create opens the file with FileMode.CreateNew and fails if it
                    // already exists, so any earlier copy is removed first.
                    if (File.Exists(fichier_processed))
                        File.Delete(fichier_processed);

                    zipFilename = file_name_zip + ".zip";
                    using (var zip = ZipFile.Open(DruidesClient.Models.McoInfos.Sejours.FichierOrigineSejourZip, ZipArchiveMode.Read))
                    {
                        using (var destination = ZipFile.Open(fichier_processed, ZipArchiveMode.Create))
                        {
                            // Entries are copied stream to stream under their original FullName,
                            // so the new archive keeps the source archive's folder layout.
                            foreach (var entry in zip.Entries)
                            {
                                //On recopie la même structue que l'archive d'origine
                                var newEntry = destination.CreateEntry(entry.FullName);
                                using (var input = entry.Open())
                                using (var output = newEntry.Open())
                                    input.CopyTo(output);

                            }
                            // The grouping file is stored under the name "<base>.zip" at the
                            // fastest compression level, next to the copied entries.
                            destination.CreateEntryFromFile(DruidesClient.Models.McoInfos.Sejours.FichierRegroupSejour, zipFilename, CompressionLevel.Fastest);
                        }
                    }
                    files.Add(DruidesClient.Models.McoInfos.Sejours.FichierRapportSejourGlobalCsv);
                    files.Add(DruidesClient.Models.McoInfos.Sejours.FichierRapportSejourDetailCsv);
                    files.Add(DruidesClient.Models.McoInfos.Sejours.FichierRapportSejourAgregDetailCsv);
                    // The URL, the output path, the three report CSVs, the base name, the MCO
                    // extensions and the stay process code are passed to the service; its
                    // ApiResponse is handled in the continuation.
                    await DruidesInfos.TransSrv.GenerationOutZip(trsurl.Url, zip_processed, files, file_name_zip, Cst.MCO.ExtensionTra, Cst.MCO.ExtensionUmCoresp, Cst.MCO.CodeTypeProcessSejour, true).ContinueWith(async t2 =>
                    {
                        Invoke(new Action(() => { GererAccessibiliteUC(false); }));

                        // Faulted or cancelled tasks skip the status check and fall to the generic
                        // failure message in the else branch.
                        if (t2.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                        {
                            ApiResponse res = await t2;
                            // Success is decided by an exact string match on the response Status;
                            // any other value shows res.Message as the failure reason.
                            if (res.Status == "Succès")
                            {
                                Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Le fichier a été télécharger avec succès pour le type de fichier " + DruidesInfos.categorieSelect); }));
                                FlexibleMessageBox.Show("Le rapport FIDES {FinessEtablissement}" + trsurl.FinessData + ".zip " + ", sur la version " + ConfigurationManager.AppSettings["VersionDGF"] + " a été téléchargé avec succès" + Environment.NewLine + Environment.NewLine + trsurl.MsgInventaireTrans, "Inventaire des " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Echec du téléchargement du fichier : " + res.Message); }));

                                FlexibleMessageBox.Show("Le rapport FIDES {FinessEtablissement}" + trsurl.FinessData + ".zip " + ", sur la version " + ConfigurationManager.AppSettings["VersionDGF"] + " n'a pas pu être téléchargé : " + Environment.NewLine + res.Message, string.Format("Inventaire des séjours {0} ", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }

                        }
                        else
                        {
                            Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Echec du téléchargement du fichier"); }));

                            FlexibleMessageBox.Show("Le rapport FIDES {FinessEtablissement}" + trsurl.FinessData + ".zip " + ", sur la version " + ConfigurationManager.AppSettings["VersionDGF"] + " n'a pas pu être téléchargé", string.Format("Inventaire des séjours {0} ", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                    }, scheduler);
                }

            }
            catch (Exception ex)
            {
                // The progress bar is set to failure, naming the original stays zip, before the
                // exception is rethrown to the caller.
                Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(-1, nbEtapes, "Echec du téléchargement du fichier : " + McoInfos.Sejours.FichierOrigineSejourZip); }));
                throw ex;
            }
            finally
            {
                // This also runs after the early return for undelivered stays, so the control is
                // re-enabled on every exit path.
                Invoke(new Action(() => { GererAccessibiliteUC(true); }));
            }

            return result;
        }
    }
}

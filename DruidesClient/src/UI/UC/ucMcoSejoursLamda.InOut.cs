/*
 * Packages the LAMDA stay reports for the current finess, year and period and sends them to each
 * transmission URL registered for that sub-category, showing progress on the control's progress
 * bar. For every URL it rebuilds a timestamped .tra archive from the original LAMDA zip plus the
 * grouping file. It then passes the CSV reports, the .quatevia path and the URL to the shared
 * transmission service. The service call's outcome is handled in a continuation scheduled on the
 * UI context when one exists, so message boxes and progress updates run where the control lives.
 * Errors are shown on the progress bar and rethrown to the caller.
 */
using Quatevia.Security.Cryptography;
using AutoUpdaterDotNET;
using DruidesClient.Models;
using DruidesClient.Services;
using Equin.ApplicationFramework;
using JR.Utils.GUI.Forms;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using SharedDmiMcoDgf.Models;
using Newtonsoft.Json;
using SharedAce.Models;
using SharedCommon;
using SharedRsfMcoOqn.Models;
using System.Data;
using System.Diagnostics.Eventing.Reader;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Configuration;
using SharedDipMcoDgf.Models;

namespace DruidesClient.UI.UC
{
    using ApiResponse = IO.Swagger.Models.ApiResponse;

    public partial class ucMcoSejoursLamda : UserControl
    {
        /// <summary>
        /// A send that fails is shown to the user but does not change the return value. Exceptions
        /// raised while loading URLs, building archives or inside the continuation reach the catch
        /// block and are rethrown.
        /// </summary>
        private async Task<bool> LesRapportsLAMDA(string repTelecharge)
        {
            // Single step, so every progress update reads as step 1 of 1.
            int nbEtapes = 1;

            // Never reassigned, so the method returns true on every path that does not throw.
            bool result = true;

            // Backslash-joined finess, year and period, reused as the relative output folder, as
            // the prefix of the archive entry name and as an argument to GenerationOutZip.
            string repRapport = DruidesInfos.FinessPmsi + "\\" + DruidesInfos.Annee + "\\" + DruidesInfos.Periode;
            DateTime dtRapport = DateTime.Now;
            // Each date and time part is left-padded to two digits, so month 3 becomes 03 and the
            // suffix takes the form _yyyyMMdd_HHmmss. Runs started in different seconds therefore
            // get different file names.
            string sSuf = string.Format("_{0}{1}{2}_{3}{4}{5}", dtRapport.Year, dtRapport.Month.ToString().PadLeft(2, '0'), dtRapport.Day.ToString().PadLeft(2, '0'),
                    dtRapport.Hour.ToString().PadLeft(2, '0'), dtRapport.Minute.ToString().PadLeft(2, '0'), dtRapport.Second.ToString().PadLeft(2, '0'));

            // Relative path with backslashes, so combining it with the download folder puts the
            // .tra and .quatevia files in a finess\year\period subfolder named by the suffix.
            string sNomRapportZip = repRapport + "\\" + sSuf;

            string FichierResultatTra = System.IO.Path.Combine(repTelecharge, sNomRapportZip + ".tra");
            // The .quatevia file is not written in this method; its path is only handed to
            // GenerationOutZip.
            string FichierResultatQuatevia = System.IO.Path.Combine(repTelecharge, sNomRapportZip + ".quatevia");

            string FichierRapportLocal = string.Empty;
            // Created once before the loop, so each iteration appends its report paths to the same
            // list.
            List<string> liste = new List<string>();

            var tu = new TransmissionUrlSrv();
            List<TransmissionUrl> lstTu = new List<TransmissionUrl>();
            string msgAide = string.Empty;

            // Captured before any await so the continuation below can run on the UI thread when
            // the method was started from it. Without a synchronization context, it falls back to
            // the current scheduler.
            TaskScheduler scheduler;
            if (SynchronizationContext.Current != null)
            {
                scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            }
            else
            {
                scheduler = TaskScheduler.Current;
            }

            try
            {
                // Looks up transmission entries by finess, year, period, selected field, selected
                // category and the SEJOURS_LAMDA sub-category.
                lstTu = tu.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.SEJOURS_LAMDA.ToString());
                // Only transmissions with a URL are sent. When there are none the user
                // is warned and the method returns true without sending anything.
                if (lstTu.Where(u => !string.IsNullOrEmpty(u.Url)).ToList().Count == 0)
                {
                    FlexibleMessageBox.Show($"Aucune fiche établissement trouvée pour votre finess.{Environment.NewLine}" +
                                            $"Votre exigence de catégorie {SousCategories.SEJOURS_LAMDA.ToString()} sera donc bloquée.{Environment.NewLine}" +
                                            $"Merci de votre compréhension.",
                                            $"Votre exigence de catégorie {DruidesInfos.categorieSelect} ne sera pas envoyée",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Hand);
                    return result;
                }

                // URLs are handled one after another, because each iteration awaits its send
                // before the next archive is built.
                foreach (var trsurl in lstTu.Where(u => !string.IsNullOrEmpty(u.Url)))
                {
                    // Invoke marshals the progress update onto the thread that owns the control.
                    Invoke(new Action(() =>
                        {
                            ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Agrégation des rapports locaux LAMDA..");
                        }
                    ));

                    // ZipArchiveMode.Create opens the target as a new file, so a .tra left by an
                    // earlier iteration or run would make the open fail. Deleting it first gives
                    // each URL a fresh archive.
                    if (File.Exists(FichierResultatTra))
                    {
                        File.Delete(FichierResultatTra);
                    }

                    // Entry name of the grouping file inside the archive, under the same
                    // finess\year\period prefix.
                    FichierRapportLocal = repRapport + "\\SejourLamda";

                    // Copies each entry of the original LAMDA zip by name and content into the new
                    // .tra. The result holds every original entry plus the grouping file added
                    // below.
                    using (ZipArchive sourceTraArchive = ZipFile.Open(McoInfos.SejoursLamda.FichierOrigineSejourLamdaZip, ZipArchiveMode.Read))
                    {
                        using (ZipArchive destinationTraArchive = ZipFile.Open(FichierResultatTra, ZipArchiveMode.Create))
                        {
                            foreach (ZipArchiveEntry entry in sourceTraArchive.Entries)
                            {
                                // Entries are recreated with the default compression, and only the
                                // name and bytes are carried over.
                                var destinationEntry = destinationTraArchive.CreateEntry(entry.FullName);
                                using (var sourceStream = entry.Open())
                                using (var destinationStream = destinationEntry.Open())
                                {
                                    sourceStream.CopyTo(destinationStream);
                                }
                            }

                            // Adds the grouping file after the copy loop at the fastest
                            // compression level. Both archives are closed by the using blocks
                            // before the upload starts.
                            destinationTraArchive.CreateEntryFromFile(McoInfos.SejoursLamda.FichierRegroupSejourLamda, FichierRapportLocal, CompressionLevel.Fastest);

                        }
                    }

                    // The three CSV reports are handed to GenerationOutZip along with the .quatevia
                    // path and the upload URL.
                    liste.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalCsv);
                    liste.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaDetailCsv);
                    liste.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaAgregDetailCsv);

                    //Appel de la méthode avec les paramètres requis
                    await DruidesInfos.TransSrv.GenerationOutZip(trsurl.Url,
                                                                                        FichierResultatQuatevia,
                                                                                        liste,
                                                                                        repRapport,
                                                                                        Cst.MCO.ExtensionTra,
                                                                                        Cst.MCO.ExtensionUmCoresp,
                                                                                        Cst.MCO.CodeTypeProcessSejourLamda,
                                                                                        true)
                                        .ContinueWith(async t2 =>
                                            {
                                                // ContinueWith with an async lambda yields a task of
                                                // a task. Unwrap makes the outer await wait until
                                                // this handler, message boxes included, has finished
                                                // before the loop moves on.
                                                if (t2.Status != TaskStatus.Faulted)
                                                {
                                                    //Récupération du résultat depuis la tâche
                                                    ApiResponse res = await t2;

                                                    // Any status other than the exact string SUCCESS is
                                                    // treated as a failed send. The server message is
                                                    // shown on the progress bar and in a message box
                                                    // naming the finess.
                                                    if (res.Status != "SUCCESS") //Echec envoi
                                                    {

                                                        Invoke(new Action(() =>
                                                               {
                                                                   ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Echec de l'envoi du .tra - " + res.Message);
                                                               }));

                                                        FlexibleMessageBox.Show("Problème lors du com avec le serveur QUATEVIA pour le finess:" + trsurl.FinessData + Environment.NewLine + Environment.NewLine + res.Message, "Erreur lors de l'exigence " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                    }
                                                    else //Envoi avec succes
                                                    {
                                                        Invoke(new Action(() =>
                                                               {
                                                                   ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Echange terminé. Exécution des étapes suivantes...");
                                                               }));
                                                        string msg = "Transmission des rapports réussie ! mais inventaire transmission non récupéré";
                                                        // The outcome is logged per finess; the inventory
                                                        // is not retrieved here.
                                                        Log.Information($"Envoi Résultat ({trsurl.FinessData})>> {msg}");

                                                        // The same progress text is set a second time after
                                                        // logging.
                                                        Invoke(new Action(() =>
                                                               {
                                                                   ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Echange terminé. Exécution des étapes suivantes...");
                                                               }
                                                        ));
                                                    }
                                                }
                                                else //problème d'envoi
                                                {
                                                    // A faulted service task lands here. The progress
                                                    // bar shows the normal end-of-exchange text, and
                                                    // only the message box reports the error.
                                                    Invoke(new Action(() =>
                                                           {
                                                               ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Echange terminé. Exécution des étapes suivantes...");
                                                           }
                                                    ));
                                                    FlexibleMessageBox.Show("Erreur lors de l'envoi un problème côté V2, côté client ou une impossibilité d'accéder au serveur", "Erreur lors de l'exigence " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                }

                                            }, scheduler).Unwrap();

                }

            }
            catch (Exception ex)
            {
                // Sets the error text on the progress bar, with the selected category, before the
                // exception is rethrown to the caller.
                Invoke(new Action(() =>
                {
                    ucTextProgressBar1.SetErreurText("Erreur lors de l'application des exigences..", 1, nbEtapes, DruidesInfos.categorieSelect);
                }));
                throw ex;
            }
            finally
            {
                // Runs on every exit, including the early return when no URL exists and after the
                // rethrow, so this progress text is set last.
                Invoke(new Action(() =>
                {
                    ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Application des exigences...");
                }));
            }


            return result;
        }

    }
}

/*
 * Exports the MCO stay baskets ("paniers") for the selected finess, year, period, field and
 * category. It loads the control-table transmissions, and for each one with a non-empty Url it
 * copies the regrouped GZip and the original zip into the work folder under per-transmission
 * names. It then passes those copies, the six report files, the lot output folder and the download
 * folder to TransSrv.ExportPanier. A continuation on each call updates the progress bar and
 * records failure, and the finally block deletes the working copies and hides the bar. It returns
 * false only when an export task faulted.
 */
using DruidesClient.Models;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    /// <summary>
    /// Projet "DruidesClient"
    /// Composant projet "ucMcoSejours"
    /// User Control qui correspond au panneau de progression / tâches dans la fenêtre principale (zone "MCO" - Sejours")
    /// Description : echanges LOT - MCO Sejours
    /// </summary>
    public partial class ucMcoSejours : UserControl
    {
        /// <summary>
        /// Télécharge le fichier généré + Convertit agrège lot en csv
        /// </summary>
        private async Task<bool> downloadTreatAsync(string repTelecharge)
        {
            // The root name joins finess, year and period with '#': for example X, Y and P give
            // "X#Y#P". It is later extended with the category, SEJOURS and the generation
            // timestamp.
            var fileNameRacine = $"{DruidesInfos.FinessPmsi}#{DruidesInfos.Annee}#{DruidesInfos.Periode}";
            // The exported lot goes into a per-finess subfolder of the backup directory.
            var outPutLotDirectory = Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);

            var fileNameSejPanier = "";
            var fileNameBrutSejourGZipFullPath = "";
            var fileNameBrutFullPath = "";
            var dateHeureGene = "";

            // The list is declared outside the loop, so entries added on one pass remain for later
            // passes.
            var fileListDownloaded = new List<string>();
            // Stays true unless a continuation sees a faulted export.
            bool result = true;

            var transService = new TransmissionUrlSrv();

            IEnumerable<TransmissionUrl> transmissions = new List<TransmissionUrl>();

            // Etapes estimées du traitement
            var nbEtapes = 1;

            // Continuations run on the UI synchronization context when one exists, so their UI
            // code runs on the control's thread; otherwise the current scheduler is used.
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
                try
                {
                    // Récupérer les transmissions dans la table de pilotage
                    transmissions = transService.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.SEJOURS.ToString());

                    // Only rows whose Url is neither null nor empty count. With none, a message is
                    // shown and true is returned, and the finally block still hides the progress
                    // bar.
                    if (transmissions.Where(f => f.Url != null && f.Url != string.Empty).ToList().Count == 0)
                    {
                        FlexibleMessageBox.Show($"La catégorie {SousCategories.SEJOURS.ToString()} " +
                                       $"est disponible pour ce jeu de données",
                                        $"Attention ! - catégorie {DruidesInfos.categorieSelect}",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        return result;
                    }

                    var t = transmissions.Where(f => f.Url != null && f.Url != string.Empty);


                    foreach (var trsurl in t)
                    {
                        this.Invoke(new Action(() =>
                        {

                            this.ucTextProgressBar1.Show();
                        }));

                        // Etape T1
                        fileNameSejPanier = $"{fileNameRacine}#{DruidesInfos.categorieSelect}#{SousCategories.SEJOURS}#{trsurl.DateHeureGene}";

                        // Working copies live under the work directory's finess folder, and the
                        // Url is appended so each Url gets its own file names.
                        fileNameBrutSejourGZipFullPath = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, fileNameSejPanier + "#" + trsurl.Url + ".json.gz");
                        fileNameBrutFullPath = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, fileNameSejPanier + "#" + trsurl.Url + ".zip");

                        // Receives the full basket name, not just the generation timestamp.
                        dateHeureGene = fileNameSejPanier + "";
                        // Any existing copy is deleted first because File.Copy without overwrite
                        // throws when the target exists.
                        if (File.Exists(fileNameBrutSejourGZipFullPath))
                        {
                            File.Delete(fileNameBrutSejourGZipFullPath);
                        }
                        File.Copy(McoInfos.Sejours.FichierRegroupSejourGZip, fileNameBrutSejourGZipFullPath);

                        if (File.Exists(fileNameBrutFullPath))
                        {
                            File.Delete(fileNameBrutFullPath);
                        }
                        File.Copy(McoInfos.Sejours.FichierOrigineSejourZip, fileNameBrutFullPath);


                        fileListDownloaded.Add(McoInfos.Sejours.FichierRapportSejourGlobal);
                        fileListDownloaded.Add(McoInfos.Sejours.FichierRapportSejourGlobalCsv);
                        fileListDownloaded.Add(McoInfos.Sejours.FichierRapportSejourGlobalXml);
                        fileListDownloaded.Add(McoInfos.Sejours.FichierRapportSejourGlobalJson);
                        fileListDownloaded.Add(McoInfos.Sejours.FichierRapportSejourDetailCsv);
                        fileListDownloaded.Add(McoInfos.Sejours.FichierRapportSejourAgregDetailCsv);


                        // Appel API
                        await DruidesInfos.TransSrv.ExportPanier(trsurl.Url, fileNameBrutSejourGZipFullPath, fileNameBrutFullPath, fileListDownloaded, outPutLotDirectory, repTelecharge, dateHeureGene, Cst.MCO.CodeTypeProcessSejour, true).ContinueWith(async t2 =>
                        {
                            {
                                // Any status other than Faulted, including Canceled, is treated as
                                // success.
                                if (t2.Status != TaskStatus.Faulted)
                                {
                                    this.Invoke(new Action(() => ucTextProgressBar1.Show()));

                                }
                                else   // download panier status error 
                                {
                                    this.Invoke(new Action(() => ucTextProgressBar1.Show()));
                                    // On a fault, the bar shows step 1 of nbEtapes (1) together
                                    // with the task status.
                                    this.Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, $"Un problème est survenu lors du téléchargement du panier => {t2.Status}")));

                                    FlexibleMessageBox.Show($"Le panier {trsurl.FinessData} est disponible, mais il n'a pas pu être téléchargé !!!",
                                                                            "Attention !",
                                                                            MessageBoxButtons.OK,
                                                                            MessageBoxIcon.Hand);
                                    // This assignment is what makes the method return false. The
                                    // awaited outer task completes only after this lambda returns,
                                    // because the lambda contains no await of its own.
                                    result = false;
                                }

                            }

                        }, scheduler);
                    }
                }
                catch (Exception ex)

                {
                    // On any exception, the bar is hidden and the exception is rethrown to the
                    // caller.
                    this.Invoke(new Action(() => ucTextProgressBar1.Hide()));
                    throw (ex);
                }
            }
            finally
            {
                // Removes the working copies named by the last processed transmission. The paths
                // are checked against empty because they stay "" when no loop pass ran.
                if (fileNameBrutSejourGZipFullPath != string.Empty && File.Exists(fileNameBrutSejourGZipFullPath))
                {
                    File.Delete(fileNameBrutSejourGZipFullPath);
                }
                if (fileNameBrutFullPath != string.Empty && File.Exists(fileNameBrutFullPath))
                {
                    File.Delete(fileNameBrutFullPath);
                }

                // Invoke marshals the hide onto the control's thread, since the method may resume
                // off the UI thread.
                this.Invoke(new Action(() =>
                {
                    ucTextProgressBar1.Hide();
                }));
            }

            return result;

        }
    }
}

/*
 * Sends the SEJOURS_LAMDA results of the current analysis to a remote basket, once for each stored
 * transmission record that has a non-empty URL for the current FINESS, year, period, field and
 * category. For each record, the regrouped gzip and the origin zip are copied into the FINESS
 * working folder under names built from those keys. Six report files are sent with them through
 * TransSrv.ExportPanier. A continuation on the UI scheduler shows the status and clears the result
 * flag on failure. When the method ends, the last copies are deleted and the control is
 * re-enabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Models;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoSejoursLamda : UserControl
    {
        /// <summary>
        /// Returns false if any record's send faults or returns a status other than retour0 or the
        /// empty-basket code. It returns true when every send succeeds and also when no usable URL
        /// is found.
        /// </summary>
        private async Task<bool> DwlFichierPanier(string repTelecharge)
        {
            bool result = true;

            var transmissionUrlSrv = new TransmissionUrlSrv();
            var lstTransUrl = new List<TransmissionUrl>();

            // With FinessPmsi F, Annee A and Periode P, this gives "F-A-P", the prefix of every
            // working file name.
            string nomfichierComplet = DruidesInfos.FinessPmsi + "-" + DruidesInfos.Annee + "-" + DruidesInfos.Periode;
            string repSauvegardeFiness = Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);
            string nomfic = String.Empty, file = String.Empty, fileEntree = String.Empty, txt = String.Empty;
            var lstFichiersRap = new List<string>();

            string repTelechargeTemp = repTelecharge;

            // Only one step is shown, so the progress bar always reads step 1 of 1.
            int nbEtapes = 1;
            // When the method is called from the UI thread, the continuation runs there, so the
            // message boxes and writes to result stay on that thread. Without a synchronization
            // context, the current scheduler is used instead.
            TaskScheduler scheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;
            try
            {
                lstTransUrl = transmissionUrlSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.SEJOURS_LAMDA.ToString());
                // When no record has a URL, the error is shown and the method returns while result
                // is still true.
                if (lstTransUrl.Where(f => f.Url != null && f.Url != string.Empty).ToList().Count == 0)
                {
                    FlexibleMessageBox.Show("Impossible de trouver la liste des fichiers '" + SousCategories.SEJOURS_LAMDA.ToString() + "' pour l'analyse lancée.",
                        string.Format("Veuillez lancer l'analyse de la catégorie {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return result;
                }
                foreach (var trsurl in lstTransUrl.Where(f => f.Url != null && f.Url != string.Empty))
                {
                    Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Demande d'envoi en cours...")));

                    // Each record's timestamp and URL make its file names differ from the other
                    // records'.
                    nomfic = string.Format("{0}_{1}_{2}_{3}", nomfichierComplet, DruidesInfos.categorieSelect, SousCategories.SEJOURS_LAMDA, trsurl.DateHeureGene);

                    file = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, nomfic + "-" + trsurl.Url + ".gzip");
                    fileEntree = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, nomfic + "-" + trsurl.Url + ".zip");

                    txt = nomfic ?? "";
                    // File.Copy without overwrite throws if the target exists, so any leftover
                    // copy is removed first.
                    if (File.Exists(file)) File.Delete(file);
                    File.Copy(McoInfos.SejoursLamda.FichierRegroupSejourLamdaGZip, file);

                    if (File.Exists(fileEntree)) File.Delete(fileEntree);
                    File.Copy(McoInfos.SejoursLamda.FichierOrigineSejourLamdaZip, fileEntree);

                    // The list is rebuilt for each record, so every send carries the same six
                    // reports.
                    lstFichiersRap.Clear();
                    lstFichiersRap.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobal);
                    lstFichiersRap.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalCsv);
                    lstFichiersRap.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalXml);
                    lstFichiersRap.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalJson);
                    lstFichiersRap.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaDetailCsv);
                    lstFichiersRap.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaAgregDetailCsv);
                    // Unwrap makes the await cover the async continuation itself. The next record
                    // therefore starts only after its status has been shown and result updated.
                    await DruidesInfos.TransSrv.ExportPanier(trsurl.Url, file, fileEntree, lstFichiersRap, repSauvegardeFiness, repTelechargeTemp, txt, Cst.MCO.CodeTypeProcessSejourLamda, true)
                        .ContinueWith(async t2 =>
                        {
                            Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Statut=" + t2.Status)));
                            // Result is read only when the task did not fault, since reading it on
                            // a faulted task throws.
                            if (t2.Status != TaskStatus.Faulted)
                            {
                                var res = t2.Result;
                                if (res.Status == Cst.HTTPRes.API_ERROR_PANIER_EMPTY)
                                {
                                    // An empty basket is reported as information and does not set
                                    // result to false.
                                    Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Absence de fichiers dans le panier.")));
                                    MessageBox.Show("Plus de fichiers dans les paniers" + trsurl.FinessData + " à télécharger.", "Téléchargement en attente : " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else if (res.Status != Cst.SendResponse.retour0)
                                {
                                    // Any status other than retour0 counts as a failed deposit for
                                    // this record.
                                    Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Erreur=" + res.Message)));
                                    MessageBox.Show("Une erreur est survenue lors du dépot des fichiers pour le " + trsurl.FinessData + Environment.NewLine + res.Message, string.Format("Envoi à échoué : Catégorie {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    result = false;
                                }
                            }
                            else
                            {
                                Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Erreur=" + t2.Status)));
                                MessageBox.Show("Une erreur est survenue lors du dépot des fichiers pour le " + trsurl.FinessData + Environment.NewLine, string.Format("Envoi à échoué : Catégorie {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                result = false;
                            }
                        }, scheduler).Unwrap();
                }
            }
            catch (Exception)
            {
                // The progress bar shows the error before the exception is rethrown; the finally
                // block still runs.
                Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Erreur")));
                throw;
            }
            finally
            {
                // The path stays empty when the loop never assigned it, for example on the early
                // return, and then no deletion is tried.
                if (file != string.Empty)
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                if (fileEntree != string.Empty)
                {
                    if (File.Exists(fileEntree))
                    {
                        File.Delete(fileEntree);
                    }
                }
                // Re-enabling the control in finally covers normal completion, the early return
                // and a rethrown exception.
                Invoke(new Action(() => GererAccessibiliteUC(true)));
            }
            return result;
        }
    }
}

/*
 * Checks the FICHSUP supplementary files of one sub-category against each transmitted lot of the
 * current FINESS, year and period. ControleFicsup loads the stored transmission URLs and keeps
 * those whose extension is in extLot. For each lot it copies the grouped and original files into
 * the working folder under lot-specific names and passes them to TransSrv.ExportPanier. A
 * continuation scheduled through uiScheduler reports the outcome in the progress bar and message
 * boxes, and clears the shared retVal flag on failure. The finally block deletes the working
 * copies and re-enables the control through GererAccessibiliteUC.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsupOqn : UserControl
    {
        #region Méthodes publiques
        /// <summary>
        /// Returns false when no lot qualifies or when any lot's control fails, otherwise true;
        /// cptFichsup and nbFichsup are only passed to the progress bar as step number and total.
        /// </summary>
        public async Task<bool> ControleFicsup(int cptFichsup, int nbFichsup, SousCategories sousCategorie, string filenameRegroup, string filenameOrigine, List<string> crfiles, string exportdir, string datatype)
        {
            // Common prefix FinessPmsi-Annee-Periode, extended by crFileName for each lot.
            string filename = $"{DruidesInfos.FinessPmsi}-{DruidesInfos.Annee}-{DruidesInfos.Periode}";
            // Backup folder for the current FINESS, handed to ExportPanier for every lot.
            string repSauvegarde = Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);

            string crFileName = string.Empty;
            string file_reg = string.Empty;
            string file_origine = string.Empty;
            string dossierName = string.Empty;

            // Starts true and is only cleared inside a continuation; it is read once after the
            // loop.
            bool retVal = true;

            TransmissionUrlSrv TrsUrlSrv = new();
            List<DruidesClient.Models.TransmissionUrl> listeUrl = new();

            // comme on est asynchrone , pour l'affectation, on caste à l'ancienne lefase SynchronizationContext.Current....
            var uiScheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;

            // uiScheduler, built just above, runs continuations on the UI synchronization context
            // when one exists, so message boxes come from the UI thread; otherwise it falls back
            // to the current scheduler.
            try
            {
                // Lots are looked up by FINESS, year, period, selected field, selected category
                // and the given sub-category; only entries whose URL extension is in extLot count,
                // both for the emptiness check and for the loop.
                listeUrl = TrsUrlSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), sousCategorie.ToString());

                // recup que les lot avec bonnes extension
                if (listeUrl.Where(x => extLot.Contains(Path.GetExtension(x.Url))).ToList().Count == 0)
                {
                    // No qualifying lot: the user is warned and the method returns before any file
                    // is copied, while finally still re-enables the control.
                    _ = FlexibleMessageBox.Show(string.Format(Libelles.ErrNoLotForTransmContrFicsup, sousCategorie), string.Format(Libelles.FichsupErrorTitle, DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                foreach (var trsurl in listeUrl.Where(x => extLot.Contains(Path.GetExtension(x.Url))))
                {

                    Invoke(() => ucTextProgressBar1.SetNumEtapeText(cptFichsup, nbFichsup, $"Contrôle du bon traitement en cours pour la soussous catégorie {sousCategorie}"));

                    // Lot name is prefix-category-subcategory-DateHeureGene; it also serves as the
                    // folder name passed to ExportPanier.
                    crFileName = $"{filename}-{DruidesInfos.categorieSelect}-{sousCategorie.ToString()}-{trsurl.DateHeureGene}";

                    file_reg = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, $"{crFileName}-{trsurl.Url}.taketi");
                    file_origine = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, $"{crFileName}-{trsurl.Url}.origine");

                    dossierName = $"{crFileName}";

                    // File.Copy without overwrite throws when the target already exists, so a
                    // leftover copy is deleted first.
                    if (File.Exists(file_reg))
                    {
                        File.Delete(file_reg);
                    }
                    File.Copy(filenameRegroup, file_reg);

                    if (File.Exists(file_origine))
                    {
                        File.Delete(file_origine);
                    }
                    File.Copy(filenameOrigine, file_origine);

                    // The continuation runs on uiScheduler whether ExportPanier succeeds or
                    // faults, and each lot is awaited before the next lot's copies are prepared.
                    await DruidesInfos.TransSrv.ExportPanier(trsurl.Url, file_reg, file_origine, crfiles, repSauvegarde, exportdir, dossierName, datatype, true).ContinueWith(async t2 =>
                    {
                        Invoke(() => ucTextProgressBar1.SetNumEtapeText(cptFichsup, nbFichsup, $"Réception du résultat du contrôle FICHSUP pour la soussous catégorie {sousCategorie}"));

                        // A faulted export is reported without reading its result, because reading
                        // it would rethrow the exception.
                        if (t2.Status == TaskStatus.Faulted)
                        {
                            Invoke(() => ucTextProgressBar1.SetNumEtapeText(cptFichsup, nbFichsup, $"L'exécution du contrôle FICHSUP a généré une erreur pour la sousous catégorie {sousCategorie} "));
                            _ = FlexibleMessageBox.Show($"Impossible de réaliser le contrôle FICHSUP de {trsurl.FinessData} pour la soussous catégorie {sousCategorie}!", string.Format(Libelles.FichsupErrorTitle, DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            retVal = false;
                        }
                        else
                        {
                            // t2 has already finished here, so the await only unwraps its result.
                            var res = await t2;
                            // On "success" the lot's MsgInventaireTrans is shown with HTML line
                            // breaks turned into newlines, and retVal is left unchanged.
                            if (res.Status == "success")
                            {
                                Invoke(() => ucTextProgressBar1.SetNumEtapeText(cptFichsup, nbFichsup, $"Erreur Fichier retour SSC {sousCategorie} {Environment.NewLine} {Environment.NewLine} Le taux d'erreurs sur le lot transmis est trop élevé."));
                                _ = FlexibleMessageBox.Show($"Le contrôle FICHSUP pour le finess {trsurl.FinessData} de la soussous catégorie {sousCategorie} n'a pas abouti.{Environment.NewLine}{Environment.NewLine}{trsurl.MsgInventaireTrans.Replace("<br/>", "\n").Replace("<br>", "\n")}", $"Contrôle Retour {DruidesInfos.categorieSelect.ToString()}", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                // Any other status shows the service message and marks the whole
                                // control as failed.
                                Invoke(() => ucTextProgressBar1.SetNumEtapeText(cptFichsup, nbFichsup, $"Erreur Fichier retour SSC {sousCategorie} {res.Message}"));
                                _ = FlexibleMessageBox.Show($"Le contrôle du fichier Fichsup pour le finess {trsurl.FinessData} de la soussous catégorie {sousCategorie} n'a pas abouti.{Environment.NewLine}{res.Message}", string.Format(Libelles.FichsupErrorTitle, DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                retVal = false;
                            }
                        }

                    }, uiScheduler);

                }
                // True only if no continuation cleared retVal.
                return retVal;
            }
            catch (Exception e)
            {
                // The control is re-enabled before the exception is rethrown to the caller.
                Invoke(() => GererAccessibiliteUC(true));
                throw e;
            }
            finally
            {
                // Removes only the copies named by the paths assigned last; empty strings mean no
                // lot was reached.
                if (file_reg != string.Empty && File.Exists(file_reg))
                {
                    File.Delete(file_reg);
                }
                if (file_origine != string.Empty && File.Exists(file_origine))
                {
                    File.Delete(file_origine);
                }
                // Runs on every exit, including the early return when no lot qualifies, so the
                // control is made usable again.
                Invoke(() => GererAccessibiliteUC(true));
            }
        }

        #endregion


        #region Méthodes privées
        #endregion
    }
}

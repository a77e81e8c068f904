/*
 * Sends the LAMDA stay files for the selected finess, year and period to every submission URL
 * stored for that key, then refreshes the transmission status icon. Entries without a URL are
 * filtered out. For each remaining entry, the processing state is checked first, and a PROCESSING
 * or VALIDATED state blocks only that entry. Otherwise the regrouped and original files are copied
 * to token-named working files and posted through TransSrv, and a continuation reports the outcome
 * on the progress bar. The finally block removes the last working files, reads the transmission
 * state back and shows the final OK text unless a failure was flagged.
 */
using JR.Utils.GUI.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Models;
using DruidesClient.Common;
using Microsoft.Extensions.Logging;
using DruidesClient.Services;

namespace DruidesClient.UI.UC
{
    using ApiResponse = IO.Swagger.Models.ApiResponse;

    public partial class ucMcoSejoursLamda : UserControl
    {
        #region Locals

        /// <summary>
        /// Returns false when at least one entry was blocked by its processing state. It returns
        /// true otherwise, including when no entry has a URL or when a post fails. Exceptions from
        /// the outer try are rethrown after the finally block has run.
        /// </summary>
        private async Task<bool> LaunchTransmission()
        {
            // For example, finess 123, year 2024 and period 6 give the label "123_2024_6".
            string ProcessTrackingLabel = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode;
            // Per-finess backup folder, passed to each post request.
            string repTransSauvegarde = Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);

            // Token and both paths are declared outside the try so the finally block can delete
            // the files built for the last entry.
            string Token = string.Empty;
            string FichierGZip = string.Empty;
            string FichierZip = string.Empty;

            // Liste des extensions es fichiers attendus, arguments de Transmission
            List<string> lstExtensions = new List<string>();

            // Set to false only by a blocked entry. Post failures never touch it.
            bool ret = true;

            // Raised by the continuation or the outer catch. The finally block reads it to decide
            // whether the OK text is shown.
            bool echec = false;

            TransmissionUrlSrv trUrlSrv = new TransmissionUrlSrv();

            // Reused across iterations; each status query or its catch overwrites it before it is
            // tested.
            EtatTraitement etatTrait = EtatTraitement.INDETERMINE;

            var trsUrls = new List<TransmissionUrl>();

            // Stays 1, so every progress message reads as step 1 of 1.
            int NbEtapes = 1;

            // When a UI synchronization context exists, the post continuation is scheduled on it;
            // otherwise the current scheduler is used.
            TaskScheduler scheduler = SynchronizationContext.Current != null
                                        ? TaskScheduler.FromCurrentSynchronizationContext()
                                        : TaskScheduler.Current;

            try
            {
                // Pour les transmissions, on cherche, en masse, les entrées 
                // correspondant à la clef finess, année, periode
                trsUrls = trUrlSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi,
                                                                DruidesInfos.Annee,
                                                                DruidesInfos.Periode,
                                                                DruidesInfos.champSelect.ToString(),
                                                                DruidesInfos.categorieSelect.ToString(),
                                                                SousCategories.SEJOURS_LAMDA.ToString());
                // Only entries with a URL can be submitted. When none remain,
                // a stop message is shown and the method returns true.
                if (trsUrls.Where(u => !string.IsNullOrEmpty(u.Url)).ToList().Count == 0)
                {
                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Il n'y a aucune url de soumission sur la période pour le périmètre "
                                                                + SousCategories.SEJOURS_LAMDA.ToString() + " : soumission non possible.",
                                                                $"Transmission {DruidesInfos.categorieSelect}",
                                                                MessageBoxButtons.OK,
                                                                MessageBoxIcon.Stop);
                }
                else
                {
                    // The same URL filter is applied again here. Entries are handled one after
                    // another because each iteration awaits its post.
                    foreach (TransmissionUrl trsurl in trsUrls.Where(u => !string.IsNullOrEmpty(u.Url)))
                    {
                        // On teste le status du traitement
                        try
                        {
                            // The state is looked up with the entry's FinessData, not FinessPmsi.
                            var TrtStatut = await DruidesInfos.TraitSrv.GetEtatTraitement(Models.Cst.MCO.ProcessType.SejoursLamda, Models.Cst.MCO.CodeTypeProcessSejourLamda, DruidesInfos.AnneePeriode, trsurl.FinessData);
                            // INDETERMINE is the fallback value passed for a state string that
                            // cannot be mapped.
                            etatTrait = Common.Utils.ToEnum(TrtStatut.Etat, EtatTraitement.INDETERMINE);
                        }
                        catch
                        {
                            // Any failure of the status query yields INDETERMINE, which does not
                            // block the transmission.
                            etatTrait = EtatTraitement.INDETERMINE;
                        }

                        // Si l'état du traitement est en cours on interdit la transmission
                        if (etatTrait == EtatTraitement.PROCESSING || etatTrait == EtatTraitement.VALIDATED)
                        {
                            // Invoke marshals the progress bar update onto the control's UI
                            // thread.
                            this.Invoke(new Action(() =>
                            {
                                ucTextProgressBar1.SetNumEtapeText(1, NbEtapes, "Attendre la fin du traitement en cours avant transmission.");
                            }));
                            JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Un traitement est en cours ou déjà validé : transmission non possible.",
                                                                        "Transmission",
                                                                        MessageBoxButtons.OK,
                                                                        MessageBoxIcon.Exclamation);
                            // The blocked entry makes the method return false, but continue still
                            // lets the remaining entries be submitted.
                            ret = false;
                            continue;
                        }

                        this.Invoke(new Action(() =>
                        {
                            ucTextProgressBar1.SetNumEtapeText(1, NbEtapes, "Fichier en cours de soumission.");
                        }));

                        // With the label above, this gives
                        // "123_2024_6_<categorie>_SEJOURS_LAMDA_<DateHeureGene>", where the enum
                        // values print as their names.
                        Token = string.Format("{0}_{1}_{2}_{3}", ProcessTrackingLabel, DruidesInfos.categorieSelect, SousCategories.SEJOURS_LAMDA, trsurl.DateHeureGene);

                        // The GZip source is copied under a .zip name and the Zip source under a
                        // .dat name, both inside the finess working folder.
                        FichierGZip = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, Token + "_" + trsurl.Url + ".zip");
                        FichierZip = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, Token + "_" + trsurl.Url + ".dat");

                        // Vérification de l'existance du fichier Zip
                        if (File.Exists(FichierGZip))
                            File.Delete(FichierGZip);
                        // File.Copy without overwrite throws if the target exists, which is why
                        // the file is deleted just before.
                        File.Copy(McoInfos.SejoursLamda.FichierRegroupSejourLamdaGZip, FichierGZip);

                        if (File.Exists(FichierZip))
                            File.Delete(FichierZip);
                        File.Copy(McoInfos.SejoursLamda.FichierOrigineSejourLamdaZip, FichierZip);

                        // The list is shared across iterations, so it is cleared to keep the six
                        // report names from piling up.
                        lstExtensions.Clear();
                        lstExtensions.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobal);
                        lstExtensions.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalCsv);
                        lstExtensions.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalXml);
                        lstExtensions.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalJson);
                        lstExtensions.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaDetailCsv);
                        lstExtensions.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaAgregDetailCsv);

                        // la soumission se fait, sans vérif du status
                        await DruidesInfos.TransSrv
                                        .TransmissionPostRequest(trsurl.Url,
                                                                    FichierGZip, FichierZip, lstExtensions,
                                                                    repTransSauvegarde, Token,
                                                                    Models.Cst.MCO.CodeTypeProcessSejourLamda,
                                                                    DruidesInfos.PeriodeForM0, 0, 0, "")
                                        .ContinueWith(async task =>
                                        {
                                            // The lambda has no await inside, so it finishes
                                            // before the awaited continuation task completes.
                                            try
                                            {
                                                // If the post faulted, Result throws here, and the
                                                // catch below turns that into a failure flag instead
                                                // of an exception.
                                                ApiResponse ApiResp = task.Result;
                                                // Only the exact status string "OK" counts as
                                                // success.
                                                if (ApiResp.Status == "OK")
                                                {
                                                    this.Invoke(new Action(() =>
                                                    {
                                                        ucTextProgressBar1.SetNumEtapeText(1, NbEtapes, "Fin du traitement de soumission (OK).");
                                                    }));
                                                }
                                                else
                                                {
                                                    // A failed post only flags echec; the return value
                                                    // stays unchanged.
                                                    echec = true;
                                                    this.Invoke(new Action(() =>
                                                    {
                                                        ucTextProgressBar1.SetNumEtapeText(1, NbEtapes, "Fin du traitement de soumission (HS).");
                                                    }));
                                                }
                                            }
                                            catch
                                            {
                                                echec = true;
                                                this.Invoke(new Action(() =>
                                                {
                                                    ucTextProgressBar1.SetNumEtapeText(1, NbEtapes, "Fin du traitement de soumission (HS).");
                                                }));
                                            }

                                        }, scheduler);

                        if (trsUrls.Count == 0)
                        {
                            this.Invoke(new Action(() =>
                            {
                                ucTextProgressBar1.SetNumEtapeText(1, NbEtapes, "Fin de la soumission avec ERREUR.");
                            }));
                            JR.Utils.GUI.Forms.FlexibleMessageBox.Show("La soumission a rencontré un ERREUR sur le soumissionnaire : " + trsurl.FinessData + "!\r"
                                                                        + "Seuls les fichiers avec un contrôle OK seront soumis sur le périmètre : " + DruidesInfos.categorieSelect + (SousCategories.SEJOURS_LAMDA.ToString() == string.Empty ? "" : " " + SousCategories.SEJOURS_LAMDA.ToString()) + ".\rSoumission terminée.",
                                                                        "Transmission",
                                                                        MessageBoxButtons.OK,
                                                                        MessageBoxIcon.Hand);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Flagging the failure keeps the finally block from overwriting the error text
                // with the OK text.
                echec = true;
                this.Invoke(new Action(() =>
                {
                    ucTextProgressBar1.SetNumEtapeText(1, NbEtapes, "Fin du traitement de soumission (HS) !");
                }));
                // The finally block runs before this exception leaves the method.
                throw ex;
            }
            finally
            {
                // Suppression des fichiers de travail
                if (FichierGZip != string.Empty && File.Exists(FichierGZip))
                    File.Delete(FichierGZip);
                // Both paths stay empty when no entry got past the state check, so nothing is
                // deleted then; otherwise the files of the last submitted entry are removed.
                if (FichierZip != string.Empty && File.Exists(FichierZip))
                    File.Delete(FichierZip);

                // This check is skipped in the designer. The state is queried with code "F" and
                // FinessPmsi, and any failure shows INDETERMINE on the icon.
                if (!DesignMode && ucEtatTransmission != null)
                {
                    try
                    {
                        Models.TransmissionStatut TransStatut = await DruidesInfos.TransSrv.GetEtatTransmission(Models.Cst.MCO.ProcessType.SejoursLamda, "F", DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        // Met à jour l'icone d'état de la transmission
                        ucEtatTransmission.EtatTransmission = Common.Utils.ToEnum(TransStatut.Etat, EtatTransmission.INDETERMINE);
                    }
                    catch
                    {
                        ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
                    }
                }

                // echec also stays false when no URL existed or every entry was blocked, so the OK
                // text appears in those cases too.
                if (!echec)
                {
                    this.Invoke(new Action(() =>
                    {
                        ucTextProgressBar1.SetNumEtapeText(1, NbEtapes, "Fin du traitement de soumission (OK) !");
                    }));
                }
            }

            // The caller only learns about blocked entries; post outcomes are visible solely on
            // the progress bar.
            return ret;
        }
        #endregion
    }
}

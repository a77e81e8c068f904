/*
 * Sends the stay data to every transmission address recorded for the current FINESS, year, period,
 * field and category under the SEJOURS sub-category. For each address that has a URL, it asks the
 * server for the processing state. If that state allows sending, it copies the grouped GZip and
 * the original Zip into the working folder under names unique to that address, then posts them
 * with six report files. A blocked address makes the method return false and shows a warning. In
 * every case the finally block deletes the working copies, refreshes the transmission state
 * display and stops progress tracking.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using DruidesClient.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using JR.Utils.GUI.Forms;
using static DruidesClient.Models.Cst.MCO;

namespace DruidesClient.UI.UC
{
    using ApiResponse = IO.Swagger.Models.ApiResponse;
    using TraitementStatut = IO.Swagger.Models.TraitementStatut;

    /// <summary>
    /// User control pour supprimer et charger les séjours
    /// </summary>
    public partial class ucMcoSejours : System.Windows.Forms.UserControl
    {
        #region Méthodes privées

        /// <summary>
        /// Envoi des séjours
        /// </summary>
        public async Task<bool> SendSejours()
        {
            // The whole send is shown as a single step, so the progress bar always reads step 1 of
            // 1.
            int nbEtapes = 1;
            // Builds the period key from its three parts joined by underscores, e.g. FINESS F,
            // year A and period P give "F_A_P".
            string finessAnneePeriode = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode;
            // The backup folder is the general backup folder plus the FINESS, and it is handed to
            // each post request.
            string repSauvegardeFiness = Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);

            // These stay empty until a file is copied, and the finally block checks for that
            // before deleting anything.
            string filenameForUrl = string.Empty;
            string fileGz = string.Empty;
            string fileZip = string.Empty;
            string UrlSouche = string.Empty;

            List<string> lstfileJson = new List<string>();
            // Stays true unless at least one address is blocked by a processing or validated
            // state.
            bool bRetour = true;

            TransmissionUrlSrv srv = new TransmissionUrlSrv();
            EtatTraitement etatTraitTracking = EtatTraitement.INDETERMINE;
            List<TransmissionUrl> lstTransmissionsUrls = new List<TransmissionUrl>();

            // The continuation after each post runs on this scheduler, which is the UI thread's
            // when the method is called from the UI and the current scheduler otherwise.
            var context = SynchronizationContext.Current != null
                                ? TaskScheduler.FromCurrentSynchronizationContext()
                                : TaskScheduler.Current;

            try
            {
                // Loads the addresses matching the FINESS, year, period, selected field, selected
                // category and the SEJOURS sub-category.
                lstTransmissionsUrls = srv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.SEJOURS.ToString());

                // Only addresses with a URL count here; when none exist the
                // method shows an error and returns true without sending anything.
                List<TransmissionUrl> lsturls = lstTransmissionsUrls.Where(x => !string.IsNullOrEmpty(x.Url)).ToList();
                if (lsturls.Count == 0)
                {
                    FlexibleMessageBox.Show(Messages.ErrAjoutToutesProcessA + SousCategories.SEJOURS.ToString() + Messages.ErrAjoutToutesProcessB,
                            string.Format(Messages.ErrCategorieManquanteTitleB, DruidesInfos.categorieSelect),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    return bRetour;
                }

                // Only addresses with a URL are sent; each is checked and sent on
                // its own, so one blocked address does not stop the others.
                foreach (TransmissionUrl trsurl in lstTransmissionsUrls.Where(x => !string.IsNullOrEmpty(x.Url)))
                {
                    try
                    {
                        // The state is looked up per address using that address's FinessData.
                        TraitementStatut trtstatut = await DruidesInfos.TraitSrv.GetEtatTraitement(ProcessType.Sejours, CodeTypeProcessSejour, DruidesInfos.AnneePeriode, trsurl.FinessData);
                        etatTraitTracking = Utils.ToEnum(trtstatut.Etat, EtatTraitement.INDETERMINE);
                    }
                    catch (Exception)
                    {
                        // A failed lookup counts as INDETERMINE, which does not block sending.
                        etatTraitTracking = EtatTraitement.INDETERMINE;
                    }

                    // Only PROCESSING and VALIDATED stop the send; every other state lets it go
                    // ahead.
                    if (etatTraitTracking != EtatTraitement.PROCESSING && etatTraitTracking != EtatTraitement.VALIDATED)
                    {
                        // Invoke moves the progress text update onto the control's UI thread.
                        Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, Messages.InfoCompressionDonnee)));

                        // The name combines the period key, category, SEJOURS and the address's
                        // generation timestamp. The URL and extension are then appended, so each
                        // address gets its own pair of files.
                        filenameForUrl = string.Format(ConstantesGlobales.FormatNameSejour, finessAnneePeriode, DruidesInfos.categorieSelect.ToString(), SousCategories.SEJOURS.ToString(), trsurl.DateHeureGene);
                        fileGz = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, filenameForUrl + ConstantesGlobales.Underscore + trsurl.Url + ConstantesGlobales.GZip);
                        fileZip = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, filenameForUrl + ConstantesGlobales.Underscore + trsurl.Url + ConstantesGlobales.ZipExt);
                        UrlSouche = filenameForUrl ?? "";

                        // File.Copy without the overwrite flag throws if the target exists, so any
                        // leftover copy is removed first.
                        if (File.Exists(fileGz))
                            File.Delete(fileGz);

                        File.Copy(McoInfos.Sejours.FichierRegroupSejourGZip, fileGz);

                        if (File.Exists(fileZip))
                            File.Delete(fileZip);

                        File.Copy(McoInfos.Sejours.FichierOrigineSejourZip, fileZip);

                        // The reports are listed afresh for each address, so each post sends them once.
                        lstfileJson.Clear();
                        // These six reports go with the two data files in every post.
                        lstfileJson.Add(McoInfos.Sejours.FichierRapportSejourGlobal);
                        lstfileJson.Add(McoInfos.Sejours.FichierRapportSejourGlobalCsv);
                        lstfileJson.Add(McoInfos.Sejours.FichierRapportSejourGlobalXml);
                        lstfileJson.Add(McoInfos.Sejours.FichierRapportSejourGlobalJson);
                        lstfileJson.Add(McoInfos.Sejours.FichierRapportSejourDetailCsv);
                        lstfileJson.Add(McoInfos.Sejours.FichierRapportSejourAgregDetailCsv);

                        // A faulted or cancelled post returns early in the continuation, and
                        // reading Result is wrapped in an empty catch. An error in the post is
                        // therefore not raised here, and the loop moves on to the next address.
                        await DruidesInfos.TransSrv.TransmissionPostRequest(trsurl.Url, fileGz, fileZip, lstfileJson, repSauvegardeFiness, UrlSouche, CodeTypeProcessSejour, DruidesInfos.PeriodeForM0, 0, 0, "")
                            .ContinueWith(async prevTask =>
                            {
                                //S'il y a une erreur remote dans l'appel HTTP
                                if (prevTask.IsFaulted || prevTask.IsCanceled)
                                {
                                    return;
                                }

                                try
                                {
                                    _ = prevTask.Result;
                                }
                                catch
                                {

                                }
                            }, context);

                        if (lstTransmissionsUrls.Count == 0)
                        {
                            Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, Messages.ErrUrlsVides)));
                            FlexibleMessageBox.Show(Messages.ErrUrlsVidesFinessA + trsurl.FinessData + Messages.ErrUrlsVidesFinessB + DruidesInfos.categorieSelect.ToString()
                                    + (SousCategories.SEJOURS.ToString() != string.Empty ? Messages.SeparateurSousCategorie + SousCategories.SEJOURS.ToString() : "")
                                    + Messages.ErrUrlsVidesFinessC,
                                    Messages.InfoTransmission,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        // The method will return false, but the loop goes on to the remaining
                        // addresses after the warning.
                        bRetour = false;
                        Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, Messages.ErrTransparInMemoire)));
                        FlexibleMessageBox.Show(Messages.ErrTransparInMemoire,
                        Messages.InfoTransmission,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                // Resets the progress bar before rethrowing. The finally block still runs
                // afterwards.
                Invoke(new Action(() => ucTextProgressBar1.Reset()));
                throw ex;
            }
            finally
            {
                // Runs after success, early return or exception, and removes the working copies
                // whose names fileGz and fileZip hold.
                if (fileGz != string.Empty && File.Exists(fileGz))
                    File.Delete(fileGz);

                if (fileZip != string.Empty && File.Exists(fileZip))
                    File.Delete(fileZip);

                // Skipped in the designer and when the state control is absent. The state is
                // queried for FinessPmsi rather than for each address's FinessData.
                if (this.DesignMode == false && ucEtatTransmission != null)
                {
                    try
                    {
                        TransmissionStatut transmissionStatut = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.Sejours, CodeTypeProcessSejour, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        ucEtatTransmission.EtatTransmission = Utils.ToEnum(transmissionStatut.Etat, EtatTransmission.INDETERMINE);
                    }
                    catch
                    {
                        // Any failure of the query shows INDETERMINE instead of leaving the
                        // previous state.
                        ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
                    }
                }

                // Progress tracking stops on every exit path, including the early return when no
                // address has a URL.
                Invoke(new Action(() => ucTextProgressBar1.StopTracking()));
            }

            // True when every address with a URL was allowed to send, false if any was blocked.
            return bRetour;
        }
        #endregion
    }
}

/*
 * Sends the RSF/OQN data for each establishment that has a transmission address, one at a time,
 * and reports each outcome in the progress bar and in message boxes. The transmission entries are
 * loaded for the current FINESS, year, period, field and category. For each entry the server's
 * processing state is read, and establishments whose processing is already running or validated
 * are skipped. For the others, copies of the grouped gzip file and the original zip are staged
 * under the work directory, the matching report files are listed, and the post request is awaited,
 * with a success message shown on the UI thread. Finally the last staged copies are deleted, the
 * transmission state control is refreshed and the progress bar is re-enabled.
 */
#region using

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;
using DruidesClient.Models;
using static DruidesClient.Models.Cst;
using DruidesClient.Common;
using DruidesClient.Services;
using Equin.ApplicationFramework;
using JR.Utils.GUI.Forms;

#endregion

namespace DruidesClient.UI.UC
{
    public partial class ucMcoRsfOqn : UserControl
    {
        #region FluxDonnees

        /// <summary>
        /// Returns false if at least one establishment was skipped because its processing was
        /// running or validated, and true otherwise, including when no entry has an address. Any
        /// exception is rethrown after the progress bar is reset.
        /// </summary>
        public async Task<bool> FluxDonnees(EtatTraitement etatTraiement)
        {
            // Save directory joined with the PMSI FINESS, handed to the post request as its
            // working folder.
            string repWorkEqt = Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);
            string strNomFichierPMSIExe = string.Empty,
                    strFichierRapportRsfOqnTraiement = string.Empty,
                    strSourceFile = string.Empty,
                    strDestinationFile = string.Empty,
                    strFichierAnnexePmsiRsfOqnTraitement = string.Empty;

            // Reused by every establishment: it is cleared and refilled before each post.
            var listZipSupExePmsi = new List<String>();
            var TraitementOk = true;
            var trsSevice = new TransmissionUrlSrv();
            var etatTraitementT = EtatTraitement.INDETERMINE;
            var lstTransmissionUrl = new List<TransmissionUrl>();

            // When a synchronization context exists, which on the WinForms UI thread it does, the
            // post continuation is scheduled on it; otherwise the current scheduler is kept.
            var uiContext = TaskScheduler.Current;
            if (SynchronizationContext.Current != null)
            {
                uiContext = TaskScheduler.FromCurrentSynchronizationContext();
            }

            try
            {
                // Get all entity for transmission
                lstTransmissionUrl = trsSevice.ChargerTransmissionUrlByKeys(
                    DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode,
                    DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(),
                    SousCategories.RSFOQN.ToString());

                // Aucun Fichier à traiter ou finess sur fichier à traiter
                if (lstTransmissionUrl.Where(e => e.Url != string.Empty).ToList().Count == 0)
                {
                    FlexibleMessageBox.Show($"{Resources.SrceQuatevia.strDruidesClientAucunFichierTransmiseRsfOqn}{SousCategories.RSFOQN.ToString()}{Resources.SrceQuatevia.strDruidesClientAucunFichierTransmiseRsTer}", String.Format(Resources.SrceQuatevia.strDruidesClientFluxDonnees, DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning here still runs the finally block: the staged paths are still
                    // empty, so nothing is deleted, but the transmission state is refreshed and
                    // the progress bar is re-enabled.
                    return TraitementOk;
                }

                var CptFiness = 1;  // Compteur établissements dans le fichier
                // Total used by the progress text; CptFiness starts at 1 so the bar reads "1 of n"
                // for the first establishment with an address.
                var nbEtapes = lstTransmissionUrl.Where(e => e.Url != string.Empty).Count();

                foreach (var trsurl in lstTransmissionUrl.Where(e => e.Url != string.Empty))
                {
                    McoInfos.RsfOqn.FinessRsf = trsurl.FinessData;
                    // Vérifier le traitement
                    try
                    {
                        // Dialysis entries are checked with the dialysis process code and the
                        // others with the standard code; the post below uses the same choice.
                        var traitStatus = await DruidesInfos.TraitSrv.GetEtatTraitement(MCO.ProcessType.RsfOqn,
                        trsurl.Dialyse?MCO.CodeTypeProcessRsfOqnDia:MCO.CodeTypeProcessRsfOqn, DruidesInfos.AnneePeriode,
                        trsurl.FinessData);

                        etatTraitementT = Utils.ToEnum<EtatTraitement>(traitStatus.Etat, EtatTraitement.INDETERMINE);
                    }
                    catch
                    {
                        // Any failure of the status call falls back to INDETERMINE, which the test
                        // below lets through to transmission.
                        etatTraitementT = EtatTraitement.INDETERMINE;
                    }

                    // Only PROCESSING and VALIDATED block the send; INDETERMINE and every other
                    // state proceed.
                    if (etatTraitementT != EtatTraitement.PROCESSING && etatTraitementT != EtatTraitement.VALIDATED)
                    {

                        // Invoke runs the progress-bar update on the thread that owns the control.
                        Invoke(new Action(() =>
                        {
                        ucTextProgressBar1.SetNumEtapeText(CptFiness, nbEtapes, $"{trsurl.FinessData} {Resources.SrceQuatevia.strDruidesClientEnCoursDeTraitement}");
                        }));

                        // For example, FINESS 123456789, year 2023 and period 6 give
                        // "123456789-2023-6".
                        strNomFichierPMSIExe = $"{trsurl.FinessData}-{DruidesInfos.Annee}-{DruidesInfos.Periode}";
                        // The resource text is used as a composite format taking four arguments:
                        // the name above, the category, the sub-category and the entry's
                        // generation time.
                        strFichierRapportRsfOqnTraiement = String.Format($"{Resources.SrceQuatevia.strRapportRsfOqn}", strNomFichierPMSIExe, DruidesInfos.categorieSelect, SousCategories.RSFOQN, trsurl.DateHeureGene);

                        // Both staged names combine the report name with the entry's Url and
                        // differ only by extension: the work-param extension for the data copy and
                        // the zip extension for the original archive.
                        strSourceFile = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, $"{strFichierRapportRsfOqnTraiement}-{trsurl.Url}{Resources.SrceQuatevia.strExtenssionWorkParam}");
                        strDestinationFile = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, $"{strFichierRapportRsfOqnTraiement}-{trsurl.Url}{Resources.SrceQuatevia.strExtenssionZip}");
                        strFichierAnnexePmsiRsfOqnTraitement = $"{strFichierRapportRsfOqnTraiement}";

                        // File.Copy without overwrite throws if the target exists, so any leftover
                        // copy is removed first.
                        if (File.Exists(strSourceFile))
                            File.Delete(strSourceFile);

                        // Dialysis entries send the dialysis grouped gzip; the others send the
                        // standard one.
                        if(trsurl.Dialyse)
                            File.Copy(McoInfos.RsfOqn.FichierRegroupRsfDialysesGZip, strSourceFile);
                        else
                            File.Copy(McoInfos.RsfOqn.FichierRegroupRsfGZip, strSourceFile);

                        if (File.Exists(strDestinationFile))
                            File.Delete(strDestinationFile);

                        // The same original RSF zip is staged for dialysis and standard entries.
                        File.Copy(McoInfos.RsfOqn.FichierOrigineRsfZip, strDestinationFile);

                        // Six reports are attached (global, CSV, XML, JSON, detail CSV and
                        // aggregated detail CSV), taken from the dialysis set or the standard set.
                        listZipSupExePmsi.Clear();
                        if(trsurl.Dialyse)
                        {
                            listZipSupExePmsi.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobal);
                            listZipSupExePmsi.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalCsv);
                            listZipSupExePmsi.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalXml);
                            listZipSupExePmsi.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalJson);
                            listZipSupExePmsi.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesDetailCsv);
                            listZipSupExePmsi.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesAgregDetailCsv);
                        }
                        else
                        {
                            listZipSupExePmsi.Add(McoInfos.RsfOqn.FichierRapportRsfOqnGlobal);
                            listZipSupExePmsi.Add(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalCsv);
                            listZipSupExePmsi.Add(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalXml);
                            listZipSupExePmsi.Add(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalJson);
                            listZipSupExePmsi.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv);
                            listZipSupExePmsi.Add(McoInfos.RsfOqn.FichierRapportRsfOqnAgregDetailCsv);
                        }
                    
                        // The continuation runs on uiContext, so its Invoke and message box happen
                        // on the UI thread; ContinueWith returns a Task<Task>, so it is unwrapped:
                        // awaiting it waits for the continuation itself and rethrows its failure
                        // into the catch below.
                        await DruidesInfos.TransSrv.TransmissionPostRequest(trsurl.Url, strSourceFile,
                            strDestinationFile, listZipSupExePmsi, repWorkEqt, strFichierAnnexePmsiRsfOqnTraitement,
                            trsurl.Dialyse?MCO.CodeTypeProcessRsfOqnDia : MCO.CodeTypeProcessRsfOqn,
                            DruidesInfos.PeriodeForM0, Convert.ToInt32(DruidesInfos.Annee),
                            Convert.ToInt32(DruidesInfos.Periode),
                            trsurl.FinessData).ContinueWith(async antecedent =>
                            {
                                // Awaiting the antecedent rethrows a failed post, so the success
                                // message is skipped and the failure flows through Unwrap to the
                                // awaiting loop.
                                await antecedent;

                                Invoke(new Action(() =>
                                {
                                    ucTextProgressBar1.SetNumEtapeText(CptFiness, nbEtapes, $"{Resources.SrceQuatevia.strTransmissionFichierOk}{trsurl.FinessData}");
                                }));
                                // The unwrapped task completes only after this call returns, so
                                // the loop does not move on to the next establishment until it
                                // does.
                                FlexibleMessageBox.Show(Resources.SrceQuatevia.strTransmissionFichiersSuccess, Resources.SrceQuatevia.strTransmissionFichiersSuccess2 + trsurl.FinessData, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                            }, uiContext).Unwrap();

                        // lstTransmissionUrl is not changed inside the loop and this branch is
                        // reached only when the list holds at least one entry with an address, so this
                        // failure message is never shown from here.
                        if (lstTransmissionUrl.Count == 0)
                        {
                            Invoke(new Action(() =>
                            {
                                ucTextProgressBar1.SetNumEtapeText(CptFiness, nbEtapes, $"{Resources.SrceQuatevia.strTransmissionFichiersEchec2}{trsurl.FinessData}");
                            }));

                            FlexibleMessageBox.Show($"{Resources.SrceQuatevia.strTransmissionFichiersEchec}{ trsurl.FinessData}{Resources.SrceQuatevia.strTransmissionFichiersEchec3}{DruidesInfos.categorieSelect.ToString()}{(SousCategories.RSFOQN.ToString() != String.Empty ? Resources.SrceQuatevia.strTransmissionFichiersEchec4 + SousCategories.RSFOQN.ToString() : "")}{Resources.SrceQuatevia.strTransmissionFichiersEchec5}", Resources.SrceQuatevia.strTransmissionFichiers, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        // Skipped establishment: the user is told processing is in progress or
                        // authorised, the result becomes false, and the loop continues with the
                        // next entry.
                        Invoke(new Action(() =>
                        {
                            ucTextProgressBar1.SetNumEtapeText(CptFiness, nbEtapes, Resources.SrceQuatevia.strTraitEnCoursAuthorisation);
                        }));
                        FlexibleMessageBox.Show(Resources.SrceQuatevia.strTraitEnCoursAuthorisation, Resources.SrceQuatevia.strTraitEnCoursAuthorisation2 + trsurl.FinessData, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        TraitementOk = false;
                    }

                    // Advances for every entry with an address, whether sent or skipped, so the
                    // displayed step stays within nbEtapes.
                    CptFiness++;
                }
            }
            catch (Exception ex)
            {
                // Resets the progress bar to its failed state before rethrowing; the finally block
                // then runs and calls the same method with true.
                Invoke(new Action(() => { ucTextProgressBar1.GereProgressBarRecept(false); }));

                throw ex;
            }
            finally
            {
                // Ménage
                if (strSourceFile != String.Empty && File.Exists(strSourceFile)) { File.Delete(strSourceFile); }
                // These paths hold the names from the last establishment staged; an empty path
                // means nothing was staged.
                if (strDestinationFile != String.Empty && File.Exists(strDestinationFile)) { File.Delete(strDestinationFile); }

                // Get Etat Transmission
                if (!DesignMode && ucEtatTransmission != null)
                {
                    // The state is queried once, with the standard process code and the PMSI
                    // FINESS, not per establishment; any failure leaves it INDETERMINE.
                    try
                    {
                        var statut = await DruidesInfos.TransSrv.GetEtatTransmission(
                            MCO.ProcessType.RsfOqn, MCO.CodeTypeProcessRsfOqn,
                            DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);

                        ucEtatTransmission.EtatTransmission = Utils.ToEnum<EtatTransmission>(statut.Etat, EtatTransmission.INDETERMINE);
                    }
                    catch { ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE; }
                }


                // Runs after success, after the early return and after an error alike.
                Invoke(new Action(() => { ucTextProgressBar1.GereProgressBarRecept(true); }));
            }

            // Reached only when no exception escaped the loop.
            return (TraitementOk);
        }


        #endregion

    }
}

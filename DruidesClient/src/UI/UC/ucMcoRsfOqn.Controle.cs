/*
 * Runs the MCO RSF OQN control transmission in one of two modes chosen by
 * McoInfos.RsfOqn.AssoDialyse: a dialysis mode that posts each RSF file separately, and a
 * single-file mode that can also attach aggregated Datexp data. Both modes first clear the
 * previous run's stored transmission URLs, Datexp and result-log files and reports. They then
 * prepare the JSON message, build the origin archive and post it through
 * DruidesInfos.TransSrv.ControlePostRequest. Each post is awaited together with its continuation
 * chain, so progress and report updates finish before the next file or the final message.
 * DruidesInfos.TokenControleEnCours stays true for the whole run, and the finally block re-enables
 * the control.
 */
using DruidesClient.Models;
using DruidesClient.Services;
using Newtonsoft.Json;
using SharedAnoHosp.Models;
using SharedCommon.Utils;
using SharedMedMcoOqn;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SharedMedCancerMcoOqn.Models;
using JR.Utils.GUI.Forms;
using TransmitSteps = ApiTransmissions.Models.TransmitSteps;
using Cst = DruidesClient.Models.Cst;

namespace DruidesClient.UI.UC
{
    /// <summary>
    /// Class  de gestion du rsfoqn
    /// </summary>
    public partial class ucMcoRsfOqn : UserControl
    {
        #region methodes publique
        /// <summary>
        /// Methode de flux RSF d'OQN MCO pour les dialyses
        /// </summary>
        /// <returns></returns>
        private async Task<bool> CreeFluxRsfOqnDialysesAsync()
        {
            #region Declaration
            // Captures the UI scheduler when a synchronization context exists, so the last
            // continuation of each transmission chain runs on it; without a context it falls back
            // to the current scheduler.
            TaskScheduler uiScheduler;
            if (SynchronizationContext.Current != null)
            {
                uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            }
            else
            {
                uiScheduler = TaskScheduler.Current;
            }
            // Shared with the continuations below; because the whole chain is awaited, each file's
            // error list is used before the next file replaces it.
            List<Record> lstErrAgreg = null;
            // Never changed below, so the method returns true whenever it returns normally.
            var finishedUi = true;
            #endregion Declaration

            try
            {
                // Marks a control as running for the whole method; the finally block resets it
                // even when an exception is caught.
                DruidesInfos.TokenControleEnCours = true;

                var step = TransmitSteps.StepEnum.BUSINESS_START;

                #region Variable
                string guidOrigine = string.Empty;
                string guidSql = string.Empty;
                string msg = string.Empty;
                int nbEtapes = 4; //nb étapes hors appel API

                // new serialzer instance
                McoAgregerJsonSrv mcoJsonSrv = new McoAgregerJsonSrv();
                RapportMCORsfOqnSrv rapportRsfOqnSrv = new RapportMCORsfOqnSrv();
                RsfOqnSrv rsfOqnSrv = new RsfOqnSrv();
                TransmissionUrlSrv transmissionUrlService = new TransmissionUrlSrv();
                //--------------------------------------
                // Suppresion des données de controle
                //--------------------------------------
                string finessRsfa = string.Empty;
                // Removes the stored transmission URLs for this FINESS, year, period, field,
                // category and the RSFOQN subcategory before a new transmission starts.
                transmissionUrlService.SupprimerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.RSFOQN.ToString());
                // Invoke runs the clean-up synchronously on the UI thread, so the files are gone
                // before the method continues.
                Invoke(new Action(() =>
                {
                    //--------------------------------------
                    // Suppresion des résultats du contrôles Carto de la dernière transmission
                    //--------------------------------------
                    DelDatexpFile();
                    //--------------------------------------
                    // Suppression des fichiers de résultats de la précèdent transmission
                    //--------------------------------------
                    DelFileResultLog();
                }));

                //--------------------------------------
                // Supprimer les fichiers rapports dans la même période
                rapportRsfOqnSrv.SupprimerRapports();
                #endregion Variable

                #region transmissionRsfOqnDialyse
                //--------------------------------------
                // Transmission des fichiers rsf oqn dialyse
                //--------------------------------------
                if (McoInfos.RsfOqn.AssoDialyse)
                {
                    #region Envoi des rsf dialyses
                    var lstFileRsf = new List<string>();

                    string messageResult = string.Empty;

                    //--------------------------------------
                    // Extration de la liste des rsf dialyses
                    //--------------------------------------        
                    if (McoInfos.RsfOqn.AssoDialyseMultiFiness)
                    {
                        // In multi-FINESS mode FichierRsf is a directory, and every file directly
                        // inside it is sent; Directory.GetFiles does not recurse into subfolders.
                        // An empty directory leaves the loop with nothing to do, and only the
                        // summary report and an empty message box follow.
                        foreach (string FichierRsf in Directory.GetFiles(McoInfos.RsfOqn.FichierRsf))
                        {
                            lstFileRsf.Add(FichierRsf);
                        }
                    }
                    else
                    {
                        // Otherwise FichierRsf is a single file path and the list has one entry.
                        lstFileRsf.Add(McoInfos.RsfOqn.FichierRsf);
                    }

                    //--------------------------------------
                    // Création du Guid d'origine commun à 
                    // l'ensemble des fichiers Rsf dialyse
                    //--------------------------------------
                    guidOrigine = Guid.NewGuid().ToString();

                    //--------------------------------------
                    // création de l'archive d'origine
                    //--------------------------------------
                    CreerArchiveOrigine();

                    bool GeneRapportOk = true;
                    int CptFiness = 0;
                    // One step plus three per file, e.g. 3 files give 1 + 3 × 3 = 10.
                    nbEtapes = 1 + (3 * lstFileRsf.Count);
                    //--------------------------------------
                    foreach (string FichierRsfDialyses in lstFileRsf)
                    {
                        // Each file gets its own SQL GUID, while all files share the guidOrigine
                        // created above.
                        guidSql = Guid.NewGuid().ToString();
                        // Reads the FINESS from the current file and publishes it in the shared
                        // McoInfos.RsfOqn.FinessRsf; the local copy is also captured by the
                        // continuation for its messages.
                        finessRsfa = rsfOqnSrv.GetFinessRsfa(FichierRsfDialyses);
                        McoInfos.RsfOqn.FinessRsf = finessRsfa;

                        //--------------------------------------
                        // Génération des fichiers sql
                        //--------------------------------------
                        Invoke(new Action(() =>
                        {
                            // Resets the state control and starts its timer while the message is
                            // being prepared.
                            ucEtatTransmission.Init();
                            ucEtatTransmission.Visible = true;
                            ucEtatTransmission.ucCircularGenerique1.Reset();
                            ucEtatTransmission.timer1.Enabled = true;
                        }));

                        //--------------------------------------
                        // Préparation du message
                        lstErrAgreg = await mcoJsonSrv.DexReformatDialysePmsiJsonAsync(FichierRsfDialyses);

                        // The error list returned by the reformatting above is kept for the report
                        // built in the continuation, and step is reset before each post.
                        step = TransmitSteps.StepEnum.BUSINESS_START;
                        Invoke(new Action(() =>
                        {
                            // Stops the timer once the message is ready, before the web post
                            // starts.
                            ucEtatTransmission.timer1.Enabled = false;
                        }));

                        //--------------------------------------
                        // Transmission web
                        await DruidesInfos.TransSrv.ControlePostRequest(
                                Cst.MCO.ProcessType.RsfOqn
                                , DruidesInfos.AnneePeriode
                                , DruidesInfos.PeriodeForM0
                                , guidOrigine
                                , guidSql
                                , McoInfos.RsfOqn.FichierRegroupRsfDialysesGZip
                                , String.Empty
                                , McoInfos.RsfOqn.FichierResultLogRsfDialysesGZip
                                , McoInfos.RsfOqn.FichierResultCounterRsfDialyses
                                , McoInfos.RsfOqn.RepResultLogRsfDialyses
                                , Champs.MCO
                                , Categories.RSFOQN
                                , SousCategories.RSFOQN
                                , Cst.MCO.CodeTypeProcessRsfOqn
                                , finessRsfa
                                , false
                                , McoInfos.RsfOqn.AssoDialyse)
                                .ContinueWith(async transmissionTask =>
                                {
                                    // This continuation runs whatever the outcome of the
                                    // transmission task. When it did not fault, its result is
                                    // then read without blocking.
                                    if (transmissionTask.Status != TaskStatus.Faulted)
                                    {
                                        // The task is already complete here, so this returns its
                                        // step at once. A cancelled task throws instead, which
                                        // faults the unwrapped task, and the final continuation
                                        // rethrows that into the catch block.
                                        step = await transmissionTask;

                                        // All three control outcomes, including a blocking one,
                                        // count as a completed control and produce a report; any
                                        // other step is reported as a failed transmission for this
                                        // FINESS.
                                        if (step == TransmitSteps.StepEnum.CONTROLE_OK
                                            || step == TransmitSteps.StepEnum.CONTROLE_AVERTISSEMENT
                                            || step == TransmitSteps.StepEnum.CONTROLE_BLOQUANT)
                                        {
                                            Invoke(new Action(() =>
                                            {
                                                // Invoke marshals the progress update to the UI
                                                // thread, whichever thread runs this continuation.
                                                ucTextProgressBar1.ChangeEtape(ucTextProgressBar1.idxEtape, "Contrôle du résultat");
                                            }));

                                            #region Generer le rapport
                                            // Builds the dialysis report from this file's
                                            // aggregation errors.
                                            rapportRsfOqnSrv.CreerRapportsDialyseMcoRsfOqn(lstErrAgreg);

                                            // Reaching the limit adds an Err040 line with the
                                            // FINESS and the limit; with a limit of 100, exactly
                                            // 100 errors already trigger it.
                                            if (lstErrAgreg.Count >= DruidesInfos.NbErrAgregMax)
                                            {
                                                messageResult += string.Format(UcMcoRsfOqn.Err040, finessRsfa, DruidesInfos.NbErrAgregMax) + Environment.NewLine;
                                            }
                                            #endregion //Generer le rapport
                                        }
                                        else
                                        {
                                            Invoke(new Action(() =>
                                            {
                                                ucTextProgressBar1.ChangeEtape(ucTextProgressBar1.idxEtape, "Contrôle du résultat");
                                            }));

                                            // Messages accumulate in messageResult across all
                                            // files and are shown together after the loop.
                                            messageResult += "Finess " + finessRsfa + " : transmission en échec." + Environment.NewLine;
                                        }
                                    }
                                    else
                                    {
                                        // A faulted transmission is not rethrown here; it is only
                                        // recorded as a failure, and the loop moves on to the next
                                        // file.
                                        Invoke(new Action(() =>
                                        {
                                            ucTextProgressBar1.ChangeEtape(ucTextProgressBar1.idxEtape, "Contrôle du résultat");
                                        }));

                                        messageResult += "Finess " + finessRsfa + " : transmission en échec." + Environment.NewLine;
                                    }
                                },
                                TaskContinuationOptions.None)
                                .Unwrap()
                                .ContinueWith(resultTask =>
                                {
                                    // Runs on uiScheduler after the unwrapped continuation ends,
                                    // and publishes the messages gathered so far to the progress
                                    // bar.
                                    Invoke(new Action(() =>
                                    {
                                        ucTextProgressBar1.Message = messageResult;
                                    }));
                                    // Rethrows any exception left in the unwrapped continuation,
                                    // such as one from report generation, so the awaited chain
                                    // faults and the catch block handles it.
                                    resultTask.GetAwaiter().GetResult();
                                },
                                uiScheduler
                            );
                        CptFiness++;
                    }
                    if (GeneRapportOk)
                    {

                        // After all files are processed, the global summary report is built and
                        // the dialysis detail CSV becomes the file offered by the state control.
                        rapportRsfOqnSrv.CreerRapportsMcoRsfOqnSommaireGlobal();

                        ucEtatTransmission.FichierRapportDetailCsv
                            = McoInfos.RsfOqn.FichierRapportRsfOqnDialysesDetailCsv;
                    }

                    // Shows every per-FINESS message collected in the loop; the text is empty when
                    // each control completed without reaching the error limit.
                    FlexibleMessageBox.Show(messageResult
                        , "RSF"
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Information);
                    #endregion Envoi rsf dialyse

                }
                else
                {

                    // The single-file path keeps four steps.
                    nbEtapes = 4; //nb étapes hors appel API


                    //--------------------------------------
                    // finess acteur
                    finessRsfa = rsfOqnSrv.GetFinessRsfa(McoInfos.RsfOqn.FichierRsf);

                    //--------------------------------------
                    // Génération des fichiers sql
                    //--------------------------------------
                    Invoke(new Action(() =>
                    {
                        // Same UI initialisation as the dialysis path, done once for the single
                        // file.
                        ucEtatTransmission.Init();
                        ucEtatTransmission.Visible = true;
                        ucEtatTransmission.ucCircularGenerique1.Reset();
                        ucEtatTransmission.timer1.Enabled = true;

                    }));

                    //--------------------------------------
                    // Préparation du message
                    lstErrAgreg = await mcoJsonSrv.WriteRsfOQN(McoInfos.RsfOqn.FichierRsf);

                    // Both Datexp regroup files from an earlier run are deleted, so an old file is
                    // not posted when no new one is produced.
                    if (File.Exists(McoInfos.RsfOqn.FichierRegroupRsfDatexp))
                    {
                        File.Delete(McoInfos.RsfOqn.FichierRegroupRsfDatexp);
                    }

                    if (File.Exists(McoInfos.RsfOqn.FichierRegroupRsfDatexpGZip))
                    {
                        File.Delete(McoInfos.RsfOqn.FichierRegroupRsfDatexpGZip);
                    }

                    // Datexp data is aggregated only while errors stay below NbErrAgregMax and at
                    // least one of the four Datexp source files exists; otherwise this step is
                    // skipped.
                    if (lstErrAgreg.Count < DruidesInfos.NbErrAgregMax)
                    {
                        if (File.Exists(McoInfos.RsfOqn.Datexp.FichierCarTCellsPatient) ||
                            File.Exists(McoInfos.RsfOqn.Datexp.FichierCarTCellsSuivi) ||
                            File.Exists(McoInfos.RsfOqn.Datexp.FichierMedCancer) ||
                            File.Exists(McoInfos.RsfOqn.Datexp.FichierDmIntraGhs))
                        {
                            mcoJsonSrv.AgregerRsfOqnDatexpToJson();
                        }
                    }
                    step = TransmitSteps.StepEnum.BUSINESS_START;

                    //--------------------------------------

                    // Créer un Guid unique pour fichier Origine
                    // et un autre pour le sql.
                    guidOrigine = Guid.NewGuid().ToString();
                    // Unlike the dialysis path, one origin GUID and one SQL GUID cover the whole
                    // transmission.
                    guidSql = Guid.NewGuid().ToString();

                    //--------------------------------------
                    // création de l'archive d'origine
                    //--------------------------------------
                    CreerArchiveOrigine();

                    Invoke(new Action(() =>
                    {
                        ucEtatTransmission.timer1.Enabled = false;
                    }));

                    //--------------------------------------
                    // Transmission web
                    await DruidesInfos.TransSrv.ControlePostRequest(
                            Cst.MCO.ProcessType.RsfOqn
                            , DruidesInfos.AnneePeriode
                            , DruidesInfos.PeriodeForM0
                            , guidOrigine
                            , guidSql
                            , McoInfos.RsfOqn.FichierRegroupRsfGZip
                            , McoInfos.RsfOqn.FichierRegroupRsfDatexpGZip
                            , McoInfos.RsfOqn.FichierResultLogRsfGZip
                            , McoInfos.RsfOqn.FichierResultCounterRsf
                            , McoInfos.RsfOqn.RepResultLogRsf
                            , Champs.MCO
                            , Categories.RSFOQN
                            , SousCategories.RSFOQN
                            , Cst.MCO.CodeTypeProcessRsfOqn
                            , finessRsfa
                            , false
                            , McoInfos.RsfOqn.AssoDialyse)
                            .ContinueWith(transmissionTask =>
                            {
                                // Rethrows a transmission failure, so the progress step is not
                                // updated and the next continuation receives a faulted task.
                                transmissionTask.GetAwaiter().GetResult();
                                Invoke(new Action(() => ucTextProgressBar1.ChangeEtape(ucTextProgressBar1.idxEtape, "Contrôle du résultat")));
                            },
                            TaskContinuationOptions.None)
                            .ContinueWith(resultTask =>
                            {
                                // Runs on uiScheduler even when the previous continuation faulted,
                                // so the detail CSV path is set before the failure is rethrown.
                                Invoke(new Action(() =>
                                {
                                    ucEtatTransmission.FichierRapportDetailCsv
                                        = McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv;
                                }));
                                // Rethrows any fault from the previous continuation, which reaches
                                // the catch block through the await.
                                resultTask.GetAwaiter().GetResult();
                            },
                            uiScheduler
                        );

                    // Sets the same path again after the chain completes.
                    ucEtatTransmission.FichierRapportDetailCsv = McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv;

                    #endregion Envoi rsf fusionne
                }
            }
            catch (Exception ex)
            {
                // Failures from clean-up, message preparation or the rethrown transmission faults
                // end up here; the text is appended to the progress bar and also shown in a dialog
                // titled Err008.
                Invoke(new Action(() =>
                {
                    ucTextProgressBar1.Message += ex.Message;
                }));

                FlexibleMessageBox.Show($"{ex.Message}",
                    $@"{UcMcoRsfOqn.Err008}",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                // Clears the running flag and re-enables the control on the UI thread, whatever
                // the outcome.
                DruidesInfos.TokenControleEnCours = false;
                //--------------------------------------
                // Modification de l'état d'activation
                Invoke(new Action(() =>
                {
                    GererAccessibiliteUC(true);
                }));
            }
            return finishedUi;
        }
        #endregion
    }
}

/*
 * Runs the MCO stay check from a user control: it clears old reports, aggregates stays and their
 * optional extra data into files, sends them with a check request and then reports the outcome in
 * the progress bar and message boxes. The method awaits a two-stage continuation chain. The first
 * stage reads the step returned by the request and builds the reports. The second stage, on the
 * captured scheduler, records an end-of-check inventory message. Locals such as the step, the
 * error list and the completion flag are shared by both stages. A global flag marks the check as
 * running until the finally block clears it.
 */
using DruidesClient.Models;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using SharedCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ApiTransmissions.Models.TransmitSteps;
using Serilog;
using static DruidesClient.Models.Cst.MCO;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoSejours : UserControl
    {
        /// <summary>
        /// Returns true whenever it returns normally; any failure, including one raised inside the
        /// continuations, reaches the caller as an exception after being shown to the user.
        /// </summary>
        public async Task<bool> ExecuterRegleMcoSejour()
        {
            bool result = true;
            // Keeps the UI synchronization context if the caller has one, so the second
            // continuation runs on the control's thread; without a context it falls back to the
            // current scheduler.
            TaskScheduler scheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;
            // Declared outside the try so the continuations can read the aggregation errors once
            // the try body has moved on to the check request.
            List<Record> lstErrAgreg = null;
            try
            {
                // désactivation de la surveillance pour éviter les fermetures intempestives du token
                DruidesInfos.TokenControleEnCours = true;
                // Captured by both continuations: the first one stores the request's result here
                // and the second one reads it to choose its final message.
                StepEnum step = StepEnum.WaitSteps;
                // Set only when the request ends in one of the four final steps tested in the
                // first continuation; the second continuation shows the completion message and
                // updates the inventory only if this is true.
                bool controleTermine = false;

                string idFichierRecu = string.Empty;
                string idFichierEnvoye = string.Empty;
                // Total used for every "step n of nbEtapes" label; this method sets the labels for
                // steps 1, 2 and 4.
                var nbEtapes = 4;
                var rapportSejoursSrv = new RapportMCOSejoursSrv();
                var mcoAgregerJsonSrv = new McoAgregerJsonSrv();

                // The transmission status control is pointed at the stay report files before the
                // old reports are deleted and new ones are created.
                ucEtatTransmission.FichierRapportGlobal = McoInfos.Sejours.FichierRapportSejourGlobal;
                ucEtatTransmission.FichierRapportDetailCsv = McoInfos.Sejours.FichierRapportSejourDetailCsv;

                // Control.Invoke runs the update on the control's own thread; the same pattern is
                // used for every UI change below, including those made inside the continuations.
                Invoke(new Action(() => { ucTextProgressBar1.InitTextProgressBar(); }));
                rapportSejoursSrv.SupprimerRapports();

                Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Agrégation des séjours"); }));
                // Step 1 produces the stay aggregation and returns the records that failed; this
                // list later feeds the reports and the error-limit check.
                lstErrAgreg = await mcoAgregerJsonSrv.Trt_ReqResultAsync();
                // The plain and gzip extra-data regroup files are deleted first, so anything found
                // at those paths afterwards can only come from this run.
                if (File.Exists(McoInfos.Sejours.FichierRegroupSejourDatexp))
                {
                    File.Delete(McoInfos.Sejours.FichierRegroupSejourDatexp);
                }
                if (File.Exists(McoInfos.Sejours.FichierRegroupSejourDatexpGZip))
                {
                    File.Delete(McoInfos.Sejours.FichierRegroupSejourDatexpGZip);
                }
                // The extra-data aggregation runs if at least one of the five source files exists;
                // with none present, no extra-data output is built.
                if (File.Exists(McoInfos.Sejours.Datexp.FichierCarTCellsPatient) || File.Exists(McoInfos.Sejours.Datexp.FichierCarTCellsSuivi)
                        || File.Exists(McoInfos.Sejours.Datexp.FichierMedCancer) || File.Exists(McoInfos.Sejours.Datexp.FichierImmuno)
                        || File.Exists(McoInfos.Sejours.Datexp.FichierDmIntraGhs))
                {
                    mcoAgregerJsonSrv.AgregerSejourDatexpToJson();
                }
                // Each run gets two new identifiers, one for the received file and one for the
                // sent file, and both are passed to the check request.
                idFichierRecu = Guid.NewGuid().ToString();
                idFichierEnvoye = Guid.NewGuid().ToString();
                CreerArchiveOrigine();
                // contrôle
                step = StepEnum.WaitSteps;

                Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(2, nbEtapes, "Contrôle des séjours"); }));
                // The await covers the whole continuation chain. The first continuation is an
                // async lambda, so its Task<Task> counts as finished once that lambda returns its
                // inner task. It is unwrapped, so the second continuation waits for the inner task.
                await DruidesInfos.TransSrv.ControlePostRequest(ProcessType.Sejours, DruidesInfos.AnneePeriode, DruidesInfos.PeriodeForM0,
                                                                    idFichierRecu,
                                                                    idFichierEnvoye,
                                                                    McoInfos.Sejours.FichierRegroupSejourGZip,
                                                                    McoInfos.Sejours.FichierRegroupSejourDatexpGZip,
                                                                    McoInfos.Sejours.FichierResultLogSejourGZip,
                                                                    McoInfos.Sejours.FichierResultCounterSejour,
                                                                    McoInfos.Sejours.RepResultLogSejour,
                                                                    Champs.MCO, Categories.SEJOURS,
                                                                    SousCategories.SEJOURS, CodeTypeProcessSejour,
                                                                    DruidesInfos.FinessPmsi, false, false).ContinueWith(async t =>
                                                                    {
                                                                        // This continuation runs whatever the outcome of the
                                                                        // check request. If the request faults, the error is
                                                                        // shown and then passed on to the next continuation.
                                                                        if (t.Status != TaskStatus.Faulted)
                                                                        {
                                                                            // The antecedent has already finished, so this await
                                                                            // only takes its step result, or rethrows if it was
                                                                            // cancelled.
                                                                            step = await t;
                                                                            Invoke(new Action(() => { ucEtatTransmission.Refresh(); }));

                                                                            // Step 6 si sauvegarde token + Step 4 si pas sauvegarde token renvoi NOTOKEN
                                                                            if (step == StepEnum.ErrTokensExpires || step == StepEnum.Abort
                                                                            || step == StepEnum.ErrNoTokenSave || step == StepEnum.UNDEFINED)
                                                                            {
                                                                                Invoke(new Action(() => { GererAccessibiliteUC(true); }));
                                                                                controleTermine = true;
                                                                                rapportSejoursSrv.CreerRapportsMcoSejour(lstErrAgreg);
                                                                                // Assumes Trt_ReqResultAsync returned a list; a
                                                                                // null list would throw here inside the
                                                                                // continuation.
                                                                                if (lstErrAgreg.Count >= DruidesInfos.NbErrAgregMax)
                                                                                {
                                                                                    FlexibleMessageBox.Show(string.Format("Nombre maximum des erreurs pour la 1ère étape atteint : {0}", DruidesInfos.NbErrAgregMax),
                                            "Transmission FICHSUP-PMSI", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                Invoke(new Action(() => { GererAccessibiliteUC(true); }));
                                                                                FlexibleMessageBox.Show("Une erreur est survenue", "Transmission FICHSUP-PMSI", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            Invoke(new Action(() => { GererAccessibiliteUC(true); }));
                                                                            FlexibleMessageBox.Show("Une erreur est survenue", "Transmission FICHSUP-PMSI", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                                            // Awaiting the faulted task rethrows its exception,
                                                                            // so the unwrapped task faults too and the second
                                                                            // continuation takes its non-completed branch.
                                                                            await t;
                                                                        }
                                                                    }
    , TaskContinuationOptions.None).Unwrap().ContinueWith(t =>
                                                                    {
                                                                        this.Invoke(new Action(() => { GererAccessibiliteUC(true); }));
                                                                        if (t.Status == TaskStatus.RanToCompletion && controleTermine)
                                                                        {
                                                                            var trsurl = new TransmissionUrlSrv();
                                                                            var dt = DateTime.Now;
                                                                            // Builds a timestamp from the current local time,
                                                                            // with each part padded to two digits; month 3, day
                                                                            // 5 at 9:07:02 gives "...0305-090702".
                                                                            var msgInvtaire = String.Format("Contrôle des séjours MCO : Fin {0}{1}{2}-{3}{4}{5}", dt.Year, dt.Month.ToString().PadLeft(2, '0'), dt.Day.ToString().PadLeft(2, '0'), dt.Hour.ToString().PadLeft(2, '0'), dt.Minute.ToString().PadLeft(2, '0'), dt.Second.ToString().PadLeft(2, '0'));

                                                                            // The key is built from the PMSI FINESS, the year,
                                                                            // the period and the MCO/stays field, category and
                                                                            // subcategory values. The message is built from the
                                                                            // report service's inventory text and the timestamp
                                                                            // above.
                                                                            trsurl.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, Champs.MCO.ToString(),
                                                                                            Categories.SEJOURS.ToString(), SousCategories.SEJOURS.ToString(),
                                                                                            DruidesInfos.FinessPmsi, rapportSejoursSrv.MsgInventaireTrans, msgInvtaire);
                                                                            string msg = string.Empty;

                                                                            // An expired-token step still counts as the end of
                                                                            // the check, but the message adds that the results
                                                                            // were not analysed.
                                                                            if (step == StepEnum.ErrTokensExpires)
                                                                            {
                                                                                msg = "Le contrôle des séjours est terminé, mais analyse des résultats non effectuée\nCliquer sur \"Récupérer les résultats\" pour voir l'état de la transmission.";
                                                                            }
                                                                            else
                                                                            {
                                                                                msg = "Le contrôle des séjours est terminé.\nCliquer sur \"Récupérer les résultats\" pour voir l'état de la transmission.";
                                                                            }
                                                                            this.Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(4, nbEtapes, msg); }));
                                                                            FlexibleMessageBox.Show(msg, "Transmission FICHSUP-PMSI", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                                        }
                                                                        else if (t.Status != TaskStatus.RanToCompletion)
                                                                        {
                                                                            this.Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(4, nbEtapes, "Contrôle des séjours MCO terminé"); }));
                                                                            FlexibleMessageBox.Show("Contrôle des séjours MCO terminé", "Transmission FICHSUP-PMSI", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                                            // Rethrows the first stage's exception, so this
                                                                            // continuation faults, the outer await throws and
                                                                            // the catch block runs.
                                                                            t.GetAwaiter().GetResult();
                                                                        }
                                                                    }, scheduler
                                                                    );
            }
            catch (Exception ex)
            {
                // Appends the error text to the progress bar message and shows it in a dialog
                // before rethrowing to the caller.
                Invoke(new Action(() => { ucTextProgressBar1.Message += ex.Message; }));
                FlexibleMessageBox.Show(ex.Message ?? "", "Transmission FICHSUP-PMSI", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw ex;
            }
            finally
            {
                // Runs on success and failure alike, so the running-check flag is always cleared
                // and the control is made usable again.
                DruidesInfos.TokenControleEnCours = false;
                Invoke(new Action(() => { GererAccessibiliteUC(true); }));
            }
            // result is never changed after being set to true.
            return result;
        }
    }
}

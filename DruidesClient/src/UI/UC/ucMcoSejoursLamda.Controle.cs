/*
 * Runs the séjours LAMDA aggregation and control in a fixed order: old reports are deleted, the
 * séjours are aggregated to JSON with a list of error records, an origin archive is made, and a
 * control request is posted under fresh batch and protocol GUIDs. A progress bar is moved through
 * steps 0 to 4 of 4 as the work goes on. The request's result step goes into two chained
 * continuations that share the step, the error list and a controleTermine flag. The first
 * continuation writes the error reports, and the second, run on the captured UI scheduler, records
 * the inventory message and shows the final message. ExecuteCalculsSejourLamda is the async void
 * entry point that wraps FAgregRegroupSejourLamda with the same error handling.
 */
using Druides;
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
    public partial class ucMcoSejoursLamda : UserControl
    {
        /// <summary>
        /// Agregation pour créer la table MCO_S des fichiers PMSI
        /// </summary>
        private async Task<bool> FAgregRegroupSejourLamda()
        {
            // Never changed below, so the method returns true on every path that ends normally;
            // problems are reported through the progress bar and message boxes instead.
            bool result = true;
            // The UI scheduler is captured before any await so that the last continuation can run
            // on the UI thread; without a synchronization context the current scheduler is used
            // instead.
            TaskScheduler uiScheduler = SynchronizationContext.Current != null
                ? TaskScheduler.FromCurrentSynchronizationContext()
                : TaskScheduler.Current;
            List<Record> lstErrAgreg = null;

            try
            {
                // Marks a control as running; the finally block clears it again whether the steps
                // succeed or throw.
                DruidesInfos.TokenControleEnCours = true;
                // This start value stays in step if the first continuation never assigns the
                // request's result, so the NEXT_WARNING test in the last continuation then fails.
                var step = ApiTransmissions.Models.TransmitSteps.StepEnum.NEXT_OVERAGE;
                string batchId = string.Empty;
                string protocolId = string.Empty;
                bool hasLogs = false;
                // Closed over by both continuations: the first sets it and the second reads it,
                // which works because the second continuation only starts after the first has
                // returned.
                bool controleTermine = false;

                int nbEtapes = 4;

                McoAgregerJsonSrv mcoAgregerJsonSrv = new McoAgregerJsonSrv();
                var rapportSejoursLamdaSrv = new RapportMCOSejoursLamdaSrv();

                // Invoke runs the update on the UI thread and blocks until it is done, so the bar
                // shows step 0 before reports are deleted.
                Invoke(
               new Action(delegate
               {
                   ucTextProgressBar1.SetNumEtapeText(0, nbEtapes, Cst.Strings.TEXTE_ETAPE1);
               }));

                // Old reports are removed before the new aggregation, and new ones are created
                // only later in the first continuation.
                rapportSejoursLamdaSrv.SupprimerRapports();

                Invoke(
                new Action(delegate
                {
                    ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, Cst.Strings.TEXTE_ETAPE21);
                }));

                // The returned error records are kept for CreerRapportsMcoSejourLamda and for the
                // maximum-error check after the control.
                lstErrAgreg = await mcoAgregerJsonSrv.AgregerSejourLamdaToJson();

                // Counts only top-level entries of RepRss: one entry gives false, two or more give
                // true; the flag is passed to the control request.
                hasLogs = Directory.GetFileSystemEntries(McoInfos.SejoursLamda.RepRss, "*", SearchOption.TopDirectoryOnly).Count() > 1;

                step = ApiTransmissions.Models.TransmitSteps.StepEnum.NEXT_OVERAGE;
                // New GUIDs are made on each run, so each control request gets its own batch and
                // protocol identifiers.
                batchId = Guid.NewGuid().ToString();
                protocolId = Guid.NewGuid().ToString();

                // Called after aggregation and before the request is posted, keeping this order of
                // files.
                CreerArchiveOrigine();

                Invoke(
                new Action(delegate
                {
                    ucTextProgressBar1.SetNumEtapeText(2, nbEtapes, Cst.Strings.TEXTE_ETAPE3);
                }));

                // The whole chain, including both continuations, is awaited, so the finally block
                // runs only after the last continuation has finished or the chain has thrown.
                await DruidesInfos.TransSrv.ControlePostRequest(
                    Cst.MCO.ProcessType.SejoursLamda,
                    DruidesInfos.AnneePeriode,
                    DruidesInfos.PeriodeForM0,
                    batchId, //transmissionGuid
                    protocolId,
                    McoInfos.SejoursLamda.FichierRegroupSejourLamdaGZip,
                    string.Empty,
                    McoInfos.SejoursLamda.FichierResultLogSejourLamdaGZip,
                    McoInfos.SejoursLamda.FichierResultCounterSejourLamda,
                    McoInfos.SejoursLamda.RepResultLogSejourLamda,
                    Champs.MCO,
                    Categories.SEJOURS_LAMDA,
                    SousCategories.SEJOURS_LAMDA,
                    Cst.MCO.CodeTypeProcessSejourLamda,
                    DruidesInfos.FinessPmsi,
                    hasLogs,
                    false)
                    .ContinueWith(async t1 =>
                    {
                        if (t1.Status != TaskStatus.Faulted)
                        {
                            // The continuation only runs once the request has completed, so this
                            // await returns the step at once; no scheduler is given here, which is
                            // why the progress bar is updated through Invoke.
                            step = await t1;

                            // These four steps count as the end of the control; any other step,
                            // NEXT_OVERAGE for example, leaves controleTermine false.
                            if (step == ApiTransmissions.Models.TransmitSteps.StepEnum.NEXT_RESULT
                                || step == ApiTransmissions.Models.TransmitSteps.StepEnum.NEXT_WARNING
                                || step == ApiTransmissions.Models.TransmitSteps.StepEnum.NEXT_FINISH
                                || step == ApiTransmissions.Models.TransmitSteps.StepEnum.UNDEFINED)
                            {
                                Invoke(new Action(delegate
                                {
                                    ucTextProgressBar1.SetNumEtapeText(4, nbEtapes, "");
                                }));

                                controleTermine = true;
                                // Error reports are written only for the result, warning, finish
                                // and UNDEFINED steps; any other step shows the step 3 text instead.
                                rapportSejoursLamdaSrv.CreerRapportsMcoSejourLamda(lstErrAgreg);

                                // The notice appears once the error count reaches the maximum:
                                // with a maximum of 100, exactly 100 error records already trigger
                                // it.
                                if (lstErrAgreg.Count >= DruidesInfos.NbErrAgregMax)
                                {
                                    FlexibleMessageBox.Show(
                                        string.Format("", DruidesInfos.NbErrAgregMax),
                                        "Résultats Envoyés",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                                }
                            }
                            else
                            {
                                Invoke(new Action(delegate
                                {
                                    ucTextProgressBar1.SetNumEtapeText(3, nbEtapes, Cst.Strings.TEXTE_ETAPE31);
                                }));

                                FlexibleMessageBox.Show(
                                    Cst.Strings.TEXTE_ETAPE31,
                                    "Résultats Envoyés",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            Invoke(new Action(delegate
                            {
                                ucTextProgressBar1.SetNumEtapeText(3, nbEtapes, Cst.Strings.TEXTE_ETAPE31);
                            }));

                            FlexibleMessageBox.Show(
                                Cst.Strings.TEXTE_ETAPE31,
                                "Résultats Envoyés",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                        }
                    }, TaskContinuationOptions.OnlyOnRanToCompletion)
                    .ContinueWith(t2 =>
                    {
                        // t2 is the task from the first continuation; its lambda awaits only the
                        // completed request, so it has run to its end when this runs. The result is
                        // recorded and told as sent only when t2 ran to completion (it is Canceled
                        // when the request did not complete) and the control ended on a result step
                        // (a failed request gives 0 or CONTROLS_FAULTED, leaving controleTermine false).
                        if (t2.Status == TaskStatus.RanToCompletion && controleTermine)
                        {
                            // This continuation runs on uiScheduler, so the service call and the
                            // message boxes below run on the UI thread when a synchronization
                            // context was captured.
                            var trsUrlSrv = new TransmissionUrlSrv();
                            // Each date part except the year is padded to two digits, so for
                            // example a month of 3 becomes "03" and a minute of 7 becomes "07".
                            DateTime now = DateTime.Now;
                            string dateMaj = string.Format("",
                                now.Year,
                                now.Month.ToString().PadLeft(2, '0'),
                                now.Day.ToString().PadLeft(2, '0'),
                                now.Hour.ToString().PadLeft(2, '0'),
                                now.Minute.ToString().PadLeft(2, '0'),
                                now.Second.ToString().PadLeft(2, '0'));

                            // The row is found by FINESS, year, period and the selected field,
                            // category and sub-category, and it gets the report service's
                            // MsgInventaireTrans, read after CreerRapportsMcoSejourLamda has run
                            // in the first continuation.
                            trsUrlSrv.UpdateMsgInventTransmissionUrlByKeys(
                                DruidesInfos.FinessPmsi,
                                DruidesInfos.Annee,
                                DruidesInfos.Periode,
                                DruidesInfos.champSelect.ToString(),
                                DruidesInfos.categorieSelect.ToString(),
                                SousCategories.SEJOURS_LAMDA.ToString(),
                                DruidesInfos.FinessPmsi,
                                rapportSejoursLamdaSrv.MsgInventaireTrans,
                                dateMaj);

                            string msg = string.Empty;
                            // The message differs only for NEXT_WARNING; every other step reaching
                            // here, including UNDEFINED, gets the default sent text.
                            if (step == ApiTransmissions.Models.TransmitSteps.StepEnum.NEXT_WARNING)
                            {
                                msg = "";
                            }
                            else
                            {
                                msg = "Le resultat de l'agrégation est envoyé au serveur de résultat";
                            }

                            // msg is chosen before this call, so the progress bar and the message
                            // box show the same text.
                            Invoke(new Action(delegate
                            {
                                ucTextProgressBar1.SetNumEtapeText(4, nbEtapes, msg);
                            }));

                            FlexibleMessageBox.Show(
                                msg,
                                "Résultats Envoyés",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                        }
                        else
                        {
                            // Reached when the first continuation did not run to completion or
                            // when the control did not end on one of the four result steps.
                            Invoke(new Action(delegate
                            {
                                ucTextProgressBar1.SetNumEtapeText(4, nbEtapes, "");
                            }));

                            FlexibleMessageBox.Show(
                                "",
                                "Résultats Envoyés",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                        }
                    }, uiScheduler);
            }
            catch (Exception ex)
            {
                // The error text is appended to the progress bar message rather than replacing it,
                // so earlier text stays visible.
                Invoke(
                      new Action(delegate
                      {
                          ucTextProgressBar1.Message += ex.Message;
                      }));
                FlexibleMessageBox.Show(ex.Message ?? "", "Message pour le Support technique QUATEVIA de Druides", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // This runs after the awaited chain as well as after a caught exception, so the
                // running flag is cleared and GererAccessibiliteUC(true) is called in either case.
                DruidesInfos.TokenControleEnCours = false;
                Invoke(
                    new Action(delegate
                    {
                        GererAccessibiliteUC(true);
                    }));
            }

            return result;
        }

        /// <summary>
        /// Execute les étapes d'aggregation si tous les controles sont OK
        /// </summary>
        private async void ExecuteCalculsSejourLamda()
        {
            // As an async void method it has no task for callers to observe, so any exception has
            // to be caught here.
            try
            {
                await FAgregRegroupSejourLamda();
            }
            catch (Exception ex)
            {
                Invoke(
                      new Action(delegate
                      {
                          ucTextProgressBar1.Message += ex.Message;
                      }));
                FlexibleMessageBox.Show(ex.Message ?? "", "Message pour le Support technique QUATEVIA de Druides", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Repeats the reset done inside FAgregRegroupSejourLamda, so the flag is cleared
                // and GererAccessibiliteUC(true) is called even if that method throws from its own
                // finally block.
                DruidesInfos.TokenControleEnCours = false;
                Invoke(
                    new Action(delegate
                    {
                        GererAccessibiliteUC(true);
                    }));
            }
        }
    }
}

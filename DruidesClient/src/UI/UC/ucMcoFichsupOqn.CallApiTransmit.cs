/*
 * Finishes the RIHN and PPCO transmission runs for MCO FICHSUPOQN once their background tasks end.
 * Each callApiTransmit method checks whether its task faulted, awaits it and keeps the resulting
 * StepEnum in the shared step field. It then either builds anomaly reports from the aggregated
 * errors or shows an end-of-run popup. majTransmissionUrlRihnAsync records an inventory message
 * and a timestamp through TransmissionUrlSrv and reads step, so it relies on
 * callApiTransmitRihnAsync having set it first. Progress-bar updates go through Invoke so they run
 * on the control's UI thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ApiTransmissions.Models.TransmitSteps;
using DruidesClient.Models;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsupOqn : UserControl
    {
        // --------------------------------------------------------------------
        private async Task callApiTransmitRihnAsync(Task<StepEnum> t1)
        {
            // A faulted task is never awaited here, so its exception is not rethrown; the run ends
            // with the plain end popup, no reports are built, and step keeps its previous value.
            if (t1.Status != TaskStatus.Faulted)
            {
                // Awaiting first means Result below returns without blocking; step is stored in
                // the field because majTransmissionUrlRihnAsync branches on it later.
                await t1;
                step = t1.Result;
                //Si execution complete ou partielle ou annulee -> on affiche le rapport d'anoamlie si il existe
                //execution en erreur -> on affiche juste une popup
                if (step == StepEnum.ExecutionCompleted ||
                    step == StepEnum.ExecutionErrorPartial ||
                    step == StepEnum.ExecutionCancel ||
                    step == StepEnum.UNDEFINED)
                {
                    Invoke(new Action(() =>
                    {
                        // The progress index is 2 + 2 * CptFichsup + 2, so CptFichsup = 3 gives
                        // step 10 of nbEtapes; every end-of-run update in this file uses this same
                        // index.
                        ucTextProgressBar1.SetNumEtapeText(((2 + 2 * CptFichsup) + 2), nbEtapes,
                            "Generation des rapports des anomalies");
                    }));
                    // Only aggregated errors whose Categorie is FICHSUPOQN reach the report
                    // builder; other categories in lstErrAgreg are ignored here.
                    rapportFichsupOqnSrv.CreerRapportsMcoFsRihn(
                        lstErrAgreg.Where(e => e.Categorie == Categories.FICHSUPOQN).ToList());
                }
                else
                {
                    // Any other StepEnum value skips report generation and only tells the user the
                    // run has ended.
                    Invoke(new Action(() =>
                    {
                        ucTextProgressBar1.SetNumEtapeText(((2 + 2 * CptFichsup) + 2), nbEtapes, "Traitement termine");
                    }));
                    FlexibleMessageBox.Show("Traitement termine", "Fin de traitement",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                Invoke(new Action(() =>
                {
                    ucTextProgressBar1.SetNumEtapeText(((2 + 2 * CptFichsup) + 2), nbEtapes, "Traitement termine");
                }));
                FlexibleMessageBox.Show("Traitement termine", "Fin de traitement",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        // --------------------------------------------------------------------
        private async Task majTransmissionUrlRihnAsync(Task<Task> t2)
        {
            string msg;
            // Only the task's status is checked here; t2 is not awaited.
            if (t2.Status != TaskStatus.Faulted)
            {
                //On gere le fichier urlTransmission pour conserver une trace de la fin de l'inventaire.
                TransmissionUrlSrv transUrlSrv = new TransmissionUrlSrv();

                // dateGene keeps the raw time and dateGeneration its text form, both as fields:
                // year, month, day, hour, minute and second joined by underscores, each field
                // after the year padded to two digits, so month 3 becomes 03.
                dateGene = DateTime.Now;
                dateGeneration = string.Format("{0}_{1}_{2}_{3}_{4}_{5}",
                    dateGene.Year,
                    dateGene.Month.ToString().PadLeft(2, '0'),
                    dateGene.Day.ToString().PadLeft(2, '0'),
                    dateGene.Hour.ToString().PadLeft(2, '0'),
                    dateGene.Minute.ToString().PadLeft(2, '0'),
                    dateGene.Second.ToString().PadLeft(2, '0'));
                // The keys passed are FinessPmsi, year, period, field MCO, category FICHSUPOQN and
                // subcategory RIHN, followed by FinessPmsi again, the report service's
                // MsgInventaireTrans and the timestamp built above.
                transUrlSrv.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee,
                    DruidesInfos.Periode, Champs.MCO.ToString(), Categories.FICHSUPOQN.ToString(), SousCategories.RIHN.ToString(),
                    DruidesInfos.FinessPmsi, rapportFichsupOqnSrv.MsgInventaireTrans, dateGeneration);

                if (step == StepEnum.ExecutionErrorPartial)
                {
                    msg = "";
                }
                else
                {
                    msg = "";
                }
                Invoke(new Action(() =>
                {
                    ucTextProgressBar1.SetNumEtapeText(((2 + 2 * CptFichsup) + 2), nbEtapes, msg);
                }));
                FlexibleMessageBox.Show(msg, "Fin de traitement",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                Invoke(new Action(() =>
                {
                    ucTextProgressBar1.SetNumEtapeText(((2 + 2 * CptFichsup) + 2), nbEtapes, "Traitement termine");
                }));
                // A faulted t2 shows an error popup that points to the trace log, while the
                // progress bar still reads as finished.
                FlexibleMessageBox.Show("Erreur inconnu lors du traitement, consulter le journal de trace", "Fin de traitement",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        // --------------------------------------------------------------------
        private async Task callApiTransmitPpcoAsync(Task<StepEnum> t1)
        {
            if (t1.Status != TaskStatus.Faulted)
            {
                await t1;
                step = t1.Result;
                //Si execution complete ou partielle ou annulee -> on affiche le rapport d'anoamlie si il existe
                //execution en erreur -> on affiche juste une popup
                if (step == StepEnum.ExecutionCompleted ||
                    step == StepEnum.ExecutionErrorPartial ||
                    step == StepEnum.ExecutionCancel ||
                    step == StepEnum.UNDEFINED)
                {
                    Invoke(new Action(() =>
                    {
                        ucTextProgressBar1.SetNumEtapeText(((2 + 2 * CptFichsup) + 2), nbEtapes,
                            "Generation des rapports des anomalies");
                    }));
                    // Same flow as the RIHN method above, except that the filtered errors go to
                    // the PPCO report builder.
                    rapportFichsupOqnSrv.CreerRapportsMcoFsPpco(
                        lstErrAgreg.Where(e => e.Categorie == Categories.FICHSUPOQN).ToList());
                }
                else
                {
                    Invoke(new Action(() =>
                    {
                        ucTextProgressBar1.SetNumEtapeText(((2 + 2 * CptFichsup) + 2), nbEtapes, "Traitement termine");
                    }));
                    FlexibleMessageBox.Show("Traitement termine", "Fin de traitement",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                Invoke(new Action(() =>
                {
                    ucTextProgressBar1.SetNumEtapeText(((2 + 2 * CptFichsup) + 2), nbEtapes, "Traitement termine");
                }));
                FlexibleMessageBox.Show("Traitement termine", "Fin de traitement",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
    }
}

/*
 * Finishes an MCO FICHSUP transmission for three sub-categories (LACTARIUM, PPCO and SMUR), each
 * through a pair of methods that take an antecedent task as their argument. The first method of
 * each pair reads the transmit step and updates the pcDownload progress control on the UI thread.
 * For an accepted step, it also builds reports from the matching slice of lstErrAgreg through
 * _rapportFichsupSrv. The second method stores the service's inventory message with a freshly
 * formatted timestamp through TransmissionUrlSrv, then sets that sub-category's button text and
 * shows it in a message box. Both share the step, msg, dateGene and dateGeneration fields, so the
 * first must finish before the second reads step.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;
using ApiTransmissions;
using ApiTransmissions.Models;
using DruidesClient.Models;
using DruidesClient.Properties;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using System.Net.Http;
using Serilog;
using StepEnum = ApiTransmissions.Models.TransmitSteps.StepEnum;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup : UserControl
    {
        /// <summary>
        /// Méthode async qui permet de lancer la Création des rapports Mco FICHSUP LAC préalables à la transmission-erreurs 
        /// </summary>
        /// workflow
        private async Task TraitTransErreurMcoFichsupLac(Task<StepEnum> t1)
        {
            // A faulted antecedent goes straight to the error branch at the end, so the await
            // below is reached only when t1 did not fault.
            if (t1.Status != TaskStatus.Faulted)
            {
                // The result is kept in the shared step field, which TraitRapportAvantTrans reads
                // later to choose the button text.
                step = await t1;
                // Four step values count as an accepted transmission here; any other value takes
                // the else branch, which leaves PercentComplete untouched.
                if (step == StepEnum.Finish || step == StepEnum.TransferInProgress || step == StepEnum.TransferCompletedButNotTransmitted || step == StepEnum.TransferCompleted)
                {
                    // Invoke runs the delegate on the control's own thread and waits for it to
                    // finish, because WinForms controls must be changed from the thread that
                    // created them.
                    Invoke(new Action(() =>
                    {
                        pcDownload.PercentComplete = 100;
                        // Each call builds a new bold Label from the control's current font and
                        // replaces the centre content with it.
                        pcDownload.CenterContent = new Label { Text = EN_US.labelTransTerminee, ForeColor = Color.Black, Font = new Font(this.Font, FontStyle.Bold) };
                    }));
                    // Only errors whose Champ, Categorie and SousCategorie are MCO, FICHSUP and
                    // LACTARIUM reach the report service; ToList hands over a materialized list,
                    // which is empty rather than null when nothing matches.
                    _rapportFichsupSrv.CreerRapportsMcoFsLac(lstErrAgreg.Where(v => v.Champ == Champs.MCO && v.Categorie == Categories.FICHSUP && v.SousCategorie == SousCategories.LACTARIUM).ToList());
                }
                else
                {
                    // Same error label as the faulted path, but PercentComplete is not set, so the
                    // bar keeps whatever value it last had.
                    Invoke(new Action(() =>
                    {
                        pcDownload.CenterContent = new Label { Text = EN_US.labelTransTermineeAvecErreur, ForeColor = Color.Black, Font = new Font(this.Font, FontStyle.Bold) };
                    }));
                    FlexibleMessageBox.Show(EN_US.messageBoxQuestionTransmissionSuccess, EN_US.messageBoxTitleTransmission, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                // Faulted antecedent: no step is read, so the step field keeps its previous value.
                Invoke(new Action(() =>
                {
                    pcDownload.CenterContent = new Label { Text = EN_US.labelTransTermineeAvecErreur, ForeColor = Color.Black, Font = new Font(this.Font, FontStyle.Bold) };
                }));
                FlexibleMessageBox.Show(EN_US.messageBoxQuestionTransmissionSuccess, EN_US.messageBoxTitleTransmission, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Méthodes asynchrones de creation, export des rapports FICHSUP LAC préalables à la transmission-erreurs 
        /// </summary>
        /// Workflow
        private async Task TraitRapportAvantTrans(Task<Task> t2)
        {
            // Only the status of t2 is checked; when it faulted, the inventory update and button
            // change are skipped and the report error message is shown instead.
            if (t2.Status != TaskStatus.Faulted)
            {
                // A new TransmissionUrlSrv is created on each call, and nothing from it is kept
                // afterwards.
                var transmissionSrv = new TransmissionUrlSrv();
                // dateGene keeps the full timestamp and dateGeneration its text form; both are
                // fields shared by the three report methods.
                dateGene = DateTime.Now;
                // Every part after the year is padded to two digits, so month 3 becomes 03 and
                // second 2 becomes 02, giving a 14-character yyyyMMddHHmmss string for a
                // four-digit year.
                dateGeneration = $"{dateGene.Year}{dateGene.Month.ToString().PadLeft(2, '0')}{dateGene.Day.ToString().PadLeft(2, '0')}{dateGene.Hour.ToString().PadLeft(2, '0')}{dateGene.Minute.ToString().PadLeft(2, '0')}{dateGene.Second.ToString().PadLeft(2, '0')}";
                // The keys are FinessPmsi, Annee and Periode from DruidesInfos plus the enum names
                // of the field, category and sub-category, and the values written are the report
                // service's MsgInventaireTrans and the timestamp above.
                transmissionSrv.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode,
                Champs.MCO.ToString(), Categories.FICHSUP.ToString(), SousCategories.LACTARIUM.ToString(), DruidesInfos.FinessPmsi, _rapportFichsupSrv.MsgInventaireTrans, dateGeneration);
                // Reads step as last stored by a TraitTransErreur method; only TransferCompleted
                // selects messageButtonTransmissionModified for btnTransmission.
                if (step == StepEnum.TransferCompleted) msg = EN_US.messageButtonTransmissionModified;
                else msg = EN_US.messageButtonTransmission;
                Invoke(new Action(() =>
                {
                    // msg is a field read inside the delegate, so its value is whatever it holds
                    // when Invoke runs the delegate.
                    btnTransmission.Text = msg;
                }));
                FlexibleMessageBox.Show(msg, EN_US.messageBoxTitleTransmission, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                Invoke(new Action(() =>
                {
                    // A report failure reuses the transmission-error label but shows the
                    // report-specific error message below.
                    pcDownload.CenterContent = new Label { Text = EN_US.labelTransTermineeAvecErreur, ForeColor = Color.Black, Font = new Font(this.Font, FontStyle.Bold) };
                }));
                FlexibleMessageBox.Show(EN_US.messageBoxErreurRapportTransmission, EN_US.messageBoxTitleTransmission, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Méthode async qui permet de lancer la Création des rapports Mco FICHSUP PPCO préalables à la transmission-erreurs 
        /// </summary>
        /// workflow
        private async Task TraitTransErreurMcoFichsupPpco(Task<StepEnum> t1)
        {
            // Same structure as the LACTARIUM method; only the sub-category filter and the report
            // builder differ.
            if (t1.Status != TaskStatus.Faulted)
            {
                // Overwrites the shared step field that TraitRapportAvantTransPpco reads
                // afterwards.
                step = await t1;
                if (step == StepEnum.Finish || step == StepEnum.TransferInProgress || step == StepEnum.TransferCompletedButNotTransmitted || step == StepEnum.TransferCompleted)
                {
                    Invoke(new Action(() =>
                    {
                        pcDownload.PercentComplete = 100;
                        pcDownload.CenterContent = new Label { Text = EN_US.labelTransTerminee, ForeColor = Color.Black, Font = new Font(this.Font, FontStyle.Bold) };
                    }));
                    // Only MCO FICHSUP errors with the PPCO sub-category are passed, as a new
                    // list, to CreerRapportsMcoFsPpco.
                    _rapportFichsupSrv.CreerRapportsMcoFsPpco(lstErrAgreg.Where(v => v.Champ == Champs.MCO && v.Categorie == Categories.FICHSUP && v.SousCategorie == SousCategories.PPCO).ToList());
                }
                else
                {
                    Invoke(new Action(() =>
                    {
                        pcDownload.CenterContent = new Label { Text = EN_US.labelTransTermineeAvecErreur, ForeColor = Color.Black, Font = new Font(this.Font, FontStyle.Bold) };
                    }));
                    FlexibleMessageBox.Show(EN_US.messageBoxQuestionTransmissionSuccess, EN_US.messageBoxTitleTransmission, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                // Faulted antecedent: the label changes but the progress percentage and step stay
                // as they were.
                Invoke(new Action(() =>
                {
                    pcDownload.CenterContent = new Label { Text = EN_US.labelTransTermineeAvecErreur, ForeColor = Color.Black, Font = new Font(this.Font, FontStyle.Bold) };
                }));
                FlexibleMessageBox.Show(EN_US.messageBoxQuestionTransmissionSuccess, EN_US.messageBoxTitleTransmission, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Méthodes asynchrones de creation, export des rapports FICHSUP PPCO préalables à la transmission-erreurs 
        /// </summary>
        /// Workflow
        private async Task TraitRapportAvantTransPpco(Task<Task> t2)
        {
            // A faulted t2 skips the PPCO inventory update and leaves btnTransmissionPpco
            // unchanged.
            if (t2.Status != TaskStatus.Faulted)
            {
                var transmissionSrv = new TransmissionUrlSrv();
                dateGene = DateTime.Now;
                // Same yyyyMMddHHmmss formatting as the LACTARIUM method, recomputed from the
                // current time so each update carries its own stamp.
                dateGeneration = $"{dateGene.Year}{dateGene.Month.ToString().PadLeft(2, '0')}{dateGene.Day.ToString().PadLeft(2, '0')}{dateGene.Hour.ToString().PadLeft(2, '0')}{dateGene.Minute.ToString().PadLeft(2, '0')}{dateGene.Second.ToString().PadLeft(2, '0')}";
                // Identical key layout to the LACTARIUM update, except that SousCategories.PPCO is
                // used as the sub-category key.
                transmissionSrv.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode,
                Champs.MCO.ToString(), Categories.FICHSUP.ToString(), SousCategories.PPCO.ToString(), DruidesInfos.FinessPmsi, _rapportFichsupSrv.MsgInventaireTrans, dateGeneration);
                // Only TransferCompleted selects messageButtonTransmissionPpco; every other step
                // value selects messageButtonTransmissionPpcoModified.
                if (step == StepEnum.TransferCompleted) msg = EN_US.messageButtonTransmissionPpco;
                else msg = EN_US.messageButtonTransmissionPpcoModified;
                Invoke(new Action(() =>
                {
                    // The PPCO button is updated on the UI thread, and the same text is then shown
                    // in the message box.
                    btnTransmissionPpco.Text = msg;
                }));
                FlexibleMessageBox.Show(msg, EN_US.messageBoxTitleTransmission, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                Invoke(new Action(() =>
                {
                    pcDownload.CenterContent = new Label { Text = EN_US.labelTransTermineeAvecErreur, ForeColor = Color.Black, Font = new Font(this.Font, FontStyle.Bold) };
                }));
                FlexibleMessageBox.Show(EN_US.messageBoxErreurRapportTransmission, EN_US.messageBoxTitleTransmission, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Méthode async qui permet de lancer la Création des rapports Mco FICHSUP SMUR préalables à la transmission-erreurs 
        /// </summary>
        /// workflow
        private async Task TraitTransErreurMcoFichsupSmur(Task<StepEnum> t1)
        {
            // Same structure again, this time for the SMUR sub-category.
            if (t1.Status != TaskStatus.Faulted)
            {
                // Overwrites the shared step field that TraitRapportAvantTransSmur reads
                // afterwards.
                step = await t1;
                if (step == StepEnum.Finish || step == StepEnum.TransferInProgress || step == StepEnum.TransferCompletedButNotTransmitted || step == StepEnum.TransferCompleted)
                {
                    Invoke(new Action(() =>
                    {
                        pcDownload.PercentComplete = 100;
                        pcDownload.CenterContent = new Label { Text = EN_US.labelTransTerminee, ForeColor = Color.Black, Font = new Font(this.Font, FontStyle.Bold) };
                    }));
                    // Only MCO FICHSUP errors with the SMUR sub-category are passed, as a new
                    // list, to CreerRapportsMcoFsSmur.
                    _rapportFichsupSrv.CreerRapportsMcoFsSmur(lstErrAgreg.Where(v => v.Champ == Champs.MCO && v.Categorie == Categories.FICHSUP && v.SousCategorie == SousCategories.SMUR).ToList());
                }
                else
                {
                    Invoke(new Action(() =>
                    {
                        pcDownload.CenterContent = new Label { Text = EN_US.labelTransTermineeAvecErreur, ForeColor = Color.Black, Font = new Font(this.Font, FontStyle.Bold) };
                    }));
                    FlexibleMessageBox.Show(EN_US.messageBoxQuestionTransmissionSuccess, EN_US.messageBoxTitleTransmission, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                // Faulted antecedent: the label changes but the progress percentage and step stay
                // as they were.
                Invoke(new Action(() =>
                {
                    pcDownload.CenterContent = new Label { Text = EN_US.labelTransTermineeAvecErreur, ForeColor = Color.Black, Font = new Font(this.Font, FontStyle.Bold) };
                }));
                FlexibleMessageBox.Show(EN_US.messageBoxQuestionTransmissionSuccess, EN_US.messageBoxTitleTransmission, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Méthodes asynchrones de creation, export des rapports FICHSUP SMUR préalables à la transmission-erreurs 
        /// </summary>
        /// Workflow
        private async Task TraitRapportAvantTransSmur(Task<Task> t2)
        {
            // A faulted t2 skips the SMUR inventory update and leaves btnTransmissionSmur
            // unchanged.
            if (t2.Status != TaskStatus.Faulted)
            {
                var transmissionSrv = new TransmissionUrlSrv();
                dateGene = DateTime.Now;
                dateGeneration = $"{dateGene.Year}{dateGene.Month.ToString().PadLeft(2, '0')}{dateGene.Day.ToString().PadLeft(2, '0')}{dateGene.Hour.ToString().PadLeft(2, '0')}{dateGene.Minute.ToString().PadLeft(2, '0')}{dateGene.Second.ToString().PadLeft(2, '0')}";
                // Same key layout as the other two updates, with SousCategories.SMUR as the
                // sub-category key.
                transmissionSrv.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode,
                Champs.MCO.ToString(), Categories.FICHSUP.ToString(), SousCategories.SMUR.ToString(), DruidesInfos.FinessPmsi, _rapportFichsupSrv.MsgInventaireTrans, dateGeneration);
                // Only TransferCompleted selects messageButtonTransmissionSmur; every other step
                // value selects messageButtonTransmissionSmurModified.
                if (step == StepEnum.TransferCompleted) msg = EN_US.messageButtonTransmissionSmur;
                else msg = EN_US.messageButtonTransmissionSmurModified;
                Invoke(new Action(() =>
                {
                    // The SMUR button text is set through Invoke, like the other two buttons.
                    btnTransmissionSmur.Text = msg;
                }));
                FlexibleMessageBox.Show(msg, EN_US.messageBoxTitleTransmission, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                Invoke(new Action(() =>
                {
                    pcDownload.CenterContent = new Label { Text = EN_US.labelTransTermineeAvecErreur, ForeColor = Color.Black, Font = new Font(this.Font, FontStyle.Bold) };
                }));
                // The report error message is shown after the label has changed on the UI thread.
                FlexibleMessageBox.Show(EN_US.messageBoxErreurRapportTransmission, EN_US.messageBoxTitleTransmission, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}

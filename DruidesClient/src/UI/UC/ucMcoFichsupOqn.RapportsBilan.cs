/*
 * Continuation handlers for the MCO FICHSUPOQN transmissions of the PPCO, PCR, Vaccin and
 * MonkeyPox sub-categories. Each ExeCreer method receives the finished transmission task, stores
 * its outcome in the shared step field and, when that outcome is accepted, asks
 * rapportFichsupOqnSrv to build reports from the lstErrAgreg entries of its sub-category. Each
 * ExeTransmit method records the service's inventory message through TransmissionUrlSrv under a
 * timestamp key, then reports success or failure based on that same step field. A transmit handler
 * therefore relies on its matching create handler having run first, because step is never set
 * inside a transmit handler. Every path puts the wait cursor back to Default before it ends.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Models;
using DruidesClient.Services;
using Button = System.Windows.Forms.Button;
using JR.Utils.GUI.Forms;
using Newtonsoft.Json;
using ApiTransmissions.Models;
using TransmitSteps = ApiTransmissions.Models.TransmitSteps;
using Newtonsoft.Json.Linq;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsupOqn : UserControl
    {
        /// <summary>
        /// Handles the PPCO (Contenu Minimum) follow-up. t2 is the antecedent of a continuation,
        /// and only its Faulted status is examined before the inventory message is recorded and the
        /// result is shown.
        /// </summary>
        private async Task ExeTransmitRapportBilanInventaire(Task<Task> t2)
        {
            // On a faulted antecedent, nothing is recorded and the user gets a generic failure
            // box.
            if (t2.Status == TaskStatus.Faulted)
            {
                // Invoke runs the cursor reset on the control's UI thread, because a continuation
                // may run on a thread-pool thread.
                this.Invoke((Action) (() =>
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                }));
                FlexibleMessageBox.Show("La transmission n'a pas pu aboutir.", "Transmission Contenu Minimum OQN",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // dateGene and dateGeneration are shared fields, so each transmit handler overwrites
            // whatever timestamp an earlier one left there.
            TransmissionUrlSrv urltr = new TransmissionUrlSrv();
            dateGene = DateTime.Now;
            // Every part except the year is left-padded to two digits. For example, a time of
            // 9:07:02 becomes "09-07-02" after the underscore, and month 3 becomes "03".
            dateGeneration = string.Format("{0}-{1}-{2}_{3}-{4}-{5}", dateGene.Year,
                dateGene.Month.ToString().PadLeft(2, '0'), dateGene.Day.ToString().PadLeft(2, '0'),
                dateGene.Hour.ToString().PadLeft(2, '0'), dateGene.Minute.ToString().PadLeft(2, '0'),
                dateGene.Second.ToString().PadLeft(2, '0'));
            // The record key is built from the FINESS, year, period, field MCO, category
            // FICHSUPOQN and sub-category PPCO, with FinessPmsi passed a second time. The stored
            // content is the service's MsgInventaireTrans, together with the timestamp string.
            urltr.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee,
                DruidesInfos.Periode, Champs.MCO.ToString(), Categories.FICHSUPOQN.ToString(),
                SousCategories.PPCO.ToString(), DruidesInfos.FinessPmsi,
                rapportFichsupOqnSrv.MsgInventaireTrans, dateGeneration);

            // step holds the value stored by an earlier create handler. Only RAPPORT_RECU produces
            // the success text. Any other value, including FICHIER_DEPOSE and RAPPORT_ERREUR,
            // produces the cancellation text with the enum name embedded.
            if (step == TransmitSteps.StepEnum.RAPPORT_RECU)
            {
                msg = "Transmission du Contenu Minimum OQN effectuée sur le site de l'QUATEVIA";
            }
            else
            {
                msg =
                    $"Transmission du Contenu Minimum OQN annule. Le traitement a renvoyee le  code erreur suivant {step.ToString()}";
            }

            // The cursor is reset before the message box so that the pointer is normal while the
            // modal dialog waits.
            this.Invoke((Action) (() =>
            {
                Cursor = System.Windows.Forms.Cursors.Default;
            }));
            FlexibleMessageBox.Show(msg, "Transmission Contenu Minimum OQN", MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        /// <summary>
        /// Awaits the PCR transmission result and stores it in step, which
        /// ExeTransmitRapportBilanPCR later reads.
        /// </summary>
        private async Task ExeCreerRapportsBilanPCR(Task<TransmitSteps.StepEnum> t1)
        {
            if (t1.Status == TaskStatus.Faulted)
            {
                this.Invoke((Action) (() =>
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                }));
                FlexibleMessageBox.Show("Erreur lors de la transmission.", "Transmission PCR OQN",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Awaiting an already-completed task does not block; it only unwraps the result into
            // the shared field.
            step = await t1;
            // UNDEFINED (999) is accepted along with the three named outcomes.
            if (step == TransmitSteps.StepEnum.FICHIER_DEPOSE || step == TransmitSteps.StepEnum.RAPPORT_RECU ||
                step == TransmitSteps.StepEnum.RAPPORT_ERREUR || step == TransmitSteps.StepEnum.UNDEFINED)
            {
                this.Invoke((Action) (() =>
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                }));
                // Only the aggregated errors whose SousCategorie is the PCR sub-category are
                // passed on; an empty list is still handed to the service.
                rapportFichsupOqnSrv.CreerRapportsMcoFsPcr(lstErrAgreg
                    .Where(r => r.SousCategorie == SousCategories.PCR).ToList());
            }
            else
            {
                // Any other step value ends here, so no PCR report is created.
                this.Invoke((Action) (() =>
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                }));
                FlexibleMessageBox.Show("Erreur lors de la transmission.", "Transmission PCR OQN",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same sequence as the PPCO handler, but the inventory record is keyed by the PCR
        /// sub-category and the box titles name the PCR sheet.
        /// </summary>
        private async Task ExeTransmitRapportBilanPCR(Task<Task> t2)
        {
            if (t2.Status == TaskStatus.Faulted)
            {
                this.Invoke((Action) (() =>
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                }));
                FlexibleMessageBox.Show("La transmission n'a pas pu aboutir.", "Transmission fiche PCR OQN",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // A new TransmissionUrlSrv is created on every call, and no instance is kept between
            // handlers.
            TransmissionUrlSrv urltr = new TransmissionUrlSrv();
            dateGene = DateTime.Now;
            dateGeneration = string.Format("{0}-{1}-{2}_{3}-{4}-{5}", dateGene.Year,
                dateGene.Month.ToString().PadLeft(2, '0'), dateGene.Day.ToString().PadLeft(2, '0'),
                dateGene.Hour.ToString().PadLeft(2, '0'), dateGene.Minute.ToString().PadLeft(2, '0'),
                dateGene.Second.ToString().PadLeft(2, '0'));
            // The only change from the PPCO call is the sub-category argument, SousCategories.PCR.
            urltr.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee,
                DruidesInfos.Periode, Champs.MCO.ToString(), Categories.FICHSUPOQN.ToString(),
                SousCategories.PCR.ToString(), DruidesInfos.FinessPmsi,
                rapportFichsupOqnSrv.MsgInventaireTrans, dateGeneration);

            // step must already hold the PCR outcome from ExeCreerRapportsBilanPCR, or this
            // message reflects whichever transmission set it last.
            if (step == TransmitSteps.StepEnum.RAPPORT_RECU)
            {
                msg = "Transmission de la fiche PCR OQN effectuée sur le site de l'QUATEVIA";
            }
            else
            {
                msg =
                    $"Transmission de la fiche PCR OQN annule. Le traitement a renvoyee le  code erreur suivant {step.ToString()}";
            }

            this.Invoke((Action) (() =>
            {
                Cursor = System.Windows.Forms.Cursors.Default;
            }));
            FlexibleMessageBox.Show(msg, "Transmission PCR OQN", MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        /// <summary>
        /// Vaccine counterpart of the PCR create handler. It writes the awaited outcome into step,
        /// and only the accepted outcomes lead to report creation.
        /// </summary>
        private async Task ExeCreerRapportsBilanVaccin(Task<TransmitSteps.StepEnum> t1)
        {
            if (t1.Status == TaskStatus.Faulted)
            {
                this.Invoke((Action) (() =>
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                }));
                FlexibleMessageBox.Show("Erreur lors de la transmission.", "Transmission Vaccin OQN",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            step = await t1;
            // Same accepted outcomes as PCR, including UNDEFINED (999).
            if (step == TransmitSteps.StepEnum.FICHIER_DEPOSE || step == TransmitSteps.StepEnum.RAPPORT_RECU ||
                step == TransmitSteps.StepEnum.RAPPORT_ERREUR || step == TransmitSteps.StepEnum.UNDEFINED)
            {
                this.Invoke((Action) (() =>
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                }));
                // Only aggregated errors tagged SousCategories.VACCIN are passed on. The list is
                // still materialised with ToList even when it is empty.
                rapportFichsupOqnSrv.CreerRapportsMcoFsVaccin(lstErrAgreg
                    .Where(r => r.SousCategorie == SousCategories.VACCIN).ToList());
            }
            else
            {
                // Both branches reset the cursor, but only this branch informs the user. The
                // accepted branch creates reports without showing a message.
                this.Invoke((Action) (() =>
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                }));
                FlexibleMessageBox.Show("Erreur lors de la transmission.", "Transmission Vaccin OQN",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Vaccine counterpart of the transmit handler. It records the inventory message under the
        /// VACCIN sub-category and then shows the outcome from step.
        /// </summary>
        private async Task ExeTransmitRapportBilanVaccin(Task<Task> t2)
        {
            if (t2.Status == TaskStatus.Faulted)
            {
                this.Invoke((Action) (() =>
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                }));
                FlexibleMessageBox.Show("La transmission n'a pas pu aboutir.", "Transmission Vaccin OQN",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            TransmissionUrlSrv urltr = new TransmissionUrlSrv();
            dateGene = DateTime.Now;
            dateGeneration = string.Format("{0}-{1}-{2}_{3}-{4}-{5}", dateGene.Year,
                dateGene.Month.ToString().PadLeft(2, '0'), dateGene.Day.ToString().PadLeft(2, '0'),
                dateGene.Hour.ToString().PadLeft(2, '0'), dateGene.Minute.ToString().PadLeft(2, '0'),
                dateGene.Second.ToString().PadLeft(2, '0'));
            // Keyed by the VACCIN sub-category. Every other argument matches the PPCO and PCR
            // calls.
            urltr.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee,
                DruidesInfos.Periode, Champs.MCO.ToString(), Categories.FICHSUPOQN.ToString(),
                SousCategories.VACCIN.ToString(), DruidesInfos.FinessPmsi, rapportFichsupOqnSrv.MsgInventaireTrans,
                dateGeneration);

            // As in the other transmit handlers, success means exactly RAPPORT_RECU.
            if (step == TransmitSteps.StepEnum.RAPPORT_RECU)
            {
                msg = "Transmission de la fiche Vaccin OQN effectuée sur le site de l'QUATEVIA";
            }
            else
            {
                msg =
                    $"Transmission de la fiche Vaccin OQN annule. Le traitement a renvoyee le  code erreur suivant {step.ToString()}";
            }
            this.Invoke((Action) (() =>
            {
                Cursor = System.Windows.Forms.Cursors.Default;
            }));

            FlexibleMessageBox.Show(msg, "Transmission Vaccin OQN", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Mpox counterpart of the report continuation; errors are filtered on SousCategories.MONKEYPOX.
        /// </summary>
        private async Task ExeCreerRapportsBilanMonkeyPox(Task<TransmitSteps.StepEnum> t1)
        {
            // A faulted antecedent shows the failure box and returns without touching step, so
            // step keeps its previous value.
            if (t1.Status == TaskStatus.Faulted)
            {
                this.Invoke((Action) (() =>
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                }));
                FlexibleMessageBox.Show("Erreur lors de la transmission.", "Transmission  Variole Singe OQN",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The value stored here is what a later MonkeyPox transmit step, if one exists, would
            // read from the shared field.
            step = await t1;
            if (step == TransmitSteps.StepEnum.FICHIER_DEPOSE || step == TransmitSteps.StepEnum.RAPPORT_RECU ||
                step == TransmitSteps.StepEnum.RAPPORT_ERREUR || step == TransmitSteps.StepEnum.UNDEFINED)
            {
                this.Invoke((Action) (() =>
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                }));
                rapportFichsupOqnSrv.CreerRapportsMcoFsMonkeyPox(lstErrAgreg
                    .Where(r => r.SousCategorie == SousCategories.MONKEYPOX).ToList());
            }
            else
            {
                // Rejected outcomes share the same error text that the faulted case shows.
                this.Invoke((Action) (() =>
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                }));
                FlexibleMessageBox.Show("Erreur lors de la transmission.", "Transmission  Variole Singe OQN",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}

/*
 * Handles the end of a transmission. Once the wrapped transmission task finishes, it either saves
 * the inventory message with a new generation timestamp and tells the user it was sent, or shows
 * an information box. It reads the class fields step and rapportFichsupOqnSrv, and writes
 * dateGene, dateGeneration and msg.
 */
using ApiTransmissions.Models;
using TransmitSteps = ApiTransmissions.Models.TransmitSteps;
using DruidesClient.Models;
using DruidesClient.Properties;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsupOqn : UserControl
    {
        /// <summary>
        /// Runs after the transmission task completes; t2 wraps the inner task, so the success
        /// branch is taken only when both the outer and the inner task ran to completion. A fault
        /// or a cancellation of either takes the failure branch.
        /// </summary>
        private async Task DoTransmission(Task<Task> t2)
        {
            // Unwrap returns a proxy task that completes only when the inner task does, and takes
            // on its fault or cancellation.
            Task inner = t2.Unwrap();
            // Awaiting WhenAny instead of inner means a faulted or cancelled task does not rethrow
            // here, so the status check below picks the branch.
            await Task.WhenAny(inner);
            if (inner.Status == TaskStatus.RanToCompletion)
            {
                TransmissionUrlSrv transmissionUrlSrv = new TransmissionUrlSrv();
                dateGene = DateTime.Now;

                // Every part except the year is zero-padded to two digits: 5 March at 9:04:07
                // passes "03", "05", "09", "04", "07" to the resource format.
                dateGeneration = string.Format(LocalizableStrings.rsfDateGeneration,
                    dateGene.Year,
                    dateGene.Month.ToString().PadLeft(2, '0'),
                    dateGene.Day.ToString().PadLeft(2, '0'),
                    dateGene.Hour.ToString().PadLeft(2, '0'),
                    dateGene.Minute.ToString().PadLeft(2, '0'),
                    dateGene.Second.ToString().PadLeft(2, '0'));

                // Saves the report service's inventory message and the formatted date under the
                // DruidesInfos FinessPmsi, year and period with the MCO, FICHSUPOQN and MONKEYPOX
                // keys.
                transmissionUrlSrv.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi,
                    DruidesInfos.Annee,
                    DruidesInfos.Periode,
                    Champs.MCO.ToString(),
                    Categories.FICHSUPOQN.ToString(),
                    SousCategories.MONKEYPOX.ToString(),
                    DruidesInfos.FinessPmsi,
                    rapportFichsupOqnSrv.MsgInventaireTrans,
                    dateGeneration);

                // Step DLL_2025 selects its own success text, and any other step gets the generic
                // one.
                if (step == TransmitSteps.StepEnum.DLL_2025)
                {
                    msg = LocalizableStrings.fichObs_SentSuccessProdMotif2025;
                }
                else
                {
                    msg = LocalizableStrings.fichObs_SentSuccess;
                }
                Invoke(new Action(() =>
                {

                }));
                FlexibleMessageBox.Show(msg, LocalizableStrings.Information, MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            else
            {
                Invoke(new Action(() =>
                {

                }));
                // On failure nothing is saved, and this information box is the only feedback.
                FlexibleMessageBox.Show(LocalizableStrings.ChoseDestination, LocalizableStrings.Information, MessageBoxButtons.OK,
                MessageBoxIcon.Information);
            }
        }
    }
}

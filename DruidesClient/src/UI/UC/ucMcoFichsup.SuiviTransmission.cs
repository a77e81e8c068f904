/*
 * Follows an upload task through two chained continuations. The first reads the final step,
 * updates the display through the caller's callbacks and, on an accepted step, builds the FICHSUP
 * reports. The second starts once the first has fully finished. It then records the inventory
 * message with a generation timestamp and shows the closing message, or reports an error if the
 * first stage did not complete. The step and success flag are captured locals written by the first
 * stage and read by the second. Display callbacks go through Invoke so they run on the control's
 * thread.
 */
using DruidesClient.Models;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ApiTransmissions.Models.TransmitSteps;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup : UserControl
    {
        private Task<Task> SuivreTransmissionAsync(Task<StepEnum> transmitTask,
                                                   RapportMCOFichsupSrv rapportFichsupSrv,
                                                   List<Record> lstErrAgreg,
                                                   Action afficherEtapeTerminee,
                                                   Action afficherEtapeNonAboutie,
                                                   Action afficherEtapeEnErreur,
                                                   Action afficherTransmissionTerminee,
                                                   Action afficherTransmissionEnErreur)
        {
            StepEnum step = default(StepEnum);
            bool transfertReussi = false;

            // Unwrap makes the next stage wait for the async body to finish, not just start;
            // without it transfertReussi and step could be read before they are set.
            return transmitTask.ContinueWith(async t1 =>
            {
                // A canceled transmission is not Faulted, so it reaches the await, which throws;
                // the first stage then ends canceled and the second stage takes its error branch.
                if (t1.Status != TaskStatus.Faulted)
                {
                    step = await t1;
                    // These four steps count as success; any other value shows the not-completed
                    // state and leaves transfertReussi false, so the second stage adds no message.
                    if (step == StepEnum.Uploaded || step == StepEnum.AlreadyUploaded || step == StepEnum.Validated || step == StepEnum.Completed)
                    {
                        this.Invoke(afficherEtapeTerminee);
                        // Only records typed TYPE_RECORD_FICHSUP go to the report build; if it
                        // throws, transfertReussi stays false, the stage faults and the second
                        // stage reports an error.
                        rapportFichsupSrv.CreerRapportsMcoFsMonkeyPox(lstErrAgreg.Where(fs => fs.Type == "TYPE_RECORD_FICHSUP").ToList());
                        transfertReussi = true;
                    }
                    else
                    {
                        this.Invoke(afficherEtapeNonAboutie);
                        FlexibleMessageBox.Show("La transmission n'a pas abouti.", "ALERTE FICHSUP MCO FICHIER", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // The second stage then sees a completed first stage with transfertReussi
                    // false and shows nothing further.
                    this.Invoke(afficherEtapeEnErreur);
                    FlexibleMessageBox.Show("La transmission n'a pas abouti.", "ALERTE FICHSUP MCO FICHIER", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }).Unwrap().ContinueWith(async t2 =>
            {
                // Records the inventory message only after a successful step whose first
                // continuation completed.
                if (t2.Status == TaskStatus.RanToCompletion && transfertReussi)
                {
                    TransmissionUrlSrv transmissionUrlSrv = new TransmissionUrlSrv();
                    DateTime dateGene;
                    string dateGeneration;
                    string msg;
                    dateGene = DateTime.Now;
                    // Builds a yyyyMMddHHmmss stamp by padding each part to two digits, so a time
                    // of 9:05:03 gives 090503.
                    dateGeneration = $"{dateGene.Year}{dateGene.Month.ToString().PadLeft(2, '0')}{dateGene.Day.ToString().PadLeft(2, '0')}" +
                                     $"{dateGene.Hour.ToString().PadLeft(2, '0')}{dateGene.Minute.ToString().PadLeft(2, '0')}{dateGene.Second.ToString().PadLeft(2, '0')}";
                    // FinessPmsi is passed both as the first key and again later;
                    // MsgInventaireTrans is read after the report build ran in the first stage.
                    transmissionUrlSrv.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi,
                                                                            DruidesInfos.Annee,
                                                                            DruidesInfos.Periode,
                                                                            Champs.MCO.ToString(),
                                                                            Categories.FICHSUP.ToString(),
                                                                            SousCategories.MONKEYPOX.ToString(),
                                                                            DruidesInfos.FinessPmsi,
                                                                            rapportFichsupSrv.MsgInventaireTrans,
                                                                            dateGeneration);
                    // An already uploaded file still counts as success but gets its own closing
                    // message.
                    if (step == StepEnum.AlreadyUploaded)
                    {
                        msg = "Le fichier a déjà été transmis.";
                    }
                    else
                    {
                        msg = "La transmission est terminée.";
                    }
                    this.Invoke(afficherTransmissionTerminee);
                    FlexibleMessageBox.Show(msg, "ALERTE FICHSUP MCO FICHIER", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (t2.Status != TaskStatus.RanToCompletion)
                {
                    this.Invoke(afficherTransmissionEnErreur);
                    FlexibleMessageBox.Show("Une erreur est survenue pendant la transmission.", "ALERTE FICHSUP MCO FICHIER", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            });
        }
    }
}

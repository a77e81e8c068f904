/*
 * Launches the SejoursLamda processing on the server for the current PMSI establishment and
 * period, but only when its status is FREE or SUCCESS. It then polls that status every two seconds
 * until it leaves PROCESSING. It returns true only when the run ends in SUCCESS, and false when
 * the launch is refused or any step fails, with a message box in each case. Whatever the outcome,
 * the finally block resets the cursor and pbWait and refreshes ucEtatTransmission from the
 * transmission service.
 */
#pragma warning disable CS0108 

using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst;
using static DruidesClient.Models.Cst.MCO;
using JR.Utils.GUI.Forms;

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoSejoursLamda : UserControl
    {
        private async Task<bool> ProcessFirstStep()
        {
            // Polled status starts as INDETERMINE and takes the value read on each polling pass.
            DruidesClient.Models.EtatTraitement etatTraitTracking = DruidesClient.Models.EtatTraitement.INDETERMINE;
            // Holds the establishment code shown at the end of the progress-bar text.
            string trtEnCours = "";
            int nbEtapes = 1;

            try
            {
                this.Cursor = Cursors.AppStarting;
                this.pbWait.Visible = true;

                // lancer traitement si pas deja en cours
                EtatTraitement etatTrt;
                // A failed status read counts as INDETERMINE, which blocks the launch and leads to
                // the warning branch.
                try
                {
                    var statutTrt = await DruidesInfos.TraitSrv.GetEtatTraitement(ProcessType.SejoursLamda, Cst.MCO.CodeTypeProcessSejourLamda, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                    etatTrt = Utils.ToEnum<DruidesClient.Models.EtatTraitement>(statutTrt.Etat, DruidesClient.Models.EtatTraitement.INDETERMINE);
                }
                catch
                {
                    etatTrt = DruidesClient.Models.EtatTraitement.INDETERMINE;
                }

                // PROCESSING, INDETERMINE or any other state means no launch, so a second run is
                // not started for the same establishment.
                if (etatTrt == DruidesClient.Models.EtatTraitement.FREE || etatTrt == DruidesClient.Models.EtatTraitement.SUCCESS)
                {
                    this.Invoke(new Action(() => trtEnCours = DruidesInfos.FinessPmsi));

                    // Here the year/period comes before the process code, unlike the status calls.
                    await DruidesInfos.TraitSrv.ProcessCommandOnPmsi(ProcessType.SejoursLamda, DruidesInfos.AnneePeriode, Cst.MCO.CodeTypeProcessSejourLamda,
                                                                     DruidesInfos.FinessPmsi, DruidesInfos.PeriodeForM0);

                    // tracking
                    int cptTracking = 1;
                    bool wTrackingInProgress = true;
                    // There is no attempt limit: the loop runs for as long as the server keeps
                    // reporting PROCESSING.
                    while (wTrackingInProgress)
                    {
                        try
                        {
                            var statutTracking = await DruidesInfos.TraitSrv.GetEtatTraitement(ProcessType.SejoursLamda, Cst.MCO.CodeTypeProcessSejourLamda, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                            etatTraitTracking = Utils.ToEnum<DruidesClient.Models.EtatTraitement>(statutTracking.Etat, DruidesClient.Models.EtatTraitement.INDETERMINE);
                        }
                        catch
                        {
                            etatTraitTracking = DruidesClient.Models.EtatTraitement.INDETERMINE;
                        }

                        // Any state other than PROCESSING ends polling, including INDETERMINE from
                        // a failed read, which takes the failure branch.
                        wTrackingInProgress = (etatTraitTracking == DruidesClient.Models.EtatTraitement.PROCESSING); // Tq PROCESSING
                        if (wTrackingInProgress == false)
                        {
                            if (etatTraitTracking == DruidesClient.Models.EtatTraitement.SUCCESS)
                            {
                                this.Invoke(new Action(() => nbEtapes = 1));
                                FlexibleMessageBox.Show($"Le traitement du fichier de demande pour l'établissement {DruidesInfos.FinessPmsi} s'est bien passé !",
                                                        "Message Druides ® - " + VersionInfo.DruidesTitle + " - " + VersionInfo.Version, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                this.Invoke(new Action(() => nbEtapes = 0));
                                FlexibleMessageBox.Show($"Soucis sur le traitement du fichier de demande pour l'établissement {DruidesInfos.FinessPmsi}, statut = {etatTraitTracking.ToString()} !",
                                                        "Message Druides ® - " + VersionInfo.DruidesTitle + " - " + VersionInfo.Version, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // The throw is caught by the outer catch, which shows its message
                                // and returns false.
                                throw new Exception($"Soucis sur le traitement du fichier de demande pour l'établissement {DruidesInfos.FinessPmsi}, result = {etatTraitTracking.ToString()}");
                            }
                        }
                        else
                        {
                            // On the third pass, for example, the bar reads the common prefix, "
                            // --> tracking n° 3 ...", then the establishment code.
                            this.Invoke(new Action(() =>
                                                               ucTextProgressBar1.Message = Constants.Common.BarreProgress + "  --> tracking n° " + cptTracking + " ..." +
                                                                                        "   " + trtEnCours));

                            // The delay is awaited rather than blocking, so the UI thread stays
                            // responsive between polls.
                            await Task.Delay(2000); // Nap for 2000 ms
                        }

                        cptTracking++;
                    }
                }
                else
                {
                    this.Invoke(new Action(() => nbEtapes = 0));
                    FlexibleMessageBox.Show("Impossible de lancer le traitement de vos inputs.\nIl s'en exécute-il déjà un pour cet établissement !",
                                            "Message Druides ® - " + VersionInfo.DruidesTitle + " - " + VersionInfo.Version, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Reached only after polling has ended with SUCCESS.
                return true;
            }
            catch (Exception excp)
            {
                this.Invoke(new Action(() => nbEtapes = 0));
                FlexibleMessageBox.Show(excp.Message);
                return false;
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.pbWait.Visible = false;

                // This await in finally holds back completion of the returned task until the
                // transmission status has been refreshed. It is skipped in the designer and when
                // no ucEtatTransmission is set.
                if (!this.DesignMode && ucEtatTransmission != null)
                {
                    // maj tranmission
                    try
                    {
                        var statutTransmission = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.SejoursLamda, CodeTypeProcessSejourLamda, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        // An unreadable state or a failed call leaves the indicator at
                        // INDETERMINE.
                        ucEtatTransmission.EtatTransmission = Utils.ToEnum<DruidesClient.Models.EtatTransmission>(statutTransmission.Etat, DruidesClient.Models.EtatTransmission.INDETERMINE);
                    }
                    catch
                    {
                        ucEtatTransmission.EtatTransmission = DruidesClient.Models.EtatTransmission.INDETERMINE;
                    }
                }
            }
        }
    }
}

/*
 * Runs one step of a multi-step server job and follows it to the end. It first asks the service
 * for the job's current state and starts the step only when that state is FREE or SUCCESS. After
 * starting it, it polls the state every two seconds and updates the progress display through
 * Invoke until the job leaves PROCESSING. It reports the outcome in a message box. A wait cursor
 * and the pbWait indicator are shown for the whole call and reset on every exit path.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Properties;
using DruidesClient.UI.UC;
using JR.Utils.GUI.Forms;
using TraitementStatut = IO.Swagger.Models.TraitementStatut;
using System;
using System.Configuration;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using R = DruidesClient.Properties.Resources;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup : UserControl
    {
        /// <summary>
        /// Returns false when the job cannot be started or starting it fails. Errors during polling
        /// are reported to the user instead of being thrown to the caller.
        /// </summary>
        private async Task<bool> TraiterEtapeAsync(int numEtape, int nbEtapes, SousCategories sousCategorie, ProcessType processType, string datatype, string finessData)
        {
            bool result = true;
            EtatTraitement etatTraitement = EtatTraitement.INDETERMINE;
            EtatTraitement etatTraitTracking = EtatTraitement.INDETERMINE;
            string trtEnCours = string.Format("{0}", sousCategorie);

            Cursor = Cursors.AppStarting;
            pbWait.Visible = true;
            try
            {
                try
                {
                    try
                    {
                        TraitementStatut statut = await DruidesInfos.TraitSrv.GetEtatTraitement(processType, datatype, DruidesInfos.AnneePeriode, finessData);
                        // Any state text that does not parse falls back to INDETERMINE.
                        etatTraitement = Utils.ToEnum<EtatTraitement>(statut.Etat, EtatTraitement.INDETERMINE);
                    }
                    catch
                    {
                        etatTraitement = EtatTraitement.INDETERMINE;
                    }

                    // Only these two states allow a new run, so a job already PROCESSING or in an
                    // unknown state is never started twice.
                    if (etatTraitement == EtatTraitement.FREE || etatTraitement == EtatTraitement.SUCCESS)
                    {
                        Invoke(new Action(() => AfficherDebutEtape(trtEnCours, numEtape, nbEtapes, sousCategorie)));
                        // result stays false only while the start command runs, so an exception
                        // from it reaches the outer catch and the method returns false.
                        result = false;
                        await DruidesInfos.TraitSrv.ProcessCommandOnPmsi(processType, DruidesInfos.AnneePeriode, datatype, finessData, ConfigurationManager.AppSettings[""]);
                        result = true;
                        bool enCours = true;
                        int cptTracking = 1;
                        while (enCours)
                        {
                            try
                            {
                                // A failed poll also yields INDETERMINE, which ends the loop and
                                // takes the failure path.
                                TraitementStatut statut = await DruidesInfos.TraitSrv.GetEtatTraitement(processType, datatype, DruidesInfos.AnneePeriode, finessData);
                                etatTraitTracking = Utils.ToEnum<EtatTraitement>(statut.Etat, EtatTraitement.INDETERMINE);
                            }
                            catch
                            {
                                etatTraitTracking = EtatTraitement.INDETERMINE;
                            }

                            // The loop continues only while the server reports PROCESSING. For
                            // example, PROCESSING, PROCESSING, then SUCCESS gives two progress
                            // updates and then the success message.
                            enCours = etatTraitTracking == EtatTraitement.PROCESSING;
                            if (!enCours)
                            {
                                if (etatTraitTracking == EtatTraitement.SUCCESS)
                                {
                                    Invoke(new Action(() => AfficherFinEtape(trtEnCours, numEtape, nbEtapes, sousCategorie, etatTraitTracking)));
                                    FlexibleMessageBox.Show(string.Format("{0} {1}", finessData, sousCategorie), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                                else
                                {
                                    Invoke(new Action(() => AfficherFinEtape(trtEnCours, numEtape, nbEtapes, sousCategorie, etatTraitTracking)));
                                    FlexibleMessageBox.Show(string.Format("{0} {1} {2}", finessData, sousCategorie, etatTraitTracking.ToString()), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    // Caught by the outer catch, which updates the display again
                                    // and shows this message text.
                                    throw new Exception(finessData + " : " + etatTraitTracking.ToString());
                                }
                            }
                            else
                            {
                                // Copies the counter so the lambda gets this pass's value, which
                                // is 1 on the first PROCESSING poll and 2 on the next.
                                int compteur = cptTracking;
                                Invoke(new Action(() => AfficherSuiviEtape(trtEnCours, numEtape, nbEtapes, compteur)));
                                // Waits two seconds between polls without blocking the calling
                                // thread, so the form stays responsive during each wait.
                                await Task.Delay(2000);
                            }
                            cptTracking++;
                        }
                    }
                    else
                    {
                        Invoke(new Action(() => AfficherFinEtape(trtEnCours, numEtape, nbEtapes, sousCategorie, etatTraitement)));
                        FlexibleMessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        // Returns without touching result; the finally block still restores the
                        // cursor and indicator.
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // etatTraitTracking is still INDETERMINE here if the failure happened before
                    // any poll completed.
                    Invoke(new Action(() => AfficherFinEtape(trtEnCours, numEtape, nbEtapes, sousCategorie, etatTraitTracking)));
                    FlexibleMessageBox.Show(ex.Message);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
                pbWait.Visible = false;
            }
            return result;
        }
    }
}

#pragma warning restore CA1014
#pragma warning restore IDE1006
#pragma warning restore 1591
#pragma warning restore 618
#pragma warning restore IDE0027
#pragma warning restore IDE0090
#pragma warning restore IDE0044

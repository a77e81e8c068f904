using Quatevia.Security.Cryptography;
using DruidesClient.Common;
using DruidesClient.Models;
using JR.Utils.GUI.Forms;
using Serilog;
using Serilog.Events;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utils = DruidesClient.Common.Utils;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoRsfOqn : UserControl
    {
        /// <summary>
        /// Méthode pour lancer le trt AH et transmettre
        /// </summary>
        /// <returns>True si OK, False si le traitement est déjà en cours par un autre utilisateur...</returns>
        private async Task<bool> Process(int numEtape, int nbEtapes, string finessData)
        {
            // This is only returned at the end, so errors caught below still yield true.
            bool r = true;
            var etatTraitTracking = EtatTraitement.INDETERMINE;
            var trtEnCours = "Génération des fichiers de sortie.";

            try
            {
                EtatTraitement etatTrait;
                int cptTracking = 0;
                string codeTypeProcessRsfOqn = Cst.MCO.CodeTypeProcessRsfOqn;
                // The dialysis variant changes only the type code sent to the server; the same
                // code is used for the start call and for every status poll.
                if (cbAssoDialyse.Checked)
                    codeTypeProcessRsfOqn = Cst.MCO.CodeTypeProcessRsfOqnDia;

                this.Cursor = Cursors.AppStarting;
                this.pbWait.Visible = true;

                // on gère les erreurs à part avec le catch
                try { etatTrait = Utils.ToEnum<EtatTraitement>((await DruidesInfos.TraitSrv.GetEtatTraitement(Cst.MCO.ProcessType.RsfOqn, codeTypeProcessRsfOqn, DruidesInfos.AnneePeriode, finessData)).Etat, EtatTraitement.INDETERMINE); }
                catch { etatTrait = EtatTraitement.INDETERMINE; }

                // est ce que le traitement peut continuer ?
                if (etatTrait == EtatTraitement.FREE || etatTrait == EtatTraitement.SUCCESS)
                {
                    this.Invoke(new Action(() => { lblFinessEnCoursTraitement.Text = Utils.GetLibelleEtablissement(finessData) + " " + trtEnCours; }));

                    // démarrage du traitement en tache de fond
                    await DruidesInfos.TraitSrv.ProcessCommandOnPmsi(Cst.MCO.ProcessType.RsfOqn, DruidesInfos.AnneePeriode, codeTypeProcessRsfOqn, finessData, DruidesInfos.PeriodeForM0);

                    // Starting at 1 gives the first progress value a small offset past the slice
                    // start.
                    cptTracking = 1;

                    // tracking --> pour ne pas se synchroniser sur le démarrage du tacheDeFond
                    bool trackingTraitement = true;
                    while (trackingTraitement)
                    {
                        // on gère les erreurs à part avec le catch
                        try { etatTraitTracking = Utils.ToEnum<EtatTraitement>((await DruidesInfos.TraitSrv.GetEtatTraitement(Cst.MCO.ProcessType.RsfOqn, codeTypeProcessRsfOqn, DruidesInfos.AnneePeriode, finessData)).Etat, EtatTraitement.INDETERMINE); }
                        catch { etatTraitTracking = EtatTraitement.INDETERMINE; }
                        // Polling continues only while the server reports PROCESSING; a failed
                        // poll gives INDETERMINE, which ends the loop and is handled as an error.
                        trackingTraitement = (etatTraitTracking == EtatTraitement.PROCESSING);

                        if (!trackingTraitement)
                        {
                            // teste le retour, car c'est la fin d'un trt
                            if (etatTraitTracking == EtatTraitement.SUCCESS)
                            {
                                // For numEtape 0 this is exactly Maximum; later steps are capped
                                // at Maximum.
                                this.Invoke(new Action(() => { pBarEtape.Value = Math.Min((numEtape + 1) * pBarEtape.Maximum, pBarEtape.Maximum); }));
                                FlexibleMessageBox.Show("Le traitement est terminé pour " + finessData + ".", "Information!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                this.Invoke(new Action(() => { pBarEtape.Value = 0; }));
                                FlexibleMessageBox.Show("Une erreur est survenue durant la génération de votre fichier " + finessData + " - statut =" + etatTraitTracking.ToString() + ".", "Information!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // This exception is caught by the outer catch, which sets the bar
                                // to 0 and shows e.Message, so the method still returns true after
                                // a failed run.
                                throw new Exception("Une erreur est survenue durant la génération de votre fichier " + finessData + " - statut =" + etatTraitTracking.ToString() + ".");
                            }
                        }
                        else
                        {
                            // pas encore traité !!
                            this.Invoke(new Action(() => { pBarEtape.Value = (pBarEtape.Maximum / (nbEtapes + 1)) + (cptTracking++ * 2) % (pBarEtape.Maximum / (nbEtapes + 1)); }));
                            // Waits 5 s between status polls without blocking the calling
                            // thread.
                            await Task.Delay(5000);
                        }
                        // Together with the post-increment in the bar update, this adds 2 per
                        // poll. With Maximum 100 and nbEtapes 1 the slice is 50: the first poll
                        // (cpt 1) gives 52, the next (cpt 3) gives 56, wrapping to 50 after 25
                        // polls.
                        cptTracking++;
                    }
                }
                else
                {
                    this.Invoke(new Action(() =>
                    {
                        pBarEtape.Value = 0;
                    }));
                    FlexibleMessageBox.Show("Le traitement MCO est en cours de traitement par un autre utilisateur!", finessData, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // This is the only path that returns false, and the finally block still
                    // restores the cursor and refreshes the transmission status.
                    return false;
                }
            }
            catch (Exception e)
            {
                this.Invoke(new Action(() => { pBarEtape.Value = 0; }));
                FlexibleMessageBox.Show(e.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.pbWait.Visible = false;

                // on va terminer par le fédérateur si ce n'est pas du mode design (car le fédérateur est de type form !!)
                if (!DesignMode && this.ucEtatTransmission != null)
                {
                    // The refresh always uses the non-dialysis code and FinessPmsi, whatever
                    // finessData and checkbox were used above.
                    try { ucEtatTransmission.EtatTransmission = Utils.ToEnum<EtatTransmission>((await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.RsfOqn, Cst.MCO.CodeTypeProcessRsfOqn, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi)).Etat, EtatTransmission.INDETERMINE); }
                    catch { ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE; }
                }
            }

            return r;
        }
    }
}

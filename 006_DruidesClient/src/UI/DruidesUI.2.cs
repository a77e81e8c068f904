using DruidesClient.Common;
using DruidesClient.Models;
using DruidesClient.UI.UC;
using JR.Utils.GUI.Forms;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DruidesClient.UI
{
    public partial class DruidesUI : Form
    {
        /// <summary>
        /// Méthode gérant les statuts et l'affichage des boutons lors des changements d'état du traitement.
        /// </summary>
        /// <param name="enabled"></param>
        /// <param name="waitEnabled"></param>
        /// <returns></returns>
        public async Task GererAccessibiliteBoutons(bool enabled, bool waitEnabled, EtatTraitement etat)
        {
            // Post queues the update on the UI thread's context and returns at once. The buttons
            // can therefore change state after this method has completed. Offline mode always
            // keeps both buttons disabled.
            synchronizationContext.Post(new SendOrPostCallback(o =>
            {
                // Processus terminé ou inconnu
                btnResultatsOvalide.Enabled = enabled && ! DruidesInfos.ModeHorsLigne;
                btnValiderDonnees.Enabled = enabled && ! DruidesInfos.ModeHorsLigne;
            }), enabled);
            // Set at once on the calling thread, before the posted button update has run.
            previousTime = DateTime.Now;
            // The method has nothing to await. This line only keeps the async signature, and the
            // etat and waitEnabled parameters are not read.
            await Task.CompletedTask;
        }

        /// <summary>
        /// Méthode gérant les statuts et l'affichage des boutons lors des changements d'état du traitement.
        /// </summary>
        /// <param name="enabled"></param>
        /// <param name="waitEnabled"></param>
        /// <returns></returns>
        public async Task GererAccessibiliteBoutons(bool enabled, bool waitEnabled, string urlTrait, EtatTraitement etat)
        {
            // Same rule as the overload without urlTrait: the state and the URL are accepted but
            // have no effect on the buttons.
            synchronizationContext.Post(new SendOrPostCallback(o =>
            {
                // Processus terminé ou inconnu
                btnResultatsOvalide.Enabled = enabled && ! DruidesInfos.ModeHorsLigne;
                btnValiderDonnees.Enabled = enabled && ! DruidesInfos.ModeHorsLigne;
            }), enabled);
            previousTime = DateTime.Now;
            await Task.CompletedTask;
        }

        /// <summary>
        /// Récupère l'état du traitement pour un établissement donné.
        /// </summary>
        /// <returns></returns>
        private static async Task<EtatTraitement> RecupererEtatTraitement(Models.Cst.MCO.ProcessType processType, string datatype, string anneePeriode, string finessData)
        {
            try
            {
                // A failed call and a state that does not convert to EtatTraitement both end up as
                // INDETERMINE, so callers cannot tell them apart.
                return (await DruidesInfos.TraitSrv.GetEtatTraitement(processType, datatype, anneePeriode, finessData)).Etat.ToEnum(EtatTraitement.INDETERMINE);
            }
            catch
            {
                return EtatTraitement.INDETERMINE;
            }
        }

        /// <summary>
        /// Méthode gérant les statuts et l'affichage des boutons lors des changements d'état du traitement.
        /// </summary>
        /// <param name="enabled"></param>
        /// <param name="waitEnabled"></param>
        /// <returns></returns>
        public async Task GererAccessibiliteBoutons(bool enabled, bool waitEnabled, Models.Cst.MCO.ProcessType processType, string datatype, string anneeperiode)
        {
            EtatTraitement etat;
            try
            {
                // Always queries with DruidesInfos.FinessPmsi rather than a finess passed in by
                // the caller.
                etat = (await DruidesInfos.TraitSrv.GetEtatTraitement(processType, datatype, anneeperiode, DruidesInfos.FinessPmsi)).Etat.ToEnum(EtatTraitement.INDETERMINE);
            }
            catch
            {
                etat = EtatTraitement.INDETERMINE;
            }

            await GererAccessibiliteBoutons(enabled, waitEnabled, etat);
        }

        /// <summary>
        /// Méthode gérant les statuts et l'affichage des boutons lors des changements d'état du traitement.
        /// </summary>
        /// <param name="enabled"></param>
        /// <param name="waitEnabled"></param>
        public async void GererAccessibiliteBoutons(bool enabled, bool waitEnabled, string urlTrait)
        {
            // This is async void, so callers cannot await it. Any exception thrown after the catch
            // below reaches the synchronization context.
            EtatTraitement etat;
            try
            {
                // The state is read from the processing URL, and any error falls back to
                // INDETERMINE.
                etat = (await DruidesInfos.TraitSrv.GetEtatTraitement(urlTrait)).Etat.ToEnum(EtatTraitement.INDETERMINE);
            }
            catch
            {
                etat = EtatTraitement.INDETERMINE;
            }

            await GererAccessibiliteBoutons(enabled, waitEnabled, urlTrait, etat);
        }

        /// <summary>
        /// Gestion du statut de validation
        /// </summary>
        /// <returns></returns>
        private async Task GererStatutValidation(string anneeperiode, string finessData, ValidationStatut.Commande command)
        {
            try
            {
                // Requête vers le serveur pour récupérer l'état de la validation
                EtatValidation etatValid = (await DruidesInfos.ValidSrv.GetEtatValidation(anneeperiode, finessData)).Etat.ToEnum(EtatValidation.INDETERMINE);

                switch (etatValid)
                {
                    // In these three states the requested command is forwarded unchanged.
                    case EtatValidation.ARCHIVED:
                    case EtatValidation.VALIDATING:
                    case EtatValidation.DATAFILES_UNAVAILABLE:
                        await DruidesInfos.ValidSrv.SetEtatValidation(anneeperiode, finessData, command);
                        _ = FlexibleMessageBox.Show("Transmission de la commande " + command.ToString() + " lancée pour l'établissement " + finessData + "\n" + "Vérifiez son état dans l'historique.", "Suivi validation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    case EtatValidation.VALIDATED_ES:
                        // In the VALIDATED_ES state the command sent is always SIMULATE, whatever
                        // command was passed in. The message below still names the command that
                        // was passed in.
                        await DruidesInfos.ValidSrv.SetEtatValidation(anneeperiode, finessData, ValidationStatut.Commande.SIMULATE);
                        _ = FlexibleMessageBox.Show("Transmission de la commande " + command.ToString() + " lancée pour l'établissement " + finessData + "\n" + "Vérifiez son état dans l'historique.", "Suivi validation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    default:
                        _ = FlexibleMessageBox.Show("Etat inconnu pour l'établissement " + finessData + "\nEtat : " + etatValid, "Suivi validation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                }

                // Runs after any of the three branches, including an unknown state where no
                // command was sent. The buttons are re-enabled unless the client is offline.
                await GererAccessibiliteBoutons(true, false, EtatTraitement.DATAFILES_UNAVAILABLE);
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this line.
                throw ex;
            }

        }

        /// <summary>
        /// Méthode effectuant la vérification du lancement d'une interrogation pour la mettre à jour.
        /// </summary>
        /// <returns></returns>
        private async void CheckAndUpdateStatutCommande()
        {
            // Refresh de la session
            try
            {
                await RefreshDruideUI();
            }
            catch { }

            // Mode SAE
            if (DruidesInfos.ModeAlimSAE)
            {
                // On force l'état Indéterminé.
                ((ucEtatTransmission)this.panelMain.Controls["PanelContainer"].Controls["PanelBottom"].Controls["tableLayoutPanel1"].Controls["tableLayoutPanel3"].Controls["tableLayoutPanel5"].Controls["ucEtatTransmission"]).EtatTransmission = EtatTransmission.INDETERMINE;
            }
            else
            {
                try
                {
                    // The transmission status is requested for the current calendar year, so the
                    // year changes on the first poll after New Year. Any failure, including a
                    // missing status, shows INDETERMINE instead of the previous state.
                    TransmissionStatut transmissionStatut = await DruidesInfos.TransmSrv.GetStatutTransmission(DruidesInfos.FinessPmsi, DateTime.Now.Year.ToString());
                    EtatTransmission etat = transmissionStatut.Etat.ToEnum(EtatTransmission.INDETERMINE);

                    // Mise à jour de l'état de la commande en cours
                    ((ucEtatTransmission)this.panelMain.Controls["PanelContainer"].Controls["PanelBottom"].Controls["tableLayoutPanel1"].Controls["tableLayoutPanel3"].Controls["tableLayoutPanel5"].Controls["ucEtatTransmission"]).EtatTransmission = etat;
                }
                catch
                {
                    ((ucEtatTransmission)this.panelMain.Controls["PanelContainer"].Controls["PanelBottom"].Controls["tableLayoutPanel1"].Controls["tableLayoutPanel3"].Controls["tableLayoutPanel5"].Controls["ucEtatTransmission"]).EtatTransmission = EtatTransmission.INDETERMINE;
                }
            }

            // Pause de 120s avant de recommencer la check du serveur
            await Task.Delay(120000);
            // Runs again after the two-minute pause, which keeps polling for as long as the form
            // exists. Because each pass awaits the delay first, only one pass waits at a time.
            // Each pass starts with a session refresh, and a failure there is swallowed so that it
            // never stops the loop.
            CheckAndUpdateStatutCommande();
        }
    }
}

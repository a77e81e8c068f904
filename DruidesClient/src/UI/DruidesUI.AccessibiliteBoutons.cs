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
                        await DruidesInfos.ValidSrv.SetEtatValidation(anneeperiode, finessData, command.ToString());
                        _ = FlexibleMessageBox.Show("Transmission de la commande " + command.ToString() + " lancée pour l'établissement " + finessData + "\n" + "Vérifiez son état dans l'historique.", "Suivi validation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    case EtatValidation.VALIDATED_ES:
                        // In the VALIDATED_ES state the command sent is always SIMULATE, whatever
                        // command was passed in. The message below still names the command that
                        // was passed in.
                        await DruidesInfos.ValidSrv.SetEtatValidation(anneeperiode, finessData, ValidationStatut.Commande.SIMULATE.ToString());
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

    }
}

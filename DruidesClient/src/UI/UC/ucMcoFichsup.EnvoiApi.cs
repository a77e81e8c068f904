/*
 * Builds and uploads the daily MCO fichsup report, then sends the RIHN transmission through an
 * ApiTransmitter in a fixed chain: zip creation, API post, message post, finalization and
 * validation. PreparerEtPackagerEnvoi gathers the lists per finess, uploads them as mcofs.json and
 * reports progress through lblEnCours and a waiting box. Envoyer runs the transmitter steps and
 * passes each result to HandleSteps. On success HandleSteps records the inventory message with a
 * timestamp and shows a success box; on failure it re-enables the buttons. Sends end by restoring
 * the control through SetEnvoiOrigine after a pause.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Models;
using DruidesClient.Services;
using Equin.ApplicationFramework;
using JR.Utils.GUI.Forms;
using Serilog;
using SharedCommon;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup : UserControl
    {
        /// <summary>
        /// Awaits the fichsup list retrieval before listMcoFichSup is handed to the service, and
        /// each Refresh repaints the label text between awaited steps. On success the control is
        /// re-enabled; on an exception only a generic box is shown and Enabled is left as it was.
        /// The form's waiting window is hidden in every case after a two-second pause.
        /// </summary>
        private async Task PreparerEtPackagerEnvoi()
        {
            try
            {
                await RecupererListeMcoFichSup();
                await Task.Delay(500);
                lblEnCours.Text = "Recupération des listes pour chaque finess";
                this.Refresh();
                dictMcoFichsupLst = await rapportFichsupSrv.RecupererDictFichsupListe(listMcoFichSup);
                await Task.Delay(500);
                lblEnCours.Text = "Construction du rapport journalier de fichsup";
                string cheminFichsupRapport = rapportFichsupSrv.CheminFichsupRapport;
                await Task.Delay(500);
                lblEnCours.Text = $"Rapport construit et sauvegardé dans {cheminFichsupRapport}";
                this.Refresh();
                RetrievingLatestDruidesVersionFilesMessageBox fenetreAttente = new RetrievingLatestDruidesVersionFilesMessageBox();
                fenetreAttente.ShowUC();
                // Item2 false means the upload failed, and Item1 then carries the text shown to
                // the user.
                Tuple<string, bool> result = await rapportFichsupSrv.UploadRapportJsonFromList(dictMcoFichsupLst, cheminFichsupRapport, "mcofs.json");
                if (!result.Item2)
                {
                    FlexibleMessageBox.Show($"{result.Item1}", "Problème", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                await Task.Delay(500);
                fenetreAttente.HideUC();
                Enabled = true;
            }
            catch (Exception ex)
            {
                Log.Logger.Error(ex, ex.StackTrace);
                FlexibleMessageBox.Show("Echec du packaging d'envoi.", "Echec", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            await Task.Delay(2000);
            form.CacherWaitingWindow();
        }

        /// <summary>
        /// nbEtapes counts two steps per processed fichsup plus eight fixed ones. With
        /// cptFichsupTraite at 3 the bar runs to 14, and the finalization label sits at step 8.
        /// </summary>
        private async Task Envoyer()
        {
            try
            {
                this.nbEtapes = 8 + (this.cptFichsupTraite * 2);
                // With nothing processed the send is closed at once, and the return skips the
                // closing pause and SetEnvoiOrigine below.
                if (this.cptFichsupTraite <= 0)
                {
                    await TerminerEnvoi();
                    return;
                }
                this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Obtention des infos nécessaires à l'envoi.");
                //Recup du token
                string token = await TransmissionsDatawareSrv.ObtenirToken(JR.DotNet.Standard.Common.ConfigPropertiesManager.CustomExeConfigPropertyBag.GetPropertyValue("TransmissionsUserName"),
                                                                            JR.DotNet.Standard.Common.ConfigPropertiesManager.CustomExeConfigPropertyBag.GetPropertyValue("TransmissionsPassword"));
                //Récup des infos Entete du message
                TransmissionInfos transmissionInfos = await envoiSrv.GetTransmissionInfos(Champs.MCO, SousCategories.RIHN, string.Empty);
                InputsTransmissionBDD inputsCreationAnonyme = new InputsTransmissionBDD(Champs.MCO, Categories.FICHSUP, SousCategories.RIHN, token, MyTransformations: new List<SharedCommon.Transformation>() { });

                // Création de l'envoyeur
                ApiTransmitter transmitter = new ApiTransmitter(inputsCreationAnonyme);
                // Each transmitter step returns a StepEnum that HandleSteps checks before the next
                // step runs; a failure value is reported there and ends this sequence.
                ApiTransmissions.Models.TransmitSteps.StepEnum step = await transmitter.CreateZipFile(transmissionInfos);
                await HandleSteps(step);
                // AbandonnerEnvoi already pauses and resets the control, so returning here keeps
                // that from happening twice.
                if (!EstEtapeReussie(step)) { await AbandonnerEnvoi(); return; }

                step = await transmitter.PostToApi(transmissionInfos);
                await HandleSteps(step);
                if (!EstEtapeReussie(step)) { await AbandonnerEnvoi(); return; }

                step = await transmitter.PostMessage(transmissionInfos);
                await HandleSteps(step);
                if (!EstEtapeReussie(step)) { await AbandonnerEnvoi(); return; }

                this.ucTextProgressBar1.SetNumEtapeText(2 + (2 * cptFichsupTraite), nbEtapes, "Finalisation de l'envoi en mode connecté.");

                // The finalization result is not checked; only the validation step that follows
                // decides the outcome.
                await FinalizePostToApi(transmitter);

                step = await transmitter.ValidatePostToApi(transmissionInfos);
                await HandleSteps(step);
                if (!EstEtapeReussie(step)) { await AbandonnerEnvoi(); return; }
                await TerminerEnvoi();
            }
            catch (Exception ex)
            {
                // Any exception shows step 6 of 6 whatever nbEtapes is, and re-enables the three
                // buttons so the user can start again.
                this.ucTextProgressBar1.SetNumEtapeText(6, 6, "Envoi terminé avec une erreur.");
                Log.Logger.Error(ex, ex.StackTrace);
                FlexibleMessageBox.Show(ConstFonction2.msgErreurFonction2, "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                BtnParcourir.Enabled = true;
                BtnTransmettre.Enabled = true;
                BtnAfficher.Enabled = true;
            }

            // Reached after a successful TerminerEnvoi or after an exception, but not after an
            // abandoned step.
            await Task.Delay(3000);
            SetEnvoiOrigine();
        }

        /// <summary>
        /// None counts as success alongside the four named steps, so any other StepEnum value is
        /// treated as a failure.
        /// </summary>
        private static bool EstEtapeReussie(ApiTransmissions.Models.TransmitSteps.StepEnum step)
        {
            return step.Equals(ApiTransmissions.Models.TransmitSteps.StepEnum.CreateZip) ||
                    step.Equals(ApiTransmissions.Models.TransmitSteps.StepEnum.PostToApi) ||
                    step.Equals(ApiTransmissions.Models.TransmitSteps.StepEnum.PostMessage) ||
                    step.Equals(ApiTransmissions.Models.TransmitSteps.StepEnum.ValidatePostToApi) ||
                    step.Equals(ApiTransmissions.Models.TransmitSteps.StepEnum.None);
        }

        private async Task AbandonnerEnvoi()
        {
            await Task.Delay(3000);
            SetEnvoiOrigine();
        }

        /// <summary>
        /// Runs the synchronous FinalyzePostToApi on a thread-pool thread so the UI thread is not
        /// blocked while it works.
        /// </summary>
        private async Task FinalizePostToApi(ApiTransmitter transmitter)
        {
            await Task.Run(() => transmitter.FinalyzePostToApi());
        }

        private async Task HandleSteps(ApiTransmissions.Models.TransmitSteps.StepEnum step)
        {
            // Only success steps, PostMessage included, take the first branch.
            if (EstEtapeReussie(step))
            {
                // Invoke runs the update on the control's thread. With cptFichsupTraite at 3,
                // CreateZip shows step 10 and PostMessage shows step 9; other steps only repaint.
                Invoke(new Action(() =>
                {
                    if (step.Equals(ApiTransmissions.Models.TransmitSteps.StepEnum.CreateZip))
                    {
                        ucTextProgressBar1.SetNumEtapeText(2 + (2 * cptFichsupTraite) + 2, nbEtapes, "Fichier d'envoi créé.");
                    }
                    else if (step.Equals(ApiTransmissions.Models.TransmitSteps.StepEnum.PostMessage))
                    {
                        ucTextProgressBar1.SetNumEtapeText(2 + (2 * cptFichsupTraite) + 1, nbEtapes, "Reception du retour message ...");
                    }
                    this.Refresh();
                }));

                // Every successful step, not just the last one, updates the stored inventory
                // message for the current finess, year and period.
                TransmissionUrlSrv transmissionUrlService = new TransmissionUrlSrv();
                DateTime dateGene = DateTime.Now;
                // Builds a 14-digit yyyyMMddHHmmss stamp. Each part after the year is left-padded
                // to two digits, so a month of 3 becomes 03.
                string dateGeneration = $"{dateGene.Year}"
                        + $"{dateGene.Month.ToString().PadLeft(2, '0')}"
                        + $"{dateGene.Day.ToString().PadLeft(2, '0')}"
                        + $"{dateGene.Hour.ToString().PadLeft(2, '0')}"
                        + $"{dateGene.Minute.ToString().PadLeft(2, '0')}"
                        + $"{dateGene.Second.ToString().PadLeft(2, '0')}";

                transmissionUrlService.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, Champs.MCO.ToString(), Categories.FICHSUP.ToString(), SousCategories.RIHN.ToString(), DruidesInfos.FinessPmsi, rapportFichsupSrv.MsgInventaireTrans, dateGeneration);
                string msg;
                // Only ValidatePostToApi gets the validation wording. CreateZip, PostToApi,
                // PostMessage and None all report the message as sent.
                if (step.Equals(ApiTransmissions.Models.TransmitSteps.StepEnum.ValidatePostToApi))
                {
                    msg = "L'envoi à bien été validé.";
                }
                else
                {
                    msg = "Le message a bien été envoyé.";
                }
                Invoke(new Action(() =>
                {
                    // Overwrites the step text set above with step 2 + 2 × cptFichsupTraite + 2,
                    // whatever the step.
                    ucTextProgressBar1.SetNumEtapeText(2 + (2 * cptFichsupTraite) + 2, nbEtapes, msg);
                }));
                FlexibleMessageBox.Show(msg, "Succès", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // Failure sets the bar to 6 of 6, shows the error box and re-enables the buttons;
                // the caller then abandons the send.
                Invoke(new Action(
                    () =>
                    {
                        this.ucTextProgressBar1.SetNumEtapeText(6, 6, "Envoi terminé avec une erreur.");
                        FlexibleMessageBox.Show("Échec de l'envoi du message à vérifier les logs pour plus d'informations.", "Échec", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        BtnParcourir.Enabled = true;
                        BtnTransmettre.Enabled = true;
                        BtnAfficher.Enabled = true;
                    }
                ));
            }
        }
    }
}

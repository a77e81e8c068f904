/*
 * Initialises the Séjours Lamda control when it loads and handles its main buttons. On load it
 * saves the group box heights for the accordion and reads two stored options (MED/MEDAPAC and
 * HOSPPMSI) into radio buttons and a checkbox. Unless offline, it asks the server for the
 * transmission state. It then wires every file-import sub-control to shared handlers, copies their
 * file names into McoInfos.SejoursLamda, and enables buttons from the offline flag and the
 * control-in-progress token. The refresh handler and UpdateMode repeat the same state query, while
 * Control, Transmit and Process each start their own processing step.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoSejoursLamda : UserControl
    {
        private async void ucMcoSejoursLamda_Load(object sender, EventArgs e)
        {
            // Saves each group box's designed height, keyed by its Name, so the accordion can
            // later restore a box to this size.
            this._hauteursCtrl_accordeon.Add(gbFichcomp.Name, gbFichcomp.Height);
            this._hauteursCtrl_accordeon.Add(gbAnoHosp.Name, gbAnoHosp.Height);
            this._hauteursCtrl_accordeon.Add(gbDatexp.Name, gbDatexp.Height);
            this._hauteursCtrl_accordeon.Add(gbTransmission.Name, gbTransmission.Height);
            #region Récup options globales
            //================================
            //Option MED/MEDAPAC
            try
            {
                // The option is looked up for the current champ, statut and catégorie selection.
                // Its stored text is then converted to OptionMed, with NOAPAC passed as the
                // fallback value.
                importOptMedMedatu = importOptSrv.ChargerParTypeOption(TypeOption.MED_MEDAPAC, DruidesInfos.champSelect, DruidesInfos.statutSelect, DruidesInfos.categorieSelect);
                OptionMed optionMed = Utils.ToEnum<OptionMed>(importOptMedMedatu.Valeur, OptionMed.NOAPAC);
                // All three radio buttons are cleared first. If the converted value matches no
                // case in the switch, none of them ends up checked.
                rbNoAPAC.Checked = false;
                rbMEDetAPACFichierUnique.Checked = false;
                rbMEDetAPACFichiersDistincts.Checked = false;
                switch (optionMed)
                {
                    case OptionMed.NOAPAC:
                        rbNoAPAC.Checked = true;
                        break;
                    case OptionMed.FICHIERUNIQUE:
                        rbMEDetAPACFichierUnique.Checked = true;
                        break;
                    case OptionMed.DOUBLEFICHIERS:
                        rbMEDetAPACFichiersDistincts.Checked = true;
                        break;
                }
            }catch{
                // Any failure while loading or converting falls back to NOAPAC, the same choice as
                // the conversion fallback.
                rbNoAPAC.Checked = true;
                rbMEDetAPACFichierUnique.Checked = false;
                rbMEDetAPACFichiersDistincts.Checked = false;
            }
            
            //Option HOSPPMSI
            try
            {
                importOptHospPmsi = importOptSrv.ChargerParTypeOption(TypeOption.HOSPPMSI, DruidesInfos.champSelect, DruidesInfos.statutSelect, DruidesInfos.categorieSelect);
                // The box is checked only when the stored value is "1", as cbHOSPPMSI_CheckedChanged saves it; any
                // other value, or a failed load below, leaves it unchecked.
                cbHOSPPMSI.Checked = (importOptHospPmsi.Valeur == "1");
            }
            catch
            {
                cbHOSPPMSI.Checked = false;
            }

            //================================

            ucEtatTransmission.FichierRapportGlobal = McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobal;
            // Gives the status control the global and detailed report file paths, which its
            // edit-report buttons act on through the handlers wired below.
            ucEtatTransmission.FichierRapportDetailCsv = McoInfos.SejoursLamda.FichierRapportSejourLamdaDetailCsv;
            ucEtatTransmission.TitreFichier = "Séjours Lamda";
            #endregion

            // Skipping this block in design mode keeps the form designer from calling the
            // transmission service.
            if (!this.DesignMode)
            {
                #region Mise à jour de l'état de la transmission
                try
                {
                    // When offline, the server is not queried and the state is shown as
                    // INDISPONIBLE.
                    if (!DruidesInfos.ModeHorsLigne)
                    {
                        // Load returns to the message loop at this await. The event wiring and
                        // button setup below run only after the query finishes or fails, so until
                        // then the import and status buttons have no handlers attached.
                        var etatTransmission = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.SejoursLamda, Cst.MCO.CodeTypeProcessSejourLamda, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        // A state string that does not convert to EtatTransmission is shown as
                        // INDETERMINE.
                        ucEtatTransmission.EtatTransmission = Utils.ToEnum<EtatTransmission>(etatTransmission.Etat, EtatTransmission.INDETERMINE);
                    }
                    else
                    {
                        ucEtatTransmission.EtatTransmission = EtatTransmission.INDISPONIBLE;
                    }
                }
                catch
                {
                    // Any error from the service call, such as a network failure, is shown as
                    // INDETERMINE instead of being raised.
                    ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
                }
                #endregion
            }
            #region Gestion des boutons parcourir des imports

            // Every import control shares one browse handler, so that handler must work out from
            // its sender which file it is dealing with.
            ucImportFichierRSS.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierUM.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierANOHOSP.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierHOSPPMSI.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMED.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMEDAPAC.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierPO.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierPIE.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDIP.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDMI.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierIVG.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMaisNaiss.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMEDACAN.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierTRANSP.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPImmuno.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;

            ucImportFichierRSS.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierUM.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierANOHOSP.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierHOSPPMSI.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierMED.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierMEDAPAC.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierPO.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierPIE.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierDIP.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierDMI.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierIVG.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierMEDACAN.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierTRANSP.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierDXPImmuno.btnClearClick += ucImportFichier_btnClearClick;

            // Leave, which fires when focus moves out of an import control, is routed to the same
            // handler as the browse button. A path typed by hand is therefore handled like one
            // picked in the dialog.
            ucImportFichierRSS.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierUM.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierANOHOSP.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierHOSPPMSI.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMED.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMEDAPAC.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierPO.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierPIE.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDIP.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDMI.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierIVG.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMEDACAN.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierTRANSP.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPImmuno.Leave += ucImportFichier_btnSelectFichierClick;

            // Only the UM import has its edit button wired.
            ucImportFichierUM.btnEditClick += ucImportFichier_btnEditClick;
            #endregion
            #region Gestion des boutons du rapport de transmission
            ucEtatTransmission.btnEditRapportGlobalClick += ucEtatTransmission_btnEditRapportGlobalClick;
            ucEtatTransmission.btnEditRapportDetailClick += ucEtatTransmission_btnEditRapportDetailClick;
            ucEtatTransmission.btnRefreshEtatClick += ucEtatTransmission_btnRefreshEtatClick;
            #endregion
            #region Affichage 
            //================================

            McoInfos.SejoursLamda.RepRss = ucImportFichierRSS.NomFichier;
            // Copies the file names the controls hold at load time into the shared
            // McoInfos.SejoursLamda state, one field per import control.
            McoInfos.SejoursLamda.RepUm = ucImportFichierUM.NomFichier;
            McoInfos.SejoursLamda.RepAnoHosp = ucImportFichierANOHOSP.NomFichier;
            McoInfos.SejoursLamda.RepHospPmsi = ucImportFichierHOSPPMSI.NomFichier;
            McoInfos.SejoursLamda.Fichcomp.RepMed = ucImportFichierMED.NomFichier;
            McoInfos.SejoursLamda.Fichcomp.RepMedapac = ucImportFichierMEDAPAC.NomFichier;
            McoInfos.SejoursLamda.Fichcomp.RepPo = ucImportFichierPO.NomFichier;
            McoInfos.SejoursLamda.Fichcomp.RepPie = ucImportFichierPIE.NomFichier;
            McoInfos.SejoursLamda.Fichcomp.RepDip = ucImportFichierDIP.NomFichier;
            McoInfos.SejoursLamda.Fichcomp.RepDmi = ucImportFichierDMI.NomFichier;
            McoInfos.SejoursLamda.Fichcomp.RepIvg = ucImportFichierIVG.NomFichier;
            McoInfos.SejoursLamda.Fichcomp.RepMaisNaiss = ucImportFichierMaisNaiss.NomFichier;
            McoInfos.SejoursLamda.Fichcomp.RepMedacan = ucImportFichierMEDACAN.NomFichier;
            McoInfos.SejoursLamda.Fichcomp.RepTransp = ucImportFichierTRANSP.NomFichier;
            McoInfos.SejoursLamda.Datexp.RepImmuno = ucImportFichierDXPImmuno.NomFichier;

            // The HOSPPMSI flag in shared state takes the checkbox value that was just set from
            // the stored option.
            McoInfos.SejoursLamda.HospPmsi = cbHOSPPMSI.Checked;

            //================================

            //Boutons de la principale
            btnEtatePMSI.Enabled = !DruidesInfos.ModeHorsLigne;
            // Control depends on the in-progress token, not on offline mode. Export is always
            // available.
            btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
            btnExporter.Enabled = true;

            btnTraiter.Enabled = !DruidesInfos.ModeHorsLigne;

            btnTransmettre.Enabled = !DruidesInfos.ModeHorsLigne;
            // The refresh icon is found by name among the status control's direct children. If no
            // child has that name, the indexer returns null and this line throws.
            ucEtatTransmission.Controls["picRefreshEtat"].Enabled = !DruidesInfos.ModeHorsLigne;

            //================================

            #endregion
        }

        /// <summary>
        /// ucEtatTransmission_btnRefreshEtatClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ucEtatTransmission_btnRefreshEtatClick(object sender, EventArgs e)
        {
            // The sender is cast before the try, so raising this event from anything other than a
            // ucEtatTransmission throws outside the catch. Offline mode is not checked here,
            // because the refresh icon is already disabled when offline.
            ucEtatTransmission ucSource = (ucEtatTransmission)sender;
            try
            {
                var etatTransmission = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.SejoursLamda, Cst.MCO.CodeTypeProcessSejourLamda, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                // Updates the control that raised the event, using the same conversion and
                // INDETERMINE fallback as Load.
                ucSource.EtatTransmission = Utils.ToEnum<EtatTransmission>(etatTransmission.Etat, EtatTransmission.INDETERMINE);
            }
            catch
            {
                ucSource.EtatTransmission = EtatTransmission.INDETERMINE;
            }
        }

        /// <summary>
        /// UpdateMode
        /// </summary>
        public async void UpdateMode()
        {
            // Because this method is async void, callers cannot await it. The button states below
            // are set only after the state query has completed.
            try
            {
                if (!DruidesInfos.ModeHorsLigne)
                {
                    try
                    {
                        var etatTransmission = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.SejoursLamda, Cst.MCO.CodeTypeProcessSejourLamda, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        ucEtatTransmission.EtatTransmission = Utils.ToEnum<EtatTransmission>(etatTransmission.Etat, EtatTransmission.INDETERMINE);
                    }
                    catch
                    {
                        // Failures of the service call are handled here. The outer catch swallows
                        // anything else without showing a message.
                        ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
                    }
                }
                else
                {
                    ucEtatTransmission.EtatTransmission = EtatTransmission.INDISPONIBLE;
                }
            }
            catch
            {

            }

            //Boutons de la principale
            btnEtatePMSI.Enabled = !DruidesInfos.ModeHorsLigne;
            btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
            btnExporter.Enabled = true;

            btnTraiter.Enabled = !DruidesInfos.ModeHorsLigne;

            // Unlike Load, this always enables Transmit, whatever the offline mode.
            btnTransmettre.Enabled = true;
            ucEtatTransmission.Controls["picRefreshEtat"].Enabled = !DruidesInfos.ModeHorsLigne;

            //================================
        }

        /// <summary>
        /// btn_Controler_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btn_Controler_Click(object sender, EventArgs e)
        {
            try
            {
                // The checks short-circuit: directory parameters are validated only if the
                // on-screen inputs pass. Control passes different flags to ValiderParamRep than
                // Transmit does.
                if (this.ValiderSaisies() && DruidesInfosSrv.ValiderParamRep(true, true, true, false))
                {
                    ucTextProgressBar1.Titre = Cst.LibelleEnCours;
                    // The progress bar starts at step 0 of 4, the number of steps in the control
                    // run.
                    ucTextProgressBar1.SetNumEtapeText(0, 4, "Chargement ...");
                    // The control's inputs are disabled before the background task starts, so they
                    // cannot be changed during the run.
                    GererAccessibiliteUC(false);
                    // ExecuteCalculsSejourLamda runs on a thread-pool task that is not awaited, so this handler
                    // returns at once and the catch below only sees errors raised before the task
                    // starts; the controls stay disabled until that task turns them back on.
                    Task.Run(ExecuteCalculsSejourLamda);
                }
            }
            catch (Exception ex)
            {
                FlexibleMessageBox.Show("Erreur survenue lors du contrôle : " + Environment.NewLine + ex.Message, "Pmsi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// btnTransmettre_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnTransmettre_Click(object sender, EventArgs e)
        {
            // The third flag is false here, unlike in Control, so Transmit validates a different
            // set of directory parameters.
            if (DruidesInfosSrv.ValiderParamRep(true, true, false, false))
            {
                // Transmission needs the regrouped gzip file produced by an earlier run. If it is
                // missing, the user is only informed and nothing is disabled.
                if (!File.Exists(McoInfos.SejoursLamda.FichierRegroupSejourLamdaGZip))
                {
                    FlexibleMessageBox.Show(Cst.Messages.TRANS_CONTROL_MISSING, Cst.Messages.PmsiCube_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    ucTextProgressBar1.Titre = Cst.LibelleEnCours;
                    // Transmission is tracked as a single step, 0 of 1.
                    ucTextProgressBar1.SetNumEtapeText(0, 1, "Chargement ...");
                    GererAccessibiliteUC(false);
                    // LaunchTransmission is awaited here, so any exception it lets through leaves this
                    // async void handler and is not caught by this method.
                    await LaunchTransmission();
                    // Controls are turned back on only if LaunchTransmission completes normally.
                    GererAccessibiliteUC(true);
                }
            }
        }

        /// <summary>
        /// btn_Traiter_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btn_Traiter_Click(object sender, EventArgs e)
        {
            // Unlike Control and Transmit, Process runs no validation and does not disable the
            // controls before awaiting ProcessFirstStep.
            ucTextProgressBar1.Titre = Cst.LibelleEnCours;
            ucTextProgressBar1.SetNumEtapeText(0, 1, "Chargement ...");
            await ProcessFirstStep();
        }

        private void ucMcoSejours_DragEnter(object sender, DragEventArgs e)
        {
            // A drag carrying a file list is offered the Copy effect. The HasFlag test skips the
            // assignment when Copy is already set, and other data formats keep their current
            // effect.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) && !e.Effect.HasFlag(DragDropEffects.Copy))
                e.Effect = DragDropEffects.Copy;
        }

        private void ucMcoSejours_DragDrop(object sender, DragEventArgs e)
        {
        }

    }
}

/*
 * Prepares and drives the MCO RSF-OQN screen. On load, it sets up nine file-import sub-controls
 * and picks which report files the transmission-state control shows, based on a stored dialysis
 * option. It asks the transmission service for the current state unless the app is offline. It
 * then wires the sub-controls' events to shared handlers, copies their file names into
 * McoInfos.RsfOqn, and enables action buttons from the offline flag and the control-in-progress
 * token. The refresh handler repeats the state query, and the control button validates input
 * before starting Controler in the background.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Common;
using DruidesClient.Models;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;


namespace DruidesClient.UI.UC
{
    public partial class ucMcoRsfOqn : UserControl
    {
        /// <summary>
        /// Runs when the control loads. Because of the await on the transmission state, all the
        /// event wiring and file-name copying below happens only after that query completes or
        /// fails.
        /// </summary>
        private async void ucMcoRsfOqn_Load(object sender, EventArgs e)
        {
            // Each import sub-control gets a title, a file type and EditionFichier false; the same
            // three-step pattern repeats for all nine controls.
            ucImportFichierRSS.TitreFichier = "fichier RSS MCO";
            ucImportFichierRSS.TypeFichier = TypeFichier.RSS;
            ucImportFichierRSS.EditionFichier = false;

            ucImportFichierUM.TitreFichier = "fichier UM";
            ucImportFichierUM.TypeFichier = TypeFichier.UM;
            ucImportFichierUM.EditionFichier = false;

            ucImportFichierMED.TitreFichier = "fichier médicaments";
            ucImportFichierMED.TypeFichier = TypeFichier.MED;
            ucImportFichierMED.EditionFichier = false;

            ucImportFichierMEDACAN.TitreFichier = "fichier MEDACAN";
            ucImportFichierMEDACAN.TypeFichier = TypeFichier.MEDACAN;
            ucImportFichierMEDACAN.EditionFichier = false;

            ucImportFichierRSF.TitreFichier = "fichier RSF MCO";
            ucImportFichierRSF.TypeFichier = TypeFichier.RSF;
            ucImportFichierRSF.EditionFichier = false;

            ucImportFichierDXPCarTCellsPatient.TitreFichier = "fichier CarT-cells Patient";
            ucImportFichierDXPCarTCellsPatient.TypeFichier = TypeFichier.DXPCARTCELLSPATIENT;
            ucImportFichierDXPCarTCellsPatient.EditionFichier = false;

            ucImportFichierDXPCarTCellsSuivi.TitreFichier = "fichier CarT-cells Suivi";
            ucImportFichierDXPCarTCellsSuivi.TypeFichier = TypeFichier.DXPCARTCELLSSUIVI;
            ucImportFichierDXPCarTCellsSuivi.EditionFichier = false;

            ucImportFichierDXPMedCancer.TitreFichier = "fichier Médicament Cancer";
            ucImportFichierDXPMedCancer.TypeFichier = TypeFichier.DXPMEDCANCER;
            ucImportFichierDXPMedCancer.EditionFichier = false;

            ucImportFichierDXPDmIntraGhs.TitreFichier = "fichier DM Intra-GHS";
            ucImportFichierDXPDmIntraGhs.TypeFichier = TypeFichier.DXPDMINTRAGHS;
            ucImportFichierDXPDmIntraGhs.EditionFichier = false;

            // Defaults to the standard RSF-OQN global and CSV detail reports; the branches and
            // catch below reassign these in every path.
            ucEtatTransmission.FichierRapportGlobal = McoInfos.RsfOqn.FichierRapportRsfOqnGlobal;
            ucEtatTransmission.FichierRapportDetailCsv = McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv;
            ucEtatTransmission.TitreFichier = "Export des informations au format RSF-OQN";
            try
            {
                // Loads the dialysis association option for the selected champ, statut and
                // catégorie. Only the exact string "True" checks the box, so a stored "true" or
                // "1" leaves it unchecked.
                importOptAssoDialyse = importOptSrv.ChargerParTypeOption(TypeOption.DIALYSE, DruidesInfos.champSelect, DruidesInfos.statutSelect, DruidesInfos.categorieSelect);
                cbAssoDialyse.Checked = importOptAssoDialyse.Valeur == "True";
                if (cbAssoDialyse.Checked)
                {
                    // With dialysis association on, the transmission control points at the
                    // dialysis summary and CR detail reports instead of the standard RSF-OQN ones.
                    ucEtatTransmission.FichierRapportGlobal = McoInfos.RsfOqn.FichierRapportRsfOqnDialysesSommaireGlobal;
                    ucEtatTransmission.FichierRapportDetailCsv = McoInfos.RsfOqn.RepResultLogRsfDialysesCrDetail;

                }
                else
                {
                    ucEtatTransmission.FichierRapportGlobal = McoInfos.RsfOqn.FichierRapportRsfOqnGlobal;
                    ucEtatTransmission.FichierRapportDetailCsv = McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv;
                }
            }
            catch
            {
                // Any exception while loading or reading the option falls back to an unchecked box
                // and the standard reports.
                cbAssoDialyse.Checked = false;
                ucEtatTransmission.FichierRapportGlobal = McoInfos.RsfOqn.FichierRapportRsfOqnGlobal;
                ucEtatTransmission.FichierRapportDetailCsv = McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv;
            }
            try
            {
                // The multi-FINESS dialysis option sits in its own try, so a failure here does not
                // undo the dialysis association result above.
                importOptMultiFinessDialyse = importOptSrv.ChargerParTypeOption(TypeOption.DIALYSE_MULTI_FINESS, DruidesInfos.champSelect, DruidesInfos.statutSelect, DruidesInfos.categorieSelect);
                cbAssoDialyseMultiFiness.Checked = importOptMultiFinessDialyse.Valeur == "True";
            }
            catch
            {
                cbAssoDialyseMultiFiness.Checked = false;
            }

            // Skips the remote state query in the Windows Forms designer.
            if (!DesignMode)
            {
                try
                {
                    if (DruidesInfos.ModeHorsLigne)
                    {
                        // Offline mode sets INDISPONIBLE without contacting the transmission
                        // service.
                        ucEtatTransmission.EtatTransmission = EtatTransmission.INDISPONIBLE;
                    }
                    else
                    {
                        // Queries the RsfOqn process state for the current year/period and PMSI
                        // FINESS.
                        TransmissionStatut etat = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.RsfOqn, Cst.MCO.CodeTypeProcessRsfOqn, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        // Converts the returned Etat string to EtatTransmission, passing
                        // INDETERMINE as the fallback value.
                        ucEtatTransmission.EtatTransmission = Common.Utils.ToEnum<EtatTransmission>(etat.Etat, EtatTransmission.INDETERMINE);
                    }
                }
                catch
                {
                    // Any failure of the query, including a null result, shows INDETERMINE rather
                    // than surfacing an error.
                    ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
                }
            }
            // Every import control shares one select handler, which must therefore work out from
            // its sender which file changed.
            ucImportFichierRSS.btnSelectFichierClick += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierUM.btnSelectFichierClick += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierMED.btnSelectFichierClick += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierMEDACAN.btnSelectFichierClick += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierRSF.btnSelectFichierClick += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPCarTCellsPatient.btnSelectFichierClick += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPCarTCellsSuivi.btnSelectFichierClick += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPMedCancer.btnSelectFichierClick += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPDmIntraGhs.btnSelectFichierClick += this.ucImportFichier_btnSelectFichierClick;

            ucImportFichierRSS.btnClearClick += this.ucImportFichier_btnClearClick;
            ucImportFichierUM.btnClearClick += this.ucImportFichier_btnClearClick;
            ucImportFichierMED.btnClearClick += this.ucImportFichier_btnClearClick;
            ucImportFichierMEDACAN.btnClearClick += this.ucImportFichier_btnClearClick;
            ucImportFichierRSF.btnClearClick += this.ucImportFichier_btnClearClick;
            ucImportFichierDXPCarTCellsPatient.btnClearClick += this.ucImportFichier_btnClearClick;
            ucImportFichierDXPCarTCellsSuivi.btnClearClick += this.ucImportFichier_btnClearClick;
            ucImportFichierDXPMedCancer.btnClearClick += this.ucImportFichier_btnClearClick;
            ucImportFichierDXPDmIntraGhs.btnClearClick += this.ucImportFichier_btnClearClick;

            // Leaving an import control runs the same handler as clicking its select button, so a
            // file name typed by hand is also processed.
            ucImportFichierRSS.Leave += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierUM.Leave += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierMED.Leave += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierMEDACAN.Leave += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierRSF.Leave += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPCarTCellsPatient.Leave += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPCarTCellsSuivi.Leave += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPMedCancer.Leave += this.ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPDmIntraGhs.Leave += this.ucImportFichier_btnSelectFichierClick;

            // Only the UM import control gets an edit handler, even though EditionFichier was set
            // to false on all nine.
            ucImportFichierUM.btnEditClick += this.ucImportFichier_btnEditClick;

            ucEtatTransmission.btnEditRapportGlobalClick += this.ucEtatTransmission_btnEditRapportGlobalClick;
            ucEtatTransmission.btnEditRapportDetailClick += this.ucEtatTransmission_btnEditRapportDetailClick;

            ucEtatTransmission.btnRefreshEtatClick += this.ucEtatTransmission_btnRefreshEtatClick;
            // Copies the file names the sub-controls hold at load time into the shared
            // McoInfos.RsfOqn state. The MED and MEDACAN names go under Fichcomp and the four DXP
            // names under Datexp.
            McoInfos.RsfOqn.FichierRss = ucImportFichierRSS.NomFichier;
            McoInfos.RsfOqn.FichierUm = ucImportFichierUM.NomFichier;
            McoInfos.RsfOqn.Fichcomp.FichierMed = ucImportFichierMED.NomFichier;
            McoInfos.RsfOqn.Fichcomp.FichierMedacan = ucImportFichierMEDACAN.NomFichier;
            McoInfos.RsfOqn.FichierRsf = ucImportFichierRSF.NomFichier;
            McoInfos.RsfOqn.Datexp.FichierCarTCellsPatient = ucImportFichierDXPCarTCellsPatient.NomFichier;
            McoInfos.RsfOqn.Datexp.FichierCarTCellsSuivi = ucImportFichierDXPCarTCellsSuivi.NomFichier;
            McoInfos.RsfOqn.Datexp.FichierMedCancer = ucImportFichierDXPMedCancer.NomFichier;
            McoInfos.RsfOqn.Datexp.FichierDmIntraGhs = ucImportFichierDXPDmIntraGhs.NomFichier;
            // Offline mode disables ePMSI, Traiter, Transmettre and the state refresh. Controler
            // stays disabled while a control token is in progress, and Exporter is always enabled.
            btnEtatePMSI.Enabled = !DruidesInfos.ModeHorsLigne;
            btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
            btnExporter.Enabled = true;
            btnTraiter.Enabled = !DruidesInfos.ModeHorsLigne;
            btnTransmettre.Enabled = !DruidesInfos.ModeHorsLigne;
            // The refresh picture is found by its name in the transmission control's Controls
            // collection.
            ucEtatTransmission.Controls["picRefreshEtat"].Enabled = !DruidesInfos.ModeHorsLigne;
        }

        /// <summary>
        /// Re-queries the transmission state on demand, using the same parameters and INDETERMINE
        /// fallback as the load handler.
        /// </summary>
        private async void ucEtatTransmission_btnRefreshEtatClick(object sender, EventArgs e)
        {
            // This local shadows the field of the same name and is taken from sender, so the state
            // is written to the control that raised the event.
            ucEtatTransmission ucEtatTransmission = (ucEtatTransmission)sender;
            try
            {
                TransmissionStatut etat = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.RsfOqn, Cst.MCO.CodeTypeProcessRsfOqn, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                ucEtatTransmission.EtatTransmission = Common.Utils.ToEnum<EtatTransmission>(etat.Etat, EtatTransmission.INDETERMINE);
            }
            catch
            {
                ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
            }
        }

        /// <summary>
        /// Starts the control process after the user clicks the control button.
        /// </summary>
        private async void btnControler_Click(object sender, EventArgs e)
        {
            try
            {
                // Input validation runs before the repertoire parameter check. Either failing
                // returns without touching the UI, so the controls stay enabled.
                if (!ValiderSaisies())
                {
                    return;
                }

                if (!DruidesInfosSrv.ValiderParamRep(true, true, true, false))
                {
                    return;
                }
                ucTextProgressBar1.Titre = "Envoi des imports";
                // Disables the user control's inputs before the background work starts.
                GererAccessibiliteUC(false);

                // Task.Run is not awaited, so this handler returns at once and exceptions thrown
                // inside Controler are not caught by the catch below.
                Task.Run(Controler);
            }
            catch (Exception ex)
            {
                // Reports only failures from the validation and setup steps above, with the
                // exception message under a fixed title.
                FlexibleMessageBox.Show("Une erreur est survenue lors de l'envoi des imports :" + Environment.NewLine + ex.Message, "Envoi des imports", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}

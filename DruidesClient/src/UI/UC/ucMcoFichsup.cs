/*
 * Drives the MCO supplementary-file screen. It holds nine import controls, each paired in its
 * group box with a transmission-state control of the same file type, plus a row of action buttons.
 * The constructor tags each pair with its file type. The load handler, which RechargerLoad can
 * rerun, wires the child controls' events to handlers here and sets which groups and buttons are
 * enabled, based on the period and on the offline and check-in-progress flags in DruidesInfos. A
 * check click first runs ValiderSaisies, which needs a selection in McoInfos.Fichsup and then
 * tests each ticked file on disk, before the check starts on a background task.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using static DruidesClient.Models.Cst.MCO;
using TypeFichier = DruidesClient.Models.TypeFichier;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup : UserControl
    {
        private bool _chargementEcran = false;
        private System.Windows.Forms.GroupBox gbLac;
        private ucImportFichier ucImportFichierLac;
        private System.Windows.Forms.GroupBox gbSmur;
        private System.Windows.Forms.GroupBox gbUsmp;
        private ucImportFichier ucImportFichierUsmp;
        private ucImportFichier ucImportFichierRihnProd;
        private ucImportFichier ucImportFichierRihnDemand;
        /// <summary>
        /// Holds the per-control validation messages; ValiderSaisies clears it at the start of each
        /// run, so marks never carry over from an earlier run.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;
        private DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private System.Windows.Forms.GroupBox gbTAG;
        private ucImportFichier ucImportFichierPCR_TAG;
        private System.Windows.Forms.GroupBox gbVaccin;
        private ucImportFichier ucImportFichierVaccin;
        /// <summary>
        /// Each state control pairs with the import control of the same file type in its group; the
        /// constructor gives both the same TypeFichier, and the load handler wires the state
        /// control's report and refresh buttons.
        /// </summary>
        private ucEtatTransmission ucEtatTransmissionRihnProd;
        private ucEtatTransmission ucEtatTransmissionRihnDemand;
        private ucEtatTransmission ucEtatTransmissionLac;
        private ucEtatTransmission ucEtatTransmissionSMUR;
        private ucEtatTransmission ucEtatTransmissionUSMP;
        private ucEtatTransmission ucEtatTransmissionPCR_TAG;
        private ucEtatTransmission ucEtatTransmissionVaccin;
        private ucImportFichier ucImportFichierSmur;
        private System.Windows.Forms.GroupBox gbRihnProd;
        private System.Windows.Forms.GroupBox gbRihnDemand;
        private System.Windows.Forms.Button btnTraiter;
        private System.Windows.Forms.Button btnTransmettre;
        private System.Windows.Forms.Button btnControler;
        private System.Windows.Forms.Panel panelBoutons;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.GroupBox gbPpco;
        private ucEtatTransmission ucEtatTransmissionPPCO;
        private ucImportFichier ucImportFichierPpco;
        private System.Windows.Forms.PictureBox pbWait;
        private System.Windows.Forms.Button btnEtatePMSI;
        private ucTextProgressBar ucTextProgressBar1;
        private System.Windows.Forms.GroupBox gbMonkeyPox;
        private ucEtatTransmission ucEtatTransmissionMonkeyPox;
        private ucImportFichier ucImportFichierMonkeyPox;
        private System.Windows.Forms.Button btnExporter;
        private System.Windows.Forms.Button btnClearAll;

        /// <summary>
        /// The type settings must follow InitializeComponent, since the fields are null until it
        /// assigns them. All nine import controls get EditionFichier switched on, and each state
        /// control gets the TypeFichier of its matching import control.
        /// </summary>
        public ucMcoFichsup()
        {
            InitializeComponent();

            ucImportFichierRihnProd.TypeFichier = TypeFichier.RIHNPROD;
            ucImportFichierRihnProd.EditionFichier = true;
            ucImportFichierRihnDemand.TypeFichier = TypeFichier.RIHNDEMAND;
            ucImportFichierRihnDemand.EditionFichier = true;
            ucImportFichierLac.TypeFichier = TypeFichier.LACTARIUM;
            ucImportFichierLac.EditionFichier = true;
            ucImportFichierPpco.TypeFichier = TypeFichier.PPCO;
            ucImportFichierPpco.EditionFichier = true;
            ucImportFichierSmur.TypeFichier = TypeFichier.SMUR;
            ucImportFichierSmur.EditionFichier = true;
            ucImportFichierUsmp.TypeFichier = TypeFichier.USMP;
            ucImportFichierUsmp.EditionFichier = true;
            ucImportFichierPCR_TAG.TypeFichier = TypeFichier.PCR_TAG;
            ucImportFichierPCR_TAG.EditionFichier = true;
            ucImportFichierVaccin.TypeFichier = TypeFichier.VACCIN;
            ucImportFichierVaccin.EditionFichier = true;
            ucImportFichierMonkeyPox.TypeFichier = TypeFichier.MONKEYPOX;
            ucImportFichierMonkeyPox.EditionFichier = true;

            ucEtatTransmissionRihnProd.TypeFichier = TypeFichier.RIHNPROD;
            ucEtatTransmissionRihnDemand.TypeFichier = TypeFichier.RIHNDEMAND;
            ucEtatTransmissionLac.TypeFichier = TypeFichier.LACTARIUM;
            ucEtatTransmissionPPCO.TypeFichier = TypeFichier.PPCO;
            ucEtatTransmissionSMUR.TypeFichier = TypeFichier.SMUR;
            ucEtatTransmissionUSMP.TypeFichier = TypeFichier.USMP;
            ucEtatTransmissionPCR_TAG.TypeFichier = TypeFichier.PCR_TAG;
            ucEtatTransmissionVaccin.TypeFichier = TypeFichier.VACCIN;
            ucEtatTransmissionMonkeyPox.TypeFichier = TypeFichier.MONKEYPOX;
        }

        /// <summary>
        /// Lets a caller reapply the load logic at any time, outside the Load event; it passes this
        /// control as sender and a new EventArgs, neither of which the handler reads.
        /// </summary>
        public void RechargerLoad()
        {
            ucMCOFichsup_Load(this, new System.EventArgs());
        }
        private void ucMCOFichsup_Load(object sender, EventArgs e)
        {
            // RechargerLoad also runs this method, so each handler is removed before it is added:
            // however many calls, every wired button fires its handler once.
            foreach (Control groupBox in panelMain.Controls)
            {
                // Only direct children of panelMain whose exact type is GroupBox are scanned;
                // comparing GetType() skips subclasses, and controls nested deeper than one level
                // inside a group box are never reached.
                if (groupBox.GetType() == typeof(System.Windows.Forms.GroupBox))
                {
                    foreach (Control ctrl in groupBox.Controls)
                    {
                        // Exact type match again, so each ucImportFichier gets its select, clear
                        // and edit button events and its file checkbox routed to the shared
                        // handlers of this control.
                        if (ctrl.GetType() == typeof(ucImportFichier))
                        {
                            var uc = (ucImportFichier)ctrl;

                            uc.btnSelectFichierClick -= new System.EventHandler(ucImportFichier_btnSelectFichierClick);
                            uc.btnSelectFichierClick += new System.EventHandler(ucImportFichier_btnSelectFichierClick);
                            uc.btnClearClick -= new System.EventHandler(ucImportFichier_btnClearClick);
                            uc.btnClearClick += new System.EventHandler(ucImportFichier_btnClearClick);
                            uc.btnEditClick -= new System.EventHandler(ucImportFichier_btnEditClick);
                            uc.btnEditClick += new System.EventHandler(ucImportFichier_btnEditClick);
                            // The checkbox handler is attached as a method group; removal still
                            // works, because the delegate built here compares equal to the one
                            // added on an earlier run.
                            uc.cbFic.CheckedChanged -= cb_CheckedChanged;
                            uc.cbFic.CheckedChanged += cb_CheckedChanged;
                        }
                        else if (ctrl.GetType() == typeof(CheckBox))
                        {
                            // Plain CheckBox children of a group box get no wiring here;
                            // RecupCheckBox returns the last of these for a given import control.
                            continue;
                        }
                        else if (ctrl.GetType() == typeof(ucEtatTransmission))
                        {
                            var uc = (ucEtatTransmission)ctrl;

                            // The state label is hidden on every run, so going through
                            // RechargerLoad hides it again even if it was shown since the last
                            // load.
                            uc.lblEtatTransmission.Visible = false;
                            uc.btnEditRapportGlobalClick -= new System.EventHandler(this.ucEtatTransmission_btnEditRapportGlobalClick);
                            uc.btnEditRapportGlobalClick += new System.EventHandler(this.ucEtatTransmission_btnEditRapportGlobalClick);
                            uc.btnEditRapportDetailClick -= new System.EventHandler(this.ucEtatTransmission_btnEditRapportDetailClick);
                            uc.btnEditRapportDetailClick += new System.EventHandler(this.ucEtatTransmission_btnEditRapportDetailClick);
                            // The refresh button goes to UCEtatTransmission_Watcher, while the two
                            // report buttons go to the global and detail report handlers.
                            uc.btnRefreshEtatClick -= new System.EventHandler(this.UCEtatTransmission_Watcher);
                            uc.btnRefreshEtatClick += new System.EventHandler(this.UCEtatTransmission_Watcher);
                            // In offline mode, every per-file send button is disabled, along with
                            // the PMSI state, process and transmit buttons below (a state control
                            // without such a button is left as it is).
                            uc.Controls["cmdTransmettre"]?.Enabled = !DruidesInfos.ModeHorsLigne;
                        }
                    }
                }
            }
            // The RIHN producer and requester groups are only active for two periods: 202304 and
            // 202312. The first pair of tests strips the "-" from AnneePeriode, so "2023-04"
            // becomes "202304". For the test period "0", the month comes from PeriodeForM0 padded to two
            // digits, so Annee "2023" with PeriodeForM0 "4" gives "202304". String.Compare with 0
            // acts as an exact string match here. Any other result disables both RIHN groups and
            // their state controls. ValiderSaisies repeats this same test, so the two copies must
            // change together.
            if ((string.Compare(DruidesInfos.AnneePeriode.Replace("-", ""), 202304.ToString()) == 0
                || string.Compare(DruidesInfos.AnneePeriode.Replace("-", ""), 202312.ToString()) == 0)
                || (DruidesInfos.Periode == "0" && (string.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), 202304.ToString()) == 0
                || (string.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), 202312.ToString()) == 0))))
            {
                gbRihnProd.Enabled = true;
                gbRihnDemand.Enabled = true;
                ucEtatTransmissionRihnProd.Enabled = true;
                ucEtatTransmissionRihnDemand.Enabled = true;
            }
            else
            {
                // Unticking the RIHN checkboxes fires cb_CheckedChanged, which is already attached
                // earlier in this same method, so that handler reacts to the change as well as the
                // groups being greyed out.
                gbRihnProd.Enabled = false;
                gbRihnDemand.Enabled = false;
                ucImportFichierRihnProd.cbFic.Checked = false;
                ucEtatTransmissionRihnProd.Enabled = false;
                ucEtatTransmissionRihnDemand.Enabled = false;
                ucImportFichierRihnProd.cbFic.Checked = false;
                ucImportFichierRihnDemand.cbFic.Checked = false;
            }
            // These are set after the group loop and the RIHN test. The check button depends only
            // on TokenControleEnCours, not on offline mode, and export stays enabled in every
            // case, offline included.
            btnEtatePMSI.Enabled = !DruidesInfos.ModeHorsLigne;
            btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
            btnExporter.Enabled = true;
            btnTraiter.Enabled = !DruidesInfos.ModeHorsLigne;
            btnTransmettre.Enabled = !DruidesInfos.ModeHorsLigne;
        }
        /// <summary>
        /// Builds one entry per supplementary-file process code, eight in all, each tagged
        /// ProcessType.FichSup with an empty third item, and shows EtatePmsiMultipleUI modally with
        /// that list. RIHN has a single code covering both the producer and the requester files.
        /// Any exception from building or showing the dialog ends in an error message box rather
        /// than leaving the handler.
        /// </summary>
        private void btnEtatePMSI_Click(object sender, EventArgs e)
        {
            try
            {
                EtatePmsiMultipleUI frm = new EtatePmsiMultipleUI();
                var lstProcess = new List<Tuple<ProcessType, string, string>>();

                lstProcess.Add(new Tuple<ProcessType, string, string>(ProcessType.FichSup, CodeTypeProcessFsRihn, ""));
                lstProcess.Add(new Tuple<ProcessType, string, string>(ProcessType.FichSup, CodeTypeProcessFsLac, ""));
                lstProcess.Add(new Tuple<ProcessType, string, string>(ProcessType.FichSup, CodeTypeProcessFsPpco, ""));
                lstProcess.Add(new Tuple<ProcessType, string, string>(ProcessType.FichSup, CodeTypeProcessFsSmur, ""));
                lstProcess.Add(new Tuple<ProcessType, string, string>(ProcessType.FichSup, CodeTypeProcessFsUsmp, ""));
                lstProcess.Add(new Tuple<ProcessType, string, string>(ProcessType.FichSup, CodeTypeProcessFsPcr, ""));
                lstProcess.Add(new Tuple<ProcessType, string, string>(ProcessType.FichSup, CodeTypeProcessFsVaccin, ""));
                lstProcess.Add(new Tuple<ProcessType, string, string>(ProcessType.FichSup, CodeTypeProcessFsMonkeyPox, ""));

                frm.LstProcess = lstProcess;
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                FlexibleMessageBox.Show("Une erreur est survenue lors de l'export de l'état PMSI." + Environment.NewLine + ex.Message, "Druides", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Validation runs on the UI thread before anything is disabled; if the entries or the
        /// folder parameters fail, the handler returns with the screen still usable and the error
        /// marks showing.
        /// </summary>
        private void btnControler_Click(object sender, EventArgs e)
        {
            try
            {
                var validSaisies = ValiderSaisies();

                // Both the screen entries and the folder parameters must pass.
                if (!validSaisies || !DruidesInfosSrv.ValiderParamRep(true, true, true, false))
                    return;

                ucTextProgressBar1.Titre = "Contrôle en cours";
                // The progress title and the call to GererAccessibiliteUC with false both happen
                // before the task is queued, so they are in place before the background work
                // begins.
                GererAccessibiliteUC(false);

                // Task.Run queues the check on the thread pool and returns at once, so this click
                // handler ends before the check does. The surrounding catch only sees exceptions
                // raised before the task starts, not ones thrown inside
                // LancerControleFichsupAsync.
                Task.Run(LancerControleFichsupAsync);
            }
            catch (Exception ex)
            {
                FlexibleMessageBox.Show("Une erreur est survenue lors du contrôle des fichiers." + Environment.NewLine + ex.Message, "Contrôle en cours", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Returns true only when at least one file type is selected and every import control
        /// passes ValiderFichier. The selection test reads the Selected flags in McoInfos.Fichsup,
        /// not the checkboxes, and it includes TransportSelected, which has no import control on
        /// this screen.
        /// </summary>
        public bool ValiderSaisies()
        {
            var valide = true;
            errorProvider.Clear();

            if (!McoInfos.Fichsup.RihnDemandeurSelected && !McoInfos.Fichsup.RihnProducteurSelected &&
                !McoInfos.Fichsup.LactariumSelected && !McoInfos.Fichsup.PpcoSelected && !McoInfos.Fichsup.SmurSelected &&
                !McoInfos.Fichsup.UsmpSelected && !McoInfos.Fichsup.TransportSelected && !McoInfos.Fichsup.PcrSelected &&
                !McoInfos.Fichsup.VaccinSelected && !McoInfos.Fichsup.MonkeyPoxSelected)
            {
                // With nothing selected, every import control gets the same message and the method
                // returns false without checking any file; the RIHN pair is marked only in the
                // periods where the load handler enables its groups.
                if ((string.Compare(DruidesInfos.AnneePeriode.Replace("-", ""), 202304.ToString()) == 0
                    || string.Compare(DruidesInfos.AnneePeriode.Replace("-", ""), 202312.ToString()) == 0)
                    || (DruidesInfos.Periode == "0" && (string.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), 202304.ToString()) == 0
                    || (string.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), 202312.ToString()) == 0))))
                {
                    errorProvider.SetError(ucImportFichierRihnProd, "Vous devez sélectionner au moins un fichier");
                    errorProvider.SetError(ucImportFichierRihnDemand, "Vous devez sélectionner au moins un fichier");
                }
                errorProvider.SetError(ucImportFichierLac, "Vous devez sélectionner au moins un fichier");
                errorProvider.SetError(ucImportFichierPpco, "Vous devez sélectionner au moins un fichier");
                errorProvider.SetError(ucImportFichierSmur, "Vous devez sélectionner au moins un fichier");
                errorProvider.SetError(ucImportFichierUsmp, "Vous devez sélectionner au moins un fichier");
                errorProvider.SetError(ucImportFichierPCR_TAG, "Vous devez sélectionner au moins un fichier");
                errorProvider.SetError(ucImportFichierVaccin, "Vous devez sélectionner au moins un fichier");
                errorProvider.SetError(ucImportFichierMonkeyPox, "Vous devez sélectionner au moins un fichier");

                return false;
            }

            // The &= operator always evaluates its right side, so all nine controls are validated
            // and each failing one gets its own mark even after an earlier failure. For example,
            // Lac ticked with an empty path and Smur ticked with a missing file gives two marks
            // and false.
            valide &= ValiderFichier(ucImportFichierRihnProd);
            valide &= ValiderFichier(ucImportFichierRihnDemand);
            valide &= ValiderFichier(ucImportFichierLac);
            valide &= ValiderFichier(ucImportFichierPpco);
            valide &= ValiderFichier(ucImportFichierSmur);
            valide &= ValiderFichier(ucImportFichierUsmp);
            valide &= ValiderFichier(ucImportFichierPCR_TAG);
            valide &= ValiderFichier(ucImportFichierVaccin);
            valide &= ValiderFichier(ucImportFichierMonkeyPox);
            return valide;
        }
        /// <summary>
        /// MajVariableFichSup runs first for every control, ticked or not. For a ticked control the
        /// checks run in order and stop at the first failure: empty path, file not found,
        /// zero-length file, then not a text file according to Utils.IsTextFile. An unticked
        /// control always passes, whatever its path holds. For example, a ticked control pointing
        /// at an existing 0-byte file passes the first two checks and fails the third with the
        /// empty-file message.
        /// </summary>
        private bool ValiderFichier(ucImportFichier uc)
        {
            MajVariableFichSup(uc, uc.NomFichier);

            if (uc.cbFic.Checked)
            {
                if (string.IsNullOrEmpty(uc.txtFichierImport.Text))
                {
                    errorProvider.SetError(uc, "Vous devez sélectionner le fichier d'export " + uc.TitreFichier);
                    return false;
                }

                if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !File.Exists(uc.txtFichierImport.Text))
                {
                    errorProvider.SetError(uc, "Le fichier d'export " + uc.TitreFichier + " que vous avez sélectionné n'existe pas!");
                    return false;
                }

                // FileInfo.Length counts bytes, so a file holding only a line break is not empty
                // here and goes on to the text check.
                if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && File.Exists(uc.txtFichierImport.Text) && new FileInfo(uc.txtFichierImport.Text).Length == 0)
                {
                    errorProvider.SetError(uc, "Le fichier d'export " + uc.TitreFichier + " que vous avez sélectionné est vide!");
                    return false;
                }

                if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !Utils.IsTextFile(uc.txtFichierImport.Text))
                {
                    errorProvider.SetError(uc, "Le fichier d'export " + uc.TitreFichier + " que vous avez sélectionné n'est pas un fichier textuel!");
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// For the given type, copies the global report path and a detail CSV path from
        /// McoInfos.Fichsup into the matching state control. The detail path takes the aggregated
        /// CSV if that file exists at call time; otherwise it takes the plain detail CSV, whether
        /// or not that one exists. Both RIHN types read the same RIHN report paths. Any other type
        /// leaves every control unchanged.
        /// </summary>
        public void RecupererNomFichierRapport(TypeFichier type)
        {
            switch (type)
            {
                case TypeFichier.RIHNPROD:
                    ucEtatTransmissionRihnProd.FichierRapportGlobal = McoInfos.Fichsup.FichierRapportFsRihnGlobal;
                    ucEtatTransmissionRihnProd.FichierRapportDetailCsv = File.Exists(McoInfos.Fichsup.FichierRapportFsRihnAgregDetailCsv) ? McoInfos.Fichsup.FichierRapportFsRihnAgregDetailCsv : McoInfos.Fichsup.FichierRapportFsRihnDetailCsv;
                    break;
                case TypeFichier.RIHNDEMAND:
                    ucEtatTransmissionRihnDemand.FichierRapportGlobal = McoInfos.Fichsup.FichierRapportFsRihnGlobal;
                    ucEtatTransmissionRihnDemand.FichierRapportDetailCsv = File.Exists(McoInfos.Fichsup.FichierRapportFsRihnAgregDetailCsv) ? McoInfos.Fichsup.FichierRapportFsRihnAgregDetailCsv : McoInfos.Fichsup.FichierRapportFsRihnDetailCsv;
                    break;
                case TypeFichier.LACTARIUM:
                    ucEtatTransmissionLac.FichierRapportGlobal = McoInfos.Fichsup.FichierRapportFsLacGlobal;
                    ucEtatTransmissionLac.FichierRapportDetailCsv = File.Exists(McoInfos.Fichsup.FichierRapportFsLacAgregDetailCsv) ? McoInfos.Fichsup.FichierRapportFsLacAgregDetailCsv : McoInfos.Fichsup.FichierRapportFsLacDetailCsv;
                    break;
                case TypeFichier.PPCO:
                    ucEtatTransmissionPPCO.FichierRapportGlobal = McoInfos.Fichsup.FichierRapportFsPpcoGlobal;
                    ucEtatTransmissionPPCO.FichierRapportDetailCsv = File.Exists(McoInfos.Fichsup.FichierRapportFsPpcoAgregDetailCsv) ? McoInfos.Fichsup.FichierRapportFsPpcoAgregDetailCsv : McoInfos.Fichsup.FichierRapportFsPpcoDetailCsv;
                    break;
                case TypeFichier.SMUR:
                    ucEtatTransmissionSMUR.FichierRapportGlobal = McoInfos.Fichsup.FichierRapportFsSmurGlobal;
                    ucEtatTransmissionSMUR.FichierRapportDetailCsv = File.Exists(McoInfos.Fichsup.FichierRapportFsSmurAgregDetailCsv) ? McoInfos.Fichsup.FichierRapportFsSmurAgregDetailCsv : McoInfos.Fichsup.FichierRapportFsSmurDetailCsv;
                    break;
                case TypeFichier.USMP:
                    ucEtatTransmissionUSMP.FichierRapportGlobal = McoInfos.Fichsup.FichierRapportFsUsmpGlobal;
                    ucEtatTransmissionUSMP.FichierRapportDetailCsv = File.Exists(McoInfos.Fichsup.FichierRapportFsUsmpAgregDetailCsv) ? McoInfos.Fichsup.FichierRapportFsUsmpAgregDetailCsv : McoInfos.Fichsup.FichierRapportFsUsmpDetailCsv;
                    break;
                case TypeFichier.PCR_TAG:
                    ucEtatTransmissionPCR_TAG.FichierRapportGlobal = McoInfos.Fichsup.FichierRapportFsPcrGlobal;
                    ucEtatTransmissionPCR_TAG.FichierRapportDetailCsv = File.Exists(McoInfos.Fichsup.FichierRapportFsPcrAgregDetailCsv) ? McoInfos.Fichsup.FichierRapportFsPcrAgregDetailCsv : McoInfos.Fichsup.FichierRapportFsPcrDetailCsv;
                    break;
                case TypeFichier.VACCIN:
                    ucEtatTransmissionVaccin.FichierRapportGlobal = McoInfos.Fichsup.FichierRapportFsVaccinGlobal;
                    ucEtatTransmissionVaccin.FichierRapportDetailCsv = File.Exists(McoInfos.Fichsup.FichierRapportFsVaccinAgregDetailCsv) ? McoInfos.Fichsup.FichierRapportFsVaccinAgregDetailCsv : McoInfos.Fichsup.FichierRapportFsVaccinDetailCsv;
                    break;
                case TypeFichier.MONKEYPOX:
                    ucEtatTransmissionMonkeyPox.FichierRapportGlobal = McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobal;
                    ucEtatTransmissionMonkeyPox.FichierRapportDetailCsv = File.Exists(McoInfos.Fichsup.FichierRapportFsMonkeyPoxAgregDetailCsv) ? McoInfos.Fichsup.FichierRapportFsMonkeyPoxAgregDetailCsv : McoInfos.Fichsup.FichierRapportFsMonkeyPoxDetailCsv;
                    break;
                default: return;
            }
        }
        /// <summary>
        /// Scans the siblings of the given import control, meaning the controls of its parent, and
        /// returns the last one whose exact type is CheckBox, or null if there is none. The control
        /// must have a parent; otherwise reading Parent.Controls throws a NullReferenceException.
        /// </summary>
        private CheckBox RecupCheckBox(ucImportFichier ucImportFic)
        {
            CheckBox chkB = null;
            foreach (Control c in ucImportFic.Parent.Controls)
            {
                if (c.GetType() == typeof(System.Windows.Forms.CheckBox))
                {
                    chkB = c as CheckBox;
                }
            }

            return chkB;
        }
    }
}

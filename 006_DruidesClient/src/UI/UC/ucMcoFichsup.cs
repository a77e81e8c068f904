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
        private System.Windows.Forms.ErrorProvider errorProvider;
        private DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private System.Windows.Forms.GroupBox gbTAG;
        private ucImportFichier ucImportFichierPCR_TAG;
        private System.Windows.Forms.GroupBox gbVaccin;
        private ucImportFichier ucImportFichierVaccin;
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
        /// Each import control and its matching state control get the same TypeFichier. Export and
        /// refresh pair them only by equal TypeFichier, so a new file type needs both assignments.
        /// </summary>
        public ucMcoFichsup()
        {
            InitializeComponent();

            ucImportFichierRihnProd.TypeFichier = TypeFichier.RIHNPROD;
            // EditionFichier is turned on for every import control on this screen.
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
        /// Public entry point to rerun the load logic from outside, with a fresh EventArgs.
        /// </summary>
        public void RechargerLoad()
        {
            ucMCOFichsup_Load(this, new System.EventArgs());
        }
        private void ucMCOFichsup_Load(object sender, EventArgs e)
        {
            // Each call adds the event handlers again. Because RechargerLoad also runs this
            // method, a second call makes every wired button fire its handler twice.
            foreach (Control groupBox in panelMain.Controls)
            {
                if (groupBox.GetType() == typeof(System.Windows.Forms.GroupBox))
                {
                    foreach (Control ctrl in groupBox.Controls)
                    {
                        // Exact type comparison: a control that derives from ucImportFichier or
                        // ucEtatTransmission is not matched and gets no handlers.
                        if (ctrl.GetType() == typeof(ucImportFichier))
                        {
                            var uc = (ucImportFichier)ctrl;

                            uc.btnSelectFichierClick += new System.EventHandler(ucImportFichier_btnSelectFichierClick);
                            uc.btnClearClick += new System.EventHandler(ucImportFichier_btnClearClick);
                            uc.btnEditClick += new System.EventHandler(ucImportFichier_btnEditClick);
                            uc.cbFic.CheckedChanged += cb_CheckedChanged;
                        }
                        else if (ctrl.GetType() == typeof(CheckBox))
                        {
                            // Loose checkboxes in a group box are left alone here. RecupCheckBox
                            // reads them later.
                            continue;
                        }
                        else if (ctrl.GetType() == typeof(ucEtatTransmission))
                        {
                            var uc = (ucEtatTransmission)ctrl;

                            // The state label stays hidden until RefreshEtatsTransmissions has
                            // results to show.
                            uc.lblEtatTransmission.Visible = false;
                            uc.btnEditRapportGlobalClick += new System.EventHandler(this.ucEtatTransmission_btnEditRapportGlobalClick);
                            uc.btnEditRapportDetailClick += new System.EventHandler(this.ucEtatTransmission_btnEditRapportDetailClick);
                            uc.btnRefreshEtatClick += new System.EventHandler(this.ucEtatTransmission_btnRefreshEtatClick);
                            // In offline mode, every per-file send button is disabled, along with
                            // the PMSI state, process and transmit buttons below.
                            uc.Controls["cmdTransmettre"].Enabled = !DruidesInfos.ModeHorsLigne;
                        }
                    }
                }
            }
            // The RIHN producer and requester groups are only active for two periods: 202304 and
            // 202312. The first pair of tests strips every "M" from AnneePeriode, so "2023M04"
            // becomes "202304". For period "M0", the month comes from PeriodeForM0 padded to two
            // digits, so Annee "2023" with PeriodeForM0 "4" gives "202304". String.Compare with 0
            // acts as an exact string match here. Any other result disables both RIHN groups and
            // their state controls. ValiderSaisies repeats this same test, so the two copies must
            // change together.
            if ((string.Compare(DruidesInfos.AnneePeriode.Replace("M", ""), 202304.ToString()) == 0
                || string.Compare(DruidesInfos.AnneePeriode.Replace("M", ""), 202312.ToString()) == 0)
                || (DruidesInfos.Periode == "M0" && (string.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), 202304.ToString()) == 0
                || (string.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), 202312.ToString()) == 0))))
            {
                gbRihnProd.Enabled = true;
                gbRihnDemand.Enabled = true;
                ucEtatTransmissionRihnProd.Enabled = true;
                ucEtatTransmissionRihnDemand.Enabled = true;
            }
            else
            {
                gbRihnProd.Enabled = false;
                gbRihnDemand.Enabled = false;
                // Unchecking is done while the groups are disabled. That keeps RIHN files out of
                // validation and out of the RIHN skip rule when the period does not allow them.
                ucImportFichierRihnProd.cbFic.Checked = false;
                ucEtatTransmissionRihnProd.Enabled = false;
                ucEtatTransmissionRihnDemand.Enabled = false;
                ucImportFichierRihnProd.cbFic.Checked = false;
                ucImportFichierRihnDemand.cbFic.Checked = false;
            }
            btnEtatePMSI.Enabled = !DruidesInfos.ModeHorsLigne;
            // Control stays unavailable while a control token is already in progress.
            btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
            btnExporter.Enabled = true;
            btnTraiter.Enabled = !DruidesInfos.ModeHorsLigne;
            btnTransmettre.Enabled = !DruidesInfos.ModeHorsLigne;
        }
        private void btnEtatePMSI_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog gets one entry per supplementary file type, all of process type
                // FichSup, with an empty third item. RIHN is listed once with a single code,
                // unlike the two RIHN groups on screen.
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
                // Modal: this handler blocks until the dialog is closed.
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                FlexibleMessageBox.Show("Une erreur est survenue lors de l'export de l'état PMSI." + Environment.NewLine + ex.Message, "Druides", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnControler_Click(object sender, EventArgs e)
        {
            try
            {
                var validSaisies = ValiderSaisies();

                // Both the screen entries and the folder parameters must pass. The four flags are
                // passed exactly as in export, process and transmit.
                if (!validSaisies || !DruidesInfosSrv.ValiderParamRep(true, true, true, false))
                    return;

                ucTextProgressBar1.Titre = "Contrôle en cours";
                // Controls are disabled before the background check starts, so the user cannot
                // start a second action on the same files.
                GererAccessibiliteUC(false);

                // Control runs on the thread pool and is not awaited. Exceptions thrown inside it
                // are not caught by the catch below, and this handler returns while the check is
                // still running. The controls disabled just above are not re-enabled in this
                // method.
                Task.Run(Controler);
            }
            catch (Exception ex)
            {
                FlexibleMessageBox.Show("Une erreur est survenue lors du contrôle des fichiers." + Environment.NewLine + ex.Message, "Contrôle en cours", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private async void btnExporter_Click(object sender, EventArgs e)
        {
            try
            {
                // Same validation as Control, done before any folder is chosen, so nothing is
                // copied when a file entry is invalid.
                if (!ValiderSaisies() || !DruidesInfosSrv.ValiderParamRep(true, true, true, false))
                    return;

                var fs = McoInfos.Fichsup;
                FolderBrowserDialog filedlg = new FolderBrowserDialog();
                filedlg.Description = "Sélectionnez le répertoire d'export";

                if (filedlg.ShowDialog() != DialogResult.OK)
                    return;

                // Assumes the control is hosted in an FrmDruidesBase, whose main progress bar
                // shows the export's progress.
                var mainForm = (FrmDruidesBase)this.FindForm();

                mainForm.ucTextMainProgressBar.ShowProgressBar();
                mainForm.ucTextMainProgressBar.Titre = "Export des résultats en cours...";
                mainForm.ucTextMainProgressBar.Progress = 0;
                // Forces a repaint so the progress bar appears before the synchronous copies block
                // the UI thread.
                Refresh();

                string newFic = "", masterFilesFolder = "", repSave = "";

                foreach (Control groupBox in panelMain.Controls)
                {
                    if (groupBox.GetType() == typeof(System.Windows.Forms.GroupBox))
                    {
                        foreach (Control ctrl in groupBox.Controls)
                        {
                            if (ctrl.GetType() == typeof(ucEtatTransmission))
                            {
                                var uc = (ucEtatTransmission)ctrl;
                                // Disabled state controls are skipped, for example the RIHN ones
                                // outside their two periods.
                                if (!uc.Enabled)
                                    continue;

                                // This is the last CheckBox found in the RIHN producer's parent
                                // group, or null if that group holds none. While it is checked,
                                // the RIHN requester state is skipped on every pass (export,
                                // transmit, process, refresh), so only the producer side is
                                // handled.
                                CheckBox chkB = RecupCheckBox(ucImportFichierRihnProd);
                                if (chkB.Checked && uc.TypeFichier == TypeFichier.RIHNDEMAND)
                                    continue;

                                // Inner scan: find the import control of the same type as this
                                // state control.
                                foreach (Control c in panelMain.Controls)
                                {
                                    if (c.GetType() == typeof(System.Windows.Forms.GroupBox))
                                    {
                                        foreach (Control ctrlGB in c.Controls)
                                        {
                                            if (ctrlGB.GetType() == typeof(ucImportFichier))
                                            {
                                                var ucImport = (ucImportFichier)ctrlGB;

                                                if (ucImport.TypeFichier != uc.TypeFichier)
                                                    continue;

                                                // If neither the global report nor the detail CSV
                                                // exists for one enabled type, the whole export
                                                // stops here with a message. Copies already made for
                                                // earlier types stay in the chosen folder, and the
                                                // progress bar is not hidden on this path.
                                                if (!File.Exists(uc.FichierRapportGlobal) && !File.Exists(uc.FichierRapportDetailCsv))
                                                {
                                                    FlexibleMessageBox.Show("Les fichiers de résultats n'existent plus. Veuillez relancer le traitement." + Environment.NewLine + Environment.NewLine + (!String.IsNullOrEmpty(uc.FichierRapportGlobal) ? uc.FichierRapportGlobal + Environment.NewLine : "") + (!String.IsNullOrEmpty(uc.FichierRapportDetailCsv)? uc.FichierRapportDetailCsv : ""), "Druides", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    return;
                                                }

                                                // The global report takes priority. The detail CSV
                                                // is used only when the global report file is
                                                // absent.
                                                var fichierSource = File.Exists(uc.FichierRapportGlobal) ? uc.FichierRapportGlobal : uc.FichierRapportDetailCsv;

                                                if (uc.TypeFichier != TypeFichier.RIHNDEMAND)
                                                {
                                                    // This block runs for every type except RIHNDEMAND,
                                                    // LACTARIUM and the others included. The copy's name
                                                    // is the report's file name with the RIHN process
                                                    // code replaced by Annee + Periode + the MCO RIHN
                                                    // code. The copy overwrites any file of that name in
                                                    // the chosen folder.
                                                    newFic = filedlg.SelectedPath + CtrlCstRef.GetBackwardSlash(filedlg.SelectedPath) + Path.GetFileName(fichierSource).Replace(CodeTypeProcessFsRihn, DruidesInfos.Annee + DruidesInfos.Periode + CodeTypeProcessMcoRihn);
                                                    File.Copy(fichierSource, newFic, true);

                                                    // masterFilesFolder is set only once a copy actually
                                                    // landed. It always ends with a separator, and the
                                                    // zip step after the loops reads it.
                                                    if (File.Exists(newFic))
                                                        masterFilesFolder = Path.GetDirectoryName(newFic) + CtrlCstRef.GetBackwardSlash(Path.GetDirectoryName(newFic));

                                                    repSave = Path.GetDirectoryName(newFic) + CtrlCstRef.GetBackwardSlash(Path.GetDirectoryName(newFic));
                                                }
                                                // Each type-specific block renames the file with its
                                                // own FS and MCO process codes. Because these are
                                                // separate ifs rather than else-ifs, a type can pass
                                                // through the block above first and then through its
                                                // own block. newFic ends up holding the name from
                                                // the last block that matched.
                                                if (uc.TypeFichier == TypeFichier.LACTARIUM)
                                                {
                                                    newFic = filedlg.SelectedPath + CtrlCstRef.GetBackwardSlash(filedlg.SelectedPath) + Path.GetFileName(fichierSource).Replace(CodeTypeProcessFsLac, DruidesInfos.Annee + DruidesInfos.Periode + CodeTypeProcessMcoLac);
                                                    File.Copy(fichierSource, newFic, true);
                                                }
                                                if (uc.TypeFichier == TypeFichier.PPCO)
                                                {
                                                    newFic = filedlg.SelectedPath + CtrlCstRef.GetBackwardSlash(filedlg.SelectedPath) + Path.GetFileName(fichierSource).Replace(CodeTypeProcessFsPpco, DruidesInfos.Annee + DruidesInfos.Periode + CodeTypeProcessMcoPpco);
                                                    File.Copy(fichierSource, newFic, true);
                                                }
                                                if (uc.TypeFichier == TypeFichier.SMUR)
                                                {
                                                    newFic = filedlg.SelectedPath + CtrlCstRef.GetBackwardSlash(filedlg.SelectedPath) + Path.GetFileName(fichierSource).Replace(CodeTypeProcessFsSmur, DruidesInfos.Annee + DruidesInfos.Periode + CodeTypeProcessMcoSmur);
                                                    File.Copy(fichierSource, newFic, true);
                                                }
                                                if (uc.TypeFichier == TypeFichier.USMP)
                                                {
                                                    newFic = filedlg.SelectedPath + CtrlCstRef.GetBackwardSlash(filedlg.SelectedPath) + Path.GetFileName(fichierSource).Replace(CodeTypeProcessFsUsmp, DruidesInfos.Annee + DruidesInfos.Periode + CodeTypeProcessMcoUsmp);
                                                    File.Copy(fichierSource, newFic, true);
                                                }
                                                if (uc.TypeFichier == TypeFichier.PCR_TAG)
                                                {
                                                    newFic = filedlg.SelectedPath + CtrlCstRef.GetBackwardSlash(filedlg.SelectedPath) + Path.GetFileName(fichierSource).Replace(CodeTypeProcessFsPcr, DruidesInfos.Annee + DruidesInfos.Periode + CodeTypeProcessMcoPcr);
                                                    File.Copy(fichierSource, newFic, true);
                                                }
                                                if (uc.TypeFichier == TypeFichier.VACCIN)
                                                {
                                                    newFic = filedlg.SelectedPath + CtrlCstRef.GetBackwardSlash(filedlg.SelectedPath) + Path.GetFileName(fichierSource).Replace(CodeTypeProcessFsVaccin, DruidesInfos.Annee + DruidesInfos.Periode + CodeTypeProcessMcoVaccin);
                                                    File.Copy(fichierSource, newFic, true);
                                                }
                                                if (uc.TypeFichier == TypeFichier.MONKEYPOX)
                                                {
                                                    newFic = filedlg.SelectedPath + CtrlCstRef.GetBackwardSlash(filedlg.SelectedPath) + Path.GetFileName(fichierSource).Replace(CodeTypeProcessFsMonkeyPox, DruidesInfos.Annee + DruidesInfos.Periode + CodeTypeProcessMcoMonkeyPox);
                                                    File.Copy(fichierSource, newFic, true);
                                                }
                                                // Only one import control per type is expected. This
                                                // continue just moves on to the next control of the
                                                // inner scan.
                                                continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                int i = 0;

                string zipName = McoInfos.McoFileSelected.NomFichier;
                var outZipFolder = McoInfos.McoFileSelected.GetOutZipFolder(false);

                // The zip is built from masterFilesFolder with a separator added again. If no copy
                // was made, masterFilesFolder is still "" when it gets here.
                ZipFileStream.CreateZipFile(outZipFolder, masterFilesFolder + CtrlCstRef.GetBackwardSlash(masterFilesFolder));

                // repSave starts as "" rather than null, so the fallback to masterFilesFolder only
                // applies if it is ever set to null.
                repSave = repSave ?? masterFilesFolder;
                string[] files = Directory.GetFiles(repSave);
                foreach (string file in files)
                {
                    // The destination folder is rebuilt from each file's own directory on every
                    // pass.
                    repSave = Path.GetDirectoryName(file) + CtrlCstRef.GetBackwardSlash(Path.GetDirectoryName(file));
                    // Integer percentage of files handled so far. With 3 files it goes 33, 66,
                    // 100. files.Count() is never 0 inside the loop body, so the division is
                    // always defined.
                    mainForm.ucTextMainProgressBar.Progress = (++i * 100) / files.Count();

                    File.Copy(file, repSave + Path.GetFileName(file), true);
                }

                mainForm.ucTextMainProgressBar.HideProgressBar();
                FlexibleMessageBox.Show("Les résultats ont bien été exportés.", "Druides", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ToastNotificationsSrv.Information("Les résultats du traitement du Fichsup ont bien été exportés.", "Export réussi");
            }
            catch (Exception ex)
            {
                // ficsEnCours is reset only on failure.
                ficsEnCours = false;
                FlexibleMessageBox.Show("Une erreur est survenue lors de l'export des rapports." + Environment.NewLine + ex.Message, "Druides", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Refresh();
            }
        }
        private async void btnTransmettre_Click(object sender, EventArgs e)
        {
            // Only the folder parameters are checked here. Unlike the other buttons,
            // ValiderSaisies is not called.
            if (!DruidesInfosSrv.ValiderParamRep(true, true, true, false))
                return;

            foreach (Control groupBox in panelMain.Controls)
            {
                if (groupBox.GetType() == typeof(System.Windows.Forms.GroupBox))
                {
                    foreach (Control ctrl in groupBox.Controls)
                    {
                        if (ctrl.GetType() == typeof(ucEtatTransmission))
                        {
                            var uc = (ucEtatTransmission)ctrl;
                            if (!uc.Enabled)
                                continue;

                            CheckBox chkB = RecupCheckBox(ucImportFichierRihnProd);
                            if (chkB.Checked && uc.TypeFichier == TypeFichier.RIHNDEMAND)
                                continue;
                            // Base message naming the file type in upper case. It is stored on
                            // each state control and used as its blocking message when the
                            // matching right is missing.
                            string msgErreurBase = $"Les envois {uc.TitreFichier.ToUpper()} sont désactivés.";

                            if (uc.TypeFichier == TypeFichier.RIHNDEMAND)
                            {
                                uc.MsgErreurBase = msgErreurBase;
                                // A null MessageErreurTransmission means sending is allowed for
                                // this type. A non-null value carries the reason it is not.
                                uc.MessageErreurTransmission = !uc.HabilitationDemand ? msgErreurBase : null;
                            }
                            else if (uc.TypeFichier == TypeFichier.RIHNPROD)
                            {
                                uc.MsgErreurBase = msgErreurBase;
                                uc.MessageErreurTransmission = !uc.HabilitationProdu ? msgErreurBase : null;
                            }
                            else if (uc.TypeFichier == TypeFichier.LACTARIUM)
                            {
                                uc.MsgErreurBase = msgErreurBase;
                                uc.MessageErreurTransmission = !uc.HabilitationLac ? msgErreurBase : null;
                            }
                            else if (uc.TypeFichier == TypeFichier.PPCO)
                            {
                                uc.MsgErreurBase = msgErreurBase;
                                uc.MessageErreurTransmission = !uc.HabilitationPpco ? msgErreurBase : null;
                            }
                            else if (uc.TypeFichier == TypeFichier.SMUR)
                            {
                                uc.MsgErreurBase = msgErreurBase;
                                uc.MessageErreurTransmission = !uc.HabilitationSmur ? msgErreurBase : null;
                            }
                            else if (uc.TypeFichier == TypeFichier.USMP)
                            {
                                uc.MsgErreurBase = msgErreurBase;
                                uc.MessageErreurTransmission = !uc.HabilitationUsmp ? msgErreurBase : null;
                            }
                            else if (uc.TypeFichier == TypeFichier.TRANSPORT)
                            {
                                uc.MsgErreurBase = msgErreurBase;
                                uc.MessageErreurTransmission = !uc.HabilitationTransport ? msgErreurBase : null;
                            }
                            else if (uc.TypeFichier == TypeFichier.PCR_TAG)
                            {
                                uc.MsgErreurBase = msgErreurBase;
                                uc.MessageErreurTransmission = !uc.Habilitation_TAG_PCR ? msgErreurBase : null;
                            }
                            else if (uc.TypeFichier == TypeFichier.VACCIN)
                            {
                                uc.MsgErreurBase = msgErreurBase;
                                uc.MessageErreurTransmission = !uc.HabilitationVaccin ? msgErreurBase : null;
                            }
                            else if (uc.TypeFichier == TypeFichier.MONKEYPOX)
                            {
                                uc.MsgErreurBase = msgErreurBase;
                                uc.MessageErreurTransmission = !uc.HabilitationMonkeyPox ? msgErreurBase : null;
                            }

                            // Controls are checked one at a time in panel order. The next starts
                            // only after the previous check completes.
                            await uc.ControleTransmission();
                        }
                    }
                }
            }
        }
        private async void btnTraiter_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ValiderSaisies() || !DruidesInfosSrv.ValiderParamRep(true, true, true, false))
                    return;

                foreach (Control groupBox in panelMain.Controls)
                {
                    if (groupBox.GetType() == typeof(System.Windows.Forms.GroupBox))
                    {
                        foreach (Control ctrl in groupBox.Controls)
                        {
                            if (ctrl.GetType() == typeof(ucEtatTransmission))
                            {
                                var uc = (ucEtatTransmission)ctrl;
                                if (!uc.Enabled)
                                    continue;

                                CheckBox chkB = RecupCheckBox(ucImportFichierRihnProd);
                                if (chkB.Checked && uc.TypeFichier == TypeFichier.RIHNDEMAND)
                                    continue;

                                // State refreshes are awaited one by one, so the OK count below
                                // reflects the refreshed labels.
                                await uc.btnRefreshEtat.PerformClickAsync();
                            }
                        }
                    }
                }

                // The count covers every enabled state control labelled "C'EST OK", the RIHN
                // requester included even when its producer checkbox makes the loops skip it. The
                // text must match the label exactly, including case and apostrophe.
                int cpt = panelMain.Controls.OfType<GroupBox>()
                          .Sum(gb => gb.Controls.OfType<ucEtatTransmission>()
                          .Count(uc => uc.Enabled && uc.LibelleFichier == "C'EST OK"));

                // In development mode a single confirmation replaces both production
                // confirmations.
                if (Utils.IsDev())
                {
                    if (FlexibleMessageBox.Show("Etes-vous sûr de vouloir envoyer des fichiers en mode DEV ?", "Traiter les FichP3", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                }
                else
                {
                    if (FlexibleMessageBox.Show(string.Format("{0} fichier(s) de cette période sont OK. Souhaitez-vous les traiter ?", cpt), "Traiter les FichP3", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;

                    // The confirmation about irreversible period finalisation is asked only when
                    // the application is not set to work with the test FTP.
                    if (!Configuration.ApplicationConfig.ApplicationWorkingWithTestFtp &&
                        FlexibleMessageBox.Show("L'intégration à POGEMagic provoquera la finalisation de la période." + Environment.NewLine + "Cette opération sera irréversible." + Environment.NewLine + "Êtes-vous sûr de vouloir poursuive ?", "Traiter les FichP3", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                }

                // TraitementOk is cleared before work starts.
                TraitementOk = false;
                ucTextProgressBar1.Titre = "Traitement en cours";
                GererAccessibiliteUC(false);

                Refresh();

                // The send loop runs on the thread pool and is awaited, so the catch below also
                // receives its exceptions.
                await Task.Run(() =>
                {
                    foreach (Control groupBox in panelMain.Controls)
                    {
                        if (groupBox.GetType() == typeof(System.Windows.Forms.GroupBox))
                        {
                            foreach (Control ctrl in groupBox.Controls)
                            {
                                if (ctrl.GetType() == typeof(ucEtatTransmission))
                                {
                                    var uc = (ucEtatTransmission)ctrl;
                                    if (!uc.Enabled)
                                        continue;

                                    CheckBox chkB = RecupCheckBox(ucImportFichierRihnProd);
                                    if (chkB.Checked && uc.TypeFichier == TypeFichier.RIHNDEMAND)
                                        continue;

                                    // Deferred parameters are read and validated before
                                    // ValiderSaisies is called. An empty or null result from
                                    // ValiderSaisies means the control is ready to send.
                                    uc.RecupParamsADifferer();
                                    uc.ValiderParamsADifferer();

                                    if (string.IsNullOrEmpty(uc.ValiderSaisies()))
                                    {
                                        uc.btnTransmettre.PerformClick();
                                        ((ucImportFichier)ctrl.Parent.Controls[1]).cbFic.Enabled = false;
                                    }
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                FlexibleMessageBox.Show("Une erreur est survenue lors du paramétrage du traitement des répertoires." + Environment.NewLine + ex.Message, "Traiter les FichP3", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public bool ValiderSaisies()
        {
            var valide = true;
            // Clearing first ensures markers from an earlier validation do not remain once the
            // entries are fixed.
            errorProvider.Clear();

            // If no file type is selected at all, every import control is marked and validation
            // fails at once. The RIHN controls are marked only in the two periods where their
            // groups are active.
            if (!McoInfos.Fichsup.RihnDemandeurSelected && !McoInfos.Fichsup.RihnProducteurSelected &&
                !McoInfos.Fichsup.LactariumSelected && !McoInfos.Fichsup.PpcoSelected && !McoInfos.Fichsup.SmurSelected &&
                !McoInfos.Fichsup.UsmpSelected && !McoInfos.Fichsup.TransportSelected && !McoInfos.Fichsup.PcrSelected &&
                !McoInfos.Fichsup.VaccinSelected && !McoInfos.Fichsup.MonkeyPoxSelected)
            {
                if ((string.Compare(DruidesInfos.AnneePeriode.Replace("M", ""), 202304.ToString()) == 0
                    || string.Compare(DruidesInfos.AnneePeriode.Replace("M", ""), 202312.ToString()) == 0)
                    || (DruidesInfos.Periode == "M0" && (string.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), 202304.ToString()) == 0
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

            // Non-short-circuit &= runs every check, so each invalid control gets its own error
            // marker in a single pass.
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
        private bool ValiderFichier(ucImportFichier uc)
        {
            // The file name is pushed to the shared state before the checkbox test, so unchecked
            // types are updated too.
            MajVariableFichSup(uc, uc.NomFichier);

            // Unchecked types always pass.
            if (uc.cbFic.Checked)
            {
                // Checks run in order: empty path, missing file, zero-length file, non-text file.
                // Only the first failure is shown on the control.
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
        /// Points a state control at its report files. RIHN producer and requester share the same
        /// RIHN report paths. Unknown types leave every control unchanged.
        /// </summary>
        public void RecupererNomFichierRapport(TypeFichier type)
        {
            switch (type)
            {
                case TypeFichier.RIHNPROD:
                    ucEtatTransmissionRihnProd.FichierRapportGlobal = McoInfos.Fichsup.FichierRapportFsRihnGlobal;
                    // The aggregated detail CSV is preferred when it exists on disk. Otherwise the
                    // plain detail CSV path is used whether or not that file exists.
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
        /// Returns the last CheckBox among the siblings of the given import control, or null if
        /// there is none.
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
        /// <summary>
        /// Refreshes every enabled state control in panel order, one awaited server call at a time.
        /// </summary>
        public async Task RefreshEtatsTransmissions()
        {
            foreach (Control groupBox in panelMain.Controls)
            {
                if (groupBox.GetType() == typeof(System.Windows.Forms.GroupBox))
                {
                    foreach (Control ctrl in groupBox.Controls)
                    {
                        if (ctrl.GetType() == typeof(ucEtatTransmission))
                        {
                            var uc = (ucEtatTransmission)ctrl;

                            if (!uc.Enabled)
                                continue;

                            CheckBox chkB = RecupCheckBox(ucImportFichierRihnProd);
                            if (chkB.Checked && uc.TypeFichier == TypeFichier.RIHNDEMAND)
                                continue;

                            foreach (Control c in panelMain.Controls)
                            {
                                if (c.GetType() == typeof(System.Windows.Forms.GroupBox))
                                {
                                    foreach (Control ctrl2 in c.Controls)
                                    {
                                        if (ctrl2.GetType() == typeof(ucImportFichier))
                                        {
                                            var ucImport = (ucImportFichier)ctrl2;

                                            if (ucImport.TypeFichier != uc.TypeFichier)
                                                continue;

                                            // Report paths are set before the state is fetched, so
                                            // the display below tests the files for this type.
                                            RecupererNomFichierRapport(uc.TypeFichier);
                                            var objRetour = await uc.ValiderEtatEnCoursFichierSup();
                                            // A null result means no state is known for this type.
                                            // The rights message is then computed with CBDroit
                                            // cleared, and the transmitted-file text is emptied.
                                            if (objRetour != null)
                                            {
                                                var etatTransmission = objRetour;
                                                uc.UrlRapportGlobalAR = etatTransmission.URL_RAPPORT_GLOBAL_AR;
                                                uc.UrlRapportGlobalIntegration = etatTransmission.URL_RAPPORT_GLOBAL_INTEGRATION;
                                                uc.UrlRapportDetailAR = etatTransmission.URL_RAPPORT_DETAIL_AR;
                                                uc.UrlRapportDetailIntegration = etatTransmission.URL_RAPPORT_DETAIL_INTEGRATION;
                                                uc.UrlFichier = etatTransmission.URL_FICHIER;

                                                var LabelEtatTransmiss = etatTransmission.ETAT_TRANSMISSION;

                                                uc.Retour = etatTransmission.CODE_RETOUR;
                                                uc.NbLigneOk = etatTransmission.NOMBRE_ENREGISTREMENT;
                                                uc.Codeera = etatTransmission.CODERA;
                                                if (ucImport != null)
                                                {
                                                    // A file already integrated in POGEMagic can no
                                                    // longer be re-imported. Every other state
                                                    // re-enables the import control.
                                                    if (LabelEtatTransmiss == "Intégré dans POGEMagic")
                                                        ucImport.Enabled = false;
                                                    else
                                                        ucImport.Enabled = true;
                                                }
                                                // After a failed integration or transmission, the
                                                // counters and result code are cleared and both
                                                // integration rights are withdrawn. A null message
                                                // means sending is allowed again.
                                                if (LabelEtatTransmiss == "Intégration impossible" || LabelEtatTransmiss == "Erreur de transmission")
                                                {
                                                    uc.CBNbLigneOk = false;
                                                    uc.CBCodeera = false;
                                                    uc.lblCodeera.Text = "";
                                                    uc.HabilitationIntegration = false;
                                                    uc.HabilitationIntegrationRihn = false;
                                                    uc.MessageErreurTransmission = null;
                                                }
                                                else if (etatTransmission.TRANSMISE == "O" && LabelEtatTransmiss == "En attente d'intégration dans POGEMagic")
                                                {
                                                    uc.HabilitationIntegration = true;
                                                    uc.HabilitationIntegrationRihn = true;
                                                    uc.MessageErreurTransmission = null;
                                                }
                                                else
                                                {
                                                    if (LabelEtatTransmiss == "Intégré dans POGEMagic")
                                                        ucImport.Enabled = false;

                                                    // Other states get their blocking message from the
                                                    // rights service. The final argument is the same
                                                    // transmitted-and-awaiting test used above.
                                                    uc.MessageErreurTransmission = ModuleAccessSrv.GetMessagesErreurHabilitationTransmission(
                                                        uc.TypeFichier,
                                                        uc.CBNbLigneOk,
                                                        uc.CBCodeera,
                                                        uc.HabilitationDroit,
                                                        uc.HabilitationProdu,
                                                        uc.HabilitationDemand,
                                                        uc.HabilitationLac,
                                                        uc.HabilitationPpco,
                                                        uc.HabilitationSmur,
                                                        uc.HabilitationUsmp,
                                                        uc.HabilitationTransport,
                                                        uc.Habilitation_TAG_PCR,
                                                        uc.HabilitationVaccin,
                                                        uc.HabilitationMonkeyPox,
                                                        uc.HabilitationDemandDGOS,
                                                        uc.HabilitationProdDGOS,
                                                        true,
                                                        uc.AnneePeriodeCourante,
                                                        etatTransmission.TRANSMISE == "O" && LabelEtatTransmiss == "En attente d'intégration dans POGEMagic");
                                                }

                                                uc.LabelEtatTransmissionText = LabelEtatTransmiss;
                                                // The creator's id and name are prefixed only when
                                                // someone other than the current user sent the file.
                                                // The RIHN requester never gets this prefix.
                                                if (uc.TypeFichier != TypeFichier.RIHNDEMAND)
                                                    uc.FichierTransmis = (etatTransmission.ID_CREATION != DruidesInfos.IdUtilisateur ? etatTransmission.ID_CREATION + " : " + etatTransmission.CREE_PAR + " - " : "") + String.Format("{0} {1}", "Fichiers déjà transmis ft le " + etatTransmission.DATE_COURS + " - " + etatTransmission.TYPE_VERSION, "");
                                                else
                                                    uc.FichierTransmis = String.Format("{0} {1}", "Fichiers déjà transmis ft le " + etatTransmission.DATE_COURS + " - " + etatTransmission.TYPE_VERSION, "");
                                            }
                                            else
                                            {
                                                uc.CBDroit = false;
                                                uc.MessageErreurTransmission = ModuleAccessSrv.GetMessagesErreurHabilitationTransmission(
                                                    uc.TypeFichier,
                                                    uc.CBNbLigneOk,
                                                    uc.CBCodeera,
                                                    uc.HabilitationDroit,
                                                    uc.HabilitationProdu,
                                                    uc.HabilitationDemand,
                                                    uc.HabilitationLac,
                                                    uc.HabilitationPpco,
                                                    uc.HabilitationSmur,
                                                    uc.HabilitationUsmp,
                                                    uc.HabilitationTransport,
                                                    uc.Habilitation_TAG_PCR,
                                                    uc.HabilitationVaccin,
                                                    uc.HabilitationMonkeyPox,
                                                    uc.HabilitationDemandDGOS,
                                                    uc.HabilitationProdDGOS,
                                                    true,
                                                    uc.AnneePeriodeCourante);
                                                uc.FichierTransmis = null;
                                            }

                                            try
                                            {
                                                // This continue inside the try skips the display
                                                // step for every non-requester type while the RIHN
                                                // producer checkbox is checked. Their state fields
                                                // above are still updated.
                                                if (uc.TypeFichier != TypeFichier.RIHNDEMAND && chkB.Checked)
                                                    continue;

                                                // The RIHN requester result is shown only when the
                                                // producer checkbox is unchecked.
                                                if (uc.TypeFichier == TypeFichier.RIHNDEMAND && !chkB.Checked)
                                                {
                                                    uc.lblEtatTransmission.Visible = true;

                                                    if (File.Exists(uc.FichierRapportGlobal) || File.Exists(uc.FichierRapportDetailCsv))
                                                    {
                                                        Action<string> afficherResultatDemand = file => {
                                                            try
                                                            {
                                                                // GetCodeRA reads the result code from the report
                                                                // file. If it fails, the labels show an
                                                                // invalid-result text instead of propagating the
                                                                // error.
                                                                uc.lblCodeera.Text = Utils.GetCodeRA(uc.Codeera, file);
                                                                uc.lblNbLigneOk.Text = uc.NbLigneOk + " élément(s)";
                                                            }
                                                            catch
                                                            {
                                                                uc.lblCodeera.Text = "Résultat non valide";
                                                                uc.lblNbLigneOk.Text = "";
                                                            }
                                                        };
                                                        // The global report is read first, and the detail
                                                        // CSV only when the global report is absent,
                                                        // matching the export's choice.
                                                        afficherResultatDemand(File.Exists(uc.FichierRapportGlobal) ? uc.FichierRapportGlobal : uc.FichierRapportDetailCsv);
                                                    }
                                                    else
                                                    {
                                                        // With no report on disk, the progress indicators,
                                                        // transmitted-file labels and send button are reset,
                                                        // and the state label shows that there is nothing to
                                                        // display.
                                                        uc.lblNbLigneOk.Text = "";
                                                        uc.lblCodeera.Text = "";
                                                        uc.rpbFichierEnCours.Visible = false;
                                                        uc.rpbFichierEnCours.Value = 0;
                                                        uc.lblFichierTransmis.Text = "";
                                                        uc.lblLibelleFichierTransmis.Text = "";
                                                        uc.rpbFichierVerifie.Visible = false;
                                                        uc.rpbFichierVerifie.Value = 0;
                                                        uc.cmdTransmettre.Enabled = false;
                                                        uc.lblEtatTransmission.Text = "Pas de résultat à afficher";
                                                        // The colour is given as a hex string passed to
                                                        // StringToColor.
                                                        uc.lblEtatTransmission.ForeColor = Utils.StringToColor("475A86");
                                                    }
                                                }
                                                else if (uc.TypeFichier != TypeFichier.RIHNDEMAND)
                                                {
                                                    uc.lblEtatTransmission.Visible = true;

                                                    if (File.Exists(uc.FichierRapportGlobal) || File.Exists(uc.FichierRapportDetailCsv))
                                                    {
                                                        Action<string> afficherResultat = file => {
                                                            try
                                                            {
                                                                uc.lblCodeera.Text = Utils.GetCodeRA(uc.Codeera, file);
                                                                uc.lblNbLigneOk.Text = uc.NbLigneOk + " élément(s)";
                                                            }
                                                            catch
                                                            {
                                                                uc.lblCodeera.Text = "Résultat non valide";
                                                                uc.lblNbLigneOk.Text = "";
                                                            }
                                                        };
                                                        afficherResultat(File.Exists(uc.FichierRapportGlobal) ? uc.FichierRapportGlobal : uc.FichierRapportDetailCsv);
                                                    }
                                                    else
                                                    {
                                                        uc.lblNbLigneOk.Text = "";
                                                        uc.lblCodeera.Text = "";
                                                        uc.rpbFichierEnCours.Visible = false;
                                                        uc.rpbFichierEnCours.Value = 0;
                                                        uc.lblFichierTransmis.Text = "";
                                                        uc.lblLibelleFichierTransmis.Text = "";
                                                        uc.rpbFichierVerifie.Visible = false;
                                                        uc.rpbFichierVerifie.Value = 0;
                                                        uc.cmdTransmettre.Enabled = false;
                                                        uc.lblEtatTransmission.Text = "Pas de résultat à afficher";
                                                        uc.lblEtatTransmission.ForeColor = Utils.StringToColor("475A86");
                                                    }
                                                }
                                                else
                                                {
                                                    // Reached only for the RIHN requester while the
                                                    // producer checkbox is checked. Its display is
                                                    // cleared and the send button is disabled.
                                                    uc.lblEtatTransmission.Visible = false;
                                                    uc.lblNbLigneOk.Text = "";
                                                    uc.lblCodeera.Text = "";
                                                    uc.rpbFichierEnCours.Visible = false;
                                                    uc.rpbFichierEnCours.Value = 0;
                                                    uc.lblFichierTransmis.Text = "";
                                                    uc.lblLibelleFichierTransmis.Text = "";
                                                    uc.rpbFichierVerifie.Visible = false;
                                                    uc.rpbFichierVerifie.Value = 0;
                                                    uc.cmdTransmettre.Enabled = false;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // If the display step fails, the transmitted-file
                                                // labels are cleared. A deleted file shows the
                                                // Archived text instead of an empty label.
                                                uc.lblFichierTransmis.Text = "";
                                                uc.lblLibelleFichierTransmis.Text = uc.IsDeleted ? ucEtatTransmission.Archived : "";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}

/*
 * A WinForms user control runs one RSF ACE Lamda cycle for the current FINESS and period. The user
 * picks a folder of files, runs a control that aggregates them, zips the originals and posts them
 * for checking, and can then export the basket, build in.out archives, transmit, or start
 * server-side processing. Most steps read and write shared paths and flags in McoInfos.RsfAceLamda
 * and DruidesInfos, and the chosen folder reaches the services through
 * McoInfos.RsfAceLamda.RepRsfAceLamda. Control, export and in.out run on pool threads through
 * Task.Run and reach the controls through Invoke; transmission and processing are awaited on the
 * UI thread. GererAccessibiliteUC locks the buttons while a job runs, and each job unlocks them
 * when it ends.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ApiResponse = IO.Swagger.Models.ApiResponse;
using TraitementStatut = IO.Swagger.Models.TraitementStatut;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoRsfAceLamda : UserControl
    {
        #region Cst

        #endregion

        #region Constructeur

        /// <summary>
        /// Builds only the designer layout. Service calls, event wiring and the initial button
        /// states are left to the Load handler, so constructing the control makes no network call.
        /// </summary>
        public ucMcoRsfAceLamda()
        {
            InitializeComponent();
        }
        #endregion

        #region Form

        /// <summary>
        /// Runs once when the control is first shown. It sets the import and status sub-controls,
        /// queries the last transmission state, subscribes to the sub-controls' events, seeds the
        /// shared folder path and sets the initial button states. Being async void, it returns to
        /// the message loop while the state query is pending; the wiring below runs after the query
        /// finishes.
        /// </summary>
        private async void ucMcoLamdaRsfAce_Load(object sender, EventArgs e)
        {
            // These values replace the designer's. The title "Fichier Construction" is the text
            // the validation messages in ValiderRepertoire quote from now on.
            this.ucImportFichierRSFACE.TitreFichier = "Fichier Construction";
            this.ucImportFichierRSFACE.TypeFichier = TypeFichier.RSFACE;
            this.ucImportFichierRSFACE.EditionFichier = false;
            // The status control is pointed at the current report paths from McoInfos before the
            // user can press any of its buttons.
            this.ucEtatTransmission.FichierRapportGlobal = McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobal;
            this.ucEtatTransmission.FichierRapportDetailCsv = McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaDetailCsv;

            this.ucEtatTransmission.TitreFichier = "Dernier fichier transmis";

            // In the designer there is no service to query, so the state lookup is skipped and the
            // status keeps its designer value INDETERMINE.
            if (!this.DesignMode)
            {
                try
                {
                    // In offline mode no call is made and the state is shown as INDISPONIBLE
                    // directly.
                    if (!DruidesInfos.ModeHorsLigne)
                    {
                        // The state is looked up by process type, process code, year-period and
                        // PMSI FINESS. The same four keys are used by the refresh button and by
                        // the refreshes after Transmettre and Traiter.
                        TransmissionStatut transSt = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.RsfaceLamda, Cst.MCO.CodeTypeProcessRsfAceLamda,
                            DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        // The returned Etat text is turned into the enum, with INDETERMINE passed
                        // as the fallback value.
                        this.ucEtatTransmission.EtatTransmission = Utils.ToEnum<EtatTransmission>(transSt.Etat, EtatTransmission.INDETERMINE);
                    }
                    else
                    {
                        this.ucEtatTransmission.EtatTransmission = EtatTransmission.INDISPONIBLE;
                    }

                }
                catch
                {
                    // Any failure of the lookup, network or otherwise, leaves the status at
                    // INDETERMINE rather than stopping the Load handler.
                    this.ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
                }
            }

            // Selecting a folder and clearing it both keep McoInfos.RsfAceLamda.RepRsfAceLamda in
            // step with the import control.
            this.ucImportFichierRSFACE.btnSelectFichierClick += new System.EventHandler(this.ucImportFichier_btnSelectFichierClick);
            this.ucImportFichierRSFACE.btnClearClick += new System.EventHandler(this.ucImportFichier_btnClearClick);
            // Leave goes to the same handler as a folder selection, so a path typed by hand is
            // copied into the shared state once focus leaves the import control.
            this.ucImportFichierRSFACE.Leave += new System.EventHandler(this.ucImportFichier_btnSelectFichierClick);

            // The report buttons re-read the report paths from McoInfos before the status control
            // uses them, because a later control run may have produced new files.
            this.ucEtatTransmission.btnEditRapportGlobalClick += new EventHandler(this.ucEtatTransmission_btnEditRapportGlobalClick);
            this.ucEtatTransmission.btnEditRapportDetailClick += new EventHandler(this.ucEtatTransmission_btnEditRapportDetailClick);
            this.ucEtatTransmission.btnRefreshEtatClick += new EventHandler(this.ucEtatTransmission_btnRefreshEtatClick);

            // Seeds the shared folder path from whatever name the import control holds at load
            // time, which may be empty.
            McoInfos.RsfAceLamda.RepRsfAceLamda = this.ucImportFichierRSFACE.NomFichier;

            // Buttons that need the server are disabled offline. Export stays enabled because its
            // own checks run only when it is clicked.
            this.btnEtatePMSI.Enabled = !DruidesInfos.ModeHorsLigne;
            // Control depends on the shared TokenControleEnCours flag and not on offline mode, so
            // a control already running keeps this button disabled.
            this.btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
            this.btnExporter.Enabled = true;
            this.btnTraiter.Enabled = !DruidesInfos.ModeHorsLigne;
            this.btnTransmettre.Enabled = !DruidesInfos.ModeHorsLigne;
            // Looks up a direct child named picRefreshEtat inside the status control. That child
            // must exist under this exact name for this line to work.
            this.ucEtatTransmission.Controls["picRefreshEtat"].Enabled = !DruidesInfos.ModeHorsLigne;
        }

        /// <summary>
        /// Each time the page becomes visible it reloads the folder name, copies it into the shared
        /// state and narrows the button states. Any exception here is swallowed, so showing the
        /// page never fails.
        /// </summary>
        private void ucMcoRsfAceLamda_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.Visible)
                {
                    // Reloads the file name into the import control, so the shared path below
                    // reflects the latest stored value rather than the one read at load time.
                    this.ucImportFichierRSFACE.ChargerNomFichier();
                    McoInfos.RsfAceLamda.RepRsfAceLamda = this.ucImportFichierRSFACE.NomFichier;
                    // The &= form can only turn a button off. For example, a button already
                    // disabled by a running job stays disabled even when online, and going offline
                    // disables it.
                    this.btnEtatePMSI.Enabled &= !DruidesInfos.ModeHorsLigne;
                    // Plain assignment: when the control token has been released the button is
                    // enabled again, even if it was disabled before.
                    this.btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
                    // And-ing with true leaves the export button exactly as it was.
                    this.btnExporter.Enabled &= true;
                    this.btnTraiter.Enabled &= !DruidesInfos.ModeHorsLigne;
                    this.btnTransmettre.Enabled &= !DruidesInfos.ModeHorsLigne;
                    this.ucEtatTransmission.Controls["picRefreshEtat"].Enabled &= !DruidesInfos.ModeHorsLigne;
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Selection du répertoire des fichiers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ucImportFichier_btnSelectFichierClick(object sender, EventArgs e)
        {
            // The cast requires sender to be an ucImportFichier. This holds for the select click
            // and for Leave, since both events are raised by the import control itself.
            ucImportFichier uc = (ucImportFichier)sender;
            // Only the RSFACE import type updates the shared folder; any other type is ignored.
            if (uc.TypeFichier == TypeFichier.RSFACE)
            {
                McoInfos.RsfAceLamda.RepRsfAceLamda = uc.NomFichier;
            }
        }

        protected void ucImportFichier_btnClearClick(object sender, EventArgs e)
        {
            if (((ucImportFichier)sender).TypeFichier == TypeFichier.RSFACE)
            {
                // Clearing the import empties the shared folder path, so the services see no
                // folder until a new one is chosen.
                McoInfos.RsfAceLamda.RepRsfAceLamda = string.Empty;
            }
        }

        protected void ucEtatTransmission_btnEditRapportGlobalClick(object sender, EventArgs e)
        {
            // The sender is cast to ucEtatTransmission, which matches the status control that
            // raised the event.
            ucEtatTransmission uc = (ucEtatTransmission)sender;
            // Re-reads both report paths from McoInfos, so the button acts on the latest control
            // run's files.
            uc.FichierRapportGlobal = McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobal;
            uc.FichierRapportDetailCsv = McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaDetailCsv;
        }

        protected void ucEtatTransmission_btnEditRapportDetailClick(object sender, EventArgs e)
        {
            ucEtatTransmission uc = (ucEtatTransmission)sender;
            uc.FichierRapportGlobal = McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobal;
            // The aggregation detail CSV is preferred when it exists on disk; otherwise the plain
            // detail CSV is used. For example, a run with no aggregation detail file falls back to
            // FichierRapportRsfAceLamdaDetailCsv.
            uc.FichierRapportDetailCsv = File.Exists(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaAgregDetailCsv) ? McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaAgregDetailCsv : McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaDetailCsv;
        }

        /// <summary>
        /// Manual refresh of the transmission state. It uses the same keys and the same fallback
        /// rules as the Load handler, but makes no offline-mode check.
        /// </summary>
        protected async void ucEtatTransmission_btnRefreshEtatClick(object sender, EventArgs e)
        {
            ucEtatTransmission uc = (ucEtatTransmission)sender;

            try
            {
                // The lookup is awaited on the UI thread, so the assignment below can set the
                // control directly.
                TransmissionStatut transSt = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.RsfaceLamda, Cst.MCO.CodeTypeProcessRsfAceLamda,
                    DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                uc.EtatTransmission = Utils.ToEnum<EtatTransmission>(transSt.Etat, EtatTransmission.INDETERMINE);
            }
            catch
            {
                // Any failure of the lookup shows the state as INDETERMINE.
                uc.EtatTransmission = EtatTransmission.INDETERMINE;
            }
        }

        // Lancer l'état PMSI
        private void btnEtatePMSI_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the PMSI state window for this process type. The RSF ACE Lamda process
                // code is passed for both code parameters.
                DruidesClient.UI.EtatePmsiSimpleUI fEtatePmsi = new DruidesClient.UI.EtatePmsiSimpleUI(Cst.MCO.ProcessType.RsfaceLamda,
                    Cst.MCO.CodeTypeProcessRsfAceLamda, Cst.MCO.CodeTypeProcessRsfAceLamda);
                // The window is modal: this handler waits until the user closes it.
                fEtatePmsi.ShowDialog();
            }
            catch (Exception ex)
            {
                // Errors from building or showing the window are reported in a message box instead
                // of being passed up to the message loop.
                JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Erreur Edition Etat PMSI" + System.Environment.NewLine + ex.Message,
                    "Etat pmsi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Starts a control run. The folder is validated first, then the directory parameters, and
        /// the UI is locked only after both succeed, so a failed validation leaves the buttons
        /// usable.
        /// </summary>
        private async void btnControler_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty folder, a missing folder or a folder with no files stops the run here,
                // and the reason is shown by the error provider.
                if (this.ValiderSaisies())
                {
                    // The four flags select which configured directories ValiderParamRep checks;
                    // this combination is used only by the control run.
                    if (DruidesInfosSrv.ValiderParamRep(true, true, true, false))
                    {
                        this.ucTextProgressBar1.Titre = "Contrôle";
                        // The progress bar shows step 0 of the 4 steps that Controler reports.
                        this.ucTextProgressBar1.SetNumEtapeText(0, 4, "en attente");
                        // Disables every action button and the folder group and shows the wait
                        // picture while the run is pending.
                        this.GererAccessibiliteUC(false);
                        this.GererAccessibiliteUC(false);

                        // Controler runs on a pool thread without being awaited, so this handler
                        // returns at once. Controler's own finally block unlocks the UI, and its
                        // exceptions are handled inside it rather than by the catch below.
                        Task.Run(() => this.Controler()); // Execute le contrôle en asynchrone pour ne pas bloquer l'affichage
                    }
                }
            }
            catch (Exception ex)
            {
                // Only catches failures raised before the task starts, such as the validation
                // calls above.
                JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Erreur lors du contrôle" + System.Environment.NewLine + ex.Message,
                    "Contrôle", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Exports the basket to a folder the user picks. It requires the regrouped gzip file from
        /// a control run; without that file it only shows a notice.
        /// </summary>
        private void btnExporter_Click(object sender, EventArgs e)
        {
            string repTelecharge = string.Empty;
            // This flag combination differs from the one used by the control run; only the
            // directories it selects are checked.
            if (DruidesInfosSrv.ValiderParamRep(true, false, false, true))
            {
                // A missing regrouped gzip file is treated as "no control done yet".
                if (System.IO.File.Exists(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamdaGZip))
                {
                    this.ucTextProgressBar1.Titre = "Export panier";
                    this.ucTextProgressBar1.SetNumEtapeText(0, 1, "en attente");

                    // IsFolderPicker makes the dialog return a folder path instead of a file.
                    CommonOpenFileDialog dialog = new CommonOpenFileDialog { IsFolderPicker = true, Title = "Repertoire d'export du panier" };

                    if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        // With IsFolderPicker set, FileName holds the chosen folder's full path.
                        repTelecharge = dialog.FileName;
                    }

                    // When the dialog is cancelled the path stays empty and nothing starts. The
                    // progress title set above still stays on screen.
                    if (repTelecharge != string.Empty)
                    {
                        // The UI is locked on the UI thread before the export starts; Exporter
                        // unlocks it through Invoke.
                        this.GererAccessibiliteUC(false);
                        // Exporter runs on a pool thread without being awaited; its outcome is
                        // reported only through the progress bar and message boxes.
                        Task.Run(() => Exporter(repTelecharge)); // Execute l'export en asynchrone pour ne pas bloquer l'affichage
                    }
                }
                else
                {
                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Contrôle pas encore réalisé !", "Export panier", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Same flow as the export button, with a different title, prompt and worker: GenererInOut
        /// writes its archives into the chosen folder.
        /// </summary>
        private void btnInOut_Click(object sender, EventArgs e)
        {
            string repTelecharge = string.Empty;
            if (DruidesInfosSrv.ValiderParamRep(true, false, false, true))
            {
                // The in.out archives are built from control outputs, so the regrouped gzip file
                // acts as proof that a control has run.
                if (System.IO.File.Exists(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamdaGZip))
                {
                    this.ucTextProgressBar1.Titre = "Génération in.out";
                    this.ucTextProgressBar1.SetNumEtapeText(0, 1, "en attente");

                    CommonOpenFileDialog dialog = new CommonOpenFileDialog { IsFolderPicker = true, Title = "Repertoire de génération des in.out" };

                    if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        repTelecharge = dialog.FileName;
                    }

                    // A cancelled dialog leaves the path empty, and no generation starts.
                    if (repTelecharge != string.Empty)
                    {
                        this.GererAccessibiliteUC(false);
                        // GenererInOut runs on a pool thread and unlocks the UI itself, both on
                        // success and on error.
                        Task.Run(() => GenererInOut(repTelecharge)); // Execute la génération en asynchrone pour ne pas bloquer l'affichage
                    }
                }
                else
                {
                    // Shown when no regrouped gzip file exists, so no in.out generation is
                    // attempted.
                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Contrôle pas encore réalisé, la génération des in.out est impossible !", "In.out", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Sends the control results. Unlike export and in.out, the work is awaited on the UI
        /// thread, so Transmettre keeps the UI synchronization context.
        /// </summary>
        private async void btnTransmettre_Click(object sender, EventArgs e)
        {
            // This combination checks a different set of directories than export does.
            if (DruidesInfosSrv.ValiderParamRep(true, true, false, false))
            {
                if (System.IO.File.Exists(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamdaGZip))
                {
                    this.ucTextProgressBar1.Titre = "Transmission";
                    this.ucTextProgressBar1.SetNumEtapeText(0, 1, "en attente");

                    // Locks the UI; Transmettre unlocks it in its finally block.
                    this.GererAccessibiliteUC(false);

                    // Because the await starts on the UI thread, Transmettre's continuations use
                    // the UI scheduler and its status refresh can touch controls directly.
                    await Transmettre();
                }
                else
                {
                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Contrôle pas encore réalisé !", "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Starts server-side processing without folder validation, without a file check and
        /// without locking the buttons. Traiter shows only the wait picture and the wait cursor.
        /// </summary>
        private async void btnTraiter_Click(object sender, EventArgs e)
        {
            this.ucTextProgressBar1.Titre = "Traitement";
            this.ucTextProgressBar1.SetNumEtapeText(0, 1, "en attente");

            // Traiter runs on the UI thread; it yields the thread at each await, so the window
            // stays responsive while the state is polled.
            await Traiter();
        }
        #endregion

        #region Méthodes

        /// <summary>
        /// Valide l'ensemble des champs saisis dans l'IHM
        /// </summary>
        /// <returns></returns>
        public bool ValiderSaisies()
        {
            // Clears the icons from any earlier validation, so only the errors found by this pass
            // are shown.
            errorProvider.Clear();
            // Only the folder is validated, and it is mandatory. The result decides whether
            // btnControler_Click goes on.
            return ValiderRepertoire(this.ucImportFichierRSFACE, true);
        }

        /// <summary>
        /// Valide la saisie de l'élément
        /// le paramètre saisieOblig est à true si la saisie de l'élément est obligatoire
        /// </summary>
        /// <param name="uc"></param>
        /// <param name="saisieOblig"></param>
        /// <returns></returns>
        private bool ValiderFichier(ucImportFichier uc, bool saisieOblig)
        {
            // Checks run in order and the first failure wins. Each later check assumes the earlier
            // ones passed: empty and mandatory, then missing file, then zero-byte file, then a
            // file that Utils.IsTextFile rejects. The single & evaluates both operands, which
            // makes no difference here.
            if (string.IsNullOrEmpty(uc.txtFichierImport.Text) & saisieOblig)
            {
                errorProvider.SetError(uc.btnClear, "Veuillez selectionner le " + uc.TitreFichier);
                return false;
            }

            // A non-empty path must point to an existing file, even when the input is optional.
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !File.Exists(uc.txtFichierImport.Text))
            {
                errorProvider.SetError(uc.btnClear, "Le " + uc.TitreFichier + " indiqué n'exite pas !");
                return false;
            }

            // For example, an existing file of 0 bytes fails here with the "Taille = 0 Octet"
            // message.
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && File.Exists(uc.txtFichierImport.Text) && new FileInfo(uc.txtFichierImport.Text).Length == 0)
            {
                errorProvider.SetError(uc.btnClear, "Le " + uc.TitreFichier + " indiqué n'est pas rensigné ! (Taille = 0 Octet)");
                return false;
            }

            // Content check: the file is accepted only if Common.Utils.IsTextFile returns true for
            // it.
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !Common.Utils.IsTextFile(uc.txtFichierImport.Text))
            {
                errorProvider.SetError(uc.btnClear, "Le " + uc.TitreFichier + " indiqué n'a pas le bon format !");
                return false;
            }

            // Reached when the input is optional and empty, or when it names a non-empty file that
            // passes the text check.
            return true;
        }

        /// <summary>
        /// Valide la saisie du répertoire
        /// </summary>
        /// <param name="uc"></param>
        /// <param name="saisieOblig"></param>
        /// <returns></returns>
        private bool ValiderRepertoire(ucImportFichier uc, bool saisieOblig)
        {
            // Same ordered checks as ValiderFichier, applied to a folder. The error icon is
            // attached to the whole import control rather than to its clear button.
            if (string.IsNullOrEmpty(uc.txtFichierImport.Text) & saisieOblig)
            {
                errorProvider.SetError(uc, "Veuillez selectionner le " + uc.TitreFichier);
                return false;
            }

            // A non-empty path must name an existing directory.
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !Directory.Exists(uc.txtFichierImport.Text))
            {
                errorProvider.SetError(uc, "Le " + uc.TitreFichier + " indiqué n'exite pas !");
                return false;
            }

            // Directory.GetFiles lists top-level files only, so a folder holding nothing but
            // subfolders counts as empty.
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && Directory.Exists(uc.txtFichierImport.Text) && Directory.GetFiles(uc.txtFichierImport.Text).Count() == 0)
            {
                // With the designer title "Répertoire Contrôle MCO" the message reads "Le Contenu
                // du répertoire Contrôle MCO est vide !". With the Load title "Fichier
                // Construction" the Replace finds nothing and the title is used unchanged.
                errorProvider.SetError(uc, "Le " + uc.TitreFichier.Replace("Répertoire", "Contenu du répertoire") + " est vide !");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Créer l'archive du répertoire des fichiers originaux
        /// </summary>
        /// <returns>false : si pas de fichier original</returns>
        public bool CreerArchiveOrigine()
        {
            // No path in this method sets isOk to false, so it returns true whenever it returns;
            // errors surface only as exceptions.
            bool isOk = true;
            string fichierEntry = string.Empty;

            try
            {

                // Any earlier archive is removed first, so the zip contains only the files of the
                // current folder.
                if (File.Exists(McoInfos.RsfAceLamda.FichierOrigineRsfAceLamdaZip)) { File.Delete(McoInfos.RsfAceLamda.FichierOrigineRsfAceLamdaZip); }

                // FileMode.Create writes a new archive at the shared origin path, which Exporter,
                // GenererInOut and Transmettre later copy or read.
                using (FileStream zipToOpen = new FileStream(McoInfos.RsfAceLamda.FichierOrigineRsfAceLamdaZip, FileMode.Create))
                {
                    using (System.IO.Compression.ZipArchive archive = new System.IO.Compression.ZipArchive(zipToOpen, System.IO.Compression.ZipArchiveMode.Create))
                    {
                        // Numbering starts at 1 and goes up by one for each file, in the order
                        // Directory.GetFiles returns them.
                        int nbOr = 1;
                        // The source is the text box of the import control, not
                        // McoInfos.RsfAceLamda.RepRsfAceLamda; only top-level files are read.
                        foreach (string f in System.IO.Directory.GetFiles(this.ucImportFichierRSFACE.txtFichierImport.Text))
                        {
                            // Original file names are dropped. For example, the third file becomes
                            // FINESS_Annee_Periode_003_ followed by Cst.MCO.ExtensionRsfAce;
                            // PadLeft only pads, so a 1000th file gets 1000.
                            fichierEntry = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + nbOr.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionRsfAce;

                            // Fastest compression favours speed over archive size.
                            archive.CreateEntryFromFile(f, fichierEntry, System.IO.Compression.CompressionLevel.Fastest);

                            nbOr++;
                        }
                    }
                }

                return isOk;

            }
            catch (Exception ex)
            {
                // Any exception from deleting, creating or adding entries goes up to the caller,
                // Controler, whose catch shows it.
                throw ex;
            }

        }

        /// <summary>
        /// Runs a full control in four reported steps: delete old reports, aggregate the RSF files,
        /// archive the originals and post the control request, then build the reports. It holds
        /// TokenControleEnCours for the whole run and always unlocks the UI in its finally block.
        /// The outcome reaches the user only through the progress bar and message boxes.
        /// </summary>
        public async Task<bool> Controler()
        {
            bool result = true;
            TaskScheduler scheduler;

            // Started through Task.Run, this method has no synchronization context, so the default
            // scheduler is used. The continuations below therefore run on pool threads, which is
            // why every UI update goes through Invoke.
            if (SynchronizationContext.Current != null)
            {
                scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            }
            else
            {
                scheduler = TaskScheduler.Current;
            }

            // Set by the aggregation step and read later by the report continuation, which
            // captures it.
            List<Record> lstErrAgreg = null;
            // Matches the 0-of-4 display set by btnControler_Click.
            int nbEtapes = 4;

            try
            {
                // Setting this shared flag keeps btnControler disabled in Load, VisibleChanged and
                // GererAccessibiliteUC until the finally block clears it.
                DruidesInfos.TokenControleEnCours = true;
                ApiTransmissions.Models.TransmitSteps.StepEnum step = ApiTransmissions.Models.TransmitSteps.StepEnum.MCO_COMPRESSION;
                string guidControle = string.Empty;
                string guidFichier = string.Empty;
                bool plusieursFichiers = false;
                McoAgregerJsonSrv mcoAgregerRsfAceSrv = new McoAgregerJsonSrv();
                RapportMCORsfAceLamdaSrv rapportRsfAceLamdaSrv = new RapportMCORsfAceLamdaSrv();

                // Each progress update is sent to the UI thread with Invoke and waits for it
                // before the work goes on.
                this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "suppression des rapports ..."));

                // Old reports are removed first, so reports left by a previous run cannot be
                // mistaken for this run's.
                rapportRsfAceLamdaSrv.SupprimerRapports();

                this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(2, nbEtapes, "agrégation des rsf en cours ..."));

                // Builds the aggregated JSON from the folder and returns the aggregation errors.
                // The reports are built from this list at step 4.
                lstErrAgreg = mcoAgregerRsfAceSrv.AgregerRsfAceLamdaToJson();

                // Counts files and subfolders at the top level of the shared folder. For example,
                // one file gives false, two files give true, and one file plus one subfolder also
                // gives true.
                plusieursFichiers = Directory.GetFileSystemEntries(McoInfos.RsfAceLamda.RepRsfAceLamda, "*.*", SearchOption.TopDirectoryOnly).Count() > 1;

                step = ApiTransmissions.Models.TransmitSteps.StepEnum.MCO_COMPRESSION;
                // Fresh identifiers for this control and this file are made on every run and
                // passed with the request.
                guidControle = Guid.NewGuid().ToString();
                guidFichier = Guid.NewGuid().ToString();

                //création de l'archive des fichiers originaux
                this.CreerArchiveOrigine();

                // By this point the origin archive has been written, so the zip exists before the
                // request that refers to it is posted.
                this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(3, nbEtapes, "exécution du contrôle ..."));

                // The request is chained in three stages. The first continuation runs only if the
                // request completed and builds reports for finished steps. Unwrap turns its async
                // result into one task. The last continuation runs on the chosen scheduler and
                // reports success or failure. The await waits for that last continuation, so the
                // finally block runs only after its dialog is closed.
                await DruidesInfos.TransSrv.ControlePostRequest(Cst.MCO.ProcessType.RsfaceLamda, DruidesInfos.AnneePeriode,
                     DruidesInfos.PeriodeForM0, guidControle, guidFichier, McoInfos.RsfAceLamda.FichierRegroupRsfAceLamdaGZip, string.Empty,
                     McoInfos.RsfAceLamda.FichierResultLogRsfAceLamdaGZip, McoInfos.RsfAceLamda.FichierResultCounterRsfAceLamda,
                     McoInfos.RsfAceLamda.RepResultLogRsfAceLamda, Champs.MCO,
                     Categories.RSFACE_LAMDA, SousCategories.RSFACE_LAMDA, Cst.MCO.CodeTypeProcessRsfAceLamda, DruidesInfos.FinessPmsi, plusieursFichiers, false)
                    .ContinueWith(async (t1) =>
                    {
                        if (t1.Status != TaskStatus.Faulted)
                        {
                            // Reads the step returned by the request into the captured variable,
                            // which the last continuation uses to choose its message.
                            step = await t1;

                            // These four steps count as finished enough to build reports from the
                            // aggregation errors. Any other step means the server is still working
                            // on the control.
                            if (step == ApiTransmissions.Models.TransmitSteps.StepEnum.MCO_CONTROLE
                                || step == ApiTransmissions.Models.TransmitSteps.StepEnum.MCO_TERMINER
                                || step == ApiTransmissions.Models.TransmitSteps.StepEnum.EXECUTION_KO
                                || step == ApiTransmissions.Models.TransmitSteps.StepEnum.MCO_COMPRESSION)
                            {
                                this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(4, nbEtapes,
                                    "Création du rapport ..."));

                                // The reports are written from the errors collected at step 2.
                                // This also fills MsgInventaireTrans, which the last continuation
                                // stores.
                                rapportRsfAceLamdaSrv.CreerRapportsMcoRsfAceLamda(lstErrAgreg);

                                // The comparison is >=, so the notice also appears when the count
                                // equals the limit. For example, with a limit of 500, exactly 500
                                // errors trigger it.
                                if (lstErrAgreg.Count >= DruidesInfos.NbErrAgregMax)
                                {
                                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show(string.Format("Le rapport d'agrégation ne peut contenir plus de {0} erreurs !\r\n" +
                                        "Vous devrez donc corriger les erreurs directement dans vos fichiers RSF", DruidesInfos.NbErrAgregMax),
                                        "Contrôle RSF ACE", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }
                            else
                            {
                                // Step 3 stays on the bar, and the user is sent to the 'Etat
                                // Contrôle' view to follow the run that is still going on the
                                // server.
                                this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(3, nbEtapes,
                                    "Le contrôle est en cours en cours, vous pouvez suivre son avancement dans le menu 'Etat Contrôle'"));
                                JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Le contrôle est en cours en cours, vous pouvez suivre son avancement dans le menu 'Etat Contrôle'",
                                    "Contrôle RSF ACE", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            this.Invoke(() =>
                            {
                                this.ucTextProgressBar1.SetNumEtapeText(3, nbEtapes,
                                    "Le contrôle est en cours en cours, vous pouvez suivre son avancement dans le menu 'Etat Contrôle'");
                                this.GererAccessibiliteUC(true);
                            });
                            JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Le contrôle est en cours en cours, vous pouvez suivre son avancement dans le menu 'Etat Contrôle'",
                                "Contrôle", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }, TaskContinuationOptions.OnlyOnRanToCompletion)
                    .Unwrap()
                    .ContinueWith((t2) =>
                    {
                        // RanToCompletion is reached only when the request and the report stage
                        // both completed. If the request faulted, the OnlyOnRanToCompletion
                        // continuation is cancelled, the unwrapped task ends Canceled, and the
                        // support message below is shown instead.
                        if (t2.Status == TaskStatus.RanToCompletion)
                        {
                            // After a completed run, the inventory message is saved against the
                            // FINESS, year, period and MCO/RSFACE_LAMDA keys, so later export and
                            // transmission can read it back through
                            // TransmissionUrl.MsgInventaireTrans.
                            TransmissionUrlSrv transSrv = new TransmissionUrlSrv();
                            DateTime date = DateTime.Now;
                            // Timestamp suffix with zero-padded parts, for example a month of 3
                            // becomes 03 and a minute of 7 becomes 07. It uses the same layout as
                            // the suffix built in GenererInOut.
                            string addonNameFile = string.Format("{0}_{1}_{2}_{3}_{4}_{5}", date.Year,
                                    date.Month.ToString().PadLeft(2, '0'), date.Day.ToString().PadLeft(2, '0'), date.Hour.ToString().PadLeft(2, '0'),
                                    date.Minute.ToString().PadLeft(2, '0'), date.Second.ToString().PadLeft(2, '0'));

                            transSrv.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, Champs.MCO.ToString(),
                                Categories.RSFACE_LAMDA.ToString(), SousCategories.RSFACE_LAMDA.ToString(),
                                DruidesInfos.FinessPmsi, rapportRsfAceLamdaSrv.MsgInventaireTrans, addonNameFile);

                            string msg = string.Empty;
                            // Only MCO_TERMINER reports "terminé."; every other step, MCO_CONTROLE
                            // included, reports that the control is still in progress.
                            if (step == ApiTransmissions.Models.TransmitSteps.StepEnum.MCO_TERMINER)
                            {
                                msg = "terminé.";
                            }
                            else
                            {
                                msg = "en cours ...";
                            }

                            this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(4, nbEtapes, msg));
                            JR.Utils.GUI.Forms.FlexibleMessageBox.Show(msg, "Contrôle RSF ACE", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // Returning here skips the error message, which is reached only when
                            // the chain did not run to completion.
                            return;
                        }

                        // Reached when the request faulted or was cancelled, or when the report
                        // stage threw an exception.
                        this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(4, nbEtapes, "Une erreur a été rencontré lors du contrôle, veuillez contactez le support"));
                        JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Une erreur a été rencontré lors du contrôle, veuillez contactez le support",
                            "Contrôle RSF ACE", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }, scheduler);
            }
            catch (Exception ex)
            {
                // Exceptions thrown before the chain, for example by aggregation or by
                // CreerArchiveOrigine, land here. They are appended to the progress message and
                // shown.
                this.Invoke((Action)(() => this.ucTextProgressBar1.Message += ex.Message));
                JR.Utils.GUI.Forms.FlexibleMessageBox.Show(ex.Message ?? "", "Contrôle", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // The token is released before the UI is unlocked, so GererAccessibiliteUC(true)
                // enables btnControler again.
                DruidesInfos.TokenControleEnCours = false;

                // Unlocking and DoEvents run on the UI thread, so the restored buttons repaint at
                // once.
                this.Invoke(() =>
                {
                    this.GererAccessibiliteUC(true);
                    Application.DoEvents();
                });
            }

            // result is never changed in this method, so true is returned on every path that
            // returns.
            return result;
        }

        /// <summary>
        /// Exporter un panier
        /// </summary>
        public async Task<bool> Exporter(string repTelecharge)
        {
            // Base name FINESS_Annee_Periode, shared by all export file names below.
            string addonName = DruidesInfos.FinessPmsi + "_" +
                DruidesInfos.Annee + "_" +
                DruidesInfos.Periode;

            // Save directory for this FINESS, passed to ExportPanier together with the user's
            // export folder.
            string repFiness = System.IO.Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);
            string repTelechargeRname = repTelecharge;

            string fichierPanier = string.Empty;
            string fichierPanierTravail = string.Empty;
            string fichierOrigineTravail = string.Empty;
            string addon = string.Empty;

            List<string> lstFichResult = new List<string>();
            int nbEtapes = 1;
            bool result = true;
            TransmissionUrlSrv transSrv = new TransmissionUrlSrv();
            List<TransmissionUrl> lstTransUrl = new List<TransmissionUrl>();
            TaskScheduler scheduler;

            // Exporter is started through Task.Run, so it normally has no context and its
            // continuations run on the default scheduler; UI access therefore uses Invoke.
            if (SynchronizationContext.Current != null)
            {
                scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            }
            else
            {
                scheduler = TaskScheduler.Current;
            }

            try
            {
                try
                {
                    // Export targets are read by FINESS, year, period and the currently selected
                    // field and category, with the RSFACE_LAMDA subcategory.
                    lstTransUrl = transSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode,
                        DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.RSFACE_LAMDA.ToString());

                    // Entries with a null or empty Url are ignored. If none remains, a message is
                    // shown and nothing is exported; the finally block still unlocks the UI.
                    if (lstTransUrl.Where(t => t.Url != null && t.Url != string.Empty).ToList().Count == 0)
                    {
                        JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Export panier " + SousCategories.RSFACE_LAMDA.ToString() + " : aucune url d'export disponible !",
                            string.Format("Export panier {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        // Each remaining URL gets its own copies and its own ExportPanier call.
                        // They are processed one after another because each call is awaited.
                        foreach (TransmissionUrl trsurl in lstTransUrl.Where(t => t.Url != null && t.Url != string.Empty))
                        {
                            this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "export du panier en cours ..."));

                            // For example, with the base name above, category C, subcategory
                            // RSFACE_LAMDA and generation time G, the name is
                            // base_C_RSFACE_LAMDA_G; the URL and the extension are appended below.
                            fichierPanier = string.Format("{0}_{1}_{2}_{3}", addonName, DruidesInfos.categorieSelect, SousCategories.RSFACE_LAMDA, trsurl.DateHeureGene);
                            fichierPanierTravail = System.IO.Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, fichierPanier + "_" + trsurl.Url + ".rsfaceGhmJson.gz");
                            fichierOrigineTravail = System.IO.Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, fichierPanier + "_" + trsurl.Url + ".zip");
                            addon = fichierPanier ?? "";

                            // File.Copy without overwrite throws when the target exists, so any
                            // leftover working copy is deleted first.
                            if (File.Exists(fichierPanierTravail)) { File.Delete(fichierPanierTravail); }
                            File.Copy(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamdaGZip, fichierPanierTravail);

                            if (File.Exists(fichierOrigineTravail)) { File.Delete(fichierOrigineTravail); }
                            File.Copy(McoInfos.RsfAceLamda.FichierOrigineRsfAceLamdaZip, fichierOrigineTravail);

                            // Ajout des rapports globals et details
                            lstFichResult.Clear();
                            // Six report files are sent: the global report in four forms plus the
                            // detail CSV and the aggregation detail CSV. The list is rebuilt for
                            // each URL.
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobal);
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalCsv);
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalXml);
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalJson);
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaDetailCsv);
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaAgregDetailCsv);

                            // Envoi du panier vers le webservice
                            await DruidesInfos.TransSrv.ExportPanier(trsurl.Url, fichierPanierTravail, fichierOrigineTravail, lstFichResult,
                                repFiness, repTelechargeRname, addon, Cst.MCO.CodeTypeProcessRsfAceLamda, true)
                                .ContinueWith(async (t2) =>
                                {
                                    // The UI is unlocked as soon as each URL's export returns,
                                    // whatever its outcome.
                                    this.Invoke(() => this.GererAccessibiliteUC(true));

                                    if (t2.Status != TaskStatus.Faulted)
                                    {
                                        ApiResponse res = await t2;

                                        // Success is detected only by the exact status text "OK";
                                        // any other status is shown as an error with the response
                                        // message.
                                        if (res.Status == "OK")
                                        {
                                            this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "fin export panier"));
                                            // The inventory message holds HTML breaks and
                                            // non-breaking spaces; they are turned into line
                                            // breaks and plain spaces for the message box.
                                            JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Finess " + trsurl.FinessData + " : export du panier effectué" +
                                                System.Environment.NewLine + System.Environment.NewLine +
                                                trsurl.MsgInventaireTrans.Replace("<br/>", "\r\n").Replace("&nbsp;", " "),
                                                "Export panier " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        }
                                        else
                                        {
                                            this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "erreur export panier : " + res.Message));
                                            JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Erreur finess " + trsurl.FinessData + " : " + System.Environment.NewLine + res.Message,
                                                string.Format("Export panier {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                            // The captured result is set to false, and since the
                                            // continuation is awaited, the value returned by
                                            // Exporter reflects it.
                                            result = false;
                                        }
                                    }
                                    else
                                    {
                                        this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes,
                                            "Une erreur a été rencontré lors de l'export du panier, veuillez contactez le support"));
                                        JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Erreur finess " + trsurl.FinessData + " : échec de l'export du panier",
                                            string.Format("Export panier {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        result = false;
                                    }
                                }, scheduler);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures in loading the URLs or copying files reset the bar to step 0 and
                    // are thrown again. The caller started this method through Task.Run, so it
                    // does not observe the exception.
                    this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(0, 1,
                        "Une erreur a été rencontré lors de l'export du panier, veuillez contactez le support"));
                    throw ex;
                }
            }
            finally
            {
                // Removes the working copies whose names are held in these variables, if they were
                // set and still exist.
                if (fichierPanierTravail != string.Empty && File.Exists(fichierPanierTravail)) { File.Delete(fichierPanierTravail); }
                if (fichierOrigineTravail != string.Empty && File.Exists(fichierOrigineTravail)) { File.Delete(fichierOrigineTravail); }

                // The UI is unlocked even when there were no URLs or an exception was thrown.
                this.Invoke(() => this.GererAccessibiliteUC(true));
            }

            return result;
        }

        /// <summary>
        /// Générer in.out des résultats vers les services des éditeurs
        /// </summary>
        public async Task<bool> GenererInOut(string repTelecharge)
        {
            // Base name FINESS_Annee_Periode, used for the archive entry and passed to
            // GenerationOutZip without the timestamp.
            string addonName = DruidesInfos.FinessPmsi + "_" +
                DruidesInfos.Annee + "_" +
                DruidesInfos.Periode;

            // The timestamp makes every generation distinct. For FINESS F, year A and period P at
            // 2024-03-05 09:07:02 and URL U, the output is "F_A_P_2024_03_05_09_07_02_U.out.zip" in
            // the chosen folder.
            DateTime date = DateTime.Now;
            string addonNameFile = string.Format("{0}_{1}_{2}_{3}_{4}_{5}", date.Year,
                    date.Month.ToString().PadLeft(2, '0'), date.Day.ToString().PadLeft(2, '0'), date.Hour.ToString().PadLeft(2, '0'),
                    date.Minute.ToString().PadLeft(2, '0'), date.Second.ToString().PadLeft(2, '0'));

            // Full prefix of the output file names: the base name followed by the timestamp,
            // computed once so every URL in this run shares it.
            string addon = addonName + "_" + addonNameFile;
            string fichierEntry = string.Empty;

            List<string> lstFichResult = new List<string>();
            bool result = true;
            TransmissionUrlSrv transSrv = new TransmissionUrlSrv();
            List<TransmissionUrl> lstTransUrl = new List<TransmissionUrl>();
            int nbEtapes = 1;
            TaskScheduler scheduler;

            if (SynchronizationContext.Current != null)
            {
                scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            }
            else
            {
                scheduler = TaskScheduler.Current;
            }

            try
            {
                try
                {
                    lstTransUrl = transSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode,
                        DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.RSFACE_LAMDA.ToString());

                    // Only URLs that are neither null nor empty are used. With none, a message is
                    // shown and no archive is written.
                    if (lstTransUrl.Where(t => t.Url != null && t.Url != string.Empty).ToList().Count == 0)
                    {
                        JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Génération in.out " + SousCategories.RSFACE_LAMDA.ToString() + " : aucune url disponible !",
                            string.Format("Génération in.out {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        foreach (TransmissionUrl trsurl in lstTransUrl.Where(t => t.Url != null && t.Url != string.Empty))
                        {
                            // Each URL produces its own .out.zip and .in.out.zip in the folder the
                            // user chose.
                            this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "construction des in.out"));

                            // The .out.zip and .in.out.zip are named per URL, so each URL keeps
                            // its own pair.
                            string fichierOut = System.IO.Path.Combine(repTelecharge, addon + "_" + trsurl.Url + ".out.zip");
                            string fichierInOut = System.IO.Path.Combine(repTelecharge, addon + "_" + trsurl.Url + ".in.out.zip");
                            // ZipFile.Open in Create mode fails if the file already exists, so an
                            // existing .out.zip is deleted first. The .in.out.zip is only passed
                            // on to GenerationOutZip.
                            if (File.Exists(fichierOut)) { File.Delete(fichierOut); }

                            // The regrouped file is stored under the base name with the
                            // .rsfaceGhmJson extension, for example
                            // FINESS_Annee_Periode.rsfaceGhmJson.
                            fichierEntry = addonName + ".rsfaceGhmJson";

                            // The origin zip written by CreerArchiveOrigine is opened for reading,
                            // and the new .out.zip is created alongside it in the chosen folder.
                            using (System.IO.Compression.ZipArchive archive = System.IO.Compression.ZipFile.Open(McoInfos.RsfAceLamda.FichierOrigineRsfAceLamdaZip, System.IO.Compression.ZipArchiveMode.Read))
                            using (System.IO.Compression.ZipArchive newFile = System.IO.Compression.ZipFile.Open(fichierOut, System.IO.Compression.ZipArchiveMode.Create))
                            {
                                foreach (System.IO.Compression.ZipArchiveEntry file in archive.Entries)
                                {
                                    // Each original entry keeps its name; its content is
                                    // decompressed and written again into the new archive with the
                                    // default compression.
                                    System.IO.Compression.ZipArchiveEntry zipArchiveEntry = newFile.CreateEntry(file.FullName);
                                    using (System.IO.Stream entryStream = file.Open())
                                    using (System.IO.Stream fileToCompressStream = zipArchiveEntry.Open())
                                    {
                                        entryStream.CopyTo(fileToCompressStream);
                                    }
                                }

                                // Ajout du fichier regroupé
                                newFile.CreateEntryFromFile(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamda, fichierEntry, System.IO.Compression.CompressionLevel.Fastest);
                            }

                            // Ajout des rapports globals et details
                            lstFichResult.Clear();
                            // Only the three CSV reports go into the in.out generation, unlike the
                            // six report files used for export and transmission.
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalCsv);
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaDetailCsv);
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaAgregDetailCsv);

                            // The in.out archive is built for this URL from the report list and
                            // the base name. The empty strings fill two parameters this flow does
                            // not use.
                            await DruidesInfos.TransSrv.GenerationOutZip(trsurl.Url, fichierInOut, lstFichResult, addonName,
                                string.Empty, string.Empty, Cst.MCO.CodeTypeProcessRsfAceLamda, true)
                                .ContinueWith(async (t2) =>
                                {
                                    // The UI is unlocked after each URL's generation returns,
                                    // before its result is shown.
                                    this.Invoke(() => this.GererAccessibiliteUC(true));

                                    if (t2.Status != TaskStatus.Faulted)
                                    {
                                        ApiResponse res = await t2;

                                        if (res.Status == "OK")
                                        {
                                            this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "fin construction in.out"));
                                            JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Finess " + trsurl.FinessData + " : génération des in.out effectuée",
                                                "Génération in.out " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        }
                                        else
                                        {
                                            this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "erreur génération in.out : " + res.Message));
                                            JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Erreur finess " + trsurl.FinessData + " : " + System.Environment.NewLine + res.Message,
                                                string.Format("Génération in.out {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                            result = false;
                                        }
                                    }
                                    else
                                    {
                                        // The message includes the task status, for example
                                        // "erreur génération in.out (Faulted)".
                                        this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes,
                                            string.Format("erreur génération in.out ({0})", t2.Status)));
                                        JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Erreur finess " + trsurl.FinessData + " : échec de la génération des in.out",
                                            string.Format("Génération in.out {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        result = false;
                                    }
                                }, scheduler);
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes,
                        "Une erreur a été rencontré lors de la génération des in.out, veuillez contactez le support"));
                    throw ex;
                }
            }
            finally
            {
                // The UI is unlocked even when no URL was found or an exception was thrown.
                this.Invoke(() => this.GererAccessibiliteUC(true));
            }

            return result;
        }

        /// <summary>
        /// Transmettre les résultats vers le SAE Druides
        /// </summary>
        public async Task<bool> Transmettre()
        {
            // Base name FINESS_Annee_Periode, shared with the working file names built for each
            // URL.
            string addonName = DruidesInfos.FinessPmsi + "_" +
                DruidesInfos.Annee + "_" +
                DruidesInfos.Periode;

            string repFiness = System.IO.Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);
            string fichierPanier = string.Empty;
            string fichierPanierTravail = string.Empty;
            string fichierOrigineTravail = string.Empty;
            string addon = string.Empty;

            List<string> lstFichResult = new List<string>();
            int nbEtapes = 1;
            bool result = true;
            TransmissionUrlSrv transSrv = new TransmissionUrlSrv();
            // Re-evaluated for each URL before any upload.
            EtatTraitement etatTraitement = EtatTraitement.INDETERMINE;
            List<TransmissionUrl> lstTransUrl = new List<TransmissionUrl>();
            TaskScheduler scheduler;

            if (SynchronizationContext.Current != null)
            {
                // Awaited from the transmit button, so the context is normally the UI one;
                // continuations then run on the UI thread, and the Invoke calls run on that same
                // thread.
                scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            }
            else
            {
                scheduler = TaskScheduler.Current;
            }

            try
            {
                try
                {
                    lstTransUrl = transSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode,
                        DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.RSFACE_LAMDA.ToString());

                    if (lstTransUrl.Where(t => t.Url != null && t.Url != string.Empty).ToList().Count == 0)
                    {
                        JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Transmission " + SousCategories.RSFACE_LAMDA.ToString() + " : aucune url de transmission disponible !",
                            string.Format("Transmission {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        // URLs are processed in order, each one awaited. A URL that is blocked is
                        // skipped without stopping the others.
                        foreach (TransmissionUrl trsurl in lstTransUrl.Where(t => t.Url != null && t.Url != string.Empty))
                        {
                            try
                            {
                                // The processing state is checked for the FINESS attached to this
                                // URL, not for the PMSI FINESS used elsewhere.
                                TraitementStatut traitSt = await DruidesInfos.TraitSrv.GetEtatTraitement(Cst.MCO.ProcessType.RsfaceLamda,
                                    Cst.MCO.CodeTypeProcessRsfAceLamda, DruidesInfos.AnneePeriode, trsurl.FinessData);
                                etatTraitement = Utils.ToEnum<EtatTraitement>(traitSt.Etat, EtatTraitement.INDETERMINE);
                            }
                            catch
                            {
                                // A failed lookup gives INDETERMINE, which does not block the
                                // transmission.
                                etatTraitement = EtatTraitement.INDETERMINE;
                            }

                            // A processing that is running or already validated on the server
                            // blocks sending for this FINESS; FREE, SUCCESS and INDETERMINE let it
                            // go ahead.
                            if (etatTraitement == EtatTraitement.PROCESSING || etatTraitement == EtatTraitement.VALIDATED)
                            {
                                this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes,
                                    "transmission impossible, un traitement est en cours ou validé"));
                                JR.Utils.GUI.Forms.FlexibleMessageBox.Show("transmission impossible, un traitement est en cours ou validé",
                                    "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                result = false;
                                // The result becomes false, but the loop goes on with the next
                                // URL.
                                continue;
                            }

                            this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "transmission en cours ..."));

                            // Same naming as in Exporter: base_category_RSFACE_LAMDA_generation
                            // time, then _URL and the extension.
                            fichierPanier = string.Format("{0}_{1}_{2}_{3}", addonName, DruidesInfos.categorieSelect, SousCategories.RSFACE_LAMDA, trsurl.DateHeureGene);
                            fichierPanierTravail = System.IO.Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, fichierPanier + "_" + trsurl.Url + ".rsfaceGhmJson.gz");
                            fichierOrigineTravail = System.IO.Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, fichierPanier + "_" + trsurl.Url + ".zip");
                            addon = fichierPanier ?? "";

                            // Leftover working copies are deleted first because File.Copy does not
                            // overwrite.
                            if (File.Exists(fichierPanierTravail)) { File.Delete(fichierPanierTravail); }
                            File.Copy(McoInfos.RsfAceLamda.FichierRegroupRsfAceLamdaGZip, fichierPanierTravail);

                            if (File.Exists(fichierOrigineTravail)) { File.Delete(fichierOrigineTravail); }
                            File.Copy(McoInfos.RsfAceLamda.FichierOrigineRsfAceLamdaZip, fichierOrigineTravail);

                            // The same six report files as in the export are sent with the basket.
                            lstFichResult.Clear();
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobal);
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalCsv);
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalXml);
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaGlobalJson);
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaDetailCsv);
                            lstFichResult.Add(McoInfos.RsfAceLamda.FichierRapportRsfAceLamdaAgregDetailCsv);

                            // Envoi du panier vers le webservice
                            await DruidesInfos.TransSrv.TransmissionPostRequest(trsurl.Url, fichierPanierTravail, fichierOrigineTravail, lstFichResult,
                                 repFiness, addon, Cst.MCO.CodeTypeProcessRsfAceLamda, DruidesInfos.PeriodeForM0, 0, 0, "")
                                 .ContinueWith(async (t2) =>
                                 {
                                     // The success or failure of the upload is only displayed;
                                     // result is left unchanged here.
                                     if (t2.Status != TaskStatus.Faulted)
                                     {
                                         ApiResponse res = await t2;

                                         if (res.Status == "OK")
                                         {
                                             this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "fin transmission"));
                                             JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Finess " + trsurl.FinessData + " : transmission effectuée" +
                                                 System.Environment.NewLine + System.Environment.NewLine + trsurl.MsgInventaireTrans,
                                                 "Transmission " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                         }
                                         else
                                         {
                                             this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "erreur transmission : " + res.Message));
                                             JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Erreur finess " + trsurl.FinessData + " : " + res.Message,
                                                 string.Format("Transmission {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                         }
                                     }
                                     else
                                     {
                                         this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "erreur transmission"));
                                         JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Finess " + trsurl.FinessData + " : échec de la transmission",
                                             string.Format("Transmission {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                     }
                                 }, scheduler);

                            if (lstTransUrl.Count == 0)
                            {
                                this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "aucune transmission"));
                                JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Finess " + trsurl.FinessData + " : aucune url de transmission pour " +
                                    DruidesInfos.categorieSelect.ToString() +
                                    (SousCategories.RSFACE_LAMDA.ToString() != string.Empty ? " / " + SousCategories.RSFACE_LAMDA.ToString() : "") + " !",
                                    "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the URL loading or the file copies mark the bar and are thrown
                    // again to btnTransmettre_Click, which does not catch them.
                    this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "erreur transmission"));
                    throw ex;
                }
            }
            finally
            {
                // The working copies named in these variables are removed, if set and still
                // present.
                if (fichierPanierTravail != string.Empty && File.Exists(fichierPanierTravail)) { File.Delete(fichierPanierTravail); }
                if (fichierOrigineTravail != string.Empty && File.Exists(fichierOrigineTravail)) { File.Delete(fichierOrigineTravail); }

                // Rafraichir l'etat de la transmission
                if (!this.DesignMode && this.ucEtatTransmission != null)
                {
                    try
                    {
                        // After a transmission attempt the displayed state is refreshed, with the
                        // same keys and fallback as the Load handler. It is skipped in the
                        // designer.
                        TransmissionStatut transSt = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.RsfaceLamda, Cst.MCO.CodeTypeProcessRsfAceLamda,
                            DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        this.ucEtatTransmission.EtatTransmission = Utils.ToEnum<EtatTransmission>(transSt.Etat, EtatTransmission.INDETERMINE);
                    }
                    catch
                    {
                        this.ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
                    }
                }

                // Unlocks the UI in every case, including after an exception.
                this.Invoke(() => this.GererAccessibiliteUC(true));
            }

            return result;
        }

        /// <summary>
        /// Starts server-side processing for the PMSI FINESS, then polls its state until it is no
        /// longer PROCESSING. It finally refreshes the transmission state, whatever the outcome.
        /// </summary>
        public async Task<bool> Traiter()
        {
            bool result = true;
            EtatTraitement etatTraitement = EtatTraitement.INDETERMINE;
            EtatTraitement etatTraitTracking = EtatTraitement.INDETERMINE;
            string trtEnCours = "traitement en cours ";
            int nbEtapes = 1;

            try
            {
                try
                {
                    // Set directly, because this runs on the UI thread when called from
                    // btnTraiter_Click.
                    this.Cursor = Cursors.AppStarting;
                    this.pbWait.Visible = true;

                    try
                    {
                        // A failed state lookup gives INDETERMINE, which does not allow a new
                        // processing to start.
                        TraitementStatut traitSt = await DruidesInfos.TraitSrv.GetEtatTraitement(Cst.MCO.ProcessType.RsfaceLamda,
                            Cst.MCO.CodeTypeProcessRsfAceLamda, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        etatTraitement = Utils.ToEnum<EtatTraitement>(traitSt.Etat, EtatTraitement.INDETERMINE);
                    }
                    catch
                    {
                        etatTraitement = EtatTraitement.INDETERMINE;
                    }

                    // Only a FREE state or a previous SUCCESS allows a new processing. PROCESSING,
                    // VALIDATED, INDETERMINE and every other state lead to the refusal branch.
                    if (etatTraitement == EtatTraitement.FREE || etatTraitement == EtatTraitement.SUCCESS)
                    {
                        // Sends the processing command, then falls into the polling loop; the loop
                        // keeps going for as long as the server reports PROCESSING.
                        await DruidesInfos.TraitSrv.ProcessCommandOnPmsi(Cst.MCO.ProcessType.RsfaceLamda, DruidesInfos.AnneePeriode,
                            Cst.MCO.CodeTypeProcessRsfAceLamda, DruidesInfos.FinessPmsi, DruidesInfos.PeriodeForM0);

                        bool enCours = true;
                        // Counts the polls and sets the number of dots shown on the bar.
                        int cptTracking = 1;

                        // Suivi du traitement
                        while (enCours)
                        {
                            try
                            {
                                TraitementStatut traitSt = await DruidesInfos.TraitSrv.GetEtatTraitement(Cst.MCO.ProcessType.RsfaceLamda,
                                    Cst.MCO.CodeTypeProcessRsfAceLamda, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                                etatTraitTracking = Utils.ToEnum<EtatTraitement>(traitSt.Etat, EtatTraitement.INDETERMINE);
                            }
                            catch
                            {
                                etatTraitTracking = EtatTraitement.INDETERMINE;
                            }

                            // Any state other than PROCESSING ends the loop; a failed lookup gives
                            // INDETERMINE and also ends it.
                            enCours = etatTraitTracking == EtatTraitement.PROCESSING;

                            if (!enCours)
                            {
                                // Only SUCCESS is a good end; every other final state, INDETERMINE
                                // included, is reported as a failure.
                                if (etatTraitTracking == EtatTraitement.SUCCESS)
                                {
                                    this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "traitement terminé"));
                                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Le traitement du finess " + DruidesInfos.FinessPmsi + " s'est terminé avec succès",
                                        "Traitement", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes,
                                        "traitement en échec (" + etatTraitTracking.ToString() + ")"));
                                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Finess " + DruidesInfos.FinessPmsi + " : traitement en erreur (" + etatTraitTracking.ToString() + ")",
                                        "Traitement", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    // After its own message, this exception goes to the catch
                                    // below, which marks the bar "erreur traitement" and shows a
                                    // second box with the same text.
                                    throw new Exception("Finess " + DruidesInfos.FinessPmsi + " : traitement en échec (" + etatTraitTracking.ToString() + ")");
                                }
                            }
                            else
                            {
                                // The dot count grows with each poll. For example, the third poll
                                // shows "traitement en cours ..." because the prefix ends with a
                                // space.
                                this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, trtEnCours + "".PadLeft(cptTracking, '.')));
                                // Waits 2000 ms between polls without blocking the UI thread.
                                await Task.Delay(2000);
                            }

                            cptTracking++;
                        }
                    }
                    else
                    {
                        this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes,
                            "Traitement impossible, un traitement est déjà en cours ou validé"));
                        JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Traitement impossible, un traitement est déjà en cours ou validé",
                            "Traitement", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        // Returning false still runs the finally block, which resets the cursor
                        // and refreshes the state.
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    this.Invoke(() => this.ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "erreur traitement"));
                    // Errors from the start command or from a failed processing are shown, and the
                    // method goes on to return true.
                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show(ex.Message);
                }
            }
            finally
            {
                // The wait cursor and the wait picture are reset on every exit path.
                this.Cursor = Cursors.Default;
                this.pbWait.Visible = false;

                // Rafraichir l'etat de la transmission
                if (!this.DesignMode && this.ucEtatTransmission != null)
                {
                    try
                    {
                        // The transmission state is refreshed after processing, using the same
                        // keys as the Load handler; a failed lookup gives INDETERMINE.
                        TransmissionStatut transSt = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.RsfaceLamda, Cst.MCO.CodeTypeProcessRsfAceLamda,
                            DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        this.ucEtatTransmission.EtatTransmission = Utils.ToEnum<EtatTransmission>(transSt.Etat, EtatTransmission.INDETERMINE);
                    }
                    catch
                    {
                        this.ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
                    }
                }
            }

            // false comes back only when the start is refused; every other path returns true.
            return result;
        }

        /// <summary>
        /// Gerer accessibilité bouttons des UC action en cour
        /// </summary>
        private void GererAccessibiliteUC(bool accessible)
        {
            // Locks or unlocks the actions in one place. When unlocking, the offline mode and the
            // control token still apply, so a server-only button stays disabled offline.
            this.btnEtatePMSI.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            this.btnControler.Enabled = accessible && !DruidesInfos.TokenControleEnCours;
            this.btnExporter.Enabled = accessible;
            this.btnInOut.Enabled = accessible;
            this.btnTraiter.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            this.btnTransmettre.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            // Disabling the folder group stops the folder from being changed while a job reads
            // from it.
            this.gbFactures.Enabled = accessible;
            // The wait picture is shown exactly while the buttons are locked.
            this.pbWait.Visible = !accessible;
            // Processes pending messages so the new states repaint at once. This must run on the
            // UI thread, which is why pool-thread callers wrap it in Invoke.
            Application.DoEvents();
        }
        #endregion

    }
}

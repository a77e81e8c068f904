/*
 * Lays out file-import groups above a docked button panel.
 */
using System;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoRsfOqn : UserControl
    {
        #region divers

        /// <summary>
        /// Suspends layout until all children are added.
        /// </summary>
        private void InitializeComponent()
        {
            components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DruidesClient.UI.UC.ucMcoRsfOqn));
            gbSejours = new global::System.Windows.Forms.GroupBox();
            btGestionUM = new global::System.Windows.Forms.Button();
            ucImportFichierRSS = new DruidesClient.UI.UC.ucImportFichier();
            ucImportFichierUM = new DruidesClient.UI.UC.ucImportFichier();
            gbFichcomp = new global::System.Windows.Forms.GroupBox();
            ucImportFichierMEDACAN = new DruidesClient.UI.UC.ucImportFichier();
            ucImportFichierMED = new DruidesClient.UI.UC.ucImportFichier();
            gbFactures = new global::System.Windows.Forms.GroupBox();
            ucImportFichierRSF = new DruidesClient.UI.UC.ucImportFichier();
            cbAssoDialyse = new global::System.Windows.Forms.CheckBox();
            gbDialyse = new global::System.Windows.Forms.GroupBox();
            cbAssoDialyseMultiFiness = new global::System.Windows.Forms.CheckBox();
            errorProvider = new global::System.Windows.Forms.ErrorProvider(components);
            gbTransmission = new global::System.Windows.Forms.GroupBox();
            ucEtatTransmission = new global::DruidesClient.UI.UC.ucEtatTransmission();
            druidesColorExtenderProvider1 = new global::DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider();
            btnTraiter = new global::System.Windows.Forms.Button();
            btnTransmettre = new global::System.Windows.Forms.Button();
            btnControler = new global::System.Windows.Forms.Button();
            pbWait = new global::System.Windows.Forms.PictureBox();
            panelBouton = new global::System.Windows.Forms.Panel();
            btnInOut = new global::System.Windows.Forms.Button();
            btnExporter = new global::System.Windows.Forms.Button();
            ucTextProgressBar1 = new DruidesClient.UI.UC.ucTextProgressBar();
            btnEtatePMSI = new global::System.Windows.Forms.Button();
            gbDatexp = new global::System.Windows.Forms.GroupBox();
            ucImportFichierDXPDmIntraGhs = new DruidesClient.UI.UC.ucImportFichier();
            ucImportFichierDXPMedCancer = new DruidesClient.UI.UC.ucImportFichier();
            ucImportFichierDXPCarTCellsSuivi = new DruidesClient.UI.UC.ucImportFichier();
            ucImportFichierDXPCarTCellsPatient = new DruidesClient.UI.UC.ucImportFichier();
            panelMain = new global::System.Windows.Forms.Panel();
            btnClearAll = new System.Windows.Forms.Button();
            gbSejours.SuspendLayout();
            gbFichcomp.SuspendLayout();
            gbFactures.SuspendLayout();
            gbDialyse.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            gbTransmission.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)pbWait).BeginInit();
            panelBouton.SuspendLayout();
            gbDatexp.SuspendLayout();
            panelMain.SuspendLayout();
            SuspendLayout();
            // 
            // gbSejours
            // 
            gbSejours.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            gbSejours.Controls.Add(btGestionUM);
            gbSejours.Controls.Add(ucImportFichierRSS);
            gbSejours.Controls.Add(ucImportFichierUM);
            gbSejours.Font = new global::System.Drawing.Font("Albany AMT", 9F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gbSejours.Location = new global::System.Drawing.Point(3, 31);
            gbSejours.Name = "gbSejours";
            gbSejours.Size = new global::System.Drawing.Size(1043, 80);
            gbSejours.TabIndex = 11;
            gbSejours.TabStop = false;
            gbSejours.Text = "SEJOURS";
            // 
            // btGestionUM
            // 
            btGestionUM.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            btGestionUM.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            btGestionUM.FlatAppearance.BorderColor = global::System.Drawing.Color.Silver;
            btGestionUM.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            btGestionUM.Font = new global::System.Drawing.Font("Albany AMT", 10F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btGestionUM.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            btGestionUM.ImageAlign = global::System.Drawing.ContentAlignment.TopCenter;
            btGestionUM.ImageIndex = 2;
            btGestionUM.Location = new global::System.Drawing.Point(949, 22);
            btGestionUM.Name = "btGestionUM";
            btGestionUM.Size = new global::System.Drawing.Size(87, 46);
            btGestionUM.TabIndex = 27;
            btGestionUM.Text = "UM";
            btGestionUM.UseCompatibleTextRendering = true;
            btGestionUM.UseVisualStyleBackColor = false;
            btGestionUM.Click += new global::System.EventHandler(btGestionUM_Click);
            // 
            // ucImportFichierRSS
            // 
            ucImportFichierRSS.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierRSS.CaseACocherFichier = false;
            ucImportFichierRSS.EditionFichier = false;
            ucImportFichierRSS.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            ucImportFichierRSS.ImportFichierEnCours = null;
            ucImportFichierRSS.Location = new global::System.Drawing.Point(4, 19);
            ucImportFichierRSS.Margin = new global::System.Windows.Forms.Padding(0);
            ucImportFichierRSS.Name = "ucImportFichierRSS";
            ucImportFichierRSS.NomFichier = "";
            ucImportFichierRSS.Size = new global::System.Drawing.Size(924, 26);
            ucImportFichierRSS.TabIndex = 8;
            ucImportFichierRSS.TitreFichier = "Fichiers";
            ucImportFichierRSS.TypeFichier = DruidesClient.Models.TypeFichier.RSS;
            ucImportFichierRSS.TypeSelection = DruidesClient.Models.TypeSelection.FICHIER;
            // 
            // ucImportFichierUM
            // 
            ucImportFichierUM.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierUM.CaseACocherFichier = false;
            ucImportFichierUM.EditionFichier = true;
            ucImportFichierUM.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            ucImportFichierUM.ImportFichierEnCours = null;
            ucImportFichierUM.Location = new global::System.Drawing.Point(4, 51);
            ucImportFichierUM.Margin = new global::System.Windows.Forms.Padding(0);
            ucImportFichierUM.Name = "ucImportFichierUM";
            ucImportFichierUM.NomFichier = "";
            ucImportFichierUM.Size = new global::System.Drawing.Size(924, 26);
            ucImportFichierUM.TabIndex = 9;
            ucImportFichierUM.TitreFichier = "Fichiers";
            ucImportFichierUM.TypeFichier = DruidesClient.Models.TypeFichier.UM;
            ucImportFichierUM.TypeSelection = DruidesClient.Models.TypeSelection.FICHIER;
            // 
            // gbFichcomp
            // 
            gbFichcomp.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            gbFichcomp.Controls.Add(ucImportFichierMEDACAN);
            gbFichcomp.Controls.Add(ucImportFichierMED);
            gbFichcomp.Font = new global::System.Drawing.Font("Albany AMT", 9F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gbFichcomp.Location = new global::System.Drawing.Point(3, 114);
            gbFichcomp.Margin = new global::System.Windows.Forms.Padding(0);
            gbFichcomp.Name = "gbFichcomp";
            gbFichcomp.Padding = new global::System.Windows.Forms.Padding(0);
            gbFichcomp.Size = new global::System.Drawing.Size(1043, 90);
            gbFichcomp.TabIndex = 12;
            gbFichcomp.TabStop = false;
            gbFichcomp.Text = "FICHIERS COMPLEMENTAIRES";
            // 
            // ucImportFichierMEDACAN
            // 
            ucImportFichierMEDACAN.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierMEDACAN.CaseACocherFichier = false;
            ucImportFichierMEDACAN.EditionFichier = false;
            ucImportFichierMEDACAN.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            ucImportFichierMEDACAN.ImportFichierEnCours = null;
            ucImportFichierMEDACAN.Location = new global::System.Drawing.Point(3, 50);
            ucImportFichierMEDACAN.Margin = new global::System.Windows.Forms.Padding(0);
            ucImportFichierMEDACAN.Name = "ucImportFichierMEDACAN";
            ucImportFichierMEDACAN.NomFichier = "";
            ucImportFichierMEDACAN.Size = new global::System.Drawing.Size(1025, 26);
            ucImportFichierMEDACAN.TabIndex = 7;
            ucImportFichierMEDACAN.TitreFichier = "Fichiers";
            ucImportFichierMEDACAN.TypeFichier = DruidesClient.Models.TypeFichier.IVG;
            ucImportFichierMEDACAN.TypeSelection = DruidesClient.Models.TypeSelection.FICHIER;
            // 
            // ucImportFichierMED
            // 
            ucImportFichierMED.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierMED.CaseACocherFichier = false;
            ucImportFichierMED.EditionFichier = false;
            ucImportFichierMED.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            ucImportFichierMED.ImportFichierEnCours = null;
            ucImportFichierMED.Location = new global::System.Drawing.Point(3, 17);
            ucImportFichierMED.Margin = new global::System.Windows.Forms.Padding(0);
            ucImportFichierMED.Name = "ucImportFichierMED";
            ucImportFichierMED.NomFichier = "";
            ucImportFichierMED.Size = new global::System.Drawing.Size(1025, 26);
            ucImportFichierMED.TabIndex = 1;
            ucImportFichierMED.TitreFichier = "Fichiers";
            ucImportFichierMED.TypeFichier = DruidesClient.Models.TypeFichier.MEDAPAC;
            ucImportFichierMED.TypeSelection = DruidesClient.Models.TypeSelection.FICHIER;
            // 
            // gbFactures
            // 
            gbFactures.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            gbFactures.Controls.Add(ucImportFichierRSF);
            gbFactures.Font = new global::System.Drawing.Font("Albany AMT", 9F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gbFactures.Location = new global::System.Drawing.Point(3, 205);
            gbFactures.Name = "gbFactures";
            gbFactures.Size = new global::System.Drawing.Size(1043, 52);
            gbFactures.TabIndex = 13;
            gbFactures.TabStop = false;
            gbFactures.Text = "FACTURES";
            // 
            // ucImportFichierRSF
            // 
            ucImportFichierRSF.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierRSF.CaseACocherFichier = false;
            ucImportFichierRSF.EditionFichier = false;
            ucImportFichierRSF.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            ucImportFichierRSF.ImportFichierEnCours = null;
            ucImportFichierRSF.Location = new global::System.Drawing.Point(3, 16);
            ucImportFichierRSF.Margin = new global::System.Windows.Forms.Padding(0);
            ucImportFichierRSF.Name = "ucImportFichierRSF";
            ucImportFichierRSF.NomFichier = "";
            ucImportFichierRSF.Size = new global::System.Drawing.Size(1025, 29);
            ucImportFichierRSF.TabIndex = 0;
            ucImportFichierRSF.TitreFichier = "Fichiers";
            ucImportFichierRSF.TypeFichier = DruidesClient.Models.TypeFichier.RSF;
            ucImportFichierRSF.TypeSelection = DruidesClient.Models.TypeSelection.FICHIER;
            // 
            // cbAssoDialyse
            // 
            cbAssoDialyse.AutoSize = true;
            cbAssoDialyse.Location = new global::System.Drawing.Point(6, 22);
            cbAssoDialyse.Name = "cbAssoDialyse";
            cbAssoDialyse.Size = new global::System.Drawing.Size(191, 19);
            cbAssoDialyse.TabIndex = 14;
            cbAssoDialyse.Text = "EXCLURE DE LA DIALYSE ?";
            cbAssoDialyse.UseVisualStyleBackColor = true;
            cbAssoDialyse.CheckedChanged += new global::System.EventHandler(cbAssoDialyse_CheckedChanged);
            // 
            // gbDialyse
            // 
            gbDialyse.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            gbDialyse.Controls.Add(cbAssoDialyseMultiFiness);
            gbDialyse.Controls.Add(cbAssoDialyse);
            gbDialyse.Font = new global::System.Drawing.Font("Albany AMT", 9F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gbDialyse.Location = new global::System.Drawing.Point(3, 400);
            gbDialyse.Name = "gbDialyse";
            gbDialyse.Size = new global::System.Drawing.Size(1043, 52);
            gbDialyse.TabIndex = 15;
            gbDialyse.TabStop = false;
            gbDialyse.Text = "DIALYSE";
            // 
            // cbAssoDialyseMultiFiness
            // 
            cbAssoDialyseMultiFiness.AutoSize = true;
            cbAssoDialyseMultiFiness.Location = new global::System.Drawing.Point(328, 22);
            cbAssoDialyseMultiFiness.Name = "cbAssoDialyseMultiFiness";
            cbAssoDialyseMultiFiness.Size = new global::System.Drawing.Size(267, 19);
            cbAssoDialyseMultiFiness.TabIndex = 15;
            cbAssoDialyseMultiFiness.Text = "Activer la facturation hors établissement ?";
            cbAssoDialyseMultiFiness.UseVisualStyleBackColor = true;
            cbAssoDialyseMultiFiness.CheckedChanged += new global::System.EventHandler(cbAssoDialyseMultiFiness_CheckedChanged);
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // gbTransmission
            // 
            gbTransmission.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            gbTransmission.Controls.Add(ucEtatTransmission);
            gbTransmission.Font = new global::System.Drawing.Font("Albany AMT", 9F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gbTransmission.Location = new global::System.Drawing.Point(3, 456);
            gbTransmission.Name = "gbTransmission";
            gbTransmission.Size = new global::System.Drawing.Size(1043, 52);
            gbTransmission.TabIndex = 20;
            gbTransmission.TabStop = false;
            gbTransmission.Text = "ETAT DE LA TRANSMISSION";
            // 
            // ucEtatTransmission
            // 
            ucEtatTransmission.EtatTransmission = DruidesClient.Models.EtatTransmission.INDETERMINE;
            ucEtatTransmission.FichierRapportDetailCsv = null;
            ucEtatTransmission.FichierRapportGlobal = null;
            ucEtatTransmission.Font = new global::System.Drawing.Font("Albany AMT", 9F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            ucEtatTransmission.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            ucEtatTransmission.Location = new global::System.Drawing.Point(6, 19);
            ucEtatTransmission.Margin = new global::System.Windows.Forms.Padding(3, 4, 3, 4);
            ucEtatTransmission.Name = "ucEtatTransmission";
            ucEtatTransmission.Size = new global::System.Drawing.Size(673, 26);
            ucEtatTransmission.TabIndex = 0;
            ucEtatTransmission.TitreFichier = "";
            ucEtatTransmission.TypeFichier = DruidesClient.Models.TypeFichier.NONE;
            // 
            // btnTraiter
            // 
            btnTraiter.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            btnTraiter.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            btnTraiter.Enabled = false;
            btnTraiter.FlatAppearance.BorderColor = global::System.Drawing.Color.Silver;
            btnTraiter.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            btnTraiter.Font = new global::System.Drawing.Font("Albany AMT", 9F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnTraiter.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            btnTraiter.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            btnTraiter.ImageIndex = 2;
            btnTraiter.Location = new global::System.Drawing.Point(884, 6);
            btnTraiter.Name = "btnTraiter";
            btnTraiter.Size = new global::System.Drawing.Size(162, 44);
            btnTraiter.TabIndex = 25;
            btnTraiter.Text = "  TRAITER";
            btnTraiter.UseCompatibleTextRendering = true;
            btnTraiter.UseVisualStyleBackColor = false;
            btnTraiter.Click += new global::System.EventHandler(btnTraiter_Click);
            // 
            // btnTransmettre
            // 
            btnTransmettre.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            btnTransmettre.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            btnTransmettre.FlatAppearance.BorderColor = global::System.Drawing.Color.Silver;
            btnTransmettre.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            btnTransmettre.Font = new global::System.Drawing.Font("Albany AMT", 9F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnTransmettre.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            btnTransmettre.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            btnTransmettre.ImageIndex = 2;
            btnTransmettre.Location = new global::System.Drawing.Point(718, 6);
            btnTransmettre.Name = "btnTransmettre";
            btnTransmettre.Size = new global::System.Drawing.Size(162, 44);
            btnTransmettre.TabIndex = 26;
            btnTransmettre.Text = "  TRANSMETTRE";
            btnTransmettre.UseCompatibleTextRendering = true;
            btnTransmettre.UseVisualStyleBackColor = false;
            btnTransmettre.Click += new global::System.EventHandler(btnTransmettre_Click);
            // 
            // btnControler
            // 
            btnControler.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            btnControler.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            btnControler.FlatAppearance.BorderColor = global::System.Drawing.Color.Silver;
            btnControler.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            btnControler.Font = new global::System.Drawing.Font("Albany AMT", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnControler.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            btnControler.ImageAlign = global::System.Drawing.ContentAlignment.TopCenter;
            btnControler.ImageIndex = 2;
            btnControler.Location = new global::System.Drawing.Point(221, 6);
            btnControler.Name = "btnControler";
            btnControler.Size = new global::System.Drawing.Size(162, 44);
            btnControler.TabIndex = 27;
            btnControler.Text = "CONTROLER";
            btnControler.UseCompatibleTextRendering = true;
            btnControler.UseVisualStyleBackColor = false;
            btnControler.Click += new global::System.EventHandler(btnControler_Click);
            // 
            // pbWait
            // 
            pbWait.Image = (global::System.Drawing.Image)resources.GetObject("pbWait.Image");
            pbWait.Location = new global::System.Drawing.Point(6, 8);
            pbWait.Name = "pbWait";
            pbWait.Size = new global::System.Drawing.Size(40, 40);
            pbWait.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pbWait.TabIndex = 31;
            pbWait.TabStop = false;
            pbWait.Visible = false;
            // 
            // panelBouton
            // 
            panelBouton.Controls.Add(btnInOut);
            panelBouton.Controls.Add(btnExporter);
            panelBouton.Controls.Add(ucTextProgressBar1);
            panelBouton.Controls.Add(btnEtatePMSI);
            panelBouton.Controls.Add(btnTraiter);
            panelBouton.Controls.Add(pbWait);
            panelBouton.Controls.Add(btnControler);
            panelBouton.Controls.Add(btnTransmettre);
            // pBarEtape / lblFinessEnCoursTraitement: processing progress of the FINESS in progress
            pBarEtape = new global::System.Windows.Forms.ProgressBar { Name = "pBarEtape", Location = new global::System.Drawing.Point(52, 40), Size = new global::System.Drawing.Size(160, 10), Maximum = 100 };
            lblFinessEnCoursTraitement = new global::System.Windows.Forms.Label { Name = "lblFinessEnCoursTraitement", Location = new global::System.Drawing.Point(52, 8), Size = new global::System.Drawing.Size(160, 30), AutoEllipsis = true };
            panelBouton.Controls.Add(pBarEtape);
            panelBouton.Controls.Add(lblFinessEnCoursTraitement);
            panelBouton.Dock = global::System.Windows.Forms.DockStyle.Bottom;
            panelBouton.Location = new global::System.Drawing.Point(0, 521);
            panelBouton.Name = "panelBouton";
            panelBouton.Size = new global::System.Drawing.Size(1052, 95);
            panelBouton.TabIndex = 32;
            // 
            // btnInOut
            // 
            btnInOut.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            btnInOut.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            btnInOut.FlatAppearance.BorderColor = global::System.Drawing.Color.Silver;
            btnInOut.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            btnInOut.Font = new global::System.Drawing.Font("Albany AMT", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnInOut.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            btnInOut.ImageAlign = global::System.Drawing.ContentAlignment.TopCenter;
            btnInOut.ImageIndex = 2;
            btnInOut.Location = new global::System.Drawing.Point(387, 6);
            btnInOut.Name = "btnInOut";
            btnInOut.Size = new global::System.Drawing.Size(162, 44);
            btnInOut.TabIndex = 38;
            btnInOut.Text = "INOUT";
            btnInOut.UseCompatibleTextRendering = true;
            btnInOut.UseVisualStyleBackColor = false;
            btnInOut.Click += new global::System.EventHandler(btnInOut_Click);
            // 
            // btnExporter
            // 
            btnExporter.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            btnExporter.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            btnExporter.FlatAppearance.BorderColor = global::System.Drawing.Color.Silver;
            btnExporter.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            btnExporter.Font = new global::System.Drawing.Font("Albany AMT", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnExporter.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            btnExporter.ImageAlign = global::System.Drawing.ContentAlignment.TopCenter;
            btnExporter.ImageIndex = 2;
            btnExporter.Location = new global::System.Drawing.Point(552, 6);
            btnExporter.Name = "btnExporter";
            btnExporter.Size = new global::System.Drawing.Size(162, 44);
            btnExporter.TabIndex = 37;
            btnExporter.Text = "EXPORTER";
            btnExporter.UseCompatibleTextRendering = true;
            btnExporter.UseVisualStyleBackColor = false;
            btnExporter.Click += new global::System.EventHandler(btnExporter_Click);
            // 
            // ucTextProgressBar1
            // 
            ucTextProgressBar1.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            ucTextProgressBar1.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            ucTextProgressBar1.Location = new global::System.Drawing.Point(7, 53);
            ucTextProgressBar1.Message = "";
            ucTextProgressBar1.Name = "ucTextProgressBar1";
            ucTextProgressBar1.NumEtape = 0;
            ucTextProgressBar1.ProgressColor = global::System.Drawing.Color.FromArgb(23, 161, 224);
            ucTextProgressBar1.Size = new global::System.Drawing.Size(1039, 39);
            ucTextProgressBar1.TabIndex = 36;
            ucTextProgressBar1.Titre = "";
            // 
            // btnEtatePMSI
            // 
            btnEtatePMSI.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            btnEtatePMSI.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            btnEtatePMSI.FlatAppearance.BorderColor = global::System.Drawing.Color.Silver;
            btnEtatePMSI.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            btnEtatePMSI.Font = new global::System.Drawing.Font("Albany AMT", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnEtatePMSI.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            btnEtatePMSI.ImageAlign = global::System.Drawing.ContentAlignment.TopCenter;
            btnEtatePMSI.ImageIndex = 2;
            btnEtatePMSI.Location = new global::System.Drawing.Point(55, 6);
            btnEtatePMSI.Name = "btnEtatePMSI";
            btnEtatePMSI.Size = new global::System.Drawing.Size(162, 44);
            btnEtatePMSI.TabIndex = 32;
            btnEtatePMSI.Text = "ETAT PMSI";
            btnEtatePMSI.UseCompatibleTextRendering = true;
            btnEtatePMSI.UseVisualStyleBackColor = false;
            btnEtatePMSI.Click += new global::System.EventHandler(btnEtatePMSI_Click);
            // 
            // gbDatexp
            // 
            gbDatexp.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            gbDatexp.Controls.Add(ucImportFichierDXPDmIntraGhs);
            gbDatexp.Controls.Add(ucImportFichierDXPMedCancer);
            gbDatexp.Controls.Add(ucImportFichierDXPCarTCellsSuivi);
            gbDatexp.Controls.Add(ucImportFichierDXPCarTCellsPatient);
            gbDatexp.Font = new global::System.Drawing.Font("Albany AMT", 9F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gbDatexp.Location = new global::System.Drawing.Point(3, 263);
            gbDatexp.Name = "gbDatexp";
            gbDatexp.Padding = new global::System.Windows.Forms.Padding(0);
            gbDatexp.Size = new global::System.Drawing.Size(1043, 136);
            gbDatexp.TabIndex = 33;
            gbDatexp.TabStop = false;
            gbDatexp.Text = "FACTURES COMPLEMENTAIRES";
            // 
            // ucImportFichierDXPDmIntraGhs
            // 
            ucImportFichierDXPDmIntraGhs.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierDXPDmIntraGhs.CaseACocherFichier = false;
            ucImportFichierDXPDmIntraGhs.EditionFichier = false;
            ucImportFichierDXPDmIntraGhs.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            ucImportFichierDXPDmIntraGhs.ImportFichierEnCours = null;
            ucImportFichierDXPDmIntraGhs.Location = new global::System.Drawing.Point(3, 101);
            ucImportFichierDXPDmIntraGhs.Margin = new global::System.Windows.Forms.Padding(0);
            ucImportFichierDXPDmIntraGhs.Name = "ucImportFichierDXPDmIntraGhs";
            ucImportFichierDXPDmIntraGhs.NomFichier = "";
            ucImportFichierDXPDmIntraGhs.Size = new global::System.Drawing.Size(1025, 28);
            ucImportFichierDXPDmIntraGhs.TabIndex = 11;
            ucImportFichierDXPDmIntraGhs.TitreFichier = "Fichiers";
            ucImportFichierDXPDmIntraGhs.TypeFichier = DruidesClient.Models.TypeFichier.RSS;
            ucImportFichierDXPDmIntraGhs.TypeSelection = DruidesClient.Models.TypeSelection.FICHIER;
            // 
            // ucImportFichierDXPMedCancer
            // 
            ucImportFichierDXPMedCancer.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierDXPMedCancer.CaseACocherFichier = false;
            ucImportFichierDXPMedCancer.EditionFichier = false;
            ucImportFichierDXPMedCancer.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            ucImportFichierDXPMedCancer.ImportFichierEnCours = null;
            ucImportFichierDXPMedCancer.Location = new global::System.Drawing.Point(3, 73);
            ucImportFichierDXPMedCancer.Margin = new global::System.Windows.Forms.Padding(0);
            ucImportFichierDXPMedCancer.Name = "ucImportFichierDXPMedCancer";
            ucImportFichierDXPMedCancer.NomFichier = "";
            ucImportFichierDXPMedCancer.Size = new global::System.Drawing.Size(1025, 28);
            ucImportFichierDXPMedCancer.TabIndex = 10;
            ucImportFichierDXPMedCancer.TitreFichier = "Fichiers";
            ucImportFichierDXPMedCancer.TypeFichier = DruidesClient.Models.TypeFichier.RSS;
            ucImportFichierDXPMedCancer.TypeSelection = DruidesClient.Models.TypeSelection.FICHIER;
            // 
            // ucImportFichierDXPCarTCellsSuivi
            // 
            ucImportFichierDXPCarTCellsSuivi.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierDXPCarTCellsSuivi.CaseACocherFichier = false;
            ucImportFichierDXPCarTCellsSuivi.EditionFichier = false;
            ucImportFichierDXPCarTCellsSuivi.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            ucImportFichierDXPCarTCellsSuivi.ImportFichierEnCours = null;
            ucImportFichierDXPCarTCellsSuivi.Location = new global::System.Drawing.Point(3, 47);
            ucImportFichierDXPCarTCellsSuivi.Margin = new global::System.Windows.Forms.Padding(0);
            ucImportFichierDXPCarTCellsSuivi.Name = "ucImportFichierDXPCarTCellsSuivi";
            ucImportFichierDXPCarTCellsSuivi.NomFichier = "";
            ucImportFichierDXPCarTCellsSuivi.Size = new global::System.Drawing.Size(1025, 28);
            ucImportFichierDXPCarTCellsSuivi.TabIndex = 9;
            ucImportFichierDXPCarTCellsSuivi.TitreFichier = "Fichiers";
            ucImportFichierDXPCarTCellsSuivi.TypeFichier = DruidesClient.Models.TypeFichier.RSS;
            ucImportFichierDXPCarTCellsSuivi.TypeSelection = DruidesClient.Models.TypeSelection.FICHIER;
            // 
            // ucImportFichierDXPCarTCellsPatient
            // 
            ucImportFichierDXPCarTCellsPatient.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierDXPCarTCellsPatient.CaseACocherFichier = false;
            ucImportFichierDXPCarTCellsPatient.EditionFichier = false;
            ucImportFichierDXPCarTCellsPatient.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            ucImportFichierDXPCarTCellsPatient.ImportFichierEnCours = null;
            ucImportFichierDXPCarTCellsPatient.Location = new global::System.Drawing.Point(3, 21);
            ucImportFichierDXPCarTCellsPatient.Margin = new global::System.Windows.Forms.Padding(0);
            ucImportFichierDXPCarTCellsPatient.Name = "ucImportFichierDXPCarTCellsPatient";
            ucImportFichierDXPCarTCellsPatient.NomFichier = "";
            ucImportFichierDXPCarTCellsPatient.Size = new global::System.Drawing.Size(1025, 28);
            ucImportFichierDXPCarTCellsPatient.TabIndex = 8;
            ucImportFichierDXPCarTCellsPatient.TitreFichier = "Fichiers";
            ucImportFichierDXPCarTCellsPatient.TypeFichier = DruidesClient.Models.TypeFichier.RSS;
            ucImportFichierDXPCarTCellsPatient.TypeSelection = DruidesClient.Models.TypeSelection.FICHIER;
            // 
            // panelMain
            // 
            panelMain.AutoScroll = true;
            panelMain.Controls.Add(btnClearAll);
            panelMain.Controls.Add(gbSejours);
            panelMain.Controls.Add(gbDatexp);
            panelMain.Controls.Add(gbTransmission);
            panelMain.Controls.Add(gbFichcomp);
            panelMain.Controls.Add(gbDialyse);
            panelMain.Controls.Add(gbFactures);
            panelMain.Dock = global::System.Windows.Forms.DockStyle.Fill;
            panelMain.Location = new global::System.Drawing.Point(0, 0);
            panelMain.Name = "panelMain";
            panelMain.Size = new global::System.Drawing.Size(1052, 521);
            panelMain.TabIndex = 28;
            // 
            // btnClearAll
            // 
            btnClearAll.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            btnClearAll.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 255);
            btnClearAll.FlatAppearance.BorderColor = global::System.Drawing.Color.Silver;
            btnClearAll.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
            btnClearAll.Font = new global::System.Drawing.Font("Albany AMT", 10F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnClearAll.ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            btnClearAll.ImageAlign = global::System.Drawing.ContentAlignment.TopCenter;
            btnClearAll.ImageIndex = 2;
            btnClearAll.Location = new global::System.Drawing.Point(846, 8);
            btnClearAll.Name = "btnClearAll";
            btnClearAll.Size = new global::System.Drawing.Size(193, 25);
            btnClearAll.TabIndex = 34;
            btnClearAll.Text = "VIDER TOUS LES CHAMPS";
            btnClearAll.UseCompatibleTextRendering = true;
            btnClearAll.UseVisualStyleBackColor = false;
            btnClearAll.Click += new global::System.EventHandler(btnClearAll_Click);
            // 
            // ucMcoRsfOqn
            // 
            AutoScaleDimensions = new global::System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(panelMain);
            Controls.Add(panelBouton);
            Font = new global::System.Drawing.Font("Albany AMT", 9F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            ForeColor = global::System.Drawing.Color.FromArgb(95, 88, 112);
            Name = "ucMcoRsfOqn";
            Size = new global::System.Drawing.Size(1052, 616);
            Load += new global::System.EventHandler(ucMcoRsfOqn_Load);
            VisibleChanged += new global::System.EventHandler(ucMcoRsfOqn_VisibleChanged);
            gbSejours.ResumeLayout(false);
            gbFichcomp.ResumeLayout(false);
            gbFactures.ResumeLayout(false);
            gbDialyse.ResumeLayout(false);
            gbDialyse.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            gbTransmission.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)pbWait).EndInit();
            panelBouton.ResumeLayout(false);
            gbDatexp.ResumeLayout(false);
            panelMain.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}

namespace DruidesClient.UI.UC
{
    partial class ucMcoFichsupOqn
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMcoFichsupOqn));
            btnControler = new System.Windows.Forms.Button();
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            druidesColorExtenderProvider1 = new DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider();
            btnTraiter = new System.Windows.Forms.Button();
            btnTransmettre = new System.Windows.Forms.Button();
            panelBoutons = new System.Windows.Forms.Panel();
            btnClearAll = new System.Windows.Forms.Button();
            btnExporter = new System.Windows.Forms.Button();
            ucTextProgressBar1 = new ucTextProgressBar();
            btnEtatePMSI = new System.Windows.Forms.Button();
            pbWait = new System.Windows.Forms.PictureBox();
            panelMain = new System.Windows.Forms.Panel();
            gbRihnProd = new System.Windows.Forms.GroupBox();
            ucEtatTransmissionRihnProd = new ucEtatTransmission();
            ucImportFichierRihnProd = new ucImportFichier();
            gbRihnDemand = new System.Windows.Forms.GroupBox();
            ucEtatTransmissionRihnDemand = new ucEtatTransmission();
            ucImportFichierRihnDemand = new ucImportFichier();
            gbPpco = new System.Windows.Forms.GroupBox();
            ucEtatTransmissionPPCO = new ucEtatTransmission();
            ucImportFichierPpco = new ucImportFichier();
            gbTAG = new System.Windows.Forms.GroupBox();
            ucEtatTransmissionPCR_TAG = new ucEtatTransmission();
            ucImportFichierPCR_TAG = new ucImportFichier();
            gbVaccin = new System.Windows.Forms.GroupBox();
            ucEtatTransmissionVaccin = new ucEtatTransmission();
            ucImportFichierVaccin = new ucImportFichier();
            gbMonkeyPox = new System.Windows.Forms.GroupBox();
            ucEtatTransmissionMonkeyPox = new ucEtatTransmission();
            ucImportFichierMonkeyPox = new ucImportFichier();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            panelBoutons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pbWait).BeginInit();
            panelMain.SuspendLayout();
            gbRihnProd.SuspendLayout();
            gbRihnDemand.SuspendLayout();
            gbPpco.SuspendLayout();
            gbTAG.SuspendLayout();
            gbVaccin.SuspendLayout();
            gbMonkeyPox.SuspendLayout();
            SuspendLayout();
            // 
            // btnControler
            // 
            btnControler.BackColor = System.Drawing.Color.FromArgb(127, 148, 184);
            btnControler.BackgroundImage = (System.Drawing.Image)resources.GetObject("btnControler.BackgroundImage");
            btnControler.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnControler.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            btnControler.FlatAppearance.BorderSize = 0;
            btnControler.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnControler.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnControler.ForeColor = System.Drawing.Color.Black;
            druidesColorExtenderProvider1.SetLoadColor(btnControler, true);
            btnControler.Location = new System.Drawing.Point(117, 56);
            btnControler.Name = "btnControler";
            druidesColorExtenderProvider1.SetNoLock(btnControler, false);
            btnControler.Size = new System.Drawing.Size(114, 43);
            btnControler.TabIndex = 67;
            btnControler.Text = "Contrôler";
            btnControler.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnControler.UseVisualStyleBackColor = false;
            btnControler.Click += btnControler_Click;
            // 
            // errorProvider
            // 
            errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            errorProvider.ContainerControl = this;
            // 
            // druidesColorExtenderProvider1
            // 
            druidesColorExtenderProvider1.FormLoader = null;
            // 
            // btnTraiter
            // 
            btnTraiter.BackColor = System.Drawing.Color.FromArgb(127, 148, 184);
            btnTraiter.BackgroundImage = (System.Drawing.Image)resources.GetObject("btnTraiter.BackgroundImage");
            btnTraiter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnTraiter.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            btnTraiter.FlatAppearance.BorderSize = 0;
            btnTraiter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnTraiter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnTraiter.ForeColor = System.Drawing.Color.Black;
            druidesColorExtenderProvider1.SetLoadColor(btnTraiter, true);
            btnTraiter.Location = new System.Drawing.Point(4, 55);
            btnTraiter.Name = "btnTraiter";
            druidesColorExtenderProvider1.SetNoLock(btnTraiter, false);
            btnTraiter.Size = new System.Drawing.Size(114, 43);
            btnTraiter.TabIndex = 68;
            btnTraiter.Text = "Traiter";
            btnTraiter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnTraiter.UseVisualStyleBackColor = false;
            btnTraiter.Click += btnTraiter_Click;
            // 
            // btnTransmettre
            // 
            btnTransmettre.BackColor = System.Drawing.Color.FromArgb(127, 148, 184);
            btnTransmettre.BackgroundImage = (System.Drawing.Image)resources.GetObject("btnTransmettre.BackgroundImage");
            btnTransmettre.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnTransmettre.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            btnTransmettre.FlatAppearance.BorderSize = 0;
            btnTransmettre.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnTransmettre.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnTransmettre.ForeColor = System.Drawing.Color.Black;
            druidesColorExtenderProvider1.SetLoadColor(btnTransmettre, true);
            btnTransmettre.Location = new System.Drawing.Point(462, 57);
            btnTransmettre.Name = "btnTransmettre";
            druidesColorExtenderProvider1.SetNoLock(btnTransmettre, false);
            btnTransmettre.Size = new System.Drawing.Size(143, 43);
            btnTransmettre.TabIndex = 69;
            btnTransmettre.Text = "Transmettre";
            btnTransmettre.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnTransmettre.UseVisualStyleBackColor = false;
            btnTransmettre.Click += btnTransmettre_Click;
            // 
            // panelBoutons
            // 
            panelBoutons.BackColor = System.Drawing.Color.LightGray;
            panelBoutons.BackgroundImage = (System.Drawing.Image)resources.GetObject("panelBoutons.BackgroundImage");
            panelBoutons.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            panelBoutons.Controls.Add(btnClearAll);
            panelBoutons.Controls.Add(btnExporter);
            panelBoutons.Controls.Add(ucTextProgressBar1);
            panelBoutons.Controls.Add(btnEtatePMSI);
            panelBoutons.Controls.Add(btnTransmettre);
            panelBoutons.Controls.Add(btnTraiter);
            panelBoutons.Controls.Add(btnControler);
            panelBoutons.Controls.Add(pbWait);
            panelBoutons.Dock = System.Windows.Forms.DockStyle.Bottom;
            panelBoutons.Location = new System.Drawing.Point(0, 820);
            panelBoutons.Name = "panelBoutons";
            druidesColorExtenderProvider1.SetNoLock(panelBoutons, false);
            panelBoutons.Size = new System.Drawing.Size(1741, 115);
            panelBoutons.TabIndex = 70;
            // 
            // btnClearAll
            // 
            btnClearAll.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            btnClearAll.BackgroundImage = (System.Drawing.Image)resources.GetObject("btnClearAll.BackgroundImage");
            btnClearAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnClearAll.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnClearAll.FlatAppearance.BorderSize = 0;
            btnClearAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnClearAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnClearAll.ForeColor = System.Drawing.Color.Black;
            druidesColorExtenderProvider1.SetLoadColor(btnClearAll, true);
            btnClearAll.Location = new System.Drawing.Point(4, 5);
            btnClearAll.Name = "btnClearAll";
            druidesColorExtenderProvider1.SetNoLock(btnClearAll, false);
            btnClearAll.Size = new System.Drawing.Size(112, 43);
            btnClearAll.TabIndex = 149;
            btnClearAll.Text = "Tout Effacer";
            btnClearAll.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnClearAll.UseVisualStyleBackColor = false;
            btnClearAll.Click += btnClearAll_Click;
            // 
            // btnExporter
            // 
            btnExporter.BackColor = System.Drawing.Color.FromArgb(127, 148, 184);
            btnExporter.BackgroundImage = (System.Drawing.Image)resources.GetObject("btnExporter.BackgroundImage");
            btnExporter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnExporter.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            btnExporter.FlatAppearance.BorderSize = 0;
            btnExporter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnExporter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnExporter.ForeColor = System.Drawing.Color.Black;
            druidesColorExtenderProvider1.SetLoadColor(btnExporter, true);
            btnExporter.Location = new System.Drawing.Point(4, 57);
            btnExporter.Name = "btnExporter";
            druidesColorExtenderProvider1.SetNoLock(btnExporter, false);
            btnExporter.Size = new System.Drawing.Size(112, 43);
            btnExporter.TabIndex = 148;
            btnExporter.Text = "Exporter";
            btnExporter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnExporter.UseVisualStyleBackColor = false;
            btnExporter.Click += btnExporter_Click;
            // 
            // ucTextProgressBar1
            // 
            ucTextProgressBar1.BackColor = System.Drawing.Color.Transparent;
            ucTextProgressBar1.BackgroundImage = (System.Drawing.Image)resources.GetObject("ucTextProgressBar1.BackgroundImage");
            ucTextProgressBar1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            ucTextProgressBar1.Bouton = false;
            ucTextProgressBar1.ColorInterval = System.Drawing.Color.FromArgb(192, 255, 192);
            ucTextProgressBar1.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            ucTextProgressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            ucTextProgressBar1.Interval = 0;
            ucTextProgressBar1.Location = new System.Drawing.Point(0, 0);
            ucTextProgressBar1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            ucTextProgressBar1.Name = "ucTextProgressBar1";
            ucTextProgressBar1.Position = 0F;
            ucTextProgressBar1.Size = new System.Drawing.Size(1441, 113);
            ucTextProgressBar1.TabIndex = 144;
            ucTextProgressBar1.Titre = "";
            ucTextProgressBar1.TitreVisible = false;
            ucTextProgressBar1.Visible = false;
            // 
            // btnEtatePMSI
            // 
            btnEtatePMSI.BackColor = System.Drawing.Color.FromArgb(127, 148, 184);
            btnEtatePMSI.BackgroundImage =btnTraiter.BackgroundImage;
            btnEtatePMSI.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            btnEtatePMSI.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            btnEtatePMSI.FlatAppearance.BorderSize = 0;
            btnEtatePMSI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnEtatePMSI.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnEtatePMSI.ForeColor = System.Drawing.Color.Black;
            druidesColorExtenderProvider1.SetLoadColor(btnEtatePMSI, true);
            btnEtatePMSI.Location = new System.Drawing.Point(607, 57);
            btnEtatePMSI.Name = "btnEtatePMSI";
            druidesColorExtenderProvider1.SetNoLock(btnEtatePMSI, false);
            btnEtatePMSI.Size = new System.Drawing.Size(114, 43);
            btnEtatePMSI.TabIndex = 70;
            btnEtatePMSI.Text = "Editer Bilan";
            btnEtatePMSI.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnEtatePMSI.UseVisualStyleBackColor = false;
            // 
            // pbWait
            // 
            pbWait.BackColor = System.Drawing.Color.Transparent;
            pbWait.Dock = System.Windows.Forms.DockStyle.Right;
            pbWait.Image = Properties.Resources.Druids_Medical_FSOqn_SpinAnimation;
            pbWait.Location = new System.Drawing.Point(1441, 0);
            pbWait.Name = "pbWait";
            druidesColorExtenderProvider1.SetNoLock(pbWait, false);
            pbWait.Size = new System.Drawing.Size(300, 113);
            pbWait.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pbWait.TabIndex = 86;
            pbWait.TabStop = false;
            pbWait.Visible = false;
            // 
            // panelMain
            // 
            panelMain.AutoScroll = true;
            panelMain.Controls.Add(gbMonkeyPox);
            panelMain.Controls.Add(gbVaccin);
            panelMain.Controls.Add(gbTAG);
            panelMain.Controls.Add(gbPpco);
            panelMain.Controls.Add(gbRihnDemand);
            panelMain.Controls.Add(gbRihnProd);
            panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            panelMain.Location = new System.Drawing.Point(0, 0);
            panelMain.Name = "panelMain";
            druidesColorExtenderProvider1.SetNoLock(panelMain, false);
            panelMain.Size = new System.Drawing.Size(1741, 820);
            panelMain.TabIndex = 71;
            // 
            // gbRihnProd
            // 
            gbRihnProd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbRihnProd.Controls.Add(ucEtatTransmissionRihnProd);
            gbRihnProd.Controls.Add(ucImportFichierRihnProd);
            gbRihnProd.Font = new System.Drawing.Font("Segoe UI", 9F);
            gbRihnProd.Location = new System.Drawing.Point(8, 3);
            gbRihnProd.Name = "gbRihnProd";
            gbRihnProd.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            druidesColorExtenderProvider1.SetReverseColor(gbRihnProd, false);
            gbRihnProd.Size = new System.Drawing.Size(1054, 252);
            gbRihnProd.TabIndex = 2;
            gbRihnProd.TabStop = false;
            gbRihnProd.Text = "RIH-N Producteur";
            // 
            // ucEtatTransmissionRihnProd
            // 
            ucEtatTransmissionRihnProd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ucEtatTransmissionRihnProd.DetailFichierImporteOQN = new System.Collections.Generic.Dictionary<string, DruidesClient.Models.McoInfos.DetailFichierImporteOQNCsv>(0, System.StringComparer.OrdinalIgnoreCase);
            ucEtatTransmissionRihnProd.Location = new System.Drawing.Point(351, 16);
            ucEtatTransmissionRihnProd.Name = "ucEtatTransmissionRihnProd";
            druidesColorExtenderProvider1.SetNoLock(ucEtatTransmissionRihnProd, false);
            ucEtatTransmissionRihnProd.Size = new System.Drawing.Size(700, 234);
            ucEtatTransmissionRihnProd.TabIndex = 1;
            // 
            // ucImportFichierRihnProd
            // 
            ucImportFichierRihnProd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierRihnProd.AutoNwPreselectionForListeFichierImport = false;
            ucImportFichierRihnProd.BackColor = System.Drawing.Color.FromArgb(239, 241, 250);
            ucImportFichierRihnProd.ButtonImportMsgBoxBtn = System.Windows.Forms.MessageBoxButtons.YesNo;
            ucImportFichierRihnProd.EditionFichier = false;
            ucImportFichierRihnProd.FormatCourt = true;
            ucImportFichierRihnProd.Location = new System.Drawing.Point(7, 16);
            ucImportFichierRihnProd.NomFichier = "";
            ucImportFichierRihnProd.NomPrenomRcvDs = null;
            ucImportFichierRihnProd.NoModificationCboss = false;
            ucImportFichierRihnProd.RepCour = null;
            ucImportFichierRihnProd.RepInput = null;
            ucImportFichierRihnProd.RepOutput = null;
            ucImportFichierRihnProd.RepProgr = null;
            ucImportFichierRihnProd.RepRcv = null;
            ucImportFichierRihnProd.RepRcvDs = null;
            ucImportFichierRihnProd.RepSnd = null;
            ucImportFichierRihnProd.RepSndSec = null;
            ucImportFichierRihnProd.RepSrcCourrier = null;
            ucImportFichierRihnProd.RepSrcFichier = null;
            ucImportFichierRihnProd.RepSrcListFichier = "C:\\Users\\utilisateur\\Documents\\Druides\\Documents\\Reseau";
            ucImportFichierRihnProd.Size = new System.Drawing.Size(338, 227);
            ucImportFichierRihnProd.TabIndex = 0;
            ucImportFichierRihnProd.TitreFichier = "Fichier";
            // 
            // gbRihnDemand
            // 
            gbRihnDemand.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbRihnDemand.Controls.Add(ucEtatTransmissionRihnDemand);
            gbRihnDemand.Controls.Add(ucImportFichierRihnDemand);
            gbRihnDemand.Font = new System.Drawing.Font("Segoe UI", 9F);
            gbRihnDemand.Location = new System.Drawing.Point(8, 261);
            gbRihnDemand.Name = "gbRihnDemand";
            gbRihnDemand.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            druidesColorExtenderProvider1.SetReverseColor(gbRihnDemand, false);
            gbRihnDemand.Size = new System.Drawing.Size(1054, 258);
            gbRihnDemand.TabIndex = 1;
            gbRihnDemand.TabStop = false;
            gbRihnDemand.Text = "RIH-N Demandeur";
            // 
            // ucEtatTransmissionRihnDemand
            // 
            ucEtatTransmissionRihnDemand.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ucEtatTransmissionRihnDemand.DetailFichierImporteOQN = new System.Collections.Generic.Dictionary<string, DruidesClient.Models.McoInfos.DetailFichierImporteOQNCsv>(0, System.StringComparer.OrdinalIgnoreCase);
            ucEtatTransmissionRihnDemand.Location = new System.Drawing.Point(351, 16);
            ucEtatTransmissionRihnDemand.Name = "ucEtatTransmissionRihnDemand";
            druidesColorExtenderProvider1.SetNoLock(ucEtatTransmissionRihnDemand, false);
            ucEtatTransmissionRihnDemand.Size = new System.Drawing.Size(700, 234);
            ucEtatTransmissionRihnDemand.TabIndex = 1;
            // 
            // ucImportFichierRihnDemand
            // 
            ucImportFichierRihnDemand.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierRihnDemand.AutoNwPreselectionForListeFichierImport = false;
            ucImportFichierRihnDemand.BackColor = System.Drawing.Color.FromArgb(239, 241, 250);
            ucImportFichierRihnDemand.ButtonImportMsgBoxBtn = System.Windows.Forms.MessageBoxButtons.YesNo;
            ucImportFichierRihnDemand.EditionFichier = false;
            ucImportFichierRihnDemand.FormatCourt = true;
            ucImportFichierRihnDemand.Location = new System.Drawing.Point(6, 16);
            ucImportFichierRihnDemand.NomFichier = "";
            ucImportFichierRihnDemand.NomPrenomRcvDs = null;
            ucImportFichierRihnDemand.NoModificationCboss = false;
            ucImportFichierRihnDemand.RepCour = null;
            ucImportFichierRihnDemand.RepInput = null;
            ucImportFichierRihnDemand.RepOutput = null;
            ucImportFichierRihnDemand.RepProgr = null;
            ucImportFichierRihnDemand.RepRcv = null;
            ucImportFichierRihnDemand.RepRcvDs = null;
            ucImportFichierRihnDemand.RepSnd = null;
            ucImportFichierRihnDemand.RepSndSec = null;
            ucImportFichierRihnDemand.RepSrcCourrier = null;
            ucImportFichierRihnDemand.RepSrcFichier = null;
            ucImportFichierRihnDemand.RepSrcListFichier = "C:\\Users\\utilisateur\\Documents\\Druides\\Documents\\Reseau";
            ucImportFichierRihnDemand.Size = new System.Drawing.Size(338, 234);
            ucImportFichierRihnDemand.TabIndex = 0;
            ucImportFichierRihnDemand.TitreFichier = "Fichier";
            // 
            // gbPpco
            // 
            gbPpco.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbPpco.Controls.Add(ucEtatTransmissionPPCO);
            gbPpco.Controls.Add(ucImportFichierPpco);
            gbPpco.Font = new System.Drawing.Font("Segoe UI", 9F);
            gbPpco.Location = new System.Drawing.Point(8, 524);
            gbPpco.Name = "gbPpco";
            gbPpco.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            druidesColorExtenderProvider1.SetReverseColor(gbPpco, false);
            gbPpco.Size = new System.Drawing.Size(1054, 258);
            gbPpco.TabIndex = 2;
            gbPpco.TabStop = false;
            gbPpco.Text = "PPCO";
            // 
            // ucEtatTransmissionPPCO
            // 
            ucEtatTransmissionPPCO.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ucEtatTransmissionPPCO.DetailFichierImporteOQN = new System.Collections.Generic.Dictionary<string, DruidesClient.Models.McoInfos.DetailFichierImporteOQNCsv>(0, System.StringComparer.OrdinalIgnoreCase);
            ucEtatTransmissionPPCO.Location = new System.Drawing.Point(351, 16);
            ucEtatTransmissionPPCO.Name = "ucEtatTransmissionPPCO";
            druidesColorExtenderProvider1.SetNoLock(ucEtatTransmissionPPCO, false);
            ucEtatTransmissionPPCO.Size = new System.Drawing.Size(700, 234);
            ucEtatTransmissionPPCO.TabIndex = 1;
            // 
            // ucImportFichierPpco
            // 
            ucImportFichierPpco.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierPpco.AutoNwPreselectionForListeFichierImport = false;
            ucImportFichierPpco.BackColor = System.Drawing.Color.FromArgb(239, 241, 250);
            ucImportFichierPpco.ButtonImportMsgBoxBtn = System.Windows.Forms.MessageBoxButtons.YesNo;
            ucImportFichierPpco.EditionFichier = false;
            ucImportFichierPpco.FormatCourt = true;
            ucImportFichierPpco.Location = new System.Drawing.Point(6, 16);
            ucImportFichierPpco.NomFichier = "";
            ucImportFichierPpco.NomPrenomRcvDs = null;
            ucImportFichierPpco.NoModificationCboss = false;
            ucImportFichierPpco.RepCour = null;
            ucImportFichierPpco.RepInput = null;
            ucImportFichierPpco.RepOutput = null;
            ucImportFichierPpco.RepProgr = null;
            ucImportFichierPpco.RepRcv = null;
            ucImportFichierPpco.RepRcvDs = null;
            ucImportFichierPpco.RepSnd = null;
            ucImportFichierPpco.RepSndSec = null;
            ucImportFichierPpco.RepSrcCourrier = null;
            ucImportFichierPpco.RepSrcFichier = null;
            ucImportFichierPpco.RepSrcListFichier = "C:\\Users\\utilisateur\\Documents\\Druides\\Documents\\Reseau";
            ucImportFichierPpco.Size = new System.Drawing.Size(338, 234);
            ucImportFichierPpco.TabIndex = 0;
            ucImportFichierPpco.TitreFichier = "Fichier";
            // 
            // gbTAG
            // 
            gbTAG.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbTAG.Controls.Add(ucEtatTransmissionPCR_TAG);
            gbTAG.Controls.Add(ucImportFichierPCR_TAG);
            gbTAG.Font = new System.Drawing.Font("Segoe UI", 9F);
            gbTAG.Location = new System.Drawing.Point(8, 787);
            gbTAG.Name = "gbTAG";
            gbTAG.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            druidesColorExtenderProvider1.SetReverseColor(gbTAG, false);
            gbTAG.Size = new System.Drawing.Size(1054, 252);
            gbTAG.TabIndex = 0;
            gbTAG.TabStop = false;
            gbTAG.Text = "PCR TAG";
            // 
            // ucEtatTransmissionPCR_TAG
            // 
            ucEtatTransmissionPCR_TAG.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ucEtatTransmissionPCR_TAG.DetailFichierImporteOQN = new System.Collections.Generic.Dictionary<string, DruidesClient.Models.McoInfos.DetailFichierImporteOQNCsv>(0, System.StringComparer.OrdinalIgnoreCase);
            ucEtatTransmissionPCR_TAG.Location = new System.Drawing.Point(351, 16);
            ucEtatTransmissionPCR_TAG.Name = "ucEtatTransmissionPCR_TAG";
            druidesColorExtenderProvider1.SetNoLock(ucEtatTransmissionPCR_TAG, false);
            ucEtatTransmissionPCR_TAG.Size = new System.Drawing.Size(700, 229);
            ucEtatTransmissionPCR_TAG.TabIndex = 2;
            // 
            // ucImportFichierPCR_TAG
            // 
            ucImportFichierPCR_TAG.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierPCR_TAG.AutoNwPreselectionForListeFichierImport = false;
            ucImportFichierPCR_TAG.BackColor = System.Drawing.Color.FromArgb(239, 241, 250);
            ucImportFichierPCR_TAG.ButtonImportMsgBoxBtn = System.Windows.Forms.MessageBoxButtons.YesNo;
            ucImportFichierPCR_TAG.EditionFichier = false;
            ucImportFichierPCR_TAG.FormatCourt = true;
            ucImportFichierPCR_TAG.Location = new System.Drawing.Point(6, 16);
            ucImportFichierPCR_TAG.NomFichier = "";
            ucImportFichierPCR_TAG.NomPrenomRcvDs = null;
            ucImportFichierPCR_TAG.NoModificationCboss = false;
            ucImportFichierPCR_TAG.RepCour = null;
            ucImportFichierPCR_TAG.RepInput = null;
            ucImportFichierPCR_TAG.RepOutput = null;
            ucImportFichierPCR_TAG.RepProgr = null;
            ucImportFichierPCR_TAG.RepRcv = null;
            ucImportFichierPCR_TAG.RepRcvDs = null;
            ucImportFichierPCR_TAG.RepSnd = null;
            ucImportFichierPCR_TAG.RepSndSec = null;
            ucImportFichierPCR_TAG.RepSrcCourrier = null;
            ucImportFichierPCR_TAG.RepSrcFichier = null;
            ucImportFichierPCR_TAG.RepSrcListFichier = "C:\\Users\\utilisateur\\Documents\\Druides\\Documents\\Reseau";
            ucImportFichierPCR_TAG.Size = new System.Drawing.Size(338, 234);
            ucImportFichierPCR_TAG.TabIndex = 0;
            ucImportFichierPCR_TAG.TitreFichier = "Fichier";
            // 
            // gbVaccin
            // 
            gbVaccin.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbVaccin.Controls.Add(ucEtatTransmissionVaccin);
            gbVaccin.Controls.Add(ucImportFichierVaccin);
            gbVaccin.Font = new System.Drawing.Font("Segoe UI", 9F);
            gbVaccin.Location = new System.Drawing.Point(8, 1045);
            gbVaccin.Name = "gbVaccin";
            gbVaccin.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            druidesColorExtenderProvider1.SetReverseColor(gbVaccin, false);
            gbVaccin.Size = new System.Drawing.Size(1054, 252);
            gbVaccin.TabIndex = 2;
            gbVaccin.TabStop = false;
            gbVaccin.Text = "Vaccin";
            // 
            // ucEtatTransmissionVaccin
            // 
            ucEtatTransmissionVaccin.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ucEtatTransmissionVaccin.DetailFichierImporteOQN = new System.Collections.Generic.Dictionary<string, DruidesClient.Models.McoInfos.DetailFichierImporteOQNCsv>(0, System.StringComparer.OrdinalIgnoreCase);
            ucEtatTransmissionVaccin.Location = new System.Drawing.Point(351, 16);
            ucEtatTransmissionVaccin.Name = "ucEtatTransmissionVaccin";
            druidesColorExtenderProvider1.SetNoLock(ucEtatTransmissionVaccin, false);
            ucEtatTransmissionVaccin.Size = new System.Drawing.Size(700, 229);
            ucEtatTransmissionVaccin.TabIndex = 2;
            // 
            // ucImportFichierVaccin
            // 
            ucImportFichierVaccin.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierVaccin.AutoNwPreselectionForListeFichierImport = false;
            ucImportFichierVaccin.BackColor = System.Drawing.Color.FromArgb(239, 241, 250);
            ucImportFichierVaccin.ButtonImportMsgBoxBtn = System.Windows.Forms.MessageBoxButtons.YesNo;
            ucImportFichierVaccin.EditionFichier = false;
            ucImportFichierVaccin.FormatCourt = true;
            ucImportFichierVaccin.Location = new System.Drawing.Point(6, 16);
            ucImportFichierVaccin.NomFichier = "";
            ucImportFichierVaccin.NomPrenomRcvDs = null;
            ucImportFichierVaccin.NoModificationCboss = false;
            ucImportFichierVaccin.RepCour = null;
            ucImportFichierVaccin.RepInput = null;
            ucImportFichierVaccin.RepOutput = null;
            ucImportFichierVaccin.RepProgr = null;
            ucImportFichierVaccin.RepRcv = null;
            ucImportFichierVaccin.RepRcvDs = null;
            ucImportFichierVaccin.RepSnd = null;
            ucImportFichierVaccin.RepSndSec = null;
            ucImportFichierVaccin.RepSrcCourrier = null;
            ucImportFichierVaccin.RepSrcFichier = null;
            ucImportFichierVaccin.RepSrcListFichier = "C:\\Users\\utilisateur\\Documents\\Druides\\Documents\\Reseau";
            ucImportFichierVaccin.Size = new System.Drawing.Size(338, 234);
            ucImportFichierVaccin.TabIndex = 0;
            ucImportFichierVaccin.TitreFichier = "Fichier";
            // 
            // gbMonkeyPox
            // 
            gbMonkeyPox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbMonkeyPox.Controls.Add(ucEtatTransmissionMonkeyPox);
            gbMonkeyPox.Controls.Add(ucImportFichierMonkeyPox);
            gbMonkeyPox.Font = new System.Drawing.Font("Segoe UI", 9F);
            gbMonkeyPox.Location = new System.Drawing.Point(8, 1303);
            gbMonkeyPox.Name = "gbMonkeyPox";
            gbMonkeyPox.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            druidesColorExtenderProvider1.SetReverseColor(gbMonkeyPox, false);
            gbMonkeyPox.Size = new System.Drawing.Size(1054, 252);
            gbMonkeyPox.TabIndex = 72;
            gbMonkeyPox.TabStop = false;
            gbMonkeyPox.Text = "Monkey Pox";
            // 
            // ucEtatTransmissionMonkeyPox
            // 
            ucEtatTransmissionMonkeyPox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ucEtatTransmissionMonkeyPox.DetailFichierImporteOQN = new System.Collections.Generic.Dictionary<string, DruidesClient.Models.McoInfos.DetailFichierImporteOQNCsv>(0, System.StringComparer.OrdinalIgnoreCase);
            ucEtatTransmissionMonkeyPox.Location = new System.Drawing.Point(351, 16);
            ucEtatTransmissionMonkeyPox.Name = "ucEtatTransmissionMonkeyPox";
            druidesColorExtenderProvider1.SetNoLock(ucEtatTransmissionMonkeyPox, false);
            ucEtatTransmissionMonkeyPox.Size = new System.Drawing.Size(700, 229);
            ucEtatTransmissionMonkeyPox.TabIndex = 2;
            // 
            // ucImportFichierMonkeyPox
            // 
            ucImportFichierMonkeyPox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ucImportFichierMonkeyPox.AutoNwPreselectionForListeFichierImport = false;
            ucImportFichierMonkeyPox.BackColor = System.Drawing.Color.FromArgb(239, 241, 250);
            ucImportFichierMonkeyPox.ButtonImportMsgBoxBtn = System.Windows.Forms.MessageBoxButtons.YesNo;
            ucImportFichierMonkeyPox.EditionFichier = false;
            ucImportFichierMonkeyPox.FormatCourt = true;
            ucImportFichierMonkeyPox.Location = new System.Drawing.Point(6, 16);
            ucImportFichierMonkeyPox.NomFichier = "";
            ucImportFichierMonkeyPox.NomPrenomRcvDs = null;
            ucImportFichierMonkeyPox.NoModificationCboss = false;
            ucImportFichierMonkeyPox.RepCour = null;
            ucImportFichierMonkeyPox.RepInput = null;
            ucImportFichierMonkeyPox.RepOutput = null;
            ucImportFichierMonkeyPox.RepProgr = null;
            ucImportFichierMonkeyPox.RepRcv = null;
            ucImportFichierMonkeyPox.RepRcvDs = null;
            ucImportFichierMonkeyPox.RepSnd = null;
            ucImportFichierMonkeyPox.RepSndSec = null;
            ucImportFichierMonkeyPox.RepSrcCourrier = null;
            ucImportFichierMonkeyPox.RepSrcFichier = null;
            ucImportFichierMonkeyPox.RepSrcListFichier = "C:\\Users\\utilisateur\\Documents\\Druides\\Documents\\Reseau";
            ucImportFichierMonkeyPox.Size = new System.Drawing.Size(338, 234);
            ucImportFichierMonkeyPox.TabIndex = 0;
            ucImportFichierMonkeyPox.TitreFichier = "Fichier";
            // 
            // ucMcoFichsupOqn
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(panelMain);
            Controls.Add(panelBoutons);
            Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "ucMcoFichsupOqn";
            Size = new System.Drawing.Size(1741, 935);
            VisibleChanged += ucMcoFichsupOqn_VisibleChanged;
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            panelBoutons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pbWait).EndInit();
            panelMain.ResumeLayout(false);
            gbRihnProd.ResumeLayout(false);
            gbRihnDemand.ResumeLayout(false);
            gbPpco.ResumeLayout(false);
            gbTAG.ResumeLayout(false);
            gbVaccin.ResumeLayout(false);
            gbMonkeyPox.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private System.Windows.Forms.Button btnControler;
        private System.Windows.Forms.Button btnTraiter;
        private System.Windows.Forms.Button btnTransmettre;
        private System.Windows.Forms.Panel panelBoutons;
        private System.Windows.Forms.Panel panelMain;
        private ucTextProgressBar ucTextProgressBar1;
        private System.Windows.Forms.Button btnEtatePMSI;
        private System.Windows.Forms.PictureBox pbWait;
        private System.Windows.Forms.GroupBox gbRihnProd;
        private ucImportFichier ucImportFichierRihnProd;
        private System.Windows.Forms.GroupBox gbRihnDemand;
        private ucImportFichier ucImportFichierRihnDemand;
        private System.Windows.Forms.GroupBox gbPpco;
        private ucImportFichier ucImportFichierPpco;
        private System.Windows.Forms.GroupBox gbTAG;
        private ucImportFichier ucImportFichierPCR_TAG;
        private System.Windows.Forms.GroupBox gbVaccin;
        private ucImportFichier ucImportFichierVaccin;
        private System.Windows.Forms.GroupBox gbMonkeyPox;
        private ucImportFichier ucImportFichierMonkeyPox;
        private ucEtatTransmission ucEtatTransmissionRihnProd;
        private ucEtatTransmission ucEtatTransmissionRihnDemand;
        private ucEtatTransmission ucEtatTransmissionPCR_TAG;
        private ucEtatTransmission ucEtatTransmissionPPCO;
        private ucEtatTransmission ucEtatTransmissionVaccin;
        private ucEtatTransmission ucEtatTransmissionMonkeyPox;
        private System.Windows.Forms.Button btnExporter;
        private System.Windows.Forms.Button btnClearAll;
    }
}

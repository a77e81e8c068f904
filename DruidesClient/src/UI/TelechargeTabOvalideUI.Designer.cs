namespace DruidesClient.UI
{
    partial class TelechargeTabOvalideUI
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TelechargeTabOvalideUI));
            this.btnQuitter = new System.Windows.Forms.Button();
            this.btnTelecharger = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbVisualValo = new System.Windows.Forms.GroupBox();
            this.pbUncheckAllVisual = new System.Windows.Forms.PictureBox();
            this.pbCheckAllVisual = new System.Windows.Forms.PictureBox();
            this.cbVisualValoNonValo = new System.Windows.Forms.CheckBox();
            this.cbVisualValoLamdaSej = new System.Windows.Forms.CheckBox();
            this.cbVisualValoQualite = new System.Windows.Forms.CheckBox();
            this.cbVisualValoSejours = new System.Windows.Forms.CheckBox();
            this.cbVisualValoAce = new System.Windows.Forms.CheckBox();
            this.lblFiness = new System.Windows.Forms.Label();
            this.cbFiness = new System.Windows.Forms.ComboBox();
            this.gbArretVers = new System.Windows.Forms.GroupBox();
            this.pbUncheckAllAR = new System.Windows.Forms.PictureBox();
            this.pbCheckAllAR = new System.Windows.Forms.PictureBox();
            this.cbArretVersXLS = new System.Windows.Forms.CheckBox();
            this.cbArretVersCSV = new System.Windows.Forms.CheckBox();
            this.gbScores = new System.Windows.Forms.GroupBox();
            this.cbScoresJSON = new System.Windows.Forms.CheckBox();
            this.gbTabOvalid = new System.Windows.Forms.GroupBox();
            this.pbUncheckAllTabOVALIDE = new System.Windows.Forms.PictureBox();
            this.pbCheckAllTabOVALIDE = new System.Windows.Forms.PictureBox();
            this.cbTabOvalidFormatHTMLMultiple = new System.Windows.Forms.CheckBox();
            this.cbTabOvalidFormatHTML = new System.Windows.Forms.CheckBox();
            this.cbTabOvalidFormatCSV = new System.Windows.Forms.CheckBox();
            this.lblSousTitre2 = new System.Windows.Forms.Label();
            this.lblSousTitre = new System.Windows.Forms.Label();
            this.lblTitre = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.InfoBulle = new System.Windows.Forms.ToolTip(this.components);
            this.pbWait = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.gbVisualValo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbUncheckAllVisual)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCheckAllVisual)).BeginInit();
            this.gbArretVers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbUncheckAllAR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCheckAllAR)).BeginInit();
            this.gbScores.SuspendLayout();
            this.gbTabOvalid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbUncheckAllTabOVALIDE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCheckAllTabOVALIDE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWait)).BeginInit();
            this.SuspendLayout();
            // 
            // btnQuitter
            // 
            this.btnQuitter.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnQuitter.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnQuitter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQuitter.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnQuitter.ForeColor = System.Drawing.Color.FromArgb(95, 88, 112);
            this.btnQuitter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnQuitter.ImageIndex = 2;
            this.btnQuitter.Location = new System.Drawing.Point(221, 537);
            this.btnQuitter.Name = "btnQuitter";
            this.btnQuitter.Size = new System.Drawing.Size(134, 33);
            this.btnQuitter.TabIndex = 9;
            this.btnQuitter.Text = "Quitter";
            this.btnQuitter.UseCompatibleTextRendering = true;
            this.btnQuitter.UseVisualStyleBackColor = false;
            this.btnQuitter.Click += new System.EventHandler(this.btnQuitter_Click);
            // 
            // btnTelecharger
            // 
            this.btnTelecharger.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnTelecharger.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnTelecharger.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTelecharger.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTelecharger.ForeColor = System.Drawing.Color.FromArgb(95, 88, 112);
            this.btnTelecharger.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTelecharger.ImageIndex = 2;
            this.btnTelecharger.Location = new System.Drawing.Point(67, 537);
            this.btnTelecharger.Name = "btnTelecharger";
            this.btnTelecharger.Size = new System.Drawing.Size(134, 33);
            this.btnTelecharger.TabIndex = 8;
            this.btnTelecharger.Text = "Télécharger";
            this.btnTelecharger.UseCompatibleTextRendering = true;
            this.btnTelecharger.UseVisualStyleBackColor = false;
            this.btnTelecharger.Click += new System.EventHandler(this.btnTelecharger_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(239, 240, 255);
            this.panel1.Controls.Add(this.gbVisualValo);
            this.panel1.Controls.Add(this.lblFiness);
            this.panel1.Controls.Add(this.cbFiness);
            this.panel1.Controls.Add(this.gbArretVers);
            this.panel1.Controls.Add(this.gbScores);
            this.panel1.Controls.Add(this.gbTabOvalid);
            this.panel1.Controls.Add(this.lblSousTitre2);
            this.panel1.Controls.Add(this.lblSousTitre);
            this.panel1.Controls.Add(this.lblTitre);
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(95, 88, 112);
            this.panel1.Location = new System.Drawing.Point(4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(414, 524);
            this.panel1.TabIndex = 7;
            // 
            // gbVisualValo
            // 
            this.gbVisualValo.Controls.Add(this.pbUncheckAllVisual);
            this.gbVisualValo.Controls.Add(this.pbCheckAllVisual);
            this.gbVisualValo.Controls.Add(this.cbVisualValoNonValo);
            this.gbVisualValo.Controls.Add(this.cbVisualValoLamdaSej);
            this.gbVisualValo.Controls.Add(this.cbVisualValoQualite);
            this.gbVisualValo.Controls.Add(this.cbVisualValoSejours);
            this.gbVisualValo.Controls.Add(this.cbVisualValoAce);
            this.gbVisualValo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbVisualValo.Location = new System.Drawing.Point(5, 121);
            this.gbVisualValo.Name = "gbVisualValo";
            this.gbVisualValo.Size = new System.Drawing.Size(401, 112);
            this.gbVisualValo.TabIndex = 30;
            this.gbVisualValo.TabStop = false;
            this.gbVisualValo.Text = "Rapports Visual Valo";
            // 
            // pbUncheckAllVisual
            // 
            this.pbUncheckAllVisual.Image = global::DruidesClient.Properties.Resources.Decoche;
            this.pbUncheckAllVisual.Location = new System.Drawing.Point(365, 85);
            this.pbUncheckAllVisual.Name = "pbUncheckAllVisual";
            this.pbUncheckAllVisual.Size = new System.Drawing.Size(21, 21);
            this.pbUncheckAllVisual.TabIndex = 41;
            this.pbUncheckAllVisual.TabStop = false;
            this.pbUncheckAllVisual.Click += new System.EventHandler(this.pbUncheckAllVisual_Click);
            // 
            // pbCheckAllVisual
            // 
            this.pbCheckAllVisual.Image = global::DruidesClient.Properties.Resources.Coche;
            this.pbCheckAllVisual.InitialImage = global::DruidesClient.Properties.Resources.Coche;
            this.pbCheckAllVisual.Location = new System.Drawing.Point(335, 85);
            this.pbCheckAllVisual.Name = "pbCheckAllVisual";
            this.pbCheckAllVisual.Size = new System.Drawing.Size(21, 21);
            this.pbCheckAllVisual.TabIndex = 40;
            this.pbCheckAllVisual.TabStop = false;
            this.pbCheckAllVisual.Click += new System.EventHandler(this.pbCheckAllVisual_Click);
            // 
            // cbVisualValoNonValo
            // 
            this.cbVisualValoNonValo.AutoSize = true;
            this.cbVisualValoNonValo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cbVisualValoNonValo.Checked = true;
            this.cbVisualValoNonValo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbVisualValoNonValo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbVisualValoNonValo.Location = new System.Drawing.Point(204, 29);
            this.cbVisualValoNonValo.Name = "cbVisualValoNonValo";
            this.cbVisualValoNonValo.Size = new System.Drawing.Size(142, 19);
            this.cbVisualValoNonValo.TabIndex = 27;
            this.cbVisualValoNonValo.Text = "Séjours non valorisés";
            this.cbVisualValoNonValo.UseVisualStyleBackColor = true;
            this.cbVisualValoNonValo.CheckedChanged += new System.EventHandler(this.cbVisualValoNonValo_CheckedChanged);
            // 
            // cbVisualValoLamdaSej
            // 
            this.cbVisualValoLamdaSej.AutoSize = true;
            this.cbVisualValoLamdaSej.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cbVisualValoLamdaSej.Checked = true;
            this.cbVisualValoLamdaSej.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbVisualValoLamdaSej.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbVisualValoLamdaSej.Location = new System.Drawing.Point(204, 54);
            this.cbVisualValoLamdaSej.Name = "cbVisualValoLamdaSej";
            this.cbVisualValoLamdaSej.Size = new System.Drawing.Size(132, 19);
            this.cbVisualValoLamdaSej.TabIndex = 26;
            this.cbVisualValoLamdaSej.Text = "Séjours Lamda";
            this.cbVisualValoLamdaSej.UseVisualStyleBackColor = true;
            this.cbVisualValoLamdaSej.CheckedChanged += new System.EventHandler(this.cbVisualValoLamdaSej_CheckedChanged);
            // 
            // cbVisualValoQualite
            // 
            this.cbVisualValoQualite.AutoSize = true;
            this.cbVisualValoQualite.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cbVisualValoQualite.Checked = true;
            this.cbVisualValoQualite.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbVisualValoQualite.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbVisualValoQualite.Location = new System.Drawing.Point(46, 29);
            this.cbVisualValoQualite.Name = "cbVisualValoQualite";
            this.cbVisualValoQualite.Size = new System.Drawing.Size(66, 19);
            this.cbVisualValoQualite.TabIndex = 25;
            this.cbVisualValoQualite.Text = "Qualité";
            this.cbVisualValoQualite.UseVisualStyleBackColor = true;
            this.cbVisualValoQualite.CheckedChanged += new System.EventHandler(this.cbVisualValoQualite_CheckedChanged);
            // 
            // cbVisualValoSejours
            // 
            this.cbVisualValoSejours.AutoSize = true;
            this.cbVisualValoSejours.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cbVisualValoSejours.Checked = true;
            this.cbVisualValoSejours.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbVisualValoSejours.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbVisualValoSejours.Location = new System.Drawing.Point(46, 54);
            this.cbVisualValoSejours.Name = "cbVisualValoSejours";
            this.cbVisualValoSejours.Size = new System.Drawing.Size(93, 19);
            this.cbVisualValoSejours.TabIndex = 23;
            this.cbVisualValoSejours.Text = "Séjours MCO";
            this.cbVisualValoSejours.UseVisualStyleBackColor = true;
            this.cbVisualValoSejours.CheckedChanged += new System.EventHandler(this.cbVisualValoSejours_CheckedChanged);
            // 
            // cbVisualValoAce
            // 
            this.cbVisualValoAce.AutoSize = true;
            this.cbVisualValoAce.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cbVisualValoAce.Checked = true;
            this.cbVisualValoAce.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbVisualValoAce.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbVisualValoAce.Location = new System.Drawing.Point(46, 79);
            this.cbVisualValoAce.Name = "cbVisualValoAce";
            this.cbVisualValoAce.Size = new System.Drawing.Size(73, 19);
            this.cbVisualValoAce.TabIndex = 24;
            this.cbVisualValoAce.Text = "RSF ACE";
            this.cbVisualValoAce.UseVisualStyleBackColor = true;
            this.cbVisualValoAce.CheckedChanged += new System.EventHandler(this.cbVisualValoAce_CheckedChanged);
            // 
            // lblFiness
            // 
            this.lblFiness.AutoSize = true;
            this.lblFiness.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFiness.Location = new System.Drawing.Point(93, 88);
            this.lblFiness.Name = "lblFiness";
            this.lblFiness.Size = new System.Drawing.Size(40, 15);
            this.lblFiness.TabIndex = 29;
            this.lblFiness.Text = "Finess";
            // 
            // cbFiness
            // 
            this.cbFiness.Location = new System.Drawing.Point(139, 85);
            this.cbFiness.Name = "cbFiness";
            this.cbFiness.Size = new System.Drawing.Size(144, 23);
            this.cbFiness.TabIndex = 0;
            this.cbFiness.SelectedIndexChanged += new System.EventHandler(this.cbFiness_SelectedIndexChanged);
            // 
            // gbArretVers
            // 
            this.gbArretVers.Controls.Add(this.pbUncheckAllAR);
            this.gbArretVers.Controls.Add(this.pbCheckAllAR);
            this.gbArretVers.Controls.Add(this.cbArretVersXLS);
            this.gbArretVers.Controls.Add(this.cbArretVersCSV);
            this.gbArretVers.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbArretVers.Location = new System.Drawing.Point(6, 434);
            this.gbArretVers.Name = "gbArretVers";
            this.gbArretVers.Size = new System.Drawing.Size(401, 79);
            this.gbArretVers.TabIndex = 28;
            this.gbArretVers.TabStop = false;
            this.gbArretVers.Text = "Arrêtés de versement";
            // 
            // pbUncheckAllAR
            // 
            this.pbUncheckAllAR.Image = global::DruidesClient.Properties.Resources.Decoche;
            this.pbUncheckAllAR.Location = new System.Drawing.Point(364, 52);
            this.pbUncheckAllAR.Name = "pbUncheckAllAR";
            this.pbUncheckAllAR.Size = new System.Drawing.Size(21, 21);
            this.pbUncheckAllAR.TabIndex = 45;
            this.pbUncheckAllAR.TabStop = false;
            this.pbUncheckAllAR.Click += new System.EventHandler(this.pbUncheckAllAR_Click);
            // 
            // pbCheckAllAR
            // 
            this.pbCheckAllAR.Image = global::DruidesClient.Properties.Resources.Coche;
            this.pbCheckAllAR.InitialImage = global::DruidesClient.Properties.Resources.Coche;
            this.pbCheckAllAR.Location = new System.Drawing.Point(334, 52);
            this.pbCheckAllAR.Name = "pbCheckAllAR";
            this.pbCheckAllAR.Size = new System.Drawing.Size(21, 21);
            this.pbCheckAllAR.TabIndex = 44;
            this.pbCheckAllAR.TabStop = false;
            this.pbCheckAllAR.Click += new System.EventHandler(this.pbCheckAllAR_Click);
            // 
            // cbArretVersXLS
            // 
            this.cbArretVersXLS.AutoSize = true;
            this.cbArretVersXLS.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cbArretVersXLS.Checked = true;
            this.cbArretVersXLS.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbArretVersXLS.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbArretVersXLS.Location = new System.Drawing.Point(47, 25);
            this.cbArretVersXLS.Name = "cbArretVersXLS";
            this.cbArretVersXLS.Size = new System.Drawing.Size(90, 19);
            this.cbArretVersXLS.TabIndex = 23;
            this.cbArretVersXLS.Text = "Format XLS";
            this.cbArretVersXLS.UseVisualStyleBackColor = true;
            this.cbArretVersXLS.CheckedChanged += new System.EventHandler(this.cbArretVersXLS_CheckedChanged);
            // 
            // cbArretVersCSV
            // 
            this.cbArretVersCSV.AutoSize = true;
            this.cbArretVersCSV.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cbArretVersCSV.Checked = true;
            this.cbArretVersCSV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbArretVersCSV.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbArretVersCSV.Location = new System.Drawing.Point(203, 25);
            this.cbArretVersCSV.Name = "cbArretVersCSV";
            this.cbArretVersCSV.Size = new System.Drawing.Size(91, 19);
            this.cbArretVersCSV.TabIndex = 24;
            this.cbArretVersCSV.Text = "Format CSV";
            this.cbArretVersCSV.UseVisualStyleBackColor = true;
            this.cbArretVersCSV.CheckedChanged += new System.EventHandler(this.cbArretVersCSV_CheckedChanged);
            // 
            // gbScores
            // 
            this.gbScores.Controls.Add(this.cbScoresJSON);
            this.gbScores.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbScores.Location = new System.Drawing.Point(5, 361);
            this.gbScores.Name = "gbScores";
            this.gbScores.Size = new System.Drawing.Size(400, 60);
            this.gbScores.TabIndex = 27;
            this.gbScores.TabStop = false;
            this.gbScores.Text = "Scores";
            // 
            // cbScoresJSON
            // 
            this.cbScoresJSON.AutoSize = true;
            this.cbScoresJSON.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cbScoresJSON.Checked = true;
            this.cbScoresJSON.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbScoresJSON.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbScoresJSON.Location = new System.Drawing.Point(46, 25);
            this.cbScoresJSON.Name = "cbScoresJSON";
            this.cbScoresJSON.Size = new System.Drawing.Size(99, 19);
            this.cbScoresJSON.TabIndex = 23;
            this.cbScoresJSON.Text = "Format JSON";
            this.cbScoresJSON.UseVisualStyleBackColor = true;
            this.cbScoresJSON.CheckedChanged += new System.EventHandler(this.cbScoresJSON_CheckedChanged);
            // 
            // gbTabOvalid
            // 
            this.gbTabOvalid.Controls.Add(this.pbUncheckAllTabOVALIDE);
            this.gbTabOvalid.Controls.Add(this.pbCheckAllTabOVALIDE);
            this.gbTabOvalid.Controls.Add(this.cbTabOvalidFormatHTMLMultiple);
            this.gbTabOvalid.Controls.Add(this.cbTabOvalidFormatHTML);
            this.gbTabOvalid.Controls.Add(this.cbTabOvalidFormatCSV);
            this.gbTabOvalid.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbTabOvalid.Location = new System.Drawing.Point(5, 243);
            this.gbTabOvalid.Name = "gbTabOvalid";
            this.gbTabOvalid.Size = new System.Drawing.Size(401, 105);
            this.gbTabOvalid.TabIndex = 26;
            this.gbTabOvalid.TabStop = false;
            this.gbTabOvalid.Text = "Tableaux de bord OVALIDE";
            // 
            // pbUncheckAllTabOVALIDE
            // 
            this.pbUncheckAllTabOVALIDE.Image = global::DruidesClient.Properties.Resources.Decoche;
            this.pbUncheckAllTabOVALIDE.Location = new System.Drawing.Point(365, 78);
            this.pbUncheckAllTabOVALIDE.Name = "pbUncheckAllTabOVALIDE";
            this.pbUncheckAllTabOVALIDE.Size = new System.Drawing.Size(21, 21);
            this.pbUncheckAllTabOVALIDE.TabIndex = 43;
            this.pbUncheckAllTabOVALIDE.TabStop = false;
            this.pbUncheckAllTabOVALIDE.Click += new System.EventHandler(this.pbUncheckAllTabOVALIDE_Click);
            // 
            // pbCheckAllTabOVALIDE
            // 
            this.pbCheckAllTabOVALIDE.Image = global::DruidesClient.Properties.Resources.Coche;
            this.pbCheckAllTabOVALIDE.InitialImage = global::DruidesClient.Properties.Resources.Coche;
            this.pbCheckAllTabOVALIDE.Location = new System.Drawing.Point(335, 78);
            this.pbCheckAllTabOVALIDE.Name = "pbCheckAllTabOVALIDE";
            this.pbCheckAllTabOVALIDE.Size = new System.Drawing.Size(21, 21);
            this.pbCheckAllTabOVALIDE.TabIndex = 42;
            this.pbCheckAllTabOVALIDE.TabStop = false;
            this.pbCheckAllTabOVALIDE.Click += new System.EventHandler(this.pbCheckAllTabOVALIDE_Click);
            // 
            // cbTabOvalidFormatHTMLMultiple
            // 
            this.cbTabOvalidFormatHTMLMultiple.AutoSize = true;
            this.cbTabOvalidFormatHTMLMultiple.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cbTabOvalidFormatHTMLMultiple.Checked = true;
            this.cbTabOvalidFormatHTMLMultiple.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTabOvalidFormatHTMLMultiple.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbTabOvalidFormatHTMLMultiple.Location = new System.Drawing.Point(46, 49);
            this.cbTabOvalidFormatHTMLMultiple.Name = "cbTabOvalidFormatHTMLMultiple";
            this.cbTabOvalidFormatHTMLMultiple.Size = new System.Drawing.Size(208, 19);
            this.cbTabOvalidFormatHTMLMultiple.TabIndex = 25;
            this.cbTabOvalidFormatHTMLMultiple.Text = "Format HTML (fichiers multiples)";
            this.cbTabOvalidFormatHTMLMultiple.UseVisualStyleBackColor = true;
            this.cbTabOvalidFormatHTMLMultiple.CheckedChanged += new System.EventHandler(this.cbTabOvalidFormatHTMLMultiple_CheckedChanged);
            // 
            // cbTabOvalidFormatHTML
            // 
            this.cbTabOvalidFormatHTML.AutoSize = true;
            this.cbTabOvalidFormatHTML.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cbTabOvalidFormatHTML.Checked = true;
            this.cbTabOvalidFormatHTML.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTabOvalidFormatHTML.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbTabOvalidFormatHTML.Location = new System.Drawing.Point(46, 24);
            this.cbTabOvalidFormatHTML.Name = "cbTabOvalidFormatHTML";
            this.cbTabOvalidFormatHTML.Size = new System.Drawing.Size(184, 19);
            this.cbTabOvalidFormatHTML.TabIndex = 23;
            this.cbTabOvalidFormatHTML.Text = "Format HTML (fichier unique)";
            this.cbTabOvalidFormatHTML.UseVisualStyleBackColor = true;
            this.cbTabOvalidFormatHTML.CheckedChanged += new System.EventHandler(this.cbTabOvalideHTML_CheckedChanged);
            // 
            // cbTabOvalidFormatCSV
            // 
            this.cbTabOvalidFormatCSV.AutoSize = true;
            this.cbTabOvalidFormatCSV.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cbTabOvalidFormatCSV.Checked = true;
            this.cbTabOvalidFormatCSV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTabOvalidFormatCSV.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbTabOvalidFormatCSV.Location = new System.Drawing.Point(46, 74);
            this.cbTabOvalidFormatCSV.Name = "cbTabOvalidFormatCSV";
            this.cbTabOvalidFormatCSV.Size = new System.Drawing.Size(91, 19);
            this.cbTabOvalidFormatCSV.TabIndex = 24;
            this.cbTabOvalidFormatCSV.Text = "Format CSV";
            this.cbTabOvalidFormatCSV.UseVisualStyleBackColor = true;
            this.cbTabOvalidFormatCSV.CheckedChanged += new System.EventHandler(this.cbTabOvalideCSV_CheckedChanged);
            // 
            // lblSousTitre2
            // 
            this.lblSousTitre2.BackColor = System.Drawing.Color.FromArgb(23, 161, 224);
            this.lblSousTitre2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSousTitre2.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lblSousTitre2.Location = new System.Drawing.Point(2, 54);
            this.lblSousTitre2.Name = "lblSousTitre2";
            this.lblSousTitre2.Size = new System.Drawing.Size(409, 18);
            this.lblSousTitre2.TabIndex = 25;
            this.lblSousTitre2.Text = "Champ - Catégorie";
            this.lblSousTitre2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSousTitre
            // 
            this.lblSousTitre.BackColor = System.Drawing.Color.FromArgb(23, 161, 224);
            this.lblSousTitre.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSousTitre.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lblSousTitre.Location = new System.Drawing.Point(3, 33);
            this.lblSousTitre.Name = "lblSousTitre";
            this.lblSousTitre.Size = new System.Drawing.Size(408, 18);
            this.lblSousTitre.TabIndex = 12;
            this.lblSousTitre.Text = "Téléchargement des résultats OVALIDE";
            this.lblSousTitre.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.FromArgb(23, 161, 224);
            this.lblTitre.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lblTitre.Location = new System.Drawing.Point(3, 2);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(408, 31);
            this.lblTitre.TabIndex = 11;
            this.lblTitre.Text = "DRUIDES";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // pbWait
            // 
            this.pbWait.Image = ((System.Drawing.Image)(resources.GetObject("pbWait.Image")));
            this.pbWait.Location = new System.Drawing.Point(4, 534);
            this.pbWait.Name = "pbWait";
            this.pbWait.Size = new System.Drawing.Size(40, 40);
            this.pbWait.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbWait.TabIndex = 26;
            this.pbWait.TabStop = false;
            this.pbWait.Visible = false;
            // 
            // TelechargeTabOvalideUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(422, 580);
            this.Controls.Add(this.pbWait);
            this.Controls.Add(this.btnQuitter);
            this.Controls.Add(this.btnTelecharger);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(95, 88, 112);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "TelechargeTabOvalideUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Information";
            this.Load += new System.EventHandler(this.TelechargeTabOvalideUI_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.gbVisualValo.ResumeLayout(false);
            this.gbVisualValo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbUncheckAllVisual)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCheckAllVisual)).EndInit();
            this.gbArretVers.ResumeLayout(false);
            this.gbArretVers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbUncheckAllAR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCheckAllAR)).EndInit();
            this.gbScores.ResumeLayout(false);
            this.gbScores.PerformLayout();
            this.gbTabOvalid.ResumeLayout(false);
            this.gbTabOvalid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbUncheckAllTabOVALIDE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCheckAllTabOVALIDE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWait)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnQuitter;
        private System.Windows.Forms.Button btnTelecharger;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbTabOvalidFormatHTML;
        private System.Windows.Forms.Label lblSousTitre;
        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.CheckBox cbTabOvalidFormatCSV;
        private System.Windows.Forms.Label lblSousTitre2;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ToolTip InfoBulle;
        private System.Windows.Forms.GroupBox gbScores;
        private System.Windows.Forms.CheckBox cbScoresJSON;
        private System.Windows.Forms.GroupBox gbTabOvalid;
        private System.Windows.Forms.GroupBox gbArretVers;
        private System.Windows.Forms.CheckBox cbArretVersXLS;
        private System.Windows.Forms.CheckBox cbArretVersCSV;
        private DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private System.Windows.Forms.ComboBox cbFiness;
        private System.Windows.Forms.Label lblFiness;
        private System.Windows.Forms.PictureBox pbWait;
        private System.Windows.Forms.GroupBox gbVisualValo;
        private System.Windows.Forms.CheckBox cbVisualValoLamdaSej;
        private System.Windows.Forms.CheckBox cbVisualValoQualite;
        private System.Windows.Forms.CheckBox cbVisualValoSejours;
        private System.Windows.Forms.CheckBox cbVisualValoAce;
        private System.Windows.Forms.CheckBox cbVisualValoNonValo;
        private System.Windows.Forms.CheckBox cbTabOvalidFormatHTMLMultiple;
        private System.Windows.Forms.PictureBox pbCheckAllVisual;
        private System.Windows.Forms.PictureBox pbUncheckAllVisual;
        private System.Windows.Forms.PictureBox pbUncheckAllTabOVALIDE;
        private System.Windows.Forms.PictureBox pbCheckAllTabOVALIDE;
        private System.Windows.Forms.PictureBox pbUncheckAllAR;
        private System.Windows.Forms.PictureBox pbCheckAllAR;
    }
}

namespace DruidesClient.UI
{
    partial class ConnexionUI
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnexionUI));
            this.pnCnxPlage = new System.Windows.Forms.Panel();
            this.btnTesterCnx = new System.Windows.Forms.Button();
            this.cbModeHorsLigne = new System.Windows.Forms.CheckBox();
            this.picMdp = new System.Windows.Forms.PictureBox();
            this.lnkParam = new System.Windows.Forms.LinkLabel();
            this.lblIdent = new System.Windows.Forms.Label();
            this.lblMdp = new System.Windows.Forms.Label();
            this.btnConnexion = new System.Windows.Forms.Button();
            this.tbMdp = new System.Windows.Forms.TextBox();
            this.tbIdent = new System.Windows.Forms.TextBox();
            this.picModeHorsLigne = new System.Windows.Forms.PictureBox();
            this.lblSousTitre = new System.Windows.Forms.Label();
            this.lblTitre = new System.Windows.Forms.Label();
            this.lblFinessPMSI = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbParamEnvPMSI = new System.Windows.Forms.GroupBox();
            this.rbEnvDEVEL = new System.Windows.Forms.RadioButton();
            this.rbEnvVALID = new System.Windows.Forms.RadioButton();
            this.rbEnvPROD = new System.Windows.Forms.RadioButton();
            this.druidesColorExtenderProvider1 = new DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider();
            this.pnChoixFiness = new System.Windows.Forms.Panel();
            this.cbFinessPMSI = new System.Windows.Forms.ComboBox();
            this.btnValiderFiness = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.btnDeconnexion = new System.Windows.Forms.Button();
            this.infoBulle = new System.Windows.Forms.ToolTip(this.components);
            this.pnHorsLigne = new System.Windows.Forms.Panel();
            this.pnCnxPlage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMdp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picModeHorsLigne)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.gbParamEnvPMSI.SuspendLayout();
            this.pnChoixFiness.SuspendLayout();
            this.pnHorsLigne.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnCnxPlage
            // 
            this.pnCnxPlage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.pnCnxPlage.Controls.Add(this.btnTesterCnx);
            this.pnCnxPlage.Controls.Add(this.cbModeHorsLigne);
            this.pnCnxPlage.Controls.Add(this.picMdp);
            this.pnCnxPlage.Controls.Add(this.lnkParam);
            this.pnCnxPlage.Controls.Add(this.lblIdent);
            this.pnCnxPlage.Controls.Add(this.lblMdp);
            this.pnCnxPlage.Controls.Add(this.btnConnexion);
            this.pnCnxPlage.Controls.Add(this.tbMdp);
            this.pnCnxPlage.Controls.Add(this.tbIdent);
            this.pnCnxPlage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.pnCnxPlage.Location = new System.Drawing.Point(4, 59);
            this.pnCnxPlage.Name = "pnCnxPlage";
            this.pnCnxPlage.Size = new System.Drawing.Size(474, 168);
            this.pnCnxPlage.TabIndex = 0;
            // 
            // btnTesterCnx
            // 
            this.btnTesterCnx.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnTesterCnx.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnTesterCnx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTesterCnx.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTesterCnx.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnTesterCnx.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTesterCnx.ImageIndex = 2;
            this.btnTesterCnx.Location = new System.Drawing.Point(100, 118);
            this.btnTesterCnx.Name = "btnTesterCnx";
            this.btnTesterCnx.Size = new System.Drawing.Size(146, 35);
            this.btnTesterCnx.TabIndex = 30;
            this.btnTesterCnx.Text = "Tester";
            this.btnTesterCnx.UseCompatibleTextRendering = true;
            this.btnTesterCnx.UseVisualStyleBackColor = false;
            this.btnTesterCnx.Click += new System.EventHandler(this.btnTesterCnx_Click);
            // 
            // cbModeHorsLigne
            // 
            this.cbModeHorsLigne.AutoSize = true;
            this.cbModeHorsLigne.Location = new System.Drawing.Point(305, 93);
            this.cbModeHorsLigne.Name = "cbModeHorsLigne";
            this.cbModeHorsLigne.Size = new System.Drawing.Size(117, 19);
            this.cbModeHorsLigne.TabIndex = 29;
            this.cbModeHorsLigne.Text = "Mode hors-ligne";
            this.cbModeHorsLigne.UseVisualStyleBackColor = true;
            this.cbModeHorsLigne.CheckedChanged += new System.EventHandler(this.cbModeHorsLigne_CheckedChanged);
            // 
            // picMdp
            // 
            this.picMdp.Image = global::DruidesClient.Properties.Resources.ShowPwd;
            this.picMdp.Location = new System.Drawing.Point(422, 54);
            this.picMdp.Name = "picMdp";
            this.picMdp.Size = new System.Drawing.Size(33, 21);
            this.picMdp.TabIndex = 27;
            this.picMdp.TabStop = false;
            this.picMdp.Click += new System.EventHandler(this.picMdp_Click);
            // 
            // lnkParam
            // 
            this.lnkParam.AutoSize = true;
            this.lnkParam.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkParam.Location = new System.Drawing.Point(97, 93);
            this.lnkParam.Name = "lnkParam";
            this.lnkParam.Size = new System.Drawing.Size(149, 15);
            this.lnkParam.TabIndex = 19;
            this.lnkParam.TabStop = true;
            this.lnkParam.Text = "Paramètres de connexion";
            this.lnkParam.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lnkParam.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkParam_LinkClicked);
            // 
            // lblIdent
            // 
            this.lblIdent.AutoSize = true;
            this.lblIdent.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIdent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.lblIdent.Location = new System.Drawing.Point(71, 14);
            this.lblIdent.Name = "lblIdent";
            this.lblIdent.Size = new System.Drawing.Size(119, 19);
            this.lblIdent.TabIndex = 16;
            this.lblIdent.Text = "Identifiant PLAGE";
            // 
            // lblMdp
            // 
            this.lblMdp.AutoSize = true;
            this.lblMdp.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMdp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.lblMdp.Location = new System.Drawing.Point(71, 54);
            this.lblMdp.Name = "lblMdp";
            this.lblMdp.Size = new System.Drawing.Size(140, 19);
            this.lblMdp.TabIndex = 15;
            this.lblMdp.Text = "Mot de passe PLAGE";
            // 
            // btnConnexion
            // 
            this.btnConnexion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnConnexion.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnConnexion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnConnexion.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConnexion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnConnexion.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnConnexion.ImageIndex = 2;
            this.btnConnexion.Location = new System.Drawing.Point(305, 118);
            this.btnConnexion.Name = "btnConnexion";
            this.btnConnexion.Size = new System.Drawing.Size(146, 35);
            this.btnConnexion.TabIndex = 4;
            this.btnConnexion.Text = "Connexion";
            this.btnConnexion.UseCompatibleTextRendering = true;
            this.btnConnexion.UseVisualStyleBackColor = false;
            this.btnConnexion.Click += new System.EventHandler(this.btnConnexion_Click);
            // 
            // tbMdp
            // 
            this.tbMdp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.tbMdp.Location = new System.Drawing.Point(245, 53);
            this.tbMdp.Name = "tbMdp";
            this.tbMdp.PasswordChar = '*';
            this.tbMdp.Size = new System.Drawing.Size(211, 23);
            this.tbMdp.TabIndex = 3;
            this.tbMdp.EnabledChanged += new System.EventHandler(this.tbMdp_EnabledChanged);
            this.tbMdp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMdp_KeyPress);
            // 
            // tbIdent
            // 
            this.tbIdent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.tbIdent.Location = new System.Drawing.Point(245, 13);
            this.tbIdent.Name = "tbIdent";
            this.tbIdent.Size = new System.Drawing.Size(211, 23);
            this.tbIdent.TabIndex = 2;
            this.tbIdent.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIdent_KeyPress);
            // 
            // picModeHorsLigne
            // 
            this.picModeHorsLigne.Image = global::DruidesClient.Properties.Resources.HorsLigne;
            this.picModeHorsLigne.Location = new System.Drawing.Point(23, 7);
            this.picModeHorsLigne.Name = "picModeHorsLigne";
            this.picModeHorsLigne.Size = new System.Drawing.Size(42, 42);
            this.picModeHorsLigne.TabIndex = 26;
            this.picModeHorsLigne.TabStop = false;
            this.picModeHorsLigne.Visible = false;
            // 
            // lblSousTitre
            // 
            this.lblSousTitre.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(161)))), ((int)(((byte)(224)))));
            this.lblSousTitre.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSousTitre.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblSousTitre.Location = new System.Drawing.Point(4, 39);
            this.lblSousTitre.Name = "lblSousTitre";
            this.lblSousTitre.Size = new System.Drawing.Size(546, 22);
            this.lblSousTitre.TabIndex = 12;
            this.lblSousTitre.Text = "Connexion PLAGE";
            this.lblSousTitre.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(161)))), ((int)(((byte)(224)))));
            this.lblTitre.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitre.Location = new System.Drawing.Point(4, 5);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(546, 31);
            this.lblTitre.TabIndex = 11;
            this.lblTitre.Text = "Druides2024";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFinessPMSI
            // 
            this.lblFinessPMSI.AutoSize = true;
            this.lblFinessPMSI.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFinessPMSI.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.lblFinessPMSI.Location = new System.Drawing.Point(16, 20);
            this.lblFinessPMSI.Name = "lblFinessPMSI";
            this.lblFinessPMSI.Size = new System.Drawing.Size(86, 19);
            this.lblFinessPMSI.TabIndex = 18;
            this.lblFinessPMSI.Text = "FINESS PMSI";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // gbParamEnvPMSI
            // 
            this.gbParamEnvPMSI.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.gbParamEnvPMSI.Controls.Add(this.rbEnvDEVEL);
            this.gbParamEnvPMSI.Controls.Add(this.rbEnvVALID);
            this.gbParamEnvPMSI.Controls.Add(this.rbEnvPROD);
            this.gbParamEnvPMSI.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.gbParamEnvPMSI.Location = new System.Drawing.Point(4, 353);
            this.gbParamEnvPMSI.Name = "gbParamEnvPMSI";
            this.gbParamEnvPMSI.Size = new System.Drawing.Size(169, 42);
            this.gbParamEnvPMSI.TabIndex = 20;
            this.gbParamEnvPMSI.TabStop = false;
            this.gbParamEnvPMSI.Text = "Environnement PMSI";
            // 
            // rbEnvDEVEL
            // 
            this.rbEnvDEVEL.AutoSize = true;
            this.rbEnvDEVEL.Location = new System.Drawing.Point(110, 16);
            this.rbEnvDEVEL.Name = "rbEnvDEVEL";
            this.rbEnvDEVEL.Size = new System.Drawing.Size(54, 19);
            this.rbEnvDEVEL.TabIndex = 2;
            this.rbEnvDEVEL.Text = "DEVEL";
            this.rbEnvDEVEL.UseVisualStyleBackColor = true;
            this.rbEnvDEVEL.CheckedChanged += new System.EventHandler(this.rbEnvDEVEL_CheckedChanged);
            // 
            // rbEnvVALID
            // 
            this.rbEnvVALID.AutoSize = true;
            this.rbEnvVALID.Location = new System.Drawing.Point(56, 16);
            this.rbEnvVALID.Name = "rbEnvVALID";
            this.rbEnvVALID.Size = new System.Drawing.Size(50, 19);
            this.rbEnvVALID.TabIndex = 1;
            this.rbEnvVALID.Text = "VALID";
            this.rbEnvVALID.UseVisualStyleBackColor = true;
            this.rbEnvVALID.CheckedChanged += new System.EventHandler(this.rbEnvVALID_CheckedChanged);
            // 
            // rbEnvPROD
            // 
            this.rbEnvPROD.AutoSize = true;
            this.rbEnvPROD.Checked = true;
            this.rbEnvPROD.Location = new System.Drawing.Point(6, 16);
            this.rbEnvPROD.Name = "rbEnvPROD";
            this.rbEnvPROD.Size = new System.Drawing.Size(50, 19);
            this.rbEnvPROD.TabIndex = 0;
            this.rbEnvPROD.TabStop = true;
            this.rbEnvPROD.Text = "PROD";
            this.rbEnvPROD.UseVisualStyleBackColor = true;
            this.rbEnvPROD.CheckedChanged += new System.EventHandler(this.rbEnvPROD_CheckedChanged);
            // 
            // pnChoixFiness
            // 
            this.pnChoixFiness.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.pnChoixFiness.Controls.Add(this.cbFinessPMSI);
            this.pnChoixFiness.Controls.Add(this.lblFinessPMSI);
            this.pnChoixFiness.Controls.Add(this.btnValiderFiness);
            this.pnChoixFiness.Enabled = false;
            this.pnChoixFiness.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.pnChoixFiness.Location = new System.Drawing.Point(4, 255);
            this.pnChoixFiness.Name = "pnChoixFiness";
            this.pnChoixFiness.Size = new System.Drawing.Size(546, 98);
            this.pnChoixFiness.TabIndex = 20;
            // 
            // cbFinessPMSI
            // 
            this.cbFinessPMSI.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbFinessPMSI.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbFinessPMSI.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.cbFinessPMSI.FormattingEnabled = true;
            this.cbFinessPMSI.Location = new System.Drawing.Point(108, 19);
            this.cbFinessPMSI.Name = "cbFinessPMSI";
            this.cbFinessPMSI.Size = new System.Drawing.Size(412, 23);
            this.cbFinessPMSI.TabIndex = 19;
            this.cbFinessPMSI.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbFinessPMSI_KeyDown);
            this.cbFinessPMSI.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbFinessPMSI_KeyPress);
            // 
            // btnValiderFiness
            // 
            this.btnValiderFiness.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnValiderFiness.Enabled = false;
            this.btnValiderFiness.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnValiderFiness.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnValiderFiness.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnValiderFiness.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnValiderFiness.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnValiderFiness.ImageIndex = 2;
            this.btnValiderFiness.Location = new System.Drawing.Point(197, 53);
            this.btnValiderFiness.Name = "btnValiderFiness";
            this.btnValiderFiness.Size = new System.Drawing.Size(146, 35);
            this.btnValiderFiness.TabIndex = 21;
            this.btnValiderFiness.Text = "Valider";
            this.btnValiderFiness.UseCompatibleTextRendering = true;
            this.btnValiderFiness.UseVisualStyleBackColor = false;
            this.btnValiderFiness.Click += new System.EventHandler(this.btnValiderFiness_Click);
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(161)))), ((int)(((byte)(224)))));
            this.label4.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.label4.Location = new System.Drawing.Point(4, 233);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(546, 22);
            this.label4.TabIndex = 12;
            this.label4.Text = "Choix du FINESS";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnDeconnexion
            // 
            this.btnDeconnexion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeconnexion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnDeconnexion.Enabled = false;
            this.btnDeconnexion.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnDeconnexion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeconnexion.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeconnexion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnDeconnexion.Image = ((System.Drawing.Image)(resources.GetObject("btnDeconnexion.Image")));
            this.btnDeconnexion.Location = new System.Drawing.Point(510, 357);
            this.btnDeconnexion.Margin = new System.Windows.Forms.Padding(4);
            this.btnDeconnexion.Name = "btnDeconnexion";
            this.btnDeconnexion.Size = new System.Drawing.Size(39, 33);
            this.btnDeconnexion.TabIndex = 25;
            this.btnDeconnexion.UseCompatibleTextRendering = true;
            this.btnDeconnexion.UseVisualStyleBackColor = false;
            this.btnDeconnexion.Click += new System.EventHandler(this.btnDeconnexion_Click);
            // 
            // pnHorsLigne
            // 
            this.pnHorsLigne.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.pnHorsLigne.Controls.Add(this.picModeHorsLigne);
            this.pnHorsLigne.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.pnHorsLigne.Location = new System.Drawing.Point(477, 59);
            this.pnHorsLigne.Name = "pnHorsLigne";
            this.pnHorsLigne.Size = new System.Drawing.Size(73, 168);
            this.pnHorsLigne.TabIndex = 29;
            // 
            // ConnexionUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(554, 395);
            this.Controls.Add(this.pnHorsLigne);
            this.Controls.Add(this.btnDeconnexion);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.pnChoixFiness);
            this.Controls.Add(this.gbParamEnvPMSI);
            this.Controls.Add(this.pnCnxPlage);
            this.Controls.Add(this.lblSousTitre);
            this.Controls.Add(this.lblTitre);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ConnexionUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Connexion";
            this.Activated += new System.EventHandler(this.ConnexionUI_Activated);
            this.Load += new System.EventHandler(this.ConnexionUI_Load);
            this.pnCnxPlage.ResumeLayout(false);
            this.pnCnxPlage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMdp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picModeHorsLigne)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.gbParamEnvPMSI.ResumeLayout(false);
            this.gbParamEnvPMSI.PerformLayout();
            this.pnChoixFiness.ResumeLayout(false);
            this.pnChoixFiness.PerformLayout();
            this.pnHorsLigne.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnCnxPlage;
        private System.Windows.Forms.Label lblSousTitre;
        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.Label lblMdp;
        private System.Windows.Forms.TextBox tbMdp;
        private System.Windows.Forms.TextBox tbIdent;
        private System.Windows.Forms.Button btnConnexion;
        private System.Windows.Forms.Label lblIdent;
        private System.Windows.Forms.Label lblFinessPMSI;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.LinkLabel lnkParam;
        private System.Windows.Forms.GroupBox gbParamEnvPMSI;
        private System.Windows.Forms.RadioButton rbEnvDEVEL;
        private System.Windows.Forms.RadioButton rbEnvVALID;
        private System.Windows.Forms.RadioButton rbEnvPROD;
        private DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private System.Windows.Forms.Panel pnChoixFiness;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnValiderFiness;
        private System.Windows.Forms.ComboBox cbFinessPMSI;
        private System.Windows.Forms.Button btnDeconnexion;
        private System.Windows.Forms.ToolTip infoBulle;
        private System.Windows.Forms.PictureBox picMdp;
        private System.Windows.Forms.PictureBox picModeHorsLigne;
        private System.Windows.Forms.Panel pnHorsLigne;
        private System.Windows.Forms.CheckBox cbModeHorsLigne;
        private System.Windows.Forms.Button btnTesterCnx;
    }
}

namespace DruidesClient.UI
{
    public partial class DruidesUI : System.Windows.Forms.Form
    {
        /// <summary>
        /// Méthode obligatoire pour la prise en charge de concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DruidesUI));
            this.cbPeriode = new System.Windows.Forms.ComboBox();
            this.cbAnnee = new System.Windows.Forms.ComboBox();
            this.btnOngletMCO = new System.Windows.Forms.Button();
            this.btnOngletSSR = new System.Windows.Forms.Button();
            this.btnOngletHAD = new System.Windows.Forms.Button();
            this.btnOngletPSY = new System.Windows.Forms.Button();
            this.panelMain = new System.Windows.Forms.Panel();
            this.btnQuitter = new System.Windows.Forms.Button();
            this.btnResultatsOvalide = new System.Windows.Forms.Button();
            this.lblPeriode = new System.Windows.Forms.Label();
            this.btnSelectMCO = new System.Windows.Forms.Button();
            this.btnSelectSSR = new System.Windows.Forms.Button();
            this.btnSelectHAD = new System.Windows.Forms.Button();
            this.btnSelectPSY = new System.Windows.Forms.Button();
            this.btnParam = new System.Windows.Forms.Button();
            this.btnAPropos = new System.Windows.Forms.Button();
            this.infoBulle = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.btnValiderDonnees = new System.Windows.Forms.Button();
            this.btnDeconnexion = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.druidesColorExtenderProvider1 = new DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider();
            this.panelAnneePeriode = new System.Windows.Forms.Panel();
            this.chkPeriodeTestM0 = new System.Windows.Forms.CheckBox();
            this.btnTraces = new System.Windows.Forms.Button();
            this.panelBouton = new System.Windows.Forms.Panel();
            this.btnChgFiness = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelAnneePeriode.SuspendLayout();
            this.panelBouton.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbPeriode
            // 
            this.cbPeriode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbPeriode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbPeriode.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbPeriode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.cbPeriode.FormattingEnabled = true;
            this.cbPeriode.Location = new System.Drawing.Point(373, 5);
            this.cbPeriode.Name = Protection.StringTable.Get(8238);
            this.cbPeriode.Size = new System.Drawing.Size(240, 23);
            this.cbPeriode.TabIndex = 12;
            this.cbPeriode.SelectedIndexChanged += new System.EventHandler(this.btnGetListFichiers_Click);
            this.cbPeriode.SelectedIndexChanged += new System.EventHandler(this.cbPeriode_SelectedIndexChanged);
            // 
            // cbAnnee
            // 
            this.cbAnnee.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAnnee.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbAnnee.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAnnee.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.cbAnnee.FormattingEnabled = true;
            this.cbAnnee.Location = new System.Drawing.Point(621, 5);
            this.cbAnnee.Name = Protection.StringTable.Get(8260);
            this.cbAnnee.Size = new System.Drawing.Size(103, 23);
            this.cbAnnee.TabIndex = 13;
            this.cbAnnee.SelectedIndexChanged += new System.EventHandler(this.cbAnnee_SelectedIndexChanged);
            // 
            // btnOngletMCO
            // 
            this.btnOngletMCO.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(161)))), ((int)(((byte)(224)))));
            this.btnOngletMCO.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnOngletMCO.FlatAppearance.BorderSize = 0;
            this.btnOngletMCO.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOngletMCO.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOngletMCO.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnOngletMCO.Location = new System.Drawing.Point(7, 9);
            this.btnOngletMCO.Name = Protection.StringTable.Get(8278);
            this.btnOngletMCO.Size = new System.Drawing.Size(72, 33);
            this.btnOngletMCO.TabIndex = 1;
            this.btnOngletMCO.Text = Protection.StringTable.Get(8306);
            this.btnOngletMCO.UseCompatibleTextRendering = true;
            this.btnOngletMCO.UseVisualStyleBackColor = false;
            this.btnOngletMCO.Visible = false;
            this.btnOngletMCO.Click += new System.EventHandler(this.btnOngletMCO_Click);
            // 
            // btnOngletSSR
            // 
            this.btnOngletSSR.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnOngletSSR.Enabled = false;
            this.btnOngletSSR.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnOngletSSR.FlatAppearance.BorderSize = 0;
            this.btnOngletSSR.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOngletSSR.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOngletSSR.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnOngletSSR.Location = new System.Drawing.Point(83, 9);
            this.btnOngletSSR.Margin = new System.Windows.Forms.Padding(4);
            this.btnOngletSSR.Name = Protection.StringTable.Get(8316);
            this.btnOngletSSR.Size = new System.Drawing.Size(72, 33);
            this.btnOngletSSR.TabIndex = 3;
            this.btnOngletSSR.Text = Protection.StringTable.Get(8344);
            this.btnOngletSSR.UseCompatibleTextRendering = true;
            this.btnOngletSSR.UseVisualStyleBackColor = false;
            this.btnOngletSSR.Click += new System.EventHandler(this.btnOngletSSR_Click);
            // 
            // btnOngletHAD
            // 
            this.btnOngletHAD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnOngletHAD.Enabled = false;
            this.btnOngletHAD.FlatAppearance.BorderSize = 0;
            this.btnOngletHAD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOngletHAD.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOngletHAD.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnOngletHAD.Location = new System.Drawing.Point(159, 9);
            this.btnOngletHAD.Margin = new System.Windows.Forms.Padding(4);
            this.btnOngletHAD.Name = Protection.StringTable.Get(8354);
            this.btnOngletHAD.Size = new System.Drawing.Size(72, 33);
            this.btnOngletHAD.TabIndex = 4;
            this.btnOngletHAD.Text = Protection.StringTable.Get(8382);
            this.btnOngletHAD.UseCompatibleTextRendering = true;
            this.btnOngletHAD.UseVisualStyleBackColor = false;
            this.btnOngletHAD.Click += new System.EventHandler(this.btnOngletHAD_Click);
            // 
            // btnOngletPSY
            // 
            this.btnOngletPSY.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnOngletPSY.Enabled = false;
            this.btnOngletPSY.FlatAppearance.BorderSize = 0;
            this.btnOngletPSY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOngletPSY.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOngletPSY.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnOngletPSY.Location = new System.Drawing.Point(235, 9);
            this.btnOngletPSY.Margin = new System.Windows.Forms.Padding(4);
            this.btnOngletPSY.Name = Protection.StringTable.Get(8392);
            this.btnOngletPSY.Size = new System.Drawing.Size(72, 33);
            this.btnOngletPSY.TabIndex = 5;
            this.btnOngletPSY.Text = Protection.StringTable.Get(8420);
            this.btnOngletPSY.UseCompatibleTextRendering = true;
            this.btnOngletPSY.UseVisualStyleBackColor = false;
            this.btnOngletPSY.Click += new System.EventHandler(this.btnOngletPSY_Click);
            // 
            // panelMain
            // 
            this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.panelMain.Location = new System.Drawing.Point(6, 44);
            this.panelMain.Margin = new System.Windows.Forms.Padding(0);
            this.panelMain.Name = Protection.StringTable.Get(8430);
            this.panelMain.Size = new System.Drawing.Size(1060, 878);
            this.panelMain.TabIndex = 6;
            // 
            // btnQuitter
            // 
            this.btnQuitter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnQuitter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnQuitter.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnQuitter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQuitter.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnQuitter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnQuitter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnQuitter.ImageIndex = 2;
            this.btnQuitter.Location = new System.Drawing.Point(903, 3);
            this.btnQuitter.Name = Protection.StringTable.Get(7278);
            this.btnQuitter.Size = new System.Drawing.Size(150, 44);
            this.btnQuitter.TabIndex = 7;
            this.btnQuitter.Text = Protection.StringTable.Get(7302);
            this.btnQuitter.UseCompatibleTextRendering = true;
            this.btnQuitter.UseVisualStyleBackColor = false;
            this.btnQuitter.Click += new System.EventHandler(this.btnQuitter_Click);
            // 
            // btnResultatsOvalide
            // 
            this.btnResultatsOvalide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResultatsOvalide.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnResultatsOvalide.Enabled = false;
            this.btnResultatsOvalide.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnResultatsOvalide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnResultatsOvalide.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnResultatsOvalide.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnResultatsOvalide.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnResultatsOvalide.ImageIndex = 2;
            this.btnResultatsOvalide.Location = new System.Drawing.Point(591, 3);
            this.btnResultatsOvalide.Name = Protection.StringTable.Get(8452);
            this.btnResultatsOvalide.Size = new System.Drawing.Size(150, 44);
            this.btnResultatsOvalide.TabIndex = 8;
            this.btnResultatsOvalide.Text = Protection.StringTable.Get(8494);
            this.btnResultatsOvalide.UseCompatibleTextRendering = true;
            this.btnResultatsOvalide.UseVisualStyleBackColor = false;
            this.btnResultatsOvalide.Click += new System.EventHandler(this.btnResultatsOvalide_Click);
            // 
            // lblPeriode
            // 
            this.lblPeriode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPeriode.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPeriode.Location = new System.Drawing.Point(216, 6);
            this.lblPeriode.Name = Protection.StringTable.Get(8536);
            this.lblPeriode.Size = new System.Drawing.Size(151, 20);
            this.lblPeriode.TabIndex = 11;
            this.lblPeriode.Text = Protection.StringTable.Get(8560);
            // 
            // btnSelectMCO
            // 
            this.btnSelectMCO.BackColor = System.Drawing.Color.DarkOrange;
            this.btnSelectMCO.Enabled = false;
            this.btnSelectMCO.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnSelectMCO.FlatAppearance.BorderSize = 0;
            this.btnSelectMCO.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectMCO.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectMCO.ForeColor = System.Drawing.Color.Transparent;
            this.btnSelectMCO.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSelectMCO.ImageIndex = 0;
            this.btnSelectMCO.Location = new System.Drawing.Point(7, 39);
            this.btnSelectMCO.Name = Protection.StringTable.Get(8610);
            this.btnSelectMCO.Size = new System.Drawing.Size(72, 3);
            this.btnSelectMCO.TabIndex = 14;
            this.btnSelectMCO.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSelectMCO.UseCompatibleTextRendering = true;
            this.btnSelectMCO.UseVisualStyleBackColor = false;
            this.btnSelectMCO.Visible = false;
            // 
            // btnSelectSSR
            // 
            this.btnSelectSSR.BackColor = System.Drawing.Color.ForestGreen;
            this.btnSelectSSR.Enabled = false;
            this.btnSelectSSR.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnSelectSSR.FlatAppearance.BorderSize = 0;
            this.btnSelectSSR.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectSSR.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectSSR.ForeColor = System.Drawing.Color.Transparent;
            this.btnSelectSSR.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSelectSSR.ImageIndex = 0;
            this.btnSelectSSR.Location = new System.Drawing.Point(83, 39);
            this.btnSelectSSR.Margin = new System.Windows.Forms.Padding(4);
            this.btnSelectSSR.Name = Protection.StringTable.Get(8638);
            this.btnSelectSSR.Size = new System.Drawing.Size(72, 3);
            this.btnSelectSSR.TabIndex = 15;
            this.btnSelectSSR.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSelectSSR.UseCompatibleTextRendering = true;
            this.btnSelectSSR.UseVisualStyleBackColor = false;
            this.btnSelectSSR.Visible = false;
            // 
            // btnSelectHAD
            // 
            this.btnSelectHAD.BackColor = System.Drawing.Color.DarkSlateBlue;
            this.btnSelectHAD.Enabled = false;
            this.btnSelectHAD.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnSelectHAD.FlatAppearance.BorderSize = 0;
            this.btnSelectHAD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectHAD.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectHAD.ForeColor = System.Drawing.Color.Transparent;
            this.btnSelectHAD.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSelectHAD.ImageIndex = 0;
            this.btnSelectHAD.Location = new System.Drawing.Point(159, 39);
            this.btnSelectHAD.Margin = new System.Windows.Forms.Padding(4);
            this.btnSelectHAD.Name = Protection.StringTable.Get(8666);
            this.btnSelectHAD.Size = new System.Drawing.Size(72, 3);
            this.btnSelectHAD.TabIndex = 16;
            this.btnSelectHAD.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSelectHAD.UseCompatibleTextRendering = true;
            this.btnSelectHAD.UseVisualStyleBackColor = false;
            this.btnSelectHAD.Visible = false;
            // 
            // btnSelectPSY
            // 
            this.btnSelectPSY.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.btnSelectPSY.Enabled = false;
            this.btnSelectPSY.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnSelectPSY.FlatAppearance.BorderSize = 0;
            this.btnSelectPSY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectPSY.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectPSY.ForeColor = System.Drawing.Color.Transparent;
            this.btnSelectPSY.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSelectPSY.ImageIndex = 0;
            this.btnSelectPSY.Location = new System.Drawing.Point(235, 39);
            this.btnSelectPSY.Margin = new System.Windows.Forms.Padding(4);
            this.btnSelectPSY.Name = Protection.StringTable.Get(8694);
            this.btnSelectPSY.Size = new System.Drawing.Size(72, 3);
            this.btnSelectPSY.TabIndex = 17;
            this.btnSelectPSY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSelectPSY.UseCompatibleTextRendering = true;
            this.btnSelectPSY.UseVisualStyleBackColor = false;
            this.btnSelectPSY.Visible = false;
            // 
            // btnParam
            // 
            this.btnParam.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnParam.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnParam.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnParam.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnParam.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnParam.Image = global::DruidesClient.Properties.Resources.Engrenages;
            this.btnParam.Location = new System.Drawing.Point(123, 9);
            this.btnParam.Name = Protection.StringTable.Get(8722);
            this.btnParam.Size = new System.Drawing.Size(33, 33);
            this.btnParam.TabIndex = 18;
            this.btnParam.UseCompatibleTextRendering = true;
            this.btnParam.UseVisualStyleBackColor = false;
            this.btnParam.Click += new System.EventHandler(this.btnParam_Click);
            // 
            // btnAPropos
            // 
            this.btnAPropos.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnAPropos.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnAPropos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAPropos.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAPropos.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnAPropos.Image = global::DruidesClient.Properties.Resources.PointInterrog;
            this.btnAPropos.Location = new System.Drawing.Point(84, 9);
            this.btnAPropos.Name = Protection.StringTable.Get(8742);
            this.btnAPropos.Size = new System.Drawing.Size(33, 33);
            this.btnAPropos.TabIndex = 19;
            this.btnAPropos.UseCompatibleTextRendering = true;
            this.btnAPropos.UseVisualStyleBackColor = false;
            this.btnAPropos.Click += new System.EventHandler(this.btnAPropos_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // btnValiderDonnees
            // 
            this.btnValiderDonnees.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValiderDonnees.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnValiderDonnees.Enabled = false;
            this.btnValiderDonnees.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnValiderDonnees.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnValiderDonnees.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnValiderDonnees.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnValiderDonnees.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnValiderDonnees.ImageIndex = 2;
            this.btnValiderDonnees.Location = new System.Drawing.Point(747, 3);
            this.btnValiderDonnees.Name = Protection.StringTable.Get(8766);
            this.btnValiderDonnees.Size = new System.Drawing.Size(150, 44);
            this.btnValiderDonnees.TabIndex = 20;
            this.btnValiderDonnees.Text = Protection.StringTable.Get(8804);
            this.btnValiderDonnees.UseCompatibleTextRendering = true;
            this.btnValiderDonnees.UseVisualStyleBackColor = false;
            this.btnValiderDonnees.Click += new System.EventHandler(this.btnValiderDonnees_Click);
            // 
            // btnDeconnexion
            // 
            this.btnDeconnexion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnDeconnexion.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnDeconnexion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeconnexion.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeconnexion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnDeconnexion.Image = global::DruidesClient.Properties.Resources.Deconnexion;
            this.btnDeconnexion.Location = new System.Drawing.Point(5, 9);
            this.btnDeconnexion.Name = Protection.StringTable.Get(4902);
            this.btnDeconnexion.Size = new System.Drawing.Size(33, 33);
            this.btnDeconnexion.TabIndex = 24;
            this.btnDeconnexion.UseCompatibleTextRendering = true;
            this.btnDeconnexion.UseVisualStyleBackColor = false;
            this.btnDeconnexion.Click += new System.EventHandler(this.btnDeconnexion_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // panelAnneePeriode
            // 
            this.panelAnneePeriode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelAnneePeriode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.panelAnneePeriode.Controls.Add(this.chkPeriodeTestM0);
            this.panelAnneePeriode.Controls.Add(this.lblPeriode);
            this.panelAnneePeriode.Controls.Add(this.cbPeriode);
            this.panelAnneePeriode.Controls.Add(this.cbAnnee);
            this.panelAnneePeriode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.panelAnneePeriode.Location = new System.Drawing.Point(331, 9);
            this.panelAnneePeriode.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.panelAnneePeriode.Name = Protection.StringTable.Get(8846);
            this.panelAnneePeriode.Size = new System.Drawing.Size(735, 33);
            this.panelAnneePeriode.TabIndex = 25;
            // 
            // chkPeriodeTestM0
            // 
            this.chkPeriodeTestM0.AutoSize = true;
            this.chkPeriodeTestM0.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.chkPeriodeTestM0.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkPeriodeTestM0.Location = new System.Drawing.Point(17, 5);
            this.chkPeriodeTestM0.Name = Protection.StringTable.Get(8884);
            this.chkPeriodeTestM0.Size = new System.Drawing.Size(143, 21);
            this.chkPeriodeTestM0.TabIndex = 14;
            this.chkPeriodeTestM0.Text = Protection.StringTable.Get(8920);
            this.chkPeriodeTestM0.UseVisualStyleBackColor = false;
            this.chkPeriodeTestM0.CheckedChanged += new System.EventHandler(this.chkPeriodeTestM0_CheckedChanged);
            // 
            // btnTraces
            // 
            this.btnTraces.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnTraces.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnTraces.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTraces.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTraces.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnTraces.Image = ((System.Drawing.Image)(resources.GetObject(Protection.StringTable.Get(8960))));
            this.btnTraces.Location = new System.Drawing.Point(162, 9);
            this.btnTraces.Name = Protection.StringTable.Get(8994);
            this.btnTraces.Size = new System.Drawing.Size(33, 33);
            this.btnTraces.TabIndex = 28;
            this.btnTraces.UseCompatibleTextRendering = true;
            this.btnTraces.UseVisualStyleBackColor = false;
            this.btnTraces.Click += new System.EventHandler(this.btnTraces_Click);
            // 
            // panelBouton
            // 
            this.panelBouton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelBouton.Controls.Add(this.btnChgFiness);
            this.panelBouton.Controls.Add(this.btnTraces);
            this.panelBouton.Controls.Add(this.btnQuitter);
            this.panelBouton.Controls.Add(this.btnResultatsOvalide);
            this.panelBouton.Controls.Add(this.btnDeconnexion);
            this.panelBouton.Controls.Add(this.btnParam);
            this.panelBouton.Controls.Add(this.btnValiderDonnees);
            this.panelBouton.Controls.Add(this.btnAPropos);
            this.panelBouton.Location = new System.Drawing.Point(6, 920);
            this.panelBouton.Name = Protection.StringTable.Get(9016);
            this.panelBouton.Size = new System.Drawing.Size(1060, 48);
            this.panelBouton.TabIndex = 1;
            // 
            // btnChgFiness
            // 
            this.btnChgFiness.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnChgFiness.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnChgFiness.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChgFiness.Font = new System.Drawing.Font(Protection.StringTable.Get(928), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChgFiness.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnChgFiness.Image = global::DruidesClient.Properties.Resources.ChangeFiness;
            this.btnChgFiness.Location = new System.Drawing.Point(44, 9);
            this.btnChgFiness.Name = Protection.StringTable.Get(9042);
            this.btnChgFiness.Size = new System.Drawing.Size(33, 33);
            this.btnChgFiness.TabIndex = 29;
            this.btnChgFiness.UseCompatibleTextRendering = true;
            this.btnChgFiness.UseVisualStyleBackColor = false;
            this.btnChgFiness.Click += new System.EventHandler(this.btnChgFiness_Click);
            // 
            // DruidesUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(1072, 969);
            this.Controls.Add(this.panelBouton);
            this.Controls.Add(this.panelAnneePeriode);
            this.Controls.Add(this.btnSelectMCO);
            this.Controls.Add(this.btnSelectPSY);
            this.Controls.Add(this.btnSelectHAD);
            this.Controls.Add(this.btnSelectSSR);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.btnOngletMCO);
            this.Controls.Add(this.btnOngletPSY);
            this.Controls.Add(this.btnOngletHAD);
            this.Controls.Add(this.btnOngletSSR);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(Protection.StringTable.Get(2204))));
            this.MinimumSize = new System.Drawing.Size(877, 658);
            this.Name = Protection.StringTable.Get(9070);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Protection.StringTable.Get(9092);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DruidesUI_FormClosed);
            this.Load += new System.EventHandler(this.DruidesUI_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelAnneePeriode.ResumeLayout(false);
            this.panelAnneePeriode.PerformLayout();
            this.panelBouton.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

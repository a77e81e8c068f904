namespace DruidesClient.UI.UC
{
    partial class ucMcoRsfAceLamda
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMcoRsfAceLamda));
            this.gbFactures = new System.Windows.Forms.GroupBox();
            this.ucImportFichierRSFACE = new DruidesClient.UI.UC.ucImportFichier();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbTransmission = new System.Windows.Forms.GroupBox();
            this.ucEtatTransmission = new DruidesClient.UI.UC.ucEtatTransmission();
            this.druidesColorExtenderProvider1 = new DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider();
            this.btnTraiter = new System.Windows.Forms.Button();
            this.btnTransmettre = new System.Windows.Forms.Button();
            this.btnControler = new System.Windows.Forms.Button();
            this.pbWait = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnInOut = new System.Windows.Forms.Button();
            this.btnExporter = new System.Windows.Forms.Button();
            this.ucTextProgressBar1 = new DruidesClient.UI.UC.ucTextProgressBar();
            this.btnEtatePMSI = new System.Windows.Forms.Button();
            this.gbFactures.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.gbTransmission.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbWait)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbFactures
            // 
            this.gbFactures.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbFactures.Controls.Add(this.ucImportFichierRSFACE);
            this.gbFactures.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbFactures.Location = new System.Drawing.Point(0, 0);
            this.gbFactures.Margin = new System.Windows.Forms.Padding(4);
            this.gbFactures.Name = "gbFactures";
            this.gbFactures.Padding = new System.Windows.Forms.Padding(4);
            this.gbFactures.Size = new System.Drawing.Size(1042, 64);
            this.gbFactures.TabIndex = 11;
            this.gbFactures.TabStop = false;
            this.gbFactures.Text = "Fichiers à contrôler";
            // 
            // ucImportFichierRSFACE
            // 
            this.ucImportFichierRSFACE.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucImportFichierRSFACE.CaseACocherFichier = false;
            this.ucImportFichierRSFACE.EditionFichier = false;
            this.ucImportFichierRSFACE.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.ucImportFichierRSFACE.ImportFichierEnCours = null;
            this.ucImportFichierRSFACE.Location = new System.Drawing.Point(4, 20);
            this.ucImportFichierRSFACE.Margin = new System.Windows.Forms.Padding(0);
            this.ucImportFichierRSFACE.Name = "ucImportFichierRSFACE";
            this.ucImportFichierRSFACE.NomFichier = "";
            this.ucImportFichierRSFACE.Size = new System.Drawing.Size(1015, 36);
            this.ucImportFichierRSFACE.TabIndex = 0;
            this.ucImportFichierRSFACE.TitreFichier = "Répertoire Contrôle MCO";
            this.ucImportFichierRSFACE.TypeFichier = DruidesClient.Models.TypeFichier.RSFACE;
            this.ucImportFichierRSFACE.TypeSelection = DruidesClient.Models.TypeSelection.DOSSIER;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // gbTransmission
            // 
            this.gbTransmission.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbTransmission.Controls.Add(this.ucEtatTransmission);
            this.gbTransmission.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbTransmission.Location = new System.Drawing.Point(0, 66);
            this.gbTransmission.Margin = new System.Windows.Forms.Padding(4);
            this.gbTransmission.Name = "gbTransmission";
            this.gbTransmission.Padding = new System.Windows.Forms.Padding(4);
            this.gbTransmission.Size = new System.Drawing.Size(1042, 64);
            this.gbTransmission.TabIndex = 19;
            this.gbTransmission.TabStop = false;
            this.gbTransmission.Text = "Dernier fichier transmis";
            // 
            // ucEtatTransmission
            // 
            this.ucEtatTransmission.EtatTransmission = DruidesClient.Models.EtatTransmission.INDETERMINE;
            this.ucEtatTransmission.FichierRapportDetailCsv = null;
            this.ucEtatTransmission.FichierRapportGlobal = null;
            this.ucEtatTransmission.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucEtatTransmission.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.ucEtatTransmission.Location = new System.Drawing.Point(8, 23);
            this.ucEtatTransmission.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucEtatTransmission.Name = "ucEtatTransmission";
            this.ucEtatTransmission.Size = new System.Drawing.Size(600, 32);
            this.ucEtatTransmission.TabIndex = 0;
            this.ucEtatTransmission.TitreFichier = "";
            this.ucEtatTransmission.TypeFichier = DruidesClient.Models.TypeFichier.NONE;
            // 
            // btnTraiter
            // 
            this.btnTraiter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTraiter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnTraiter.Enabled = false;
            this.btnTraiter.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnTraiter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTraiter.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTraiter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnTraiter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTraiter.ImageIndex = 2;
            this.btnTraiter.Location = new System.Drawing.Point(880, 6);
            this.btnTraiter.Name = "btnTraiter";
            this.btnTraiter.Size = new System.Drawing.Size(162, 44);
            this.btnTraiter.TabIndex = 25;
            this.btnTraiter.Text = "&Traitement";
            this.btnTraiter.UseCompatibleTextRendering = true;
            this.btnTraiter.UseVisualStyleBackColor = false;
            this.btnTraiter.Click += new System.EventHandler(this.btnTraiter_Click);
            // 
            // btnTransmettre
            // 
            this.btnTransmettre.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTransmettre.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnTransmettre.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnTransmettre.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTransmettre.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTransmettre.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnTransmettre.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTransmettre.ImageIndex = 2;
            this.btnTransmettre.Location = new System.Drawing.Point(714, 6);
            this.btnTransmettre.Name = "btnTransmettre";
            this.btnTransmettre.Size = new System.Drawing.Size(162, 44);
            this.btnTransmettre.TabIndex = 26;
            this.btnTransmettre.Text = "Trans&mettre";
            this.btnTransmettre.UseCompatibleTextRendering = true;
            this.btnTransmettre.UseVisualStyleBackColor = false;
            this.btnTransmettre.Click += new System.EventHandler(this.btnTransmettre_Click);
            // 
            // btnControler
            // 
            this.btnControler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnControler.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnControler.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnControler.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnControler.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnControler.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnControler.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnControler.ImageIndex = 2;
            this.btnControler.Location = new System.Drawing.Point(217, 6);
            this.btnControler.Name = "btnControler";
            this.btnControler.Size = new System.Drawing.Size(162, 44);
            this.btnControler.TabIndex = 27;
            this.btnControler.Text = "    Etat &Contrôle";
            this.btnControler.UseCompatibleTextRendering = true;
            this.btnControler.UseVisualStyleBackColor = false;
            this.btnControler.Click += new System.EventHandler(this.btnControler_Click);
            // 
            // pbWait
            // 
            this.pbWait.Image = ((System.Drawing.Image)(resources.GetObject("pbWait.Image")));
            this.pbWait.Location = new System.Drawing.Point(6, 8);
            this.pbWait.Name = "pbWait";
            this.pbWait.Size = new System.Drawing.Size(40, 40);
            this.pbWait.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbWait.TabIndex = 30;
            this.pbWait.TabStop = false;
            this.pbWait.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.btnInOut);
            this.panel1.Controls.Add(this.btnExporter);
            this.panel1.Controls.Add(this.ucTextProgressBar1);
            this.panel1.Controls.Add(this.btnEtatePMSI);
            this.panel1.Controls.Add(this.btnTraiter);
            this.panel1.Controls.Add(this.pbWait);
            this.panel1.Controls.Add(this.btnControler);
            this.panel1.Controls.Add(this.btnTransmettre);
            this.panel1.Location = new System.Drawing.Point(0, 131);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1052, 95);
            this.panel1.TabIndex = 31;
            // 
            // btnInOut
            // 
            this.btnInOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInOut.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnInOut.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnInOut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInOut.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnInOut.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnInOut.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnInOut.ImageIndex = 2;
            this.btnInOut.Location = new System.Drawing.Point(382, 6);
            this.btnInOut.Name = "btnInOut";
            this.btnInOut.Size = new System.Drawing.Size(162, 44);
            this.btnInOut.TabIndex = 37;
            this.btnInOut.Text = "     &In.Out";
            this.btnInOut.UseCompatibleTextRendering = true;
            this.btnInOut.UseVisualStyleBackColor = false;
            this.btnInOut.Click += new System.EventHandler(this.btnInOut_Click);
            // 
            // btnExporter
            // 
            this.btnExporter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExporter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnExporter.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnExporter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExporter.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExporter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnExporter.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnExporter.ImageIndex = 2;
            this.btnExporter.Location = new System.Drawing.Point(548, 6);
            this.btnExporter.Name = "btnExporter";
            this.btnExporter.Size = new System.Drawing.Size(162, 44);
            this.btnExporter.TabIndex = 36;
            this.btnExporter.Text = "     &Export Panier";
            this.btnExporter.UseCompatibleTextRendering = true;
            this.btnExporter.UseVisualStyleBackColor = false;
            this.btnExporter.Click += new System.EventHandler(this.btnExporter_Click);
            // 
            // ucTextProgressBar1
            // 
            this.ucTextProgressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucTextProgressBar1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.ucTextProgressBar1.Location = new System.Drawing.Point(7, 53);
            this.ucTextProgressBar1.Message = "";
            this.ucTextProgressBar1.Name = "ucTextProgressBar1";
            this.ucTextProgressBar1.NumEtape = 0;
            this.ucTextProgressBar1.ProgressColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(161)))), ((int)(((byte)(224)))));
            this.ucTextProgressBar1.Size = new System.Drawing.Size(1039, 39);
            this.ucTextProgressBar1.TabIndex = 35;
            this.ucTextProgressBar1.Titre = "";
            // 
            // btnEtatePMSI
            // 
            this.btnEtatePMSI.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEtatePMSI.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnEtatePMSI.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnEtatePMSI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEtatePMSI.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEtatePMSI.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnEtatePMSI.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnEtatePMSI.ImageIndex = 2;
            this.btnEtatePMSI.Location = new System.Drawing.Point(51, 6);
            this.btnEtatePMSI.Name = "btnEtatePMSI";
            this.btnEtatePMSI.Size = new System.Drawing.Size(162, 44);
            this.btnEtatePMSI.TabIndex = 31;
            this.btnEtatePMSI.Text = "Etat Pmsi";
            this.btnEtatePMSI.UseCompatibleTextRendering = true;
            this.btnEtatePMSI.UseVisualStyleBackColor = false;
            this.btnEtatePMSI.Click += new System.EventHandler(this.btnEtatePMSI_Click);
            // 
            // ucMcoRsfAceLamda
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.gbTransmission);
            this.Controls.Add(this.gbFactures);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ucMcoRsfAceLamda";
            this.Size = new System.Drawing.Size(1052, 227);
            this.Load += new System.EventHandler(this.ucMcoLamdaRsfAce_Load);
            this.VisibleChanged += new System.EventHandler(this.ucMcoRsfAceLamda_VisibleChanged);
            this.gbFactures.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.gbTransmission.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbWait)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }



        #endregion
        private System.Windows.Forms.GroupBox gbFactures;
        private ucImportFichier ucImportFichierRSFACE;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.GroupBox gbTransmission;
        private ucEtatTransmission ucEtatTransmission;
        private DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private System.Windows.Forms.Button btnTraiter;
        private System.Windows.Forms.Button btnTransmettre;
        private System.Windows.Forms.Button btnControler;
        private System.Windows.Forms.PictureBox pbWait;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnEtatePMSI;
        private ucTextProgressBar ucTextProgressBar1;
        private System.Windows.Forms.Button btnExporter;
        private System.Windows.Forms.Button btnInOut;
    }
}

namespace DruidesClient.UI.UC
{
    partial class ucMcoFichsup
    {
        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Libérer les ressources systèmes utilisées.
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

        // Written for the build (the layout wasn't in the tree): one group box per supplementary file, each
        // holding its file chooser and its transmission state, above the action buttons; the fields are those
        // the other pieces declare and use.
        private System.Windows.Forms.Label lblMessage;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components) { ContainerControl = this };
            this.druidesColorExtenderProvider1 = new DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider();
            this.panelMain = new System.Windows.Forms.Panel { Name = "panelMain", Dock = System.Windows.Forms.DockStyle.Fill, AutoScroll = true };
            this.panelBoutons = new System.Windows.Forms.Panel { Name = "panelBoutons", Dock = System.Windows.Forms.DockStyle.Bottom, Height = 95 };
            this.btnClearAll = new System.Windows.Forms.Button { Name = "btnClearAll", Text = "Tout supprimer", Location = new System.Drawing.Point(843, 4), Size = new System.Drawing.Size(193, 25), Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right };
            this.lblMessage = new System.Windows.Forms.Label { Name = "lblMessage", Location = new System.Drawing.Point(6, 8), Size = new System.Drawing.Size(830, 18), Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right };
            this.panelMain.Controls.Add(this.btnClearAll);
            this.panelMain.Controls.Add(this.lblMessage);

            int y = 32;
            System.Windows.Forms.GroupBox Groupe(string nom, string titre, ucImportFichier import, string titreImport, string nomImport, ucEtatTransmission etat, string nomEtat)
            {
                var gb = new System.Windows.Forms.GroupBox { Name = nom, Text = titre, Location = new System.Drawing.Point(2, y), Size = new System.Drawing.Size(1043, 100), Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right };
                import.Name = nomImport;
                import.TitreFichier = titreImport;
                import.Location = new System.Drawing.Point(6, 16);
                import.Size = new System.Drawing.Size(1030, 52);
                import.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
                etat.Name = nomEtat;
                etat.Location = new System.Drawing.Point(30, 68);
                gb.Controls.Add(etat);
                gb.Controls.Add(import);
                this.panelMain.Controls.Add(gb);
                y += 104;
                return gb;
            }
            this.gbRihnProd = Groupe("gbRihnProd", "RIH-N producteur", this.ucImportFichierRihnProd = new ucImportFichier(), "Fichier RIHN production", "ucImportFichierRihnProd", this.ucEtatTransmissionRihnProd = new ucEtatTransmission(), "ucEtatTransmissionRihnProd");
            this.gbRihnDemand = Groupe("gbRihnDemand", "RIH-N demandeur", this.ucImportFichierRihnDemand = new ucImportFichier(), "Fichier RIHN demandeur", "ucImportFichierRihnDemand", this.ucEtatTransmissionRihnDemand = new ucEtatTransmission(), "ucEtatTransmissionRihnDemand");
            this.gbLac = Groupe("gbLac", "Lactarium", this.ucImportFichierLac = new ucImportFichier(), "Fichier Lactarium", "ucImportFichierLac", this.ucEtatTransmissionLac = new ucEtatTransmission(), "ucEtatTransmissionLac");
            this.gbPpco = Groupe("gbPpco", "PPCO", this.ucImportFichierPpco = new ucImportFichier(), "Fichier RPU de passages aux urgences", "ucImportFichierPpco", this.ucEtatTransmissionPPCO = new ucEtatTransmission(), "ucEtatTransmissionPPCO");
            this.gbSmur = Groupe("gbSmur", "SMUR", this.ucImportFichierSmur = new ucImportFichier(), "Fichier SMUR", "ucImportFichierSmur", this.ucEtatTransmissionSMUR = new ucEtatTransmission(), "ucEtatTransmissionSMUR");
            this.gbUsmp = Groupe("gbUsmp", "USMP", this.ucImportFichierUsmp = new ucImportFichier(), "Fichier USMP", "ucImportFichierUsmp", this.ucEtatTransmissionUSMP = new ucEtatTransmission(), "ucEtatTransmissionUSMP");
            this.gbTAG = Groupe("gbTAG", "PCR / TAG", this.ucImportFichierPCR_TAG = new ucImportFichier(), "Fichier analyse RPUm/RIHN (PCR/TAG)", "ucImportFichierPCR_TAG", this.ucEtatTransmissionPCR_TAG = new ucEtatTransmission(), "ucEtatTransmissionPCR_TAG");
            this.gbVaccin = Groupe("gbVaccin", "Vaccination", this.ucImportFichierVaccin = new ucImportFichier(), "Fichier racine RPUm/RIHN nouveaux vaccins", "ucImportFichierVaccin", this.ucEtatTransmissionVaccin = new ucEtatTransmission(), "ucEtatTransmissionVaccin");
            this.gbMonkeyPox = Groupe("gbMonkeyPox", "MonkeyPox", this.ucImportFichierMonkeyPox = new ucImportFichier(), "Fichier MonkeyPox", "ucImportFichierMonkeyPox", this.ucEtatTransmissionMonkeyPox = new ucEtatTransmission(), "ucEtatTransmissionMonkeyPox");

            int x = 224;
            System.Windows.Forms.Button Bouton(string nom, string texte, System.EventHandler clic)
            {
                var b = new System.Windows.Forms.Button { Name = nom, Text = texte, Location = new System.Drawing.Point(x, 5), Size = new System.Drawing.Size(162, 44), BackColor = System.Drawing.Color.White, FlatStyle = System.Windows.Forms.FlatStyle.Flat };
                b.Click += clic;
                this.panelBoutons.Controls.Add(b);
                x += 166;
                return b;
            }
            this.btnEtatePMSI = Bouton("btnEtatePMSI", "Etat ePMSI", this.btnEtatePMSI_Click);
            this.btnControler = Bouton("btnControler", "Contrôler", this.btnControler_Click);
            this.btnExporter = Bouton("btnExporter", "Exporter", this.btnLancerExport_Click);
            this.btnTransmettre = Bouton("btnTransmettre", "Transmettre", this.BtnTransmettreFichsup_Click);
            this.btnTraiter = Bouton("btnTraiter", "Finaliser", this.btnMcoFichsupTraiterFichier_Click);
            this.btnClearAll.Click += this.btnClearAll_Click;
            this.pbWait = new System.Windows.Forms.PictureBox { Name = "pbWait", Location = new System.Drawing.Point(6, 8), Size = new System.Drawing.Size(40, 40), SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom, Image = DruidesClient.Properties.Resources.Spinner, Visible = false };
            this.ucTextProgressBar1 = new ucTextProgressBar { Name = "ucTextProgressBar1", Location = new System.Drawing.Point(7, 53), Size = new System.Drawing.Size(1043, 39), Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right };
            this.panelBoutons.Controls.Add(this.pbWait);
            this.panelBoutons.Controls.Add(this.ucTextProgressBar1);

            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelBoutons);
            this.Name = "ucMcoFichsup";
            this.Size = new System.Drawing.Size(1056, 1100);
            this.Load += new System.EventHandler(this.ucMCOFichsup_Load);
            this.VisibleChanged += new System.EventHandler(this.ucMcoFichsup_VisibleChanged);
        }
        #endregion
    }
}

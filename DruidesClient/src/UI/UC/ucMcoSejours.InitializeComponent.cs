/*
 * Builds the control's layout: file-import rows in group boxes inside a scrolling main panel,
 * above a button bar docked at the bottom.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DruidesClient.Models;
using DruidesClient.UI.DruidesColor;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoSejours : UserControl
    {
        #region Mise en page de la vue
        /// <summary>
        /// Layout stays suspended while the child controls are set up, and resumes once they are
        /// all added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucMcoSejours));
            this.gbFichcomp = new GroupBox();
            this.picgbFichcomp = new PictureBox();
            this.ucImportFichierTRANSP = new ucImportFichier();
            this.ucImportFichierMEDACAN = new ucImportFichier();
            this.rbMEDetAPACFichiersDistincts = new RadioButton();
            this.rbMEDetAPACFichierUnique = new RadioButton();
            this.rbNoAPAC = new RadioButton();
            this.ucImportFichierMaisNaiss = new ucImportFichier();
            this.ucImportFichierDIP = new ucImportFichier();
            this.ucImportFichierPIE = new ucImportFichier();
            this.ucImportFichierPO = new ucImportFichier();
            this.ucImportFichierDMI = new ucImportFichier();
            this.ucImportFichierMEDAPAC = new ucImportFichier();
            this.ucImportFichierMED = new ucImportFichier();
            this.gbSejours = new GroupBox();
            this.btGestionUM = new Button();
            this.ucImportFichierUM = new ucImportFichier();
            this.ucImportFichierRSS = new ucImportFichier();
            this.gbAnoHosp = new GroupBox();
            this.cbHOSPPMSI = new CheckBox();
            this.ucImportFichierHOSPPMSI = new ucImportFichier();
            this.ucImportFichierANOHOSP = new ucImportFichier();
            this.errorProvider = new ErrorProvider(this.components);
            this.gbTransmission = new GroupBox();
            this.ucEtatTransmission = new ucEtatTransmission();
            this.druidesColorExtenderProvider1 = new DruidesColorExtenderProvider();
            this.btnTraiter = new Button();
            this.btnTransmettre = new Button();
            this.btnControler = new Button();
            this.pbWait = new PictureBox();
            this.panelBouton = new Panel();
            this.btnInOut = new Button();
            this.btnExporter = new Button();
            this.ucTextProgressBar1 = new ucTextProgressBar();
            this.btnEtatePMSI = new Button();
            this.panelMain = new Panel();
            this.btnClearAll = new Button();
            this.gbDatexp = new GroupBox();
            this.ucImportFichierDXPDmIntraGhs = new ucImportFichier();
            this.picgbDatexp = new PictureBox();
            this.ucImportFichierDXPImmuno = new ucImportFichier();
            this.ucImportFichierDXPMedCancer = new ucImportFichier();
            this.ucImportFichierDXPCarTCellsSuivi = new ucImportFichier();
            this.ucImportFichierDXPCarTCellsPatient = new ucImportFichier();
            this.gbFichcomp.SuspendLayout();
            ((ISupportInitialize)(this.picgbFichcomp)).BeginInit();
            this.gbSejours.SuspendLayout();
            this.gbAnoHosp.SuspendLayout();
            ((ISupportInitialize)(this.errorProvider)).BeginInit();
            this.gbTransmission.SuspendLayout();
            ((ISupportInitialize)(this.pbWait)).BeginInit();
            this.panelBouton.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.gbDatexp.SuspendLayout();
            ((ISupportInitialize)(this.picgbDatexp)).BeginInit();
            this.SuspendLayout();
            // 
            // gbFichcomp
            // 
            this.gbFichcomp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbFichcomp.Controls.Add(this.picgbFichcomp);
            this.gbFichcomp.Controls.Add(this.ucImportFichierTRANSP);
            this.gbFichcomp.Controls.Add(this.ucImportFichierMEDACAN);
            this.gbFichcomp.Controls.Add(this.rbMEDetAPACFichiersDistincts);
            this.gbFichcomp.Controls.Add(this.rbMEDetAPACFichierUnique);
            this.gbFichcomp.Controls.Add(this.rbNoAPAC);
            this.gbFichcomp.Controls.Add(this.ucImportFichierMaisNaiss);
            this.gbFichcomp.Controls.Add(this.ucImportFichierDIP);
            this.gbFichcomp.Controls.Add(this.ucImportFichierPIE);
            this.gbFichcomp.Controls.Add(this.ucImportFichierPO);
            this.gbFichcomp.Controls.Add(this.ucImportFichierDMI);
            this.gbFichcomp.Controls.Add(this.ucImportFichierMEDAPAC);
            this.gbFichcomp.Controls.Add(this.ucImportFichierMED);
            this.gbFichcomp.Font = new Font("", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gbFichcomp.Location = new Point(4, 113);
            this.gbFichcomp.Margin = new Padding(0);
            this.gbFichcomp.Name = "";
            this.gbFichcomp.Padding = new Padding(0);
            this.gbFichcomp.Size = new Size(1042, 288);
            this.gbFichcomp.TabIndex = 11;
            this.gbFichcomp.TabStop = false;
            this.gbFichcomp.Text = "";
            // 
            // picgbFichcomp
            // 
            this.picgbFichcomp.Image = DruidesClient.Properties.Resources.PicRight;
            this.picgbFichcomp.Location = new Point(3, 0);
            this.picgbFichcomp.Name = "";
            this.picgbFichcomp.Size = new Size(19, 19);
            this.picgbFichcomp.TabIndex = 13;
            this.picgbFichcomp.TabStop = false;
            this.picgbFichcomp.Click += new EventHandler(this.picgbFichcomp_Click);
            // 
            // ucImportFichierTRANSP
            // 
            this.ucImportFichierTRANSP.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierTRANSP.CaseACocherFichier = false;
            this.ucImportFichierTRANSP.EditionFichier = false;
            this.ucImportFichierTRANSP.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierTRANSP.ImportFichierEnCours = null;
            this.ucImportFichierTRANSP.Location = new Point(3, 255);
            this.ucImportFichierTRANSP.Margin = new Padding(0);
            this.ucImportFichierTRANSP.Name = "";
            this.ucImportFichierTRANSP.NomFichier = "";
            this.ucImportFichierTRANSP.Size = new Size(1013, 28);
            this.ucImportFichierTRANSP.TabIndex = 12;
            this.ucImportFichierTRANSP.TitreFichier = "";
            this.ucImportFichierTRANSP.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierTRANSP.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucImportFichierMEDACAN
            // 
            this.ucImportFichierMEDACAN.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierMEDACAN.CaseACocherFichier = false;
            this.ucImportFichierMEDACAN.EditionFichier = false;
            this.ucImportFichierMEDACAN.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierMEDACAN.ImportFichierEnCours = null;
            this.ucImportFichierMEDACAN.Location = new Point(3, 228);
            this.ucImportFichierMEDACAN.Margin = new Padding(0);
            this.ucImportFichierMEDACAN.Name = "";
            this.ucImportFichierMEDACAN.NomFichier = "";
            this.ucImportFichierMEDACAN.Size = new Size(1013, 28);
            this.ucImportFichierMEDACAN.TabIndex = 11;
            this.ucImportFichierMEDACAN.TitreFichier = "";
            this.ucImportFichierMEDACAN.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierMEDACAN.TypeSelection = TypeSelection.FICHIER;
            // 
            // rbMEDetAPACFichiersDistincts
            // 
            this.rbMEDetAPACFichiersDistincts.AutoSize = true;
            this.rbMEDetAPACFichiersDistincts.Location = new Point(530, 20);
            this.rbMEDetAPACFichiersDistincts.Name = "";
            this.rbMEDetAPACFichiersDistincts.Size = new Size(256, 19);
            this.rbMEDetAPACFichiersDistincts.TabIndex = 10;
            this.rbMEDetAPACFichiersDistincts.Text = "";
            this.rbMEDetAPACFichiersDistincts.UseVisualStyleBackColor = true;
            this.rbMEDetAPACFichiersDistincts.CheckedChanged += new EventHandler(this.rbMEDetATUFichiersDistincts_CheckedChanged);
            // 
            // rbMEDetAPACFichierUnique
            // 
            this.rbMEDetAPACFichierUnique.AutoSize = true;
            this.rbMEDetAPACFichierUnique.Location = new Point(281, 20);
            this.rbMEDetAPACFichierUnique.Name = "";
            this.rbMEDetAPACFichierUnique.Size = new Size(223, 19);
            this.rbMEDetAPACFichierUnique.TabIndex = 9;
            this.rbMEDetAPACFichierUnique.Text = "";
            this.rbMEDetAPACFichierUnique.UseVisualStyleBackColor = true;
            this.rbMEDetAPACFichierUnique.CheckedChanged += new EventHandler(this.rbMEDetATUFichierUnique_CheckedChanged);
            // 
            // rbNoAPAC
            // 
            this.rbNoAPAC.AutoSize = true;
            this.rbNoAPAC.Checked = true;
            this.rbNoAPAC.Location = new Point(14, 21);
            this.rbNoAPAC.Name = "";
            this.rbNoAPAC.Size = new Size(258, 19);
            this.rbNoAPAC.TabIndex = 8;
            this.rbNoAPAC.TabStop = true;
            this.rbNoAPAC.Text = "";
            this.rbNoAPAC.UseVisualStyleBackColor = true;
            this.rbNoAPAC.CheckedChanged += new EventHandler(this.rbNoATU_CheckedChanged);
            // 
            // ucImportFichierMaisNaiss
            // 
            this.ucImportFichierMaisNaiss.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierMaisNaiss.CaseACocherFichier = false;
            this.ucImportFichierMaisNaiss.EditionFichier = false;
            this.ucImportFichierMaisNaiss.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierMaisNaiss.ImportFichierEnCours = null;
            this.ucImportFichierMaisNaiss.Location = new Point(3, 202);
            this.ucImportFichierMaisNaiss.Margin = new Padding(0);
            this.ucImportFichierMaisNaiss.Name = "";
            this.ucImportFichierMaisNaiss.NomFichier = "";
            this.ucImportFichierMaisNaiss.Size = new Size(1013, 28);
            this.ucImportFichierMaisNaiss.TabIndex = 7;
            this.ucImportFichierMaisNaiss.TitreFichier = "";
            this.ucImportFichierMaisNaiss.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierMaisNaiss.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucImportFichierDIP
            // 
            this.ucImportFichierDIP.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierDIP.CaseACocherFichier = false;
            this.ucImportFichierDIP.EditionFichier = false;
            this.ucImportFichierDIP.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierDIP.ImportFichierEnCours = null;
            this.ucImportFichierDIP.Location = new Point(3, 175);
            this.ucImportFichierDIP.Margin = new Padding(0);
            this.ucImportFichierDIP.Name = "";
            this.ucImportFichierDIP.NomFichier = "";
            this.ucImportFichierDIP.Size = new Size(1013, 28);
            this.ucImportFichierDIP.TabIndex = 5;
            this.ucImportFichierDIP.TitreFichier = "";
            this.ucImportFichierDIP.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierDIP.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucImportFichierPIE
            // 
            this.ucImportFichierPIE.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierPIE.CaseACocherFichier = false;
            this.ucImportFichierPIE.EditionFichier = false;
            this.ucImportFichierPIE.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierPIE.ImportFichierEnCours = null;
            this.ucImportFichierPIE.Location = new Point(3, 149);
            this.ucImportFichierPIE.Margin = new Padding(0);
            this.ucImportFichierPIE.Name = "";
            this.ucImportFichierPIE.NomFichier = "";
            this.ucImportFichierPIE.Size = new Size(1013, 28);
            this.ucImportFichierPIE.TabIndex = 4;
            this.ucImportFichierPIE.TitreFichier = "";
            this.ucImportFichierPIE.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierPIE.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucImportFichierPO
            // 
            this.ucImportFichierPO.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierPO.CaseACocherFichier = false;
            this.ucImportFichierPO.EditionFichier = false;
            this.ucImportFichierPO.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierPO.ImportFichierEnCours = null;
            this.ucImportFichierPO.Location = new Point(3, 122);
            this.ucImportFichierPO.Margin = new Padding(0);
            this.ucImportFichierPO.Name = "";
            this.ucImportFichierPO.NomFichier = "";
            this.ucImportFichierPO.Size = new Size(1013, 28);
            this.ucImportFichierPO.TabIndex = 3;
            this.ucImportFichierPO.TitreFichier = "";
            this.ucImportFichierPO.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierPO.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucImportFichierDMI
            // 
            this.ucImportFichierDMI.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierDMI.CaseACocherFichier = false;
            this.ucImportFichierDMI.EditionFichier = false;
            this.ucImportFichierDMI.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierDMI.ImportFichierEnCours = null;
            this.ucImportFichierDMI.Location = new Point(3, 96);
            this.ucImportFichierDMI.Margin = new Padding(0);
            this.ucImportFichierDMI.Name = "";
            this.ucImportFichierDMI.NomFichier = "";
            this.ucImportFichierDMI.Size = new Size(1013, 28);
            this.ucImportFichierDMI.TabIndex = 2;
            this.ucImportFichierDMI.TitreFichier = "";
            this.ucImportFichierDMI.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierDMI.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucImportFichierMEDAPAC
            // 
            this.ucImportFichierMEDAPAC.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierMEDAPAC.CaseACocherFichier = false;
            this.ucImportFichierMEDAPAC.EditionFichier = false;
            this.ucImportFichierMEDAPAC.Enabled = false;
            this.ucImportFichierMEDAPAC.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierMEDAPAC.ImportFichierEnCours = null;
            this.ucImportFichierMEDAPAC.Location = new Point(3, 70);
            this.ucImportFichierMEDAPAC.Margin = new Padding(0);
            this.ucImportFichierMEDAPAC.Name = "";
            this.ucImportFichierMEDAPAC.NomFichier = "";
            this.ucImportFichierMEDAPAC.Size = new Size(1013, 28);
            this.ucImportFichierMEDAPAC.TabIndex = 1;
            this.ucImportFichierMEDAPAC.TitreFichier = "";
            this.ucImportFichierMEDAPAC.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierMEDAPAC.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucImportFichierMED
            // 
            this.ucImportFichierMED.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierMED.CaseACocherFichier = false;
            this.ucImportFichierMED.EditionFichier = false;
            this.ucImportFichierMED.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierMED.ImportFichierEnCours = null;
            this.ucImportFichierMED.Location = new Point(3, 43);
            this.ucImportFichierMED.Margin = new Padding(0);
            this.ucImportFichierMED.Name = "";
            this.ucImportFichierMED.NomFichier = "";
            this.ucImportFichierMED.Size = new Size(1013, 28);
            this.ucImportFichierMED.TabIndex = 0;
            this.ucImportFichierMED.TitreFichier = "";
            this.ucImportFichierMED.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierMED.TypeSelection = TypeSelection.FICHIER;
            // 
            // gbSejours
            // 
            this.gbSejours.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbSejours.Controls.Add(this.btGestionUM);
            this.gbSejours.Controls.Add(this.ucImportFichierUM);
            this.gbSejours.Controls.Add(this.ucImportFichierRSS);
            this.gbSejours.Font = new Font("", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gbSejours.Location = new Point(4, 31);
            this.gbSejours.Name = "";
            this.gbSejours.Size = new Size(1042, 80);
            this.gbSejours.TabIndex = 10;
            this.gbSejours.TabStop = false;
            this.gbSejours.Text = "";
            // 
            // btGestionUM
            // 
            this.btGestionUM.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btGestionUM.BackColor = Color.FromArgb(255, 255, 255);
            this.btGestionUM.FlatAppearance.BorderColor = Color.Silver;
            this.btGestionUM.FlatStyle = FlatStyle.Flat;
            this.btGestionUM.Font = new Font("", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btGestionUM.ForeColor = Color.FromArgb(95, 88, 112);
            this.btGestionUM.ImageAlign = ContentAlignment.TopCenter;
            this.btGestionUM.ImageIndex = 2;
            this.btGestionUM.Location = new Point(949, 22);
            this.btGestionUM.Name = "";
            this.btGestionUM.Size = new Size(87, 46);
            this.btGestionUM.TabIndex = 25;
            this.btGestionUM.Text = "";
            this.btGestionUM.UseCompatibleTextRendering = true;
            this.btGestionUM.UseVisualStyleBackColor = false;
            this.btGestionUM.Click += new EventHandler(this.btGestionUM_Click);
            // 
            // ucImportFichierUM
            // 
            this.ucImportFichierUM.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierUM.CaseACocherFichier = false;
            this.ucImportFichierUM.EditionFichier = false;
            this.ucImportFichierUM.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierUM.ImportFichierEnCours = null;
            this.ucImportFichierUM.Location = new Point(3, 46);
            this.ucImportFichierUM.Margin = new Padding(0);
            this.ucImportFichierUM.Name = "";
            this.ucImportFichierUM.NomFichier = "";
            this.ucImportFichierUM.Size = new Size(918, 28);
            this.ucImportFichierUM.TabIndex = 9;
            this.ucImportFichierUM.TitreFichier = "";
            this.ucImportFichierUM.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierUM.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucImportFichierRSS
            // 
            this.ucImportFichierRSS.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierRSS.AutoSize = true;
            this.ucImportFichierRSS.CaseACocherFichier = false;
            this.ucImportFichierRSS.EditionFichier = false;
            this.ucImportFichierRSS.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierRSS.ImportFichierEnCours = null;
            this.ucImportFichierRSS.Location = new Point(3, 19);
            this.ucImportFichierRSS.Margin = new Padding(0);
            this.ucImportFichierRSS.Name = "";
            this.ucImportFichierRSS.NomFichier = "";
            this.ucImportFichierRSS.Size = new Size(918, 32);
            this.ucImportFichierRSS.TabIndex = 8;
            this.ucImportFichierRSS.TitreFichier = "";
            this.ucImportFichierRSS.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierRSS.TypeSelection = TypeSelection.FICHIER;
            // 
            // gbAnoHosp
            // 
            this.gbAnoHosp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbAnoHosp.Controls.Add(this.cbHOSPPMSI);
            this.gbAnoHosp.Controls.Add(this.ucImportFichierHOSPPMSI);
            this.gbAnoHosp.Controls.Add(this.ucImportFichierANOHOSP);
            this.gbAnoHosp.Font = new Font("", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gbAnoHosp.Location = new Point(4, 401);
            this.gbAnoHosp.Name = "";
            this.gbAnoHosp.Padding = new Padding(0);
            this.gbAnoHosp.Size = new Size(1042, 102);
            this.gbAnoHosp.TabIndex = 12;
            this.gbAnoHosp.TabStop = false;
            this.gbAnoHosp.Text = "";
            // 
            // cbHOSPPMSI
            // 
            this.cbHOSPPMSI.AutoSize = true;
            this.cbHOSPPMSI.Font = new Font("", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cbHOSPPMSI.Location = new Point(14, 51);
            this.cbHOSPPMSI.Name = "";
            this.cbHOSPPMSI.Size = new Size(179, 17);
            this.cbHOSPPMSI.TabIndex = 10;
            this.cbHOSPPMSI.Text = "";
            this.cbHOSPPMSI.UseVisualStyleBackColor = true;
            this.cbHOSPPMSI.CheckedChanged += new EventHandler(this.cbHOSPPMSI_CheckedChanged);
            // 
            // ucImportFichierHOSPPMSI
            // 
            this.ucImportFichierHOSPPMSI.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierHOSPPMSI.CaseACocherFichier = false;
            this.ucImportFichierHOSPPMSI.EditionFichier = false;
            this.ucImportFichierHOSPPMSI.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierHOSPPMSI.ImportFichierEnCours = null;
            this.ucImportFichierHOSPPMSI.Location = new Point(3, 69);
            this.ucImportFichierHOSPPMSI.Margin = new Padding(0);
            this.ucImportFichierHOSPPMSI.Name = "";
            this.ucImportFichierHOSPPMSI.NomFichier = "";
            this.ucImportFichierHOSPPMSI.Size = new Size(1013, 28);
            this.ucImportFichierHOSPPMSI.TabIndex = 9;
            this.ucImportFichierHOSPPMSI.TitreFichier = "";
            this.ucImportFichierHOSPPMSI.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierHOSPPMSI.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucImportFichierANOHOSP
            // 
            this.ucImportFichierANOHOSP.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierANOHOSP.CaseACocherFichier = false;
            this.ucImportFichierANOHOSP.EditionFichier = false;
            this.ucImportFichierANOHOSP.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierANOHOSP.ImportFichierEnCours = null;
            this.ucImportFichierANOHOSP.Location = new Point(3, 21);
            this.ucImportFichierANOHOSP.Margin = new Padding(0);
            this.ucImportFichierANOHOSP.Name = "";
            this.ucImportFichierANOHOSP.NomFichier = "";
            this.ucImportFichierANOHOSP.Size = new Size(1013, 28);
            this.ucImportFichierANOHOSP.TabIndex = 8;
            this.ucImportFichierANOHOSP.TitreFichier = "";
            this.ucImportFichierANOHOSP.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierANOHOSP.TypeSelection = TypeSelection.FICHIER;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // gbTransmission
            // 
            this.gbTransmission.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbTransmission.Controls.Add(this.ucEtatTransmission);
            this.gbTransmission.Font = new Font("", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gbTransmission.Location = new Point(4, 662);
            this.gbTransmission.Name = "";
            this.gbTransmission.Size = new Size(1042, 51);
            this.gbTransmission.TabIndex = 18;
            this.gbTransmission.TabStop = false;
            this.gbTransmission.Text = "";
            // 
            // ucEtatTransmission
            // 
            this.ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
            this.ucEtatTransmission.FichierRapportDetailCsv = null;
            this.ucEtatTransmission.FichierRapportGlobal = null;
            this.ucEtatTransmission.Font = new Font("", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ucEtatTransmission.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucEtatTransmission.Location = new Point(6, 16);
            this.ucEtatTransmission.Margin = new Padding(3, 4, 3, 4);
            this.ucEtatTransmission.Name = "";
            this.ucEtatTransmission.Size = new Size(600, 31);
            this.ucEtatTransmission.TabIndex = 0;
            this.ucEtatTransmission.TitreFichier = "";
            this.ucEtatTransmission.TypeFichier = TypeFichier.NONE;
            // 
            // btnTraiter
            // 
            this.btnTraiter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnTraiter.BackColor = Color.FromArgb(255, 255, 255);
            this.btnTraiter.Enabled = false;
            this.btnTraiter.FlatAppearance.BorderColor = Color.Silver;
            this.btnTraiter.FlatStyle = FlatStyle.Flat;
            this.btnTraiter.Font = new Font("", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnTraiter.ForeColor = Color.FromArgb(95, 88, 112);
            this.btnTraiter.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnTraiter.ImageIndex = 2;
            this.btnTraiter.Location = new Point(885, 6);
            this.btnTraiter.Name = "";
            this.btnTraiter.Size = new Size(162, 44);
            this.btnTraiter.TabIndex = 22;
            this.btnTraiter.Text = "";
            this.btnTraiter.UseCompatibleTextRendering = true;
            this.btnTraiter.UseVisualStyleBackColor = false;
            this.btnTraiter.Click += new EventHandler(this.btnTraiter_Click);
            // 
            // btnTransmettre
            // 
            this.btnTransmettre.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnTransmettre.BackColor = Color.FromArgb(255, 255, 255);
            this.btnTransmettre.FlatAppearance.BorderColor = Color.Silver;
            this.btnTransmettre.FlatStyle = FlatStyle.Flat;
            this.btnTransmettre.Font = new Font("", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnTransmettre.ForeColor = Color.FromArgb(95, 88, 112);
            this.btnTransmettre.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnTransmettre.ImageIndex = 2;
            this.btnTransmettre.Location = new Point(720, 6);
            this.btnTransmettre.Name = "";
            this.btnTransmettre.Size = new Size(162, 44);
            this.btnTransmettre.TabIndex = 23;
            this.btnTransmettre.Text = "";
            this.btnTransmettre.UseCompatibleTextRendering = true;
            this.btnTransmettre.UseVisualStyleBackColor = false;
            this.btnTransmettre.Click += new EventHandler(this.btnTransmettre_Click);
            // 
            // btnControler
            // 
            this.btnControler.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnControler.BackColor = Color.FromArgb(255, 255, 255);
            this.btnControler.FlatAppearance.BorderColor = Color.Silver;
            this.btnControler.FlatStyle = FlatStyle.Flat;
            this.btnControler.Font = new Font("", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnControler.ForeColor = Color.FromArgb(95, 88, 112);
            this.btnControler.ImageAlign = ContentAlignment.TopCenter;
            this.btnControler.ImageIndex = 2;
            this.btnControler.Location = new Point(225, 6);
            this.btnControler.Name = "";
            this.btnControler.Size = new Size(162, 44);
            this.btnControler.TabIndex = 24;
            this.btnControler.Text = "";
            this.btnControler.UseCompatibleTextRendering = true;
            this.btnControler.UseVisualStyleBackColor = false;
            this.btnControler.Click += new EventHandler(this.btnControler_Click);
            // 
            // pbWait
            // 
            this.pbWait.Image = ((Image)(resources.GetObject("")));
            this.pbWait.Location = new Point(6, 8);
            this.pbWait.Name = "";
            this.pbWait.Size = new Size(40, 40);
            this.pbWait.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pbWait.TabIndex = 25;
            this.pbWait.TabStop = false;
            this.pbWait.Visible = false;
            // 
            // panelBouton
            // 
            this.panelBouton.Controls.Add(this.btnInOut);
            this.panelBouton.Controls.Add(this.btnExporter);
            this.panelBouton.Controls.Add(this.ucTextProgressBar1);
            this.panelBouton.Controls.Add(this.btnEtatePMSI);
            this.panelBouton.Controls.Add(this.btnTraiter);
            this.panelBouton.Controls.Add(this.pbWait);
            this.panelBouton.Controls.Add(this.btnControler);
            this.panelBouton.Controls.Add(this.btnTransmettre);
            this.panelBouton.Dock = DockStyle.Bottom;
            this.panelBouton.Location = new Point(0, 720);
            this.panelBouton.Name = "";
            this.panelBouton.Size = new Size(1052, 95);
            this.panelBouton.TabIndex = 26;
            // 
            // btnInOut
            // 
            this.btnInOut.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnInOut.BackColor = Color.FromArgb(255, 255, 255);
            this.btnInOut.FlatAppearance.BorderColor = Color.Silver;
            this.btnInOut.FlatStyle = FlatStyle.Flat;
            this.btnInOut.Font = new Font("", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnInOut.ForeColor = Color.FromArgb(95, 88, 112);
            this.btnInOut.ImageAlign = ContentAlignment.TopCenter;
            this.btnInOut.ImageIndex = 2;
            this.btnInOut.Location = new Point(390, 6);
            this.btnInOut.Name = "";
            this.btnInOut.Size = new Size(162, 44);
            this.btnInOut.TabIndex = 29;
            this.btnInOut.Text = "";
            this.btnInOut.UseCompatibleTextRendering = true;
            this.btnInOut.UseVisualStyleBackColor = false;
            this.btnInOut.Click += new EventHandler(this.btnInOut_Click);
            // 
            // btnExporter
            // 
            this.btnExporter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnExporter.BackColor = Color.FromArgb(255, 255, 255);
            this.btnExporter.FlatAppearance.BorderColor = Color.Silver;
            this.btnExporter.FlatStyle = FlatStyle.Flat;
            this.btnExporter.Font = new Font("", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnExporter.ForeColor = Color.FromArgb(95, 88, 112);
            this.btnExporter.ImageAlign = ContentAlignment.TopCenter;
            this.btnExporter.ImageIndex = 2;
            this.btnExporter.Location = new Point(555, 6);
            this.btnExporter.Name = "";
            this.btnExporter.Size = new Size(162, 44);
            this.btnExporter.TabIndex = 28;
            this.btnExporter.Text = "";
            this.btnExporter.UseCompatibleTextRendering = true;
            this.btnExporter.UseVisualStyleBackColor = false;
            this.btnExporter.Click += new EventHandler(this.btnExporter_Click);
            // 
            // ucTextProgressBar1
            // 
            this.ucTextProgressBar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucTextProgressBar1.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucTextProgressBar1.Location = new Point(7, 53);
            this.ucTextProgressBar1.Message = "";
            this.ucTextProgressBar1.Name = "";
            this.ucTextProgressBar1.NumEtape = 0;
            this.ucTextProgressBar1.ProgressColor = Color.FromArgb(23, 161, 224);
            this.ucTextProgressBar1.Size = new Size(1039, 39);
            this.ucTextProgressBar1.TabIndex = 27;
            this.ucTextProgressBar1.Titre = "";
            // 
            // btnEtatePMSI
            // 
            this.btnEtatePMSI.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnEtatePMSI.BackColor = Color.FromArgb(255, 255, 255);
            this.btnEtatePMSI.FlatAppearance.BorderColor = Color.Silver;
            this.btnEtatePMSI.FlatStyle = FlatStyle.Flat;
            this.btnEtatePMSI.Font = new Font("", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnEtatePMSI.ForeColor = Color.FromArgb(95, 88, 112);
            this.btnEtatePMSI.ImageAlign = ContentAlignment.TopCenter;
            this.btnEtatePMSI.ImageIndex = 2;
            this.btnEtatePMSI.Location = new Point(60, 6);
            this.btnEtatePMSI.Name = "";
            this.btnEtatePMSI.Size = new Size(162, 44);
            this.btnEtatePMSI.TabIndex = 26;
            this.btnEtatePMSI.Text = "";
            this.btnEtatePMSI.UseCompatibleTextRendering = true;
            this.btnEtatePMSI.UseVisualStyleBackColor = false;
            this.btnEtatePMSI.Click += new EventHandler(this.btnEtatePMSI_Click);
            // 
            // panelMain
            // 
            this.panelMain.AutoScroll = true;
            this.panelMain.Controls.Add(this.btnClearAll);
            this.panelMain.Controls.Add(this.gbDatexp);
            this.panelMain.Controls.Add(this.gbTransmission);
            this.panelMain.Controls.Add(this.gbAnoHosp);
            this.panelMain.Controls.Add(this.gbFichcomp);
            this.panelMain.Controls.Add(this.gbSejours);
            this.panelMain.Dock = DockStyle.Fill;
            this.panelMain.Location = new Point(0, 0);
            this.panelMain.Margin = new Padding(3, 3, 3, 0);
            this.panelMain.Name = "";
            this.panelMain.Size = new Size(1052, 720);
            this.panelMain.TabIndex = 27;
            // 
            // btnClearAll
            // 
            this.btnClearAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClearAll.BackColor = Color.FromArgb(255, 255, 255);
            this.btnClearAll.FlatAppearance.BorderColor = Color.Silver;
            this.btnClearAll.FlatStyle = FlatStyle.Flat;
            this.btnClearAll.Font = new Font("", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnClearAll.ForeColor = Color.FromArgb(95, 88, 112);
            this.btnClearAll.ImageAlign = ContentAlignment.TopCenter;
            this.btnClearAll.ImageIndex = 2;
            this.btnClearAll.Location = new Point(847, 8);
            this.btnClearAll.Name = "";
            this.btnClearAll.Size = new Size(193, 25);
            this.btnClearAll.TabIndex = 26;
            this.btnClearAll.Text = "";
            this.btnClearAll.UseCompatibleTextRendering = true;
            this.btnClearAll.UseVisualStyleBackColor = false;
            this.btnClearAll.Click += new EventHandler(this.btnClearAll_Click);
            // 
            // gbDatexp
            // 
            this.gbDatexp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gbDatexp.Controls.Add(this.ucImportFichierDXPDmIntraGhs);
            this.gbDatexp.Controls.Add(this.picgbDatexp);
            this.gbDatexp.Controls.Add(this.ucImportFichierDXPImmuno);
            this.gbDatexp.Controls.Add(this.ucImportFichierDXPMedCancer);
            this.gbDatexp.Controls.Add(this.ucImportFichierDXPCarTCellsSuivi);
            this.gbDatexp.Controls.Add(this.ucImportFichierDXPCarTCellsPatient);
            this.gbDatexp.Font = new Font("", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gbDatexp.Location = new Point(5, 505);
            this.gbDatexp.Name = "";
            this.gbDatexp.Padding = new Padding(0);
            this.gbDatexp.Size = new Size(1042, 156);
            this.gbDatexp.TabIndex = 19;
            this.gbDatexp.TabStop = false;
            this.gbDatexp.Text = "";
            // 
            // ucImportFichierDXPDmIntraGhs
            // 
            this.ucImportFichierDXPDmIntraGhs.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierDXPDmIntraGhs.CaseACocherFichier = false;
            this.ucImportFichierDXPDmIntraGhs.EditionFichier = false;
            this.ucImportFichierDXPDmIntraGhs.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierDXPDmIntraGhs.ImportFichierEnCours = null;
            this.ucImportFichierDXPDmIntraGhs.Location = new Point(3, 125);
            this.ucImportFichierDXPDmIntraGhs.Margin = new Padding(0);
            this.ucImportFichierDXPDmIntraGhs.Name = "";
            this.ucImportFichierDXPDmIntraGhs.NomFichier = "";
            this.ucImportFichierDXPDmIntraGhs.Size = new Size(1012, 28);
            this.ucImportFichierDXPDmIntraGhs.TabIndex = 15;
            this.ucImportFichierDXPDmIntraGhs.TitreFichier = "";
            this.ucImportFichierDXPDmIntraGhs.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierDXPDmIntraGhs.TypeSelection = TypeSelection.FICHIER;
            // 
            // picgbDatexp
            // 
            this.picgbDatexp.Image = DruidesClient.Properties.Resources.PicRight;
            this.picgbDatexp.Location = new Point(3, 0);
            this.picgbDatexp.Name = "";
            this.picgbDatexp.Size = new Size(19, 19);
            this.picgbDatexp.TabIndex = 14;
            this.picgbDatexp.TabStop = false;
            this.picgbDatexp.Click += new EventHandler(this.picgbDatexp_Click);
            // 
            // ucImportFichierDXPImmuno
            // 
            this.ucImportFichierDXPImmuno.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierDXPImmuno.CaseACocherFichier = false;
            this.ucImportFichierDXPImmuno.EditionFichier = false;
            this.ucImportFichierDXPImmuno.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierDXPImmuno.ImportFichierEnCours = null;
            this.ucImportFichierDXPImmuno.Location = new Point(3, 99);
            this.ucImportFichierDXPImmuno.Margin = new Padding(0);
            this.ucImportFichierDXPImmuno.Name = "";
            this.ucImportFichierDXPImmuno.NomFichier = "";
            this.ucImportFichierDXPImmuno.Size = new Size(1012, 28);
            this.ucImportFichierDXPImmuno.TabIndex = 11;
            this.ucImportFichierDXPImmuno.TitreFichier = "";
            this.ucImportFichierDXPImmuno.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierDXPImmuno.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucImportFichierDXPMedCancer
            // 
            this.ucImportFichierDXPMedCancer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierDXPMedCancer.CaseACocherFichier = false;
            this.ucImportFichierDXPMedCancer.EditionFichier = false;
            this.ucImportFichierDXPMedCancer.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierDXPMedCancer.ImportFichierEnCours = null;
            this.ucImportFichierDXPMedCancer.Location = new Point(3, 73);
            this.ucImportFichierDXPMedCancer.Margin = new Padding(0);
            this.ucImportFichierDXPMedCancer.Name = "";
            this.ucImportFichierDXPMedCancer.NomFichier = "";
            this.ucImportFichierDXPMedCancer.Size = new Size(1012, 28);
            this.ucImportFichierDXPMedCancer.TabIndex = 10;
            this.ucImportFichierDXPMedCancer.TitreFichier = "";
            this.ucImportFichierDXPMedCancer.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierDXPMedCancer.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucImportFichierDXPCarTCellsSuivi
            // 
            this.ucImportFichierDXPCarTCellsSuivi.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierDXPCarTCellsSuivi.CaseACocherFichier = false;
            this.ucImportFichierDXPCarTCellsSuivi.EditionFichier = false;
            this.ucImportFichierDXPCarTCellsSuivi.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierDXPCarTCellsSuivi.ImportFichierEnCours = null;
            this.ucImportFichierDXPCarTCellsSuivi.Location = new Point(3, 47);
            this.ucImportFichierDXPCarTCellsSuivi.Margin = new Padding(0);
            this.ucImportFichierDXPCarTCellsSuivi.Name = "";
            this.ucImportFichierDXPCarTCellsSuivi.NomFichier = "";
            this.ucImportFichierDXPCarTCellsSuivi.Size = new Size(1012, 28);
            this.ucImportFichierDXPCarTCellsSuivi.TabIndex = 9;
            this.ucImportFichierDXPCarTCellsSuivi.TitreFichier = "";
            this.ucImportFichierDXPCarTCellsSuivi.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierDXPCarTCellsSuivi.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucImportFichierDXPCarTCellsPatient
            // 
            this.ucImportFichierDXPCarTCellsPatient.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucImportFichierDXPCarTCellsPatient.CaseACocherFichier = false;
            this.ucImportFichierDXPCarTCellsPatient.EditionFichier = false;
            this.ucImportFichierDXPCarTCellsPatient.ForeColor = Color.FromArgb(95, 88, 112);
            this.ucImportFichierDXPCarTCellsPatient.ImportFichierEnCours = null;
            this.ucImportFichierDXPCarTCellsPatient.Location = new Point(3, 21);
            this.ucImportFichierDXPCarTCellsPatient.Margin = new Padding(0);
            this.ucImportFichierDXPCarTCellsPatient.Name = "";
            this.ucImportFichierDXPCarTCellsPatient.NomFichier = "";
            this.ucImportFichierDXPCarTCellsPatient.Size = new Size(1012, 28);
            this.ucImportFichierDXPCarTCellsPatient.TabIndex = 8;
            this.ucImportFichierDXPCarTCellsPatient.TitreFichier = "";
            this.ucImportFichierDXPCarTCellsPatient.TypeFichier = TypeFichier.RSS;
            this.ucImportFichierDXPCarTCellsPatient.TypeSelection = TypeSelection.FICHIER;
            // 
            // ucMcoSejours
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelBouton);
            this.ForeColor = Color.FromArgb(95, 88, 112);
            this.Margin = new Padding(0);
            this.Name = "";
            this.Size = new Size(1052, 815);
            this.Load += new EventHandler(this.ucMcoSejours_Load);
            this.VisibleChanged += new EventHandler(this.ucMcoSejours_VisibleChanged);
            this.gbFichcomp.ResumeLayout(false);
            this.gbFichcomp.PerformLayout();
            ((ISupportInitialize)(this.picgbFichcomp)).EndInit();
            this.gbSejours.ResumeLayout(false);
            this.gbSejours.PerformLayout();
            this.gbAnoHosp.ResumeLayout(false);
            this.gbAnoHosp.PerformLayout();
            ((ISupportInitialize)(this.errorProvider)).EndInit();
            this.gbTransmission.ResumeLayout(false);
            ((ISupportInitialize)(this.pbWait)).EndInit();
            this.panelBouton.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.gbDatexp.ResumeLayout(false);
            ((ISupportInitialize)(this.picgbDatexp)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}

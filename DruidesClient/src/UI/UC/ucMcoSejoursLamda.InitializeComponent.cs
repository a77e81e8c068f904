/*
 * Lays out file pickers in a scrolling main panel, docks the action buttons below, and wires their
 * events to this control's handlers.
 */
using Quatevia.Magiclib;
using System.ComponentModel;
using System.Data.Sql;
using System.Drawing;
using System.Windows.Forms;
using DruidesClient.Models;
using DruidesClient.UI.DruidesColor;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.IO.Compression;
using System.Linq.Expressions;
using System.Net.Http;
using Quatevia.Security.Cryptography;
using Microsoft.Extensions.DependencyInjection;
using Serilog;

 namespace DruidesClient.UI.UC
 {


    public partial class ucMcoSejoursLamda : UserControl
    {


        /// <summary>
        /// panelMain is added before panelBouton so the bottom dock applies first and the fill
        /// panel takes the remaining height.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMcoSejoursLamda));
            gbFichcomp = new GroupBox();
            picgbFichcomp = new PictureBox();
            ucImportFichierTRANSP = new ucImportFichier();
            ucImportFichierANOHOSP = new ucImportFichier();
            ucImportFichierMEDACAN = new ucImportFichier();
            rbMEDetAPACFichiersDistincts = new RadioButton();
            rbMEDetAPACFichierUnique = new RadioButton();
            rbNoAPAC = new RadioButton();
            ucImportFichierMaisNaiss = new ucImportFichier();
            ucImportFichierDIP = new ucImportFichier();
            ucImportFichierPIE = new ucImportFichier();
            ucImportFichierPO = new ucImportFichier();
            ucImportFichierDMI = new ucImportFichier();
            ucImportFichierMEDAPAC = new ucImportFichier();
            ucImportFichierMED = new ucImportFichier();
            ucImportFichierIVG = new ucImportFichier();
            gbSejours = new GroupBox();
            btGestionUM = new Button();
            ucImportFichierUM = new ucImportFichier();
            ucImportFichierRSS = new ucImportFichier();
            gbAnoHosp = new GroupBox();
            cbHOSPPMSI = new CheckBox();
            ucImportFichierHOSPPMSI = new ucImportFichier();
            errorProvider = new ErrorProvider(components);
            gbTransmission = new GroupBox();
            ucEtatTransmission = new ucEtatTransmission();
            druidesColorExtenderProvider1 = new DruidesColorExtenderProvider();
            btnTraiter = new Button();
            btnTransmettre = new Button();
            btnControler = new Button();
            pbWait = new PictureBox();
            panelBouton = new Panel();
            btnInOut = new Button();
            btnExporter = new Button();
            ucTextProgressBar1 = new ucTextProgressBar();
            btnEtatePMSI = new Button();
            panelMain = new Panel();
            gbDatexp = new GroupBox();
            picgbDatexp = new PictureBox();
            ucImportFichierDXPImmuno = new ucImportFichier();
            btnClearAll = new Button();
            gbFichcomp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picgbFichcomp).BeginInit();
            gbSejours.SuspendLayout();
            gbAnoHosp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            gbTransmission.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pbWait).BeginInit();
            panelBouton.SuspendLayout();
            panelMain.SuspendLayout();
            gbDatexp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picgbDatexp).BeginInit();
            SuspendLayout();
            // 
            // gbFichcomp
            // 
            gbFichcomp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbFichcomp.Controls.Add(ucImportFichierIVG);
            gbFichcomp.Controls.Add(picgbFichcomp);
            gbFichcomp.Controls.Add(ucImportFichierTRANSP);
            gbFichcomp.Controls.Add(ucImportFichierMEDACAN);
            gbFichcomp.Controls.Add(rbMEDetAPACFichiersDistincts);
            gbFichcomp.Controls.Add(rbMEDetAPACFichierUnique);
            gbFichcomp.Controls.Add(rbNoAPAC);
            gbFichcomp.Controls.Add(ucImportFichierMaisNaiss);
            gbFichcomp.Controls.Add(ucImportFichierDIP);
            gbFichcomp.Controls.Add(ucImportFichierPIE);
            gbFichcomp.Controls.Add(ucImportFichierPO);
            gbFichcomp.Controls.Add(ucImportFichierDMI);
            gbFichcomp.Controls.Add(ucImportFichierMEDAPAC);
            gbFichcomp.Controls.Add(ucImportFichierMED);
            gbFichcomp.Font = new Font(Context.DefaultUI.Instance.FontName, 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            gbFichcomp.Location = new Point(4, 112);
            gbFichcomp.Margin = new Padding(0);
            gbFichcomp.Name = "gbFichcomp";
            gbFichcomp.Padding = new Padding(0);
            gbFichcomp.Size = new Size(1042, 317);
            gbFichcomp.TabIndex = 11;
            gbFichcomp.TabStop = false;
            gbFichcomp.Text = "Répartition des prestations au sein des fichiers ComplémentsDonnées ci-dessous";
            // 
            // picgbFichcomp
            // 
            picgbFichcomp.Image = Properties.Resources.PicRight;
            picgbFichcomp.Location = new Point(3, 0);
            picgbFichcomp.Name = "picgbFichcomp";
            picgbFichcomp.Size = new Size(19, 19);
            picgbFichcomp.TabIndex = 14;
            picgbFichcomp.TabStop = false;
            picgbFichcomp.Click += picgbFichcomp_Click;
            // 
            // ucImportFichierTRANSP
            // 
            ucImportFichierTRANSP.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierTRANSP.CaseACocherFichier = false;
            ucImportFichierTRANSP.EditionFichier = false;
            ucImportFichierTRANSP.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierTRANSP.ImportFichierEnCours = null;
            ucImportFichierTRANSP.Location = new Point(3, 254);
            ucImportFichierTRANSP.Margin = new Padding(0);
            ucImportFichierTRANSP.Name = "ucImportFichierTRANSP";
            ucImportFichierTRANSP.NomFichier = "";
            ucImportFichierTRANSP.Size = new Size(1024, 28);
            ucImportFichierTRANSP.TabIndex = 12;
            ucImportFichierTRANSP.TitreFichier = "Sélectionner le fichier";
            ucImportFichierTRANSP.TypeFichier = TypeFichier.RSS;
            ucImportFichierTRANSP.TypeSelection = TypeSelection.DOSSIER;
            // 
            // ucImportFichierANOHOSP
            // 
            ucImportFichierANOHOSP.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierANOHOSP.CaseACocherFichier = false;
            ucImportFichierANOHOSP.EditionFichier = false;
            ucImportFichierANOHOSP.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierANOHOSP.ImportFichierEnCours = null;
            ucImportFichierANOHOSP.Location = new Point(3, 16);
            ucImportFichierANOHOSP.Margin = new Padding(0);
            ucImportFichierANOHOSP.Name = "ucImportFichierANOHOSP";
            ucImportFichierANOHOSP.NomFichier = "";
            ucImportFichierANOHOSP.Size = new Size(1024, 28);
            ucImportFichierANOHOSP.TabIndex = 8;
            ucImportFichierANOHOSP.TitreFichier = "Sélectionner le fichier";
            ucImportFichierANOHOSP.TypeFichier = TypeFichier.RSS;
            ucImportFichierANOHOSP.TypeSelection = TypeSelection.DOSSIER;
            // 
            // ucImportFichierMEDACAN
            // 
            ucImportFichierMEDACAN.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierMEDACAN.CaseACocherFichier = false;
            ucImportFichierMEDACAN.EditionFichier = false;
            ucImportFichierMEDACAN.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierMEDACAN.ImportFichierEnCours = null;
            ucImportFichierMEDACAN.Location = new Point(3, 227);
            ucImportFichierMEDACAN.Margin = new Padding(0);
            ucImportFichierMEDACAN.Name = "ucImportFichierMEDACAN";
            ucImportFichierMEDACAN.NomFichier = "";
            ucImportFichierMEDACAN.Size = new Size(1024, 28);
            ucImportFichierMEDACAN.TabIndex = 11;
            ucImportFichierMEDACAN.TitreFichier = "Sélectionner le fichier";
            ucImportFichierMEDACAN.TypeFichier = TypeFichier.RSS;
            ucImportFichierMEDACAN.TypeSelection = TypeSelection.DOSSIER;
            // 
            // rbMEDetAPACFichiersDistincts
            // 
            rbMEDetAPACFichiersDistincts.AutoSize = true;
            rbMEDetAPACFichiersDistincts.Location = new Point(530, 19);
            rbMEDetAPACFichiersDistincts.Name = "rbMEDetAPACFichiersDistincts";
            rbMEDetAPACFichiersDistincts.Size = new Size(256, 19);
            rbMEDetAPACFichiersDistincts.TabIndex = 10;
            rbMEDetAPACFichiersDistincts.Text = "2 fichiers distincts (1 par type d'activité)";
            rbMEDetAPACFichiersDistincts.UseVisualStyleBackColor = true;
            rbMEDetAPACFichiersDistincts.CheckedChanged += rbMEDetATUFichiersDistincts_CheckedChanged;
            // 
            // rbMEDetAPACFichierUnique
            // 
            rbMEDetAPACFichierUnique.AutoSize = true;
            rbMEDetAPACFichierUnique.Location = new Point(281, 19);
            rbMEDetAPACFichierUnique.Name = "rbMEDetAPACFichierUnique";
            rbMEDetAPACFichierUnique.Size = new Size(223, 19);
            rbMEDetAPACFichierUnique.TabIndex = 9;
            rbMEDetAPACFichierUnique.Text = "Fichier unique (2 activités dans 1 fichier)";
            rbMEDetAPACFichierUnique.UseVisualStyleBackColor = true;
            rbMEDetAPACFichierUnique.CheckedChanged += rbMEDetATUFichierUnique_CheckedChanged;
            // 
            // rbNoAPAC
            // 
            rbNoAPAC.AutoSize = true;
            rbNoAPAC.Checked = true;
            rbNoAPAC.Location = new Point(14, 20);
            rbNoAPAC.Name = "rbNoAPAC";
            rbNoAPAC.Size = new Size(258, 19);
            rbNoAPAC.TabIndex = 8;
            rbNoAPAC.TabStop = true;
            rbNoAPAC.Text = "Pas de prestation APAC dans les séjours listés";
            rbNoAPAC.UseVisualStyleBackColor = true;
            rbNoAPAC.CheckedChanged += rbNoATU_CheckedChanged;
            // 
            // ucImportFichierMaisNaiss
            // 
            ucImportFichierMaisNaiss.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierMaisNaiss.CaseACocherFichier = false;
            ucImportFichierMaisNaiss.EditionFichier = false;
            ucImportFichierMaisNaiss.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierMaisNaiss.ImportFichierEnCours = null;
            ucImportFichierMaisNaiss.Location = new Point(3, 201);
            ucImportFichierMaisNaiss.Margin = new Padding(0);
            ucImportFichierMaisNaiss.Name = "ucImportFichierMaisNaiss";
            ucImportFichierMaisNaiss.NomFichier = "";
            ucImportFichierMaisNaiss.Size = new Size(1024, 28);
            ucImportFichierMaisNaiss.TabIndex = 7;
            ucImportFichierMaisNaiss.TitreFichier = "Sélectionner le fichier";
            ucImportFichierMaisNaiss.TypeFichier = TypeFichier.RSS;
            ucImportFichierMaisNaiss.TypeSelection = TypeSelection.DOSSIER;
            // 
            // ucImportFichierDIP
            // 
            ucImportFichierDIP.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierDIP.CaseACocherFichier = false;
            ucImportFichierDIP.EditionFichier = false;
            ucImportFichierDIP.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierDIP.ImportFichierEnCours = null;
            ucImportFichierDIP.Location = new Point(3, 175);
            ucImportFichierDIP.Margin = new Padding(0);
            ucImportFichierDIP.Name = "ucImportFichierDIP";
            ucImportFichierDIP.NomFichier = "";
            ucImportFichierDIP.Size = new Size(1024, 28);
            ucImportFichierDIP.TabIndex = 5;
            ucImportFichierDIP.TitreFichier = "Sélectionner le fichier";
            ucImportFichierDIP.TypeFichier = TypeFichier.RSS;
            ucImportFichierDIP.TypeSelection = TypeSelection.DOSSIER;
            // 
            // ucImportFichierPIE
            // 
            ucImportFichierPIE.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierPIE.CaseACocherFichier = false;
            ucImportFichierPIE.EditionFichier = false;
            ucImportFichierPIE.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierPIE.ImportFichierEnCours = null;
            ucImportFichierPIE.Location = new Point(3, 149);
            ucImportFichierPIE.Margin = new Padding(0);
            ucImportFichierPIE.Name = "ucImportFichierPIE";
            ucImportFichierPIE.NomFichier = "";
            ucImportFichierPIE.Size = new Size(1024, 28);
            ucImportFichierPIE.TabIndex = 4;
            ucImportFichierPIE.TitreFichier = "Sélectionner le fichier";
            ucImportFichierPIE.TypeFichier = TypeFichier.RSS;
            ucImportFichierPIE.TypeSelection = TypeSelection.DOSSIER;
            // 
            // ucImportFichierPO
            // 
            ucImportFichierPO.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierPO.CaseACocherFichier = false;
            ucImportFichierPO.EditionFichier = false;
            ucImportFichierPO.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierPO.ImportFichierEnCours = null;
            ucImportFichierPO.Location = new Point(3, 122);
            ucImportFichierPO.Margin = new Padding(0);
            ucImportFichierPO.Name = "ucImportFichierPO";
            ucImportFichierPO.NomFichier = "";
            ucImportFichierPO.Size = new Size(1024, 28);
            ucImportFichierPO.TabIndex = 3;
            ucImportFichierPO.TitreFichier = "Sélectionner le fichier";
            ucImportFichierPO.TypeFichier = TypeFichier.RSS;
            ucImportFichierPO.TypeSelection = TypeSelection.DOSSIER;
            // 
            // ucImportFichierDMI
            // 
            ucImportFichierDMI.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierDMI.CaseACocherFichier = false;
            ucImportFichierDMI.EditionFichier = false;
            ucImportFichierDMI.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierDMI.ImportFichierEnCours = null;
            ucImportFichierDMI.Location = new Point(3, 96);
            ucImportFichierDMI.Margin = new Padding(0);
            ucImportFichierDMI.Name = "ucImportFichierDMI";
            ucImportFichierDMI.NomFichier = "";
            ucImportFichierDMI.Size = new Size(1024, 28);
            ucImportFichierDMI.TabIndex = 2;
            ucImportFichierDMI.TitreFichier = "Sélectionner le fichier";
            ucImportFichierDMI.TypeFichier = TypeFichier.RSS;
            ucImportFichierDMI.TypeSelection = TypeSelection.DOSSIER;
            // 
            // ucImportFichierMEDAPAC
            // 
            ucImportFichierMEDAPAC.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierMEDAPAC.CaseACocherFichier = false;
            ucImportFichierMEDAPAC.EditionFichier = false;
            ucImportFichierMEDAPAC.Enabled = false;
            ucImportFichierMEDAPAC.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierMEDAPAC.ImportFichierEnCours = null;
            ucImportFichierMEDAPAC.Location = new Point(3, 70);
            ucImportFichierMEDAPAC.Margin = new Padding(0);
            ucImportFichierMEDAPAC.Name = "ucImportFichierMEDAPAC";
            ucImportFichierMEDAPAC.NomFichier = "";
            ucImportFichierMEDAPAC.Size = new Size(1024, 28);
            ucImportFichierMEDAPAC.TabIndex = 1;
            ucImportFichierMEDAPAC.TitreFichier = "Sélectionner le fichier";
            ucImportFichierMEDAPAC.TypeFichier = TypeFichier.RSS;
            ucImportFichierMEDAPAC.TypeSelection = TypeSelection.DOSSIER;
            // 
            // ucImportFichierMED
            // 
            ucImportFichierMED.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierMED.CaseACocherFichier = false;
            ucImportFichierMED.EditionFichier = false;
            ucImportFichierMED.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierMED.ImportFichierEnCours = null;
            ucImportFichierMED.Location = new Point(3, 43);
            ucImportFichierMED.Margin = new Padding(0);
            ucImportFichierMED.Name = "ucImportFichierMED";
            ucImportFichierMED.NomFichier = "";
            ucImportFichierMED.Size = new Size(1024, 28);
            ucImportFichierMED.TabIndex = 0;
            ucImportFichierMED.TitreFichier = "Sélectionner le fichier";
            ucImportFichierMED.TypeFichier = TypeFichier.RSS;
            ucImportFichierMED.TypeSelection = TypeSelection.DOSSIER;
            // 
            // ucImportFichierIVG
            // 
            ucImportFichierIVG.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierIVG.CaseACocherFichier = false;
            ucImportFichierIVG.EditionFichier = false;
            ucImportFichierIVG.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierIVG.ImportFichierEnCours = null;
            ucImportFichierIVG.Location = new Point(2, 282);
            ucImportFichierIVG.Margin = new Padding(0);
            ucImportFichierIVG.Name = "ucImportFichierIVG";
            ucImportFichierIVG.NomFichier = "";
            ucImportFichierIVG.Size = new Size(1024, 28);
            ucImportFichierIVG.TabIndex = 6;
            ucImportFichierIVG.TitreFichier = "Sélectionner le fichier";
            ucImportFichierIVG.TypeFichier = TypeFichier.RSS;
            ucImportFichierIVG.TypeSelection = TypeSelection.DOSSIER;
            // 
            // gbSejours
            // 
            gbSejours.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbSejours.Controls.Add(btGestionUM);
            gbSejours.Controls.Add(ucImportFichierUM);
            gbSejours.Controls.Add(ucImportFichierRSS);
            gbSejours.Font = new Font(Context.DefaultUI.Instance.FontName, 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            gbSejours.Location = new Point(4, 30);
            gbSejours.Name = "gbSejours";
            gbSejours.Size = new Size(1042, 80);
            gbSejours.TabIndex = 10;
            gbSejours.TabStop = false;
            gbSejours.Text = "Fichiers RSS";
            // 
            // btGestionUM
            // 
            btGestionUM.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btGestionUM.BackColor = Color.FromArgb(255, 255, 255);
            btGestionUM.FlatAppearance.BorderColor = Color.Silver;
            btGestionUM.FlatStyle = FlatStyle.Flat;
            btGestionUM.Font = new Font(Context.DefaultUI.Instance.FontName, 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btGestionUM.ForeColor = Color.FromArgb(95, 88, 112);
            btGestionUM.ImageAlign = ContentAlignment.TopCenter;
            btGestionUM.ImageIndex = 2;
            btGestionUM.Location = new Point(949, 22);
            btGestionUM.Name = "btGestionUM";
            btGestionUM.Size = new Size(87, 46);
            btGestionUM.TabIndex = 26;
            btGestionUM.Text = "BÂTIR FICHIER UM";
            btGestionUM.UseCompatibleTextRendering = true;
            btGestionUM.UseVisualStyleBackColor = false;
            btGestionUM.Click += btGestionUM_Click;
            // 
            // ucImportFichierUM
            // 
            ucImportFichierUM.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierUM.CaseACocherFichier = false;
            ucImportFichierUM.EditionFichier = false;
            ucImportFichierUM.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierUM.ImportFichierEnCours = null;
            ucImportFichierUM.Location = new Point(3, 46);
            ucImportFichierUM.Margin = new Padding(0);
            ucImportFichierUM.Name = "ucImportFichierUM";
            ucImportFichierUM.NomFichier = "";
            ucImportFichierUM.Size = new Size(923, 28);
            ucImportFichierUM.TabIndex = 9;
            ucImportFichierUM.TitreFichier = "Sélectionner le fichier";
            ucImportFichierUM.TypeFichier = TypeFichier.RSS;
            ucImportFichierUM.TypeSelection = TypeSelection.DOSSIER;
            // 
            // ucImportFichierRSS
            // 
            ucImportFichierRSS.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierRSS.CaseACocherFichier = false;
            ucImportFichierRSS.EditionFichier = false;
            ucImportFichierRSS.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierRSS.ImportFichierEnCours = null;
            ucImportFichierRSS.Location = new Point(3, 19);
            ucImportFichierRSS.Margin = new Padding(0);
            ucImportFichierRSS.Name = "ucImportFichierRSS";
            ucImportFichierRSS.NomFichier = "";
            ucImportFichierRSS.Size = new Size(923, 28);
            ucImportFichierRSS.TabIndex = 8;
            ucImportFichierRSS.TitreFichier = "Sélectionner le fichier";
            ucImportFichierRSS.TypeFichier = TypeFichier.RSS;
            ucImportFichierRSS.TypeSelection = TypeSelection.DOSSIER;
            // 
            // gbAnoHosp
            // 
            gbAnoHosp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbAnoHosp.Controls.Add(cbHOSPPMSI);
            gbAnoHosp.Controls.Add(ucImportFichierHOSPPMSI);
            gbAnoHosp.Controls.Add(ucImportFichierANOHOSP);
            gbAnoHosp.Font = new Font(Context.DefaultUI.Instance.FontName, 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            gbAnoHosp.Location = new Point(4, 430);
            gbAnoHosp.Name = "gbAnoHosp";
            gbAnoHosp.Padding = new Padding(0);
            gbAnoHosp.Size = new Size(1042, 102);
            gbAnoHosp.TabIndex = 12;
            gbAnoHosp.TabStop = false;
            gbAnoHosp.Text = "Fichiers d'AnoHosp et HospPMSI";
            // 
            // cbHOSPPMSI
            // 
            cbHOSPPMSI.AutoSize = true;
            cbHOSPPMSI.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cbHOSPPMSI.Location = new Point(14, 51);
            cbHOSPPMSI.Name = "cbHOSPPMSI";
            cbHOSPPMSI.Size = new Size(179, 17);
            cbHOSPPMSI.TabIndex = 10;
            cbHOSPPMSI.Text = "HOSPPMSI disponible à l'QUATEVIA";
            cbHOSPPMSI.UseVisualStyleBackColor = true;
            cbHOSPPMSI.CheckedChanged += cbHOSPPMSI_CheckedChanged;
            // 
            // ucImportFichierHOSPPMSI
            // 
            ucImportFichierHOSPPMSI.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierHOSPPMSI.CaseACocherFichier = false;
            ucImportFichierHOSPPMSI.EditionFichier = false;
            ucImportFichierHOSPPMSI.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierHOSPPMSI.ImportFichierEnCours = null;
            ucImportFichierHOSPPMSI.Location = new Point(3, 69);
            ucImportFichierHOSPPMSI.Margin = new Padding(0);
            ucImportFichierHOSPPMSI.Name = "ucImportFichierHOSPPMSI";
            ucImportFichierHOSPPMSI.NomFichier = "";
            ucImportFichierHOSPPMSI.Size = new Size(1024, 28);
            ucImportFichierHOSPPMSI.TabIndex = 9;
            ucImportFichierHOSPPMSI.TitreFichier = "Sélectionner le fichier";
            ucImportFichierHOSPPMSI.TypeFichier = TypeFichier.RSS;
            ucImportFichierHOSPPMSI.TypeSelection = TypeSelection.DOSSIER;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // gbTransmission
            // 
            gbTransmission.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbTransmission.Controls.Add(ucEtatTransmission);
            gbTransmission.Font = new Font(Context.DefaultUI.Instance.FontName, 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            gbTransmission.Location = new Point(4, 608);
            gbTransmission.Name = "gbTransmission";
            gbTransmission.Size = new Size(1042, 50);
            gbTransmission.TabIndex = 18;
            gbTransmission.TabStop = false;
            gbTransmission.Text = "Fichier concerné par la transmission";
            // 
            // ucEtatTransmission
            // 
            ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
            ucEtatTransmission.FichierRapportDetailCsv = null;
            ucEtatTransmission.FichierRapportGlobal = null;
            ucEtatTransmission.Font = new Font(Context.DefaultUI.Instance.FontName, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ucEtatTransmission.ForeColor = Color.FromArgb(95, 88, 112);
            ucEtatTransmission.Location = new Point(6, 17);
            ucEtatTransmission.Margin = new Padding(3, 4, 3, 4);
            ucEtatTransmission.Name = "ucEtatTransmission";
            ucEtatTransmission.Size = new Size(600, 26);
            ucEtatTransmission.TabIndex = 0;
            ucEtatTransmission.TitreFichier = "";
            ucEtatTransmission.TypeFichier = TypeFichier.NONE;
            // 
            // btnTraiter
            // 
            btnTraiter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnTraiter.BackColor = Color.FromArgb(255, 255, 255);
            btnTraiter.Enabled = false;
            btnTraiter.FlatAppearance.BorderColor = Color.Silver;
            btnTraiter.FlatStyle = FlatStyle.Flat;
            btnTraiter.Font = new Font(Context.DefaultUI.Instance.FontName, 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnTraiter.ForeColor = Color.FromArgb(95, 88, 112);
            btnTraiter.ImageAlign = ContentAlignment.MiddleLeft;
            btnTraiter.ImageIndex = 2;
            btnTraiter.Location = new Point(884, 6);
            btnTraiter.Name = "btnTraiter";
            btnTraiter.Size = new Size(162, 44);
            btnTraiter.TabIndex = 25;
            btnTraiter.Text = "Traiter fichier des comptes-rendus";
            btnTraiter.UseCompatibleTextRendering = true;
            btnTraiter.UseVisualStyleBackColor = false;
            btnTraiter.Click += btn_Traiter_Click;
            // 
            // btnTransmettre
            // 
            btnTransmettre.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnTransmettre.BackColor = Color.FromArgb(255, 255, 255);
            btnTransmettre.FlatAppearance.BorderColor = Color.Silver;
            btnTransmettre.FlatStyle = FlatStyle.Flat;
            btnTransmettre.Font = new Font(Context.DefaultUI.Instance.FontName, 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnTransmettre.ForeColor = Color.FromArgb(95, 88, 112);
            btnTransmettre.ImageAlign = ContentAlignment.MiddleLeft;
            btnTransmettre.ImageIndex = 2;
            btnTransmettre.Location = new Point(718, 6);
            btnTransmettre.Name = "btnTransmettre";
            btnTransmettre.Size = new Size(162, 44);
            btnTransmettre.TabIndex = 26;
            btnTransmettre.Text = "Transmettre fichiers téléchargables";
            btnTransmettre.UseCompatibleTextRendering = true;
            btnTransmettre.UseVisualStyleBackColor = false;
            btnTransmettre.Click += btnTransmettre_Click;
            // 
            // btnControler
            // 
            btnControler.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnControler.BackColor = Color.FromArgb(255, 255, 255);
            btnControler.FlatAppearance.BorderColor = Color.Silver;
            btnControler.FlatStyle = FlatStyle.Flat;
            btnControler.Font = new Font(Context.DefaultUI.Instance.FontName, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnControler.ForeColor = Color.FromArgb(95, 88, 112);
            btnControler.ImageAlign = ContentAlignment.TopCenter;
            btnControler.ImageIndex = 2;
            btnControler.Location = new Point(222, 6);
            btnControler.Name = "btnControler";
            btnControler.Size = new Size(162, 44);
            btnControler.TabIndex = 27;
            btnControler.Text = "Contrôler les séjours";
            btnControler.UseCompatibleTextRendering = true;
            btnControler.UseVisualStyleBackColor = false;
            btnControler.Click += btn_Controler_Click;
            // 
            // pbWait
            // 
            pbWait.Image = (Image)resources.GetObject("pbWait.Image");
            pbWait.Location = new Point(6, 8);
            pbWait.Name = "pbWait";
            pbWait.Size = new Size(40, 40);
            pbWait.SizeMode = PictureBoxSizeMode.StretchImage;
            pbWait.TabIndex = 28;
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
            panelBouton.Dock = DockStyle.Bottom;
            panelBouton.Location = new Point(0, 661);
            panelBouton.Name = "panelBouton";
            panelBouton.Size = new Size(1052, 95);
            panelBouton.TabIndex = 29;
            // 
            // btnInOut
            // 
            btnInOut.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnInOut.BackColor = Color.FromArgb(255, 255, 255);
            btnInOut.FlatAppearance.BorderColor = Color.Silver;
            btnInOut.FlatStyle = FlatStyle.Flat;
            btnInOut.Font = new Font(Context.DefaultUI.Instance.FontName, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnInOut.ForeColor = Color.FromArgb(95, 88, 112);
            btnInOut.ImageAlign = ContentAlignment.TopCenter;
            btnInOut.ImageIndex = 2;
            btnInOut.Location = new Point(387, 6);
            btnInOut.Name = "btnInOut";
            btnInOut.Size = new Size(162, 44);
            btnInOut.TabIndex = 35;
            btnInOut.Text = "Inclusions / exclusions des séjours à l'export";
            btnInOut.UseCompatibleTextRendering = true;
            btnInOut.UseVisualStyleBackColor = false;
            btnInOut.Click += btnInOut_Click;
            // 
            // btnExporter
            // 
            btnExporter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnExporter.BackColor = Color.FromArgb(255, 255, 255);
            btnExporter.FlatAppearance.BorderColor = Color.Silver;
            btnExporter.FlatStyle = FlatStyle.Flat;
            btnExporter.Font = new Font(Context.DefaultUI.Instance.FontName, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnExporter.ForeColor = Color.FromArgb(95, 88, 112);
            btnExporter.ImageAlign = ContentAlignment.TopCenter;
            btnExporter.ImageIndex = 2;
            btnExporter.Location = new Point(553, 6);
            btnExporter.Name = "btnExporter";
            btnExporter.Size = new Size(162, 44);
            btnExporter.TabIndex = 34;
            btnExporter.Text = "Exporter les séjours";
            btnExporter.UseCompatibleTextRendering = true;
            btnExporter.UseVisualStyleBackColor = false;
            btnExporter.Click += btnExporter_Click;
            // 
            // ucTextProgressBar1
            // 
            ucTextProgressBar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucTextProgressBar1.ForeColor = Color.FromArgb(95, 88, 112);
            ucTextProgressBar1.Location = new Point(7, 53);
            ucTextProgressBar1.Message = "";
            ucTextProgressBar1.Name = "ucTextProgressBar1";
            ucTextProgressBar1.NbEtapes = 0;
            ucTextProgressBar1.NumEtape = 0;
            ucTextProgressBar1.ProgressColor = Color.FromArgb(23, 161, 224);
            ucTextProgressBar1.Size = new Size(1039, 39);
            ucTextProgressBar1.TabIndex = 33;
            ucTextProgressBar1.Titre = "";
            // 
            // btnEtatePMSI
            // 
            btnEtatePMSI.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnEtatePMSI.BackColor = Color.FromArgb(255, 255, 255);
            btnEtatePMSI.FlatAppearance.BorderColor = Color.Silver;
            btnEtatePMSI.FlatStyle = FlatStyle.Flat;
            btnEtatePMSI.Font = new Font(Context.DefaultUI.Instance.FontName, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnEtatePMSI.ForeColor = Color.FromArgb(95, 88, 112);
            btnEtatePMSI.ImageAlign = ContentAlignment.TopCenter;
            btnEtatePMSI.ImageIndex = 2;
            btnEtatePMSI.Location = new Point(56, 6);
            btnEtatePMSI.Name = "btnEtatePMSI";
            btnEtatePMSI.Size = new Size(162, 44);
            btnEtatePMSI.TabIndex = 32;
            btnEtatePMSI.Text = "Etat PMSI des séjours";
            btnEtatePMSI.UseCompatibleTextRendering = true;
            btnEtatePMSI.UseVisualStyleBackColor = false;
            btnEtatePMSI.Click += btnEtatePMSI_Click;
            // 
            // panelMain
            // 
            panelMain.AutoScroll = true;
            panelMain.Controls.Add(gbDatexp);
            panelMain.Controls.Add(btnClearAll);
            panelMain.Controls.Add(gbTransmission);
            panelMain.Controls.Add(gbAnoHosp);
            panelMain.Controls.Add(gbFichcomp);
            panelMain.Controls.Add(gbSejours);
            panelMain.Dock = DockStyle.Fill;
            panelMain.Location = new Point(0, 0);
            panelMain.Name = "panelMain";
            panelMain.Size = new Size(1052, 661);
            panelMain.TabIndex = 30;
            // 
            // gbDatexp
            // 
            gbDatexp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbDatexp.Controls.Add(picgbDatexp);
            gbDatexp.Controls.Add(ucImportFichierDXPImmuno);
            gbDatexp.Font = new Font(Context.DefaultUI.Instance.FontName, 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            gbDatexp.Location = new Point(4, 533);
            gbDatexp.Name = "gbDatexp";
            gbDatexp.Padding = new Padding(0);
            gbDatexp.Size = new Size(1042, 72);
            gbDatexp.TabIndex = 28;
            gbDatexp.TabStop = false;
            gbDatexp.Text = "Fichiers DatEXP";
            // 
            // picgbDatexp
            // 
            picgbDatexp.Image = Properties.Resources.PicRight;
            picgbDatexp.Location = new Point(3, 0);
            picgbDatexp.Name = "picgbDatexp";
            picgbDatexp.Size = new Size(19, 19);
            picgbDatexp.TabIndex = 14;
            picgbDatexp.TabStop = false;
            picgbDatexp.Click += picgbDatexp_Click;
            // 
            // ucImportFichierDXPImmuno
            // 
            ucImportFichierDXPImmuno.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucImportFichierDXPImmuno.CaseACocherFichier = false;
            ucImportFichierDXPImmuno.EditionFichier = false;
            ucImportFichierDXPImmuno.ForeColor = Color.FromArgb(95, 88, 112);
            ucImportFichierDXPImmuno.ImportFichierEnCours = null;
            ucImportFichierDXPImmuno.Location = new Point(3, 23);
            ucImportFichierDXPImmuno.Margin = new Padding(0);
            ucImportFichierDXPImmuno.Name = "ucImportFichierDXPImmuno";
            ucImportFichierDXPImmuno.NomFichier = "";
            ucImportFichierDXPImmuno.Size = new Size(1024, 28);
            ucImportFichierDXPImmuno.TabIndex = 11;
            ucImportFichierDXPImmuno.TitreFichier = "Sélectionner le fichier";
            ucImportFichierDXPImmuno.TypeFichier = TypeFichier.DXPIMMUNO;
            ucImportFichierDXPImmuno.TypeSelection = TypeSelection.DOSSIER;
            // 
            // btnClearAll
            // 
            btnClearAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClearAll.BackColor = Color.FromArgb(255, 255, 255);
            btnClearAll.FlatAppearance.BorderColor = Color.Silver;
            btnClearAll.FlatStyle = FlatStyle.Flat;
            btnClearAll.Font = new Font(Context.DefaultUI.Instance.FontName, 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnClearAll.ForeColor = Color.FromArgb(95, 88, 112);
            btnClearAll.ImageAlign = ContentAlignment.TopCenter;
            btnClearAll.ImageIndex = 2;
            btnClearAll.Location = new Point(847, 8);
            btnClearAll.Name = "btnClearAll";
            btnClearAll.Size = new Size(193, 25);
            btnClearAll.TabIndex = 27;
            btnClearAll.Text = "Effacer la sélection des fichiers";
            btnClearAll.UseCompatibleTextRendering = true;
            btnClearAll.UseVisualStyleBackColor = false;
            btnClearAll.Click += btnClearAll_Click;
            // 
            // ucMcoSejoursLamda
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(panelMain);
            Controls.Add(panelBouton);
            ForeColor = Color.FromArgb(95, 88, 112);
            Margin = new Padding(0);
            Name = "ucMcoSejoursLamda";
            Size = new Size(1052, 756);
            Load += ucMcoSejoursLamda_Load;
            VisibleChanged += ucMcoSejoursLamda_VisibleChanged;
            gbFichcomp.ResumeLayout(false);
            gbFichcomp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)picgbFichcomp).EndInit();
            gbSejours.ResumeLayout(false);
            gbAnoHosp.ResumeLayout(false);
            gbAnoHosp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            gbTransmission.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pbWait).EndInit();
            panelBouton.ResumeLayout(false);
            panelMain.ResumeLayout(false);
            gbDatexp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)picgbDatexp).EndInit();
            ResumeLayout(false);
        }
    }
}

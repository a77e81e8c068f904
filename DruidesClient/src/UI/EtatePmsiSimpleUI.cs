using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.UI.DruidesColor;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DruidesClient.UI
{
    /// <summary>
    /// Status window for the selected period: validation progress in the extraction tool above,
    /// then the latest transmission and processing results.
    /// </summary>
    public class EtatePmsiSimpleUI : Form
    {
        #region "Properties"
        public ProcessType processType { get; set; }
        public  string datatypeTrans { get; set; } = null;

        public string datatypeTrait { get; set; } = null;

        #endregion
        /// <summary>
        /// The three values are held here and passed to the transmission/processing control only
        /// during Load.
        /// </summary>
        public EtatePmsiSimpleUI(ProcessType _processType, string _datatypeTrans, string _datatypeTrait)
        {
            InitializeComponent();
            processType = _processType;
            datatypeTrans = _datatypeTrans;
            datatypeTrait = _datatypeTrait;
        }

        private async void EtatePmsiSimpleUI_Load(object sender, EventArgs e)
        {
            try
            {
                lblSousTitre.Text = InitSousTitre();

                InfoBulle.SetToolTip(picRefreshEtat, "Rafraichir l'état");
                pbWait.Visible = true;
                // Lets the wait image paint before the load begins.
                Application.DoEvents();
                // These must be set before InitEtatePMSI runs, and before the validation panel's
                // load, which may fail. Otherwise the control keeps its designer defaults
                // (Sejours, null data types).
                ucEtatePMSISimple1.processType = processType;
                ucEtatePMSISimple1.datatypeTrans = datatypeTrans;
                ucEtatePMSISimple1.datatypeTrait = datatypeTrait;
                // The validation panel is loaded first and fully awaited before the second panel
                // starts.
                await ucEtatePMSIValidation1.InitEtatePMSI();

                await ucEtatePMSISimple1.InitEtatePMSI();

                pbWait.Visible = false;
                Application.DoEvents();

            }
            catch
            {
                // Any failure in either load only hides the wait image. An exception leaving an
                // async void handler would go to the message loop.
                pbWait.Visible = false;
                Application.DoEvents();
            }
        }

        private async void picRefreshEtat_Click(object sender, EventArgs e)
        {
            try
            {
                pbWait.Visible = true;
                Application.DoEvents();
                await ucEtatePMSIValidation1.InitEtatePMSI();
                // The refresh reuses the process type and data types that were assigned during
                // Load.
                await ucEtatePMSISimple1.InitEtatePMSI();
                pbWait.Visible = false;
                Application.DoEvents();
            }
            catch
            {
                pbWait.Visible = false;
                Application.DoEvents();
            }
        }


        private void btnQuitter_Click(object sender, EventArgs e)
        {
            // Disposing the form also closes the window.
            this.Dispose();
        }

        private string InitSousTitre()
        {
            var sousTitre = string.Empty;
            // Only MCO with one of the five listed categories gets a category prefix. Every other
            // case leaves it empty, so the subtitle starts with the period text.
            switch (DruidesInfos.champSelect)
            {
                case Champs.MCO:
                    switch (DruidesInfos.categorieSelect)
                    {
                        case Categories.SEJOURS:
                            sousTitre = Exe.Lookup(11050);
                            break;
                        case Categories.RSFACE:
                            sousTitre = Exe.Lookup(11080);
                            break;
                        case Categories.RSFOQN:
                            sousTitre = Exe.Lookup(11110);
                            break;
                        case Categories.SEJOURS_LAMDA:
                            sousTitre = Exe.Lookup(11140);
                            break;
                        case Categories.RSFACE_LAMDA:
                            sousTitre = Exe.Lookup(11182);
                            break;
                    }
                    break;
                case Champs.SSR:
                    break;
                case Champs.HAD:
                    break;
                case Champs.PSY:
                    break;
                default:
                    break;
            }
            sousTitre += Exe.Lookup(10568) + DruidesInfos.PeriodeLibelle + Exe.Lookup(10594) + DruidesInfos.Annee;
            return sousTitre;
        }
        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form
    
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EtatePmsiSimpleUI));
            this.btnQuitter = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbEtatTransTrait = new System.Windows.Forms.GroupBox();
            this.ucEtatePMSISimple1 = new DruidesClient.UI.UC.ucEtatePMSISimple();
            this.gbEtatValidation = new System.Windows.Forms.GroupBox();
            this.ucEtatePMSIValidation1 = new DruidesClient.UI.UC.ucEtatePMSIValidation();
            this.lblSousTitre = new System.Windows.Forms.Label();
            this.lblTitre = new System.Windows.Forms.Label();
            this.InfoBulle = new System.Windows.Forms.ToolTip(this.components);
            this.druidesColorExtenderProvider1 = new DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider();
            this.picRefreshEtat = new System.Windows.Forms.PictureBox();
            this.pbWait = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.gbEtatTransTrait.SuspendLayout();
            this.gbEtatValidation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRefreshEtat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWait)).BeginInit();
            this.SuspendLayout();
            // 
            // btnQuitter
            // 
            this.btnQuitter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnQuitter.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnQuitter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQuitter.Font = new System.Drawing.Font(Exe.Lookup(928), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnQuitter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.btnQuitter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnQuitter.ImageIndex = 2;
            this.btnQuitter.Location = new System.Drawing.Point(471, 350);
            this.btnQuitter.Name = "btnQuitter";
            this.btnQuitter.Size = new System.Drawing.Size(134, 33);
            this.btnQuitter.TabIndex = 12;
            this.btnQuitter.Text = "Fermer";
            this.btnQuitter.UseCompatibleTextRendering = true;
            this.btnQuitter.UseVisualStyleBackColor = false;
            this.btnQuitter.Click += new System.EventHandler(this.btnQuitter_Click);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.panel1.Controls.Add(this.gbEtatTransTrait);
            this.panel1.Controls.Add(this.gbEtatValidation);
            this.panel1.Controls.Add(this.lblSousTitre);
            this.panel1.Controls.Add(this.lblTitre);
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.panel1.Location = new System.Drawing.Point(2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(613, 342);
            this.panel1.TabIndex = 10;
            // 
            // gbEtatTransTrait
            // 
            this.gbEtatTransTrait.Controls.Add(this.ucEtatePMSISimple1);
            this.gbEtatTransTrait.Font = new System.Drawing.Font(Exe.Lookup(928), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbEtatTransTrait.Location = new System.Drawing.Point(8, 186);
            this.gbEtatTransTrait.Name = "gbEtatTransTrait";
            this.gbEtatTransTrait.Size = new System.Drawing.Size(595, 153);
            this.gbEtatTransTrait.TabIndex = 14;
            this.gbEtatTransTrait.TabStop = false;
            this.gbEtatTransTrait.Text = "État du DRUIDES";
            // 
            // ucEtatePMSISimple1
            // 
            this.ucEtatePMSISimple1.datatypeTrait = null;
            this.ucEtatePMSISimple1.datatypeTrans = null;
            this.ucEtatePMSISimple1.DateDerniereTransmission = null;
            this.ucEtatePMSISimple1.DateDernierTraitementCommande = null;
            this.ucEtatePMSISimple1.DateDernierTraitementReussi = null;
            this.ucEtatePMSISimple1.Location = new System.Drawing.Point(2, 20);
            this.ucEtatePMSISimple1.Name = "ucEtatePMSISimple1";
            this.ucEtatePMSISimple1.processType = DruidesClient.Models.Cst.MCO.ProcessType.Sejours;
            this.ucEtatePMSISimple1.Size = new System.Drawing.Size(589, 127);
            this.ucEtatePMSISimple1.TabIndex = 0;
            this.ucEtatePMSISimple1.UIDDernierTraitementReussi = null;
            // 
            // gbEtatValidation
            // 
            this.gbEtatValidation.Controls.Add(this.ucEtatePMSIValidation1);
            this.gbEtatValidation.Font = new System.Drawing.Font(Exe.Lookup(928), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbEtatValidation.Location = new System.Drawing.Point(8, 60);
            this.gbEtatValidation.Name = "gbEtatValidation";
            this.gbEtatValidation.Size = new System.Drawing.Size(595, 124);
            this.gbEtatValidation.TabIndex = 13;
            this.gbEtatValidation.TabStop = false;
            this.gbEtatValidation.Text = "État du PMSI dans l\'outil d\' extraction";
            // 
            // ucEtatePMSIValidation1
            // 
            this.ucEtatePMSIValidation1.DateValidationArs = null;
            this.ucEtatePMSIValidation1.DateValidationEtab = null;
            this.ucEtatePMSIValidation1.EtatValid = DruidesClient.Models.EtatValidation.VALIDABLE;
            this.ucEtatePMSIValidation1.Location = new System.Drawing.Point(3, 15);
            this.ucEtatePMSIValidation1.Name = "ucEtatePMSIValidation1";
            this.ucEtatePMSIValidation1.Size = new System.Drawing.Size(553, 104);
            this.ucEtatePMSIValidation1.TabIndex = 0;
            // 
            // lblSousTitre
            // 
            this.lblSousTitre.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(161)))), ((int)(((byte)(224)))));
            this.lblSousTitre.Font = new System.Drawing.Font(Exe.Lookup(928), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSousTitre.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblSousTitre.Location = new System.Drawing.Point(3, 33);
            this.lblSousTitre.Name = "lblSousTitre";
            this.lblSousTitre.Size = new System.Drawing.Size(610, 24);
            this.lblSousTitre.TabIndex = 12;
            this.lblSousTitre.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(161)))), ((int)(((byte)(224)))));
            this.lblTitre.Font = new System.Drawing.Font(Exe.Lookup(928), 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.lblTitre.Location = new System.Drawing.Point(3, 2);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new System.Drawing.Size(610, 31);
            this.lblTitre.TabIndex = 11;
            this.lblTitre.Text = "État du PMSI";
            this.lblTitre.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picRefreshEtat
            // 
            this.picRefreshEtat.Image = global::DruidesClient.Properties.Resources.Refresh;
            this.picRefreshEtat.Location = new System.Drawing.Point(13, 353);
            this.picRefreshEtat.Name = "picRefreshEtat";
            this.picRefreshEtat.Size = new System.Drawing.Size(24, 24);
            this.picRefreshEtat.TabIndex = 40;
            this.picRefreshEtat.TabStop = false;
            this.picRefreshEtat.Click += picRefreshEtat_Click;
            // 
            // pbWait
            // 
            this.pbWait.Image = ((System.Drawing.Image)(resources.GetObject(Exe.Lookup(10938))));
            this.pbWait.Location = new System.Drawing.Point(416, 347);
            this.pbWait.Name = "pbWait";
            this.pbWait.Size = new System.Drawing.Size(40, 40);
            this.pbWait.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbWait.TabIndex = 41;
            this.pbWait.TabStop = false;
            this.pbWait.Visible = false;
            // 
            // EtatePmsiSimpleUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(620, 393);
            this.Controls.Add(this.pbWait);
            this.Controls.Add(this.picRefreshEtat);
            this.Controls.Add(this.btnQuitter);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(Exe.Lookup(2204))));
            this.Name = Exe.Lookup(11264);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Exe.Lookup(11024);
            this.Load += new System.EventHandler(this.EtatePmsiSimpleUI_Load);
            this.panel1.ResumeLayout(false);
            this.gbEtatTransTrait.ResumeLayout(false);
            this.gbEtatValidation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picRefreshEtat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWait)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region "Variables Locales"

        #endregion

        #region "Déclarations"
        private IContainer components;
        private System.Windows.Forms.Button btnQuitter;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblSousTitre;
        private System.Windows.Forms.Label lblTitre;
        private System.Windows.Forms.ToolTip InfoBulle;
        private DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private System.Windows.Forms.GroupBox gbEtatTransTrait;
        private System.Windows.Forms.GroupBox gbEtatValidation;
        private UC.ucEtatePMSIValidation ucEtatePMSIValidation1;
        private UC.ucEtatePMSISimple ucEtatePMSISimple1;
        private PictureBox picRefreshEtat;
        private PictureBox pbWait;
        #endregion


    }
}

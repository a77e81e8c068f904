/*
 * A Windows Forms window that shows PMSI state in two user controls: validation state at the top
 * and per-process state below. On load it builds the subtitle, then awaits the validation
 * control's init, hands LstProcess to the multiple control and awaits that control's init, with a
 * wait image shown meanwhile. The refresh icon reruns both inits in the same order. LstProcess
 * must be filled before the form loads, since it is passed on only at load.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using DruidesClient.UI.DruidesColor;
using DruidesClient.UI.UC;
using System.Drawing;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using Stringhelp = SharedCommon.HelpClass.FunctionHelper;

namespace DruidesClient.UI
{
    public class EtatePmsiMultipleUI : Form
    {
        /// <summary>
        /// Filled by the caller before showing the form; load hands this same list reference to
        /// ucEtatePMSIMultiple1.
        /// </summary>
        public List<Tuple<ProcessType, string, string>> LstProcess;

        private System.ComponentModel.IContainer components;
        private Button btnQuitter;
        private Panel panel1;
        private Label lblSousTitre;
        private Label lblTitre;
        private ToolTip InfoBulle;
        private DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private GroupBox gbEtatTransTrait;
        private PictureBox picRefreshEtat;
        private GroupBox gbEtatValidation;
        private ucEtatePMSIValidation ucEtatePMSIValidation1;
        private ucEtatePMSIMultiple ucEtatePMSIMultiple1;
        private PictureBox pbWait;

        public EtatePmsiMultipleUI()
        {
            LstProcess = new List<Tuple<ProcessType, string, string>>();
            InitializeComponent();
        }

        /// <summary>
        /// As an async void handler, any exception from either init lands in the catch, which only
        /// hides the wait image. DoEvents lets the wait image paint before the awaits start.
        /// </summary>
        private async void EtatePmsiMultipleUI_Load(object sender, EventArgs e)
        {
            try
            {
                this.lblSousTitre.Text = InitSousTitre();
                this.InfoBulle.SetToolTip(this.picRefreshEtat, "Rafraichir suite au(x) traitement(s) effectué(s)");
                pbWait.Visible = true;
                Application.DoEvents();

                await this.ucEtatePMSIValidation1.InitEtatePMSI();

                this.ucEtatePMSIMultiple1.LstProcess = this.LstProcess;
                await this.ucEtatePMSIMultiple1.InitEtatePMSI();

                pbWait.Visible = false;
                Application.DoEvents();
            }
            catch
            {
                pbWait.Visible = false;
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Disposing the form also closes its window.
        /// </summary>
        private void btnQuitter_Click(object sender, EventArgs e)
        {
            Dispose();
        }
        /// <summary>
        /// Does not reassign LstProcess, so the control keeps the list reference it got at load.
        /// </summary>
        private async void picRefreshEtat_Click(object sender, EventArgs e)
        {
            try
            {
                pbWait.Visible = true;
                Application.DoEvents();

                await this.ucEtatePMSIValidation1.InitEtatePMSI();
                await this.ucEtatePMSIMultiple1.InitEtatePMSI();

                pbWait.Visible = false;
                Application.DoEvents();
            }
            catch
            {
                pbWait.Visible = false;
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Only MCO with FICHSUP or FICHSUPOQN gets a prefix; every other case leaves it empty. The
        /// suffix is always added, so for SSR the subtitle is libelle 437, then the period label,
        /// then libelle 439, a space and the year.
        /// </summary>
        private string InitSousTitre()
        {
            var titreLibelle = string.Empty;
            switch (DruidesInfos.champSelect)
            {
                case Champs.MCO:
                    switch (DruidesInfos.categorieSelect)
                    {
                        case Categories.FICHSUP:
                            titreLibelle = Stringhelp.GetFormatLibelle(425) + Stringhelp.GetFormatLibelle(426);
                            break;
                        case Categories.FICHSUPOQN:
                            titreLibelle = Stringhelp.GetFormatLibelle(433) + Stringhelp.GetFormatLibelle(426);
                            break;
                        default:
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
            titreLibelle = titreLibelle + Stringhelp.GetFormatLibelle(437) + DruidesInfos.PeriodeLibelle + Stringhelp.GetFormatLibelle(439) + " " + DruidesInfos.Annee;
            return titreLibelle;
        }

        /// <summary>
        /// components owns the ToolTip, which is released before the base disposes the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Load and Click handlers are wired here, so renaming a handler means updating its
        /// wiring line.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EtatePmsiMultipleUI));
            this.btnQuitter = new Button();
            this.panel1 = new Panel();
            this.gbEtatValidation = new GroupBox();
            this.ucEtatePMSIValidation1 = new ucEtatePMSIValidation();
            this.gbEtatTransTrait = new GroupBox();
            this.ucEtatePMSIMultiple1 = new ucEtatePMSIMultiple();
            this.lblSousTitre = new Label();
            this.lblTitre = new Label();
            this.InfoBulle = new ToolTip(this.components);
            this.druidesColorExtenderProvider1 = new DruidesColorExtenderProvider();
            this.picRefreshEtat = new PictureBox();
            this.pbWait = new PictureBox();
            this.panel1.SuspendLayout();
            this.gbEtatValidation.SuspendLayout();
            this.gbEtatTransTrait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRefreshEtat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWait)).BeginInit();
            this.SuspendLayout();
            // 
            // btnQuitter
            // 
            this.btnQuitter.BackColor = Color.FromArgb(255, 255, 255);
            this.btnQuitter.FlatAppearance.BorderColor = Color.Silver;
            this.btnQuitter.FlatStyle = FlatStyle.Flat;
            this.btnQuitter.Font = new Font("", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnQuitter.ForeColor = Color.FromArgb(95, 88, 112);
            this.btnQuitter.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnQuitter.ImageIndex = 2;
            this.btnQuitter.Location = new Point(867, 471);
            this.btnQuitter.Name = "btnQuitter";
            this.btnQuitter.Size = new Size(134, 33);
            this.btnQuitter.TabIndex = 12;
            this.btnQuitter.Text = "";
            this.btnQuitter.UseCompatibleTextRendering = true;
            this.btnQuitter.UseVisualStyleBackColor = false;
            this.btnQuitter.Click += new EventHandler(this.btnQuitter_Click);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = Color.FromArgb(239, 240, 255);
            this.panel1.Controls.Add(this.gbEtatValidation);
            this.panel1.Controls.Add(this.gbEtatTransTrait);
            this.panel1.Controls.Add(this.lblSousTitre);
            this.panel1.Controls.Add(this.lblTitre);
            this.panel1.ForeColor = Color.FromArgb(95, 88, 112);
            this.panel1.Location = new Point(2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1012, 463);
            this.panel1.TabIndex = 10;
            // 
            // gbEtatValidation
            // 
            this.gbEtatValidation.Controls.Add(this.ucEtatePMSIValidation1);
            this.gbEtatValidation.Font = new Font("", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gbEtatValidation.Location = new Point(3, 58);
            this.gbEtatValidation.Name = "gbEtatValidation";
            this.gbEtatValidation.Size = new Size(1006, 125);
            this.gbEtatValidation.TabIndex = 15;
            this.gbEtatValidation.TabStop = false;
            this.gbEtatValidation.Text = "";
            // 
            // ucEtatePMSIValidation1
            // 
            this.ucEtatePMSIValidation1.DateValidationArs = null;
            this.ucEtatePMSIValidation1.DateValidationEtab = null;
            this.ucEtatePMSIValidation1.EtatValid = EtatValidation.VALIDABLE;
            this.ucEtatePMSIValidation1.Location = new Point(3, 17);
            this.ucEtatePMSIValidation1.Name = "ucEtatePMSIValidation1";
            this.ucEtatePMSIValidation1.Size = new Size(565, 104);
            this.ucEtatePMSIValidation1.TabIndex = 0;
            // 
            // gbEtatTransTrait
            // 
            this.gbEtatTransTrait.Controls.Add(this.ucEtatePMSIMultiple1);
            this.gbEtatTransTrait.Font = new Font("", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.gbEtatTransTrait.Location = new Point(3, 183);
            this.gbEtatTransTrait.Name = "gbEtatTransTrait";
            this.gbEtatTransTrait.Size = new Size(1006, 270);
            this.gbEtatTransTrait.TabIndex = 14;
            this.gbEtatTransTrait.TabStop = false;
            this.gbEtatTransTrait.Text = "";
            // 
            // ucEtatePMSIMultiple1
            // 
            this.ucEtatePMSIMultiple1.Location = new Point(4, 22);
            this.ucEtatePMSIMultiple1.Margin = new Padding(4, 3, 4, 3);
            this.ucEtatePMSIMultiple1.Name = "ucEtatePMSIMultiple1";
            this.ucEtatePMSIMultiple1.Size = new Size(990, 240);
            this.ucEtatePMSIMultiple1.TabIndex = 0;
            // 
            // lblSousTitre
            // 
            this.lblSousTitre.BackColor = Color.FromArgb(23, 161, 224);
            this.lblSousTitre.Font = new Font("", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblSousTitre.ForeColor = Color.FromArgb(255, 255, 255);
            this.lblSousTitre.Location = new Point(3, 33);
            this.lblSousTitre.Name = "lblSousTitre";
            this.lblSousTitre.Size = new Size(1009, 24);
            this.lblSousTitre.TabIndex = 12;
            this.lblSousTitre.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblTitre
            // 
            this.lblTitre.BackColor = Color.FromArgb(23, 161, 224);
            this.lblTitre.Font = new Font("", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitre.ForeColor = Color.FromArgb(255, 255, 255);
            this.lblTitre.Location = new Point(3, 2);
            this.lblTitre.Name = "lblTitre";
            this.lblTitre.Size = new Size(1009, 31);
            this.lblTitre.TabIndex = 11;
            this.lblTitre.Text = "";
            this.lblTitre.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // picRefreshEtat
            // 
            this.picRefreshEtat.Image = DruidesClient.Properties.Resources.Refresh;
            this.picRefreshEtat.Location = new Point(11, 473);
            this.picRefreshEtat.Name = "picRefreshEtat";
            this.picRefreshEtat.Size = new Size(24, 24);
            this.picRefreshEtat.TabIndex = 40;
            this.picRefreshEtat.TabStop = false;
            this.picRefreshEtat.Click += new EventHandler(this.picRefreshEtat_Click);
            // 
            // pbWait
            // 
            this.pbWait.Image = ((Image)(resources.GetObject("pbWait.Image")));
            this.pbWait.Location = new Point(805, 468);
            this.pbWait.Name = "pbWait";
            this.pbWait.Size = new Size(40, 40);
            this.pbWait.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pbWait.TabIndex = 26;
            this.pbWait.TabStop = false;
            this.pbWait.Visible = false;
            // 
            // EtatePmsiMultipleUI
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1017, 514);
            this.Controls.Add(this.pbWait);
            this.Controls.Add(this.picRefreshEtat);
            this.Controls.Add(this.btnQuitter);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EtatePmsiMultipleUI";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "";
            this.Load += new EventHandler(this.EtatePmsiMultipleUI_Load);
            this.panel1.ResumeLayout(false);
            this.gbEtatValidation.ResumeLayout(false);
            this.gbEtatTransTrait.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picRefreshEtat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWait)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

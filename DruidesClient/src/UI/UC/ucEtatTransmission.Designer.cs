using DruidesClient.Properties;
using DruidesClient.UI.DruidesColor;
namespace DruidesClient.UI.UC
{
    partial class ucEtatTransmission
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.InfoBulle = new System.Windows.Forms.ToolTip(this.components);
            this.lblTitreFichier = new System.Windows.Forms.Label();
            this.lblEtatTransmission = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.druidesColorExtenderProvider1 = new DruidesColorExtenderProvider();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picEditCRDetailCsv = new System.Windows.Forms.PictureBox();
            this.picEditCR = new System.Windows.Forms.PictureBox();
            this.picEtatTransmission = new System.Windows.Forms.PictureBox();
            this.picRefreshEtat = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picEditCRDetailCsv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEditCR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEtatTransmission)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRefreshEtat)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitreFichier
            // 
            this.lblTitreFichier.AutoSize = true;
            this.lblTitreFichier.Location = new System.Drawing.Point(5, 9);
            this.lblTitreFichier.Name = "lblTitreFichier";
            this.lblTitreFichier.Size = new System.Drawing.Size(0, 15);
            this.lblTitreFichier.TabIndex = 15;
            this.lblTitreFichier.Visible = false;
            this.lblTitreFichier.TextChanged += new System.EventHandler(this.lblTitreFichier_TextChanged);
            // 
            // lblEtatTransmission
            // 
            this.lblEtatTransmission.AutoSize = true;
            this.lblEtatTransmission.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.lblEtatTransmission.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblEtatTransmission.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.lblEtatTransmission.Location = new System.Drawing.Point(63, 7);
            this.lblEtatTransmission.Name = "lblEtatTransmission";
            this.lblEtatTransmission.Size = new System.Drawing.Size(12, 13);
            this.lblEtatTransmission.TabIndex = 17;
            this.lblEtatTransmission.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.label1.Location = new System.Drawing.Point(9, 7);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(27, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Etat :";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.picEditCRDetailCsv);
            this.panel1.Controls.Add(this.picEditCR);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(150, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(119, 28);
            this.panel1.TabIndex = 19;
            // 
            // picEditCRDetailCsv
            // 
            this.picEditCRDetailCsv.Image = global::DruidesClient.Properties.Resources.EditDetailCsv;
            this.picEditCRDetailCsv.Location = new System.Drawing.Point(81, 0);
            this.picEditCRDetailCsv.Name = "picEditCRDetailCsv";
            this.picEditCRDetailCsv.Size = new System.Drawing.Size(24, 24);
            this.picEditCRDetailCsv.TabIndex = 22;
            this.picEditCRDetailCsv.TabStop = false;
            this.picEditCRDetailCsv.Click += new System.EventHandler(this.picEditCRDetailCsv_Click);
            // 
            // picEditCR
            // 
            this.picEditCR.Image = global::DruidesClient.Properties.Resources.OpenFile;
            this.picEditCR.Location = new System.Drawing.Point(46, 0);
            this.picEditCR.Name = "picEditCR";
            this.picEditCR.Size = new System.Drawing.Size(24, 24);
            this.picEditCR.TabIndex = 21;
            this.picEditCR.TabStop = false;
            this.picEditCR.Click += new System.EventHandler(this.picEditCR_Click);
            // 
            // picEtatTransmission
            // 
            this.picEtatTransmission.Enabled = false;
            this.picEtatTransmission.Image = global::DruidesClient.Properties.Resources.VoyantGris;
            this.picEtatTransmission.Location = new System.Drawing.Point(33, 1);
            this.picEtatTransmission.Name = "picEtatTransmission";
            this.picEtatTransmission.Size = new System.Drawing.Size(24, 24);
            this.picEtatTransmission.TabIndex = 20;
            this.picEtatTransmission.TabStop = false;
            // 
            // picRefreshEtat
            // 
            this.picRefreshEtat.Image = global::DruidesClient.Properties.Resources.Refresh;
            this.picRefreshEtat.Location = new System.Drawing.Point(3, 1);
            this.picRefreshEtat.Name = "picRefreshEtat";
            this.picRefreshEtat.Size = new System.Drawing.Size(24, 24);
            this.picRefreshEtat.TabIndex = 21;
            this.picRefreshEtat.TabStop = false;
            this.picRefreshEtat.Click += new System.EventHandler(this.picRefreshEtat_Click);
            // 
            // ucEtatTransmission
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.picRefreshEtat);
            this.Controls.Add(this.picEtatTransmission);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblTitreFichier);
            this.Controls.Add(this.lblEtatTransmission);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "ucEtatTransmission";
            this.Size = new System.Drawing.Size(272, 28);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picEditCRDetailCsv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEditCR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEtatTransmission)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRefreshEtat)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip InfoBulle;
        private System.Windows.Forms.Label lblTitreFichier;
        private System.Windows.Forms.Label label1;
        private DruidesColorExtenderProvider druidesColorExtenderProvider1;
        public System.Windows.Forms.Label lblEtatTransmission;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox picEtatTransmission;
        private System.Windows.Forms.PictureBox picEditCR;
        private System.Windows.Forms.PictureBox picEditCRDetailCsv;
        private System.Windows.Forms.PictureBox picRefreshEtat;
    }
}

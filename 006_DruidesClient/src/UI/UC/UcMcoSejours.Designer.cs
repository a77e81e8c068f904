namespace DruidesClient.UI.UC
{
    partial class ucMcoSejours
    {

        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Libérer les ressources utilisées.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMcoSejours));
            this.ucTextProgressBar1 = new DruidesClient.UI.UC.ucTextProgressBar();
            this.settingDockPanel = new System.Windows.Forms.Panel();
            this.flowPanelChp = new System.Windows.Forms.FlowLayoutPanel();
            this.flowPanelCat = new System.Windows.Forms.FlowLayoutPanel();
            this.basicPanel = new System.Windows.Forms.Panel();
            this.txtbxLogging = new System.Windows.Forms.RichTextBox();
            this.settingDockPanel.SuspendLayout();
            this.basicPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucTextProgressBar1
            // 
            this.ucTextProgressBar1.BackColor = System.Drawing.Color.White;
            this.ucTextProgressBar1.CircleInnerColor = System.Drawing.Color.LightGray;
            this.ucTextProgressBar1.CircleOuterColor = System.Drawing.Color.Gray;
            this.ucTextProgressBar1.CircleProgressColor = System.Drawing.Color.Green;
            this.ucTextProgressBar1.CircleTextColor = System.Drawing.Color.Black;
            this.ucTextProgressBar1.Location = new System.Drawing.Point(731, 3);
            this.ucTextProgressBar1.Minimum = 1;
            this.ucTextProgressBar1.Name = "ucTextProgressBar1";
            this.ucTextProgressBar1.Size = new System.Drawing.Size(36, 35);
            this.ucTextProgressBar1.TabIndex = 33;
            this.ucTextProgressBar1.Text = "ucTextProgressBar1";
            this.ucTextProgressBar1.TextColor = System.Drawing.SystemColors.ControlText;
            this.ucTextProgressBar1.TextMargin = new System.Windows.Forms.Padding(2, 8, 2, 0);
            this.ucTextProgressBar1.Value = 100;
            // 
            // settingDockPanel
            // 
            this.settingDockPanel.BackColor = System.Drawing.Color.White;
            this.settingDockPanel.Controls.Add(this.flowPanelChp);
            this.settingDockPanel.Controls.Add(this.flowPanelCat);
            this.settingDockPanel.Location = new System.Drawing.Point(29, 47);
            this.settingDockPanel.Margin = new System.Windows.Forms.Padding(2);
            this.settingDockPanel.Name = "settingDockPanel";
            this.settingDockPanel.Size = new System.Drawing.Size(727, 208);
            this.settingDockPanel.TabIndex = 40;
            // 
            // flowPanelChp
            // 
            this.flowPanelChp.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowPanelChp.Location = new System.Drawing.Point(3, 150);
            this.flowPanelChp.Name = "flowPanelChp";
            this.flowPanelChp.Size = new System.Drawing.Size(700, 34);
            this.flowPanelChp.TabIndex = 60;
            this.flowPanelChp.WrapContents = false;
            // 
            // flowPanelCat
            // 
            this.flowPanelCat.Location = new System.Drawing.Point(3, 71);
            this.flowPanelCat.Name = "flowPanelCat";
            this.flowPanelCat.Size = new System.Drawing.Size(700, 76);
            this.flowPanelCat.TabIndex = 59;
            // 
            // basicPanel
            // 
            this.basicPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.basicPanel.BackColor = System.Drawing.Color.White;
            this.basicPanel.Controls.Add(this.txtbxLogging);
            this.basicPanel.Location = new System.Drawing.Point(3, 3);
            this.basicPanel.Name = "basicPanel";
            this.basicPanel.Size = new System.Drawing.Size(723, 292);
            this.basicPanel.TabIndex = 0;
            // 
            // txtbxLogging
            // 
            this.txtbxLogging.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbxLogging.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtbxLogging.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtbxLogging.Location = new System.Drawing.Point(28, 262);
            this.txtbxLogging.Name = "txtbxLogging";
            this.txtbxLogging.ReadOnly = true;
            this.txtbxLogging.Size = new System.Drawing.Size(668, 27);
            this.txtbxLogging.TabIndex = 34;
            this.txtbxLogging.TabStop = false;
            this.txtbxLogging.Text = "";
            // 
            // ucMcoSejours
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.basicPanel);
            this.Controls.Add(this.settingDockPanel);
            this.Controls.Add(this.ucTextProgressBar1);
            this.Name = "ucMcoSejours";
            this.Size = new System.Drawing.Size(797, 296);
            this.settingDockPanel.ResumeLayout(false);
            this.basicPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private UC.ucTextProgressBar ucTextProgressBar1;
        private System.Windows.Forms.RichTextBox txtbxLogging;
        private System.Windows.Forms.Panel basicPanel;
        private System.Windows.Forms.Panel settingDockPanel;
        private System.Windows.Forms.FlowLayoutPanel flowPanelChp;
        private System.Windows.Forms.FlowLayoutPanel flowPanelCat;
    }
}

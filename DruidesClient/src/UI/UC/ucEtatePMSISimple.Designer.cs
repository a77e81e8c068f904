namespace DruidesClient.UI.UC
{
    partial class ucEtatePMSISimple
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.druidesColorExtenderProvider1 = new DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblUIDDernTraitReussiValeur = new System.Windows.Forms.Label();
            this.lblUIDDernTraitReussi = new System.Windows.Forms.Label();
            this.lblDernTraitReussiValeur = new System.Windows.Forms.Label();
            this.lblDernTraitCommandeValeur = new System.Windows.Forms.Label();
            this.lblDateDernTransmissionValeur = new System.Windows.Forms.Label();
            this.lblDernTraitCommande = new System.Windows.Forms.Label();
            this.lblDernTraitReussi = new System.Windows.Forms.Label();
            this.lblDateDernTransmission = new System.Windows.Forms.Label();
            this.InfoBulle = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(239, 240, 255);
            this.panel1.Controls.Add(this.lblUIDDernTraitReussiValeur);
            this.panel1.Controls.Add(this.lblUIDDernTraitReussi);
            this.panel1.Controls.Add(this.lblDernTraitReussiValeur);
            this.panel1.Controls.Add(this.lblDernTraitCommandeValeur);
            this.panel1.Controls.Add(this.lblDateDernTransmissionValeur);
            this.panel1.Controls.Add(this.lblDernTraitCommande);
            this.panel1.Controls.Add(this.lblDernTraitReussi);
            this.panel1.Controls.Add(this.lblDateDernTransmission);
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(95, 88, 112);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(597, 126);
            this.panel1.TabIndex = 8;
            // 
            // lblUIDDernTraitReussiValeur
            // 
            this.lblUIDDernTraitReussiValeur.AutoSize = true;
            this.lblUIDDernTraitReussiValeur.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblUIDDernTraitReussiValeur.Location = new System.Drawing.Point(278, 102);
            this.lblUIDDernTraitReussiValeur.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUIDDernTraitReussiValeur.Name = "lblUIDDernTraitReussiValeur";
            this.lblUIDDernTraitReussiValeur.Size = new System.Drawing.Size(0, 15);
            this.lblUIDDernTraitReussiValeur.TabIndex = 42;
            // 
            // lblUIDDernTraitReussi
            // 
            this.lblUIDDernTraitReussi.AutoSize = true;
            this.lblUIDDernTraitReussi.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblUIDDernTraitReussi.Location = new System.Drawing.Point(5, 102);
            this.lblUIDDernTraitReussi.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUIDDernTraitReussi.Name = "lblUIDDernTraitReussi";
            this.lblUIDDernTraitReussi.Size = new System.Drawing.Size(180, 15);
            this.lblUIDDernTraitReussi.TabIndex = 41;
            this.lblUIDDernTraitReussi.Text = "";
            // 
            // lblDernTraitReussiValeur
            // 
            this.lblDernTraitReussiValeur.AutoSize = true;
            this.lblDernTraitReussiValeur.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblDernTraitReussiValeur.Location = new System.Drawing.Point(278, 72);
            this.lblDernTraitReussiValeur.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDernTraitReussiValeur.Name = "lblDernTraitReussiValeur";
            this.lblDernTraitReussiValeur.Size = new System.Drawing.Size(0, 15);
            this.lblDernTraitReussiValeur.TabIndex = 40;
            // 
            // lblDernTraitCommandeValeur
            // 
            this.lblDernTraitCommandeValeur.AutoSize = true;
            this.lblDernTraitCommandeValeur.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblDernTraitCommandeValeur.Location = new System.Drawing.Point(278, 43);
            this.lblDernTraitCommandeValeur.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDernTraitCommandeValeur.Name = "lblDernTraitCommandeValeur";
            this.lblDernTraitCommandeValeur.Size = new System.Drawing.Size(0, 15);
            this.lblDernTraitCommandeValeur.TabIndex = 39;
            // 
            // lblDateDernTransmissionValeur
            // 
            this.lblDateDernTransmissionValeur.AutoSize = true;
            this.lblDateDernTransmissionValeur.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblDateDernTransmissionValeur.Location = new System.Drawing.Point(278, 14);
            this.lblDateDernTransmissionValeur.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDateDernTransmissionValeur.Name = "lblDateDernTransmissionValeur";
            this.lblDateDernTransmissionValeur.Size = new System.Drawing.Size(0, 15);
            this.lblDateDernTransmissionValeur.TabIndex = 38;
            // 
            // lblDernTraitCommande
            // 
            this.lblDernTraitCommande.AutoSize = true;
            this.lblDernTraitCommande.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblDernTraitCommande.Location = new System.Drawing.Point(5, 42);
            this.lblDernTraitCommande.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDernTraitCommande.Name = "lblDernTraitCommande";
            this.lblDernTraitCommande.Size = new System.Drawing.Size(224, 15);
            this.lblDernTraitCommande.TabIndex = 36;
            this.lblDernTraitCommande.Text = "";
            // 
            // lblDernTraitReussi
            // 
            this.lblDernTraitReussi.AutoSize = true;
            this.lblDernTraitReussi.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblDernTraitReussi.Location = new System.Drawing.Point(5, 72);
            this.lblDernTraitReussi.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDernTraitReussi.Name = "lblDernTraitReussi";
            this.lblDernTraitReussi.Size = new System.Drawing.Size(194, 15);
            this.lblDernTraitReussi.TabIndex = 30;
            this.lblDernTraitReussi.Text = "";
            // 
            // lblDateDernTransmission
            // 
            this.lblDateDernTransmission.AutoSize = true;
            this.lblDateDernTransmission.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblDateDernTransmission.Location = new System.Drawing.Point(5, 12);
            this.lblDateDernTransmission.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDateDernTransmission.Name = "lblDateDernTransmission";
            this.lblDateDernTransmission.Size = new System.Drawing.Size(186, 15);
            this.lblDateDernTransmission.TabIndex = 29;
            this.lblDateDernTransmission.Text = "";
            // 
            // ucEtatePMSISimple
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "ucEtatePMSISimple";
            this.Size = new System.Drawing.Size(598, 125);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblDateDernTransmission;
        private System.Windows.Forms.Label lblDernTraitReussi;
        private System.Windows.Forms.ToolTip InfoBulle;
        private System.Windows.Forms.Label lblDernTraitCommande;
        private System.Windows.Forms.Label lblDernTraitReussiValeur;
        private System.Windows.Forms.Label lblDernTraitCommandeValeur;
        private System.Windows.Forms.Label lblDateDernTransmissionValeur;
        private System.Windows.Forms.Label lblUIDDernTraitReussiValeur;
        private System.Windows.Forms.Label lblUIDDernTraitReussi;
    }
}

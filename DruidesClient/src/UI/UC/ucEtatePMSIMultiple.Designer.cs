namespace DruidesClient.UI.UC
{
    partial class ucEtatePMSIMultiple
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.druidesColorExtenderProvider1 = new DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gwEtatePMSI = new System.Windows.Forms.DataGridView();
            this.InfoBulle = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gwEtatePMSI)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.panel1.Controls.Add(this.gwEtatePMSI);
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(868, 354);
            this.panel1.TabIndex = 8;
            // 
            // gwEtatePMSI
            // 
            this.gwEtatePMSI.AllowUserToAddRows = false;
            this.gwEtatePMSI.AllowUserToDeleteRows = false;
            this.gwEtatePMSI.AllowUserToOrderColumns = true;
            this.gwEtatePMSI.AllowUserToResizeRows = false;
            this.gwEtatePMSI.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gwEtatePMSI.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gwEtatePMSI.BackgroundColor = System.Drawing.Color.Silver;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gwEtatePMSI.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gwEtatePMSI.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gwEtatePMSI.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.gwEtatePMSI.GridColor = System.Drawing.Color.Silver;
            this.gwEtatePMSI.Location = new System.Drawing.Point(3, 3);
            this.gwEtatePMSI.MultiSelect = false;
            this.gwEtatePMSI.Name = "gwEtatePMSI";
            this.gwEtatePMSI.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gwEtatePMSI.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.gwEtatePMSI.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gwEtatePMSI.ShowEditingIcon = false;
            this.gwEtatePMSI.Size = new System.Drawing.Size(862, 348);
            this.gwEtatePMSI.TabIndex = 3;
            // 
            // ucEtatePMSIMultiple
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ucEtatePMSIMultiple";
            this.Size = new System.Drawing.Size(867, 354);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gwEtatePMSI)).EndInit();
            this.ResumeLayout(false);
        }

        private DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolTip InfoBulle;
        private System.Windows.Forms.DataGridView gwEtatePMSI;
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DruidesClient.Models;

namespace DruidesClient.UI
{
    public class DupliqueFichsupUI : Form
    {
        #region Model

        public List<PeriodeCount> listPeriodeCount { get; set; }
        public string TypeFichsup { get; set; }
        public PeriodeCount PeriodeSelected;

        #endregion Model

        #region Contrôles

        private IContainer components;
        private Panel panel1;
        private DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private Label lblSousTitre;
        private Label lblTitre;
        private ComboBox cbPeriodes;
        private Label lblPeriodes;
        private GroupBox gbPeriodes;
        private Button btnDupliquer;
        private Button btnQuitter;
        private Label lblNbOccurences;
        private ErrorProvider errorProvider1;

        #endregion Contrôles

        #region Constructeur

        public DupliqueFichsupUI()
        {
            InitializeComponent();
        }

        #endregion Constructeur

        #region Evenements

        #region Load

        private void DupliqueFichsupUI_Load(object sender, EventArgs e)
        {
            this.Text = "Dupliquer le " + TypeFichsup;
            lblSousTitre.Text = "Dupliquer le " + TypeFichsup + " de la période : " + DruidesInfos.Periode + "-" + DruidesInfos.Annee;

            lblNbOccurences.Text = String.Empty;

            cbPeriodes.Items.Clear();
            ComboBoxItem<PeriodeCount> item = null;
            foreach (var periodeCount in listPeriodeCount)
            {
                if (periodeCount.Annee != DruidesInfos.Annee || periodeCount.Periode != DruidesInfos.Periode)
                {
                    item = new ComboBoxItem<PeriodeCount>(periodeCount.Libelle(), periodeCount);
                    cbPeriodes.Items.Add(item);
                }
            }
        }

        #endregion Load

        #region Changement de période

        private void cbPeriodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            errorProvider1.Clear();
            Int32 nbOccurences = (cbPeriodes.SelectedItem as ComboBoxItem<PeriodeCount>).Value.Count;
            lblNbOccurences.Text = String.Format("Il existe {0} {1} sur la période : {2}-{3}", nbOccurences, TypeFichsup, nbOccurences > 1 ? "groupes" : "groupe", DruidesInfos.Periode, DruidesInfos.Annee);
        }

        #endregion Changement de période

        #region bouton Quitter

        private void btnQuitter_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion bouton Quitter

        #region bouton Dupliquer

        private void btnDupliquer_Click(object sender, EventArgs e)
        {
            if (cbPeriodes.SelectedIndex != -1)
            {
                if (listPeriodeCount.Where(o => o.Periode == DruidesInfos.Periode && o.Annee == DruidesInfos.Annee).ToList().Count > 0)
                {
                    if (JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Sur la période : " + DruidesInfos.Periode + "-" + DruidesInfos.Annee + ", Certains fichiers de supplément sont déja existant.\nSouhaitez-vous tout de même écraser les suppléments déja existant ?", "Duplicateur de suppléments", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        PeriodeSelected = (cbPeriodes.SelectedItem as ComboBoxItem<PeriodeCount>).Value;
                    }
                }
                else
                {
                    PeriodeSelected = (cbPeriodes.SelectedItem as ComboBoxItem<PeriodeCount>).Value;
                }
                Close();
            }
            else
            {
                errorProvider1.SetError(cbPeriodes, "Vous devez obligatoirement sélectionné une période");
                JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Vous devez obligatoirement sélectionné une période", "Dupliquer le " + TypeFichsup, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion bouton Dupliquer

        #endregion Evenements

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region InitializeComponent

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DupliqueFichsupUI));
            panel1 = new Panel();
            gbPeriodes = new GroupBox();
            lblNbOccurences = new Label();
            cbPeriodes = new ComboBox();
            lblPeriodes = new Label();
            lblSousTitre = new Label();
            lblTitre = new Label();
            druidesColorExtenderProvider1 = new DruidesColor.DruidesColorExtenderProvider();
            btnDupliquer = new Button();
            btnQuitter = new Button();
            errorProvider1 = new ErrorProvider(components);
            panel1.SuspendLayout();
            gbPeriodes.SuspendLayout();
            ((ISupportInitialize)errorProvider1).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(gbPeriodes);
            panel1.Controls.Add(lblSousTitre);
            panel1.Controls.Add(lblTitre);
            panel1.Location = new Point(-2, -2);
            panel1.Name = "panel1";
            panel1.Size = new Size(496, 177);
            panel1.TabIndex = 0;
            // 
            // gbPeriodes
            // 
            gbPeriodes.Controls.Add(lblNbOccurences);
            gbPeriodes.Controls.Add(cbPeriodes);
            gbPeriodes.Controls.Add(lblPeriodes);
            gbPeriodes.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            gbPeriodes.ForeColor = Color.FromArgb(95, 88, 112);
            gbPeriodes.Location = new Point(8, 60);
            gbPeriodes.Name = "gbPeriodes";
            gbPeriodes.Size = new Size(482, 114);
            gbPeriodes.TabIndex = 41;
            gbPeriodes.TabStop = false;
            gbPeriodes.Text = "Période à dupliquer";
            // 
            // lblNbOccurences
            // 
            lblNbOccurences.AutoSize = true;
            lblNbOccurences.Location = new Point(82, 78);
            lblNbOccurences.Name = "lblNbOccurences";
            lblNbOccurences.Size = new Size(232, 15);
            lblNbOccurences.TabIndex = 41;
            lblNbOccurences.Text = "lblNbOccurences";
            // 
            // cbPeriodes
            // 
            cbPeriodes.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPeriodes.ForeColor = Color.FromArgb(95, 88, 112);
            cbPeriodes.FormattingEnabled = true;
            cbPeriodes.Location = new Point(141, 35);
            cbPeriodes.Name = "cbPeriodes";
            cbPeriodes.Size = new Size(259, 23);
            cbPeriodes.TabIndex = 39;
            cbPeriodes.SelectedIndexChanged += new EventHandler(cbPeriodes_SelectedIndexChanged);
            // 
            // lblPeriodes
            // 
            lblPeriodes.AutoSize = true;
            lblPeriodes.ForeColor = Color.FromArgb(95, 88, 112);
            lblPeriodes.Location = new Point(82, 40);
            lblPeriodes.Name = "lblPeriodes";
            lblPeriodes.Size = new Size(47, 15);
            lblPeriodes.TabIndex = 40;
            lblPeriodes.Text = "Période";
            // 
            // lblSousTitre
            // 
            lblSousTitre.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblSousTitre.BackColor = Color.FromArgb(23, 161, 224);
            lblSousTitre.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblSousTitre.ForeColor = Color.FromArgb(255, 255, 255);
            lblSousTitre.Location = new Point(2, 31);
            lblSousTitre.Name = "lblSousTitre";
            lblSousTitre.Size = new Size(494, 22);
            lblSousTitre.TabIndex = 38;
            lblSousTitre.Text = "Dupliquer";
            lblSousTitre.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblTitre
            // 
            lblTitre.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblTitre.BackColor = Color.FromArgb(23, 161, 224);
            lblTitre.Font = new Font("Segoe UI", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblTitre.ForeColor = Color.FromArgb(255, 255, 255);
            lblTitre.Location = new Point(2, 0);
            lblTitre.Name = "lblTitre";
            lblTitre.Size = new Size(494, 31);
            lblTitre.TabIndex = 37;
            lblTitre.Text = "Druides";
            lblTitre.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnDupliquer
            // 
            btnDupliquer.Anchor = AnchorStyles.Bottom;
            btnDupliquer.BackColor = Color.FromArgb(255, 255, 255);
            btnDupliquer.FlatAppearance.BorderColor = Color.Silver;
            btnDupliquer.FlatStyle = FlatStyle.Flat;
            btnDupliquer.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            btnDupliquer.ForeColor = Color.FromArgb(95, 88, 112);
            btnDupliquer.ImageAlign = ContentAlignment.MiddleLeft;
            btnDupliquer.ImageIndex = 2;
            btnDupliquer.Location = new Point(70, 182);
            btnDupliquer.Name = "btnDupliquer";
            btnDupliquer.Size = new Size(134, 33);
            btnDupliquer.TabIndex = 41;
            btnDupliquer.Text = "Dupliquer";
            btnDupliquer.UseCompatibleTextRendering = true;
            btnDupliquer.UseVisualStyleBackColor = false;
            btnDupliquer.Click += new EventHandler(btnDupliquer_Click);
            // 
            // btnQuitter
            // 
            btnQuitter.Anchor = AnchorStyles.Bottom;
            btnQuitter.BackColor = Color.FromArgb(255, 255, 255);
            btnQuitter.FlatAppearance.BorderColor = Color.Silver;
            btnQuitter.FlatStyle = FlatStyle.Flat;
            btnQuitter.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            btnQuitter.ForeColor = Color.FromArgb(95, 88, 112);
            btnQuitter.ImageAlign = ContentAlignment.MiddleLeft;
            btnQuitter.ImageIndex = 2;
            btnQuitter.Location = new Point(292, 181);
            btnQuitter.Name = "btnQuitter";
            btnQuitter.Size = new Size(134, 33);
            btnQuitter.TabIndex = 40;
            btnQuitter.Text = "Quitter";
            btnQuitter.UseCompatibleTextRendering = true;
            btnQuitter.UseVisualStyleBackColor = false;
            btnQuitter.Click += new EventHandler(btnQuitter_Click);
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // DupliqueFichsupUI
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            ClientSize = new Size(494, 223);
            this.Controls.Add(btnDupliquer);
            this.Controls.Add(btnQuitter);
            this.Controls.Add(panel1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "DupliqueFichsupUI";
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Dupliquer";
            Load += new EventHandler(DupliqueFichsupUI_Load);
            panel1.ResumeLayout(false);
            gbPeriodes.ResumeLayout(false);
            gbPeriodes.PerformLayout();
            ((ISupportInitialize)errorProvider1).EndInit();
            this.ResumeLayout(false);
        }

        #endregion InitializeComponent

        #region ComboBoxItem

        public class ComboBoxItem<T>
        {
            public string Periode;
            public T Value;

            public ComboBoxItem(String periode, T value)
            {
                Periode = periode;
                Value = value;
            }

            public override string ToString()
            {
                return Periode;
            }
        }

        #endregion ComboBoxItem
    }
}

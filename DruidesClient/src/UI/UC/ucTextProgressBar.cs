/*
 * Combines a circular progress bar with title and step labels and exposes them as properties.
 * NbEtapes sets the bar's maximum and NumEtape its value together with a "value/total" caption.
 * SetNumEtapeText sets both, plus the message, in one call. The constructor sets the range to
 * 0–100 until NbEtapes replaces the maximum.
 */
using DruidesClient.UI.DruidesColor;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucTextProgressBar : UserControl
	{
		/// <summary>
		/// Total number of steps used in the caption; while it is 0 the caption is left empty.
		/// </summary>
		private int nbEtapes;

		#region "Custom Property"
		public string Titre
		{
			get { return lblTitre.Text; }
			set { lblTitre.Text = value; }
		}
		public string Message
		{
			get { return lblEtape.Text; }
			set { lblEtape.Text = value; }
		}
		public int NbEtapes
		{
			get { return nbEtapes; }
			set
			{
				nbEtapes = value;
				circularPB.Maximum = value;
			}
		}
		public int NumEtape
		{
			get { return circularPB.Value; }
			set
			{
				circularPB.Value = value;
				// For example value 1 with nbEtapes 1 gives "1/1", and nbEtapes 0 gives an empty
				// caption.
				circularPB.Text = nbEtapes > 0 ? string.Format("{0}/{1}", circularPB.Value.ToString(), nbEtapes) : string.Empty;
			}
		}
		public Color ProgressColor
		{
			get { return circularPB.ProgressColor; }
			set { circularPB.ProgressColor = value; }
		}
		#endregion

		#region "ucTranslateProgressBar"
		public ucTextProgressBar()
        {
            InitializeComponent();

			// Initialisation du CircularPB :
			circularPB.Minimum = 0;
			// Set after InitializeComponent, so these values replace the designer's range.
			circularPB.Maximum = 100;
        }
		#endregion

		#region methode REHAB

		#region "Setter"
		/// <summary>
		/// Méthode permettant de tout envoyer, à utiliser dans la boucle du callback.
		/// </summary>
		/// <param name="numEtape"></param>
		/// <param name="nbEtapes"></param>
		/// <param name="message"></param>
		public void SetNumEtapeText(int numEtape, int nbEtapes, string message)
		{
			// NbEtapes is assigned first because the NumEtape setter builds its caption from
			// nbEtapes, so the caption shows the new total.
			NbEtapes = nbEtapes;
			NumEtape = numEtape;
			Message = message;
		}
		#endregion

		#endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose call and only when
            // one was created.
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
			this.druidesColorExtenderProvider1 = new DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider();
			this.lblEtape = new System.Windows.Forms.Label();
			this.circularPB = new CircularProgressBar.CircularProgressBar();
			this.lblTitre = new System.Windows.Forms.Label();
			this.lblProcessus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblEtape
			// 
			this.lblEtape.AutoSize = true;
			this.lblEtape.BackColor = System.Drawing.Color.Transparent;
			this.lblEtape.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
			this.lblEtape.Location = new System.Drawing.Point(440, 13);
			this.lblEtape.Name = "lblEtape";
			this.lblEtape.Size = new System.Drawing.Size(0, 13);
			this.lblEtape.TabIndex = 1;
			// 
			// circularPB
			// 
			this.circularPB.AnimationFunction = WinFormAnimation.KnownAnimationFunctions.Liner;
			this.circularPB.AnimationSpeed = 500;
			this.circularPB.BackColor = System.Drawing.Color.Transparent;
			this.circularPB.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold);
			this.circularPB.ForeColor = System.Drawing.Color.Black;
			this.circularPB.InnerColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.circularPB.InnerMargin = 2;
			this.circularPB.InnerWidth = -1;
			this.circularPB.Location = new System.Drawing.Point(0, 2);
			this.circularPB.Margin = new System.Windows.Forms.Padding(0);
			this.circularPB.MarqueeAnimationSpeed = 2000;
			this.circularPB.Name = "circularPB";
			this.circularPB.OuterColor = System.Drawing.Color.Silver;
			this.circularPB.OuterMargin = -25;
			this.circularPB.OuterWidth = 26;
			this.circularPB.ProgressColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(161)))), ((int)(((byte)(224)))));
			this.circularPB.ProgressWidth = 4;
			this.circularPB.SecondaryFont = new System.Drawing.Font("Microsoft Sans Serif", 36F);
			this.circularPB.Size = new System.Drawing.Size(35, 35);
			this.circularPB.StartAngle = 270;
			this.circularPB.SubscriptColor = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(166)))), ((int)(((byte)(166)))));
			this.circularPB.SubscriptMargin = new System.Windows.Forms.Padding(10, -35, 0, 0);
			this.circularPB.SubscriptText = "";
			this.circularPB.SuperscriptColor = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(166)))), ((int)(((byte)(166)))));
			this.circularPB.SuperscriptMargin = new System.Windows.Forms.Padding(10, 35, 0, 0);
			this.circularPB.SuperscriptText = "";
			this.circularPB.TabIndex = 2;
			this.circularPB.Text = "0/0";
			this.circularPB.TextMargin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.circularPB.Value = 32;
			// 
			// lblTitre
			// 
			this.lblTitre.AutoSize = true;
			this.lblTitre.BackColor = System.Drawing.Color.Transparent;
			this.lblTitre.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
			this.lblTitre.Location = new System.Drawing.Point(40, 13);
			this.lblTitre.Name = "lblTitre";
			this.lblTitre.Size = new System.Drawing.Size(0, 13);
			this.lblTitre.TabIndex = 3;
			// 
			// lblProcessus
			// 
			this.lblProcessus.AutoSize = true;
			this.lblProcessus.BackColor = System.Drawing.Color.Transparent;
			this.lblProcessus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblProcessus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
			this.lblProcessus.Location = new System.Drawing.Point(365, 13);
			this.lblProcessus.Name = "lblProcessus";
			this.lblProcessus.Size = new System.Drawing.Size(73, 13);
			this.lblProcessus.TabIndex = 4;
			this.lblProcessus.Text = "Processus : ";
			// 
			// ucTextProgressBar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.lblProcessus);
			this.Controls.Add(this.lblTitre);
			this.Controls.Add(this.circularPB);
			this.Controls.Add(this.lblEtape);
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(88)))), ((int)(((byte)(112)))));
			this.Name = "ucTextProgressBar";
			this.Size = new System.Drawing.Size(720, 39);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

		#endregion

		private System.ComponentModel.IContainer components = null;
		private DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
		private System.Windows.Forms.Label lblEtape;
		private CircularProgressBar.CircularProgressBar circularPB;
		private System.Windows.Forms.Label lblTitre;
		private System.Windows.Forms.Label lblProcessus;
	}
}

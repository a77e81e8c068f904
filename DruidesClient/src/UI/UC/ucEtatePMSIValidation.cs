/*
 * Shows the validation state of one PMSI period in three captioned labels. After construction, a
 * caller awaits InitEtatePMSI, which asks the ValidSrv service for the status of the AnneePeriode
 * and FinessPmsi values held in DruidesInfos. It then writes the state and the two validation
 * dates into the value labels. The public properties keep their own values and are never read or
 * written by InitEtatePMSI.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Models;
using System.Runtime.CompilerServices;
using DruidesClient.Common;
using Newtonsoft.Json;

namespace DruidesClient.UI.UC
{
    public class ucEtatePMSIValidation : UserControl
    {

        /// <summary>
        /// Backing fields for the public properties; no code in this class assigns them.
        /// </summary>
        private DruidesClient.Models.EtatValidation etatValid;
        private string dateValidationArs;
        private string dateValidationEtab;
        #region Public Property
        /// <summary>
        /// Etat de la validation
        /// </summary>
        public Models.EtatValidation EtatValid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return etatValid;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                etatValid = value;
            }
        }
        public string DateValidationArs
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return dateValidationArs;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                dateValidationArs = value;
            }
        }
        public string DateValidationEtab
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return dateValidationEtab;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                dateValidationEtab = value;
            }
        }

        #endregion
        /// <summary>
        /// The labels only exist after InitializeComponent runs, so InitEtatePMSI must not be
        /// called before construction finishes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ucEtatePMSIValidation()
        {
            InitializeComponent();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task InitEtatePMSI()
        {
            // AnneePeriode and FinessPmsi are read at call time, so they must be set before this
            // method is awaited.
            ValidationStatut validationStatut = await Models.DruidesInfos.ValidSrv.GetEtatValidation(Models.DruidesInfos.AnneePeriode, Models.DruidesInfos.FinessPmsi);
            // With no status, every value label keeps the text it already had, which is empty on
            // the first call.
            if (validationStatut == null)
            {
                return;
            }
            EtatValidation etatValidation = Utils.ToEnum(validationStatut.Etat, EtatValidation.INDETERMINE);
            // Plusinfos is expected to be a JSON object whose keys match the DateValid property
            // names, for example {"hospitalValidationDate":"…","arsValidationDate":"…"}; a missing
            // key sets that label to empty text.
            var dateValid = JsonConvert.DeserializeObject<DateValid>(validationStatut.Plusinfos);
            // A JSON null literal yields a null object, and the date labels are then left
            // untouched.
            if (dateValid != null)
            {
                lblDateValidEtabValeur.Text = dateValid.hospitalValidationDate;
                lblDateValidArsValeur.Text = dateValid.arsValidationDate;
            }
            // Only the four listed states change the label, so any other state keeps its previous
            // text.
            switch (etatValidation)
            {
                case EtatValidation.INDETERMINE:
                    lblEtatValidationValeur.Text = "Indéterminé";
                    break;
                case EtatValidation.VALIDABLE:
                    lblEtatValidationValeur.Text = "Validable";
                    break;
                case EtatValidation.VALIDATED_ES:
                    lblEtatValidationValeur.Text = "Validé ES";
                    break;
                case EtatValidation.VALIDATED_ARS:
                    lblEtatValidationValeur.Text = "Validé ARS";
                    break;
            }
        }
        #region Designer

        /// <summary>
        /// Holds the ToolTip so that Dispose releases it along with the control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private Panel panel1;
        private Label lblDateValidArs;
        private Label lblDateValidEtab;
        private Label lblEtatValidation;
        private ToolTip InfoBulle;
        private Label lblDateValidEtabValeur;
        private Label lblDateValidArsValeur;
        private Label lblEtatValidationValeur;
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Target type for the Plusinfos JSON; each property name is the JSON key it receives.
        /// </summary>
        class DateValid
        {
            private string hospitalDate;
            private string arsDate;
            public string hospitalValidationDate
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return hospitalDate;
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    hospitalDate = value;
                }
            }
            public string arsValidationDate
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return arsDate;
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    arsDate = value;
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public DateValid()
            {
            }
        }
        /// <summary>
        /// Caption labels sit at x=4 and value labels at x=238, on rows at y=12, 40 and 68. The
        /// value labels start with no text and zero width, so AutoSize grows them when
        /// InitEtatePMSI fills them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            druidesColorExtenderProvider1 = new DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider();
            panel1 = new System.Windows.Forms.Panel();
            lblDateValidArs = new System.Windows.Forms.Label();
            lblDateValidEtab = new System.Windows.Forms.Label();
            lblEtatValidation = new System.Windows.Forms.Label();
            InfoBulle = new System.Windows.Forms.ToolTip(components);
            lblDateValidEtabValeur = new System.Windows.Forms.Label();
            lblDateValidArsValeur = new System.Windows.Forms.Label();
            lblEtatValidationValeur = new System.Windows.Forms.Label();
            panel1.SuspendLayout();
            SuspendLayout();
            panel1.BackColor = System.Drawing.Color.FromArgb(239, 240, 255);
            panel1.Controls.Add(lblEtatValidationValeur);
            panel1.Controls.Add(lblDateValidArsValeur);
            panel1.Controls.Add(lblDateValidEtabValeur);
            panel1.Controls.Add(lblDateValidArs);
            panel1.Controls.Add(lblDateValidEtab);
            panel1.Controls.Add(lblEtatValidation);
            panel1.ForeColor = System.Drawing.Color.FromArgb(95, 88, 112);
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(512, 90);
            panel1.TabIndex = 8;
            lblDateValidArs.AutoSize = true;
            lblDateValidArs.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblDateValidArs.Location = new System.Drawing.Point(4, 68);
            lblDateValidArs.Name = "lblDateValidArs";
            lblDateValidArs.Size = new System.Drawing.Size(134, 15);
            lblDateValidArs.TabIndex = 33;
            lblDateValidArs.Text = "Date Validation ARS :";
            lblDateValidEtab.AutoSize = true;
            lblDateValidEtab.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblDateValidEtab.Location = new System.Drawing.Point(4, 40);
            lblDateValidEtab.Name = "lblDateValidEtab";
            lblDateValidEtab.Size = new System.Drawing.Size(189, 15);
            lblDateValidEtab.TabIndex = 32;
            lblDateValidEtab.Text = "Date Validation Etablissement :";
            lblEtatValidation.AutoSize = true;
            lblEtatValidation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblEtatValidation.Location = new System.Drawing.Point(4, 12);
            lblEtatValidation.Name = "lblEtatValidation";
            lblEtatValidation.Size = new System.Drawing.Size(103, 15);
            lblEtatValidation.TabIndex = 31;
            lblEtatValidation.Text = "Etat Validation :";
            lblDateValidEtabValeur.AutoSize = true;
            lblDateValidEtabValeur.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblDateValidEtabValeur.Location = new System.Drawing.Point(238, 40);
            lblDateValidEtabValeur.Name = "lblDateValidEtabValeur";
            lblDateValidEtabValeur.Size = new System.Drawing.Size(0, 15);
            lblDateValidEtabValeur.TabIndex = 40;
            lblDateValidArsValeur.AutoSize = true;
            lblDateValidArsValeur.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblDateValidArsValeur.Location = new System.Drawing.Point(238, 68);
            lblDateValidArsValeur.Name = "lblDateValidArsValeur";
            lblDateValidArsValeur.Size = new System.Drawing.Size(0, 15);
            lblDateValidArsValeur.TabIndex = 41;
            lblEtatValidationValeur.AutoSize = true;
            lblEtatValidationValeur.Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblEtatValidationValeur.Location = new System.Drawing.Point(238, 12);
            lblEtatValidationValeur.Name = "lblEtatValidationValeur";
            lblEtatValidationValeur.Size = new System.Drawing.Size(0, 15);
            lblEtatValidationValeur.TabIndex = 42;
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panel1);
            Name = "ucEtatePMSIValidation";
            Size = new System.Drawing.Size(513, 91);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}

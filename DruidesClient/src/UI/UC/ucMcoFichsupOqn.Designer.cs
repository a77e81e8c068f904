namespace DruidesClient.UI.UC
{
    partial class ucMcoFichsupOqn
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

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private System.Windows.Forms.Button btnControler;
        private System.Windows.Forms.Button btnTraiter;
        private System.Windows.Forms.Button btnTransmettre;
        private System.Windows.Forms.Panel panelBoutons;
        private System.Windows.Forms.Panel panelMain;
        private ucTextProgressBar ucTextProgressBar1;
        private System.Windows.Forms.Button btnEtatePMSI;
        private System.Windows.Forms.PictureBox pbWait;
        private System.Windows.Forms.GroupBox gbRihnProd;
        private ucImportFichier ucImportFichierRihnProd;
        private System.Windows.Forms.GroupBox gbRihnDemand;
        private ucImportFichier ucImportFichierRihnDemand;
        private System.Windows.Forms.GroupBox gbPpco;
        private ucImportFichier ucImportFichierPpco;
        private System.Windows.Forms.GroupBox gbTAG;
        private ucImportFichier ucImportFichierPCR_TAG;
        private System.Windows.Forms.GroupBox gbVaccin;
        private ucImportFichier ucImportFichierVaccin;
        private System.Windows.Forms.GroupBox gbMonkeyPox;
        private ucImportFichier ucImportFichierMonkeyPox;
        private ucEtatTransmission ucEtatTransmissionRihnProd;
        private ucEtatTransmission ucEtatTransmissionRihnDemand;
        private ucEtatTransmission ucEtatTransmissionPCR_TAG;
        private ucEtatTransmission ucEtatTransmissionPPCO;
        private ucEtatTransmission ucEtatTransmissionVaccin;
        private ucEtatTransmission ucEtatTransmissionMonkeyPox;
        private System.Windows.Forms.Button btnExporter;
        private System.Windows.Forms.Button btnClearAll;
    }
}

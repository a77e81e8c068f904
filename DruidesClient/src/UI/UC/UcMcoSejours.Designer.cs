namespace DruidesClient.UI.UC
{
    partial class ucMcoSejours
    {

        #region Windows Form Designer generated code

        #endregion

        private System.Windows.Forms.RichTextBox txtbxLogging;
        private System.Windows.Forms.Panel basicPanel;
        private System.Windows.Forms.Panel settingDockPanel;
        private System.Windows.Forms.FlowLayoutPanel flowPanelChp;
        private System.Windows.Forms.FlowLayoutPanel flowPanelCat;
    }
}

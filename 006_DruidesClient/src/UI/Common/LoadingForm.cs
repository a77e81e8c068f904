// Written for the build from its callers (MCO screens): the waiting window shown during a long step (callers close it).
using System.Drawing;
using System.Windows.Forms;

namespace DruidesClient.UI
{
    public partial class LoadingForm : Form
    {
        public LoadingForm()
        {
            Text = "Traitement en cours...";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ClientSize = new Size(320, 60);
            Controls.Add(new Label { Text = "Traitement en cours, veuillez patienter...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}

// Written for the build from its caller (DruidesUI "A propos" button): shows the title and version settings.
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace DruidesClient.UI
{
    public class AProposUI : Form
    {
        public AProposUI()
        {
            Text = "A propos";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 150);
            var s = ConfigurationManager.AppSettings;
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter,
                Text = $"{s["TitreFenetre"]}\nVersion application : {s["DruidesVersion"]}\nVersion exécutable : {s["versionExe"]}\nDonnées : {s["AnneeDonnees"]}"
            });
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}

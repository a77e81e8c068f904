// Written for the build from its caller (ConnexionUI parameters link): edits the connection and proxy settings
// of the transmission client (EPOPClientConfiguration, saved in the user's application data).
using System;
using System.Drawing;
using System.Windows.Forms;
using MsTransmit.Transmit;

namespace DruidesClient.UI
{
    public class ParamConnexionUI : Form
    {
        public string login { get; set; }
        public string pwd { get; set; }

        private readonly EPOPClientConfiguration config = new EPOPClientConfiguration();
        private readonly CheckBox cbProxy = new CheckBox { Text = "Utiliser un proxy", AutoSize = true };
        private readonly TextBox tbProxyHost = new TextBox { Width = 220 };
        private readonly NumericUpDown nudProxyPort = new NumericUpDown { Maximum = 65535, Width = 80 };
        private readonly CheckBox cbAuth = new CheckBox { Text = "Authentification proxy", AutoSize = true };
        private readonly TextBox tbProxyUser = new TextBox { Width = 220 };
        private readonly TextBox tbProxyPwd = new TextBox { Width = 220, UseSystemPasswordChar = true };

        public ParamConnexionUI()
        {
            Text = "Paramètres de connexion";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            var grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            void Ligne(string libelle, Control c) { grid.Controls.Add(new Label { Text = libelle, AutoSize = true, Anchor = AnchorStyles.Left }); grid.Controls.Add(c); }
            Ligne("", cbProxy);
            Ligne("Hôte", tbProxyHost);
            Ligne("Port", nudProxyPort);
            Ligne("", cbAuth);
            Ligne("Utilisateur", tbProxyUser);
            Ligne("Mot de passe", tbProxyPwd);
            var btnSystem = new Button { Text = "Proxy du système", AutoSize = true };
            var btnOk = new Button { Text = "Enregistrer", AutoSize = true };
            var btnCancel = new Button { Text = "Annuler", AutoSize = true, DialogResult = DialogResult.Cancel };
            var boutons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            boutons.Controls.AddRange(new Control[] { btnCancel, btnOk, btnSystem });
            Controls.Add(grid);
            Controls.Add(boutons);
            ClientSize = new Size(380, 260);
            CancelButton = btnCancel;
            cbProxy.CheckedChanged += (s, e) => Activer();
            cbAuth.CheckedChanged += (s, e) => Activer();
            btnSystem.Click += (s, e) => { config.ChargerAvecProxySystem(); Afficher(); };
            btnOk.Click += (s, e) => Enregistrer();
            Afficher();
        }

        private void Afficher()
        {
            cbProxy.Checked = config.UseProxy;
            tbProxyHost.Text = config.ProxyHost;
            nudProxyPort.Value = Math.Max(0, Math.Min(65535, config.ProxyPort));
            cbAuth.Checked = config.UseProxyAutentification;
            tbProxyUser.Text = config.ProxyUser;
            tbProxyPwd.Text = config.ProxyPassword;
            Activer();
        }

        private void Activer()
        {
            tbProxyHost.Enabled = nudProxyPort.Enabled = cbAuth.Enabled = cbProxy.Checked;
            tbProxyUser.Enabled = tbProxyPwd.Enabled = cbProxy.Checked && cbAuth.Checked;
        }

        private void Enregistrer()
        {
            try
            {
                config.UseProxy = cbProxy.Checked;
                config.ProxyHost = tbProxyHost.Text.Trim();
                config.ProxyPort = (int)nudProxyPort.Value;
                config.UseProxyAutentification = cbAuth.Checked;
                config.ProxyUser = tbProxyUser.Text;
                config.ProxyPassword = tbProxyPwd.Text;
                if (!string.IsNullOrEmpty(login)) config.EpmsiUser = login;
                if (!string.IsNullOrEmpty(pwd)) config.EpmsiPassword = pwd;
                config.SaveToFile();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}

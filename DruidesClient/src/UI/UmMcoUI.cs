// Written for the build from its callers (UM buttons of the MCO screens): edits the units (UM) file through
// UmMcoSrv and exports it; FichierExport holds the exported file, empty when nothing was exported.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DruidesClient.Models;
using DruidesClient.Services;

namespace DruidesClient.UI
{
    public class UmMcoUI : Form
    {
        public string FichierExport { get; private set; } = string.Empty;

        private readonly UmMcoSrv _service = new UmMcoSrv();
        private readonly BindingList<UmMco> _liste = new BindingList<UmMco> { AllowNew = true };
        private readonly DataGridView gwUm = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = true, AllowUserToAddRows = true };
        private readonly string _fichierUm;

        public UmMcoUI(string fichierUm)
        {
            _fichierUm = fichierUm;
            Text = "Gestion des unités médicales";
            Size = new Size(900, 500);
            StartPosition = FormStartPosition.CenterParent;
            var boutons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            var btnQuitter = new Button { Text = "Quitter", AutoSize = true, DialogResult = DialogResult.Cancel };
            var btnExporter = new Button { Text = "Exporter", AutoSize = true };
            var btnControler = new Button { Text = "Contrôler", AutoSize = true };
            var btnSupprimer = new Button { Text = "Supprimer", AutoSize = true };
            boutons.Controls.AddRange(new Control[] { btnQuitter, btnExporter, btnControler, btnSupprimer });
            Controls.Add(gwUm);
            Controls.Add(boutons);
            CancelButton = btnQuitter;
            btnSupprimer.Click += (s, e) => { if (gwUm.CurrentRow?.DataBoundItem is UmMco um) _liste.Remove(um); };
            btnControler.Click += (s, e) => Controler();
            btnExporter.Click += (s, e) => Exporter();
            Load += (s, e) => Charger();
        }

        private void Charger()
        {
            try
            {
                // the check of each line reads the facility's geographic FINESS list
                _service.ListFinessGeo(DruidesInfos.FinessPmsi);
                if (File.Exists(_fichierUm))
                    foreach (var um in _service.ImporterFichierUM(_fichierUm)) _liste.Add(um);
                gwUm.DataSource = _liste;
                if (gwUm.Columns["Id"] != null) gwUm.Columns["Id"].Visible = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Checks every line against the others; true when no line has an error.</summary>
        private bool Controler()
        {
            gwUm.EndEdit();
            var lignes = _liste.ToList();
            bool ok = true;
            for (int i = 0; i < lignes.Count; i++)
            {
                var erreurs = new System.Collections.Generic.List<string>();
                _service.ControlerChampsUM(lignes[i], lignes, i + 1, ref erreurs);
                lignes[i].PourAffichageErreur = string.Join(" ; ", erreurs);
                ok &= erreurs.Count == 0;
            }
            gwUm.Refresh();
            return ok;
        }

        private void Exporter()
        {
            if (!Controler())
            {
                MessageBox.Show("Des lignes comportent des erreurs.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            using (var dlg = new SaveFileDialog { Title = "Fichier UM", Filter = "Fichier UM (*.txt)|*.txt|Tous les fichiers (*.*)|*.*", FileName = File.Exists(_fichierUm) ? Path.GetFileName(_fichierUm) : "UM_" + DruidesInfos.FinessPmsi + ".txt" })
            {
                if (File.Exists(_fichierUm)) dlg.InitialDirectory = Path.GetDirectoryName(_fichierUm);
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                try
                {
                    _service.Exporter(dlg.FileName, _liste.ToList());
                    FichierExport = dlg.FileName;
                    DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    FichierExport = string.Empty;
                    MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}

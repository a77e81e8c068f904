// Written for the build from its callers: the file chooser row (tick box, title, path box, browse, edit
// and clear buttons) placed on every MCO screen. The chosen path is kept per file type, field, status
// and category through ImportFichierSrv.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DruidesClient.Models;
using DruidesClient.Services;

namespace DruidesClient.UI.UC
{
    public class ucImportFichier : UserControl
    {
        public CheckBox cbFic = new CheckBox { AutoSize = true, Location = new Point(3, 6) };
        public TextBox txtFichierImport = new TextBox { Location = new Point(22, 24), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private readonly Label lblTitre = new Label { AutoSize = true, Location = new Point(20, 6) };
        private readonly Button btnSelectFichier = new Button { Text = "...", Size = new Size(28, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
        private readonly Button btnEdit = new Button { Text = "E", Size = new Size(28, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right, Visible = false };
        public readonly Button btnClear = new Button { Text = "X", Size = new Size(28, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right, Name = "btnClear" };

        public event EventHandler btnSelectFichierClick;
        public event EventHandler btnClearClick;
        public event EventHandler btnEditClick;

        public TypeFichier TypeFichier { get; set; }
        public TypeSelection TypeSelection { get; set; }
        public ImportFichier ImportFichierEnCours { get; set; }

        public string TitreFichier { get => lblTitre.Text; set => lblTitre.Text = value; }
        public string NomFichier { get => txtFichierImport.Text; set => txtFichierImport.Text = value ?? string.Empty; }
        private bool _edition, _caseACocher = true;
        public bool EditionFichier { get => _edition; set { _edition = btnEdit.Visible = value; Placer(); } }
        public bool CaseACocherFichier { get => _caseACocher; set => _caseACocher = cbFic.Visible = value; }

        public ucImportFichier()
        {
            Size = new Size(500, 52);
            Controls.AddRange(new Control[] { cbFic, lblTitre, txtFichierImport, btnSelectFichier, btnEdit, btnClear });
            btnSelectFichier.Click += (s, e) => { if (Choisir()) btnSelectFichierClick?.Invoke(this, e); };
            btnClear.Click += (s, e) => { NomFichier = string.Empty; btnClearClick?.Invoke(this, e); };
            btnEdit.Click += (s, e) => btnEditClick?.Invoke(this, e);
            Resize += (s, e) => Placer();
            Placer();
        }

        private void Placer()
        {
            int x = Width - 3;
            foreach (Button b in new[] { btnClear, btnEdit, btnSelectFichier })
                if (b != btnEdit || _edition) { x -= b.Width + 2; b.Location = new Point(x, 23); }
            txtFichierImport.Width = Math.Max(40, x - txtFichierImport.Left - 4);
        }

        /// <summary>Opens the file or folder dialog from the current path; true when a path was chosen.</summary>
        private bool Choisir()
        {
            if (TypeSelection == TypeSelection.DOSSIER)
            {
                using (var dlg = new FolderBrowserDialog { Description = TitreFichier })
                {
                    if (Directory.Exists(NomFichier)) dlg.SelectedPath = NomFichier;
                    if (dlg.ShowDialog(this) != DialogResult.OK) return false;
                    NomFichier = dlg.SelectedPath;
                }
            }
            else
            {
                using (var dlg = new OpenFileDialog { Title = TitreFichier, CheckFileExists = true })
                {
                    if (File.Exists(NomFichier)) dlg.InitialDirectory = Path.GetDirectoryName(NomFichier);
                    if (dlg.ShowDialog(this) != DialogResult.OK) return false;
                    NomFichier = dlg.FileName;
                }
            }
            EnregitrerFichierImport();
            return true;
        }

        private ImportFichier Courant()
        {
            if (ImportFichierEnCours == null || ImportFichierEnCours.TypeFichierImport != TypeFichier)
                ImportFichierEnCours = new ImportFichierSrv().ChargerParTypeFichier(TypeFichier, DruidesInfos.champSelect, DruidesInfos.statutSelect, DruidesInfos.categorieSelect);
            return ImportFichierEnCours;
        }

        /// <summary>Reloads the path stored for this file type in the current field, status and category.</summary>
        public void ChargerNomFichier()
        {
            ImportFichierEnCours = null;
            NomFichier = Courant().NomFichierImport;
        }

        /// <summary>Stores the displayed path for this file type.</summary>
        public void EnregitrerFichierImport()
        {
            var obj = Courant();
            obj.NomFichierImport = NomFichier;
            new ImportFichierSrv().Enregistrer(ref obj);
            ImportFichierEnCours = obj;
        }

        /// <summary>Stores whether the file is ticked for processing.</summary>
        public void EnregistrerCoche(bool coche)
        {
            var obj = Courant();
            obj.Coche = coche;
            new ImportFichierSrv().Enregistrer(ref obj);
            ImportFichierEnCours = obj;
        }
    }
}

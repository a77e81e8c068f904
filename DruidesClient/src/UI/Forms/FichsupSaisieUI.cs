// Written for the build from their callers (edit buttons of the supplementary-file screens): the entry forms
// for Lactarium, SMUR, USMP, RIH-N producer and requester, PCR/TAG and vaccine records. Each lists the
// records its service keeps, lets them be edited, added and deleted, and exports the file of the current
// period; FichierExport holds the exported file, empty when nothing was exported.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DruidesClient.Models;
using DruidesClient.Services;

namespace DruidesClient.UI
{
    public class FichsupSaisieUI<T> : frmBase where T : class, new()
    {
        public string FichierExport { get; set; } = string.Empty;
        public Statuts statut { get; set; }

        private readonly string _libelle;
        private readonly Func<List<T>> _charger;
        private readonly Action<T> _enregistrer;
        private readonly Action<long> _supprimer;
        private readonly Func<string, string, string, int> _exporter;
        private readonly Func<T, long> _id;
        private readonly Action<Statuts, string> _publier;
        private readonly Func<T> _nouveau;
        private readonly BindingList<T> _liste = new BindingList<T> { AllowNew = true };
        private readonly HashSet<T> _modifies = new HashSet<T>();
        private readonly DataGridView gwFichSup = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = true, AllowUserToAddRows = true, Name = "gwFichSup" };

        protected FichsupSaisieUI(string libelle, Func<List<T>> charger, Action<T> enregistrer, Action<long> supprimer,
            Func<string, string, string, int> exporter, Func<T, long> id, Action<Statuts, string> publier, Func<T> nouveau)
        {
            _libelle = libelle; _charger = charger; _enregistrer = enregistrer; _supprimer = supprimer;
            _exporter = exporter; _id = id; _publier = publier; _nouveau = nouveau;
            Text = "Saisie " + libelle;
            Size = new Size(1000, 560);
            StartPosition = FormStartPosition.CenterParent;
            var lblSousTitre = new Label { Dock = DockStyle.Top, Height = 22, TextAlign = ContentAlignment.MiddleCenter,
                Text = "Finess : " + DruidesInfos.FinessPmsi + "  Année : " + DruidesInfos.Annee + "  Période : " + DruidesInfos.Periode };
            var boutons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            var btnQuitter = new Button { Text = "Quitter", AutoSize = true, DialogResult = DialogResult.Cancel };
            var btnExporter = new Button { Text = "Exporter", AutoSize = true };
            var btnEnregistrer = new Button { Text = "Enregistrer", AutoSize = true };
            var btnSupprimer = new Button { Text = "Supprimer", AutoSize = true };
            boutons.Controls.AddRange(new Control[] { btnQuitter, btnExporter, btnEnregistrer, btnSupprimer });
            Controls.Add(gwFichSup);
            Controls.Add(lblSousTitre);
            Controls.Add(boutons);
            CancelButton = btnQuitter;
            gwFichSup.CellValueChanged += (s, e) => { if (e.RowIndex >= 0 && gwFichSup.Rows[e.RowIndex].DataBoundItem is T o) _modifies.Add(o); };
            // a new row carries Id -1, which the services insert, and the file type the export selects on
            _liste.AddingNew += (s, e) => { var o = _nouveau(); _modifies.Add(o); e.NewObject = o; };
            btnSupprimer.Click += (s, e) => Supprimer();
            btnEnregistrer.Click += (s, e) => Enregistrer();
            btnExporter.Click += (s, e) => Exporter();
            Load += (s, e) => Charger();
        }

        private void Charger()
        {
            try
            {
                _liste.Clear();
                foreach (var o in _charger()) _liste.Add(o);
                _modifies.Clear();
                gwFichSup.DataSource = _liste;
                foreach (var col in new[] { "Id", "TypeFichier" })
                    if (gwFichSup.Columns[col] != null) gwFichSup.Columns[col].Visible = false;
            }
            catch (Exception ex) { AfficherErreur(ex); }
        }

        private void Enregistrer()
        {
            try
            {
                gwFichSup.EndEdit();
                foreach (var o in _modifies) if (_liste.Contains(o)) _enregistrer(o);
                Charger();
            }
            catch (Exception ex) { AfficherErreur(ex); }
        }

        private void Supprimer()
        {
            if (!(gwFichSup.CurrentRow?.DataBoundItem is T o)) return;
            if (MessageBox.Show("Supprimer la ligne sélectionnée ?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            try
            {
                if (_id(o) > 0) _supprimer(_id(o));
                _liste.Remove(o);
                _modifies.Remove(o);
            }
            catch (Exception ex) { AfficherErreur(ex); }
        }

        private void Exporter()
        {
            if (_modifies.Count > 0) Enregistrer();
            using (var dlg = new SaveFileDialog { Title = "Choix du fichier " + _libelle, InitialDirectory = DruidesInfos.RepTravailFiness,
                FileName = _libelle.Replace(' ', '_') + "_" + DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + ".txt",
                Filter = "Fichier texte (*.txt)|*.txt|Tous les fichiers (*.*)|*.*" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                try
                {
                    int nbLignes = _exporter(dlg.FileName, DruidesInfos.Periode, DruidesInfos.Annee);
                    FichierExport = dlg.FileName;
                    _publier(statut, FichierExport);
                    MessageBox.Show(string.Format("{0} ligne(s) exportée(s) pour la période {1}/{2}", nbLignes, DruidesInfos.Periode, DruidesInfos.Annee), "Export " + _libelle + " terminé", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    FichierExport = "";
                    AfficherErreur(ex);
                }
            }
        }
    }

    public class LactariumUI : FichsupSaisieUI<Lactarium>
    {
        public LactariumUI(string filename) : this(new LactariumSrv()) { }
        private LactariumUI(LactariumSrv s) : base("Lactarium", s.ChargerListe, s.Enregistrer, s.SupprimerParId, s.Exporter, o => o.Id,
            (st, f) => { if (st == Statuts.DGF) McoInfos.Fichsup.FichierLactarium = f; }, () => new Lactarium { Id = -1, TypeFichier = LactariumSrv.TYPE_FICHIER }) { }
    }

    public class SMUR_UI : FichsupSaisieUI<SMUR>
    {
        public SMUR_UI(string filename) : this(new SMURSrv()) { }
        private SMUR_UI(SMURSrv s) : base("SMUR", s.ChargerListe, s.Enregistrer, s.SupprimerParId, s.Exporter, o => o.Id,
            (st, f) => { if (st == Statuts.DGF) McoInfos.Fichsup.FichierSmur = f; }, () => new SMUR { Id = -1, TypeFichier = SMURSrv.TYPE_FICHIER }) { }
    }

    public class USMP_UI : FichsupSaisieUI<USMP>
    {
        public USMP_UI(string filename) : this(new USMPSrv()) { }
        private USMP_UI(USMPSrv s) : base("USMP", s.ChargerListe, s.Enregistrer, s.SupprimerParId, s.Exporter, o => o.Id,
            (st, f) => { if (st == Statuts.DGF) McoInfos.Fichsup.FichierUsmp = f; }, () => new USMP { Id = -1, TypeFichier = USMPSrv.TYPE_FICHIER }) { }
    }

    public class RIHN_ProdUI : FichsupSaisieUI<RIHN_Prod>
    {
        public RIHN_ProdUI(string filename) : this(new RIHN_ProdSrv()) { }
        private RIHN_ProdUI(RIHN_ProdSrv s) : base("RIHN Producteur", s.ChargerListe, s.Enregistrer, s.SupprimerParId, s.Exporter, o => o.Id,
            (st, f) => { if (st == Statuts.DGF) McoInfos.Fichsup.FichierRihnProducteur = f; else McoInfos.FichsupOqn.FichierRihnProducteur = f; }, () => new RIHN_Prod { Id = -1, TypeFichier = RIHN_ProdSrv.TYPE_FICHIER }) { }
    }

    public class RIHN_DemandUI : FichsupSaisieUI<RIHN_Demand>
    {
        public RIHN_DemandUI(string filename) : this(new RIHN_DemandSrv()) { }
        private RIHN_DemandUI(RIHN_DemandSrv s) : base("RIHN Demandeur", s.ChargerListe, s.Enregistrer, s.SupprimerParId, s.Exporter, o => o.Id,
            (st, f) => { if (st == Statuts.DGF) McoInfos.Fichsup.FichierRihnDemandeur = f; else McoInfos.FichsupOqn.FichierRihnDemandeur = f; }, () => new RIHN_Demand { Id = -1, TypeFichier = RIHN_DemandSrv.TYPE_FICHIER }) { }
    }

    public class PCR_TAG_UI : FichsupSaisieUI<PCR_TAG>
    {
        public PCR_TAG_UI(string filename) : this(new PCR_TAGSrv()) { }
        private PCR_TAG_UI(PCR_TAGSrv s) : base("PCR TAG", s.ChargerListe, s.Enregistrer, s.SupprimerParId, s.Exporter, o => o.Id,
            (st, f) => { if (st == Statuts.DGF) McoInfos.Fichsup.FichierPcr = f; else McoInfos.FichsupOqn.FichierPcr = f; }, () => new PCR_TAG { Id = -1 }) { }
    }

    public class VaccinUI : FichsupSaisieUI<Vaccin>
    {
        public VaccinUI(string filename) : this(new VaccinSrv()) { }
        private VaccinUI(VaccinSrv s) : base("Vaccin", s.ChargerListe, s.Enregistrer, s.SupprimerParId, s.Exporter, o => o.Id,
            (st, f) => { if (st == Statuts.DGF) McoInfos.Fichsup.FichierVaccin = f; else McoInfos.FichsupOqn.FichierVaccin = f; }, () => new Vaccin { Id = -1 }) { }
    }
}

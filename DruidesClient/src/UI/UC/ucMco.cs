// Written for the build from its callers (DruidesUI): the MCO tab. A left list (panelProcess /
// ucMcoStatementList) holds one button per category with its transmission state, the rest of the tab shows
// the category control chosen (panelMain / uc<Categorie>MCO, under a bar of its transmission states
// ucBtnAccueil / ucBtnTransmission* / ucEtatTransmission*); controls are named as DruidesUI looks them up.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DruidesClient.Models;

namespace DruidesClient.UI.UC
{
    public class ucMco : UserControl
    {
        public ucMcoEval ucMcoEval1 = new ucMcoEval { Name = "ucMcoEval1", Dock = DockStyle.Top };
        public Panel pnlAge = new Panel { Name = "pnlAge", Height = 24, Dock = DockStyle.Top, Enabled = false };
        public Label lblAge = new Label { Name = "lblAge", Text = "Age", AutoSize = true };
        public Panel pnlCasemix = new Panel { Name = "pnlCasemix", Height = 24, Dock = DockStyle.Top, Enabled = false };
        public Label lblCasemix = new Label { Name = "lblCasemix", Text = "Casemix", AutoSize = true };
        public ucMcoFichsup ucMcoFichsup1;
        public ucMcoFichsupOqn ucMcoFichsupOqn1;

        private readonly Panel panelProcess = new Panel { Name = "panelProcess", Dock = DockStyle.Left, Width = 290 };
        private readonly FlowLayoutPanel ucMcoStatementList = new FlowLayoutPanel { Name = "ucMcoStatementList", Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        private readonly Panel panelMain = new Panel { Name = "panelMain", Dock = DockStyle.Fill, AutoScroll = true };
        private readonly Label lblMeta = new Label { Name = "lblMeta", Dock = DockStyle.Top, Height = 22, TextAlign = ContentAlignment.MiddleLeft };
        private readonly Dictionary<Categories, Control> _categories = new Dictionary<Categories, Control>();
        private readonly Dictionary<Categories, Control> _hotes = new Dictionary<Categories, Control>();
        private static readonly string[] etatsFichsup = { "Rihn", "RihnBis", "Lac", "LacPpco", "LacSmur", "LacUsmp", "LacPcr", "LacVaccination", "LacMonkeyPox" };
        private static readonly string[] etatsFichsupOqn = { "Rihn", "RihnBis", "LacPpco", "LacPcr", "LacVaccination", "LacMonkeyPox" };
        private Categories _courante = Categories.AUCUNE;

        public ucMco()
        {
            ucMcoFichsup1 = new ucMcoFichsup { Name = "ucMcoFichsup1" };
            ucMcoFichsupOqn1 = new ucMcoFichsupOqn { Name = "ucMcoFichsupOqn1" };
            pnlAge.Controls.Add(lblAge);
            pnlCasemix.Controls.Add(lblCasemix);
            Ajouter(Categories.SEJOURS, "Séjours", new ucMcoSejours(), "ucEtatTransmissionSejour", "ucSejoursMCO", true, "");
            Ajouter(Categories.SEJOURS_LAMDA, "Séjours Lamda", new ucMcoSejoursLamda(), "ucEtatTransmissionSejourLamda", "ucSejoursLamdaMCO", true, "");
            Ajouter(Categories.RSFACE, "RSF-ACE", new ucMcoRsfAce(), "ucEtatTransmissionRsface", "ucRsfaceMCO", false, "");
            Ajouter(Categories.RSFACE_LAMDA, "RSF-ACE Lamda", new ucMcoRsfAceLamda(), "ucEtatTransmissionRsfaceLamda", "ucRsfaceLamdaMCO", false, "");
            var btnFichSup = Ajouter(Categories.FICHSUP, "Fichiers supplémentaires", ucMcoFichsup1, null, "ucFichsupMCO", true, etatsFichsup);
            btnFichSup.Controls.Add(new CheckBox { Name = "chkVetsion", AutoSize = true, Location = new Point(4, 8) });
            ucMcoStatementList.Controls.Add(ModePerso("checkBoxModePerso"));
            Ajouter(Categories.RSFOQN, "RSF OQN", new ucMcoRsfOqn(), "ucEtatTransmissionRsfoqn", "ucRsfoqnMCO", true, "");
            var btnFichSupOqn = Ajouter(Categories.FICHSUPOQN, "Fichiers supplémentaires OQN", ucMcoFichsupOqn1, null, "ucFichsupoqnMCO", true, etatsFichsupOqn);
            btnFichSupOqn.Name = "btnFichSupOqn";
            btnFichSupOqn.Controls.Add(new CheckBox { Name = "chkVetsion", AutoSize = true, Location = new Point(4, 8) });
            ucMcoStatementList.Controls.Add(ModePerso("checkBoxModePersoOqn"));
            panelProcess.Controls.Add(ucMcoStatementList);
            panelProcess.Controls.Add(pnlCasemix);
            panelProcess.Controls.Add(pnlAge);
            panelProcess.Controls.Add(ucMcoEval1);
            Controls.Add(panelMain);
            Controls.Add(lblMeta);
            Controls.Add(panelProcess);
        }

        private static Panel ModePerso(string nom)
        {
            var p = new Panel { Name = nom, Size = new Size(270, 24) };
            p.Controls.Add(new CheckBox { Name = "chkVetsion", Text = "Mode personnalisé", AutoSize = true, Location = new Point(4, 3) });
            return p;
        }

        /// <summary>Adds the category: its host in panelMain (the control under its bar of states, inside ucBtnAccueil
        /// when avecAccueil), and its button (with its state when nomEtat is given) in the left list.</summary>
        private Button Ajouter(Categories categorie, string libelle, Control uc, string nomEtat, string nomHote, bool avecAccueil, params string[] etats)
        {
            uc.Dock = DockStyle.Fill;
            _categories[categorie] = uc;
            var hote = new Panel { Name = nomHote, Dock = DockStyle.Fill, Visible = false };
            hote.Controls.Add(uc);
            Control barre = avecAccueil ? new FlowLayoutPanel { Name = "ucBtnAccueil", Dock = DockStyle.Top, AutoSize = true } : hote;
            foreach (var e in etats)
            {
                var entree = new Panel { Name = "ucBtnTransmission" + e, Size = new Size(280, 30), Dock = avecAccueil ? DockStyle.None : DockStyle.Top };
                entree.Controls.Add(new ucEtatTransmission { Name = "ucEtatTransmission" + e, TitreFichier = e.Length > 0 ? e : libelle, Dock = DockStyle.Fill });
                barre.Controls.Add(entree);
            }
            if (avecAccueil) hote.Controls.Add(barre);
            _hotes[categorie] = hote;
            panelMain.Controls.Add(hote);
            var btn = new Button { Name = categorie == Categories.FICHSUP ? "btnFichSup" : "btn" + categorie, Text = libelle, Size = new Size(270, 34) };
            btn.Click += (s, e) => Afficher(categorie);
            ucMcoStatementList.Controls.Add(btn);
            if (nomEtat != null)
                ucMcoStatementList.Controls.Add(new ucEtatTransmission { Name = nomEtat, TitreFichier = libelle });
            return btn;
        }

        /// <summary>Shows the category control and makes it the current field, status and category.</summary>
        private void Afficher(Categories categorie)
        {
            DruidesInfos.champSelect = Champs.MCO;
            DruidesInfos.statutSelect = categorie == Categories.RSFOQN || categorie == Categories.FICHSUPOQN ? Statuts.OQN : Statuts.DGF;
            DruidesInfos.categorieSelect = categorie;
            _courante = categorie;
            foreach (var kv in _hotes)
                kv.Value.Visible = kv.Key == categorie;
            if (categorie == Categories.FICHSUP) ucMcoFichsup1.RechargerLoad();
            else if (categorie == Categories.FICHSUPOQN) ucMcoFichsupOqn1.RechargerLoad();
        }

        public void RechargerLoad()
        {
            InitializeMeta();
            Afficher(_categories.ContainsKey(DruidesInfos.categorieSelect) ? DruidesInfos.categorieSelect : Categories.SEJOURS);
        }

        /// <summary>Shows the current category again so it reloads its files for the period now chosen.</summary>
        public void RechargerLoadCache()
        {
            InitializeMeta();
            if (!_hotes.TryGetValue(_courante, out var hote)) return;
            hote.Visible = false;
            Afficher(_courante);
        }

        public void InitializeMeta()
        {
            lblMeta.Text = "Finess : " + DruidesInfos.FinessPmsi + "   Année : " + DruidesInfos.Annee + "   Période : " + DruidesInfos.PeriodeLibelle;
        }

        public bool ValiderSaisies()
        {
            switch (_categories.TryGetValue(_courante, out var uc) ? uc : null)
            {
                case ucMcoSejours c: return c.ValiderSaisies();
                case ucMcoSejoursLamda c: return c.ValiderSaisies();
                case ucMcoRsfAce c: return c.ValiderSaisies();
                case ucMcoRsfAceLamda c: return c.ValiderSaisies();
                case ucMcoFichsup c: return c.ValiderSaisies();
                case ucMcoRsfOqn c: return c.ValiderSaisies();
                case ucMcoFichsupOqn c: return c.ValiderSaisies();
                default: return true;
            }
        }
    }

    /// <summary>The evaluation box of the MCO tab, with the check boxes DruidesUI colours.</summary>
    public class ucMcoEval : UserControl
    {
        public CheckBox chkEval = new CheckBox { Name = "chkEval", Text = "Evaluation", AutoSize = true };
        public CheckBox chkEval1 = new CheckBox { Name = "chkEval1", AutoSize = true };
        public CheckBox chkEval2 = new CheckBox { Name = "chkEval2", AutoSize = true };
        public CheckBox chkEval3 = new CheckBox { Name = "chkEval3", AutoSize = true };
        public CheckBox chkEval4 = new CheckBox { Name = "chkEval4", AutoSize = true };
        public CheckBox chkEval5 = new CheckBox { Name = "chkEval5", AutoSize = true };
        public CheckBox chkEval6 = new CheckBox { Name = "chkEval6", AutoSize = true };
        public CheckBox chkEval7 = new CheckBox { Name = "chkEval7", AutoSize = true };

        public ucMcoEval()
        {
            Height = 28;
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill };
            flow.Controls.AddRange(new Control[] { chkEval, chkEval1, chkEval2, chkEval3, chkEval4, chkEval5, chkEval6, chkEval7 });
            Controls.Add(flow);
        }
    }
}

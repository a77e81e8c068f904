/*
 * A data-entry form that lists, filters, edits, deletes, exports and duplicates PPCO records
 * through PPCOSrv. On Load the grid is filled from the service, and the entry mode is set to
 * LECTURE when rows exist or to VIDE when none do. _modeSaisie is the state every handler checks:
 * GererAcces turns it into enabled or visible controls, and InitialiserZonesSaisie either clears
 * the entry panel or copies _objCourant into it. _objCourant is the record the form is working on.
 * It is re-resolved by Id from _lstCourante whenever a grid row is selected, and btnValider_Click
 * writes it back through the service. Handlers set the mode first, then call GererAcces and
 * InitialiserZonesSaisie, because both read the mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using JR.Utils.GUI.Forms;
using DruidesClient.Models;
using DruidesClient.Services;
using DruidesClient.UI.DruidesColor;
using Equin.ApplicationFramework;
using SharedPorgMcoDgf;

namespace DruidesClient.UI
{
    public class PPCO_UI : frmBase
    {
        /// <summary>
        /// Path of the last XML file written by btnExporter_Click; it is reset to "" when the
        /// export throws.
        /// </summary>
        public string FichierExport
        {
            get { return _fichierExport; }
            set { _fichierExport = value; }
        }

        /// <summary>
        /// Decides which of McoInfos.Fichsup or McoInfos.FichsupOqn receives the export path; any
        /// other value stores it nowhere.
        /// </summary>
        public Statuts statut { get; set; }

        #region "Definition des variables"
        private string _fichierExport;
        /// <summary>
        /// The current state (VIDE, LECTURE, CREATION, MODIFICATION, DUPLICATION). Only CREATION
        /// and MODIFICATION unlock the entry panel.
        /// </summary>
        private ModeSaisie _modeSaisie { get; set; }
        /// <summary>
        /// Every record loaded by _service.ChargerListe, unfiltered. The grid shows a filtered
        /// BindingListView over this list, and new records are appended to it after saving.
        /// </summary>
        private List<PPCO> _lstCourante;
        private PPCOSrv _service;
        /// <summary>
        /// The selected record, or during creation a placeholder with Id -1. It is null when the
        /// filters hide the previously selected record.
        /// </summary>
        private PPCO _objCourant;
        #endregion

        #region "Contrôles du formulaire"
        /// <summary>
        /// Name of the system message-box font, reused by every Font built in InitializeComponent
        /// so the controls share one face.
        /// </summary>
        private static readonly string policeFormulaire = SystemFonts.MessageBoxFont.Name;
        private IContainer components;
        private Label lblTitre;
        private Panel panelSaisie;
        private GroupBox gbEtabAutor;
        private Label lbl1;
        private DataGridView gwFichSup;
        private TextBox tbNbConsultTotal;
        private Label lbl3;
        private Button btnQuitter;
        private Button btnExporter;
        /// <summary>
        /// Period filter: index 0 means no filter, and indexes 1 to 12 keep the records whose
        /// Periode equals that number as a string.
        /// </summary>
        private ComboBox cbPeriodeFiltre;
        private Button btnCreer;
        private Button btnValider;
        private Button btnAnnuler;
        /// <summary>
        /// Keeps one error message per text box; ControlerSaisie refuses to save while any of them
        /// is non-empty.
        /// </summary>
        private ErrorProvider errorProvider;
        private Label lblSousTitre;
        private Button btnSupprimer;
        private Button btnModifier;
        private Label label1;
        private GroupBox gbFiltres;
        private Label label3;
        private Label label4;
        private TextBox tbFileActivepatients;
        private TextBox tbNbConsultSousCutanee;
        private Label label6;
        private TextBox tbNbConsultVoieIV;
        private Label label5;
        private GroupBox groupBox2;
        private Label label17;
        private GroupBox groupBox1;
        private Label label9;
        private Label label13;
        /// <summary>
        /// Period of the edited record: indexes 0 to 11 stand for periods "1" to "12", and index 12
        /// stands for an empty Periode.
        /// </summary>
        private ComboBox cbPeriode;
        private Panel panelBoutonEdition;
        private Label label2;
        private TextBox tbNbConsultInf30;
        private Label label11;
        private TextBox tbNbAutreAssitSoc;
        private TextBox tbNbAutrePharma;
        private Label label14;
        private Label label15;
        private TextBox tbNbAutreHorsProf;
        private TextBox tbNbAutreInfirmier;
        private Label label12;
        private TextBox tbNbAutreProf;
        private TextBox tbNbAutreMedecin;
        private Label label8;
        private Label label10;
        private TextBox tbNbAutreIntervTotal;
        private TextBox tbNbConsultSup120;
        private TextBox tbNbConsult60_120;
        private Label label7;
        private TextBox tbNbConsult30_60;
        private GroupBox groupBox3;
        private Label label21;
        private TextBox tbNbPatientSup5ans;
        private Label label20;
        private TextBox tbNbPatientSup1an;
        private TextBox tbNbPatient1erTrait;
        private Label label16;
        private TextBox tbNbPatient1erFois;
        private Label label18;
        private TextBox tbNbPatientTotal;
        private Label label19;
        private DruidesColorExtenderProvider druidesColorExtenderProvider1;
        /// <summary>
        /// Year filter, filled in Load with "", the current year and the year before; index 0
        /// disables the filter.
        /// </summary>
        private ComboBox cbAnneeFiltre;
        private Label label22;
        private Button btnDupliquer;
        #endregion



        #region "Constructeur"
        /// <summary>
        /// Fields are set before InitializeComponent so they already exist when designer-wired
        /// events fire. NeverBlink keeps the error icons still.
        /// </summary>
        public PPCO_UI(string filename)
        {
            _fichierExport = string.Empty;
            _lstCourante = new List<PPCO>();
            _service = new PPCOSrv();
            InitializeComponent();
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }
        #endregion



        #region "Événements du formulaire principal"

        private void PPCO_UI_Load(object sender, EventArgs e)
        {
            try
            {


                // The subtitle and the duplicate button both show the session's finess, year and
                // period from DruidesInfos.
                lblSousTitre.Text = "Finess : " + DruidesInfos.FinessPmsi + "  Année : " + DruidesInfos.Annee + "  Période : " + DruidesInfos.Periode;
                btnDupliquer.Text = "Dupliquer vers  " + DruidesInfos.Periode + "/" + DruidesInfos.Annee;


                // An empty session period leaves cbPeriode unselected. Period "0" maps to index
                // 12, and any other period N maps to N-1: "3" selects index 2. A non-numeric
                // period makes Convert.ToInt32 throw, and the catch below shows the error.
                if (DruidesInfos.Periode != string.Empty)
                {
                    if (Convert.ToInt32(DruidesInfos.Periode) == 0)
                    {
                        cbPeriode.SelectedIndex = 12; 
                    }
                    else
                    {
                        cbPeriode.SelectedIndex = Convert.ToInt32(DruidesInfos.Periode) - 1;
                    }
                   
                }


                // For a session year N the items are "", N and N-1. Setting SelectedIndex to 1
                // raises cbAnneeFiltre_SelectedIndexChanged, so RefreshGridView runs here over the
                // still-empty _lstCourante before the real load below.
                cbAnneeFiltre.Items.Add("");
                cbAnneeFiltre.Items.Add(DruidesInfos.Annee);
                cbAnneeFiltre.Items.Add((Convert.ToInt32(DruidesInfos.Annee) - 1).ToString());
               
                cbAnneeFiltre.SelectedIndex = 1;



                // This raises the period filter's handler once more. cbPeriode itself has no
                // handler, so setting it above refreshes nothing.
                cbPeriodeFiltre.SelectedIndex = 0;
                // on initialise les événements pour les masques de saisie
                tbFileActivepatients.Validated += ContolerSaisieNombre;
                tbNbConsultTotal.Validated += ContolerSaisieNombre;
                tbNbConsultVoieIV.Validated += ContolerSaisieNombre;
                tbNbConsultSousCutanee.Validated += ContolerSaisieNombre;
                tbNbConsultInf30.Validated += ContolerSaisieNombre;
                tbNbConsult30_60.Validated += ContolerSaisieNombre;
                tbNbConsult60_120.Validated += ContolerSaisieNombre;
                tbNbConsultSup120.Validated += ContolerSaisieNombre;
                tbNbAutreIntervTotal.Validated += ContolerSaisieNombre;
                tbNbAutreMedecin.Validated += ContolerSaisieNombre;
                tbNbAutrePharma.Validated += ContolerSaisieNombre;
                tbNbAutreInfirmier.Validated += ContolerSaisieNombre;
                tbNbAutreProf.Validated += ContolerSaisieNombre;
                tbNbAutreHorsProf.Validated += ContolerSaisieNombre;
                tbNbAutreAssitSoc.Validated += ContolerSaisieNombre;
                tbNbPatientTotal.Validated += ContolerSaisieNombre;
                tbNbPatient1erFois.Validated += ContolerSaisieNombre;
                tbNbPatient1erTrait.Validated += ContolerSaisieNombre;
                tbNbPatientSup1an.Validated += ContolerSaisieNombre;
                tbNbPatientSup5ans.Validated += ContolerSaisieNombre;
                

                // Loads the records now that both filters hold their starting values, so the first
                // real display is already filtered on the current year.
                RemplirGridView();
                
                // The mode must be known before GererAcces and the first row selection, which both
                // read it.
                if (gwFichSup.Rows.Count > 0)
                {
                    _modeSaisie = ModeSaisie.LECTURE;
                }
                else
                {
                    _modeSaisie = ModeSaisie.VIDE;
                } 
                
                GererAcces();
                
                // Selects the first row and fills the entry fields. With an empty grid this only
                // clears the fields.
                GrilleSelectionnerLigne(0);


            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }
        #endregion

        #region "Procédures et fonctions privées"
        /// <summary>
        /// Editing (CREATION or MODIFICATION) unlocks the entry panel and locks the grid, filters,
        /// export and duplicate. Every other mode does the reverse. Valider/Annuler are swapped
        /// with Creer/Modifier/Supprimer so only the buttons that fit the mode are shown.
        /// </summary>
        private void GererAcces()
        {
            bool etatVisuel = _modeSaisie == ModeSaisie.MODIFICATION ||
                              _modeSaisie == ModeSaisie.CREATION;
            panelSaisie.Enabled = etatVisuel;
            gwFichSup.Enabled = !etatVisuel;
            gbFiltres.Enabled = !etatVisuel;
                  
            btnExporter.Enabled = !etatVisuel;
            btnDupliquer.Enabled = !etatVisuel;


            btnValider.Visible = etatVisuel;
            btnAnnuler.Visible = etatVisuel;
            btnCreer.Visible = !etatVisuel;
            btnModifier.Visible = !etatVisuel;
            btnSupprimer.Visible = !etatVisuel;

        }

        /// <summary>
        /// Reloads the full list from the service, replacing any local additions, then rebuilds the
        /// filtered grid.
        /// </summary>
        private void RemplirGridView()
        {
            _lstCourante = _service.ChargerListe();
            RefreshGridView();
        }

        private void RefreshGridView()
        {
            try
            {
                // The sort column and direction are read before DataSource is set to null, because
                // rebinding drops the grid's sort.
                DataGridViewColumn columnSort = gwFichSup.SortedColumn;
                SortOrder sortOrder = gwFichSup.SortOrder;
                gwFichSup.DataSource = null;
                // A new view is built on each refresh, so filters and the later Id lookup always
                // work on the current _lstCourante.
                var gridView = new BindingListView<PPCO>(_lstCourante);

                // on gère le filtre 
                string periodesFiltre = cbPeriodeFiltre.SelectedIndex > 0 ? 
                    cbPeriodeFiltre.SelectedIndex == 13 ? "12" : cbPeriodeFiltre.SelectedIndex.ToString() : "";
                // SelectedItem is used as-is, so the filter value is the year string added in
                // Load.
                string AnneeFiltre = cbAnneeFiltre.SelectedIndex > 0 ? cbAnneeFiltre.SelectedItem.ToString() : "";
                

                // An empty filter string means no test on that field. Both tests must pass: with
                // period "5" and year N, only records whose Periode is "5" and whose Annee is N
                // stay.
                gridView.ApplyFilter(delegate (PPCO item)
                {
                    bool resultat = true;
                    if (periodesFiltre != "") resultat = resultat && item.Periode == periodesFiltre;
                    if (AnneeFiltre != "") resultat = resultat && item.Annee == AnneeFiltre;
                    return resultat;
                });

                gwFichSup.DataSource = gridView;

                // These columns must exist on PPCO; Columns["..."] returns null otherwise and the
                // next access throws.
                gwFichSup.Columns["Id"].Visible = false;
                gwFichSup.Columns["TypeFichier"].Visible = false;
              

                if (columnSort != null)
                {
                    // The column is looked up by name on the rebuilt grid. GrilleGererTri also
                    // reselects the current record after sorting.
                    GrilleGererTri(gwFichSup.Columns[columnSort.Name], sortOrder);
                }
                gwFichSup.Refresh();


                // Keeps the previous selection only if it is still visible under the new filter;
                // otherwise _objCourant becomes null.
                if (_objCourant != null)
                {
                    if (gridView.Count > 0)
                    {
                        _objCourant = gridView.FirstOrDefault(el => el.Id == _objCourant.Id);
                    }
                    else
                    {
                        _objCourant = null;
                    }
                }

                // A null _objCourant gives index -1, and GrilleSelectionnerLigne then falls back
                // to the grid's current row or row 0.
                GrilleSelectionnerLigne(GrilleTrouverIndex(_objCourant));
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// A negative index means "keep the current row, else row 0". The chosen row becomes
        /// current and selected, and _objCourant is resolved from _lstCourante by the row's Id. The
        /// entry fields are refilled even when the grid is empty.
        /// </summary>
        private void GrilleSelectionnerLigne(int ligneIndex)
        {
            try
            {
                if (gwFichSup.Rows.Count > 0)
                {
                    if (ligneIndex < 0)
                    {
                        if (gwFichSup.CurrentRow != null)
                        {
                            ligneIndex = gwFichSup.CurrentRow.Index;
                        }
                        else
                        {
                            ligneIndex = 0;
                        }
                    }

                    // Setting CurrentCell needs a visible cell; DataGridView throws if the cell at
                    // index 2 sits in a hidden column.
                    gwFichSup.CurrentCell = gwFichSup.Rows[ligneIndex].Cells[2];
                    gwFichSup.Rows[ligneIndex].Selected = true;

                    // _objCourant comes from _lstCourante, not from the view. Later edits in
                    // btnValider_Click therefore change the listed object itself.
                    _objCourant = _lstCourante.FirstOrDefault(el => el.Id == Convert.ToInt32(gwFichSup.Rows[ligneIndex].Cells["Id"].Value));

                }
                InitialiserZonesSaisie();
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Only Ascending keeps its direction; None and Descending both sort descending. The record
        /// is then looked up again because sorting moves rows.
        /// </summary>
        private void GrilleGererTri(DataGridViewColumn dataGridViewColumn, SortOrder sortOrder)
        {

            if (sortOrder == SortOrder.Ascending)
            {
                gwFichSup.Sort(dataGridViewColumn, ListSortDirection.Ascending);
            }
            else
            {
                gwFichSup.Sort(dataGridViewColumn, ListSortDirection.Descending);
            }
            GrilleSelectionnerLigne(GrilleTrouverIndex(_objCourant));
        }

        /// <summary>
        /// Scans every row and returns the index of the last row whose Id text matches. It returns
        /// -1 only for a null argument and 0 when no row matches.
        /// </summary>
        private int GrilleTrouverIndex(PPCO objRech)
        {
            try
            {
                if (objRech == null)
                    return -1;

                int index = 0;
                foreach (DataGridViewRow row in gwFichSup.Rows)
                {
                    if (row.Cells["Id"].Value.ToString() == objRech.Id.ToString())
                    {
                        index = row.Index;
                    }
                }

                return index;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// DUPLICATION matches neither branch, so the fields are left untouched while duplication
        /// is running.
        /// </summary>
        private void InitialiserZonesSaisie()
        {

            // gestion des zones de saisie
            if ((_objCourant == null) || (_modeSaisie == ModeSaisie.CREATION) || (_modeSaisie == ModeSaisie.VIDE))
            {
                // A new or empty entry starts blank, with the period preset to the session period
                // using the same mapping as in Load.
                ViderControles(panelSaisie, "");
                if (DruidesInfos.Periode != string.Empty)
                {
                    if (Convert.ToInt32(DruidesInfos.Periode) == 0)
                    {
                        cbPeriode.SelectedIndex = 12;
                    }
                    else
                    {
                        cbPeriode.SelectedIndex = Convert.ToInt32(DruidesInfos.Periode) - 1;
                    }
                }



            }
            else if (_modeSaisie == ModeSaisie.MODIFICATION || _modeSaisie == ModeSaisie.LECTURE)
            {
                // gestion du combo de la période 
                if (string.IsNullOrEmpty(_objCourant.Periode))
                {
                    cbPeriode.SelectedIndex = 12;
                }
                else
                {
                    cbPeriode.SelectedIndex = Convert.ToInt32(_objCourant.Periode) - 1;
                }

                
                tbFileActivepatients.Text = _objCourant.FileActive;
                tbNbConsultTotal.Text = _objCourant.NbConsultTotal;
                tbNbConsultVoieIV.Text = _objCourant.NbConsultVoieIV;
                tbNbConsultSousCutanee.Text = _objCourant.NbConsultSousCutanee;
                tbNbConsultInf30.Text = _objCourant.NbConsultInf30;
                tbNbConsult30_60.Text = _objCourant.NbConsult30_60;
                tbNbConsult60_120.Text = _objCourant.NbConsult60_120;
                tbNbConsultSup120.Text = _objCourant.NbConsultSup120;
                tbNbAutreIntervTotal.Text = _objCourant.NbAutreIntervTotal;
                tbNbAutreMedecin.Text = _objCourant.NbAutreMedecin;
                tbNbAutrePharma.Text = _objCourant.NbAutrePharma;
                tbNbAutreInfirmier.Text = _objCourant.NbAutreInfirmier;
                tbNbAutreProf.Text = _objCourant.NbAutreProf;
                tbNbAutreHorsProf.Text = _objCourant.NbAutreHorsProf;
                tbNbAutreAssitSoc.Text = _objCourant.NbAutreAssitSoc;
                tbNbPatientTotal.Text = _objCourant.NbPatientTotal;
                tbNbPatient1erFois.Text = _objCourant.NbPatient1erFois;
                tbNbPatient1erTrait.Text = _objCourant.NbPatient1erTrait;
                tbNbPatientSup1an.Text = _objCourant.NbPatientSup1an;
                tbNbPatientSup5ans.Text = _objCourant.NbPatientSup5ans;
            }

        }
        #endregion

        #region "Procédures de vérification de la saisie"

        /// <summary>
        /// Needs a non-null _objCourant whenever _lstCourante is not empty. It first rejects a
        /// second record for the same year and period, then requires that no text box carries an
        /// error.
        /// </summary>
        public bool ControlerSaisie()
        {
            try
            {
                bool valider = true;

                // on control qu'il n'existe pas déjà un enregistrement pour la même période
                foreach (PPCO ppco in _lstCourante)
                {
                    if (ppco.Annee == _objCourant.Annee)
                    {
                        // The combo index is turned back into a period string the same way
                        // btnValider_Click stores it. The Id test keeps the record being edited
                        // from matching itself, and creation uses Id -1 so that no stored record
                        // is excluded.
                        if (ppco.Periode == (cbPeriode.SelectedIndex == 12 ? "" : (cbPeriode.SelectedIndex + 1).ToString()) && (ppco.Id != _objCourant.Id))
                        {
                            JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Un enregistrement existe déjà pour cette période");
                            return false; // enregistrement existant, on sort
                        }
                    }
                }


                // &= evaluates every box without short-circuit. Errors exist only where
                // ContolerSaisieNombre ran on Validated, so untouched empty boxes pass.
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbFileActivepatients));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbConsultTotal));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbConsultVoieIV));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbConsultSousCutanee));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbConsultInf30));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbConsult30_60));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbConsult60_120));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbConsultSup120));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbAutreIntervTotal));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbAutreMedecin));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbAutrePharma));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbAutreInfirmier));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbAutreProf));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbAutreHorsProf));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbAutreAssitSoc));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbPatientTotal));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbPatient1erFois));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbPatient1erTrait));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbPatientSup1an));
                valider &= string.IsNullOrEmpty(errorProvider.GetError(tbNbPatientSup5ans));
              
                return valider;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs on Validated for the 20 number boxes wired in Load. The text is trimmed in place;
        /// an empty value clears the error, and anything else must match the pattern.
        /// </summary>
        private void ContolerSaisieNombre(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            textBox.Text = textBox.Text.Trim();
            if (!string.IsNullOrEmpty(textBox.Text))
            {
                // Accepts "0" or 1 to 10 digits without a leading zero: "42" passes, while "042",
                // "-1" and "4.2" set the error. Ten digits also matches the boxes' MaxLength.
                if (!Regex.IsMatch(textBox.Text, @"^([1-9]\d{0,9}|0)$"))
                {
                    errorProvider.SetError(textBox, "Veuillez saisir la valeur souhaitée.");
                    return;
                }
            }

            if (string.IsNullOrEmpty(textBox.Text))
            {
                textBox.Text = "";
            }
            errorProvider.SetError(textBox, null);
            return;
        }
        #endregion

        #region "Événement de la zone saisie"

        /// <summary>
        /// Saves only when ControlerSaisie passes; otherwise the form stays in its edit mode and
        /// the errors stay visible.
        /// </summary>
        private void btnValider_Click(object sender, EventArgs e)
        {

            try
            {

                if (ControlerSaisie())
                {


                    
                    errorProvider.Clear();
                    
                        if (_modeSaisie == ModeSaisie.CREATION || _modeSaisie == ModeSaisie.MODIFICATION)
                        {

                            // A fresh object is built on creation, or when nothing is selected. In
                            // MODIFICATION the selected object from _lstCourante is updated in
                            // place.
                            if ((_modeSaisie == ModeSaisie.CREATION) || (_objCourant == null))
                                _objCourant = new PPCO
                                {
                                    Id = -1,
                                    Annee = DruidesInfos.Annee,
                                   
                                };

                            _objCourant.TypeFichier = "2";
                            _objCourant.Finess = DruidesInfos.FinessPmsi;
                            _objCourant.Annee = DruidesInfos.Annee; 
                            // Reverse of the combo mapping: index 12 stores "", and index k stores
                            // k+1, so index 0 stores "1".
                            _objCourant.Periode  = cbPeriode.SelectedIndex  == 12 ? "" : (cbPeriode.SelectedIndex + 1).ToString();
                            _objCourant.FileActive = tbFileActivepatients.Text.Trim();
                            _objCourant.NbConsultTotal = tbNbConsultTotal.Text.Trim();
                            _objCourant.NbConsultVoieIV = tbNbConsultVoieIV.Text.Trim();
                            _objCourant.NbConsultSousCutanee = tbNbConsultSousCutanee.Text.Trim();
                            _objCourant.NbConsultInf30 = tbNbConsultInf30.Text.Trim();
                            _objCourant.NbConsult30_60 = tbNbConsult30_60.Text.Trim();
                            _objCourant.NbConsult60_120 = tbNbConsult60_120.Text.Trim();
                            _objCourant.NbConsultSup120 = tbNbConsultSup120.Text.Trim();
                            _objCourant.NbAutreIntervTotal = tbNbAutreIntervTotal.Text.Trim();
                            _objCourant.NbAutreMedecin = tbNbAutreMedecin.Text.Trim();
                            _objCourant.NbAutrePharma = tbNbAutrePharma.Text.Trim();
                            _objCourant.NbAutreInfirmier = tbNbAutreInfirmier.Text.Trim();
                            _objCourant.NbAutreProf = tbNbAutreProf.Text.Trim();
                            _objCourant.NbAutreHorsProf = tbNbAutreHorsProf.Text.Trim();
                            _objCourant.NbAutreAssitSoc = tbNbAutreAssitSoc.Text.Trim();
                            _objCourant.NbPatientTotal = tbNbPatientTotal.Text.Trim();
                            _objCourant.NbPatient1erFois = tbNbPatient1erFois.Text.Trim();
                            _objCourant.NbPatient1erTrait = tbNbPatient1erTrait.Text.Trim();
                            _objCourant.NbPatientSup1an = tbNbPatientSup1an.Text.Trim();
                            _objCourant.NbPatientSup5ans = tbNbPatientSup5ans.Text.Trim();

                        // Id -1 marks a record the service has not stored yet. After Enregistrer,
                        // its new key is read from DerniereSequence and the record is appended
                        // locally, so the grid shows it without a reload.
                        _service.Enregistrer(_objCourant);
                        if (_objCourant.Id == -1)
                        {
                            _objCourant.Id = _service.DerniereSequence();
                            _lstCourante.Add(_objCourant);
                        }

                        // LECTURE is set before the refresh so InitialiserZonesSaisie, reached
                        // through RefreshGridView, fills the fields from the saved record rather
                        // than clearing them.
                        _modeSaisie = ModeSaisie.LECTURE;
                        RefreshGridView();

                        }

                    // Repeated outside the inner if so that, whatever the mode was, the buttons
                    // return to their reading state.
                    _modeSaisie = ModeSaisie.LECTURE;
                    GererAcces();
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// In CREATION the placeholder from btnCreer is dropped by re-reading the grid's current
        /// row into _objCourant. Only after that is the mode set to LECTURE, so the fields show the
        /// selected record again.
        /// </summary>
        private void btnAnnuler_Click(object sender, EventArgs e)
        {
            try
            {
                if (_modeSaisie == ModeSaisie.CREATION)
                {
                    GrilleSelectionnerLigne(gwFichSup.Rows.Count <= 0 ? -1 : gwFichSup.CurrentRow.Index); // on s'assure de se positionner sur la ligne courante
                }
                _modeSaisie = ModeSaisie.LECTURE;
                InitialiserZonesSaisie();
                GererAcces();
                errorProvider.Clear();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// A placeholder with Id -1 and the session year becomes _objCourant, which ControlerSaisie
        /// needs for its duplicate check. CREATION is set first so GererAcces unlocks the panel and
        /// InitialiserZonesSaisie clears it.
        /// </summary>
        private void btnCreer_Click(object sender, EventArgs e)
        {
            try
            {
                _modeSaisie = ModeSaisie.CREATION;
                _objCourant = new PPCO
                {
                    Id = -1,
                    Annee = DruidesInfos.Annee
                    
                };
                GererAcces();
                InitialiserZonesSaisie();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btnModifier_Click(object sender, EventArgs e)
        {
            try
            {
                // With no selected record, the click does nothing and the mode stays unchanged.
                if (_objCourant != null)
                {
                    _modeSaisie = ModeSaisie.MODIFICATION;
                    GererAcces();
                    InitialiserZonesSaisie();
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void btnSupprimer_Click(object sender, EventArgs e)
        {
            try
            {
                if (gwFichSup.CurrentRow != null)
                {
                    // Cell 0 is read as the record key: a non-empty value is deleted through the
                    // service after confirmation, and an empty one is only removed from the grid.
                    if (gwFichSup.CurrentRow.Cells[0].Value.ToString() != string.Empty)
                    {
                        if (FlexibleMessageBox.Show("Confirmer la suppression d'un enregistrement ?", "Attention", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                        {
                            _service.SupprimerParId(Convert.ToInt64(gwFichSup.CurrentRow.Cells[0].Value));
                            
                            int index = gwFichSup.CurrentRow.Index;

                            gwFichSup.Rows.RemoveAt(gwFichSup.CurrentRow.Index);
                            // VIDE is set only when the grid empties. Otherwise the mode stays as
                            // it was, normally LECTURE, since the button is hidden while editing.
                            if (gwFichSup.Rows.Count == 0)
                            {
                                _modeSaisie = ModeSaisie.VIDE;
                            }

                            // The list is reloaded from the service, so the grid reflects what is
                            // stored rather than the local removal.
                            RemplirGridView();
                            // Selects the row above the deleted one: deleting index 3 selects 2.
                            // Deleting index 0 passes -1, which falls back to the current row or
                            // row 0.
                            GrilleSelectionnerLigne(gwFichSup.Rows.Count <= 0 ? -1 : index - 1);

                        }
                    }
                    else
                    {
                        gwFichSup.Rows.RemoveAt(gwFichSup.CurrentRow.Index);
                        if (gwFichSup.CurrentRow != null)
                            gwFichSup.CurrentRow.Selected = true;
                    }
                    
                
                }

            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }
        #endregion

        #region "Evenement des boutons principaux"

        /// <summary>
        /// The export covers the session period and year from DruidesInfos, not the grid filters.
        /// The file name defaults to PPCO_&lt;finess&gt;_&lt;year&gt;_&lt;period&gt;.xml in the
        /// finess working folder.
        /// </summary>
        private void btnExporter_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog openFileDialog = new SaveFileDialog();
                int nbLignes = 0;
                openFileDialog.Title = "Choix du fichier PPCO";
                openFileDialog.InitialDirectory = DruidesInfos.RepTravailFiness;
                openFileDialog.FileName = "PPCO_" + DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + ".xml";
                openFileDialog.Filter = "Fichier XML (*.xml)|*.xml;";
                openFileDialog.FilterIndex = 1;
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Exporter returns the number of lines written, which is shown in the
                    // confirmation message.
                    nbLignes = _service.Exporter(openFileDialog.FileName, DruidesInfos.Periode, DruidesInfos.Annee);

                    FichierExport = openFileDialog.FileName;
                  
                    if (statut == Statuts.DGF)
                        McoInfos.Fichsup.FichierPpco = FichierExport;
                    else if (statut == Statuts.OQN)
                        McoInfos.FichsupOqn.FichierPpco = FichierExport;

                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show(string.Format("{0} ligne(s) exportée(s) pour la période {1}/{2}", nbLignes, DruidesInfos.Periode, DruidesInfos.Annee), "Export PPCO terminé", MessageBoxButtons.OK, MessageBoxIcon.Information);


                }

            }
            catch (Exception ex)
            {
                FichierExport = "";
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Dispose is what closes the form here. While creating or modifying, it only closes after
        /// the user confirms abandoning the entry.
        /// </summary>
        private void btnQuitter_Click(object sender, EventArgs e)
        {
            try
            {
                if (_modeSaisie == ModeSaisie.CREATION || _modeSaisie == ModeSaisie.MODIFICATION)
                {
                    if (FlexibleMessageBox.Show("Confirmez-vous l'abandon de la saisie ?", "Abandon de la saisie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Dispose();
                    }

                }
                else
                {
                    Dispose();
                }
            }
            catch (Exception ex)
            {

                AfficherErreur(ex);
            }
        }
        #endregion

       
        /// <summary>
        /// DUPLICATION is set for the duration so GererAcces locks editing and
        /// InitialiserZonesSaisie leaves the fields alone. The finally block always restores
        /// LECTURE, whether the duplication ran, was cancelled or threw.
        /// </summary>
        private void btnDupliquer_Click(object sender, EventArgs e)
        {
            try
            {
                _modeSaisie = ModeSaisie.DUPLICATION;
               
                GererAcces();

                List<PeriodeCount> listPeriodeCount = _service.ChargerCountParPeriode();
                // The dialog opens only if ChargerCountParPeriode reports at least one year/period
                // other than the session's; otherwise there is no source to copy from.
                if (listPeriodeCount.Where(o => o.Annee != DruidesInfos.Annee 
                                                        || o.Periode != DruidesInfos.Periode).Count() > 0)
                {
                    DupliqueFichsupUI frmVarSup = new DupliqueFichsupUI();
                    frmVarSup.listPeriodeCount = listPeriodeCount;
                    frmVarSup.TypeFichsup = "Fichier PPCO";
                    frmVarSup.ShowDialog();
                    // A null PeriodeSelected means the dialog was closed without a choice, and
                    // nothing is duplicated.
                    if (frmVarSup.PeriodeSelected != null)
                    {
                       
                        _service.DupliquerParAnnePeriode(frmVarSup.PeriodeSelected.Periode, frmVarSup.PeriodeSelected.Annee);
                       
                        RemplirGridView(); 
                    }
                }
                else
                {
                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Aucune autre période disponible pour cette duplication", "Duplication PPCO");
                }

            }
            catch (Exception ex)
            {

                AfficherErreur(ex);
            }
            finally
            {
                _modeSaisie = ModeSaisie.LECTURE;
                GererAcces();
            }
            


        }

      

        #region "Evenement de la grille"
        /// <summary>
        /// Header clicks have RowIndex -1 and are ignored; any data cell selects its row and loads
        /// it into the fields.
        /// </summary>
        private void gwFichSup_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1)
                {
                    GrilleSelectionnerLigne(e.RowIndex);
                }
            }
            catch (Exception ex)
            {

                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Re-sorts the clicked column in the grid's current direction, then reselects _objCourant
        /// so the selection follows the record.
        /// </summary>
        private void gwFichSup_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (gwFichSup.SortOrder == SortOrder.Ascending)
                {
                    GrilleGererTri(gwFichSup.Columns[e.ColumnIndex], SortOrder.Ascending);
                }
                else
                {
                    GrilleGererTri(gwFichSup.Columns[e.ColumnIndex], SortOrder.Descending);
                }
            }
            catch (Exception ex)
            {

                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Wired to the period filter combo (cbPeriodeFiltre), not to cbPeriode; each change
        /// rebuilds the filtered view.
        /// </summary>
        private void cbPeriode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshGridView();
            }
            catch (Exception ex)
            {

                AfficherErreur(ex);
            }
        }

        private void cbAnneeFiltre_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshGridView();
            }
            catch (Exception ex)
            {

                AfficherErreur(ex);
            }
        }

        private void tbFinessFiltre_TextChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshGridView();
            }
            catch (Exception ex)
            {

                AfficherErreur(ex);
            }
        }

       

        #endregion

        #region "Code généré par le concepteur"

        /// <summary>
        /// components owns the ErrorProvider, so disposing it releases that provider along with the
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out every control and wires the buttons, the grid, the filter combos and
        /// Load. The Validated handlers on the number boxes are added in Load instead. cbPeriode is
        /// created disabled, so it stays read-only even when panelSaisie is enabled.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PPCO_UI));
            lblTitre = new Label();
            panelSaisie = new Panel();
            groupBox3 = new GroupBox();
            label21 = new Label();
            tbNbPatientSup5ans = new TextBox();
            label20 = new Label();
            tbNbPatientSup1an = new TextBox();
            tbNbPatient1erTrait = new TextBox();
            label16 = new Label();
            tbNbPatient1erFois = new TextBox();
            label18 = new Label();
            tbNbPatientTotal = new TextBox();
            label19 = new Label();
            cbPeriode = new ComboBox();
            groupBox2 = new GroupBox();
            label11 = new Label();
            tbNbAutreAssitSoc = new TextBox();
            tbNbAutrePharma = new TextBox();
            label14 = new Label();
            label15 = new Label();
            tbNbAutreHorsProf = new TextBox();
            tbNbAutreInfirmier = new TextBox();
            label12 = new Label();
            tbNbAutreProf = new TextBox();
            tbNbAutreMedecin = new TextBox();
            label8 = new Label();
            label10 = new Label();
            tbNbAutreIntervTotal = new TextBox();
            label17 = new Label();
            groupBox1 = new GroupBox();
            tbNbConsultSup120 = new TextBox();
            tbNbConsult60_120 = new TextBox();
            label7 = new Label();
            tbNbConsult30_60 = new TextBox();
            label2 = new Label();
            tbNbConsultInf30 = new TextBox();
            label9 = new Label();
            label13 = new Label();
            tbFileActivepatients = new TextBox();
            label3 = new Label();
            gbEtabAutor = new GroupBox();
            tbNbConsultSousCutanee = new TextBox();
            label6 = new Label();
            tbNbConsultVoieIV = new TextBox();
            label5 = new Label();
            tbNbConsultTotal = new TextBox();
            lbl3 = new Label();
            lbl1 = new Label();
            btnModifier = new Button();
            btnSupprimer = new Button();
            btnCreer = new Button();
            btnValider = new Button();
            btnAnnuler = new Button();
            cbPeriodeFiltre = new ComboBox();
            gwFichSup = new DataGridView();
            btnQuitter = new Button();
            btnExporter = new Button();
            errorProvider = new ErrorProvider(components);
            lblSousTitre = new Label();
            label1 = new Label();
            gbFiltres = new GroupBox();
            cbAnneeFiltre = new ComboBox();
            label22 = new Label();
            label4 = new Label();
            panelBoutonEdition = new Panel();
            druidesColorExtenderProvider1 = new DruidesColorExtenderProvider();
            btnDupliquer = new Button();
            panelSaisie.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            gbEtabAutor.SuspendLayout();
            ((ISupportInitialize)gwFichSup).BeginInit();
            ((ISupportInitialize)errorProvider).BeginInit();
            gbFiltres.SuspendLayout();
            panelBoutonEdition.SuspendLayout();
            SuspendLayout();
            // 
            // lblTitre
            // 
            lblTitre.BackColor = Color.FromArgb(23, 161, 224);
            lblTitre.Font = new Font(policeFormulaire, 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblTitre.ForeColor = Color.FromArgb(255, 255, 255);
            lblTitre.Location = new Point(4, 3);
            lblTitre.Name = "lblTitre";
            lblTitre.Size = new Size(987, 31);
            lblTitre.TabIndex = 0;
            lblTitre.Text = "";
            lblTitre.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panelSaisie
            // 
            panelSaisie.BackColor = Color.FromArgb(239, 240, 255);
            panelSaisie.Controls.Add(groupBox3);
            panelSaisie.Controls.Add(cbPeriode);
            panelSaisie.Controls.Add(groupBox2);
            panelSaisie.Controls.Add(groupBox1);
            panelSaisie.Controls.Add(tbFileActivepatients);
            panelSaisie.Controls.Add(label3);
            panelSaisie.Controls.Add(gbEtabAutor);
            panelSaisie.Controls.Add(lbl1);
            panelSaisie.Location = new Point(4, 55);
            panelSaisie.Name = "panelSaisie";
            panelSaisie.Size = new Size(987, 393);
            panelSaisie.TabIndex = 1;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(label21);
            groupBox3.Controls.Add(tbNbPatientSup5ans);
            groupBox3.Controls.Add(label20);
            groupBox3.Controls.Add(tbNbPatientSup1an);
            groupBox3.Controls.Add(tbNbPatient1erTrait);
            groupBox3.Controls.Add(label16);
            groupBox3.Controls.Add(tbNbPatient1erFois);
            groupBox3.Controls.Add(label18);
            groupBox3.Controls.Add(tbNbPatientTotal);
            groupBox3.Controls.Add(label19);
            groupBox3.Font = new Font(policeFormulaire, 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            groupBox3.Location = new Point(3, 279);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(981, 99);
            groupBox3.TabIndex = 20;
            groupBox3.TabStop = false;
            groupBox3.Text = "";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label21.Location = new Point(511, 72);
            label21.Name = "label21";
            label21.Size = new Size(203, 15);
            label21.TabIndex = 10;
            label21.Text = "";
            // 
            // tbNbPatientSup5ans
            // 
            tbNbPatientSup5ans.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbPatientSup5ans.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbPatientSup5ans.Location = new Point(755, 69);
            tbNbPatientSup5ans.MaxLength = 10;
            tbNbPatientSup5ans.Name = "tbNbPatientSup5ans";
            tbNbPatientSup5ans.Size = new Size(76, 23);
            tbNbPatientSup5ans.TabIndex = 9;
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label20.Location = new Point(49, 72);
            label20.Name = "label20";
            label20.Size = new Size(198, 15);
            label20.TabIndex = 8;
            label20.Text = "";
            // 
            // tbNbPatientSup1an
            // 
            tbNbPatientSup1an.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbPatientSup1an.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbPatientSup1an.Location = new Point(301, 69);
            tbNbPatientSup1an.MaxLength = 10;
            tbNbPatientSup1an.Name = "tbNbPatientSup1an";
            tbNbPatientSup1an.Size = new Size(76, 23);
            tbNbPatientSup1an.TabIndex = 7;
            // 
            // tbNbPatient1erTrait
            // 
            tbNbPatient1erTrait.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbPatient1erTrait.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbPatient1erTrait.Location = new Point(755, 42);
            tbNbPatient1erTrait.MaxLength = 10;
            tbNbPatient1erTrait.Name = "tbNbPatient1erTrait";
            tbNbPatient1erTrait.Size = new Size(76, 23);
            tbNbPatient1erTrait.TabIndex = 6;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label16.Location = new Point(511, 45);
            label16.Name = "label16";
            label16.Size = new Size(231, 15);
            label16.TabIndex = 5;
            label16.Text = "";
            // 
            // tbNbPatient1erFois
            // 
            tbNbPatient1erFois.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbPatient1erFois.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbPatient1erFois.Location = new Point(301, 42);
            tbNbPatient1erFois.MaxLength = 10;
            tbNbPatient1erFois.Name = "tbNbPatient1erFois";
            tbNbPatient1erFois.Size = new Size(76, 23);
            tbNbPatient1erFois.TabIndex = 4;
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label18.Location = new Point(49, 45);
            label18.Name = "label18";
            label18.Size = new Size(194, 15);
            label18.TabIndex = 3;
            label18.Text = "";
            // 
            // tbNbPatientTotal
            // 
            tbNbPatientTotal.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbPatientTotal.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbPatientTotal.Location = new Point(301, 16);
            tbNbPatientTotal.MaxLength = 10;
            tbNbPatientTotal.Name = "tbNbPatientTotal";
            tbNbPatientTotal.Size = new Size(88, 23);
            tbNbPatientTotal.TabIndex = 3;
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label19.Location = new Point(16, 20);
            label19.Name = "label19";
            label19.Size = new Size(227, 15);
            label19.TabIndex = 0;
            label19.Text = "";
            // 
            // cbPeriode
            // 
            cbPeriode.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPeriode.Enabled = false;
            cbPeriode.ForeColor = Color.FromArgb(95, 88, 112);
            cbPeriode.FormattingEnabled = true;
            cbPeriode.Items.AddRange(new object[] { "", "", "", "", "", "", "", "", "", "", "", "", "" });
            cbPeriode.Location = new Point(828, 6);
            cbPeriode.Name = "cbPeriode";
            cbPeriode.Size = new Size(150, 23);
            cbPeriode.TabIndex = 2;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(label11);
            groupBox2.Controls.Add(tbNbAutreAssitSoc);
            groupBox2.Controls.Add(tbNbAutrePharma);
            groupBox2.Controls.Add(label14);
            groupBox2.Controls.Add(label15);
            groupBox2.Controls.Add(tbNbAutreHorsProf);
            groupBox2.Controls.Add(tbNbAutreInfirmier);
            groupBox2.Controls.Add(label12);
            groupBox2.Controls.Add(tbNbAutreProf);
            groupBox2.Controls.Add(tbNbAutreMedecin);
            groupBox2.Controls.Add(label8);
            groupBox2.Controls.Add(label10);
            groupBox2.Controls.Add(tbNbAutreIntervTotal);
            groupBox2.Controls.Add(label17);
            groupBox2.Font = new Font(policeFormulaire, 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            groupBox2.Location = new Point(6, 172);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(978, 100);
            groupBox2.TabIndex = 19;
            groupBox2.TabStop = false;
            groupBox2.Text = "";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label11.Location = new Point(346, 72);
            label11.Name = "label11";
            label11.Size = new Size(170, 15);
            label11.TabIndex = 26;
            label11.Text = "";
            // 
            // tbNbAutreAssitSoc
            // 
            tbNbAutreAssitSoc.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbAutreAssitSoc.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbAutreAssitSoc.Location = new Point(863, 69);
            tbNbAutreAssitSoc.MaxLength = 10;
            tbNbAutreAssitSoc.Name = "tbNbAutreAssitSoc";
            tbNbAutreAssitSoc.Size = new Size(76, 23);
            tbNbAutreAssitSoc.TabIndex = 21;
            // 
            // tbNbAutrePharma
            // 
            tbNbAutrePharma.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbAutrePharma.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbAutrePharma.Location = new Point(863, 41);
            tbNbAutrePharma.MaxLength = 10;
            tbNbAutrePharma.Name = "tbNbAutrePharma";
            tbNbAutrePharma.Size = new Size(76, 23);
            tbNbAutrePharma.TabIndex = 18;
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label14.Location = new Point(677, 72);
            label14.Name = "label14";
            label14.Size = new Size(165, 15);
            label14.TabIndex = 23;
            label14.Text = "";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label15.Location = new Point(346, 49);
            label15.Name = "label15";
            label15.Size = new Size(133, 15);
            label15.TabIndex = 22;
            label15.Text = "";
            // 
            // tbNbAutreHorsProf
            // 
            tbNbAutreHorsProf.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbAutreHorsProf.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbAutreHorsProf.Location = new Point(533, 69);
            tbNbAutreHorsProf.MaxLength = 10;
            tbNbAutreHorsProf.Name = "tbNbAutreHorsProf";
            tbNbAutreHorsProf.Size = new Size(76, 23);
            tbNbAutreHorsProf.TabIndex = 20;
            // 
            // tbNbAutreInfirmier
            // 
            tbNbAutreInfirmier.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbAutreInfirmier.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbAutreInfirmier.Location = new Point(533, 43);
            tbNbAutreInfirmier.MaxLength = 10;
            tbNbAutreInfirmier.Name = "tbNbAutreInfirmier";
            tbNbAutreInfirmier.Size = new Size(76, 23);
            tbNbAutreInfirmier.TabIndex = 17;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label12.Location = new Point(677, 49);
            label12.Name = "label12";
            label12.Size = new Size(151, 15);
            label12.TabIndex = 18;
            label12.Text = "";
            // 
            // tbNbAutreProf
            // 
            tbNbAutreProf.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbAutreProf.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbAutreProf.Location = new Point(222, 66);
            tbNbAutreProf.MaxLength = 10;
            tbNbAutreProf.Name = "tbNbAutreProf";
            tbNbAutreProf.Size = new Size(76, 23);
            tbNbAutreProf.TabIndex = 19;
            // 
            // tbNbAutreMedecin
            // 
            tbNbAutreMedecin.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbAutreMedecin.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbAutreMedecin.Location = new Point(222, 41);
            tbNbAutreMedecin.MaxLength = 10;
            tbNbAutreMedecin.Name = "tbNbAutreMedecin";
            tbNbAutreMedecin.Size = new Size(76, 23);
            tbNbAutreMedecin.TabIndex = 16;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label8.Location = new Point(38, 69);
            label8.Name = "label8";
            label8.Size = new Size(174, 15);
            label8.TabIndex = 14;
            label8.Text = "";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label10.Location = new Point(38, 46);
            label10.Name = "label10";
            label10.Size = new Size(164, 15);
            label10.TabIndex = 12;
            label10.Text = "";
            // 
            // tbNbAutreIntervTotal
            // 
            tbNbAutreIntervTotal.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbAutreIntervTotal.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbAutreIntervTotal.Location = new Point(407, 17);
            tbNbAutreIntervTotal.MaxLength = 10;
            tbNbAutreIntervTotal.Name = "tbNbAutreIntervTotal";
            tbNbAutreIntervTotal.Size = new Size(76, 23);
            tbNbAutreIntervTotal.TabIndex = 11;
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label17.Location = new Point(6, 20);
            label17.Name = "label17";
            label17.Size = new Size(385, 15);
            label17.TabIndex = 0;
            label17.Text = "";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(tbNbConsultSup120);
            groupBox1.Controls.Add(tbNbConsult60_120);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(tbNbConsult30_60);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(tbNbConsultInf30);
            groupBox1.Controls.Add(label9);
            groupBox1.Controls.Add(label13);
            groupBox1.Font = new Font(policeFormulaire, 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            groupBox1.Location = new Point(6, 108);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(978, 59);
            groupBox1.TabIndex = 18;
            groupBox1.TabStop = false;
            groupBox1.Text = "";
            // 
            // tbNbConsultSup120
            // 
            tbNbConsultSup120.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbConsultSup120.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbConsultSup120.Location = new Point(863, 22);
            tbNbConsultSup120.MaxLength = 10;
            tbNbConsultSup120.Name = "tbNbConsultSup120";
            tbNbConsultSup120.Size = new Size(76, 23);
            tbNbConsultSup120.TabIndex = 16;
            // 
            // tbNbConsult60_120
            // 
            tbNbConsult60_120.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbConsult60_120.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbConsult60_120.Location = new Point(630, 22);
            tbNbConsult60_120.MaxLength = 10;
            tbNbConsult60_120.Name = "tbNbConsult60_120";
            tbNbConsult60_120.Size = new Size(76, 23);
            tbNbConsult60_120.TabIndex = 15;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label7.Location = new Point(508, 25);
            label7.Name = "label7";
            label7.Size = new Size(110, 15);
            label7.TabIndex = 14;
            label7.Text = "";
            // 
            // tbNbConsult30_60
            // 
            tbNbConsult30_60.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbConsult30_60.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbConsult30_60.Location = new Point(407, 22);
            tbNbConsult30_60.MaxLength = 10;
            tbNbConsult30_60.Name = "tbNbConsult30_60";
            tbNbConsult30_60.Size = new Size(76, 23);
            tbNbConsult30_60.TabIndex = 13;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label2.Location = new Point(295, 25);
            label2.Name = "label2";
            label2.Size = new Size(104, 15);
            label2.TabIndex = 12;
            label2.Text = "";
            // 
            // tbNbConsultInf30
            // 
            tbNbConsultInf30.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbConsultInf30.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbConsultInf30.Location = new Point(193, 22);
            tbNbConsultInf30.MaxLength = 10;
            tbNbConsultInf30.Name = "tbNbConsultInf30";
            tbNbConsultInf30.Size = new Size(76, 23);
            tbNbConsultInf30.TabIndex = 10;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label9.Location = new Point(730, 25);
            label9.Name = "label9";
            label9.Size = new Size(106, 15);
            label9.TabIndex = 9;
            label9.Text = "";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label13.Location = new Point(13, 25);
            label13.Name = "label13";
            label13.Size = new Size(174, 15);
            label13.TabIndex = 0;
            label13.Text = "";
            // 
            // tbFileActivepatients
            // 
            tbFileActivepatients.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbFileActivepatients.ForeColor = Color.FromArgb(95, 88, 112);
            tbFileActivepatients.Location = new Point(304, 6);
            tbFileActivepatients.MaxLength = 10;
            tbFileActivepatients.Name = "tbFileActivepatients";
            tbFileActivepatients.Size = new Size(88, 23);
            tbFileActivepatients.TabIndex = 1;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label3.Location = new Point(769, 9);
            label3.Name = "label3";
            label3.Size = new Size(53, 15);
            label3.TabIndex = 15;
            label3.Text = "";
            // 
            // gbEtabAutor
            // 
            gbEtabAutor.Controls.Add(tbNbConsultSousCutanee);
            gbEtabAutor.Controls.Add(label6);
            gbEtabAutor.Controls.Add(tbNbConsultVoieIV);
            gbEtabAutor.Controls.Add(label5);
            gbEtabAutor.Controls.Add(tbNbConsultTotal);
            gbEtabAutor.Controls.Add(lbl3);
            gbEtabAutor.Font = new Font(policeFormulaire, 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            gbEtabAutor.Location = new Point(3, 31);
            gbEtabAutor.Name = "gbEtabAutor";
            gbEtabAutor.Size = new Size(981, 77);
            gbEtabAutor.TabIndex = 2;
            gbEtabAutor.TabStop = false;
            gbEtabAutor.Text = "";
            // 
            // tbNbConsultSousCutanee
            // 
            tbNbConsultSousCutanee.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbConsultSousCutanee.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbConsultSousCutanee.Location = new Point(866, 42);
            tbNbConsultSousCutanee.MaxLength = 10;
            tbNbConsultSousCutanee.Name = "tbNbConsultSousCutanee";
            tbNbConsultSousCutanee.Size = new Size(76, 23);
            tbNbConsultSousCutanee.TabIndex = 6;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label6.Location = new Point(555, 45);
            label6.Name = "label6";
            label6.Size = new Size(305, 15);
            label6.TabIndex = 5;
            label6.Text = "";
            // 
            // tbNbConsultVoieIV
            // 
            tbNbConsultVoieIV.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbConsultVoieIV.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbConsultVoieIV.Location = new Point(406, 42);
            tbNbConsultVoieIV.MaxLength = 10;
            tbNbConsultVoieIV.Name = "tbNbConsultVoieIV";
            tbNbConsultVoieIV.Size = new Size(76, 23);
            tbNbConsultVoieIV.TabIndex = 4;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label5.Location = new Point(41, 45);
            label5.Name = "label5";
            label5.Size = new Size(305, 15);
            label5.TabIndex = 3;
            label5.Text = "";
            // 
            // tbNbConsultTotal
            // 
            tbNbConsultTotal.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbConsultTotal.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbConsultTotal.Location = new Point(301, 14);
            tbNbConsultTotal.MaxLength = 10;
            tbNbConsultTotal.Name = "tbNbConsultTotal";
            tbNbConsultTotal.Size = new Size(88, 23);
            tbNbConsultTotal.TabIndex = 3;
            // 
            // lbl3
            // 
            lbl3.AutoSize = true;
            lbl3.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbl3.Location = new Point(16, 20);
            lbl3.Name = "lbl3";
            lbl3.Size = new Size(252, 15);
            lbl3.TabIndex = 0;
            lbl3.Text = "";
            // 
            // lbl1
            // 
            lbl1.AutoSize = true;
            lbl1.Font = new Font(policeFormulaire, 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lbl1.Location = new Point(12, 9);
            lbl1.Name = "lbl1";
            lbl1.Size = new Size(263, 15);
            lbl1.TabIndex = 1;
            lbl1.Text = "";
            // 
            // btnModifier
            // 
            btnModifier.BackColor = Color.FromArgb(255, 255, 255);
            btnModifier.FlatAppearance.BorderColor = Color.Silver;
            btnModifier.FlatStyle = FlatStyle.Flat;
            btnModifier.Font = new Font(policeFormulaire, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnModifier.ForeColor = Color.FromArgb(95, 88, 112);
            btnModifier.ImageIndex = 0;
            btnModifier.Location = new Point(335, 4);
            btnModifier.Name = "btnModifier";
            btnModifier.Size = new Size(81, 33);
            btnModifier.TabIndex = 13;
            btnModifier.Text = "";
            btnModifier.UseCompatibleTextRendering = true;
            btnModifier.UseVisualStyleBackColor = false;
            btnModifier.Click += btnModifier_Click;
            // 
            // btnSupprimer
            // 
            btnSupprimer.BackColor = Color.FromArgb(255, 255, 255);
            btnSupprimer.FlatAppearance.BorderColor = Color.Silver;
            btnSupprimer.FlatStyle = FlatStyle.Flat;
            btnSupprimer.Font = new Font(policeFormulaire, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnSupprimer.ForeColor = Color.FromArgb(95, 88, 112);
            btnSupprimer.ImageIndex = 0;
            btnSupprimer.Location = new Point(431, 4);
            btnSupprimer.Name = "btnSupprimer";
            btnSupprimer.Size = new Size(81, 33);
            btnSupprimer.TabIndex = 12;
            btnSupprimer.Text = "";
            btnSupprimer.UseCompatibleTextRendering = true;
            btnSupprimer.UseVisualStyleBackColor = false;
            btnSupprimer.Click += btnSupprimer_Click;
            // 
            // btnCreer
            // 
            btnCreer.BackColor = Color.FromArgb(255, 255, 255);
            btnCreer.FlatAppearance.BorderColor = Color.Silver;
            btnCreer.FlatStyle = FlatStyle.Flat;
            btnCreer.Font = new Font(policeFormulaire, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnCreer.ForeColor = Color.FromArgb(95, 88, 112);
            btnCreer.ImageIndex = 0;
            btnCreer.Location = new Point(239, 4);
            btnCreer.Name = "btnCreer";
            btnCreer.Size = new Size(81, 33);
            btnCreer.TabIndex = 8;
            btnCreer.Text = "";
            btnCreer.UseCompatibleTextRendering = true;
            btnCreer.UseVisualStyleBackColor = false;
            btnCreer.Click += btnCreer_Click;
            // 
            // btnValider
            // 
            btnValider.BackColor = Color.FromArgb(255, 255, 255);
            btnValider.FlatAppearance.BorderColor = Color.Silver;
            btnValider.FlatStyle = FlatStyle.Flat;
            btnValider.Font = new Font(policeFormulaire, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnValider.ForeColor = Color.FromArgb(95, 88, 112);
            btnValider.ImageIndex = 0;
            btnValider.Location = new Point(597, 4);
            btnValider.Name = "btnValider";
            btnValider.Size = new Size(81, 33);
            btnValider.TabIndex = 7;
            btnValider.Text = "";
            btnValider.UseCompatibleTextRendering = true;
            btnValider.UseVisualStyleBackColor = false;
            btnValider.Visible = false;
            btnValider.Click += btnValider_Click;
            // 
            // btnAnnuler
            // 
            btnAnnuler.BackColor = Color.FromArgb(255, 255, 255);
            btnAnnuler.FlatAppearance.BorderColor = Color.Silver;
            btnAnnuler.FlatStyle = FlatStyle.Flat;
            btnAnnuler.Font = new Font(policeFormulaire, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnAnnuler.ForeColor = Color.FromArgb(95, 88, 112);
            btnAnnuler.ImageIndex = 0;
            btnAnnuler.Location = new Point(695, 4);
            btnAnnuler.Name = "btnAnnuler";
            btnAnnuler.Size = new Size(81, 33);
            btnAnnuler.TabIndex = 6;
            btnAnnuler.Text = "";
            btnAnnuler.UseCompatibleTextRendering = true;
            btnAnnuler.UseVisualStyleBackColor = false;
            btnAnnuler.Visible = false;
            btnAnnuler.Click += btnAnnuler_Click;
            // 
            // cbPeriodeFiltre
            // 
            cbPeriodeFiltre.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPeriodeFiltre.ForeColor = Color.FromArgb(95, 88, 112);
            cbPeriodeFiltre.FormattingEnabled = true;
            cbPeriodeFiltre.Items.AddRange(new object[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "" });
            cbPeriodeFiltre.Location = new Point(189, 12);
            cbPeriodeFiltre.Name = "cbPeriodeFiltre";
            cbPeriodeFiltre.Size = new Size(150, 23);
            cbPeriodeFiltre.TabIndex = 9;
            cbPeriodeFiltre.SelectedIndexChanged += cbPeriode_SelectedIndexChanged;
            // 
            // gwFichSup
            // 
            gwFichSup.AllowUserToAddRows = false;
            gwFichSup.AllowUserToDeleteRows = false;
            gwFichSup.AllowUserToOrderColumns = true;
            gwFichSup.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gwFichSup.BackgroundColor = Color.Silver;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.Gainsboro;
            dataGridViewCellStyle1.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            gwFichSup.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            gwFichSup.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gwFichSup.EditMode = DataGridViewEditMode.EditProgrammatically;
            gwFichSup.GridColor = Color.Silver;
            gwFichSup.Location = new Point(4, 488);
            gwFichSup.MultiSelect = false;
            gwFichSup.Name = "gwFichSup";
            gwFichSup.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dataGridViewCellStyle2.Font = new Font(policeFormulaire, 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            gwFichSup.RowsDefaultCellStyle = dataGridViewCellStyle2;
            gwFichSup.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gwFichSup.ShowEditingIcon = false;
            gwFichSup.Size = new Size(987, 164);
            gwFichSup.TabIndex = 2;
            gwFichSup.CellClick += gwFichSup_CellClick;
            gwFichSup.ColumnHeaderMouseClick += gwFichSup_ColumnHeaderMouseClick;
            // 
            // btnQuitter
            // 
            btnQuitter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnQuitter.BackColor = Color.FromArgb(255, 255, 255);
            btnQuitter.FlatAppearance.BorderColor = Color.Silver;
            btnQuitter.FlatStyle = FlatStyle.Flat;
            btnQuitter.Font = new Font(policeFormulaire, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnQuitter.ForeColor = Color.FromArgb(95, 88, 112);
            btnQuitter.ImageAlign = ContentAlignment.MiddleLeft;
            btnQuitter.ImageIndex = 2;
            btnQuitter.Location = new Point(813, 691);
            btnQuitter.Name = "btnQuitter";
            btnQuitter.Size = new Size(178, 33);
            btnQuitter.TabIndex = 8;
            btnQuitter.Text = "";
            btnQuitter.UseCompatibleTextRendering = true;
            btnQuitter.UseVisualStyleBackColor = false;
            btnQuitter.Click += btnQuitter_Click;
            // 
            // btnExporter
            // 
            btnExporter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnExporter.BackColor = Color.FromArgb(255, 255, 255);
            btnExporter.FlatAppearance.BorderColor = Color.Silver;
            btnExporter.FlatStyle = FlatStyle.Flat;
            btnExporter.Font = new Font(policeFormulaire, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnExporter.ForeColor = Color.FromArgb(95, 88, 112);
            btnExporter.ImageAlign = ContentAlignment.MiddleLeft;
            btnExporter.ImageIndex = 2;
            btnExporter.Location = new Point(613, 691);
            btnExporter.Name = "btnExporter";
            btnExporter.Size = new Size(178, 33);
            btnExporter.TabIndex = 9;
            btnExporter.Text = "";
            btnExporter.UseCompatibleTextRendering = true;
            btnExporter.UseVisualStyleBackColor = false;
            btnExporter.Click += btnExporter_Click;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // lblSousTitre
            // 
            lblSousTitre.BackColor = Color.FromArgb(23, 161, 224);
            lblSousTitre.Font = new Font(policeFormulaire, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblSousTitre.ForeColor = Color.FromArgb(255, 255, 255);
            lblSousTitre.Location = new Point(4, 33);
            lblSousTitre.Name = "lblSousTitre";
            lblSousTitre.Size = new Size(987, 18);
            lblSousTitre.TabIndex = 10;
            lblSousTitre.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(130, 16);
            label1.Name = "label1";
            label1.Size = new Size(47, 15);
            label1.TabIndex = 12;
            label1.Text = "";
            // 
            // gbFiltres
            // 
            gbFiltres.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            gbFiltres.Controls.Add(cbAnneeFiltre);
            gbFiltres.Controls.Add(label22);
            gbFiltres.Controls.Add(label4);
            gbFiltres.Controls.Add(cbPeriodeFiltre);
            gbFiltres.Controls.Add(label1);
            gbFiltres.Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            gbFiltres.Location = new Point(4, 646);
            gbFiltres.Name = "gbFiltres";
            gbFiltres.Size = new Size(986, 39);
            gbFiltres.TabIndex = 15;
            gbFiltres.TabStop = false;
            // 
            // cbAnneeFiltre
            // 
            cbAnneeFiltre.DropDownStyle = ComboBoxStyle.DropDownList;
            cbAnneeFiltre.ForeColor = Color.FromArgb(95, 88, 112);
            cbAnneeFiltre.FormattingEnabled = true;
            cbAnneeFiltre.Location = new Point(421, 12);
            cbAnneeFiltre.Name = "cbAnneeFiltre";
            cbAnneeFiltre.Size = new Size(150, 23);
            cbAnneeFiltre.TabIndex = 18;
            cbAnneeFiltre.SelectedIndexChanged += cbAnneeFiltre_SelectedIndexChanged;
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new Point(362, 16);
            label22.Name = "label22";
            label22.Size = new Size(41, 15);
            label22.TabIndex = 19;
            label22.Text = "";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(15, 16);
            label4.Name = "label4";
            label4.Size = new Size(79, 15);
            label4.TabIndex = 15;
            label4.Text = "";
            // 
            // panelBoutonEdition
            // 
            panelBoutonEdition.BackColor = Color.FromArgb(255, 255, 255);
            panelBoutonEdition.Controls.Add(btnAnnuler);
            panelBoutonEdition.Controls.Add(btnValider);
            panelBoutonEdition.Controls.Add(btnCreer);
            panelBoutonEdition.Controls.Add(btnSupprimer);
            panelBoutonEdition.Controls.Add(btnModifier);
            panelBoutonEdition.Location = new Point(4, 443);
            panelBoutonEdition.Name = "panelBoutonEdition";
            panelBoutonEdition.Size = new Size(987, 42);
            panelBoutonEdition.TabIndex = 11;
            // 
            // btnDupliquer
            // 
            btnDupliquer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnDupliquer.BackColor = Color.FromArgb(255, 255, 255);
            btnDupliquer.FlatAppearance.BorderColor = Color.Silver;
            btnDupliquer.FlatStyle = FlatStyle.Flat;
            btnDupliquer.Font = new Font(policeFormulaire, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnDupliquer.ForeColor = Color.FromArgb(95, 88, 112);
            btnDupliquer.ImageAlign = ContentAlignment.MiddleLeft;
            btnDupliquer.ImageIndex = 2;
            btnDupliquer.Location = new Point(413, 691);
            btnDupliquer.Name = "btnDupliquer";
            btnDupliquer.Size = new Size(178, 33);
            btnDupliquer.TabIndex = 25;
            btnDupliquer.Text = "";
            btnDupliquer.UseCompatibleTextRendering = true;
            btnDupliquer.UseVisualStyleBackColor = false;
            btnDupliquer.Click += btnDupliquer_Click;
            // 
            // PPCO_UI
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.FromArgb(255, 255, 255);
            ClientSize = new Size(994, 729);
            Controls.Add(btnDupliquer);
            Controls.Add(panelBoutonEdition);
            Controls.Add(gwFichSup);
            Controls.Add(gbFiltres);
            Controls.Add(lblSousTitre);
            Controls.Add(btnExporter);
            Controls.Add(btnQuitter);
            Controls.Add(panelSaisie);
            Controls.Add(lblTitre);
            Font = new Font(policeFormulaire, 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ForeColor = Color.FromArgb(95, 88, 112);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "PPCO_UI";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "";
            Load += PPCO_UI_Load;
            panelSaisie.ResumeLayout(false);
            panelSaisie.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            gbEtabAutor.ResumeLayout(false);
            gbEtabAutor.PerformLayout();
            ((ISupportInitialize)gwFichSup).EndInit();
            ((ISupportInitialize)errorProvider).EndInit();
            gbFiltres.ResumeLayout(false);
            gbFiltres.PerformLayout();
            panelBoutonEdition.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
       
    }
}

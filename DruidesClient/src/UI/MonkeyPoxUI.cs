/*
 * Windows Forms screen that lists MonkeyPox records from MonkeyPoxSrv and lets the user create,
 * modify, delete, duplicate and export them. The full list is held in _lstCourante and shown
 * through a filtered BindingListView that is rebuilt on each refresh. _objCourant follows the
 * selected row and feeds the entry panel. _modeSaisie drives GererAcces, which enables or locks
 * controls, and InitialiserZonesSaisie, which clears the fields or fills them from _objCourant.
 * Saves pass ControlerSaisie, then Enregistrer, then a refresh that reselects the saved row.
 */
using DruidesClient.Models;
using DruidesClient.Services;
using Equin.ApplicationFramework;
using JR.Utils.GUI.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DruidesClient.UI
{
    public class MonkeyPoxUI : frmBase
    {
        /// <summary>
        /// Path of the last successful export. It stays empty until an export succeeds and is reset
        /// to empty when an export throws.
        /// </summary>
        public string FichierExport { get; set; }
        /// <summary>
        /// Chooses which record receives the export path, McoInfos.Fichsup or McoInfos.FichsupOqn;
        /// any other value stores it in neither.
        /// </summary>
        public Statuts statut { get; set; }
        /// <summary>
        /// Current screen mode. Every handler that changes it must call GererAcces afterwards so
        /// the controls follow.
        /// </summary>
        private ModeSaisie _modeSaisie { get; set; }
        /// <summary>
        /// Full unfiltered list from the service; the grid shows only a filtered view over it. It
        /// is created empty in the constructor because the filter combos already trigger
        /// RefreshGridView during Load, before RemplirGridView fills the list.
        /// </summary>
        private List<MonkeyPox> _lstCourante;
        private MonkeyPoxSrv _service;
        /// <summary>
        /// Record behind the selected row, or a new record with Id -1 while creating; null when
        /// nothing is selected.
        /// </summary>
        private MonkeyPox _objCourant;

        private IContainer components;
        private DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private ErrorProvider errorProvider;
        private GroupBox gbFiltres;
        private Label label4;
        private ComboBox cbPeriodeFiltre;
        private Label label1;
        private Label lblSousTitre;
        private DataGridView gwFichSup;
        private Button btnExporter;
        private Button btnQuitter;
        private Panel panelBoutonEdition;
        private Button btnAnnuler;
        private Button btnValider;
        private Button btnCreer;
        private Button btnSupprimer;
        private Button btnModifier;
        private Panel panelSaisie;
        private ComboBox cbTypePrestation;
        private Label label6;
        private Label label5;
        private Label label3;
        private TextBox tbNbPrestation;
        private Label lblTitre;
        private DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider2;
        private ErrorProvider errorProvider1;
        private ComboBox cbPeriode;
        private ComboBox cbPeriodePresta;
        private Label label2;
        private ComboBox cbAnneeFiltre;
        private Label label7;
        private Button btnDupliquer;

        /// <summary>
        /// InitializeComponent gives cbPeriodePresta twelve items of its own; the Clear calls drop
        /// those so only the service lists remain in both combos.
        /// </summary>
        public MonkeyPoxUI(string filename)
        {
            FichierExport = string.Empty;
            _lstCourante = new List<MonkeyPox>();
            _service = new MonkeyPoxSrv();

            InitializeComponent();

            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            cbTypePrestation.Items.Clear();
            cbTypePrestation.Items.AddRange(_service.ItemsTypePresta);

            cbPeriodePresta.Items.Clear();
            cbPeriodePresta.Items.AddRange(_service.ItemsPeriodePresta);
        }

        /// <summary>
        /// Sets the titles, the fixed period combo and the filters, loads the grid and picks the
        /// starting mode. Any failure is shown by AfficherErreur and the form still opens.
        /// </summary>
        private void MonkeyPoxUI_Load(object sender, EventArgs e)
        {
            try
            {
                // The subtitle and the duplicate button text embed DruidesInfos.FinessPmsi, Annee
                // and Periode.
                lblSousTitre.Text = this.gl(12526) + DruidesInfos.FinessPmsi + this.gl(12554) + DruidesInfos.Annee + this.gl(12580) + DruidesInfos.Periode;
                btnDupliquer.Text = this.gl(12610) + DruidesInfos.Periode + this.gl(10594) + DruidesInfos.Annee;

                //période courante du fichier
                if (DruidesInfos.Periode != string.Empty)
                {
                    // Period "0" is shown as the thirteenth item (index 12). Periods 1 to 12 map
                    // to indexes 0 to 11, so period "3" selects index 2.
                    if (Convert.ToInt32(DruidesInfos.Periode) == 0)
                    {
                        cbPeriode.SelectedIndex = 12;
                    }
                    else
                    {
                        cbPeriode.SelectedIndex = Convert.ToInt32(DruidesInfos.Periode) - 1;
                    }
                }

                // The year filter holds an empty entry (no filter), the current year and the year
                // before. Index 1 starts the screen filtered on the current year. Setting these
                // indexes fires RefreshGridView on the still-empty list.
                cbAnneeFiltre.Items.Add("");
                cbAnneeFiltre.Items.Add(DruidesInfos.Annee);
                cbAnneeFiltre.Items.Add((Convert.ToInt32(DruidesInfos.Annee) - 1).ToString());
                cbAnneeFiltre.SelectedIndex = 1;
                cbPeriodeFiltre.SelectedIndex = 0;

                //evenements
                tbNbPrestation.Validated += ContolerSaisieNombre;

                //charger la grille
                RemplirGridView();

                //gerer si la grille est vide
                if (gwFichSup.Rows.Count > 0)
                {
                    _modeSaisie = ModeSaisie.LECTURE;
                }
                else
                {
                    _modeSaisie = ModeSaisie.VIDE;
                }
                GererAcces();
                GrilleSelectionnerLigne(0);
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Only MODIFICATION and CREATION count as editing: the entry panel opens and
        /// Valider/Annuler show, while the grid, filters, export and duplicate are disabled and
        /// Créer/Modifier/Supprimer are hidden. LECTURE, VIDE and DUPLICATION all get the read
        /// layout.
        /// </summary>
        private void GererAcces()
        {
            bool lModif = _modeSaisie == ModeSaisie.MODIFICATION || _modeSaisie == ModeSaisie.CREATION;

            panelSaisie.Enabled = lModif;
            gwFichSup.Enabled = !lModif;
            gbFiltres.Enabled = !lModif;
            btnExporter.Enabled = !lModif;
            btnDupliquer.Enabled = !lModif;

            btnValider.Visible = lModif;
            btnAnnuler.Visible = lModif;

            btnCreer.Visible = !lModif;
            btnModifier.Visible = !lModif;
            btnSupprimer.Visible = !lModif;
        }

        /// <summary>
        /// Reloads the full list from the service and then re-applies filters, sort and selection.
        /// It is used after a delete or a duplication changes the stored data.
        /// </summary>
        private void RemplirGridView()
        {
            _lstCourante = _service.ChargerListe();
            RefreshGridView();
        }

        /// <summary>
        /// Rebinds the grid to a new filtered view of _lstCourante while keeping the user's sort
        /// column and the selected record.
        /// </summary>
        private void RefreshGridView()
        {
            try
            {
                // Filter index 0 means no period filter, index 13 maps to period "0" and indexes 1
                // to 12 map to their own number, so index 5 filters on "5". The year filter uses
                // the selected text unless the empty first item is chosen.
                var periodesFiltre = cbPeriodeFiltre.SelectedIndex > 0 ? (cbPeriodeFiltre.SelectedIndex == 13 ? "0" : cbPeriodeFiltre.SelectedIndex.ToString()) : "";
                var AnneeFiltre = cbAnneeFiltre.SelectedIndex > 0 ? cbAnneeFiltre.SelectedItem.ToString() : "";
                // Read before DataSource is cleared, since rebinding drops the grid's sort. The
                // sort is reapplied below, matched by column name.
                DataGridViewColumn sortColumn = gwFichSup.SortedColumn;
                SortOrder sortOrder = gwFichSup.SortOrder;
                gwFichSup.DataSource = null;

                BindingListView<MonkeyPox> bsTmp = new BindingListView<MonkeyPox>(_lstCourante);
                // A record is kept only when it matches every filter that is set; with both
                // filters empty, all records show.
                bsTmp.ApplyFilter((item) =>
                {
                    bool valPer = true;
                    if (periodesFiltre != "")
                    {
                        valPer = valPer && item.Periode == periodesFiltre;
                    }
                    if (AnneeFiltre != "")
                    {
                        valPer = valPer && item.Annee == AnneeFiltre;
                    }

                    return valPer;
                });
                gwFichSup.DataSource = bsTmp;

                //colonnes masquées
                gwFichSup.Columns["Id"].Visible = false;
                gwFichSup.Columns["NbPrestaAnneePrec"].Visible = false;

                //tri
                if (sortColumn != null)
                {
                    this.GrilleGererTri(gwFichSup.Columns[sortColumn.Name], sortOrder);
                }

                gwFichSup.Refresh();

                //mise à jour de l'objet courant
                if (_objCourant != null && bsTmp.Count > 0)
                {
                    _objCourant = bsTmp.FirstOrDefault(el => el.Id == _objCourant.Id);
                }
                else
                {
                    _objCourant = null;
                }

                GrilleSelectionnerLigne(this.GrilleTrouverIndex(_objCourant));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Makes a row current and selected, loads its record into _objCourant and refreshes the
        /// entry fields. A negative index means the current row, or row 0 when there is none. On an
        /// empty grid only the entry fields are refreshed.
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
                    // The cell in column 2 becomes current. The grid refuses an invisible current
                    // cell, so that column has to stay visible.
                    gwFichSup.CurrentCell = gwFichSup.Rows[ligneIndex].Cells[2];
                    gwFichSup.Rows[ligneIndex].Selected = true;
                    // The record is looked up in the full list by the hidden Id cell, not taken
                    // from the row's bound item.
                    _objCourant = _lstCourante.FirstOrDefault(el => el.Id == Convert.ToInt32(gwFichSup.Rows[ligneIndex].Cells["Id"].Value));
                }
                InitialiserZonesSaisie();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Any order other than Ascending, including None, sorts descending. The current record is
        /// then reselected because sorting moves rows.
        /// </summary>
        private void GrilleGererTri(DataGridViewColumn dataGridViewColumn, SortOrder sortOrder)
        {
            if (sortOrder != SortOrder.Ascending)
            {
                gwFichSup.Sort(dataGridViewColumn, ListSortDirection.Descending);
            }
            else
            {
                gwFichSup.Sort(dataGridViewColumn, ListSortDirection.Ascending);
            }
            this.GrilleSelectionnerLigne(this.GrilleTrouverIndex(_objCourant));
        }

        /// <summary>
        /// Returns -1 for null; otherwise returns the index of the last row whose Id text equals
        /// the record's Id. When no row matches it returns 0, so the first row gets selected.
        /// </summary>
        private int GrilleTrouverIndex(MonkeyPox objRech)
        {
            try
            {
                if (objRech == null) { return -1; }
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
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Clears and defaults the fields when there is no record, when creating, or in VIDE;
        /// otherwise it shows _objCourant. When the file period is "0", the fixed period combo
        /// always shows index 12.
        /// </summary>
        private void InitialiserZonesSaisie()
        {
            if (_objCourant == null || _modeSaisie == ModeSaisie.CREATION || _modeSaisie == ModeSaisie.VIDE)
            {
                // Resets the panel through ViderControles, then sets the combos explicitly: period
                // from the file, no service type, and the first period-of-service item.
                ViderControles(panelSaisie, "0");

                if (Convert.ToInt32(DruidesInfos.Periode) == 0)
                {
                    cbPeriode.SelectedIndex = 12;
                }
                else
                {
                    cbPeriode.SelectedIndex = Convert.ToInt32(DruidesInfos.Periode) - 1;
                }
                cbTypePrestation.SelectedIndex = -1;
                cbPeriodePresta.SelectedIndex = 0;
            }
            else if (_modeSaisie == ModeSaisie.MODIFICATION || _modeSaisie == ModeSaisie.LECTURE)
            {
                if (Convert.ToInt32(DruidesInfos.Periode) == 0)
                {
                    cbPeriode.SelectedIndex = 12;
                }
                else
                {
                    // A stored period of "4" gives index 3.
                    cbPeriode.SelectedIndex = Convert.ToInt32(_objCourant.Periode) - 1;
                }
                tbNbPrestation.Text = _objCourant.NbPresta;

                PositionnerCombo(ref cbTypePrestation, _objCourant.TypePresta);
                PositionnerCombo(ref cbPeriodePresta, _objCourant.PeriodePresta);
            }
        }

        /// <summary>
        /// Returns false with a message when the service type or period of service is missing. It
        /// also returns false when another record (different Id) of the same year already has the
        /// same file period, service type and period of service. Otherwise it returns whether the
        /// count box is free of errors.
        /// </summary>
        public bool ControlerSaisie()
        {
            try
            {
                bool nRetour = true;

                if (cbTypePrestation.SelectedIndex < 0)
                {
                    FlexibleMessageBox.Show(this.gl(12670));
                    return false;
                }

                if (cbPeriodePresta.SelectedIndex < 0)
                {
                    FlexibleMessageBox.Show(this.gl(12744));
                    return false;
                }

                // The period is rebuilt from cbPeriode with the same mapping used on save: index
                // 12 becomes "0", else index + 1. A new record has Id -1, so no stored record is
                // skipped.
                foreach (var t in _lstCourante)
                {
                    if (t.Annee == _objCourant.Annee)
                    {
                        if (t.Periode == (cbPeriode.SelectedIndex == 12 ? "0" : (cbPeriode.SelectedIndex + 1).ToString()) && t.TypePresta == cbTypePrestation.Text && t.PeriodePresta == cbPeriodePresta.Text && t.Id != _objCourant.Id)
                        {
                            FlexibleMessageBox.Show(this.gl(12824));
                            return false;
                        }
                    }
                }

                // An error left on the count box by ContolerSaisieNombre blocks saving.
                nRetour &= string.IsNullOrEmpty(errorProvider.GetError(tbNbPrestation));

                return nRetour;
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// Trims the count text. A non-empty text that fails the pattern from this.gl(13064) gets
        /// an error icon; an empty text is replaced by "0" and any error is cleared.
        /// </summary>
        private void ContolerSaisieNombre(object sender, EventArgs e)
        {
            var textBox = sender as TextBox;
            textBox.Text = textBox.Text.Trim();

            if (!string.IsNullOrEmpty(textBox.Text) && !System.Text.RegularExpressions.Regex.IsMatch(textBox.Text, this.gl(13064)))
            {
                errorProvider.SetError(textBox, this.gl(13096));
            }
            else
            {
                if (string.IsNullOrEmpty(textBox.Text))
                {
                    textBox.Text = "0";
                }

                errorProvider.SetError(textBox, null);
            }
        }

        /// <summary>
        /// Builds a new record when creating or when nothing is selected, and fills it from the
        /// controls and DruidesInfos. It is saved through Enregistrer and, if new, takes its Id
        /// from DerniereSequence and joins the full list.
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
                        if (_modeSaisie == ModeSaisie.CREATION || _objCourant == null)
                        {
                            _objCourant = new MonkeyPox() { Id = -1, Annee = DruidesInfos.Annee };
                        }

                        _objCourant.TypeFichier = this.gl(13178);
                        _objCourant.Finess = DruidesInfos.FinessPmsi;
                        _objCourant.Annee = DruidesInfos.Annee;
                        this._objCourant.Periode = cbPeriode.SelectedIndex == 12 ? "0" : (cbPeriode.SelectedIndex + 1).ToString();
                        _objCourant.TypePresta = cbTypePrestation.Text;
                        _objCourant.PeriodePresta = cbPeriodePresta.Text;
                        _objCourant.NbPresta = tbNbPrestation.Text.Trim();

                        _service.Enregistrer(_objCourant);

                        // Id is still -1 only for a record just built here. The stored Id must be
                        // set before the refresh so the new row can be found and selected.
                        if (_objCourant.Id == -1)
                        {
                            _objCourant.Id = _service.DerniereSequence();
                            _lstCourante.Add(_objCourant);
                        }

                        // Switching to LECTURE before the refresh makes the selection call fill
                        // the fields from the saved record instead of clearing them.
                        _modeSaisie = ModeSaisie.LECTURE;
                        this.RefreshGridView();
                    }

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
        /// In CREATION, the current grid row is reselected to bring back the record that btnCreer
        /// replaced. The mode then returns to LECTURE and the fields are redrawn from that record.
        /// </summary>
        private void btnAnnuler_Click(object sender, EventArgs e)
        {
            try
            {
                if (_modeSaisie == ModeSaisie.CREATION)
                {
                    GrilleSelectionnerLigne(gwFichSup.Rows.Count <= 0 ? -1 : gwFichSup.CurrentRow.Index);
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
        /// Starts creation with a blank record for the current year. InitialiserZonesSaisie then
        /// clears the fields because the mode is CREATION.
        /// </summary>
        private void btnCreer_Click(object sender, EventArgs e)
        {
            try
            {
                _modeSaisie = ModeSaisie.CREATION;
                _objCourant = new MonkeyPox() { Id = -1, Annee = DruidesInfos.Annee };

                GererAcces();
                InitialiserZonesSaisie();
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Does nothing when no record is selected, so an empty grid cannot enter MODIFICATION.
        /// </summary>
        private void btnModifier_Click(object sender, EventArgs e)
        {
            try
            {
                if (_objCourant != null)
                {
                    _modeSaisie = ModeSaisie.MODIFICATION;
                    GererAcces();
                    this.InitialiserZonesSaisie();
                }
            }
            catch (Exception ex)
            {
                this.AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Deletes the selected record after an OK confirmation, reading its Id from the first
        /// cell. A row whose first cell is empty is only removed from the grid, without calling the
        /// service.
        /// </summary>
        private void btnSupprimer_Click(object sender, EventArgs e)
        {
            try
            {
                if (gwFichSup.CurrentRow != null)
                {
                    if (gwFichSup.CurrentRow.Cells[0].Value.ToString() != string.Empty)
                    {
                        if (FlexibleMessageBox.Show(this.gl(13188), this.gl(13310), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                        {
                            _service.SupprimerParId(Convert.ToInt64(gwFichSup.CurrentRow.Cells[0].Value));
                            var ligneBackup = gwFichSup.CurrentRow.Index;
                            // The row is removed and the list reloaded from the service. Selection
                            // then moves to the row above; deleting row 0 gives -1, which falls
                            // back to the current row or row 0. When the last row goes, the mode
                            // becomes VIDE.
                            gwFichSup.Rows.RemoveAt(gwFichSup.CurrentRow.Index);
                            if (gwFichSup.Rows.Count == 0)
                            {
                                _modeSaisie = ModeSaisie.VIDE;
                            }
                            this.RemplirGridView();
                            GrilleSelectionnerLigne(gwFichSup.Rows.Count <= 0 ? -1 : ligneBackup - 1);
                        }
                    }
                    else
                    {
                        gwFichSup.Rows.RemoveAt(gwFichSup.CurrentRow.Index);
                        if (gwFichSup.CurrentRow != null) gwFichSup.CurrentRow.Selected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Asks for a target file in DruidesInfos.RepTravailFiness, with a default name built from
        /// FinessPmsi, Annee and Periode. The service then exports the file's period and year
        /// there, and the returned line count appears in the closing message.
        /// </summary>
        private void btnExporter_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                int nbLigne = 0;

                //configuration fenêtre d'export
                saveFileDialog.Title = this.gl(13336);
                saveFileDialog.InitialDirectory = DruidesInfos.RepTravailFiness;
                saveFileDialog.FileName = this.gl(13402) + DruidesInfos.FinessPmsi + this.gl(2844) + DruidesInfos.Annee + this.gl(2844) + DruidesInfos.Periode + this.gl(13426);
                saveFileDialog.Filter = this.gl(13438);
                saveFileDialog.FilterIndex = 1;

                //export
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    nbLigne = _service.Exporter(saveFileDialog.FileName, DruidesInfos.Periode, DruidesInfos.Annee);

                    FichierExport = saveFileDialog.FileName;

                    // The exported path is stored in the MCO (DGF) or OQN record matching the screen's
                    // status, so the activity reporting can attach it.
                    if (this.statut == Statuts.DGF)
                    {
                        McoInfos.Fichsup.FichierMonkeyPox = FichierExport;
                    }
                    else if (this.statut == Statuts.OQN)
                    {
                        McoInfos.FichsupOqn.FichierMonkeyPox = FichierExport;
                    }

                    FlexibleMessageBox.Show(string.Format(this.gl(13528), nbLigne, DruidesInfos.Periode, DruidesInfos.Annee), this.gl(13688), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Clears the property so it holds no path after a failed export.
                this.FichierExport = "";
                AfficherErreur(ex);
            }
        }

        /// <summary>
        /// Closes the form by Dispose. While creating or modifying it first asks for confirmation
        /// and stays open on No.
        /// </summary>
        private void btnQuitter_Click(object sender, EventArgs e)
        {
            try
            {
                if (_modeSaisie == ModeSaisie.CREATION || _modeSaisie == ModeSaisie.MODIFICATION)
                {
                    if (FlexibleMessageBox.Show(this.gl(13748), this.gl(13916), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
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

        /// <summary>
        /// Uses DUPLICATION as a read layout during the dialog; finally always returns the screen
        /// to LECTURE. The dialog opens only when the service reports a stored period other than
        /// the file's own year and period. If the dialog returns a PeriodeSelected, that period is
        /// duplicated and the grid reloaded.
        /// </summary>
        private void btnDupliquer_Click(object sender, EventArgs e)
        {
            try
            {
                _modeSaisie = ModeSaisie.DUPLICATION;
                GererAcces();

                var ltmpPeriodePresent = _service.ChargerCountParPeriode();
                if (ltmpPeriodePresent.Where(o => o.Annee != DruidesInfos.Annee || o.Periode != DruidesInfos.Periode).Count() > 0)
                {
                    DupliqueFichsupUI dupliqueFichsup = new DupliqueFichsupUI();
                    dupliqueFichsup.listPeriodeCount = ltmpPeriodePresent;
                    dupliqueFichsup.TypeFichsup = "Monkey Pox";
                    dupliqueFichsup.ShowDialog();

                    if (dupliqueFichsup.PeriodeSelected != null)
                    {
                        _service.DupliquerParAnnePeriode(dupliqueFichsup.PeriodeSelected.Periode, dupliqueFichsup.PeriodeSelected.Annee);
                        RemplirGridView();
                    }
                }
                else
                {
                    FlexibleMessageBox.Show(this.gl(13982), this.gl(14056));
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

        /// <summary>
        /// Header clicks give RowIndex -1 and are ignored.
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
        /// Passes Ascending only when the grid is already ascending, otherwise Descending.
        /// GrilleGererTri then reselects the current record.
        /// </summary>
        private void gwFichSup_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (gwFichSup.SortOrder != SortOrder.Ascending)
                {
                    this.GrilleGererTri(gwFichSup.Columns[e.ColumnIndex],SortOrder.Descending);
                }
                else
                {
                    this.GrilleGererTri(gwFichSup.Columns[e.ColumnIndex], SortOrder.Ascending);
                }
            }
            catch (Exception ex)
            {
                AfficherErreur(ex);
            }
        }

        private void cbPeriode_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the view over the list already held, without reloading from the service.
        /// </summary>
        private void cbPeriodeFiltre_SelectedIndexChanged(object sender, EventArgs e)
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

        /// <summary>
        /// The components container owns both error providers, so disposing it releases them before
        /// the base form.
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
        /// Builds the controls and wires the Load, grid, button and filter handlers. The three
        /// period combos share item texts: cbPeriodeFiltre adds a leading empty entry, and
        /// cbPeriode and cbPeriodeFiltre carry an extra last item used for period "0". cbPeriode is
        /// disabled, so the user cannot change a record's period.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MonkeyPoxUI));
            druidesColorExtenderProvider1 = new DruidesColor.DruidesColorExtenderProvider();
            errorProvider = new ErrorProvider(components);
            druidesColorExtenderProvider2 = new DruidesColor.DruidesColorExtenderProvider();
            label4 = new Label();
            gbFiltres = new GroupBox();
            cbAnneeFiltre = new ComboBox();
            label7 = new Label();
            cbPeriodeFiltre = new ComboBox();
            label1 = new Label();
            lblSousTitre = new Label();
            errorProvider1 = new ErrorProvider(components);
            gwFichSup = new DataGridView();
            btnExporter = new Button();
            btnQuitter = new Button();
            btnAnnuler = new Button();
            btnValider = new Button();
            btnCreer = new Button();
            btnSupprimer = new Button();
            btnModifier = new Button();
            cbTypePrestation = new ComboBox();
            label6 = new Label();
            label5 = new Label();
            label3 = new Label();
            tbNbPrestation = new TextBox();
            panelBoutonEdition = new Panel();
            panelSaisie = new Panel();
            cbPeriodePresta = new ComboBox();
            label2 = new Label();
            cbPeriode = new ComboBox();
            lblTitre = new Label();
            btnDupliquer = new Button();
            ((ISupportInitialize)errorProvider).BeginInit();
            gbFiltres.SuspendLayout();
            ((ISupportInitialize)errorProvider1).BeginInit();
            ((ISupportInitialize)gwFichSup).BeginInit();
            panelBoutonEdition.SuspendLayout();
            panelSaisie.SuspendLayout();
            SuspendLayout();
            //
            // errorProvider
            //
            errorProvider.ContainerControl = this;
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new Point(15, 16);
            label4.Name = this.gl(4808);
            label4.Size = new Size(79, 15);
            label4.TabIndex = 15;
            label4.Text = this.gl(14126);
            //
            // gbFiltres
            //
            gbFiltres.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            gbFiltres.Controls.Add(cbAnneeFiltre);
            gbFiltres.Controls.Add(label7);
            gbFiltres.Controls.Add(label4);
            gbFiltres.Controls.Add(cbPeriodeFiltre);
            gbFiltres.Controls.Add(label1);
            gbFiltres.Font = new Font(this.gl(928), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            gbFiltres.Location = new Point(4, 527);
            gbFiltres.Name = this.gl(14166);
            gbFiltres.Size = new Size(1075, 39);
            gbFiltres.TabIndex = 23;
            gbFiltres.TabStop = false;
            //
            // cbAnneeFiltre
            //
            cbAnneeFiltre.DropDownStyle = ComboBoxStyle.DropDownList;
            cbAnneeFiltre.ForeColor = Color.FromArgb(95, 88, 112);
            cbAnneeFiltre.FormattingEnabled = true;
            cbAnneeFiltre.Location = new Point(441, 11);
            cbAnneeFiltre.Name = this.gl(14188);
            cbAnneeFiltre.Size = new Size(150, 23);
            cbAnneeFiltre.TabIndex = 18;
            cbAnneeFiltre.SelectedIndexChanged += cbAnneeFiltre_SelectedIndexChanged;
            //
            // label7
            //
            label7.AutoSize = true;
            label7.Location = new Point(392, 15);
            label7.Name = this.gl(14218);
            label7.Size = new Size(41, 15);
            label7.TabIndex = 19;
            label7.Text = this.gl(14234);
            //
            // cbPeriodeFiltre
            //
            cbPeriodeFiltre.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPeriodeFiltre.ForeColor = Color.FromArgb(95, 88, 112);
            cbPeriodeFiltre.FormattingEnabled = true;
            cbPeriodeFiltre.Items.AddRange(new object[] {
                "",
                this.gl(14248),
                this.gl(14266),
                this.gl(14284),
                this.gl(14296),
                this.gl(14310),
                this.gl(14320),
                this.gl(14332),
                this.gl(14350),
                this.gl(14362),
                this.gl(14384),
                this.gl(14402),
                this.gl(14422),
                this.gl(14442)});
            cbPeriodeFiltre.Location = new Point(181, 11);
            cbPeriodeFiltre.Name = this.gl(14454);
            cbPeriodeFiltre.Size = new Size(150, 23);
            cbPeriodeFiltre.TabIndex = 9;
            cbPeriodeFiltre.SelectedIndexChanged += cbPeriodeFiltre_SelectedIndexChanged;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(122, 16);
            label1.Name = this.gl(1246);
            label1.Size = new Size(47, 15);
            label1.TabIndex = 12;
            label1.Text = this.gl(12370);
            //
            // lblSousTitre
            //
            lblSousTitre.BackColor = Color.FromArgb(23, 161, 224);
            lblSousTitre.Font = new Font(this.gl(928), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblSousTitre.ForeColor = Color.FromArgb(255, 255, 255);
            lblSousTitre.Location = new Point(4, 36);
            lblSousTitre.Name = this.gl(1976);
            lblSousTitre.Size = new Size(1077, 18);
            lblSousTitre.TabIndex = 21;
            lblSousTitre.TextAlign = ContentAlignment.MiddleCenter;
            //
            // errorProvider1
            //
            errorProvider1.ContainerControl = this;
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
            dataGridViewCellStyle1.Font = new Font(this.gl(928), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            gwFichSup.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            gwFichSup.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gwFichSup.EditMode = DataGridViewEditMode.EditProgrammatically;
            gwFichSup.GridColor = Color.Silver;
            gwFichSup.Location = new Point(4, 232);
            gwFichSup.MultiSelect = false;
            gwFichSup.Name = this.gl(14488);
            gwFichSup.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dataGridViewCellStyle2.Font = new Font(this.gl(928), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            gwFichSup.RowsDefaultCellStyle = dataGridViewCellStyle2;
            gwFichSup.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gwFichSup.ShowEditingIcon = false;
            gwFichSup.Size = new Size(1077, 300);
            gwFichSup.TabIndex = 18;
            gwFichSup.CellClick += gwFichSup_CellClick;
            gwFichSup.ColumnHeaderMouseClick += gwFichSup_ColumnHeaderMouseClick;
            //
            // btnExporter
            //
            btnExporter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnExporter.BackColor = Color.FromArgb(255, 255, 255);
            btnExporter.FlatAppearance.BorderColor = Color.Silver;
            btnExporter.FlatStyle = FlatStyle.Flat;
            btnExporter.Font = new Font(this.gl(928), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnExporter.ForeColor = Color.FromArgb(95, 88, 112);
            btnExporter.ImageAlign = ContentAlignment.MiddleLeft;
            btnExporter.ImageIndex = 2;
            btnExporter.Location = new Point(693, 572);
            btnExporter.Name = this.gl(14510);
            btnExporter.Size = new Size(178, 33);
            btnExporter.TabIndex = 20;
            btnExporter.Text = this.gl(14536);
            btnExporter.UseCompatibleTextRendering = true;
            btnExporter.UseVisualStyleBackColor = false;
            btnExporter.Click += btnExporter_Click;
            //
            // btnQuitter
            //
            btnQuitter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnQuitter.BackColor = Color.FromArgb(255, 255, 255);
            btnQuitter.FlatAppearance.BorderColor = Color.Silver;
            btnQuitter.FlatStyle = FlatStyle.Flat;
            btnQuitter.Font = new Font(this.gl(928), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnQuitter.ForeColor = Color.FromArgb(95, 88, 112);
            btnQuitter.ImageAlign = ContentAlignment.MiddleLeft;
            btnQuitter.ImageIndex = 2;
            btnQuitter.Location = new Point(903, 572);
            btnQuitter.Name = this.gl(7278);
            btnQuitter.Size = new Size(178, 33);
            btnQuitter.TabIndex = 19;
            btnQuitter.Text = this.gl(7302);
            btnQuitter.UseCompatibleTextRendering = true;
            btnQuitter.UseVisualStyleBackColor = false;
            btnQuitter.Click += btnQuitter_Click;
            //
            // btnAnnuler
            //
            btnAnnuler.BackColor = Color.FromArgb(255, 255, 255);
            btnAnnuler.FlatAppearance.BorderColor = Color.Silver;
            btnAnnuler.FlatStyle = FlatStyle.Flat;
            btnAnnuler.Font = new Font(this.gl(928), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnAnnuler.ForeColor = Color.FromArgb(95, 88, 112);
            btnAnnuler.ImageIndex = 0;
            btnAnnuler.Location = new Point(762, 4);
            btnAnnuler.Name = this.gl(14556);
            btnAnnuler.Size = new Size(105, 33);
            btnAnnuler.TabIndex = 6;
            btnAnnuler.Text = this.gl(14580);
            btnAnnuler.UseCompatibleTextRendering = true;
            btnAnnuler.UseVisualStyleBackColor = false;
            btnAnnuler.Visible = false;
            btnAnnuler.Click += btnAnnuler_Click;
            //
            // btnValider
            //
            btnValider.BackColor = Color.FromArgb(255, 255, 255);
            btnValider.FlatAppearance.BorderColor = Color.Silver;
            btnValider.FlatStyle = FlatStyle.Flat;
            btnValider.Font = new Font(this.gl(928), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnValider.ForeColor = Color.FromArgb(95, 88, 112);
            btnValider.ImageIndex = 0;
            btnValider.Location = new Point(641, 4);
            btnValider.Name = this.gl(14598);
            btnValider.Size = new Size(105, 33);
            btnValider.TabIndex = 7;
            btnValider.Text = this.gl(4790);
            btnValider.UseCompatibleTextRendering = true;
            btnValider.UseVisualStyleBackColor = false;
            btnValider.Visible = false;
            btnValider.Click += btnValider_Click;
            //
            // btnCreer
            //
            btnCreer.BackColor = Color.FromArgb(255, 255, 255);
            btnCreer.FlatAppearance.BorderColor = Color.Silver;
            btnCreer.FlatStyle = FlatStyle.Flat;
            btnCreer.Font = new Font(this.gl(928), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnCreer.ForeColor = Color.FromArgb(95, 88, 112);
            btnCreer.ImageIndex = 0;
            btnCreer.Location = new Point(226, 4);
            btnCreer.Name = this.gl(14622);
            btnCreer.Size = new Size(105, 33);
            btnCreer.TabIndex = 8;
            btnCreer.Text = this.gl(14642);
            btnCreer.UseCompatibleTextRendering = true;
            btnCreer.UseVisualStyleBackColor = false;
            btnCreer.Click += btnCreer_Click;
            //
            // btnSupprimer
            //
            btnSupprimer.BackColor = Color.FromArgb(255, 255, 255);
            btnSupprimer.FlatAppearance.BorderColor = Color.Silver;
            btnSupprimer.FlatStyle = FlatStyle.Flat;
            btnSupprimer.Font = new Font(this.gl(928), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnSupprimer.ForeColor = Color.FromArgb(95, 88, 112);
            btnSupprimer.ImageIndex = 0;
            btnSupprimer.Location = new Point(467, 4);
            btnSupprimer.Name = this.gl(14656);
            btnSupprimer.Size = new Size(110, 33);
            btnSupprimer.TabIndex = 12;
            btnSupprimer.Text = this.gl(14684);
            btnSupprimer.UseCompatibleTextRendering = true;
            btnSupprimer.UseVisualStyleBackColor = false;
            btnSupprimer.Click += btnSupprimer_Click;
            //
            // btnModifier
            //
            btnModifier.BackColor = Color.FromArgb(255, 255, 255);
            btnModifier.FlatAppearance.BorderColor = Color.Silver;
            btnModifier.FlatStyle = FlatStyle.Flat;
            btnModifier.Font = new Font(this.gl(928), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnModifier.ForeColor = Color.FromArgb(95, 88, 112);
            btnModifier.ImageIndex = 0;
            btnModifier.Location = new Point(346, 4);
            btnModifier.Name = this.gl(14706);
            btnModifier.Size = new Size(105, 33);
            btnModifier.TabIndex = 13;
            btnModifier.Text = this.gl(14732);
            btnModifier.UseCompatibleTextRendering = true;
            btnModifier.UseVisualStyleBackColor = false;
            btnModifier.Click += btnModifier_Click;
            //
            // cbTypePrestation
            //
            cbTypePrestation.DropDownStyle = ComboBoxStyle.DropDownList;
            cbTypePrestation.Font = new Font(this.gl(928), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cbTypePrestation.ForeColor = Color.FromArgb(95, 88, 112);
            cbTypePrestation.FormattingEnabled = true;
            cbTypePrestation.Location = new Point(87, 56);
            cbTypePrestation.Name = this.gl(14752);
            cbTypePrestation.Size = new Size(150, 23);
            cbTypePrestation.TabIndex = 25;
            //
            // label6
            //
            label6.AutoSize = true;
            label6.Font = new Font(this.gl(928), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label6.Location = new Point(11, 59);
            label6.Name = this.gl(14788);
            label6.Size = new Size(60, 15);
            label6.TabIndex = 24;
            label6.Text = this.gl(14804);
            //
            // label5
            //
            label5.AutoSize = true;
            label5.Font = new Font(this.gl(928), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label5.Location = new Point(392, 57);
            label5.Name = this.gl(14828);
            label5.Size = new Size(123, 15);
            label5.TabIndex = 22;
            label5.Text = this.gl(14844);
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Font = new Font(this.gl(928), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label3.Location = new Point(11, 19);
            label3.Name = this.gl(14888);
            label3.Size = new Size(53, 15);
            label3.TabIndex = 15;
            label3.Text = this.gl(14904);
            //
            // tbNbPrestation
            //
            tbNbPrestation.Font = new Font(this.gl(928), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbNbPrestation.ForeColor = Color.FromArgb(95, 88, 112);
            tbNbPrestation.Location = new Point(539, 54);
            tbNbPrestation.MaxLength = 10;
            tbNbPrestation.Name = this.gl(14926);
            tbNbPrestation.Size = new Size(111, 23);
            tbNbPrestation.TabIndex = 3;
            tbNbPrestation.TextAlign = HorizontalAlignment.Center;
            //
            // panelBoutonEdition
            //
            panelBoutonEdition.BackColor = Color.FromArgb(255, 255, 255);
            panelBoutonEdition.Controls.Add(btnAnnuler);
            panelBoutonEdition.Controls.Add(btnValider);
            panelBoutonEdition.Controls.Add(btnCreer);
            panelBoutonEdition.Controls.Add(btnSupprimer);
            panelBoutonEdition.Controls.Add(btnModifier);
            panelBoutonEdition.Location = new Point(4, 184);
            panelBoutonEdition.Name = this.gl(14958);
            panelBoutonEdition.Size = new Size(1077, 42);
            panelBoutonEdition.TabIndex = 22;
            //
            // panelSaisie
            //
            panelSaisie.BackColor = Color.FromArgb(239, 240, 255);
            panelSaisie.Controls.Add(cbPeriodePresta);
            panelSaisie.Controls.Add(label2);
            panelSaisie.Controls.Add(cbTypePrestation);
            panelSaisie.Controls.Add(label6);
            panelSaisie.Controls.Add(label5);
            panelSaisie.Controls.Add(cbPeriode);
            panelSaisie.Controls.Add(label3);
            panelSaisie.Controls.Add(tbNbPrestation);
            panelSaisie.Location = new Point(4, 63);
            panelSaisie.Name = this.gl(14998);
            panelSaisie.Size = new Size(1077, 116);
            panelSaisie.TabIndex = 17;
            //
            // cbPeriodePresta
            //
            cbPeriodePresta.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPeriodePresta.ForeColor = Color.FromArgb(95, 88, 112);
            cbPeriodePresta.FormattingEnabled = true;
            cbPeriodePresta.Items.AddRange(new object[] {
                this.gl(14248),
                this.gl(14266),
                this.gl(14284),
                this.gl(14296),
                this.gl(14310),
                this.gl(14320),
                this.gl(14332),
                this.gl(14350),
                this.gl(14362),
                this.gl(14384),
                this.gl(14402),
                this.gl(14422)});
            cbPeriodePresta.Location = new Point(899, 56);
            cbPeriodePresta.Name = this.gl(15024);
            cbPeriodePresta.Size = new Size(65, 21);
            cbPeriodePresta.TabIndex = 32;
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Font = new Font(this.gl(928), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label2.Location = new Point(781, 59);
            label2.Name = this.gl(15058);
            label2.Size = new Size(103, 15);
            label2.TabIndex = 33;
            label2.Text = this.gl(15074);
            //
            // cbPeriode
            //
            cbPeriode.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPeriode.Enabled = false;
            cbPeriode.ForeColor = Color.FromArgb(95, 88, 112);
            cbPeriode.FormattingEnabled = true;
            cbPeriode.Items.AddRange(new object[] {
                this.gl(14248),
                this.gl(14266),
                this.gl(14284),
                this.gl(14296),
                this.gl(14310),
                this.gl(14320),
                this.gl(14332),
                this.gl(14350),
                this.gl(14362),
                this.gl(14384),
                this.gl(14402),
                this.gl(14422),
                this.gl(14442)});
            cbPeriode.Location = new Point(87, 16);
            cbPeriode.Name = this.gl(8238);
            cbPeriode.Size = new Size(150, 21);
            cbPeriode.TabIndex = 2;
            cbPeriode.SelectedIndexChanged += cbPeriode_SelectedIndexChanged;
            //
            // lblTitre
            //
            lblTitre.BackColor = Color.FromArgb(23, 161, 224);
            lblTitre.Font = new Font(this.gl(928), 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblTitre.ForeColor = Color.FromArgb(255, 255, 255);
            lblTitre.Location = new Point(4, 3);
            lblTitre.Name = this.gl(2022);
            lblTitre.Size = new Size(1077, 35);
            lblTitre.TabIndex = 16;
            lblTitre.Text = this.gl(15114);
            lblTitre.TextAlign = ContentAlignment.TopCenter;
            //
            // btnDupliquer
            //
            btnDupliquer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnDupliquer.BackColor = Color.FromArgb(255, 255, 255);
            btnDupliquer.FlatAppearance.BorderColor = Color.Silver;
            btnDupliquer.FlatStyle = FlatStyle.Flat;
            btnDupliquer.Font = new Font(this.gl(928), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnDupliquer.ForeColor = Color.FromArgb(95, 88, 112);
            btnDupliquer.ImageAlign = ContentAlignment.MiddleLeft;
            btnDupliquer.ImageIndex = 2;
            btnDupliquer.Location = new Point(488, 572);
            btnDupliquer.Name = this.gl(12438);
            btnDupliquer.Size = new Size(178, 33);
            btnDupliquer.TabIndex = 20;
            btnDupliquer.Text = this.gl(12466);
            btnDupliquer.UseCompatibleTextRendering = true;
            btnDupliquer.UseVisualStyleBackColor = false;
            btnDupliquer.Click += btnDupliquer_Click;
            //
            // MonkeyPoxUI
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1084, 610);
            Controls.Add(gwFichSup);
            Controls.Add(btnDupliquer);
            Controls.Add(gbFiltres);
            Controls.Add(lblSousTitre);
            Controls.Add(btnExporter);
            Controls.Add(btnQuitter);
            Controls.Add(panelBoutonEdition);
            Controls.Add(panelSaisie);
            Controls.Add(lblTitre);
            Icon = (Icon)resources.GetObject(this.gl(2204));
            Name = this.gl(15154);
            StartPosition = FormStartPosition.CenterScreen;
            Text = this.gl(15180);
            Load += MonkeyPoxUI_Load;
            ((ISupportInitialize)errorProvider).EndInit();
            gbFiltres.ResumeLayout(false);
            gbFiltres.PerformLayout();
            ((ISupportInitialize)errorProvider1).EndInit();
            ((ISupportInitialize)gwFichSup).EndInit();
            panelBoutonEdition.ResumeLayout(false);
            panelSaisie.ResumeLayout(false);
            panelSaisie.PerformLayout();
            ResumeLayout(false);
        }
    }
}

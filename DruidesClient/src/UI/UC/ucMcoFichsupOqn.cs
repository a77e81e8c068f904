/*
 * Runs a screen where six extra files (RihnProd, RihnDemand, Ppco, PCR_TAG, Vaccin, MonkeyPox) are
 * picked, checked, cleared and tracked. Each file has an ucImportFichier and a matching
 * ucEtatTransmission tagged with the same TypeFichier. The load handler wires the child controls'
 * events to this control and sets which groups and buttons can be used; the two RIHN groups open
 * only when the period matches one of two fixed values. Every tick or file change is copied into
 * the shared McoInfos.FichsupOqn state through MajVariableFichSup, and ValiderSaisies reads that
 * state before the control run starts on a background task. GererAccessibiliteUC locks or unlocks
 * the screen around long work, and RefreshEtatsTransmissions reloads each transmission panel in
 * turn.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Common;
using DruidesClient.DAL;
using DruidesClient.Models;
using JR.Utils.GUI.Forms;
using DruidesClient.Services;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsupOqn : UserControl
    {
        private bool _chargementEcran = false;
        /// <summary>
        /// Tags each import control and each state control with its TypeFichier. MajVariableFichSup
        /// switches on this tag to choose which McoInfos.FichsupOqn fields to write, so a wrong tag
        /// would store a file under another type.
        /// </summary>
        public ucMcoFichsupOqn()
        {
            // Must run first: the child controls are only created here, and their fields are still
            // null before it.
            InitializeComponent();

            ucImportFichierRihnProd.TypeFichier = TypeFichier.RIHNPROD;
            ucImportFichierRihnProd.EditionFichier = true;
            ucImportFichierRihnDemand.TypeFichier = TypeFichier.RIHNDEMAND;
            ucImportFichierRihnDemand.EditionFichier = true;
            ucImportFichierPpco.TypeFichier = TypeFichier.PPCO;
            ucImportFichierPpco.EditionFichier = true;
            ucImportFichierPCR_TAG.TypeFichier = TypeFichier.PCR_TAG;
            ucImportFichierPCR_TAG.EditionFichier = true;
            ucImportFichierVaccin.TypeFichier = TypeFichier.VACCIN;
            ucImportFichierVaccin.EditionFichier = true;
            ucImportFichierMonkeyPox.TypeFichier = TypeFichier.MONKEYPOX;
            ucImportFichierMonkeyPox.EditionFichier = true;

            ucEtatTransmissionRihnProd.TypeFichier = TypeFichier.RIHNPROD;
            ucEtatTransmissionRihnDemand.TypeFichier = TypeFichier.RIHNDEMAND;
            ucEtatTransmissionPPCO.TypeFichier = TypeFichier.PPCO;
            ucEtatTransmissionPCR_TAG.TypeFichier = TypeFichier.PCR_TAG;
            ucEtatTransmissionVaccin.TypeFichier = TypeFichier.VACCIN;
            ucEtatTransmissionMonkeyPox.TypeFichier = TypeFichier.MONKEYPOX;
        }

        /// <summary>
        /// Reruns the load handler from outside, so the wiring and the period and offline rules are
        /// applied again with the current DruidesInfos values.
        /// </summary>
        public void RechargerLoad()
        {
            ucMCOFichsupOqn_Load(this, new EventArgs());
        }

        /// <summary>
        /// Runs in this order: wire the child events, apply the RIHN period rule, then set the
        /// action buttons. The wiring must come first so that the unticks in the period block reach
        /// cb_CheckedChanged.
        /// </summary>
        private void ucMCOFichsupOqn_Load(object sender, EventArgs e)
        {
            // Controls are matched on exact type, so subclasses of GroupBox, ucImportFichier or
            // ucEtatTransmission are skipped. RechargerLoad also runs this method, so each handler
            // is removed before it is added: every wired button fires its handler once.
            foreach (Control ctrlGB in panelMain.Controls)
            {
                if (ctrlGB.GetType() == typeof(GroupBox))
                {
                    foreach (Control ctrlWork in ctrlGB.Controls)
                    {
                        if (ctrlWork.GetType() == typeof(ucImportFichier))
                        {
                            ucImportFichier ucFic = (ucImportFichier)ctrlWork;
                            ucFic.btnSelectFichierClick -= ucImportFichier_btnSelectFichierClick;
                            ucFic.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
                            ucFic.btnClearClick -= ucImportFichier_btnClearClick;
                            ucFic.btnClearClick += ucImportFichier_btnClearClick;
                            ucFic.btnEditClick -= ucImportFichier_btnEditClick;
                            ucFic.btnEditClick += ucImportFichier_btnEditClick;
                            ucFic.cbFic.CheckedChanged -= cb_CheckedChanged;
                            ucFic.cbFic.CheckedChanged += cb_CheckedChanged;
                        }
                        else if (ctrlWork.GetType() == typeof(ucEtatTransmission))
                        {
                            ucEtatTransmission ucEtatTransmit = (ucEtatTransmission)ctrlWork;
                            ucEtatTransmit.lblEtatTransmission.Visible = false;
                            ucEtatTransmit.btnEditRapportGlobalClick -= ucEtatTransmission_btnEditRapportGlobalClick;
                            ucEtatTransmit.btnEditRapportGlobalClick += ucEtatTransmission_btnEditRapportGlobalClick;
                            ucEtatTransmit.btnEditRapportDetailClick -= ucEtatTransmission_btnEditRapportDetailClick;
                            ucEtatTransmit.btnEditRapportDetailClick += ucEtatTransmission_btnEditRapportDetailClick;
                            ucEtatTransmit.btnRefreshEtatClick -= btnActualiser2_Click;
                            ucEtatTransmit.btnRefreshEtatClick += btnActualiser2_Click;
                            // The approval button is found by its name inside ucEtatTransmission;
                            // this tree's ucEtatTransmission has none, so nothing is set then.
                            if (ucEtatTransmit.Controls["btnApprouverValider"] is Control btnApprouverValider)
                                btnApprouverValider.Enabled = !DruidesInfos.ModeHorsLigne;
                        }
                    }
                }
            }

            // Removes PREFIXCLASSIQUEPERIODE from AnneePeriode and compares the rest with "202304"
            // or "202312". In M0 mode it instead builds Annee plus PeriodeForM0 padded to two
            // digits: Annee "2023" and PeriodeForM0 "4" give "202304", which matches. The same
            // test is repeated in ValiderSaisies and GererAccessibiliteUC, so all three must be
            // changed together.
            if (String.Compare(DruidesInfos.AnneePeriode.Replace(SharedAnoHosp.Constantes.PREFIXCLASSIQUEPERIODE, ""), "202304") == 0 || String.Compare(DruidesInfos.AnneePeriode.Replace(SharedAnoHosp.Constantes.PREFIXCLASSIQUEPERIODE, ""), "202312") == 0
                || (DruidesInfos.Periode == SharedAnoHosp.Constantes.PERIODE_EGALE_M0 && (String.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), "202304") == 0 || String.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), "202312") == 0)))
            {
                gbRihnProd.Enabled = true;
                gbRihnDemand.Enabled = true;
                ucEtatTransmissionRihnProd.Enabled = true;
                ucEtatTransmissionRihnDemand.Enabled = true;
            }
            else
            {
                gbRihnProd.Enabled = false;
                gbRihnDemand.Enabled = false;
                ucEtatTransmissionRihnProd.Enabled = false;
                ucEtatTransmissionRihnDemand.Enabled = false;
                // A tick that goes from true to false raises cb_CheckedChanged, which clears the
                // matching Selected flag in McoInfos.FichsupOqn, so ValiderSaisies no longer
                // counts a disabled RIHN file.
                ucImportFichierRihnProd.cbFic.Checked = false;
                ucImportFichierRihnDemand.cbFic.Checked = false;
            }
            // Offline mode blocks the ePMSI state, processing and transmission buttons. A control
            // already in progress (TokenControleEnCours) blocks a new control, and export stays
            // open.
            btnEtatePMSI.Enabled = !DruidesInfos.ModeHorsLigne;

            btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
            btnExporter.Enabled = true;
            btnTraiter.Enabled = !DruidesInfos.ModeHorsLigne;
            btnTransmettre.Enabled = !DruidesInfos.ModeHorsLigne;
        }

        private async void ucMcoFichsupOqn_VisibleChanged(object sender, EventArgs e)
        {
        }

        private void btnControler_Click(object sender, EventArgs e)
        {
            try
            {
                // User input is checked first, which also fills errorProvider, then the repository
                // parameters. The screen is locked and the work started only after both pass; a
                // failed check leaves the screen enabled.
                if (ValiderSaisies())
                {
                    if (DruidesInfosSrv.ValiderParamRep(true, true, true, false))
                    {
                        ucTextProgressBar1.Titre = "Contrôler les fichiers supplémentaires";
                        GererAccessibiliteUC(false);
                        // The control runs on the thread pool and is not awaited, so the catch
                        // below only covers the synchronous checks. Exceptions raised inside
                        // the control are not caught here.
                        Task.Run(() => FichSupRihnPpcoPcrVaccinMonkeyPox());
                    }
                }

            }
            catch (Exception ex)
            {
                FlexibleMessageBox.Show($@"Une erreur est survenue lors du contrôle des fichiers supplémentaires.{Environment.NewLine}{ex.Message}", "Contrôler les fichiers supplémentaires", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true only when at least one file is selected and every ticked file passes
        /// ValiderFichier. The selection test reads the Selected flags that earlier ticks stored in
        /// McoInfos.FichsupOqn, not the checkboxes themselves.
        /// </summary>
        public bool ValiderSaisies()
        {
            bool isValide = true;
            // Removes the markers from any earlier run so only the problems found now are shown.
            errorProvider.Clear();
            if (!McoInfos.FichsupOqn.RihnDemandeurSelected
                && !McoInfos.FichsupOqn.RihnProducteurSelected
                && !McoInfos.FichsupOqn.PpcoSelected
                && !McoInfos.FichsupOqn.PcrSelected
                && !McoInfos.FichsupOqn.VaccinSelected
                && !McoInfos.FichsupOqn.MonkeyPoxSelected)
            {
                // The RIHN controls get the "tick at least one" marker only in the periods where
                // their groups are enabled; the other four controls always get it.
                if (String.Compare(DruidesInfos.AnneePeriode.Replace(SharedAnoHosp.Constantes.PREFIXCLASSIQUEPERIODE, ""), "202304") == 0 || String.Compare(DruidesInfos.AnneePeriode.Replace(SharedAnoHosp.Constantes.PREFIXCLASSIQUEPERIODE, ""), "202312") == 0
                || (DruidesInfos.Periode == SharedAnoHosp.Constantes.PERIODE_EGALE_M0 && (String.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), "202304") == 0 || String.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), "202312") == 0)))
                {
                    errorProvider.SetError(ucImportFichierRihnProd, @"Vous devez cocher au moins l'un des fichiers à controler/transmettre");
                    errorProvider.SetError(ucImportFichierRihnDemand, @"Vous devez cocher au moins l'un des fichiers à controler/transmettre");
                }
                errorProvider.SetError(ucImportFichierPpco, @"Vous devez cocher au moins l'un des fichiers à controler/transmettre");
                errorProvider.SetError(ucImportFichierPCR_TAG, @"Vous devez cocher au moins l'un des fichiers à controler/transmettre");
                errorProvider.SetError(ucImportFichierVaccin, @"Vous devez cocher au moins l'un des fichiers à controler/transmettre");
                errorProvider.SetError(ucImportFichierMonkeyPox, @"Vous devez cocher au moins l'un des fichiers à controler/transmettre");
                return false;
            }

            // `&=` on bool does not short-circuit, so ValiderFichier runs for all six controls and
            // each shows its own error. For example, an empty Ppco path and a missing Vaccin file
            // are both marked, and the result is false.
            isValide &= ValiderFichier(ucImportFichierRihnProd);
            isValide &= ValiderFichier(ucImportFichierRihnDemand);
            isValide &= ValiderFichier(ucImportFichierPpco);
            isValide &= ValiderFichier(ucImportFichierPCR_TAG);
            isValide &= ValiderFichier(ucImportFichierVaccin);
            isValide &= ValiderFichier(ucImportFichierMonkeyPox);

            return isValide;
        }

        /// <summary>
        /// First copies the control's state into McoInfos.FichsupOqn. Then, for a ticked file only,
        /// checks in order that the path text is not empty, the file exists, its length is not zero
        /// and Common.Utils.IsTextFile accepts it. The first check that fails sets the message and
        /// returns false; an unticked control returns true whatever its path holds.
        /// </summary>
        private bool ValiderFichier(ucImportFichier uc)
        {
            MajVariableFichSup(uc, uc.NomFichier);

            if (uc.cbFic.Checked)
            {
                if (string.IsNullOrEmpty(uc.txtFichierImport.Text))
                {
                    errorProvider.SetError(uc, @"Veuillez renseigner le fichier " + uc.TitreFichier);
                    return false;
                }

                // Vérifier que le fichier pointé existe
                if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !File.Exists(uc.txtFichierImport.Text))
                {
                    errorProvider.SetError(uc, @"Le fichier " + uc.TitreFichier + @" ne peut être trouvé");
                    return false;
                }

                // Vérifier que le fichier n'est pas vide
                if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && File.Exists(uc.txtFichierImport.Text) && new FileInfo(uc.txtFichierImport.Text).Length == 0)
                {
                    errorProvider.SetError(uc, @"Le fichier " + uc.TitreFichier + @" est vide");
                    return false;
                }

                // Verifier si le fichier pointé est bien un fichier texte (rien a faire avec l'extension)
                if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !Common.Utils.IsTextFile(uc.txtFichierImport.Text))
                {
                    errorProvider.SetError(uc, @"Le fichier " + uc.TitreFichier + @" n'est pas un fichier texte valide.");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies report paths from McoInfos.FichsupOqn into the state control of the given type,
        /// and both RIHN types take the same RIHN paths. For the detail CSV, the aggregated file is
        /// used when it exists on disk, else the plain detail file. For example, with no PPCO
        /// AgregDetailCsv on disk, the PPCO panel gets FichierRapportFsOqnPpcoDetailCsv; any other
        /// TypeFichier changes no panel.
        /// </summary>
        public void RecupererNomFichierRapport(TypeFichier type)
        {
            switch (type)
            {
                case TypeFichier.RIHNPROD:
                    ucEtatTransmissionRihnProd.FichierRapportGlobal = McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobal;
                    ucEtatTransmissionRihnProd.FichierRapportDetailCsv = File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnRihnAgregDetailCsv)
                        ? McoInfos.FichsupOqn.FichierRapportFsOqnRihnAgregDetailCsv
                        : McoInfos.FichsupOqn.FichierRapportFsOqnRihnDetailCsv;
                    break;
                case TypeFichier.RIHNDEMAND:
                    ucEtatTransmissionRihnDemand.FichierRapportGlobal = McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobal;
                    ucEtatTransmissionRihnDemand.FichierRapportDetailCsv = File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnRihnAgregDetailCsv)
                        ? McoInfos.FichsupOqn.FichierRapportFsOqnRihnAgregDetailCsv
                        : McoInfos.FichsupOqn.FichierRapportFsOqnRihnDetailCsv;
                    break;
                case TypeFichier.PPCO:
                    ucEtatTransmissionPPCO.FichierRapportGlobal = McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobal;
                    ucEtatTransmissionPPCO.FichierRapportDetailCsv = File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoAgregDetailCsv)
                        ? McoInfos.FichsupOqn.FichierRapportFsOqnPpcoAgregDetailCsv
                        : McoInfos.FichsupOqn.FichierRapportFsOqnPpcoDetailCsv;
                    break;
                case TypeFichier.PCR_TAG:
                    ucEtatTransmissionPCR_TAG.FichierRapportGlobal = McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobal;
                    ucEtatTransmissionPCR_TAG.FichierRapportDetailCsv = File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnPcrAgregDetailCsv)
                        ? McoInfos.FichsupOqn.FichierRapportFsOqnPcrAgregDetailCsv
                        : McoInfos.FichsupOqn.FichierRapportFsOqnPcrDetailCsv;
                    break;
                case TypeFichier.VACCIN:
                    ucEtatTransmissionVaccin.FichierRapportGlobal = McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobal;
                    ucEtatTransmissionVaccin.FichierRapportDetailCsv = File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinAgregDetailCsv)
                        ? McoInfos.FichsupOqn.FichierRapportFsOqnVaccinAgregDetailCsv
                        : McoInfos.FichsupOqn.FichierRapportFsOqnVaccinDetailCsv;
                    break;
                case TypeFichier.MONKEYPOX:
                    ucEtatTransmissionMonkeyPox.FichierRapportGlobal = McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobal;
                    ucEtatTransmissionMonkeyPox.FichierRapportDetailCsv = File.Exists(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxAgregDetailCsv)
                        ? McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxAgregDetailCsv
                        : McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxDetailCsv;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Locks the screen and empties all six panels first, so no old report stays visible while
        /// the others load. Each panel is then reloaded with its import control one after another,
        /// in group order, and the screen is unlocked after the sixth.
        /// </summary>
        public async Task RefreshEtatsTransmissions()
        {
            GererAccessibiliteUC(false);
            ucEtatTransmissionRihnProd.ViderControlRapports();
            ucEtatTransmissionRihnDemand.ViderControlRapports();
            ucEtatTransmissionPPCO.ViderControlRapports();
            ucEtatTransmissionPCR_TAG.ViderControlRapports();
            ucEtatTransmissionVaccin.ViderControlRapports();
            ucEtatTransmissionMonkeyPox.ViderControlRapports();

            await GererEtatTransmissions(ucEtatTransmissionRihnProd, ucImportFichierRihnProd);
            await GererEtatTransmissions(ucEtatTransmissionRihnDemand, ucImportFichierRihnDemand);
            await GererEtatTransmissions(ucEtatTransmissionPPCO, ucImportFichierPpco);
            await GererEtatTransmissions(ucEtatTransmissionPCR_TAG, ucImportFichierPCR_TAG);
            await GererEtatTransmissions(ucEtatTransmissionVaccin, ucImportFichierVaccin);
            await GererEtatTransmissions(ucEtatTransmissionMonkeyPox, ucImportFichierMonkeyPox);
            GererAccessibiliteUC(true);
        }

        /// <summary>
        /// With false, locks the action buttons and group boxes and shows pbWait. With true,
        /// unlocks them, but each button still keeps its own rule.
        /// </summary>
        private void GererAccessibiliteUC(bool accessible)
        {
            // Because of `accessible &&`, unlocking never opens a button that offline mode or a
            // running control keeps closed: with ModeHorsLigne true, btnTraiter stays disabled
            // after GererAccessibiliteUC(true).
            btnEtatePMSI.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            btnControler.Enabled = accessible && !DruidesInfos.TokenControleEnCours;
            btnExporter.Enabled = accessible;
            btnTraiter.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            btnTransmettre.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            btnClearAll.Enabled = accessible;
            // Every GroupBox directly inside panelMain follows accessible, the RIHN groups
            // included. The period test below overrides them, so it must stay after this loop.
            foreach (Control ctrlGB in panelMain.Controls)
            {
                if (ctrlGB.GetType() == typeof(GroupBox))
                {
                    ctrlGB.Enabled = accessible;
                }
            }

            if (String.Compare(DruidesInfos.AnneePeriode.Replace(SharedAnoHosp.Constantes.PREFIXCLASSIQUEPERIODE, ""), "202304") == 0 || String.Compare(DruidesInfos.AnneePeriode.Replace(SharedAnoHosp.Constantes.PREFIXCLASSIQUEPERIODE, ""), "202312") == 0
                || (DruidesInfos.Periode == SharedAnoHosp.Constantes.PERIODE_EGALE_M0 && (String.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), "202304") == 0 || String.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), "202312") == 0)))
            {
                gbRihnProd.Enabled = accessible;
                gbRihnDemand.Enabled = accessible;
                ucEtatTransmissionRihnProd.Enabled = accessible;
                ucEtatTransmissionRihnDemand.Enabled = accessible;
            }
            else
            {
                // Outside the matching periods, the RIHN groups and panels stay disabled even when
                // accessible is true, and their ticks are cleared.
                gbRihnProd.Enabled = false;
                gbRihnDemand.Enabled = false;
                ucImportFichierRihnProd.cbFic.Checked = false;
                ucEtatTransmissionRihnProd.Enabled = false;
                ucEtatTransmissionRihnDemand.Enabled = false;
                ucImportFichierRihnProd.cbFic.Checked = false;
                ucImportFichierRihnDemand.cbFic.Checked = false;
            }

            // The wait picture is shown exactly while the screen is locked.
            pbWait.Visible = !accessible;
        }

        /// <summary>
        /// Clears the marker on the owning ucImportFichier as soon as the tick changes, then stores
        /// the new tick and current NomFichier. The casts rely on the sender being a CheckBox whose
        /// parent is the ucImportFichier.
        /// </summary>
        private async void cb_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = ((CheckBox)sender);
            errorProvider.SetError(cb.Parent, @"");
            ucImportFichier ucFic = ((ucImportFichier)cb.Parent);
            MajVariableFichSup(ucFic, ucFic.NomFichier);
        }

        /// <summary>
        /// The only place in this control that writes the file names and Selected flags of
        /// McoInfos.FichsupOqn, one name and flag pair for each TypeFichier. The name comes from
        /// nomFic but the flag from the live tick, so callers pass string.Empty to clear a name. A
        /// type with no case writes nothing.
        /// </summary>
        private void MajVariableFichSup(ucImportFichier ucFic, string nomFic)
        {
            switch (ucFic.TypeFichier)
            {
                case TypeFichier.RIHNPROD:
                    McoInfos.FichsupOqn.FichierRihnProducteur = nomFic;
                    McoInfos.FichsupOqn.RihnProducteurSelected = ucFic.cbFic.Checked;
                    break;
                case TypeFichier.RIHNDEMAND:
                    McoInfos.FichsupOqn.FichierRihnDemandeur = nomFic;
                    McoInfos.FichsupOqn.RihnDemandeurSelected = ucFic.cbFic.Checked;
                    break;
                case TypeFichier.PPCO:
                    McoInfos.FichsupOqn.FichierPpco = nomFic;
                    McoInfos.FichsupOqn.PpcoSelected = ucFic.cbFic.Checked;
                    break;
                case TypeFichier.PCR_TAG:
                    McoInfos.FichsupOqn.FichierPcr = nomFic;
                    McoInfos.FichsupOqn.PcrSelected = ucFic.cbFic.Checked;
                    break;
                case TypeFichier.VACCIN:
                    McoInfos.FichsupOqn.FichierVaccin = nomFic;
                    McoInfos.FichsupOqn.VaccinSelected = ucFic.cbFic.Checked;
                    break;
                case TypeFichier.MONKEYPOX:
                    McoInfos.FichsupOqn.FichierMonkeyPox = nomFic;
                    McoInfos.FichsupOqn.MonkeyPoxSelected = ucFic.cbFic.Checked;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Ticks the control only when the chosen path exists on disk; that tick change stores the
        /// state through cb_CheckedChanged. The call below stores the name in every case, even when
        /// no file was found and the tick did not change.
        /// </summary>
        protected void ucImportFichier_btnSelectFichierClick(object sender, EventArgs e)
        {
            ucImportFichier ucFic = ((ucImportFichier)sender);
            if (File.Exists(ucFic.NomFichier))
            {
                ucFic.cbFic.Checked = true;
            }
            MajVariableFichSup(ucFic, ucFic.NomFichier);
        }

        /// <summary>
        /// Unticking can raise cb_CheckedChanged, which stores the old NomFichier. The call below
        /// runs after it with string.Empty, so the stored name ends up empty.
        /// </summary>
        protected void ucImportFichier_btnClearClick(object sender, EventArgs e)
        {
            ucImportFichier ucFic = ((ucImportFichier)sender);
            errorProvider.SetError(ucFic, "");
            ucFic.cbFic.Checked = false;
            MajVariableFichSup(ucFic, string.Empty);
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            // For each file, this order is followed: untick, clear the name, sync McoInfos, then
            // save the tick and import path. This is done for RIH-N producer, RIH-N requester,
            // PPCO, PCR, vaccine and monkeypox.
            ucImportFichierRihnProd.cbFic.Checked = false;
            // The untick above can already have stored the old name through cb_CheckedChanged.
            // Emptying NomFichier and then calling MajVariableFichSup leaves both the name and the
            // flag cleared.
            ucImportFichierRihnProd.NomFichier = string.Empty;
            MajVariableFichSup(ucImportFichierRihnProd, string.Empty);
            ucImportFichierRihnProd.EnregistrerCoche(false);
            ucImportFichierRihnProd.EnregitrerFichierImport();

            ucImportFichierRihnDemand.cbFic.Checked = false;
            ucImportFichierRihnDemand.NomFichier = string.Empty;
            MajVariableFichSup(ucImportFichierRihnDemand, string.Empty);
            ucImportFichierRihnDemand.EnregistrerCoche(false);
            ucImportFichierRihnDemand.EnregitrerFichierImport();

            ucImportFichierPpco.cbFic.Checked = false;
            ucImportFichierPpco.NomFichier = string.Empty;
            MajVariableFichSup(ucImportFichierPpco, string.Empty);
            ucImportFichierPpco.EnregistrerCoche(false);
            ucImportFichierPpco.EnregitrerFichierImport();

            ucImportFichierPCR_TAG.cbFic.Checked = false;
            ucImportFichierPCR_TAG.NomFichier = string.Empty;
            MajVariableFichSup(ucImportFichierPCR_TAG, string.Empty);
            ucImportFichierPCR_TAG.EnregistrerCoche(false);
            ucImportFichierPCR_TAG.EnregitrerFichierImport();

            ucImportFichierVaccin.cbFic.Checked = false;
            ucImportFichierVaccin.NomFichier = string.Empty;
            MajVariableFichSup(ucImportFichierVaccin, string.Empty);
            ucImportFichierVaccin.EnregistrerCoche(false);
            ucImportFichierVaccin.EnregitrerFichierImport();

            // A seventh file type would need its own block here, as well as entries in the
            // constructor, MajVariableFichSup and RecupererNomFichierRapport.
            ucImportFichierMonkeyPox.cbFic.Checked = false;
            ucImportFichierMonkeyPox.NomFichier = string.Empty;
            MajVariableFichSup(ucImportFichierMonkeyPox, string.Empty);
            ucImportFichierMonkeyPox.EnregistrerCoche(false);
            ucImportFichierMonkeyPox.EnregitrerFichierImport();
        }
    }
}

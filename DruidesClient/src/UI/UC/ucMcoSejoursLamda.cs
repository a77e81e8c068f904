/*
 * Lets the user pick the input files for one MCO import, then keeps their paths in the shared
 * static McoInfos.SejoursLamda object. The constructor gives each ucImportFichier child a title
 * and a TypeFichier, and that TypeFichier is what the shared select and clear handlers switch on
 * to find the matching McoInfos field. Each time the control becomes visible, it reloads every
 * file name, copies the names into McoInfos and recomputes which buttons are enabled from the
 * online and token state. The MED/APAC radio buttons and the HOSP_PMSI checkbox store their choice
 * through ImportOptionsSrv and mirror it into McoInfos as well.
 */
using DruidesClient.Models;
using DruidesClient.Properties;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using static DruidesClient.Models.Cst.MCO;

namespace DruidesClient.UI.UC
{
    using TypeFichier = DruidesClient.Models.TypeFichier;

    public partial class ucMcoSejoursLamda : UserControl
    {
        private Dictionary<string, int> _hauteursCtrl_accordeon;
        /// <summary>
        /// Stores the two option objects below through Enregistrer, which takes them by ref.
        /// </summary>
        private ImportOptionsSrv importOptSrv;
        /// <summary>
        /// Holds the MED/APAC choice. Its Valeur is the name of an OptionMed member (NOAPAC,
        /// FICHIERUNIQUE or DOUBLEFICHIERS), set by whichever radio handler runs.
        /// </summary>
        private ImportOptions importOptMedMedatu;
        /// <summary>
        /// Holds the HOSP_PMSI checkbox state as the string "1" or "0".
        /// </summary>
        private ImportOptions importOptHospPmsi;

        private IContainer components;
        private GroupBox gbFichcomp;
        private GroupBox gbSejours;
        private ucImportFichier ucImportFichierRSS;
        private ucImportFichier ucImportFichierMaisNaiss;
        private ucImportFichier ucImportFichierIVG;
        private ucImportFichier ucImportFichierDIP;
        private ucImportFichier ucImportFichierPIE;
        private ucImportFichier ucImportFichierPO;
        private ucImportFichier ucImportFichierDMI;
        private ucImportFichier ucImportFichierMEDAPAC;
        private ucImportFichier ucImportFichierMED;
        private ucImportFichier ucImportFichierUM;
        private GroupBox gbAnoHosp;
        private ucImportFichier ucImportFichierANOHOSP;
        /// <summary>
        /// Starts disabled in the constructor. Only cbHOSPPMSI_CheckedChanged turns it on or off
        /// afterwards.
        /// </summary>
        private ucImportFichier ucImportFichierHOSPPMSI;
        private CheckBox cbHOSPPMSI;
        /// <summary>
        /// Of the three MED/APAC radio buttons, only this one (separate files) enables the APAC
        /// import control.
        /// </summary>
        private RadioButton rbMEDetAPACFichiersDistincts;
        private RadioButton rbMEDetAPACFichierUnique;
        private RadioButton rbNoAPAC;
        private ErrorProvider errorProvider;
        private GroupBox gbTransmission;
        /// <summary>
        /// Its child button named "btnEdithisto" is reached by name in the VisibleChanged handler,
        /// so renaming that child breaks the lookup.
        /// </summary>
        private ucEtatTransmission ucEtatTransmission;
        private DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private ucImportFichier ucImportFichierTRANSP;
        private ucImportFichier ucImportFichierMEDACAN;
        private Button btnTraiter;
        private Button btnTransmettre;
        private Button btnControler;
        private PictureBox pbWait;
        private Panel panelBouton;
        private Panel panelMain;
        private Button btGestionUM;
        private PictureBox picgbFichcomp;
        private Button btnEtatePMSI;
        private ucTextProgressBar ucTextProgressBar1;
        private Button btnExporter;
        private Button btnClearAll;
        private GroupBox gbDatexp;
        private PictureBox picgbDatexp;
        private ucImportFichier ucImportFichierDXPImmuno;
        private Button btnInOut;

        public ucMcoSejoursLamda()
        {
            _hauteursCtrl_accordeon = new Dictionary<string, int>();
            // The service and option objects are created before InitializeComponent. Any
            // CheckedChanged handler that fires while the designer code sets initial values will
            // then find them allocated.
            importOptSrv = new ImportOptionsSrv();
            importOptMedMedatu = new ImportOptions();
            importOptHospPmsi = new ImportOptions();

            InitializeComponent();

            // Every import control gets a title, a TypeFichier and EditionFichier = false. The
            // TypeFichier value must match a case in the select and clear switches, or that
            // control's path never reaches McoInfos.
            ucImportFichierRSS.TitreFichier = "Fichier RSA au format RSS (*.xxx)";
            ucImportFichierRSS.TypeFichier = TypeFichier.RSS;
            ucImportFichierRSS.EditionFichier = false;

            ucImportFichierUM.TitreFichier = "Fichier UM au format .CSV";
            ucImportFichierUM.TypeFichier = TypeFichier.UM;
            ucImportFichierUM.EditionFichier = false;

            ucImportFichierMED.TitreFichier = "Fichier MED transmis AVANT mise à jour des codes ATU (*.txt)";
            ucImportFichierMED.TypeFichier = TypeFichier.MED;
            ucImportFichierMED.EditionFichier = false;

            ucImportFichierMEDAPAC.TitreFichier = "Fichier APACPA transmis AVANT mise à jour des codes ATU (*.txt)";
            ucImportFichierMEDAPAC.TypeFichier = TypeFichier.MEDAPAC;
            ucImportFichierMEDAPAC.EditionFichier = false;

            ucImportFichierDMI.TitreFichier = "Fichier DMI (*.txt)";
            ucImportFichierDMI.TypeFichier = TypeFichier.DMI;
            ucImportFichierDMI.EditionFichier = false;

            ucImportFichierPO.TitreFichier = "Fichier PO (*.txt)";
            ucImportFichierPO.TypeFichier = TypeFichier.PO;
            ucImportFichierPO.EditionFichier = false;

            ucImportFichierPIE.TitreFichier = "Fichier PIE TEST (*.txt)";
            ucImportFichierPIE.TypeFichier = TypeFichier.PIE;
            ucImportFichierPIE.EditionFichier = false;

            ucImportFichierDIP.TitreFichier = "Fichier DIP TEST (*.txt)";
            ucImportFichierDIP.TypeFichier = TypeFichier.DIP;
            ucImportFichierDIP.EditionFichier = false;

            ucImportFichierIVG.TitreFichier = "Fichier IVG (*.txt)";
            ucImportFichierIVG.TypeFichier = TypeFichier.IVG;
            ucImportFichierIVG.EditionFichier = false;

            ucImportFichierMaisNaiss.TitreFichier = "Fichier MAISONNAISS (*.txt)";
            ucImportFichierMaisNaiss.TypeFichier = TypeFichier.MAISONNAISS;
            ucImportFichierMaisNaiss.EditionFichier = false;

            ucImportFichierMEDACAN.TitreFichier = "Fichier MEDACAN (*.txt)";
            ucImportFichierMEDACAN.TypeFichier = TypeFichier.MEDACAN;
            ucImportFichierMEDACAN.EditionFichier = false;

            ucImportFichierTRANSP.TitreFichier = "Fichier FCTRANSP (*.txt)";
            ucImportFichierTRANSP.TypeFichier = TypeFichier.FCTRANSP;
            ucImportFichierTRANSP.EditionFichier = false;

            ucImportFichierANOHOSP.TitreFichier = "Fichier AnoHosp (*.txt)";
            ucImportFichierANOHOSP.TypeFichier = TypeFichier.ANOHOSP;
            ucImportFichierANOHOSP.EditionFichier = false;

            ucImportFichierHOSPPMSI.TitreFichier = "Fichier HOSP_PMSI (*.txt)";
            // Disabled until the HOSP_PMSI checkbox is ticked.
            ucImportFichierHOSPPMSI.Enabled = false;
            ucImportFichierHOSPPMSI.TypeFichier = TypeFichier.HOSPPMSI;
            ucImportFichierHOSPPMSI.EditionFichier = false;

            ucImportFichierDXPImmuno.TitreFichier = "Fichier DXP.IMMUNO (*.txt)";
            ucImportFichierDXPImmuno.TypeFichier = TypeFichier.DXPIMMUNO;
            ucImportFichierDXPImmuno.EditionFichier = false;
        }

        /// <summary>
        /// Runs on every Visible change, but does work only when the control is being shown, not
        /// when it is hidden.
        /// </summary>
        private void ucMcoSejoursLamda_VisibleChanged(object sender, EventArgs e)
        {
            // The empty catch swallows any exception. If one step fails, the steps after it are
            // skipped with no message, so McoInfos or the button states can be left partly
            // updated.
            try
            {
                if (Visible)
                {
                    // Scans only the direct children of panelMain, and only one level inside each
                    // GroupBox. The match on the exact type means a control nested deeper, or one
                    // derived from ucImportFichier or GroupBox, is not reloaded.
                    foreach (Control c in panelMain.Controls)
                    {
                        if (c.GetType() == typeof(GroupBox))
                        {
                            foreach (Control c1 in c.Controls)
                            {
                                if (c1.GetType() == typeof(ucImportFichier))
                                {
                                    ((ucImportFichier)c1).ChargerNomFichier();
                                }
                            }
                        }
                    }

                    // cas spécifique IVG absent en 2023
                    if (DruidesInfos.Annee == "2023")
                        ucImportFichierIVG.Visible = false;
                    else
                        ucImportFichierIVG.Visible = true;

                    // Copies the freshly reloaded names into the shared state, replacing whatever
                    // McoInfos held before. The IVG path is copied even in the year when its
                    // control is hidden.
                    McoInfos.SejoursLamda.RepRss = ucImportFichierRSS.NomFichier;
                    McoInfos.SejoursLamda.RepUm = ucImportFichierUM.NomFichier;
                    McoInfos.SejoursLamda.RepAnoHosp = ucImportFichierANOHOSP.NomFichier;
                    McoInfos.SejoursLamda.RepHospPmsi = ucImportFichierHOSPPMSI.NomFichier;
                    McoInfos.SejoursLamda.Fichcomp.RepMed = ucImportFichierMED.NomFichier;
                    McoInfos.SejoursLamda.Fichcomp.RepMedapac = ucImportFichierMEDAPAC.NomFichier;
                    McoInfos.SejoursLamda.Fichcomp.RepPo = ucImportFichierPO.NomFichier;
                    McoInfos.SejoursLamda.Fichcomp.RepPie = ucImportFichierPIE.NomFichier;
                    McoInfos.SejoursLamda.Fichcomp.RepDip = ucImportFichierDIP.NomFichier;
                    McoInfos.SejoursLamda.Fichcomp.RepDmi = ucImportFichierDMI.NomFichier;
                    McoInfos.SejoursLamda.Fichcomp.RepIvg = ucImportFichierIVG.NomFichier;
                    McoInfos.SejoursLamda.Fichcomp.RepMaisNaiss = ucImportFichierMaisNaiss.NomFichier;
                    McoInfos.SejoursLamda.Fichcomp.RepMedacan = ucImportFichierMEDACAN.NomFichier;
                    McoInfos.SejoursLamda.Fichcomp.RepTransp = ucImportFichierTRANSP.NomFichier;
                    McoInfos.SejoursLamda.Datexp.RepImmuno = ucImportFichierDXPImmuno.NomFichier;

                    // Syncs the shared HOSP_PMSI flag from the checkbox, in case it was set
                    // without its CheckedChanged handler running.
                    McoInfos.SejoursLamda.HospPmsi = cbHOSPPMSI.Checked;

                    // The &= only keeps a button enabled if it already was. In offline mode these
                    // buttons get disabled, and returning online does not re-enable them here. For
                    // example, Enabled true with ModeHorsLigne true gives false, and every later
                    // pass keeps it false.
                    btnEtatePMSI.Enabled &= !DruidesInfos.ModeHorsLigne;
                    // Assigned outright rather than with &=, so this button comes back as soon as
                    // TokenControleEnCours is false again.
                    btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
                    // Combining with true leaves the export button's current state unchanged.
                    btnExporter.Enabled &= true;
                    btnTraiter.Enabled &= !DruidesInfos.ModeHorsLigne;
                    btnTransmettre.Enabled &= !DruidesInfos.ModeHorsLigne;
                    // The string indexer returns null when no child has that name. The null access
                    // would then throw and be swallowed by the catch above.
                    ucEtatTransmission.Controls["btnEdithisto"].Enabled &= !DruidesInfos.ModeHorsLigne;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shared handler for every import control's select event. It casts the sender and copies
        /// the control's current NomFichier into the McoInfos field that matches its TypeFichier. A
        /// TypeFichier with no case here is ignored, so a new file type needs a case added in this
        /// switch, in the clear switch and in the VisibleChanged copy block.
        /// </summary>
        protected void ucImportFichier_btnSelectFichierClick(object sender, EventArgs e)
        {
            var ctrl = (ucImportFichier)sender;

            switch (ctrl.TypeFichier)
            {
                case TypeFichier.RSS:
                    McoInfos.SejoursLamda.RepRss = ctrl.NomFichier;
                    break;

                case TypeFichier.UM:
                    McoInfos.SejoursLamda.RepUm = ctrl.NomFichier;
                    break;

                case TypeFichier.ANOHOSP:
                    McoInfos.SejoursLamda.RepAnoHosp = ctrl.NomFichier;
                    break;

                case TypeFichier.HOSPPMSI:
                    McoInfos.SejoursLamda.RepHospPmsi = ctrl.NomFichier;
                    break;

                case TypeFichier.MED:
                    McoInfos.SejoursLamda.Fichcomp.RepMed = ctrl.NomFichier;
                    break;

                case TypeFichier.MEDAPAC:
                    McoInfos.SejoursLamda.Fichcomp.RepMedapac = ctrl.NomFichier;
                    break;

                case TypeFichier.PO:
                    McoInfos.SejoursLamda.Fichcomp.RepPo = ctrl.NomFichier;
                    break;

                case TypeFichier.PIE:
                    McoInfos.SejoursLamda.Fichcomp.RepPie = ctrl.NomFichier;
                    break;

                case TypeFichier.DIP:
                    McoInfos.SejoursLamda.Fichcomp.RepDip = ctrl.NomFichier;
                    break;

                case TypeFichier.DMI:
                    McoInfos.SejoursLamda.Fichcomp.RepDmi = ctrl.NomFichier;
                    break;

                case TypeFichier.IVG:
                    McoInfos.SejoursLamda.Fichcomp.RepIvg = ctrl.NomFichier;
                    break;

                case TypeFichier.MAISONNAISS:
                    McoInfos.SejoursLamda.Fichcomp.RepMaisNaiss = ctrl.NomFichier;
                    break;

                case TypeFichier.MEDACAN:
                    McoInfos.SejoursLamda.Fichcomp.RepMedacan = ctrl.NomFichier;
                    break;

                case TypeFichier.FCTRANSP:
                    McoInfos.SejoursLamda.Fichcomp.RepTransp = ctrl.NomFichier;
                    break;

                case TypeFichier.DXPIMMUNO:
                    McoInfos.SejoursLamda.Datexp.RepImmuno = ctrl.NomFichier;
                    break;
            }
        }

        /// <summary>
        /// Mirror of the select handler, mapping each TypeFichier to the same field but writing an
        /// empty string. It changes only the shared state; the control's own name is not touched
        /// here.
        /// </summary>
        protected void ucImportFichier_btnClearClick(object sender, EventArgs e)
        {
            var ctrl = (ucImportFichier)sender;

            switch (ctrl.TypeFichier)
            {
                case TypeFichier.RSS:
                    McoInfos.SejoursLamda.RepRss = string.Empty;
                    break;

                case TypeFichier.UM:
                    McoInfos.SejoursLamda.RepUm = string.Empty;
                    break;

                case TypeFichier.ANOHOSP:
                    McoInfos.SejoursLamda.RepAnoHosp = string.Empty;
                    break;

                case TypeFichier.HOSPPMSI:
                    McoInfos.SejoursLamda.RepHospPmsi = string.Empty;
                    break;

                case TypeFichier.MED:
                    McoInfos.SejoursLamda.Fichcomp.RepMed = string.Empty;
                    break;

                case TypeFichier.MEDAPAC:
                    McoInfos.SejoursLamda.Fichcomp.RepMedapac = string.Empty;
                    break;

                case TypeFichier.PO:
                    McoInfos.SejoursLamda.Fichcomp.RepPo = string.Empty;
                    break;

                case TypeFichier.PIE:
                    McoInfos.SejoursLamda.Fichcomp.RepPie = string.Empty;
                    break;

                case TypeFichier.DIP:
                    McoInfos.SejoursLamda.Fichcomp.RepDip = string.Empty;
                    break;

                case TypeFichier.DMI:
                    McoInfos.SejoursLamda.Fichcomp.RepDmi = string.Empty;
                    break;

                case TypeFichier.IVG:
                    McoInfos.SejoursLamda.Fichcomp.RepIvg = string.Empty;
                    break;

                case TypeFichier.MAISONNAISS:
                    McoInfos.SejoursLamda.Fichcomp.RepMaisNaiss = string.Empty;
                    break;

                case TypeFichier.MEDACAN:
                    McoInfos.SejoursLamda.Fichcomp.RepMedacan = string.Empty;
                    break;

                case TypeFichier.FCTRANSP:
                    McoInfos.SejoursLamda.Fichcomp.RepTransp = string.Empty;
                    break;

                case TypeFichier.DXPIMMUNO:
                    McoInfos.SejoursLamda.Datexp.RepImmuno = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// For each of the 15 file types, in the same three steps: clear the shared path, clear the
        /// control's NomFichier, then call EnregitrerFichierImport so the empty name is saved too.
        /// The HOSP_PMSI checkbox and the MED/APAC radio choice are left as they are.
        /// </summary>
        private void btnClearAll_Click(object sender, EventArgs e)
        {
            McoInfos.SejoursLamda.RepRss = string.Empty;
            ucImportFichierRSS.NomFichier = string.Empty;
            ucImportFichierRSS.EnregitrerFichierImport();

            McoInfos.SejoursLamda.RepUm = string.Empty;
            ucImportFichierUM.NomFichier = string.Empty;
            ucImportFichierUM.EnregitrerFichierImport();

            McoInfos.SejoursLamda.RepAnoHosp = string.Empty;
            ucImportFichierANOHOSP.NomFichier = string.Empty;
            ucImportFichierANOHOSP.EnregitrerFichierImport();

            // HOSP_PMSI is cleared even when its control is disabled because the checkbox is
            // unticked.
            McoInfos.SejoursLamda.RepHospPmsi = string.Empty;
            ucImportFichierHOSPPMSI.NomFichier = string.Empty;
            ucImportFichierHOSPPMSI.EnregitrerFichierImport();

            McoInfos.SejoursLamda.Fichcomp.RepMed = string.Empty;
            ucImportFichierMED.NomFichier = string.Empty;
            ucImportFichierMED.EnregitrerFichierImport();

            McoInfos.SejoursLamda.Fichcomp.RepMedapac = string.Empty;
            ucImportFichierMEDAPAC.NomFichier = string.Empty;
            ucImportFichierMEDAPAC.EnregitrerFichierImport();

            McoInfos.SejoursLamda.Fichcomp.RepPo = string.Empty;
            ucImportFichierPO.NomFichier = string.Empty;
            ucImportFichierPO.EnregitrerFichierImport();

            McoInfos.SejoursLamda.Fichcomp.RepPie = string.Empty;
            ucImportFichierPIE.NomFichier = string.Empty;
            ucImportFichierPIE.EnregitrerFichierImport();

            McoInfos.SejoursLamda.Fichcomp.RepDip = string.Empty;
            ucImportFichierDIP.NomFichier = string.Empty;
            ucImportFichierDIP.EnregitrerFichierImport();

            McoInfos.SejoursLamda.Fichcomp.RepDmi = string.Empty;
            ucImportFichierDMI.NomFichier = string.Empty;
            ucImportFichierDMI.EnregitrerFichierImport();

            McoInfos.SejoursLamda.Fichcomp.RepIvg = string.Empty;
            ucImportFichierIVG.NomFichier = string.Empty;
            ucImportFichierIVG.EnregitrerFichierImport();

            McoInfos.SejoursLamda.Fichcomp.RepMaisNaiss = string.Empty;
            ucImportFichierMaisNaiss.NomFichier = string.Empty;
            ucImportFichierMaisNaiss.EnregitrerFichierImport();

            McoInfos.SejoursLamda.Fichcomp.RepMedacan = string.Empty;
            ucImportFichierMEDACAN.NomFichier = string.Empty;
            ucImportFichierMEDACAN.EnregitrerFichierImport();

            McoInfos.SejoursLamda.Fichcomp.RepTransp = string.Empty;
            ucImportFichierTRANSP.NomFichier = string.Empty;
            ucImportFichierTRANSP.EnregitrerFichierImport();

            McoInfos.SejoursLamda.Datexp.RepImmuno = string.Empty;
            ucImportFichierDXPImmuno.NomFichier = string.Empty;
            ucImportFichierDXPImmuno.EnregitrerFichierImport();
        }

        protected void ucImportFichier_btnEditClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills the sender's report paths from the shared state, so the transmission control works
        /// with the global report and the plain detail CSV.
        /// </summary>
        protected void ucEtatTransmission_btnEditRapportGlobalClick(object sender, EventArgs e)
        {
            var ctrl = (ucEtatTransmission)sender;

            ctrl.FichierRapportGlobal = McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobal;
            ctrl.FichierRapportDetailCsv = McoInfos.SejoursLamda.FichierRapportSejourLamdaDetailCsv;
        }

        protected void ucEtatTransmission_btnEditRapportDetailClick(object sender, EventArgs e)
        {
            var ctrl = (ucEtatTransmission)sender;

            ctrl.FichierRapportGlobal = McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobal;
            // Prefers the aggregated detail CSV when that file exists on disk, and falls back to
            // the plain detail CSV otherwise.
            ctrl.FichierRapportDetailCsv = File.Exists(McoInfos.SejoursLamda.FichierRapportSejourLamdaAgregDetailCsv) ? McoInfos.SejoursLamda.FichierRapportSejourLamdaAgregDetailCsv : McoInfos.SejoursLamda.FichierRapportSejourLamdaDetailCsv;
        }

        /// <summary>
        /// Enabling the HOSP_PMSI import, saving the option and setting the shared flag all happen
        /// together, so the UI, the saved option and McoInfos stay in step.
        /// </summary>
        private void cbHOSPPMSI_CheckedChanged(object sender, EventArgs e)
        {
            ucImportFichierHOSPPMSI.Enabled = cbHOSPPMSI.Checked;

            // A ticked box is stored as "1" and an unticked one as "0".
            importOptHospPmsi.Valeur = cbHOSPPMSI.Checked ? "1" : "0";
            importOptSrv.Enregistrer(ref importOptHospPmsi);

            McoInfos.SejoursLamda.HospPmsi = cbHOSPPMSI.Checked;
        }

        /// <summary>
        /// CheckedChanged fires for the button being unchecked as well as the one being checked.
        /// The Checked guard makes sure only the newly selected radio writes optionMed and saves
        /// the option.
        /// </summary>
        private void rbNoATU_CheckedChanged(object sender, EventArgs e)
        {
            if (rbNoAPAC.Checked)
            {
                // With no APAC file, the APAC import is disabled. Its stored path is not cleared.
                ucImportFichierMEDAPAC.Enabled = false;
                McoInfos.SejoursLamda.optionMed = OptionMed.NOAPAC;
                ucImportFichierMED.TitreFichier = "Fichier MED transmis AVANT mise à jour des codes ATU (*.txt)";

                // The enum name is what gets saved, for example "NOAPAC".
                importOptMedMedatu.Valeur = OptionMed.NOAPAC.ToString();
                importOptSrv.Enregistrer(ref importOptMedMedatu);
            }
        }

        /// <summary>
        /// Same guard as the other radio handlers. A single combined MED file also keeps the APAC
        /// import disabled.
        /// </summary>
        private void rbMEDetATUFichierUnique_CheckedChanged(object sender, EventArgs e)
        {
            if (rbMEDetAPACFichierUnique.Checked)
            {
                ucImportFichierMEDAPAC.Enabled = false;
                McoInfos.SejoursLamda.optionMed = OptionMed.FICHIERUNIQUE;
                ucImportFichierMED.TitreFichier = "Fichier MED transmis AVANT mise à jour des codes ATU (*.txt)";

                importOptMedMedatu.Valeur = OptionMed.FICHIERUNIQUE.ToString();
                importOptSrv.Enregistrer(ref importOptMedMedatu);
            }
        }

        /// <summary>
        /// Separate MED and APAC files is the only choice that enables the APAC import control.
        /// </summary>
        private void rbMEDetATUFichiersDistincts_CheckedChanged(object sender, EventArgs e)
        {
            if (rbMEDetAPACFichiersDistincts.Checked)
            {
                ucImportFichierMEDAPAC.Enabled = true;
                McoInfos.SejoursLamda.optionMed = OptionMed.DOUBLEFICHIERS;
                ucImportFichierMED.TitreFichier = "Fichier MED transmis AVANT mise à jour des codes ATU (*.txt)";

                importOptMedMedatu.Valeur = OptionMed.DOUBLEFICHIERS.ToString();
                importOptSrv.Enregistrer(ref importOptMedMedatu);
            }
        }

        /// <summary>
        /// Opens the UM editor only if DruidesInfosSrv.ValiderParamRep, called with these four
        /// flags, returns true. Otherwise nothing happens.
        /// </summary>
        private void btGestionUM_Click(object sender, EventArgs e)
        {
            if (DruidesInfosSrv.ValiderParamRep(true, false, false, false))
            {
                // The editor receives the current UM path and is shown modally, so the code after
                // ShowDialog runs only once it has closed.
                UmMcoUI frm = new UmMcoUI(ucImportFichierUM.NomFichier);
                frm.ShowDialog();

                // The UM path is only updated when the editor actually produced an export file.
                // The import then points at that exported file itself.
                if (File.Exists(frm.FichierExport))
                {
                    // Only the control's NomFichier is set here; this handler does not write
                    // McoInfos.SejoursLamda.RepUm itself.
                    ucImportFichierUM.NomFichier = frm.FichierExport;
                    ucImportFichierUM.txtFichierImport.Focus();
                    // An empty string removes any error icon the ErrorProvider was showing next to
                    // the UM import control.
                    errorProvider.SetError(ucImportFichierUM, "");
                }
            }
        }

        private void btnEtatePMSI_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the state window modally for the SejoursLamda process type, passing
                // CodeTypeProcessSejourLamda for both code arguments.
                EtatePmsiSimpleUI frm = new EtatePmsiSimpleUI(ProcessType.SejoursLamda, CodeTypeProcessSejourLamda, CodeTypeProcessSejourLamda);
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                // Any exception from building or showing the window is reported in an error dialog
                // instead of being passed on to the caller.
                FlexibleMessageBox.Show("Erreur : " + Environment.NewLine + ex.Message, "Druides", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}

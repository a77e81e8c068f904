/*
 * A WinForms user control that collects the file paths for an MCO stay submission and mirrors them
 * into the shared static McoInfos.Sejours model. The constructor gives each ucImportFichier child
 * a title resource and a TypeFichier key. The shared select and clear handlers switch on that key
 * to decide which McoInfos.Sejours property to write. When the control becomes visible, it reloads
 * the names in the pickers found in panelMain's group boxes, copies every name back into the
 * model, and restricts the action buttons in offline mode. A clear-all button blanks both the
 * model and the pickers, and two option controls persist their choice through ImportOptionsSrv.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime;
using System.Threading.Tasks;
using System.Windows.Forms;

using DruidesClient.Models;
using DruidesClient.Properties;
using DruidesClient.Services;

using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using Serilog;
using Microsoft.Data.Sqlite;
using DruidesClient.UI.DruidesColor;
using System.Resources;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoSejours : UserControl
    {
        private Dictionary<string, int> _hauteursCtrl_accordeon = new Dictionary<string, int>();

        /// <summary>
        /// Service used by the checkbox and radio handlers to store import options; each
        /// ImportOptions field below is passed to it by ref, so the call may replace the instance
        /// held here.
        /// </summary>
        private Services.ImportOptionsSrv importOptSrv = new Services.ImportOptionsSrv();
        /// <summary>
        /// Option record for the MED/APAC choice, written by rbNoATU_CheckedChanged with the name
        /// of an OptionMed value.
        /// </summary>
        Models.ImportOptions importOptMedMedatu = new ImportOptions();
        /// <summary>
        /// Option record for the HOSPPMSI checkbox; its Valeur holds one of the two
        /// OptimisationImport resource strings.
        /// </summary>
        Models.ImportOptions importOptHospPmsi = new ImportOptions();

        private System.ComponentModel.IContainer components;
        private GroupBox gbFichcomp;
        private GroupBox gbSejours;
        private ucImportFichier ucImportFichierRSS;
        private ucImportFichier ucImportFichierMaisNaiss;
        private ucImportFichier ucImportFichierDIP;
        private ucImportFichier ucImportFichierPIE;
        private ucImportFichier ucImportFichierPO;
        private ucImportFichier ucImportFichierDMI;
        private ucImportFichier ucImportFichierMEDAPAC;
        private ucImportFichier ucImportFichierMED;
        private ucImportFichier ucImportFichierUM;
        private GroupBox gbAnoHosp;
        private ucImportFichier ucImportFichierANOHOSP;
        private ucImportFichier ucImportFichierHOSPPMSI;
        private CheckBox cbHOSPPMSI;
        private RadioButton rbMEDetAPACFichiersDistincts;
        private RadioButton rbMEDetAPACFichierUnique;
        private RadioButton rbNoAPAC;
        private ErrorProvider errorProvider;
        private GroupBox gbTransmission;
        private ucEtatTransmission ucEtatTransmission;
        private DruidesColorExtenderProvider druidesColorExtenderProvider1;
        private ucImportFichier ucImportFichierTRANSP;
        private ucImportFichier ucImportFichierMEDACAN;
        private Button btnTraiter;
        private Button btnTransmettre;
        private Button btnControler;
        private PictureBox pbWait;
        private Panel panelBouton;
        private Panel panelMain;
        private Button btGestionUM;
        private GroupBox gbDatexp;
        private ucImportFichier ucImportFichierDXPImmuno;
        private ucImportFichier ucImportFichierDXPMedCancer;
        private ucImportFichier ucImportFichierDXPCarTCellsSuivi;
        private ucImportFichier ucImportFichierDXPCarTCellsPatient;
        private PictureBox picgbFichcomp;
        private PictureBox picgbDatexp;
        private ucImportFichier ucImportFichierDXPDmIntraGhs;
        private Button btnEtatePMSI;
        private ucTextProgressBar ucTextProgressBar1;
        private Button btnExporter;
        private Button btnClearAll;
        private Button btnInOut;


        public ucMcoSejours()
        {
            // InitializeComponent must run first because it creates the pickers that are
            // configured below; touching them before it would dereference null fields.
            InitializeComponent();

            // initialise le type de controle
            ucImportFichierRSS.TitreFichier = Resources.MCOSEJ_RSS;
            // TypeFichier is the key the select and clear handlers switch on, so each picker needs
            // a distinct value that matches its McoInfos.Sejours property; a picker whose type has
            // no case in those switches is ignored by them.
            ucImportFichierRSS.TypeFichier = Models.TypeFichier.RSS;
            ucImportFichierRSS.EditionFichier = false;
            ucImportFichierUM.TitreFichier = Resources.MCOSEJ_UM;
            ucImportFichierUM.TypeFichier = Models.TypeFichier.UM;
            ucImportFichierUM.EditionFichier = false;
            ucImportFichierMED.TitreFichier = Resources.MCOSEJ_MED;
            ucImportFichierMED.TypeFichier = Models.TypeFichier.MED;
            ucImportFichierMED.EditionFichier = false;
            ucImportFichierMEDAPAC.TitreFichier = Resources.MCOSEJ_MEDAPAC;
            ucImportFichierMEDAPAC.TypeFichier = Models.TypeFichier.MEDAPAC;
            ucImportFichierMEDAPAC.EditionFichier = false;

            ucImportFichierDMI.TitreFichier = Resources.MCOSEJ_DMI;
            ucImportFichierDMI.TypeFichier = Models.TypeFichier.DMI;
            ucImportFichierDMI.EditionFichier = false;
            ucImportFichierPO.TitreFichier = Resources.MCOSEJ_PO;
            ucImportFichierPO.TypeFichier = Models.TypeFichier.PO;
            ucImportFichierPO.EditionFichier = false;
            ucImportFichierPIE.TitreFichier = Resources.MCOSEJ_PIE;
            ucImportFichierPIE.TypeFichier = Models.TypeFichier.PIE;
            ucImportFichierPIE.EditionFichier = false;
            ucImportFichierDIP.TitreFichier = Resources.MCOSEJ_DIP;
            ucImportFichierDIP.TypeFichier = Models.TypeFichier.DIP;
            ucImportFichierDIP.EditionFichier = false;
            ucImportFichierMaisNaiss.TitreFichier = Resources.MCOSEJ_MAISNAISS;
            ucImportFichierMaisNaiss.TypeFichier = Models.TypeFichier.MAISONNAISS;
            ucImportFichierMaisNaiss.EditionFichier = false;
            ucImportFichierMEDACAN.TitreFichier = Resources.MCOSEJ_MEDACAN;
            ucImportFichierMEDACAN.TypeFichier = Models.TypeFichier.MEDACAN;
            ucImportFichierMEDACAN.EditionFichier = false;
            ucImportFichierTRANSP.TitreFichier = Resources.MCOSEJ_TRANSP;
            ucImportFichierTRANSP.TypeFichier = Models.TypeFichier.FCTRANSP;
            ucImportFichierTRANSP.EditionFichier = false;
            ucImportFichierANOHOSP.TitreFichier = Resources.MCOSEJ_ANOHOSP;
            ucImportFichierANOHOSP.TypeFichier = Models.TypeFichier.ANOHOSP;
            ucImportFichierANOHOSP.EditionFichier = false;


            // hospitalisation pmsi
            ucImportFichierHOSPPMSI.TitreFichier = Resources.MCOSEJ_HOSPPMSI;
            // Starts disabled; cbHOSPPMSI_CheckedChanged enables it so that it follows the
            // checkbox state.
            ucImportFichierHOSPPMSI.Enabled = false;
            ucImportFichierHOSPPMSI.TypeFichier = Models.TypeFichier.HOSPPMSI;
            ucImportFichierHOSPPMSI.EditionFichier = false;
            // datexp Versions 1 ou 2
            ucImportFichierDXPCarTCellsPatient.TitreFichier = Resources.MCOSEJ_CARTCELLSPATIENT;
            ucImportFichierDXPCarTCellsPatient.TypeFichier = Models.TypeFichier.DXPCARTCELLSPATIENT;
            ucImportFichierDXPCarTCellsPatient.EditionFichier = false;
            ucImportFichierDXPCarTCellsSuivi.TitreFichier = Resources.MCOSEJ_CARTCELLSSUIVI;
            ucImportFichierDXPCarTCellsSuivi.TypeFichier = Models.TypeFichier.DXPCARTCELLSSUIVI;
            ucImportFichierDXPCarTCellsSuivi.EditionFichier = false;
            ucImportFichierDXPMedCancer.TitreFichier = Resources.MCOSEJ_MEDCANCER;
            ucImportFichierDXPMedCancer.TypeFichier = Models.TypeFichier.DXPMEDCANCER;
            ucImportFichierDXPMedCancer.EditionFichier = false;
            ucImportFichierDXPImmuno.TitreFichier = Resources.MCOSEJ_IMMUNO;
            ucImportFichierDXPImmuno.TypeFichier = Models.TypeFichier.DXPIMMUNO;
            ucImportFichierDXPImmuno.EditionFichier = false;
            // datexp Versions 3
            ucImportFichierDXPDmIntraGhs.TitreFichier = Resources.MCOSEJ_DMINTRAGHS;
            ucImportFichierDXPDmIntraGhs.TypeFichier = Models.TypeFichier.DXPDMINTRAGHS;
            ucImportFichierDXPDmIntraGhs.EditionFichier = false;
        }

        /// <summary>
        /// Fires on both show and hide; the refresh runs only when the control has just become
        /// visible.
        /// </summary>
        private void ucMcoSejours_VisibleChanged(object sender, EventArgs e)
        {
            // The empty catch discards any exception, so a failure midway leaves the model and
            // buttons partly refreshed, with no message or log.
            try
            {
                if (this.Visible)
                {
                    // Only direct children of panelMain that are GroupBoxes are scanned, and only
                    // their direct children; a picker nested one level deeper or placed outside a
                    // GroupBox is not reloaded here.
                    foreach (Control gb in panelMain.Controls)
                    {
                        // GetType() equality matches the exact type, so subclasses of GroupBox or
                        // ucImportFichier are skipped by both tests.
                        if (gb.GetType() == typeof(GroupBox))
                        {
                            foreach (Control ctrl in gb.Controls)
                            {
                                // ChargerNomFichier runs before the model copy below, so the model
                                // receives the names the pickers hold after this reload.
                                if (ctrl.GetType() == typeof(ucImportFichier))
                                {
                                    ((ucImportFichier)ctrl).ChargerNomFichier();
                                }
                            }
                        }
                    }
                    // au cas où !!!
                    McoInfos.Sejours.FichierRss = ucImportFichierRSS.NomFichier;
                    // These copies overwrite whatever the select and clear handlers stored
                    // earlier, so after every show the model matches the pickers, whether or not a
                    // picker was reloaded by the loop above.
                    McoInfos.Sejours.FichierUm = ucImportFichierUM.NomFichier;
                    McoInfos.Sejours.FichierAnoHosp = ucImportFichierANOHOSP.NomFichier;
                    McoInfos.Sejours.FichierHospPmsi = ucImportFichierHOSPPMSI.NomFichier;
                    // Fichcomp and Datexp are sub-objects reached through McoInfos.Sejours; if one
                    // were null the exception would be swallowed and every remaining assignment,
                    // including the button states, would be skipped.
                    McoInfos.Sejours.Fichcomp.FichierMed = ucImportFichierMED.NomFichier;
                    McoInfos.Sejours.Fichcomp.FichierMedapac = ucImportFichierMEDAPAC.NomFichier;
                    McoInfos.Sejours.Fichcomp.FichierPo = ucImportFichierPO.NomFichier;
                    McoInfos.Sejours.Fichcomp.FichierPie = ucImportFichierPIE.NomFichier;
                    McoInfos.Sejours.Fichcomp.FichierDip = ucImportFichierDIP.NomFichier;
                    McoInfos.Sejours.Fichcomp.FichierDmi = ucImportFichierDMI.NomFichier;
                    McoInfos.Sejours.Fichcomp.FichierMaisNaiss = ucImportFichierMaisNaiss.NomFichier;
                    McoInfos.Sejours.Fichcomp.FichierMedacan = ucImportFichierMEDACAN.NomFichier;
                    McoInfos.Sejours.Fichcomp.FichierTransp = ucImportFichierTRANSP.NomFichier;

                    // datexp V2
                    McoInfos.Sejours.Datexp.FichierCarTCellsPatient = ucImportFichierDXPCarTCellsPatient.NomFichier;
                    McoInfos.Sejours.Datexp.FichierCarTCellsSuivi = ucImportFichierDXPCarTCellsSuivi.NomFichier;
                    McoInfos.Sejours.Datexp.FichierMedCancer = ucImportFichierDXPMedCancer.NomFichier;
                    McoInfos.Sejours.Datexp.FichierImmuno = ucImportFichierDXPImmuno.NomFichier;
                    // datexp V3
                    McoInfos.Sejours.Datexp.FichierDmIntraGhs = ucImportFichierDXPDmIntraGhs.NomFichier;

                    // The checkbox state is copied as well, so HospPmsi follows the UI together
                    // with the file names.
                    McoInfos.Sejours.HospPmsi = cbHOSPPMSI.Checked;

                    // Each of these Enabled values is ANDed with !ModeHorsLigne. Offline mode can
                    // therefore turn a button off, but this method never turns on one that is
                    // already off. Example: Enabled true and offline true gives false; Enabled
                    // false stays false in either mode.
                    btnEtatePMSI.Enabled = btnEtatePMSI.Enabled && !DruidesInfos.ModeHorsLigne;
                    // Unlike the others, btnControler is assigned outright, so it is re-enabled
                    // whenever no control token is in progress, whatever the offline mode.
                    btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
                    btnExporter.Enabled |= btnExporter.Enabled;
                    btnTraiter.Enabled = btnTraiter.Enabled && !DruidesInfos.ModeHorsLigne;
                    btnTransmettre.Enabled = btnTransmettre.Enabled && !DruidesInfos.ModeHorsLigne;
                    // The button is looked up by name among ucEtatTransmission's children. If no
                    // child has that key, the indexer returns null and the resulting
                    // NullReferenceException is swallowed by the catch; since this is the last
                    // step, the earlier updates have already run.
                    ucEtatTransmission.Controls["btnUpdateEtatApi"].Enabled = ucEtatTransmission.Controls["btnUpdateEtatApi"].Enabled && !DruidesInfos.ModeHorsLigne;
                }
            }
            catch { }
        }

        /// <summary>
        /// Shared handler for the pickers' select button. The sender's TypeFichier chooses which
        /// McoInfos.Sejours property receives the picker's current NomFichier. A type with no case
        /// leaves the model unchanged, and the cast throws if the sender is not a ucImportFichier.
        /// </summary>
        protected void ucImportFichier_btnSelectFichierClick(object sender, EventArgs e)
        {
            var ctrl = (ucImportFichier)sender;
            switch (ctrl.TypeFichier)
            {
                case Models.TypeFichier.RSS: McoInfos.Sejours.FichierRss = ctrl.NomFichier; break;
                case Models.TypeFichier.UM: McoInfos.Sejours.FichierUm = ctrl.NomFichier; break;
                case Models.TypeFichier.ANOHOSP: McoInfos.Sejours.FichierAnoHosp = ctrl.NomFichier; break;
                // The HOSPPMSI path is stored whatever the state of cbHOSPPMSI; the checkbox only
                // enables the picker and sets the separate HospPmsi flag.
                case Models.TypeFichier.HOSPPMSI: McoInfos.Sejours.FichierHospPmsi = ctrl.NomFichier; break;
                case Models.TypeFichier.MED: McoInfos.Sejours.Fichcomp.FichierMed = ctrl.NomFichier; break;
                case Models.TypeFichier.MEDAPAC: McoInfos.Sejours.Fichcomp.FichierMedapac = ctrl.NomFichier; break;
                case Models.TypeFichier.PO: McoInfos.Sejours.Fichcomp.FichierPo = ctrl.NomFichier; break;
                case Models.TypeFichier.PIE: McoInfos.Sejours.Fichcomp.FichierPie = ctrl.NomFichier; break;
                case Models.TypeFichier.DIP: McoInfos.Sejours.Fichcomp.FichierDip = ctrl.NomFichier; break;
                // Example: the picker built with TypeFichier.DMI in the constructor writes its
                // NomFichier to Fichcomp.FichierDmi, not to a top-level Sejours property.
                case Models.TypeFichier.DMI: McoInfos.Sejours.Fichcomp.FichierDmi = ctrl.NomFichier; break;
                case Models.TypeFichier.MAISONNAISS: McoInfos.Sejours.Fichcomp.FichierMaisNaiss = ctrl.NomFichier; break;
                case Models.TypeFichier.MEDACAN: McoInfos.Sejours.Fichcomp.FichierMedacan = ctrl.NomFichier; break;
                case Models.TypeFichier.FCTRANSP: McoInfos.Sejours.Fichcomp.FichierTransp = ctrl.NomFichier; break;
                case Models.TypeFichier.DXPCARTCELLSPATIENT: McoInfos.Sejours.Datexp.FichierCarTCellsPatient = ctrl.NomFichier; break;
                case Models.TypeFichier.DXPCARTCELLSSUIVI: McoInfos.Sejours.Datexp.FichierCarTCellsSuivi = ctrl.NomFichier; break;
                case Models.TypeFichier.DXPMEDCANCER: McoInfos.Sejours.Datexp.FichierMedCancer = ctrl.NomFichier; break;
                case Models.TypeFichier.DXPIMMUNO: McoInfos.Sejours.Datexp.FichierImmuno = ctrl.NomFichier; break;
                case Models.TypeFichier.DXPDMINTRAGHS: McoInfos.Sejours.Datexp.FichierDmIntraGhs = ctrl.NomFichier; break;
            }
        }

        /// <summary>
        /// Mirror of the select handler that writes string.Empty to the matching property. It
        /// changes only the model; unlike btnClearAll_Click, it neither touches the picker's
        /// NomFichier nor calls EnregitrerFichierImport.
        /// </summary>
        protected void ucImportFichier_btnClearClick(object sender, EventArgs e)
        {
            var ctrl = (ucImportFichier)sender;
            switch (ctrl.TypeFichier)
            {
                case Models.TypeFichier.RSS: McoInfos.Sejours.FichierRss = string.Empty; break;
                case Models.TypeFichier.UM: McoInfos.Sejours.FichierUm = string.Empty; break;
                case Models.TypeFichier.ANOHOSP: McoInfos.Sejours.FichierAnoHosp = string.Empty; break;
                case Models.TypeFichier.HOSPPMSI: McoInfos.Sejours.FichierHospPmsi = string.Empty; break;
                case Models.TypeFichier.MED: McoInfos.Sejours.Fichcomp.FichierMed = string.Empty; break;
                case Models.TypeFichier.MEDAPAC: McoInfos.Sejours.Fichcomp.FichierMedapac = string.Empty; break;
                case Models.TypeFichier.PO: McoInfos.Sejours.Fichcomp.FichierPo = string.Empty; break;
                case Models.TypeFichier.PIE: McoInfos.Sejours.Fichcomp.FichierPie = string.Empty; break;
                case Models.TypeFichier.DIP: McoInfos.Sejours.Fichcomp.FichierDip = string.Empty; break;
                case Models.TypeFichier.DMI: McoInfos.Sejours.Fichcomp.FichierDmi = string.Empty; break;
                case Models.TypeFichier.MAISONNAISS: McoInfos.Sejours.Fichcomp.FichierMaisNaiss = string.Empty; break;
                case Models.TypeFichier.MEDACAN: McoInfos.Sejours.Fichcomp.FichierMedacan = string.Empty; break;
                case Models.TypeFichier.FCTRANSP: McoInfos.Sejours.Fichcomp.FichierTransp = string.Empty; break;
                case Models.TypeFichier.DXPCARTCELLSPATIENT: McoInfos.Sejours.Datexp.FichierCarTCellsPatient = string.Empty; break;
                case Models.TypeFichier.DXPCARTCELLSSUIVI: McoInfos.Sejours.Datexp.FichierCarTCellsSuivi = string.Empty; break;
                case Models.TypeFichier.DXPMEDCANCER: McoInfos.Sejours.Datexp.FichierMedCancer = string.Empty; break;
                case Models.TypeFichier.DXPIMMUNO: McoInfos.Sejours.Datexp.FichierImmuno = string.Empty; break;
                case Models.TypeFichier.DXPDMINTRAGHS: McoInfos.Sejours.Datexp.FichierDmIntraGhs = string.Empty; break;
            }
        }
        /// <summary>
        /// Clears all 18 file paths set up in the constructor, in the same three groups. For each
        /// picker the model property is blanked first, then the picker's NomFichier, then
        /// EnregitrerFichierImport is called. The HOSPPMSI entry is cleared even while its picker
        /// is disabled, and cbHOSPPMSI and the MED/APAC radio buttons keep their state.
        /// </summary>
        private void btnClearAll_Click(object sender, EventArgs e)
        {
            // fichiers semaine
            McoInfos.Sejours.FichierRss = string.Empty;
            ucImportFichierRSS.NomFichier = string.Empty;
            // The call comes after NomFichier is set to empty, so it works on the cleared name
            // rather than on the previous one.
            ucImportFichierRSS.EnregitrerFichierImport();

            McoInfos.Sejours.FichierUm = string.Empty;
            ucImportFichierUM.NomFichier = string.Empty;
            ucImportFichierUM.EnregitrerFichierImport();

            McoInfos.Sejours.FichierAnoHosp = string.Empty;
            ucImportFichierANOHOSP.NomFichier = string.Empty;
            ucImportFichierANOHOSP.EnregitrerFichierImport();

            McoInfos.Sejours.FichierHospPmsi = string.Empty;
            ucImportFichierHOSPPMSI.NomFichier = string.Empty;
            ucImportFichierHOSPPMSI.EnregitrerFichierImport();

            // fichiers complementaires
            McoInfos.Sejours.Fichcomp.FichierMed = string.Empty;
            ucImportFichierMED.NomFichier = string.Empty;
            ucImportFichierMED.EnregitrerFichierImport();

            McoInfos.Sejours.Fichcomp.FichierMedapac = string.Empty;
            ucImportFichierMEDAPAC.NomFichier = string.Empty;
            ucImportFichierMEDAPAC.EnregitrerFichierImport();

            McoInfos.Sejours.Fichcomp.FichierPo = string.Empty;
            ucImportFichierPO.NomFichier = string.Empty;
            ucImportFichierPO.EnregitrerFichierImport();

            McoInfos.Sejours.Fichcomp.FichierPie = string.Empty;
            ucImportFichierPIE.NomFichier = string.Empty;
            ucImportFichierPIE.EnregitrerFichierImport();

            McoInfos.Sejours.Fichcomp.FichierDip = string.Empty;
            ucImportFichierDIP.NomFichier = string.Empty;
            ucImportFichierDIP.EnregitrerFichierImport();

            McoInfos.Sejours.Fichcomp.FichierDmi = string.Empty;
            ucImportFichierDMI.NomFichier = string.Empty;
            ucImportFichierDMI.EnregitrerFichierImport();

            McoInfos.Sejours.Fichcomp.FichierMaisNaiss = string.Empty;
            ucImportFichierMaisNaiss.NomFichier = string.Empty;
            ucImportFichierMaisNaiss.EnregitrerFichierImport();

            McoInfos.Sejours.Fichcomp.FichierMedacan = string.Empty;
            ucImportFichierMEDACAN.NomFichier = string.Empty;
            ucImportFichierMEDACAN.EnregitrerFichierImport();

            McoInfos.Sejours.Fichcomp.FichierTransp = string.Empty;
            ucImportFichierTRANSP.NomFichier = string.Empty;
            ucImportFichierTRANSP.EnregitrerFichierImport();

            // fichiers DATSEXP
            McoInfos.Sejours.Datexp.FichierCarTCellsPatient = string.Empty;
            ucImportFichierDXPCarTCellsPatient.NomFichier = string.Empty;
            ucImportFichierDXPCarTCellsPatient.EnregitrerFichierImport();

            McoInfos.Sejours.Datexp.FichierCarTCellsSuivi = string.Empty;
            ucImportFichierDXPCarTCellsSuivi.NomFichier = string.Empty;
            ucImportFichierDXPCarTCellsSuivi.EnregitrerFichierImport();

            McoInfos.Sejours.Datexp.FichierMedCancer = string.Empty;
            ucImportFichierDXPMedCancer.NomFichier = string.Empty;
            ucImportFichierDXPMedCancer.EnregitrerFichierImport();

            McoInfos.Sejours.Datexp.FichierImmuno = string.Empty;
            ucImportFichierDXPImmuno.NomFichier = string.Empty;
            ucImportFichierDXPImmuno.EnregitrerFichierImport();

            McoInfos.Sejours.Datexp.FichierDmIntraGhs = string.Empty;
            ucImportFichierDXPDmIntraGhs.NomFichier = string.Empty;
            ucImportFichierDXPDmIntraGhs.EnregitrerFichierImport();
        }

        protected void ucImportFichier_btnEditClick(object sender, EventArgs e)
        {
            var ctrl = (ucImportFichier)sender;
            _ = ctrl.TypeFichier;
        }

        /// <summary>
        /// When the global report is opened, this fills the transmission control with the global
        /// report and the plain detail CSV from the model; unlike the detail handler below, it
        /// never looks for the aggregated CSV.
        /// </summary>
        protected void ucEtatTransmission_btnEditRapportGlobalClick(object sender, EventArgs e)
        {
            var uCEtatTransmission = (ucEtatTransmission)sender;
            uCEtatTransmission.FichierRapportGlobal = DruidesClient.Models.McoInfos.Sejours.FichierRapportSejourGlobal;
            uCEtatTransmission.FichierRapportDetailCsv = DruidesClient.Models.McoInfos.Sejours.FichierRapportSejourDetailCsv;
        }

        /// <summary>
        /// For the detail report the aggregated CSV is preferred. If
        /// FichierRapportSejourAgregDetailCsv exists on disk it is used, otherwise the plain detail
        /// CSV is used. File.Exists returns false for a null, empty or inaccessible path, so those
        /// cases also fall back to the plain file.
        /// </summary>
        protected void ucEtatTransmission_btnEditRapportDetailClick(object sender, EventArgs e)
        {
            var uCEtatTransmission = (ucEtatTransmission)sender;
            uCEtatTransmission.FichierRapportGlobal = DruidesClient.Models.McoInfos.Sejours.FichierRapportSejourGlobal;
            uCEtatTransmission.FichierRapportDetailCsv = File.Exists(DruidesClient.Models.McoInfos.Sejours.FichierRapportSejourAgregDetailCsv)
                ? DruidesClient.Models.McoInfos.Sejours.FichierRapportSejourAgregDetailCsv
                : DruidesClient.Models.McoInfos.Sejours.FichierRapportSejourDetailCsv;
        }

        /// <summary>
        /// Three things follow the checkbox: the HOSPPMSI picker's enabled state, the persisted
        /// option and the HospPmsi flag in the model.
        /// </summary>
        private void cbHOSPPMSI_CheckedChanged(object sender, EventArgs e)
        {
            // rendre visible le controle fichier
            this.ucImportFichierHOSPPMSI.Enabled = this.cbHOSPPMSI.Checked;
            // The option is stored as one of two resource strings rather than as a boolean.
            // Enregistrer takes the field by ref, so the service may replace the instance held in
            // importOptHospPmsi.
            this.importOptHospPmsi.Valeur = cbHOSPPMSI.Checked ? Properties.Resources.OptimisationImportTrue : Properties.Resources.OptimisationImportFalse;
            this.importOptSrv.Enregistrer(ref importOptHospPmsi);
            McoInfos.Sejours.HospPmsi = cbHOSPPMSI.Checked;
        }

        /// <summary>
        /// Acts only when rbNoAPAC becomes checked. Unchecking it, or checking another radio
        /// button, does nothing here, so this method never re-enables the MEDAPAC picker or
        /// restores the MED title.
        /// </summary>
        private void rbNoATU_CheckedChanged(object sender, EventArgs e)
        {
            if (rbNoAPAC.Checked)
            {
                // rendre non visible le contrôle
                this.ucImportFichierMEDAPAC.Enabled = false;
                DruidesClient.Models.McoInfos.Sejours.optionMed = DruidesClient.Models.OptionMed.NOAPAC;
                // The MED picker takes the MEDAPAC title, but its TypeFichier stays MED, so its
                // path still goes to Fichcomp.FichierMed through the select handler.
                this.ucImportFichierMED.TitreFichier = Properties.Resources.MCOSEJ_MEDAPAC;
                // The option is saved as the enum member's name from ToString(), here "NOAPAC",
                // and is then persisted by ref in the same way as the HOSPPMSI option.
                this.importOptMedMedatu.Valeur = DruidesClient.Models.OptionMed.NOAPAC.ToString();
                this.importOptSrv.Enregistrer(ref importOptMedMedatu);
            }
        }
    }
}

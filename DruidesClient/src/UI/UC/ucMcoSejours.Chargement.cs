/*
 * Sets up the MCO stays control when it loads and refreshes its transmission status on demand. The
 * load handler first records the group box heights. It then restores the MED/MEDAPAC and HOSP/PMSI
 * import options for the selected champ, statut and catégorie, and asks the transmission service
 * for the stays status unless the control is in design mode. After that it hooks the same select,
 * clear and Leave handlers onto every file-import child control, copies each child's file name
 * into McoInfos.Sejours, and enables buttons by offline mode and the control-token flag. A failed
 * option load or status query falls back to a default value instead of escaping the handler. The
 * refresh handler runs the same status query again on request.
 */
using System;
using System.Windows.Forms;
using ApiTransmissions.Models.TransmitSteps;
using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Services;
using static System.Configuration.ConfigurationSettings;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoSejours : UserControl
    {
        /// <summary>
        /// As an async void event handler it returns to the caller at its first await. So when
        /// online, the event wiring and file-name copies after the status query happen only once
        /// that query finishes.
        /// </summary>
        private async void ucMcoSejours_Load(object sender, EventArgs e)
        {
            // Each group box's height is stored under its Name before anything can collapse it.
            // These calls sit outside any try, so an exception here ends the rest of Load.
            _hauteursCtrl_accordeon.Add(gbFichcomp.Name, gbFichcomp.Height);
            _hauteursCtrl_accordeon.Add(gbAnoHosp.Name, gbAnoHosp.Height);
            _hauteursCtrl_accordeon.Add(gbDatexp.Name, gbDatexp.Height);
            _hauteursCtrl_accordeon.Add(gbTransmission.Name, gbTransmission.Height);

            try
            {
                //Options MED/MEDAPAC
                importOptMedMedatu = importOptSrv.ChargerParTypeOption(TypeOption.MED_MEDAPAC, DruidesInfos.champSelect, DruidesInfos.statutSelect, DruidesInfos.categorieSelect);
                // NOAPAC is passed as the fallback value, so an option value that does not match
                // an OptionMed name is meant to land on NOAPAC.
                OptionMed etatOption = Utils.ToEnum(importOptMedMedatu.Valeur, OptionMed.NOAPAC);

                // All three radio buttons are cleared first, so at most the one matching case
                // below ends up checked. A value outside the three cases leaves none selected.
                rbNoAPAC.Checked = false;
                rbMEDetAPACFichierUnique.Checked = false;
                rbMEDetAPACFichiersDistincts.Checked = false;

                switch (etatOption)
                {
                    case OptionMed.NOAPAC:
                        rbNoAPAC.Checked = true;
                        break;
                    case OptionMed.FICHIERUNIQUE:
                        rbMEDetAPACFichierUnique.Checked = true;
                        break;
                    case OptionMed.DOUBLEFICHIERS:
                        rbMEDetAPACFichiersDistincts.Checked = true;
                        break;
                }
            }
            catch
            {
                // Any exception in the lookup, including a null option object reaching .Valeur,
                // selects NOAPAC as the default.
                rbNoAPAC.Checked = true;
                rbMEDetAPACFichierUnique.Checked = false;
                rbMEDetAPACFichiersDistincts.Checked = false;
            }

            // HOSP/PMSI is checked only when the stored value equals OptimisationImportTrue, the value
            // cbHOSPPMSI_CheckedChanged saves for a ticked box. A missing option or a
            // failed lookup leaves it unchecked.
            try
            {
                //Options HOSP/PMSI
                importOptHospPmsi = importOptSrv.ChargerParTypeOption(TypeOption.HOSPPMSI, DruidesInfos.champSelect, DruidesInfos.statutSelect, DruidesInfos.categorieSelect);
                cbHOSPPMSI.Checked = importOptHospPmsi.Valeur == Properties.Resources.OptimisationImportTrue;
            }
            catch
            {
                cbHOSPPMSI.Checked = false;
            }

            // The report file paths and title are handed to the status control before its state is
            // set below.
            ucEtatTransmission.FichierRapportGlobal = McoInfos.Sejours.FichierRapportSejourGlobal;
            ucEtatTransmission.FichierRapportDetailCsv = McoInfos.Sejours.FichierRapportSejourDetailCsv;
            ucEtatTransmission.TitreFichier = "Etat Transmission";

            // In the designer the status query is skipped entirely and the status keeps whatever
            // value it had.
            if (!DesignMode)
            {
                try
                {
                    // Offline mode shows INDISPONIBLE without any network call. An online call
                    // that fails shows INDETERMINE, so the two cases stay distinguishable.
                    if (DruidesInfos.ModeHorsLigne)
                    {
                        ucEtatTransmission.EtatTransmission = EtatTransmission.INDISPONIBLE;
                    }
                    else
                    {
                        // CodeTypeProcessSejour resolves through the static import of Cst.MCO. It
                        // is the same constant the refresh handler names in full.
                        var EtatStatus = await DruidesInfos.TransSrv.GetEtatTransmission(Models.Cst.MCO.ProcessType.Sejours, CodeTypeProcessSejour, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);

                        ucEtatTransmission.EtatTransmission = Utils.ToEnum(EtatStatus.Etat, EtatTransmission.INDETERMINE);
                    }
                }
                catch
                {
                    ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
                }
            }

            //Cadres
            ucImportFichierRSS.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            // The three lists below cover the same 18 import controls, 13 from the stays and
            // complementary files and 5 from DATEXP. A new import control needs an entry in each
            // list and in the file-name section.
            ucImportFichierUM.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierANOHOSP.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierHOSPPMSI.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;

            ucImportFichierMED.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMEDAPAC.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierPO.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierPIE.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDIP.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDMI.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMaisNaiss.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMEDACAN.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierTRANSP.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;

            ucImportFichierDXPCarTCellsPatient.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPCarTCellsSuivi.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPMedCancer.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPImmuno.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPDmIntraGhs.btnSelectFichierClick += ucImportFichier_btnSelectFichierClick;

            ucImportFichierRSS.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierUM.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierANOHOSP.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierHOSPPMSI.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierMED.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierMEDAPAC.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierPO.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierPIE.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierDIP.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierDMI.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierMaisNaiss.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierMEDACAN.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierTRANSP.btnClearClick += ucImportFichier_btnClearClick;

            ucImportFichierDXPCarTCellsPatient.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierDXPCarTCellsSuivi.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierDXPMedCancer.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierDXPImmuno.btnClearClick += ucImportFichier_btnClearClick;
            ucImportFichierDXPDmIntraGhs.btnClearClick += ucImportFichier_btnClearClick;

            // Leave is routed to the select-file handler, so moving focus out of an import control
            // runs the same code as clicking its select button.
            ucImportFichierRSS.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierUM.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierANOHOSP.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierHOSPPMSI.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMED.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMEDAPAC.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierPO.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierPIE.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDIP.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDMI.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMaisNaiss.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierMEDACAN.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierTRANSP.Leave += ucImportFichier_btnSelectFichierClick;

            ucImportFichierDXPCarTCellsPatient.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPCarTCellsSuivi.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPMedCancer.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPImmuno.Leave += ucImportFichier_btnSelectFichierClick;
            ucImportFichierDXPDmIntraGhs.Leave += ucImportFichier_btnSelectFichierClick;

            // Only the UM import control gets the edit handler; no other control is hooked to
            // btnEditClick.
            ucImportFichierUM.btnEditClick += ucImportFichier_btnEditClick;
            // The report and refresh buttons of the status control are wired here. The refresh
            // path re-queries the server through ucEtatTransmission_btnRefreshEtatClick.
            ucEtatTransmission.btnEditRapportGlobalClick += ucEtatTransmission_btnEditRapportGlobalClick;
            ucEtatTransmission.btnEditRapportDetailClick += ucEtatTransmission_btnEditRapportDetailClick;
            ucEtatTransmission.btnRefreshEtatClick += ucEtatTransmission_btnRefreshEtatClick;

            //Fichiers
            McoInfos.Sejours.FichierRss = ucImportFichierRSS.NomFichier;
            // These lines fill the shared McoInfos.Sejours model with whatever file names the
            // import controls hold at this moment. The other handlers decide how the model follows
            // later changes.
            McoInfos.Sejours.FichierUm = ucImportFichierUM.NomFichier;
            McoInfos.Sejours.FichierAnoHosp = ucImportFichierANOHOSP.NomFichier;
            McoInfos.Sejours.FichierHospPmsi = ucImportFichierHOSPPMSI.NomFichier;

            McoInfos.Sejours.Fichcomp.FichierMed = ucImportFichierMED.NomFichier;
            McoInfos.Sejours.Fichcomp.FichierMedapac = ucImportFichierMEDAPAC.NomFichier;
            McoInfos.Sejours.Fichcomp.FichierPo = ucImportFichierPO.NomFichier;
            McoInfos.Sejours.Fichcomp.FichierPie = ucImportFichierPIE.NomFichier;
            McoInfos.Sejours.Fichcomp.FichierDip = ucImportFichierDIP.NomFichier;
            McoInfos.Sejours.Fichcomp.FichierDmi = ucImportFichierDMI.NomFichier;
            McoInfos.Sejours.Fichcomp.FichierMaisNaiss = ucImportFichierMaisNaiss.NomFichier;
            McoInfos.Sejours.Fichcomp.FichierMedacan = ucImportFichierMEDACAN.NomFichier;
            McoInfos.Sejours.Fichcomp.FichierTransp = ucImportFichierTRANSP.NomFichier;

            McoInfos.Sejours.Datexp.FichierCarTCellsPatient = ucImportFichierDXPCarTCellsPatient.NomFichier;
            McoInfos.Sejours.Datexp.FichierCarTCellsSuivi = ucImportFichierDXPCarTCellsSuivi.NomFichier;
            McoInfos.Sejours.Datexp.FichierMedCancer = ucImportFichierDXPMedCancer.NomFichier;
            McoInfos.Sejours.Datexp.FichierImmuno = ucImportFichierDXPImmuno.NomFichier;
            McoInfos.Sejours.Datexp.FichierDmIntraGhs = ucImportFichierDXPDmIntraGhs.NomFichier;

            // The model takes the checkbox state decided above, which is false whenever the
            // HOSP/PMSI option could not be read.
            McoInfos.Sejours.HospPmsi = cbHOSPPMSI.Checked;

            // Buttons that reach the server are disabled in offline mode, while Exporter is
            // enabled in every case.
            btnEtatePMSI.Enabled = !DruidesInfos.ModeHorsLigne;

            // Controler stays disabled while DruidesInfos.TokenControleEnCours is set.
            btnControler.Enabled = !DruidesInfos.TokenControleEnCours;

            btnExporter.Enabled = true;

            btnTraiter.Enabled = !DruidesInfos.ModeHorsLigne;

            btnTransmettre.Enabled = !DruidesInfos.ModeHorsLigne;
            // Looks the refresh button up by name in the child control's collection. Renaming it in the
            // designer breaks this line at run time.
            ucEtatTransmission.Controls["picRefreshEtat"].Enabled = !DruidesInfos.ModeHorsLigne;
        }

        /// <summary>
        /// Re-runs the load-time status query for the stays process and writes the result onto the
        /// control that raised the event. It does not check offline mode itself; Load disables the
        /// picRefreshEtat control when offline.
        /// </summary>
        private async void ucEtatTransmission_btnRefreshEtatClick(object sender, EventArgs e)
        {
            var ucEtat = (ucEtatTransmission)sender;
            try
            {
                var EtatStatus = await DruidesInfos.TransSrv.GetEtatTransmission(Models.Cst.MCO.ProcessType.Sejours, Models.Cst.MCO.CodeTypeProcessSejour, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);

                ucEtat.EtatTransmission = Utils.ToEnum(EtatStatus.Etat, EtatTransmission.INDETERMINE);
            }
            catch
            {
                // Any failure of the query or of reading its result shows INDETERMINE, matching
                // the online failure case in Load.
                ucEtat.EtatTransmission = EtatTransmission.INDETERMINE;
            }
        }

    }
}

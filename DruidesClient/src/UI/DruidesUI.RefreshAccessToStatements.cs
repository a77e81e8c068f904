/*
 * Refreshes which statement actions are open on the main form for the currently selected category,
 * but only when DruidesInfos.champSelect is 0. For the server-backed categories it asks
 * DruidesInfos.TransSrv for a transmission state, shows that state in the matching
 * ucEtatTransmission control and, for most of them, passes a locked flag to
 * GererAccessibiliteBoutons. For the two supplementary-file categories it refreshes their user
 * control's own states when that control is visible, then enables or disables a button and a
 * checkbox pair by comparing the selected period to two fixed values. Every control is reached by
 * name through panelMain, so renaming a control in the designer breaks this lookup at runtime.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using DruidesClient.UI.UC;
using Serilog;
using System;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Forms;
using static DruidesClient.Models.Cst.MCO;

namespace DruidesClient.UI
{
    public partial class DruidesUI : Form
    {
        /// <summary>
        /// Async so the form can await the server calls. A category missing from the switch, or any
        /// champSelect other than 0, leaves the form untouched.
        /// </summary>
        private async Task RefreshAccessToStatements()
        {
            // Default state. Each server branch resets it and overwrites it, so no value carries
            // over from one branch to another.
            EtatTransmission transmissionState = EtatTransmission.INDETERMINE;
            // Nothing is refreshed unless the selected field index is 0.
            if (DruidesInfos.champSelect == 0)
            {
                // Each server-backed branch uses the same pattern: reset to INDETERMINE, query
                // unless offline, show the result, then update button access.
                switch (DruidesInfos.categorieSelect)
                {
                    // Uses ProcessType.Sejours with its own process code for both the query and
                    // the button update.
                    case Categories.SEJOURS:
                        transmissionState = EtatTransmission.INDETERMINE;
                        try
                        {
                            // In offline mode the server is never called, so no network failure
                            // can occur on this path.
                            if (!DruidesInfos.ModeHorsLigne)
                            {

                                // The returned Etat is converted to EtatTransmission by
                                // Utils.ToEnum, with INDETERMINE passed as the fallback value.
                                transmissionState = Utils.ToEnum(
                                    (await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.Sejours, "440781034", DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi)).Etat,
                                    EtatTransmission.INDETERMINE
                                    );
                            }
                            else
                            {
                                // INDISPONIBLE is neither INDETERMINE nor BLOQUEE, so offline mode
                                // passes false as the locked flag to GererAccessibiliteBoutons
                                // below.
                                transmissionState = EtatTransmission.INDISPONIBLE;
                            }
                        }
                        catch
                        {
                            // Any exception from the service call or the conversion yields
                            // INDETERMINE, which the next call treats the same as BLOQUEE.
                            transmissionState = EtatTransmission.INDETERMINE;
                        }

                        ((ucEtatTransmission)panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["ucEtatTransmissionSejour"]).EtatTransmission = transmissionState;
                        // The first argument is true only for INDETERMINE or BLOQUEE. For example,
                        // a failed request gives INDETERMINE, so true is passed, while an offline
                        // INDISPONIBLE passes false.
                        await GererAccessibiliteBoutons(transmissionState == EtatTransmission.INDETERMINE || transmissionState == EtatTransmission.BLOQUEE, false, ProcessType.Sejours, "440781034", DruidesInfos.AnneePeriode);
                        break;

                    // Same flow as SEJOURS, but with ProcessType.Rsface, its own code and the
                    // ucEtatTransmissionRsface control.
                    case Categories.RSFACE:
                        transmissionState = EtatTransmission.INDETERMINE;
                        try
                        {
                            if (!DruidesInfos.ModeHorsLigne)
                            {

                                transmissionState = Utils.ToEnum(
                                    (await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.Rsface, "440781042", DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi)).Etat,
                                    EtatTransmission.INDETERMINE
                                    );
                            }
                            else
                            {
                                transmissionState = EtatTransmission.INDISPONIBLE;
                            }
                        }
                        catch
                        {
                            transmissionState = EtatTransmission.INDETERMINE;
                        }

                        ((ucEtatTransmission)panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["ucEtatTransmissionRsface"]).EtatTransmission = transmissionState;
                        await GererAccessibiliteBoutons(transmissionState == EtatTransmission.INDETERMINE || transmissionState == EtatTransmission.BLOQUEE, false, ProcessType.Rsface, "440781042", DruidesInfos.AnneePeriode);
                        break;
                    // No transmission state is queried here. Access depends only on the selected
                    // period.
                    case Categories.FICHSUP:
                        // The sub-control refreshes its own transmission states only while it is
                        // shown, which avoids server calls for a hidden view.
                        if (ucMco1.ucMcoFichsup1.Visible)
                        {
                            await ucMco1.ucMcoFichsup1.RefreshEtatsTransmissions();
                        }

                        // Matches when AnneePeriode with hyphens removed equals "202304" or
                        // "202312". For example, "2023-04" becomes "202304" and matches. When
                        // Periode is "0", it also tries Annee plus PeriodeForM0 padded to two
                        // digits, so Annee "2023" with PeriodeForM0 "4" gives "202304".
                        if (string.Compare(DruidesInfos.AnneePeriode.Replace("-", ""), 202304.ToString()) == 0 ||
                            string.Compare(DruidesInfos.AnneePeriode.Replace("-", ""), 202312.ToString()) == 0 ||
                            (DruidesInfos.Periode == "0" && (string.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), 202304.ToString()) == 0 ||
                            string.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), 202312.ToString()) == 0))
                            )
                        {
                            // The enabling branch does not change the Checked state of the nested
                            // checkboxes, so any choice the user already made is kept.
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["btnFichSup"].Enabled = true;
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["btnFichSup"].Controls["chkVetsion"].Enabled = true;
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["checkBoxModePerso"].Enabled = true;
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["checkBoxModePerso"].Controls["chkVetsion"].Enabled = true;
                        }
                        else
                        {
                            // When disabling, both nested chkVetsion boxes are also unchecked so
                            // no option stays selected while its controls are greyed out.
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["btnFichSup"].Enabled = false;
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["btnFichSup"].Controls["chkVetsion"].Enabled = false;
                            (panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["btnFichSup"].Controls["chkVetsion"] as CheckBox).Checked = false;
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["checkBoxModePerso"].Enabled = false;
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["checkBoxModePerso"].Controls["chkVetsion"].Enabled = false;
                            (panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["checkBoxModePerso"].Controls["chkVetsion"] as CheckBox).Checked = false;
                        }
                        break;

                    // Uses the CodeTypeProcessRsfOqn constant, imported from Cst.MCO, rather than
                    // a literal code.
                    case Categories.RSFOQN:
                        transmissionState = EtatTransmission.INDETERMINE;
                        try
                        {
                            if (!DruidesInfos.ModeHorsLigne)
                            {

                                // Same query as the other branches, with ProcessType.RsfOqn.
                                transmissionState = Utils.ToEnum(
                                    (await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.RsfOqn, CodeTypeProcessRsfOqn, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi)).Etat,
                                    EtatTransmission.INDETERMINE
                                    );
                            }
                            else
                            {
                                transmissionState = EtatTransmission.INDISPONIBLE;
                            }
                        }
                        catch
                        {
                            transmissionState = EtatTransmission.INDETERMINE;
                        }

                        ((ucEtatTransmission)panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["ucEtatTransmissionRsfoqn"]).EtatTransmission = transmissionState;
                        // This branch only updates ucEtatTransmissionRsfoqn and makes no
                        // GererAccessibiliteBoutons call, so button access is left as it was.
                        break;
                    // The query uses ProcessType.SejoursLamda and its own code, and the result is
                    // shown in ucEtatTransmissionSejourLamda.
                    case Categories.SEJOURS_LAMDA:
                        transmissionState = EtatTransmission.INDETERMINE;
                        try
                        {
                            if (!DruidesInfos.ModeHorsLigne)
                            {

                                transmissionState = Utils.ToEnum(
                                    (await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.SejoursLamda, "440781083", DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi)).Etat,
                                    EtatTransmission.INDETERMINE
                                    );
                            }
                            else
                            {
                                transmissionState = EtatTransmission.INDISPONIBLE;
                            }
                        }
                        catch
                        {
                            transmissionState = EtatTransmission.INDETERMINE;
                        }

                        ((ucEtatTransmission)panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["ucEtatTransmissionSejourLamda"]).EtatTransmission = transmissionState;
                        // The locked flag comes from the SejoursLamda state, but the button update
                        // is passed ProcessType.Sejours and the SEJOURS code, exactly as in the
                        // SEJOURS branch.
                        await GererAccessibiliteBoutons(transmissionState == EtatTransmission.INDETERMINE || transmissionState == EtatTransmission.BLOQUEE, false, ProcessType.Sejours, "440781034", DruidesInfos.AnneePeriode);
                        break;

                    // The query uses ProcessType.RsfaceLamda, and the result is shown in
                    // ucEtatTransmissionRsfaceLamda.
                    case Categories.RSFACE_LAMDA:
                        transmissionState = EtatTransmission.INDETERMINE;
                        try
                        {
                            if (!DruidesInfos.ModeHorsLigne)
                            {

                                transmissionState = Utils.ToEnum(
                                    (await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.RsfaceLamda, "440781091", DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi)).Etat,
                                    EtatTransmission.INDETERMINE
                                    );
                            }
                            else
                            {
                                transmissionState = EtatTransmission.INDISPONIBLE;
                            }
                        }
                        catch
                        {
                            transmissionState = EtatTransmission.INDETERMINE;
                        }

                        ((ucEtatTransmission)panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["ucEtatTransmissionRsfaceLamda"]).EtatTransmission = transmissionState;
                        // As in the Sejours Lamda branch, the flag comes from this query while the
                        // call is given ProcessType.Rsface and the RSFACE code.
                        await GererAccessibiliteBoutons(transmissionState == EtatTransmission.INDETERMINE || transmissionState == EtatTransmission.BLOQUEE, false, ProcessType.Rsface, "440781042", DruidesInfos.AnneePeriode);

                        break;
                    // Mirrors FICHSUP, but uses ucMcoFichsupOqn1, btnFichSupOqn and
                    // checkBoxModePersoOqn.
                    case Categories.FICHSUPOQN:
                        if (ucMco1.ucMcoFichsupOqn1.Visible)
                        {
                            await ucMco1.ucMcoFichsupOqn1.RefreshEtatsTransmissions();
                        }

                        // Same period test as FICHSUP, applied to the same two target values, so
                        // both categories open and close for the same periods.
                        if (string.Compare(DruidesInfos.AnneePeriode.Replace("-", ""), 202304.ToString()) == 0 ||
                            string.Compare(DruidesInfos.AnneePeriode.Replace("-", ""), 202312.ToString()) == 0 ||
                            (DruidesInfos.Periode == "0" && (string.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), 202304.ToString()) == 0 ||
                            string.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), 202312.ToString()) == 0))
                            )
                        {
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["btnFichSupOqn"].Enabled = true;
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["btnFichSupOqn"].Controls["chkVetsion"].Enabled = true;
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["checkBoxModePersoOqn"].Enabled = true;
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["checkBoxModePersoOqn"].Controls["chkVetsion"].Enabled = true;

                        }
                        else
                        {
                            // As in FICHSUP, disabling also unchecks both nested chkVetsion boxes,
                            // while the enabling branch above keeps their Checked state.
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["btnFichSupOqn"].Enabled = false;
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["btnFichSupOqn"].Controls["chkVetsion"].Enabled = false;
                            (panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["btnFichSupOqn"].Controls["chkVetsion"] as CheckBox).Checked = false;
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["checkBoxModePersoOqn"].Enabled = false;
                            panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["checkBoxModePersoOqn"].Controls["chkVetsion"].Enabled = false;
                            (panelMain.Controls["ucMco1"].Controls["panelProcess"].Controls["ucMcoStatementList"].Controls["checkBoxModePersoOqn"].Controls["chkVetsion"] as CheckBox).Checked = false;
                        }
                        break;
                }

            }

        }
    }
}

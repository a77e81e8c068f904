/*
 * Refreshes the home view of the selected MCO category when the home button is clicked. It awaits
 * Valider for the current period and establishment code, asks DruidesInfos.TransSrv for the state
 * of each transmission that category shows, and writes each state into a ucEtatTransmission
 * indicator found by walking nested Controls collections by name. The category held in
 * DruidesInfos picks the ProcessType, the process codes and the control path. Every call is
 * awaited in turn on the UI thread, so indicators change one after another in the order written.
 * Failures of a status query are caught inside the handler instead of ending it.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Properties;
using DruidesClient.Services;
using DruidesClient.UI.UC;
using Equin.ApplicationFramework;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace DruidesClient.UI
{
    public partial class DruidesUI : Form
    {
        #region Panel event   

        /// <summary>
        /// Every branch requires champSelect to be MCO, so any other field, or an MCO category not
        /// tested here, makes the click do nothing. As an async void handler it returns to the
        /// message loop at each await, and the DruidesInfos values are read again after every
        /// await.
        /// </summary>
        private async void btnAccueil_Click(object sender, EventArgs e)
        {
            // SEJOURS validation runs in this statement of its own. The next statement and its
            // else-if chain handle the indicators, so each category still gets Valider only once,
            // except RSFOQN, which gets it once per listed establishment.
            if ((DruidesInfos.champSelect == Champs.MCO) && (DruidesInfos.categorieSelect == Categories.SEJOURS))
                await this.Valider(DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);

            // The else-if chain below hangs off this test, so exactly one category body runs for a
            // given selection.
            if ((DruidesInfos.champSelect == Champs.MCO) && (DruidesInfos.categorieSelect == Categories.SEJOURS))
            {
                // DesignMode is true when the form is hosted in the Visual Studio designer. The
                // server queries are then skipped, but the Valider call above has already run.
                if (!this.DesignMode)
                {
                    //TRANSMISSION
                    try
                    {
                        // The path is panelMain, ucMco1, panelMain, ucSejoursMCO, ucBtnAccueil,
                        // ucBtnTransmission, ucEtatTransmission. With ?. and as, a missing control
                        // or one of another type gives null. The assignment two lines down then
                        // throws NullReferenceException, which lands in the catch.
                        var ucTransmission = (this.panelMain.Controls["ucMco1"]?.Controls["panelMain"]?.Controls["ucSejoursMCO"]?.Controls["ucBtnAccueil"]?.Controls["ucBtnTransmission"]?.Controls["ucEtatTransmission"]) as UC.ucEtatTransmission;
                        // The status is asked for ProcessType.Sejours with CodeTypeProcessSejour,
                        // the period string AnneePeriode and FinessPmsi. If the call returns null,
                        // reading Etat below throws and the catch sets INDETERMINE.
                        var statutTransSejour = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.Sejours, CodeTypeProcessSejour, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        // ToEnum turns the Etat text into an EtatTransmission and is given
                        // INDETERMINE as its second argument.
                        ucTransmission.EtatTransmission = Common.Utils.ToEnum(statutTransSejour.Etat, EtatTransmission.INDETERMINE);
                    }
                    catch { ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucSejoursMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmission"].Controls["ucEtatTransmission"]).EtatTransmission = EtatTransmission.INDETERMINE; }
                }
            }

            else if ((DruidesInfos.champSelect == Champs.MCO) && (DruidesInfos.categorieSelect == Categories.FICHSUP))
            {
                // Valider is awaited outside any try, so the statuses are read only after it
                // completes, and an exception from it is not turned into INDETERMINE here.
                await this.Valider(DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);

                // After the period-gated Rihn pair, seven queries always run with
                // ProcessType.FichSup: LAC, PPCO, SMUR, USMP, PCR, VACCINATION and MONKEYPOX, each
                // writing one indicator under ucFichsupMCO/ucBtnAccueil. Only the query sits
                // inside each try. The control lookup and cast that follow it are unguarded.
                if (!this.DesignMode)
                {
                    // One variable is reused for every supplementary-file query below. Each call
                    // is awaited in turn, so the indicators update one after another in the order
                    // written. A query that fails or answers no status gives an empty status, shown as
                    // INDETERMINE.
                    TransmissionStatut statutTrans = null;

                    //RIHN
                    if (DruidesInfos.AnneePeriode.Replace("-", "") == "202304" || DruidesInfos.AnneePeriode.Replace("-", "") == "202312" || (DruidesInfos.Periode == "0" && (DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0') == "202304" || DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0') == "202312")))
                    {
                        // This is reached only when the period, with the "-" removed from
                        // AnneePeriode, is 202304 or 202312. For the test period "0", the year is joined
                        // to PeriodeForM0 padded to two digits instead: Annee "2023" with
                        // PeriodeForM0 "4" gives "202304". The single status fetched here drives
                        // both the Rihn and RihnBis indicators.
                        try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSup, CodeTypeProcessFsRihn, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                        ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionRihn"].Controls["ucEtatTransmissionRihn"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);
                        ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionRihnBis"].Controls["ucEtatTransmissionRihnBis"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);
                    }

                    //RIHN LAC
                    try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSup, CodeTypeProcessFsLac, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                    ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionLac"].Controls["ucEtatTransmissionLac"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);

                    //RIHN PPCO
                    try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSup, CodeTypeProcessFsPpco, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                    ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionLacPpco"].Controls["ucEtatTransmissionLacPpco"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);

                    //RIHN SMUR
                    try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSup, CodeTypeProcessFsSmur, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                    ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionLacSmur"].Controls["ucEtatTransmissionLacSmur"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);

                    //RIHN USMP
                    try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSup, CodeTypeProcessFsUsmp, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                    ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionLacUsmp"].Controls["ucEtatTransmissionLacUsmp"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);

                    //RIHN PCR
                    try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSup, CodeTypeProcessFsPcr, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                    ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionLacPcr"].Controls["ucEtatTransmissionLacPcr"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);

                    //RIHN VACCINATION
                    try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSup, CodeTypeProcessFsVaccin, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                    ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionLacVaccination"].Controls["ucEtatTransmissionLacVaccination"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);

                    //RIHN MONKEYPOX
                    try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSup, CodeTypeProcessFsMonkeyPox, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                    ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionLacMonkeyPox"].Controls["ucEtatTransmissionLacMonkeyPox"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);
                }
            }

            else if ((DruidesInfos.champSelect == Champs.MCO) && (DruidesInfos.categorieSelect == Categories.RSFACE))
            {
                // RSFACE is validated for the current period and FinessPmsi before its single
                // indicator is refreshed.
                await this.Valider(DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);

                // As in the other branches, the designer skips only the server query, not the
                // validation.
                if (!this.DesignMode)
                {
                    //TRANSMISSION
                    try
                    {
                        // Unlike the SEJOURS path, ucRsfaceMCO holds ucBtnTransmission directly,
                        // with no ucBtnAccueil level between them.
                        var ucTransmission = (this.panelMain.Controls["ucMco1"]?.Controls["panelMain"]?.Controls["ucRsfaceMCO"]?.Controls["ucBtnTransmission"]?.Controls["ucEtatTransmission"]) as UC.ucEtatTransmission;
                        // The query uses ProcessType.Rsface with CodeTypeProcessRsfAce. A null
                        // result throws on Etat below and ends in the catch.
                        var statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.Rsface, CodeTypeProcessRsfAce, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        // Any exception from the lookup, the query or this conversion sends
                        // control to the catch, which forces INDETERMINE.
                        ucTransmission.EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);
                    }
                    catch { ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucRsfaceMCO"].Controls["ucBtnTransmission"].Controls["ucEtatTransmission"]).EtatTransmission = EtatTransmission.INDETERMINE; }
                }
            }

            else if ((DruidesInfos.champSelect == Champs.MCO) && (DruidesInfos.categorieSelect == Categories.RSFOQN))
            {
                // A new TransmissionUrlSrv is created on each click. The branch first looks up
                // which establishment codes to validate instead of validating FinessPmsi directly.
                TransmissionUrlSrv transmissionUrlSrv = new TransmissionUrlSrv();
                // This empty list is replaced at once by the query result on the next line.
                List<TransmissionUrl> transmissionUrl = new List<TransmissionUrl>();
                // The keys are FinessPmsi, the separate Annee and Periode values rather than
                // AnneePeriode, the field name and the category name, and the category name is
                // passed twice.
                transmissionUrl = transmissionUrlSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), DruidesInfos.categorieSelect.ToString());
                // Only entries with a non-empty FinessData are processed. This query is deferred,
                // so it is evaluated while the loop below enumerates it.
                var NotEmptyAuxUrl = transmissionUrl.Where(w => !string.IsNullOrEmpty(w.FinessData));

                // Entries are handled in list order, each Valider awaited before the next starts.
                // With no entry holding a FinessData, nothing is validated and the indicator keeps
                // its previous state.
                foreach (var auxUrl in NotEmptyAuxUrl)
                {
                    // Each entry is validated for the shared AnneePeriode but under its own
                    // FinessData, so FinessPmsi is validated only if it appears in the list.
                    await this.Valider(DruidesInfos.AnneePeriode, auxUrl.FinessData);
                    // The designer check is repeated for each entry, after that entry's validation
                    // has run.
                    if (!this.DesignMode)
                    {
                        //TRANSMISSION
                        try
                        {
                            // Only the entry whose FinessData equals FinessPmsi refreshes the
                            // indicator. Other entries are validated only. If FinessPmsi appears
                            // in two entries, the status is queried twice.
                            if (auxUrl.FinessData == DruidesInfos.FinessPmsi)
                            {
                                // The path runs through ucRsfoqnMCO and ucBtnAccueil. A missing
                                // control gives null and the assignment below throws into the
                                // catch.
                                var ucTransmission = (this.panelMain.Controls["ucMco1"]?.Controls["panelMain"]?.Controls["ucRsfoqnMCO"]?.Controls["ucBtnAccueil"]?.Controls["ucBtnTransmission"]?.Controls["ucEtatTransmission"]) as UC.ucEtatTransmission;
                                // The query always uses FinessPmsi, which this entry was just
                                // checked to carry, with ProcessType.RsfOqn and
                                // CodeTypeProcessRsfOqn.
                                var statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.RsfOqn, CodeTypeProcessRsfOqn, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                                // A null status or a failed conversion ends in the catch, which
                                // sets INDETERMINE for this entry.
                                ucTransmission.EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);
                            }
                        }
                        catch { ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucRsfoqnMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmission"].Controls["ucEtatTransmission"]).EtatTransmission = EtatTransmission.INDETERMINE; }
                    }
                }

            }

            else if ((DruidesInfos.champSelect == Champs.MCO) && (DruidesInfos.categorieSelect == Categories.FICHSUPOQN))
            {
                // FICHSUPOQN is validated once for FinessPmsi before any of its indicators is
                // refreshed.
                await this.Valider(DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);

                // Apart from the gated Rihn pair, four queries always run with
                // ProcessType.FichSupOqn: PPCO, PCR, VACCINATION and MONKEYPOX. LAC, SMUR and USMP
                // are not queried here. The indicators carry the same names as in FICHSUP but are
                // looked up under ucFichsupoqnMCO.
                if (!this.DesignMode)
                {
                    // The variable is shared by the queries below, which run one after another. A
                    // query that fails or answers no status gives an empty status, shown as INDETERMINE.
                    TransmissionStatut statutTrans = null;

                    //RIHN
                    if (DruidesInfos.AnneePeriode.Replace("-", "") == "202304" || DruidesInfos.AnneePeriode.Replace("-", "") == "202312" || (DruidesInfos.Periode == "0" && (DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0') == "202304" || DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0') == "202312")))
                    {
                        // Same period rule as the FICHSUP branch: only 202304 or 202312, directly
                        // or through the test period "0", and one status feeds both the Rihn and RihnBis
                        // indicators.
                        try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSupOqn, CodeTypeProcessFsRihn, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                        ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupoqnMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionRihn"].Controls["ucEtatTransmissionRihn"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);
                        ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupoqnMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionRihnBis"].Controls["ucEtatTransmissionRihnBis"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);
                    }

                    //RIHN PPCO
                    try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSupOqn, CodeTypeProcessFsPpco, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                    ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupoqnMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionLacPpco"].Controls["ucEtatTransmissionLacPpco"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);

                    //RIHN PCR
                    try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSupOqn, CodeTypeProcessFsPcr, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                    ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupoqnMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionLacPcr"].Controls["ucEtatTransmissionLacPcr"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);

                    //RIHN VACCINATION
                    try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSupOqn, CodeTypeProcessFsVaccin, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                    ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupoqnMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionLacVaccination"].Controls["ucEtatTransmissionLacVaccination"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);

                    //RIHN MONKEYPOX
                    try { statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.FichSupOqn, CodeTypeProcessFsMonkeyPox, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi) ?? new TransmissionStatut(); } catch { statutTrans = new TransmissionStatut(); }
                    ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucFichsupoqnMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmissionLacMonkeyPox"].Controls["ucEtatTransmissionLacMonkeyPox"]).EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);
                }
            }

            else if ((DruidesInfos.champSelect == Champs.MCO) && (DruidesInfos.categorieSelect == Categories.SEJOURS_LAMDA))
            {
                // SEJOURS_LAMDA uses the same validate-then-query steps as SEJOURS, but with its
                // own process and controls.
                await this.Valider(DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);

                // In the designer, only the query below is skipped.
                if (!this.DesignMode)
                {
                    //TRANSMISSION
                    try
                    {
                        // The path is ucSejoursLamdaMCO, then ucBtnAccueil, ucBtnTransmission and
                        // ucEtatTransmission. A null from ?. or as makes the assignment below
                        // throw into the catch.
                        var ucTransmission = (this.panelMain.Controls["ucMco1"]?.Controls["panelMain"]?.Controls["ucSejoursLamdaMCO"]?.Controls["ucBtnAccueil"]?.Controls["ucBtnTransmission"]?.Controls["ucEtatTransmission"]) as UC.ucEtatTransmission;
                        // The status is asked for ProcessType.SejoursLamda with
                        // CodeTypeProcessSejourLamda. A null result fails on Etat and ends in the
                        // catch.
                        var statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.SejoursLamda, CodeTypeProcessSejourLamda, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        // A successful read converts Etat with INDETERMINE given as the second
                        // argument. Any exception instead forces INDETERMINE in the catch.
                        ucTransmission.EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);
                    }
                    catch { ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucSejoursLamdaMCO"].Controls["ucBtnAccueil"].Controls["ucBtnTransmission"].Controls["ucEtatTransmission"]).EtatTransmission = EtatTransmission.INDETERMINE; }
                }
            }

            else if ((DruidesInfos.champSelect == Champs.MCO) && (DruidesInfos.categorieSelect == Categories.RSFACE_LAMDA))
            {
                // RSFACE_LAMDA follows the RSFACE steps: one Valider for FinessPmsi, then one
                // indicator.
                await this.Valider(DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);

                // The designer check guards only the server query.
                if (!this.DesignMode)
                {
                    //TRANSMISSION
                    try
                    {
                        // As for RSFACE, the path has no ucBtnAccueil level: ucRsfaceLamdaMCO
                        // holds ucBtnTransmission directly.
                        var ucTransmission = (this.panelMain.Controls["ucMco1"]?.Controls["panelMain"]?.Controls["ucRsfaceLamdaMCO"]?.Controls["ucBtnTransmission"]?.Controls["ucEtatTransmission"]) as UC.ucEtatTransmission;
                        // The query uses ProcessType.RsfaceLamda with CodeTypeProcessRsfAceLamda.
                        // A null status throws on Etat below.
                        var statutTrans = await DruidesInfos.TransSrv.GetEtatTransmission(ProcessType.RsfaceLamda, CodeTypeProcessRsfAceLamda, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
                        // Any exception from the lookup, the query or this conversion leads to the
                        // catch, which sets the indicator to INDETERMINE.
                        ucTransmission.EtatTransmission = Common.Utils.ToEnum(statutTrans.Etat, EtatTransmission.INDETERMINE);
                    }
                    catch { ((UC.ucEtatTransmission)this.panelMain.Controls["ucMco1"].Controls["panelMain"].Controls["ucRsfaceLamdaMCO"].Controls["ucBtnTransmission"].Controls["ucEtatTransmission"]).EtatTransmission = EtatTransmission.INDETERMINE; }
                }
            }
        }
        #endregion
    }
}

using DruidesClient.Models;
using DruidesClient.Services;
using Equin.ApplicationFramework;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Cache;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using static DruidesClient.Models.Cst.MCO;
using static DruidesClient.Models.Cst;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup : UserControl
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GererAccessibiliteUC(Boolean accessible)
        {
            // Buttons that need the server stay disabled in offline mode whatever accessible says.
            // Export stays available because it does not depend on ModeHorsLigne here.
            this.btnEtatePMSI.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            // Control stays disabled while TokenControleEnCours is set. Controler clears that
            // token in its finally, so the button comes back on the next call to this method after
            // a control finishes or fails.
            this.btnControler.Enabled = accessible && !DruidesInfos.TokenControleEnCours;
            this.btnExporter.Enabled = accessible;
            this.btnTraiter.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            this.btnTransmettre.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            this.btnClearAll.Enabled = accessible;
            // Only direct children of panelMain are walked. The exact-type test means a control
            // derived from GroupBox is not toggled by this loop.
            foreach (Control gpUi in panelMain.Controls)
            {
                if (gpUi.GetType() == typeof(GroupBox))
                {
                    gpUi.Enabled = accessible;
                }
            }
            // The RIHN group boxes are enabled only for two periods. AnneePeriode has its dashes
            // removed before the compare, so "2023-04" becomes "202304". In M0 the period is
            // rebuilt from Annee and the left-padded PeriodeForM0, so "2023" plus "4" gives
            // "202304". Any other period disables both RIHN boxes and clears their selections,
            // which keeps RIHN files out of later steps.
            if (String.Compare(DruidesInfos.AnneePeriode.Replace("-", ""), (202304).ToString()) == 0 ||
                String.Compare(DruidesInfos.AnneePeriode.Replace("-", ""), (202312).ToString()) == 0 ||
                (DruidesInfos.Periode == "M0" &&
                 (String.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), (202304).ToString()) == 0 ||
                  String.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), (202312).ToString()) == 0)))
            {
                gbRihnProd.Enabled = accessible;
                gbRihnDemand.Enabled = accessible;
                ucEtatTransmissionRihnProd.Enabled = accessible;
                ucEtatTransmissionRihnDemand.Enabled = accessible;
            }
            else
            {
                // Outside the allowed periods the boxes are forced off even when accessible is
                // true. Re-enabling the screen after an operation therefore never brings RIHN back
                // for these periods.
                gbRihnProd.Enabled = false;
                gbRihnDemand.Enabled = false;
                this.ucImportFichierRihnProd.cbFic.Checked = false;
                ucEtatTransmissionRihnProd.Enabled = false;
                ucEtatTransmissionRihnDemand.Enabled = false;
                this.ucImportFichierRihnProd.cbFic.Checked = false;
                this.ucImportFichierRihnDemand.cbFic.Checked = false;
            }
            // The wait indicator is the inverse of accessibility, so a single call both locks the
            // screen and shows progress.
            pbWait.Visible = !accessible;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void cb_CheckedChanged(Object sender, EventArgs e)
        {
            // While the screen is first being populated, setting each checkbox raises
            // CheckedChanged. This early exit stops those programmatic changes from writing into
            // McoInfos.Fichsup or starting status requests before the screen is ready.
            if (DruidesInfos.InitComponent == 1)
            {
                return;
            }

            try
            {
                // Evite de lancer le checkchanged lors de la premiere initialisation dell'interface
                ucImportFichier ucFic = (ucImportFichier)((System.Windows.Forms.CheckBox)sender).Parent.Parent.Parent;
                ucEtatTransmission ucEtatTransmit = null;
                // Every type other than RIHNPROD maps to the demand status control. This mapping
                // is only used inside the RIHN branch below, so the other file types never reach
                // it.
                if (ucFic.TypeFichier == TypeFichier.RIHNPROD)
                {
                    ucEtatTransmit = this.ucEtatTransmissionRihnProd;
                }
                else
                {
                    ucEtatTransmit = this.ucEtatTransmissionRihnDemand;
                }
                // This is read from the status controls' Selected flags, not from the checkbox
                // being changed. A RIHN status refresh therefore only happens when one of the two
                // RIHN status panels is selected.
                Boolean bFichierRihnSelected = ucEtatTransmissionRihnProd.Selected || ucEtatTransmissionRihnDemand.Selected;

                if (ucFic.TypeFichier == TypeFichier.RIHNPROD || ucFic.TypeFichier == TypeFichier.RIHNDEMAND)
                {
                    string pathFileImport = ucFic.txtFichierImport.Text;
                    if (!String.IsNullOrEmpty(pathFileImport))
                    {
                        MajVariableFichSup(ucFic, pathFileImport);
                    }

                    // A box that is checked while the text box shows a path different from the
                    // stored NomFichier means the displayed path is stale. The selection is
                    // dropped and the stored name is cleared rather than sending a file the user
                    // did not import.
                    if (ucFic.cbFic.Checked && !String.IsNullOrEmpty(pathFileImport) && ucFic.NomFichier != pathFileImport)
                    {
                        // Setting Checked to false raises CheckedChanged again and re-enters this
                        // handler. On that second pass the box is unchecked, so this branch does
                        // not fire a second time and no loop occurs.
                        ucFic.cbFic.Checked = false;
                        // This runs after the uncheck so that MajVariableFichSup copies the
                        // now-false Checked value into the Selected flag along with the empty
                        // name.
                        MajVariableFichSup(ucFic, "");

                        // A "[" in the text box is what triggers the "must be imported again"
                        // message. Without it, the stale selection is dropped silently.
                        if (!String.IsNullOrEmpty(ucFic.txtFichierImport.Text) && ucFic.txtFichierImport.Text.Contains("["))
                        {
                            Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", $"Le nom de fichier indiqué [{ucFic.txtFichierImport.Text}] n'est pas à jour. Il doit être importé à nouveau.", "Valider", false);
                        }
                        return;
                    }

                    if (bFichierRihnSelected)
                    {
                        ucEtatTransmit.NomFichier = ucFic.NomFichier;
                        ucEtatTransmit.FichierImport = ucFic.txtFichierImport.Text;

                        // The status refresh runs only when the stored producer file name equals
                        // one of the two RIHN type descriptions.
                        if (new List<string>() { TypeFichier.RIHNPROD.GetDescription().ToString(), TypeFichier.RIHNDEMAND.GetDescription().ToString() }.Contains(McoInfos.Fichsup.FichierRihnProducteur))
                        {
                            if (TypeFichier.RIHNPROD == ucFic.TypeFichier)
                            {
                                // A fresh EtatTransmissionAControler with every flag set to true
                                // makes the status control check emission, failure end and success
                                // end for this file name.
                                ucEtatTransmit.etatTransmissionRihnEmetteur = new EtatTransmissionAControler();
                                ucEtatTransmit.etatTransmissionRihnEmetteur.nomFichierControle = ucEtatTransmit.FichierImport;
                                ucEtatTransmit.etatTransmissionRihnEmetteur.etatTransmission = true;
                                ucEtatTransmit.etatTransmissionRihnEmetteur.etatTransmissionFinKo = true;
                                ucEtatTransmit.etatTransmissionRihnEmetteur.etatTransmissionFinOk = true;
                            }
                            else
                            {
                                ucEtatTransmit.etatTransmissionDestinataire = new EtatTransmissionAControler();
                                ucEtatTransmit.etatTransmissionDestinataire.nomFichierControle = ucEtatTransmit.FichierImport;
                                ucEtatTransmit.etatTransmissionDestinataire.etatTransmission = true;
                                ucEtatTransmit.etatTransmissionDestinataire.etatTransmissionFinKo = true;
                                ucEtatTransmit.etatTransmissionDestinataire.etatTransmissionFinOk = true;
                            }
                            
                            // The screen is locked before the await and unlocked after it. Clicks
                            // made during the status request cannot start a second operation.
                            this.GererAccessibiliteUC(false);
                            await GererEtatTransmissions(ucEtatTransmit, ucFic);
                            // Any earlier error marker on the status control is removed once its
                            // status has been fetched.
                            errorProvider.SetError(ucEtatTransmit, "");
                            this.GererAccessibiliteUC(true);

                        }
                    }
                }

                if (ucFic.TypeFichier == TypeFichier.LACTARIUM ||
                    ucFic.TypeFichier == TypeFichier.PPCO ||
                    ucFic.TypeFichier == TypeFichier.SMUR ||
                    ucFic.TypeFichier == TypeFichier.USMP ||
                    ucFic.TypeFichier == TypeFichier.PCR_TAG ||
                    ucFic.TypeFichier == TypeFichier.VACCIN ||
                    ucFic.TypeFichier == TypeFichier.MONKEYPOX)
                {
                     string pathFileImport = ucFic.txtFichierImport.Text;

                    if (!String.IsNullOrEmpty(pathFileImport))
                    {
                        MajVariableFichSup(ucFic, pathFileImport);
                    }

                    if (ucFic.cbFic.Checked && !String.IsNullOrEmpty(pathFileImport) && ucFic.NomFichier != pathFileImport)
                    {
                        ucFic.cbFic.Checked = false;
                        MajVariableFichSup(ucFic, "");

                        if (!String.IsNullOrEmpty(ucFic.txtFichierImport.Text) && ucFic.txtFichierImport.Text.Contains("["))
                        {
                            Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", $"Le nom de fichier indiqué [{ucFic.txtFichierImport.Text}] n'est pas à jour. Il doit être importé à nouveau.", "Valider", false);
                        }
                        return;
                    }

                    // For the non-RIHN types the return value is not used. The call is made for
                    // its own checks and messages on the directory parameters.
                    DruidesInfosSrv.ValiderParamRep(true, false, false, false);
                }
            }
            catch (Exception ex)
            {
                string msg;

                // Only exceptions that ExceptionFilter recognises are shown to the user. Any other
                // exception leaves this async void handler.
                if (!ExceptionFilter.IsTrappedException(ex, out msg)) throw ex;
                Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { msg });
            }
        }

        /// <summary>
        /// Mirrors one import control into the McoInfos.Fichsup fields for its type. The Selected
        /// flag is read from cbFic at call time, so callers must set Checked before calling if both
        /// values are meant to agree. Types without a case here are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MajVariableFichSup(ucImportFichier ucFic, string nomFic)
        {
            switch (ucFic.TypeFichier)
            {
                case TypeFichier.RIHNPROD:
                    McoInfos.Fichsup.FichierRihnProducteur = nomFic;
                    McoInfos.Fichsup.RihnProducteurSelected = ucFic.cbFic.Checked;
                    break;

                case TypeFichier.RIHNDEMAND:
                    McoInfos.Fichsup.FichierRihnDemandeur = nomFic;
                    McoInfos.Fichsup.RihnDemandeurSelected = ucFic.cbFic.Checked;
                    break;

                case TypeFichier.LACTARIUM:
                    McoInfos.Fichsup.FichierLactarium = nomFic;
                    McoInfos.Fichsup.LactariumSelected = ucFic.cbFic.Checked;
                    break;

                case TypeFichier.PPCO:
                    McoInfos.Fichsup.FichierPpco = nomFic;
                    McoInfos.Fichsup.PpcoSelected = ucFic.cbFic.Checked;
                    break;

                case TypeFichier.SMUR:
                    McoInfos.Fichsup.FichierSmur = nomFic;
                    McoInfos.Fichsup.SmurSelected = ucFic.cbFic.Checked;
                    break;

                case TypeFichier.USMP:
                    McoInfos.Fichsup.FichierUsmp = nomFic;
                    McoInfos.Fichsup.UsmpSelected = ucFic.cbFic.Checked;
                    break;

                case TypeFichier.PCR_TAG:
                    McoInfos.Fichsup.FichierPcr = nomFic;
                    McoInfos.Fichsup.PcrSelected = ucFic.cbFic.Checked;
                    break;

                case TypeFichier.VACCIN:
                    McoInfos.Fichsup.FichierVaccin = nomFic;
                    McoInfos.Fichsup.VaccinSelected = ucFic.cbFic.Checked;
                    break;

                case TypeFichier.MONKEYPOX:
                    McoInfos.Fichsup.FichierMonkeyPox = nomFic;
                    McoInfos.Fichsup.MonkeyPoxSelected = ucFic.cbFic.Checked;
                    break;
            }
        }

        /// <summary>
        /// The box is checked only when the chosen file exists. The name is recorded either way, so
        /// a missing file leaves a stored name with the selection unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ucImportFichier_btnSelectFichierClick(Object sender, EventArgs e)
        {
            ucImportFichier ucFic = (ucImportFichier)sender;
            if (File.Exists(ucFic.NomFichier))
            {
                ucFic.cbFic.Checked = true;
            }

            MajVariableFichSup(ucFic, ucFic.NomFichier);
        }

        /// <summary>
        /// Clears the error marker, unchecks the box and stores an empty name for this one file
        /// type. The saved import text box is not changed here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ucImportFichier_btnClearClick(Object sender, EventArgs e)
        {
            ucImportFichier ucFic = (ucImportFichier)sender;
            errorProvider.SetError(ucFic, "");

            // Sans prendre en compte le controle faire la case cocher
            ucFic.cbFic.Checked = false;
            MajVariableFichSup(ucFic, String.Empty);

        }

        /// <summary>
        /// Resets the RIHN, LACTARIUM, PPCO, SMUR and USMP import controls. For each one the box is
        /// unchecked, the name is emptied, the shared state is cleared, and the unchecked box and
        /// empty import path are saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void btnClearAll_Click(Object sender, EventArgs e)
        {
            ucImportFichierRihnProd.cbFic.Checked = false;
            ucImportFichierRihnProd.NomFichier = String.Empty;
            // This runs after the uncheck so that the Selected flag stored for this type is false.
            MajVariableFichSup(ucImportFichierRihnProd, String.Empty);
            ucImportFichierRihnProd.EnregistrerCoche(false);
            ucImportFichierRihnProd.EnregitrerFichierImport();

            ucImportFichierRihnDemand.cbFic.Checked = false;
            ucImportFichierRihnDemand.NomFichier = String.Empty;
            MajVariableFichSup(ucImportFichierRihnDemand, String.Empty);
            ucImportFichierRihnDemand.EnregistrerCoche(false);
            ucImportFichierRihnDemand.EnregitrerFichierImport();

            ucImportFichierLac.cbFic.Checked = false;
            ucImportFichierLac.NomFichier = String.Empty;
            MajVariableFichSup(ucImportFichierLac, String.Empty);
            ucImportFichierLac.EnregistrerCoche(false);
            ucImportFichierLac.EnregitrerFichierImport();

            ucImportFichierPpco.cbFic.Checked = false;
            ucImportFichierPpco.NomFichier = String.Empty;
            MajVariableFichSup(ucImportFichierPpco, String.Empty);
            ucImportFichierPpco.EnregistrerCoche(false);
            ucImportFichierPpco.EnregitrerFichierImport();

            ucImportFichierSmur.cbFic.Checked = false;
            ucImportFichierSmur.NomFichier = String.Empty;
            MajVariableFichSup(ucImportFichierSmur, String.Empty);
            ucImportFichierSmur.EnregistrerCoche(false);
            ucImportFichierSmur.EnregitrerFichierImport();

            ucImportFichierUsmp.cbFic.Checked = false;
            ucImportFichierUsmp.NomFichier = String.Empty;
            MajVariableFichSup(ucImportFichierUsmp, String.Empty);
            ucImportFichierUsmp.EnregistrerCoche(false);
            ucImportFichierUsmp.EnregitrerFichierImport();
        }

        /// <summary>
        /// An editor opens only when ValiderParamRep accepts the directory parameters. Each editor
        /// is modal and opened with status DGF on the current file name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ucImportFichier_btnEditClick(Object sender, EventArgs e)
        {
            ucImportFichier ucFic = (ucImportFichier)sender;
            if (DruidesInfosSrv.ValiderParamRep(true, false, false, false))
            {
                switch (ucFic.TypeFichier)
                {
                    case TypeFichier.LACTARIUM:
                        LactariumUI lactariumUI = new LactariumUI(ucFic.NomFichier);
                        lactariumUI.statut = Statuts.DGF;
                        lactariumUI.ShowDialog();
                        // An empty FichierExport means the editor produced no file, so the
                        // selection and stored name stay as they were. Otherwise the exported file
                        // becomes the selected, saved import for this type.
                        if (!String.IsNullOrEmpty(lactariumUI.FichierExport))
                        {
                            ucFic.cbFic.Checked = true;
                            ucFic.NomFichier = lactariumUI.FichierExport;
                            errorProvider.SetError(ucFic, "");
                            ucFic.EnregitrerFichierImport();
                        }
                        break;
                    case TypeFichier.PPCO:
                        PPCO_UI ppcO_UI = new PPCO_UI(ucFic.NomFichier);
                        ppcO_UI.statut = Statuts.DGF;
                        ppcO_UI.ShowDialog();
                        if (!String.IsNullOrEmpty(ppcO_UI.FichierExport))
                        {
                            ucFic.cbFic.Checked = true;
                            ucFic.NomFichier = ppcO_UI.FichierExport;
                            errorProvider.SetError(ucFic, "");
                            ucFic.EnregitrerFichierImport();
                        }
                        break;
                    case TypeFichier.SMUR:
                        SMUR_UI smurUI = new SMUR_UI(ucFic.NomFichier);
                        smurUI.statut = Statuts.DGF;
                        smurUI.ShowDialog();
                        if (!String.IsNullOrEmpty(smurUI.FichierExport))
                        {
                            ucFic.cbFic.Checked = true;
                            ucFic.NomFichier = smurUI.FichierExport;
                            errorProvider.SetError(ucFic, "");
                            ucFic.EnregitrerFichierImport();
                        }
                        break;
                    case TypeFichier.USMP:
                        USMP_UI usmP_UI = new USMP_UI(ucFic.NomFichier);
                        usmP_UI.statut = Statuts.DGF;
                        usmP_UI.ShowDialog();
                        if (!String.IsNullOrEmpty(usmP_UI.FichierExport))
                        {
                            ucFic.cbFic.Checked = true;
                            ucFic.NomFichier = usmP_UI.FichierExport;
                            errorProvider.SetError(ucFic, "");
                            ucFic.EnregitrerFichierImport();
                        }
                        break;
                    case TypeFichier.RIHNPROD:
                        RIHN_ProdUI rihn_ProdUI = new RIHN_ProdUI(ucFic.NomFichier);
                        rihn_ProdUI.statut = Statuts.DGF;
                        rihn_ProdUI.ShowDialog();
                        if (!String.IsNullOrEmpty(rihn_ProdUI.FichierExport))
                        {
                            ucFic.cbFic.Checked = true;
                            ucFic.NomFichier = rihn_ProdUI.FichierExport;
                            errorProvider.SetError(ucFic, "");
                            ucFic.EnregitrerFichierImport();
                        }
                        break;
                    case TypeFichier.RIHNDEMAND:
                        RIHN_DemandUI rihn_DemandUI = new RIHN_DemandUI(ucFic.NomFichier);
                        rihn_DemandUI.statut = Statuts.DGF;
                        rihn_DemandUI.ShowDialog();
                        if (!String.IsNullOrEmpty(rihn_DemandUI.FichierExport))
                        {
                            ucFic.cbFic.Checked = true;
                            ucFic.NomFichier = rihn_DemandUI.FichierExport;
                            errorProvider.SetError(ucFic, "");
                            ucFic.EnregitrerFichierImport();
                        }
                        break;
                    case TypeFichier.PCR_TAG:
                        PCR_TAG_UI pcr_tagUI = new PCR_TAG_UI(ucFic.NomFichier);
                        pcr_tagUI.statut = Statuts.DGF;
                        pcr_tagUI.ShowDialog();
                        if (!String.IsNullOrEmpty(pcr_tagUI.FichierExport))
                        {
                            ucFic.cbFic.Checked = true;
                            ucFic.NomFichier = pcr_tagUI.FichierExport;
                            errorProvider.SetError(ucFic, "");
                            ucFic.EnregitrerFichierImport();
                        }
                        break;
                     case TypeFichier.VACCIN:
                        VaccinUI vaccinUI = new VaccinUI(ucFic.NomFichier);
                        vaccinUI.statut = Statuts.DGF;
                        vaccinUI.ShowDialog();
                        if (!String.IsNullOrEmpty(vaccinUI.FichierExport))
                        {
                            ucFic.cbFic.Checked = true;
                            ucFic.NomFichier = vaccinUI.FichierExport;
                            errorProvider.SetError(ucFic, "");
                            ucFic.EnregitrerFichierImport();
                        }
                        break;
                     case TypeFichier.MONKEYPOX:
                        MonkeyPoxUI monkeyPoxUI = new MonkeyPoxUI(ucFic.NomFichier);
                        monkeyPoxUI.statut = Statuts.DGF;
                        monkeyPoxUI.ShowDialog();
                        if (!String.IsNullOrEmpty(monkeyPoxUI.FichierExport))
                        {
                            ucFic.cbFic.Checked = true;
                            ucFic.NomFichier = monkeyPoxUI.FichierExport;
                            errorProvider.SetError(ucFic, "");
                            ucFic.EnregitrerFichierImport();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The global and detail report buttons both resolve the report file for the status
        /// control's type in the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ucEtatTransmission_btnEditRapportGlobalClick(Object sender, EventArgs e)
        {
            ucEtatTransmission ucEtat = (ucEtatTransmission)sender;
            RecupererNomFichierRapport(ucEtat.TypeFichier);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ucEtatTransmission_btnEditRapportDetailClick(Object sender, EventArgs e)
        {
            ucEtatTransmission ucEtat = (ucEtatTransmission)sender;
            RecupererNomFichierRapport(ucEtat.TypeFichier);
        }

        /// <summary>
        /// This refreshes only the status control that raised the event. Other controls are not
        /// locked, and no wait indicator is shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected async void ucEtatTransmission_btnRefreshEtatClick(Object sender, EventArgs e)
        {
            ucEtatTransmission ucEtat = (ucEtatTransmission)sender;
            await ucEtat.RecuperationEtatAsync();

        }

        /// <summary>
        /// Rebuilds the "origine" zip for one subcategory from the path in its import text box.
        /// Each entry is named by file name only, so directory structure is dropped. The method
        /// returns true whenever it finishes, and failures reach the caller as exceptions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean CreerArchiveOrigine(SousCategories souscategorie)
        {
            bool statut = true;
            string nomFichier = string.Empty;

            try
            {
                switch (souscategorie)
                {
                    case SousCategories.RIHN:
                        // The previous archive is deleted first, so a run always starts from an
                        // empty zip and never keeps entries from an earlier selection.
                        if (File.Exists(McoInfos.Fichsup.FichierOrigineRihnZip))
                        {
                            File.Delete(McoInfos.Fichsup.FichierOrigineRihnZip);
                        }

                        using (FileStream fs = new FileStream(McoInfos.Fichsup.FichierOrigineRihnZip, FileMode.Create))
                        {
                            // Disposing the ZipArchive before the FileStream writes the zip's
                            // central directory. The file is only a valid zip once both using
                            // blocks have closed.
                            using (var zip = new ZipArchive(fs, ZipArchiveMode.Create))
                            {
                                // For RIHN, each of the two files is added only if its path is
                                // non-empty, so an archive can hold zero, one or two entries. The
                                // other subcategories add their single file without this check,
                                // and an empty path throws there.
                                if (!String.IsNullOrEmpty(ucImportFichierRihnProd.txtFichierImport.Text))
                                {
                                    nomFichier = Path.GetFileName(ucImportFichierRihnProd.txtFichierImport.Text);
                                    zip.CreateEntryFromFile(ucImportFichierRihnProd.txtFichierImport.Text, nomFichier, CompressionLevel.Fastest);
                                }
                                if (!String.IsNullOrEmpty(ucImportFichierRihnDemand.txtFichierImport.Text))
                                {
                                    nomFichier = Path.GetFileName(ucImportFichierRihnDemand.txtFichierImport.Text);
                                    zip.CreateEntryFromFile(ucImportFichierRihnDemand.txtFichierImport.Text, nomFichier, CompressionLevel.Fastest);
                                }
                            }
                        }
                        break;
                    case SousCategories.LACTARIUM:
                        if (File.Exists(McoInfos.Fichsup.FichierOrigineLacZip))
                        {
                            File.Delete(McoInfos.Fichsup.FichierOrigineLacZip);
                        }

                        using (FileStream fs = new FileStream(McoInfos.Fichsup.FichierOrigineLacZip, FileMode.Create))
                        {
                            using (var zip = new ZipArchive(fs, ZipArchiveMode.Create))
                            {
                                nomFichier = Path.GetFileName(ucImportFichierLac.txtFichierImport.Text);
                                zip.CreateEntryFromFile(ucImportFichierLac.txtFichierImport.Text, nomFichier, CompressionLevel.Fastest);
                            }
                        }

                        break;
                    case SousCategories.PPCO:
                        if (File.Exists(McoInfos.Fichsup.FichierOriginePpcoZip))
                        {
                            File.Delete(McoInfos.Fichsup.FichierOriginePpcoZip);
                        }

                        using (FileStream fs = new FileStream(McoInfos.Fichsup.FichierOriginePpcoZip, FileMode.Create))
                        {
                            using (var zip = new ZipArchive(fs, ZipArchiveMode.Create))
                            {
                                nomFichier = Path.GetFileName(ucImportFichierPpco.txtFichierImport.Text);
                                zip.CreateEntryFromFile(ucImportFichierPpco.txtFichierImport.Text, nomFichier, CompressionLevel.Fastest);
                            }
                        }
                        break;
                    case SousCategories.SMUR:
                        if (File.Exists(McoInfos.Fichsup.FichierOrigineSmurZip))
                        {
                            File.Delete(McoInfos.Fichsup.FichierOrigineSmurZip);
                        }

                        using (FileStream fs = new FileStream(McoInfos.Fichsup.FichierOrigineSmurZip, FileMode.Create))
                        {
                            using (var zip = new ZipArchive(fs, ZipArchiveMode.Create))
                            {
                                nomFichier = Path.GetFileName(ucImportFichierSmur.txtFichierImport.Text);
                                zip.CreateEntryFromFile(ucImportFichierSmur.txtFichierImport.Text, nomFichier, CompressionLevel.Fastest);
                            }
                        }
                        break;
                    case SousCategories.USMP:
                        if (File.Exists(McoInfos.Fichsup.FichierOrigineUsmpZip))
                        {
                            File.Delete(McoInfos.Fichsup.FichierOrigineUsmpZip);
                        }

                        using (FileStream fs = new FileStream(McoInfos.Fichsup.FichierOrigineUsmpZip, FileMode.Create))
                        {
                            using (var zip = new ZipArchive(fs, ZipArchiveMode.Create))
                            {
                                nomFichier = Path.GetFileName(ucImportFichierUsmp.txtFichierImport.Text);
                                zip.CreateEntryFromFile(ucImportFichierUsmp.txtFichierImport.Text, nomFichier, CompressionLevel.Fastest);
                            }
                        }
                        break;

                    case SousCategories.PCR:
                        if (File.Exists(McoInfos.Fichsup.FichierOriginePcrZip))
                        {
                            File.Delete(McoInfos.Fichsup.FichierOriginePcrZip);
                        }

                        using (FileStream fs = new FileStream(McoInfos.Fichsup.FichierOriginePcrZip, FileMode.Create))
                        {
                            using (var zip = new ZipArchive(fs, ZipArchiveMode.Create))
                            {
                                nomFichier = Path.GetFileName(ucImportFichierPCR_TAG.txtFichierImport.Text);
                                zip.CreateEntryFromFile(ucImportFichierPCR_TAG.txtFichierImport.Text, nomFichier, CompressionLevel.Fastest);
                            }
                        }
                        break;
                     case SousCategories.VACCIN:
                        if (File.Exists(McoInfos.Fichsup.FichierOrigineVaccinZip))
                        {
                            File.Delete(McoInfos.Fichsup.FichierOrigineVaccinZip);
                        }

                        using (FileStream fs = new FileStream(McoInfos.Fichsup.FichierOrigineVaccinZip, FileMode.Create))
                        {
                            using (var zip = new ZipArchive(fs, ZipArchiveMode.Create))
                            {
                                nomFichier = Path.GetFileName(ucImportFichierVaccin.txtFichierImport.Text);
                                zip.CreateEntryFromFile(ucImportFichierVaccin.txtFichierImport.Text, nomFichier, CompressionLevel.Fastest);
                            }
                        }
                        break;
                     case SousCategories.MONKEYPOX:
                        if (File.Exists(McoInfos.Fichsup.FichierOrigineMonkeyPoxZip))
                        {
                            File.Delete(McoInfos.Fichsup.FichierOrigineMonkeyPoxZip);
                        }

                        using (FileStream fs = new FileStream(McoInfos.Fichsup.FichierOrigineMonkeyPoxZip, FileMode.Create))
                        {
                            using (var zip = new ZipArchive(fs, ZipArchiveMode.Create))
                            {
                                nomFichier = Path.GetFileName(ucImportFichierMonkeyPox.txtFichierImport.Text);
                                zip.CreateEntryFromFile(ucImportFichierMonkeyPox.txtFichierImport.Text, nomFichier, CompressionLevel.Fastest);
                            }
                        }
                        break;
                }
                return statut;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sends each existing origine zip for control in a fixed order. The first result that is
        /// not CT_TET_OK shows its message and returns false, and the zips after it are not sent.
        /// The method returns true only if at least one zip was sent and every sent zip came back
        /// OK.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<Boolean> Controler()
        {
            bool controleStatut = false;
            string etape = ProcessType.Controle.ToString();
            string filename = string.Empty;
            string filenameRetour = string.Empty;
            string codeResultat = string.Empty;
            string libelleResult = string.Empty;
            string messageException = string.Empty;

            try
            {
                // This guard checks that the path strings are set, not that the files exist. When
                // every path is empty the user is told to export first, and nothing is sent.
                if (string.IsNullOrEmpty(McoInfos.Fichsup.FichierOrigineRihnZip) && string.IsNullOrEmpty(McoInfos.Fichsup.FichierOrigineLacZip) &&
                    string.IsNullOrEmpty(McoInfos.Fichsup.FichierOriginePpcoZip) && string.IsNullOrEmpty(McoInfos.Fichsup.FichierOriginePpcoZip) &&
                    string.IsNullOrEmpty(McoInfos.Fichsup.FichierOriginePcrZip) && string.IsNullOrEmpty(McoInfos.Fichsup.FichierOrigineVaccinZip))
                {
                    string libelleTemp = string.Format(StatutMessage.SP_CTL_ECHEC_PRE.GetDescription().ToString(), ProcessType.Controle.GetDescription().ToLower().ToString(), ProcessType.Exporter.GetDescription().ToLower().ToString());
                    Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", libelleTemp, "Valider", false);
                    return false;
                }
                IWebData webData = new WebData();
                HttpResponseMessage httpResponseMessage = null;
                ProcessSrv processSrv = new ProcessSrv() { NomProcessus = DruidesInfosSrv.ProcessusSelected, LibelleProcessus = DruidesInfosSrv.ProcessusSelected };

                // RIHN
                if (File.Exists(McoInfos.Fichsup.FichierOrigineRihnZip))
                {
                    filename = McoInfos.Fichsup.FichierOrigineRihnZip;
                    httpResponseMessage = await webData.TraiterFichier(McoInfos.DataType.Rihn.ToString(), processSrv, filename, etape, "Zip");
                    // The same response body is read again for every field and for the return-file
                    // retrieval. Each read goes through Result and blocks until the content is
                    // available.
                    codeResultat = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "CodeResultat");
                    if (codeResultat == StatutMessage.CT_TET_OK.ToString())
                    {
                        controleStatut = true;
                        // This is called in both branches so the control result dialog shows
                        // successes as well as failures.
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        // Return files are fetched only for a zip whose control succeeded.
                        await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourControle(httpResponseMessage.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        return false;
                    }
                }

                // RIHN Producteur
                if (File.Exists(McoInfos.Fichsup.FichierOriginePpcoZip))
                {
                    filename = McoInfos.Fichsup.FichierOriginePpcoZip;
                    httpResponseMessage = await webData.TraiterFichier(McoInfos.DataType.RihnProducteur.ToString(), processSrv, filename, etape, "Zip");
                    codeResultat = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "CodeResultat");

                    if (codeResultat == StatutMessage.CT_TET_OK.ToString())
                    {
                        controleStatut = true;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourControle(httpResponseMessage.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        controleStatut = false;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        return false;
                    }
                }

                // RIHN Demandeur
                if (File.Exists(McoInfos.Fichsup.FichierOriginePpcoZip))
                {
                    filename = McoInfos.Fichsup.FichierOriginePpcoZip;
                    httpResponseMessage = await webData.TraiterFichier(McoInfos.DataType.RihnDemandeur.ToString(), processSrv, filename, etape, "Zip");
                    codeResultat = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "CodeResultat");

                    if (codeResultat == StatutMessage.CT_TET_OK.ToString())
                    {
                        controleStatut = true;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourControle(httpResponseMessage.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        controleStatut = false;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        return false;
                    }
                }

                // LAC
                if (File.Exists(McoInfos.Fichsup.FichierOrigineLacZip))
                {
                    filename = McoInfos.Fichsup.FichierOrigineLacZip;
                    httpResponseMessage = await webData.TraiterFichier(McoInfos.DataType.Lac.ToString(), processSrv, filename, etape, "Zip");
                    codeResultat = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "CodeResultat");

                    if (codeResultat == StatutMessage.CT_TET_OK.ToString())
                    {
                        controleStatut = true;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourControle(httpResponseMessage.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        controleStatut = false;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        return false;
                    }
                }

                // PPCO
                if (File.Exists(McoInfos.Fichsup.FichierOriginePpcoZip))
                {
                    filename = McoInfos.Fichsup.FichierOriginePpcoZip;
                    httpResponseMessage = await webData.TraiterFichier(McoInfos.DataType.Ppco.ToString(), processSrv, filename, etape, "Zip");
                    codeResultat = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "CodeResultat");

                    if (codeResultat == StatutMessage.CT_TET_OK.ToString())
                    {
                        controleStatut = true;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourControle(httpResponseMessage.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        controleStatut = false;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        return false;
                    }
                }

                // SMUR
                if (File.Exists(McoInfos.Fichsup.FichierOrigineSmurZip))
                {
                    filename = McoInfos.Fichsup.FichierOrigineSmurZip;
                    httpResponseMessage = await webData.TraiterFichier(McoInfos.DataType.Smur.ToString(), processSrv, filename, etape, "Zip");
                    codeResultat = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "CodeResultat");

                    if (codeResultat == StatutMessage.CT_TET_OK.ToString())
                    {
                        controleStatut = true;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourControle(httpResponseMessage.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        controleStatut = false;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        return false;
                    }
                }

                // USMP
                if (File.Exists(McoInfos.Fichsup.FichierOrigineUsmpZip))
                {
                    filename = McoInfos.Fichsup.FichierOrigineUsmpZip;
                    httpResponseMessage = await webData.TraiterFichier(McoInfos.DataType.Usmp.ToString(), processSrv, filename, etape, "Zip");
                    codeResultat = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "CodeResultat");

                    if (codeResultat == StatutMessage.CT_TET_OK.ToString())
                    {
                        controleStatut = true;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourControle(httpResponseMessage.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        controleStatut = false;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        return false;
                    }
                }

                // VACCIN
                if (File.Exists(McoInfos.Fichsup.FichierOrigineVaccinZip))
                {
                    filename = McoInfos.Fichsup.FichierOrigineVaccinZip;
                    httpResponseMessage = await webData.TraiterFichier(McoInfos.DataType.Vaccin.ToString(), processSrv, filename, etape, "Zip");
                    codeResultat = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "CodeResultat");

                    if (codeResultat == StatutMessage.CT_TET_OK.ToString())
                    {
                        controleStatut = true;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourControle(httpResponseMessage.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        controleStatut = false;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        return false;
                    }
                }

                if (File.Exists(McoInfos.Fichsup.FichierOrigineMonkeyPoxZip))
                {
                    filename = McoInfos.Fichsup.FichierOrigineMonkeyPoxZip;
                    // This request names its data type with the SousCategories value instead of a
                    // McoInfos.DataType member.
                    httpResponseMessage = await webData.TraiterFichier(SousCategories.MONKEYPOX.ToString(), processSrv, filename, etape, "Zip" );
                    codeResultat = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "CodeResultat");

                    if (codeResultat == StatutMessage.CT_TET_OK.ToString())
                    {
                        controleStatut = true;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourControle(httpResponseMessage.Content.ReadAsStringAsync().Result);
                    }
                    else
                    {
                        controleStatut = false;
                        Util.Util.GererBoiteControle(codeResultat, httpResponseMessage.Content.ReadAsStringAsync().Result, ref controleStatut, true, ProcessType.Controle.ToString());
                        return false;
                    }
                }


                // The loading form is closed only on full success. The failure paths above leave
                // closing it to the result dialog flow.
                if (controleStatut)
                {
                    Manager.Factory.GetSrv<LoadingForm>().Close();
                }

                return controleStatut;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The token is cleared even on exception, which lets GererAccessibiliteUC enable
                // the control button again.
                DruidesInfos.TokenControleEnCours = false;
            }
        }

        /// <summary>
        /// Builds the origine archive for the subcategory, then sends each entry of crfiles in
        /// turn. Each entry is grouped into filenameRegroup before it is sent, so only one grouped
        /// file exists at a time. Any failure shows an error and returns false. On success the
        /// method returns the status of the last file sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<Boolean> Exporter(ProcessType processType, SousCategories sousCategorie, string datatype, string exportdir, List<string> crfiles, string filenameRegroup, string filenameOrigine, int cptFichsup, int nbFichsup, ucEtatTransmission ucEtatTrans = null, ucEtatTransmission ucEtatTransBis = null)
        {
            bool statut = false;
            string nomEtape = processType.ToString();
            string messageException = string.Empty;
            string projectName = McoInfos.CurProjetPath;

            try
            {
                // DebutProcess is set only once. A value left by an earlier step is kept so that
                // the log line marks the start of the whole sequence.
                if (string.IsNullOrEmpty(DruidesInfos.DebutProcess))
                {
                    DruidesInfos.DebutProcess = string.Format("{0} {1} {2} : Debut {3}", ConstApplication.START_LIGNE, DateTime.Now.ToString(), ConstApplication.START_LIGNE, processType.GetDescription().ToString());
                }
                DruidesInfos.LibelleEtapeAssistant = CommonProcessus.GetNomDuProcessus(sousCategorie);

                IWebData webData = new WebData();
                ProcessSrv processSrv = new ProcessSrv() { NomProcessus = DruidesInfosSrv.ProcessusSelected, LibelleProcessus = DruidesInfosSrv.ProcessusSelected };
                HttpResponseMessage httpResponseMessage = null;
                string reponse = string.Empty;
                string codeRetour = string.Empty;
                string libelleRetour = string.Empty;
                string libelleTemp = string.Empty;
                string detailErreur = string.Empty;
                string retourWS = string.Empty;
                string libellePopup = string.Empty;
                string retourWSDetail = string.Empty;
                string dateAcquittement = string.Empty;

                DruidesInfos.StatutTransmissionEtape = StatutTransmission.Emission.GetDescription();

                if (sousCategorie == SousCategories.RIHN)
                {
                    statut = CreerArchiveOrigine(sousCategorie);
                    if (!statut)
                    {
                        libelleTemp = "L'archive des fichiers d'originegénération n'a pas été correctement générée. Le processus est stoppé.";
                        Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                        return false;
                    }
                }

                if (sousCategorie == SousCategories.LACTARIUM)
                {
                    statut = CreerArchiveOrigine(sousCategorie);
                    if (!statut)
                    {
                        libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                        Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                        return false;
                    }
                }

                if (sousCategorie == SousCategories.PPCO)
                {
                    statut = CreerArchiveOrigine(sousCategorie);
                    if (!statut)
                    {
                        libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                        Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                        return false;
                    }
                }
                if (sousCategorie == SousCategories.SMUR)
                {
                    statut = CreerArchiveOrigine(sousCategorie);
                    if (!statut)
                    {
                        libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                        Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                        return false;
                    }
                }

                if (sousCategorie == SousCategories.USMP)
                {
                    statut = CreerArchiveOrigine(sousCategorie);
                    if (!statut)
                    {
                        libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                        Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                        return false;
                    }
                }
                if (sousCategorie == SousCategories.PCR)
                {
                    statut = CreerArchiveOrigine(sousCategorie);
                    if (!statut)
                    {
                        libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                        Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                        return false;
                    }
                }
                if (sousCategorie == SousCategories.VACCIN)
                {
                    statut = CreerArchiveOrigine(sousCategorie);
                    if (!statut)
                    {
                        libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                        Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                        return false;
                    }
                }

                if (sousCategorie == SousCategories.MONKEYPOX)
                {
                    statut = CreerArchiveOrigine(sousCategorie);
                    if (!statut)
                    {
                        libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                        Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                        return false;
                    }
                }

                string etape = string.Empty;
                // An empty crfiles list skips the loop, and the method then returns the
                // archive-step status.
                for (int cpt = 0; cpt < crfiles.Count; cpt++)
                {
                    statut = webData.RegrouperFichier(crfiles[cpt], filenameRegroup);
                    if (!statut)
                    {
                        libelleTemp = "L'archive des fichiers n'a pas été correctement générée. Le processus est stoppé.";
                        Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                        return false;
                    }
                    // The step name gets a numeric suffix from the second file onward, so the
                    // server can tell the calls apart. With nomEtape "Exporter", file 0 is sent as
                    // "Exporter" and file 1 as "Exporter2".
                    if (cpt == 0) { etape = nomEtape; } else { etape = nomEtape + (cpt + 1); };

                    httpResponseMessage = await webData.TraiterFichier(datatype, processSrv, filenameRegroup, etape, "Zip");

                    codeRetour = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "CodeRetour");
                    // A CodeRetour of "0" means the server accepted the file. Any other value ends
                    // the whole export after the error is shown.
                    if (codeRetour == "0")
                    {
                        statut = true;

                        detailErreur = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "DetailErreur");
                        // A detail other than CT_TET_OK on an accepted file still counts as
                        // success. The detail, with "#" turned into ";", is passed to the
                        // Controles service for display.
                        if (detailErreur != StatutMessage.CT_TET_OK.ToString())
                        {
                            statut = true;
                            Manager.Factory.GetSrv<Controles>().TraiterReponseWS(true);
                            Manager.Factory.GetSrv<Controles>().Contenu = detailErreur.Replace("#", ";");
                            Manager.Factory.GetSrv<Controles>().StatutFinal = true;
                        }

                        detailErreur = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "DetailErreur");
                        if (detailErreur != StatutMessage.CT_TET_OK.ToString())
                        {
                            statut = true;
                            Manager.Factory.GetSrv<Controles>().TraiterReponseWS(true);
                            Manager.Factory.GetSrv<Controles>().Contenu = detailErreur.Replace("#", ";");
                            Manager.Factory.GetSrv<Controles>().StatutFinal = true;
                        }
                        dateAcquittement = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "DateAcquittement");
                        retourWSDetail = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "Retour");

                        // The task returned by Traiter is not awaited, so the loop continues while
                        // return files are being fetched.
                        Traiter(processType, datatype, retourWSDetail, sousCategorie , 3 , 3);

                        // Each assistant is flagged to save its return and is unloaded before the
                        // popups below are shown.
                        foreach (ufAdjutant2 ufAdjutant in Manager.Factory.GetSrv<ufCollectFichiers>().AssistantListe)
                        {
                            ufAdjutant.EnregrepRetour = true;
                            ufAdjutant.UnloadAdjutant();
                        }

                        if (ucEtatTrans != null && !String.IsNullOrEmpty(ucEtatTrans.etatExportOrigine.NomFichierExporte))
                        {
                            // The popup is shown only when the last crfiles entry contains the
                            // part of the exported name after its final "-". For "LAC-202304-123",
                            // that part is "123". This makes the popup appear once, for the file
                            // that matches, and not for every grouped file.
                            string[] nomFichier = ucEtatTrans.etatExportOrigine.NomFichierExporte.Split('-');

                            if (crfiles[crfiles.Count - 1].Contains(nomFichier[nomFichier.Count() - 1]))
                            {
                                libellePopup = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "Popup");
                                // A popup text sent by the server takes precedence over the
                                // locally formatted confirmation, and its "#" separators become
                                // line breaks.
                                if (!String.IsNullOrEmpty(libellePopup))
                                {
                                    libellePopup = libellePopup.Replace("#", "\r\n");
                                    Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", libellePopup, "Valider", false);
                                }
                                else
                                {
                                    libellePopup = string.Format(StatutMessage.SP_DEPOT_FICHIER_REP_TRAFIC_OK.GetDescription().ToString(), "d'origine", ucEtatTrans.etatExportOrigine.NomFichierExporte, dateAcquittement, processSrv.NomProcessus);
                                    Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", libellePopup, "Valider", false);
                                }
                            }
                        }
                        
                        if (ucEtatTransBis != null && !String.IsNullOrEmpty(ucEtatTransBis.etatExportOrigine.NomFichierExporte))
                        {
                            string[] nomFichier = ucEtatTransBis.etatExportOrigine.NomFichierExporte.Split('-');

                            if (crfiles[crfiles.Count - 1].Contains(nomFichier[nomFichier.Count() - 1]))
                            {
                                libellePopup = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "Popup");
                                if (!String.IsNullOrEmpty(libellePopup))
                                {
                                    libellePopup = libellePopup.Replace("#", "\r\n");
                                    Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", libellePopup, "Valider", false);
                                }
                                else
                                {
                                    libellePopup = string.Format(StatutMessage.SP_DEPOT_FICHIER_REP_TRAFIC_OK.GetDescription().ToString(), "d'origine", ucEtatTransBis.etatExportOrigine.NomFichierExporte, dateAcquittement, processSrv.NomProcessus);
                                    Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", libellePopup, "Valider", false);
                                }
                            }
                        }

                        foreach (ufAdjutant2 ufAdjutant in Manager.Factory.GetSrv<ufCollectFichiers>().AssistantListe)
                        {
                            ufAdjutant.EnregrepRetourAdjutant();
                        }

                        Manager.Factory.GetSrv<LoadingForm>().Close();

                    }
                    else
                    {
                        Manager.Factory.GetSrv<LoadingForm>().Close();

                        // On this path libelleTemp is still empty, so the text is the code, two
                        // spaces, then the server message.
                        libelleTemp = codeRetour + " " + libelleTemp + " " + Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "Message");
                        libellePopup = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "Popup");

                        DruidesInfos.StatutTransmissionEtape = StatutTransmission.Emission.GetDescription();

                        if (!String.IsNullOrEmpty(libellePopup))
                        {
                            libellePopup = libellePopup.Replace("#", "\r\n");
                            libellePopup = libellePopup.Replace("|", "\n");
                            Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libellePopup });
                        }
                        else
                        {
                            libelleTemp = string.Format(StatutMessage.CS_TET_KO_EXP.GetDescription().ToString(), libelleTemp);
                            Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                        }
                        return false;
                    }
                }
                return statut;
            }
            catch (Exception e)
            {
                // Any exception is turned into a single error dialog and a false return; it does
                // not propagate. A message left in FileNameTemp is appended and the file is
                // deleted, so it is not shown again on a later failure.
                DruidesInfos.StatutTransmissionEtape = string.Empty;

                messageException = e.Message.Trim();
                string libelleTemp = string.Format("Une exception est survenue durant l'étape ({0}.)", ProcessType.Exporter.GetDescription().ToString());

                if (File.Exists(Manager.Factory.GetSrv<DruidesSrv>().FileNameTemp))
                {
                    libelleTemp = File.ReadAllText(Manager.Factory.GetSrv<DruidesSrv>().FileNameTemp, Encoding.UTF8);
                    File.Delete(Manager.Factory.GetSrv<DruidesSrv>().FileNameTemp);
                }

                HttpStatusCode httpStatusCode = ConstApplication.VALUE_ERREUR_INCONNU;
                messageException = Util.Util.GererLibelleStatut(httpStatusCode, messageException, ProcessType.Exporter.GetDescription().ToString().ToLower());

                if (!String.IsNullOrEmpty(libelleTemp))
                {
                    messageException = messageException + Environment.NewLine + libelleTemp;
                }

                Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { messageException });
                return false;
            }
        }

        /// <summary>
        /// Same sequence as Exporter but for transmission. The archive is built, each crfiles entry
        /// is grouped and sent with a suffixed step name, and a failure returns false. Exceptions
        /// propagate to the caller instead of being shown here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> Transmettre(ProcessType processType, SousCategories sousCategorie, string datatype, List<string> crfiles, string filenameRegroup, string filenameOrigine, int numEtape, int nbEtapes, ucEtatTransmission ucEtatTrans = null, ucEtatTransmission ucEtatTransBis = null)
        {
            bool statut = false;
            string nomEtape = processType.ToString();
            string etapeTransmission = EtapeTransmission.Emission.GetDescription().ToString().ToUpper();
            string messageException = string.Empty;

            if (string.IsNullOrEmpty(DruidesInfos.DebutProcess))
            {
                DruidesInfos.DebutProcess = string.Format("{0} {1} {2} : Debut {3}", ConstApplication.START_LIGNE, DateTime.Now.ToString(), ConstApplication.START_LIGNE, processType.GetDescription().ToString());
            }
            DruidesInfos.LibelleEtapeAssistant = CommonProcessus.GetNomDuProcessus(sousCategorie);

            string codeRetour = string.Empty;
            string libelleRetour = string.Empty;
            string detailErreur = string.Empty;
            string etape = string.Empty;
            string retourWS = string.Empty;
            string libellePopup = string.Empty;
            string retourWSDetail = string.Empty;
            string dateAcquittement = string.Empty;

            if (sousCategorie == SousCategories.RIHN)
            {
                statut = CreerArchiveOrigine(sousCategorie);
                if (!statut)
                {
                    string libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                    Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                    return false;
                }
            }

            if (sousCategorie == SousCategories.LACTARIUM)
            {
                statut = CreerArchiveOrigine(sousCategorie);
                if (!statut)
                {
                    string libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origineLac", "generation");
                    Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                    return false;
                }
            }

            if (sousCategorie == SousCategories.PPCO)
            {
                statut = CreerArchiveOrigine(sousCategorie);
                if (!statut)
                {
                    string libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                    Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                    return false;
                }
            }
            if (sousCategorie == SousCategories.SMUR)
            {
                statut = CreerArchiveOrigine(sousCategorie);
                if (!statut)
                {
                    string libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                    Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                    return false;
                }
            }

            if (sousCategorie == SousCategories.USMP)
            {
                statut = CreerArchiveOrigine(sousCategorie);
                if (!statut)
                {
                    string libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                    Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                    return false;
                }
            }
            if (sousCategorie == SousCategories.VACCIN)
            {
                statut = CreerArchiveOrigine(sousCategorie);
                if (!statut)
                {
                    string libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                    Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                    return false;
                }
            }

            if (sousCategorie == SousCategories.MONKEYPOX)
            {
                statut = CreerArchiveOrigine(sousCategorie);
                if (!statut)
                {
                    string libelleTemp = String.Format(StatutMessage.SP_OPE_ECHEC_FORMAT_PARAM.GetDescription().ToString(), "l'archive des fichiers d'origine", "generation");
                    Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                    return false;
                }
            }

            // The emission step text is looked up from its upper-cased description and published
            // for the progress display before any file is sent.
            StatutTransmission? statutTransmission = Util.Util.GetEnumFromValue<StatutTransmission>(etapeTransmission);
            DruidesInfos.StatutTransmissionEtape = statutTransmission.GetDescription();

            // This check comes after the archive has been rebuilt, so an empty list still leaves a
            // fresh origine zip on disk.
            if (crfiles == null || crfiles.Count == 0)
            {
                string libelleTemp = StatutMessage.DO_CR_TAB_VIDE.GetDescription().ToString();
                Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                return false;
            }
            // Keeps the error-detail dialog to one per call, even when several grouped files come
            // back with details.
            Boolean formDemandeRetourOuvert = false;
            try
            {
                IWebData webData = new WebData();
                ProcessSrv processSrv = new ProcessSrv() { NomProcessus = DruidesInfosSrv.ProcessusSelected, LibelleProcessus = DruidesInfosSrv.ProcessusSelected };
                HttpResponseMessage httpResponseMessage = null;
                string reponse = string.Empty;

                for (int cpt = 0; cpt < crfiles.Count; cpt++)
                {
                    statut = webData.RegrouperFichier(crfiles[cpt], filenameRegroup);
                    if (!statut)
                    {
                        string libelleTemp = "L'archive des fichiers n'a pas été correctement générée. Le processus est stoppé.";
                        Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleTemp });
                        return false;
                    }
                    if (cpt == 0) { etape = nomEtape; } else { etape = nomEtape + (cpt + 1); };

                    httpResponseMessage = await webData.TraiterFichier(datatype, processSrv, filenameRegroup, etape, "Zip");
                    codeRetour = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "CodeRetour");
                    if (codeRetour == "0")
                    {
                        statut = true;
                        
                        detailErreur = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "DetailErreur");
                        dateAcquittement = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "DateAcquittement");
                        retourWSDetail = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "Retour");
                        
                        if (detailErreur != StatutMessage.CT_TET_OK.ToString() && !formDemandeRetourOuvert)
                        {
                            statut = true;
                            
                            Manager.Factory.GetSrv<Controles>().TraiterReponseWS(true);
                            Manager.Factory.GetSrv<Controles>().Contenu = detailErreur.Replace("#", ";");
                            Manager.Factory.GetSrv<Controles>().StatutFinal = true;
                            
                            // The dialog is modal, so the loop waits until the user closes it
                            // before the next file is sent.
                            ufDemandeRetour ufDemandeRetour = new ufDemandeRetour("Détail des erreurs de transmission");
                            formDemandeRetourOuvert = true;
                            
                            ufDemandeRetour.propertyName = "Close";
                            ufDemandeRetour.propertyValue = true;
                            
                            detailErreur = detailErreur.Replace("#", ";");
                            // The detail is written to a static field on ucDossierRetour, which
                            // every instance shares.
                            ucDossierRetour.detailErreur = detailErreur;
                            
                            Manager.Factory.GetSrv<Controles>().RetourControleFinal.CodeRetour = codeRetour;
                            Manager.Factory.GetSrv<Controles>().RetourControleFinal.DetailErreur = detailErreur;
                            Manager.Factory.GetSrv<Controles>().RetourControleFinal.DateAcquittement = dateAcquittement;
                            Manager.Factory.GetSrv<Controles>().RetourControleFinal.Retour = retourWSDetail.Replace("#", ";");

                            ufDemandeRetour.ShowDialog();
                        }

                        Traiter(processType, datatype, retourWSDetail, sousCategorie, 3, 3);

                        foreach (ufAdjutant2 ufAdjutant in Manager.Factory.GetSrv<ufCollectFichiers>().AssistantListe)
                        {
                            ufAdjutant.EnregrepRetourAdjutant();
                        }

                        if (ucEtatTrans != null && !String.IsNullOrEmpty(ucEtatTrans.etatExportOrigine.NomFichierExporte))
                        {
                            string[] nomFichier = ucEtatTrans.etatExportOrigine.NomFichierExporte.Split('-');

                            if (crfiles[crfiles.Count - 1].Contains(nomFichier[nomFichier.Count() - 1]))
                            {
                                libellePopup = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "Popup");
                                if (!String.IsNullOrEmpty(libellePopup))
                                {
                                    libellePopup = libellePopup.Replace("#", "\r\n");
                                    Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", libellePopup, "Valider", false);
                                }
                                else
                                {
                                    libellePopup = string.Format(StatutMessage.SP_DEPOT_FICHIER_REP_TRAFIC_OK.GetDescription().ToString(), "d'origine", ucEtatTrans.etatExportOrigine.NomFichierExporte, dateAcquittement, processSrv.NomProcessus);
                                    Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", libellePopup, "Valider", false);
                                }
                            }
                        }

                        if (ucEtatTransBis != null && !String.IsNullOrEmpty(ucEtatTransBis.etatExportOrigine.NomFichierExporte))
                        {
                            string[] nomFichier = ucEtatTransBis.etatExportOrigine.NomFichierExporte.Split('-');

                            if (crfiles[crfiles.Count - 1].Contains(nomFichier[nomFichier.Count() - 1]))
                            {
                                libellePopup = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, "Popup");
                                if (!String.IsNullOrEmpty(libellePopup))
                                {
                                    libellePopup = libellePopup.Replace("#", "\r\n");
                                    Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", libellePopup, "Valider", false);
                                }
                                else
                                {
                                    libellePopup = string.Format(StatutMessage.SP_DEPOT_FICHIER_REP_TRAFIC_OK.GetDescription().ToString(), "d'origine", ucEtatTransBis.etatExportOrigine.NomFichierExporte, dateAcquittement, processSrv.NomProcessus);
                                    Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", libellePopup, "Valider", false);
                                }
                            }
                        }

                        foreach (ufAdjutant2 ufAdjutant in Manager.Factory.GetSrv<ufCollectFichiers>().AssistantListe)
                        {
                            ufAdjutant.EnregrepRetourAdjutant();
                        }

                        Manager.Factory.GetSrv<LoadingForm>().Close();
                    }
                    else
                    {
                        Manager.Factory.GetSrv<LoadingForm>().Close();

                        libelleRetour = Util.Util.GetCleanMessageFromJSonRetour(httpResponseMessage.Content.ReadAsStringAsync().Result);

                        libelleRetour += Environment.NewLine;
                        detailErreur = Util.Util.GetStringValuebyName(httpResponseMessage.Content.ReadAsStringAsync().Result, Cst.DETAIL_ERREUR);
                        detailErreur = detailErreur.Replace("#", "\r\n");
                        libelleRetour += detailErreur;

                        statut = false;
                        DruidesInfos.StatutTransmissionEtape = string.Empty;

                        // The error form is marshalled to the UI thread when this code resumes
                        // elsewhere after an await.
                        if (this.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleRetour });
                            }));
                        }
                        else
                        {
                            Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { libelleRetour });
                        }
                        return false;
                    }
                }
                

                return statut;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Fetches the return files for one subcategory after a successful export or transmission.
        /// Only subcategories whose origine zip exists are queried. For VACCIN the source file is
        /// checked instead, and nothing is fetched when VACCIN is not selected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<Boolean> Traiter(ProcessType processType, string datatype, string finessData, SousCategories sousCategorie, int numEtape, int nbEtapes)
        {
            string messageTransmission = string.Empty;
            string etatFichierRetour = string.Empty;

            // An empty identifier from the server response falls back to the geographic FINESS of
            // the current session.
            if (String.IsNullOrEmpty(finessData))
            {
                finessData = DruidesInfos.FinessGeographique;
            }

            // Construit le nom du fichier
            string nomSousCategorie = sousCategorie.GetDescription().ToString().ToUpper();
            // M0
            string annee = DruidesInfos.AnneePeriode.Replace("-", "").Substring(0, 4);
            // Default name shape is the upper-cased description, then the period aggregate, then
            // the identifier, joined by "-".
            string filenameRecup = nomSousCategorie + "-" + DruidesInfos.CurrentMonthYearAgregat + "-" + finessData;
            // Default traitment to runtime (RULE)
            string runtimeType = McoInfos.Runtime;
            // Subcategories for which GetCheckRuntime is false always use the Rule runtime,
            // whatever McoInfos.Runtime holds.
            if (!CommonProcessus.GetCheckRuntime(sousCategorie)) runtimeType = RuntimeType.Rule;
            string unzipFilename = annee + "_" + finessData + "_" + nomSousCategorie + "_" + datatype + "_" + sousCategorie + "_" + DruidesInfos.AnneePeriode + "_";
            string outfilename = annee + finessData + "_" + nomSousCategorie;

            Console.WriteLine("Processus => " + processType.ToString());

            try
            {
                IWebData webData = new WebData();
                ProcessSrv processSrv = new ProcessSrv() { NomProcessus = DruidesInfosSrv.ProcessusSelected, LibelleProcessus = DruidesInfosSrv.ProcessusSelected };
                HttpResponseMessage httpResponseMessage = null;
                string etape = processType.GetDescription().ToString().ToLower();
                string reponse = string.Empty;
                RetourTraitement retourTraitement = null;
                Boolean statut = false;
                bool fichierValide = false;
                bool pasDeDetailErreur = true;

                statut = true;

                if (sousCategorie == SousCategories.RIHN)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierOrigineRihnZip))
                    {
                        // For RIHN the producer and the demand return files are fetched one after
                        // the other. The second result replaces the first in retourTraitement.
                        filenameRecup = McoInfos.Fichsup.FichierRihnProducteur;
                        // Producteur 
                        retourTraitement = await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourTraitement(datatype, processSrv, filenameRecup, "Zip");
                    
                        filenameRecup = McoInfos.Fichsup.FichierRihnDemandeur;
                        // Demand
                        retourTraitement = await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourTraitement(datatype, processSrv, filenameRecup, "Zip");
                    }
                }

                if (sousCategorie == SousCategories.LACTARIUM)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierOrigineLacZip))
                    {
                        // Drops the first character of LibelleStatut, so "X123" becomes "123". An
                        // empty LibelleStatut makes Substring throw.
                        filenameRecup = sousCategorie.GetDescription().ToString() + "-" + DruidesInfos.CurrentMonthYearAgregat + "-" + DruidesInfos.LibelleStatut.Substring(1, DruidesInfos.LibelleStatut.Length - 1);
                        retourTraitement = await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourTraitement(datatype, processSrv, filenameRecup, "Zip");
                    }
                }

                if (sousCategorie == SousCategories.PPCO)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierOriginePpcoZip))
                    {
                        filenameRecup = sousCategorie.GetDescription().ToString() + "-" + DruidesInfos.CurrentMonthYearAgregat + "-" + DruidesInfos.LibelleStatut.Substring(1, DruidesInfos.LibelleStatut.Length - 1);
                        retourTraitement = await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourTraitement(datatype, processSrv, filenameRecup, "Zip");
                    }
                }

                if (sousCategorie == SousCategories.SMUR)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierOrigineSmurZip))
                    {
                        filenameRecup = sousCategorie.GetDescription().ToString() + "-" + DruidesInfos.CurrentMonthYearAgregat + "-" + DruidesInfos.LibelleStatut.Substring(1, DruidesInfos.LibelleStatut.Length - 1);
                        retourTraitement = await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourTraitement(datatype, processSrv, filenameRecup, "Zip");
                    }
                }

                if (sousCategorie == SousCategories.USMP)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierOrigineUsmpZip))
                    {
                        filenameRecup = sousCategorie.GetDescription().ToString() + "-" + DruidesInfos.CurrentMonthYearAgregat + "-" + DruidesInfos.LibelleStatut.Substring(1, DruidesInfos.LibelleStatut.Length - 1);
                        retourTraitement = await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourTraitement(datatype, processSrv, filenameRecup, "Zip");
                    }
                }

                if (sousCategorie == SousCategories.VACCIN)
                {
                    // An unselected VACCIN returns true straight away, before the loading form is
                    // closed below.
                    if (!McoInfos.Fichsup.VaccinSelected)
                    {
                        return true;
                    }

                    if (File.Exists(McoInfos.Fichsup.FichierVaccin))
                    {
                        filenameRecup = sousCategorie.GetDescription().ToString() + "-" + DruidesInfos.CurrentMonthYearAgregat + "-" + DruidesInfos.LibelleStatut.Substring(1, DruidesInfos.LibelleStatut.Length - 1);
                        retourTraitement = await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourTraitement(datatype, processSrv, filenameRecup, "Zip");
                    }

                }

                if (sousCategorie == SousCategories.MONKEYPOX)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierOrigineMonkeyPoxZip))
                    {
                        filenameRecup = sousCategorie.GetDescription().ToString() + "-" + DruidesInfos.CurrentMonthYearAgregat + "-" + DruidesInfos.LibelleStatut.Substring(1, DruidesInfos.LibelleStatut.Length - 1);
                        retourTraitement = await Manager.Factory.GetSrv<ucDossierRetour>().RecupererFichierRetourTraitement(datatype, processSrv, filenameRecup, "Zip");
                    }

                }
                // statut is set to true above and never reset, so reaching this point always
                // closes the loading form.
                if (statut) {
                    Manager.Factory.GetSrv<LoadingForm>().Close();
                }
                return statut;
            }
            catch
            {
                throw;
            }
        }

    }
}

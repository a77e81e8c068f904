/*
 * Manages a panel of import controls, one per supplementary file type (two RIHN files and seven
 * others), and keeps the shared McoInfos.Fichsup record in step with them. Check-box, select,
 * clear and edit events all funnel into MajVariableFichSup, which stores the control's path and
 * tick state in the fields for its type. Ticking a RIHN box can also rebuild the status objects of
 * the matching ucEtatTransmission and await GererEtatTransmissions, with GererAccessibiliteUC
 * locking the screen for the duration. CreerArchiveOrigine zips the imported source files of one
 * sub-category into the archive path held in the shared record. The handlers cast sender (or its
 * Parent) directly, so each must be attached only to the control type it expects.
 */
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
using TypeFichier = DruidesClient.Models.TypeFichier;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup : UserControl
    {

        /// <summary>
        /// Switches the panel between usable and locked in one call. The Export and Clear all
        /// buttons follow accessible alone. The other buttons also need a second condition: offline
        /// mode keeps the server-bound buttons off, and a running control token keeps the Control
        /// button off, whatever accessible is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GererAccessibiliteUC(Boolean accessible)
        {
            this.btnEtatePMSI.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            this.btnControler.Enabled = accessible && !DruidesInfos.TokenControleEnCours;
            this.btnExporter.Enabled = accessible;
            this.btnTraiter.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            this.btnTransmettre.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            this.btnClearAll.Enabled = accessible;
            // Only the direct children of panelMain are scanned. Controls nested inside a group
            // box are not visited but take their effective state from the box.
            foreach (Control gpUi in panelMain.Controls)
            {
                // The test is for the exact type, so a control derived from GroupBox is skipped.
                if (gpUi.GetType() == typeof(GroupBox))
                {
                    gpUi.Enabled = accessible;
                }
            }
            // The RIHN groups are usable only when the year-month equals 202304 or 202312.
            // AnneePeriode is compared with its dashes removed, so "2023-04" becomes "202304" and
            // matches. When Periode is "0", the value is built from Annee plus PeriodeForM0 padded
            // to two digits: "2023" and "4" give "202304". String.Compare returns 0 only for equal
            // strings.
            if (String.Compare(DruidesInfos.AnneePeriode.Replace("-", ""), (202304).ToString()) == 0 ||
                String.Compare(DruidesInfos.AnneePeriode.Replace("-", ""), (202312).ToString()) == 0 ||
                (DruidesInfos.Periode == "0" &&
                 (String.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), (202304).ToString()) == 0 ||
                  String.Compare(DruidesInfos.Annee + DruidesInfos.PeriodeForM0.PadLeft(2, '0'), (202312).ToString()) == 0)))
            {
                // This runs after the GroupBox loop, so the value set here replaces whatever the
                // loop gave these groups.
                gbRihnProd.Enabled = accessible;
                gbRihnDemand.Enabled = accessible;
                ucEtatTransmissionRihnProd.Enabled = accessible;
                ucEtatTransmissionRihnDemand.Enabled = accessible;
            }
            else
            {
                // For any other period the RIHN part stays off even when accessible is true. Both
                // RIHN import boxes are unchecked so that no RIHN file stays ticked for a period
                // where it cannot be used.
                gbRihnProd.Enabled = false;
                gbRihnDemand.Enabled = false;
                this.ucImportFichierRihnProd.cbFic.Checked = false;
                ucEtatTransmissionRihnProd.Enabled = false;
                ucEtatTransmissionRihnDemand.Enabled = false;
                this.ucImportFichierRihnProd.cbFic.Checked = false;
                this.ucImportFichierRihnDemand.cbFic.Checked = false;
            }
            // The wait indicator is the inverse of accessible: it is visible only while the panel
            // is locked.
            pbWait.Visible = !accessible;
        }

        /// <summary>
        /// Reacts to a tick change on an import control. RIHN boxes and the seven other types start
        /// the same way: a non-empty path is copied into the shared record. If the box is ticked
        /// but NomFichier no longer matches the displayed path, the box is unticked, the stored
        /// name is cleared and the handler stops. Because the method is async void, an exception
        /// that is not trapped below goes to the UI thread's synchronization context instead of to
        /// a caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void cb_CheckedChanged(Object sender, EventArgs e)
        {
            // While _chargementEcran is true, the handler returns at once, so Checked changes made
            // in that phase leave the shared record and the status controls untouched.
            if (_chargementEcran)
            {
                return;
            }

            try
            {
                // Evite de lancer le checkchanged lors de la premiere initialisation dell'interface
                // (the tick box sits directly in its ucImportFichier)
                ucImportFichier ucFic = (ucImportFichier)((System.Windows.Forms.CheckBox)sender).Parent;
                // Any type other than RIHNPROD selects the demand status control. The reference is
                // used only inside the RIHN branch below, so for the other seven types the choice
                // has no effect.
                ucEtatTransmission ucEtatTransmit = null;
                if (ucFic.TypeFichier == TypeFichier.RIHNPROD)
                {
                    ucEtatTransmit = this.ucEtatTransmissionRihnProd;
                }
                else
                {
                    ucEtatTransmit = this.ucEtatTransmissionRihnDemand;
                }
                // This is read once, before any change below. It is true when either RIHN status
                // control is selected, not only the one matching this box.
                Boolean bFichierRihnSelected = ucEtatTransmissionRihnProd.Selected || ucEtatTransmissionRihnDemand.Selected;

                if (ucFic.TypeFichier == TypeFichier.RIHNPROD || ucFic.TypeFichier == TypeFichier.RIHNDEMAND)
                {
                    string pathFileImport = ucFic.txtFichierImport.Text;
                    // An empty path is not written here, so emptying the text alone leaves the
                    // previous name in the shared record.
                    if (!String.IsNullOrEmpty(pathFileImport))
                    {
                        MajVariableFichSup(ucFic, pathFileImport);
                    }

                    // Suppose the box is ticked, the text is path A and NomFichier is path B.
                    // Setting Checked to false raises CheckedChanged again if this handler is
                    // attached to cbFic. That nested call stores A with Selected false and skips
                    // this block, because the box is now unchecked. The outer call then stores ""
                    // with false, so the record ends up empty.
                    if (ucFic.cbFic.Checked && !String.IsNullOrEmpty(pathFileImport) && ucFic.NomFichier != pathFileImport)
                    {
                        ucFic.cbFic.Checked = false;
                        MajVariableFichSup(ucFic, "");

                        // The warning is shown only when the text contains '['. Any other mismatch
                        // is unticked without a message.
                        if (!String.IsNullOrEmpty(ucFic.txtFichierImport.Text) && ucFic.txtFichierImport.Text.Contains("["))
                        {
                            Manager.Factory.GetSrv<WarningForm>().Show(true, "Info", $"Le nom de fichier indiqué [{ucFic.txtFichierImport.Text}] n'est pas à jour. Il doit être importé à nouveau.", "Valider", false);
                        }
                        return;
                    }

                    // Status objects are rebuilt and the request is awaited only when a RIHN
                    // status control is selected. Otherwise, only the copy into the shared record
                    // above has taken effect.
                    if (bFichierRihnSelected)
                    {
                        ucEtatTransmit.NomFichier = ucFic.NomFichier;
                        ucEtatTransmit.FichierImport = ucFic.txtFichierImport.Text;

                        // The request runs only when FichierRihnProducteur equals one of the two
                        // RIHN type descriptions. MajVariableFichSup writes that field only for a
                        // RIHNPROD box, so a RIHNDEMAND box depends on the value left there by
                        // earlier calls.
                        if (new List<string>() { TypeFichier.RIHNPROD.GetDescription().ToString(), TypeFichier.RIHNDEMAND.GetDescription().ToString() }.Contains(McoInfos.Fichsup.FichierRihnProducteur))
                        {
                            if (TypeFichier.RIHNPROD == ucFic.TypeFichier)
                            {
                                // A new status object replaces any earlier one. It is named after
                                // the import path, and all three flags are set to true before
                                // GererEtatTransmissions reads it.
                                ucEtatTransmit.etatTransmissionRihnEmetteur = new EtatTransmissionAControler();
                                ucEtatTransmit.etatTransmissionRihnEmetteur.nomFichierControle = ucEtatTransmit.FichierImport;
                                ucEtatTransmit.etatTransmissionRihnEmetteur.etatTransmission = true;
                                ucEtatTransmit.etatTransmissionRihnEmetteur.etatTransmissionFinKo = true;
                                ucEtatTransmit.etatTransmissionRihnEmetteur.etatTransmissionFinOk = true;
                            }
                            else
                            {
                                // The RIHNDEMAND case fills etatTransmissionDestinataire the same
                                // way and leaves the emitter object as it was.
                                ucEtatTransmit.etatTransmissionDestinataire = new EtatTransmissionAControler();
                                ucEtatTransmit.etatTransmissionDestinataire.nomFichierControle = ucEtatTransmit.FichierImport;
                                ucEtatTransmit.etatTransmissionDestinataire.etatTransmission = true;
                                ucEtatTransmit.etatTransmissionDestinataire.etatTransmissionFinKo = true;
                                ucEtatTransmit.etatTransmissionDestinataire.etatTransmissionFinOk = true;
                            }
                            
                            // The screen is locked before the await and unlocked after it, also
                            // when the request throws. Clicks made during the status request
                            // cannot start a second operation.
                            this.GererAccessibiliteUC(false);
                            try
                            {
                                // The continuation resumes on the captured UI context. The error
                                // marker on the status control is cleared only when the call
                                // returns without throwing.
                                await GererEtatTransmissions(ucEtatTransmit, ucFic);
                                errorProvider.SetError(ucEtatTransmit, "");
                            }
                            finally
                            {
                                this.GererAccessibiliteUC(true);
                            }

                        }
                    }
                }

                // The seven non-RIHN types repeat the path copy and the mismatch check, but they
                // start no status request.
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

                    // This is reached only when the path is empty or matches NomFichier, or the
                    // box is unticked. The boolean result is discarded.
                    DruidesInfosSrv.ValiderParamRep(true, false, false, false);
                }
            }
            catch (Exception ex)
            {
                string msg;

                // Exceptions that ExceptionFilter does not recognise are thrown again. Recognised
                // ones show the message it returns in the error form, and the handler then ends
                // normally.
                if (!ExceptionFilter.IsTrappedException(ex, out msg)) throw ex;
                Manager.Factory.GetSrv<ErrorForm>().Show(new string[] { msg });
            }
        }

        /// <summary>
        /// Stores nomFic and the current Checked state of the control's box in the two
        /// McoInfos.Fichsup fields for the control's type. For example, a ticked RIHNDEMAND control
        /// with name p sets FichierRihnDemandeur to p and RihnDemandeurSelected to true. The box is
        /// read at call time, so callers that untick first store false. A type without a case
        /// leaves the record unchanged.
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
        /// Runs after a file is chosen in an import control. The box is ticked only if NomFichier
        /// names an existing file. The record is updated either way, so a name whose file is
        /// missing is stored with the box's previous state.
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ucImportFichier_btnClearClick(Object sender, EventArgs e)
        {
            ucImportFichier ucFic = (ucImportFichier)sender;
            // The error marker is cleared before unticking, so no stale error stays on the emptied
            // control.
            errorProvider.SetError(ucFic, "");

            // Sans prendre en compte le controle faire la case cocher
            ucFic.cbFic.Checked = false;
            // Because the box was unticked first, the record stores an empty name with Selected
            // false.
            MajVariableFichSup(ucFic, String.Empty);

        }

        /// <summary>
        /// Resets the RIHN, LACTARIUM, PPCO, SMUR, USMP, PCR, VACCIN and MONKEYPOX import controls.
        /// For each one the box is unchecked, the name is emptied, the shared state is cleared, and
        /// the unchecked box and empty import path are saved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void btnClearAll_Click(Object sender, EventArgs e)
        {
            // Each block unticks and empties the name before MajVariableFichSup, so the record
            // stores false. The two saves that follow then persist the cleared state. Unlike the
            // single clear button, the error markers are left as they are.
            ucImportFichierRihnProd.cbFic.Checked = false;
            ucImportFichierRihnProd.NomFichier = String.Empty;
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

            ucImportFichierPCR_TAG.cbFic.Checked = false;
            ucImportFichierPCR_TAG.NomFichier = String.Empty;
            MajVariableFichSup(ucImportFichierPCR_TAG, String.Empty);
            ucImportFichierPCR_TAG.EnregistrerCoche(false);
            ucImportFichierPCR_TAG.EnregitrerFichierImport();

            ucImportFichierVaccin.cbFic.Checked = false;
            ucImportFichierVaccin.NomFichier = String.Empty;
            MajVariableFichSup(ucImportFichierVaccin, String.Empty);
            ucImportFichierVaccin.EnregistrerCoche(false);
            ucImportFichierVaccin.EnregitrerFichierImport();

            // Monkeypox is the last of the nine controls. A new file type needs its own block
            // here, a case in MajVariableFichSup, and a type test in cb_CheckedChanged.
            ucImportFichierMonkeyPox.cbFic.Checked = false;
            ucImportFichierMonkeyPox.NomFichier = String.Empty;
            MajVariableFichSup(ucImportFichierMonkeyPox, String.Empty);
            ucImportFichierMonkeyPox.EnregistrerCoche(false);
            ucImportFichierMonkeyPox.EnregitrerFichierImport();
        }

        /// <summary>
        /// Opens the editor dialog for the control's type, passing the current name, but only when
        /// ValiderParamRep(true, false, false, false) returns true. Each dialog gets statut DGF and
        /// is shown modally. A non-empty FichierExport after closing ticks the box, replaces
        /// NomFichier, clears the error marker and saves the import path. An empty one leaves the
        /// control unchanged. The shared record is not written directly here.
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
                        // The same pattern repeats for the eight types below. Only the dialog
                        // class differs, and a type without a case does nothing.
                        LactariumUI lactariumUI = new LactariumUI(ucFic.NomFichier);
                        lactariumUI.statut = Statuts.DGF;
                        lactariumUI.ShowDialog();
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
                     // Vaccine and Monkeypox follow the same steps as the cases above.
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
        /// The global and detail report buttons both pass only the control's type to
        /// RecupererNomFichierRapport, so the two buttons lead to the same call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ucEtatTransmission_btnEditRapportGlobalClick(Object sender, EventArgs e)
        {
            ucEtatTransmission ucEtat = (ucEtatTransmission)sender;
            RecupererNomFichierRapport(ucEtat.TypeFichier);
        }

        /// <summary>
        /// This is the same call as the global report button, with no distinction between detail
        /// and global.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ucEtatTransmission_btnEditRapportDetailClick(Object sender, EventArgs e)
        {
            ucEtatTransmission ucEtat = (ucEtatTransmission)sender;
            RecupererNomFichierRapport(ucEtat.TypeFichier);
        }

        /// <summary>
        /// Rebuilds the zip of imported source files for one sub-category at its path in
        /// McoInfos.Fichsup. Any existing archive is deleted, a new one is created, and each entry
        /// is stored under the bare file name, so folder paths are dropped. Every completed path
        /// returns true; a failure reaches the caller as an exception, never as false. A
        /// sub-category without a case writes nothing and still returns true.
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
                        // The deletion runs before the stream is opened, so the archive is always
                        // built from an empty file.
                        if (File.Exists(McoInfos.Fichsup.FichierOrigineRihnZip))
                        {
                            File.Delete(McoInfos.Fichsup.FichierOrigineRihnZip);
                        }

                        using (FileStream fs = new FileStream(McoInfos.Fichsup.FichierOrigineRihnZip, FileMode.Create))
                        {
                            // Disposing the ZipArchive writes the archive's directory into the
                            // stream. It must close before the FileStream, which the nested using
                            // blocks ensure.
                            using (var zip = new ZipArchive(fs, ZipArchiveMode.Create))
                            {
                                // RIHN is the only case that skips empty paths, so its archive may
                                // hold zero, one or two entries.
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
                                // The single-file cases have no empty check. An empty or missing
                                // path makes CreateEntryFromFile throw after the new archive file
                                // has already been created.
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

                    // The PCR sub-category reads from the PCR_TAG import control.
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
                     // Monkeypox uses the same delete, create and single-entry steps as the other
                     // single-file cases.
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
                // statut is never changed, so a return here always reports true.
                return statut;
            }
            catch (Exception e)
            {
                // Every exception is passed on to the caller, which must handle file and archive
                // errors itself.
                throw e;
            }
        }

    }
}

/*
 * Refreshes the supplementary-file import screen and exports each selected file category to a
 * folder the user picks. ChargerEcranAsync resyncs every import control's name and checkbox, then
 * pushes the six controls' file names through MajVariableFichSup and resets the action buttons.
 * btnExporter_Click makes the same six MajVariableFichSup calls, then reads the selection flags on
 * McoInfos.FichsupOqn to count the work. It then asks for an output folder and runs ControleFicsup
 * once per selected category whose grouped GZip file exists. Categories run one after another,
 * each awaited before the next begins, with a running position and total passed along.
 */
using Druides;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsupOqn : UserControl
    {
        /// <summary>
        /// Reloads the screen state; it does nothing unless the control is visible. Any exception
        /// thrown inside the try is swallowed without a message, and the load simply stops at that
        /// point.
        /// </summary>
        public async void ChargerEcranAsync()
        {
            // Stays true for the whole load, including across the await on
            // RefreshEtatsTransmissions, and is reset only after the try/catch, so it returns to
            // false whether or not the body threw.
            _chargementEcran = true;
            try
            {
                if (this.Visible)
                {
                    foreach (Control ctrl in this.panelMain.Controls)
                    {
                        // Exact type comparison, so subclasses of GroupBox are skipped, and only
                        // import controls that sit directly inside a GroupBox of panelMain are
                        // visited, one level deep.
                        if (ctrl.GetType() == typeof(GroupBox))
                        {
                            foreach (Control childCtrl in ctrl.Controls)
                            {
                                if (childCtrl.GetType() == typeof(ucImportFichier))
                                {
                                    ucImportFichier ucImport = (ucImportFichier)childCtrl;

                                    // A visible import control reloads its file name and takes its
                                    // checkbox state from ImportFichierEnCours.Coche. A hidden one
                                    // is blanked: empty name and unchecked box.
                                    if (ucImport.Visible)
                                    {
                                        ucImport.ChargerNomFichier();
                                        ucImport.cbFic.Checked = ucImport.ImportFichierEnCours.Coche;
                                    }
                                    else
                                    {
                                        ucImport.NomFichier = String.Empty;
                                        ucImport.cbFic.Checked = false;
                                    }
                                }
                            }
                        }
                    }

                    // Runs after the loop above so each call receives the file name just reloaded
                    // or blanked there; the six controls are always handled in this fixed order.
                    MajVariableFichSup(ucImportFichierRihnProd, ucImportFichierRihnProd.NomFichier);
                    MajVariableFichSup(ucImportFichierRihnDemand, ucImportFichierRihnDemand.NomFichier);
                    MajVariableFichSup(ucImportFichierPpco, ucImportFichierPpco.NomFichier);
                    MajVariableFichSup(ucImportFichierPCR_TAG, ucImportFichierPCR_TAG.NomFichier);
                    MajVariableFichSup(ucImportFichierVaccin, ucImportFichierVaccin.NomFichier);
                    MajVariableFichSup(ucImportFichierMonkeyPox, ucImportFichierMonkeyPox.NomFichier);

                    // Combining the current state with the offline flag can only turn a button
                    // off, never on: a button already disabled stays disabled, and offline mode
                    // disables one that was enabled.
                    btnEtatePMSI.Enabled = btnEtatePMSI.Enabled && !DruidesInfos.ModeHorsLigne;
                    // Unlike its neighbours, this button's state ignores its previous value and
                    // depends only on whether a control token is in progress.
                    btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
                    btnExporter.Enabled = btnExporter.Enabled;
                    btnTraiter.Enabled = btnTraiter.Enabled && !DruidesInfos.ModeHorsLigne;
                    btnTransmettre.Enabled = btnTransmettre.Enabled && !DruidesInfos.ModeHorsLigne;

                    // Awaited last, after the buttons are set, and still inside the try, so a
                    // failure here is swallowed as well.
                    await RefreshEtatsTransmissions();
                }
            }
            catch { }

            _chargementEcran = false;
        }

        /// <summary>
        /// Exports every selected category. Errors from earlier attempts are cleared first so only
        /// this attempt's markers remain on the import controls.
        /// </summary>
        private async void btnExporter_Click(object sender, EventArgs e)
        {
            // Effacement des anciennes erreurs
            errorProvider.Clear();

            // One list reused for every category; it is cleared before each category fills it with
            // its own report paths.
            List<string> nomFichiers = new List<string>();

            // If the directory parameters fail validation, the handler stops here before any
            // counting, error marking or folder dialog.
            if (!DruidesInfosSrv.ValiderParamRep(true, false, false, true))
            {
                return;
            }

            // Dossier exportation
            string dossierExport = String.Empty;

            // These calls come before any read of the McoInfos.FichsupOqn selection flags below,
            // so the counts use the state present after them.
            MajVariableFichSup(ucImportFichierRihnProd, ucImportFichierRihnProd.NomFichier);
            MajVariableFichSup(ucImportFichierRihnDemand, ucImportFichierRihnDemand.NomFichier);
            MajVariableFichSup(ucImportFichierPpco, ucImportFichierPpco.NomFichier);
            MajVariableFichSup(ucImportFichierPCR_TAG, ucImportFichierPCR_TAG.NomFichier);
            MajVariableFichSup(ucImportFichierVaccin, ucImportFichierVaccin.NomFichier);
            MajVariableFichSup(ucImportFichierMonkeyPox, ucImportFichierMonkeyPox.NomFichier);

            // cptFicTerm is the 1-based position of the category being exported and cptFicTot the
            // number of selected categories. Producer and requester RIHN count as one together.
            // Example: RIHN requester, RIHN producer and PCR selected gives cptFicTot 2, with RIHN
            // run at position 1 and PCR at position 2.
            int cptFicTerm = 1;
            int cptFicTot = 0;

            if (McoInfos.FichsupOqn.RihnDemandeurSelected || McoInfos.FichsupOqn.RihnProducteurSelected)
                cptFicTot++;

            if (McoInfos.FichsupOqn.CesSelected)
                cptFicTot++;

            if (McoInfos.FichsupOqn.PpcoSelected)
                cptFicTot++;

            if (McoInfos.FichsupOqn.PcrSelected)
                cptFicTot++;

            if (McoInfos.FichsupOqn.VaccinSelected)
                cptFicTot++;

            if (McoInfos.FichsupOqn.MonkeyPoxSelected)
                cptFicTot++;

            // With nothing selected, the same localized error is set on all six import controls
            // and the handler returns before the folder dialog is shown.
            if (cptFicTot == 0)
            {
                errorProvider.SetError(this.ucImportFichierRihnProd, LibCommun.Localization.DemanderLaLangue("ErrFsOqnFicNull"));
                errorProvider.SetError(this.ucImportFichierRihnDemand, LibCommun.Localization.DemanderLaLangue("ErrFsOqnFicNull"));
                errorProvider.SetError(this.ucImportFichierPpco, LibCommun.Localization.DemanderLaLangue("ErrFsOqnFicNull"));
                errorProvider.SetError(this.ucImportFichierPCR_TAG, LibCommun.Localization.DemanderLaLangue("ErrFsOqnFicNull"));
                errorProvider.SetError(this.ucImportFichierVaccin, LibCommun.Localization.DemanderLaLangue("ErrFsOqnFicNull"));
                errorProvider.SetError(this.ucImportFichierMonkeyPox, LibCommun.Localization.DemanderLaLangue("ErrFsOqnFicNull"));

                return;
            }

            // A folder picker rather than a file picker; the chosen path becomes the export
            // destination for every category in this run.
            CommonOpenFileDialog dialog = new CommonOpenFileDialog();
            dialog.IsFolderPicker = true;
            dialog.Title = LibCommun.Localization.DemanderLaLangue("SelOutputDirQuest");

            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                dossierExport = dialog.FileName;
            }

            // If the dialog is cancelled, dossierExport stays empty and nothing is exported, with
            // no message.
            if (dossierExport != String.Empty)
            {
                // The producer and requester share a single archive and report set.
                if (McoInfos.FichsupOqn.RihnDemandeurSelected || McoInfos.FichsupOqn.RihnProducteurSelected)
                {
                    // A category is exported only when its grouped GZip file exists on disk;
                    // otherwise an information box names the category and the handler moves on to
                    // the next one.
                    if (File.Exists(McoInfos.FichsupOqn.FichierRegroupRihnGZip))
                    {
                        // Turns off the user control's accessibility before the awaited export
                        // starts; nothing in this handler turns it back on.
                        GererAccessibiliteUC(false);
                        nomFichiers.Clear();
                        // Report paths are always added in the same order: global, global CSV,
                        // global XML, global JSON, detail CSV, then aggregated detail CSV.
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobal);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalCsv);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalXml);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnRihnGlobalJson);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnRihnDetailCsv);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnRihnAgregDetailCsv);

                        // Receives the position and total for this run, the subcategory, the
                        // grouped GZip and original Zip paths, the report list, the destination
                        // folder and the process type code. It is awaited before the next category
                        // starts.
                        await ControleFicsup(cptFicTerm, cptFicTot, SousCategories.RIHN, McoInfos.FichsupOqn.FichierRegroupRihnGZip, McoInfos.FichsupOqn.FichierOrigineRihnZip, nomFichiers, dossierExport, Cst.MCO.CodeTypeProcessFsRihn);
                    }
                    else
                    {
                        FlexibleMessageBox.Show(
                            LibCommun.Localization.DemanderLaLangue("ImpossibleExportFilRdv"),
                            LibCommun.Localization.DemanderLaLangue("InfoTitle"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                    // Incremented whether or not the export ran, so later categories keep the
                    // position they were counted at even when this one's file is missing.
                    cptFicTerm++;
                }

                // PPCO follows the same steps as RIHN, using its own GZip, Zip, reports, message
                // key and process code.
                if (McoInfos.FichsupOqn.PpcoSelected)
                {
                    if (File.Exists(McoInfos.FichsupOqn.FichierRegroupPpcoGZip))
                    {
                        GererAccessibiliteUC(false);
                        nomFichiers.Clear();
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobal);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalCsv);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalXml);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoGlobalJson);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoDetailCsv);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnPpcoAgregDetailCsv);

                        await ControleFicsup(cptFicTerm, cptFicTot, SousCategories.PPCO, McoInfos.FichsupOqn.FichierRegroupPpcoGZip, McoInfos.FichsupOqn.FichierOriginePpcoZip, nomFichiers, dossierExport, Cst.MCO.CodeTypeProcessFsPpco);
                    }
                    else
                    {
                        FlexibleMessageBox.Show(
                            LibCommun.Localization.DemanderLaLangue("ImpossibleExportFilPpco"),
                            LibCommun.Localization.DemanderLaLangue("InfoTitle"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                    cptFicTerm++;
                }

                // PCR block; same steps, with its own archive, reports and process code.
                if (McoInfos.FichsupOqn.PcrSelected)
                {
                    if (File.Exists(McoInfos.FichsupOqn.FichierRegroupPcrGZip))
                    {
                        GererAccessibiliteUC(false);
                        nomFichiers.Clear();
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobal);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalCsv);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalXml);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnPcrGlobalJson);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnPcrDetailCsv);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnPcrAgregDetailCsv);

                        await ControleFicsup(cptFicTerm, cptFicTot, SousCategories.PCR, McoInfos.FichsupOqn.FichierRegroupPcrGZip, McoInfos.FichsupOqn.FichierOriginePcrZip, nomFichiers, dossierExport, Cst.MCO.CodeTypeProcessFsPcr);
                    }
                    else
                    {
                        FlexibleMessageBox.Show(
                            LibCommun.Localization.DemanderLaLangue("ImpossibleExportFilPcr"),
                            LibCommun.Localization.DemanderLaLangue("InfoTitle"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                    cptFicTerm++;
                }

                // Vaccine block; same steps, with its own archive, reports and process code.
                if (McoInfos.FichsupOqn.VaccinSelected)
                {
                    if (File.Exists(McoInfos.FichsupOqn.FichierRegroupVaccinGZip))
                    {
                        GererAccessibiliteUC(false);
                        nomFichiers.Clear();
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobal);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalCsv);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalXml);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinGlobalJson);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinDetailCsv);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnVaccinAgregDetailCsv);

                        await ControleFicsup(cptFicTerm, cptFicTot, SousCategories.VACCIN, McoInfos.FichsupOqn.FichierRegroupVaccinGZip, McoInfos.FichsupOqn.FichierOrigineVaccinZip, nomFichiers, dossierExport, Cst.MCO.CodeTypeProcessFsVaccin);
                    }
                    else
                    {
                        FlexibleMessageBox.Show(
                            LibCommun.Localization.DemanderLaLangue("ImpossibleExportFilVaccin"),
                            LibCommun.Localization.DemanderLaLangue("InfoTitle"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                    cptFicTerm++;
                }

                // MonkeyPox block, the last one. After it, cptFicTerm ends at one more than the
                // number of category blocks that ran.
                if (McoInfos.FichsupOqn.MonkeyPoxSelected)
                {
                    if (File.Exists(McoInfos.FichsupOqn.FichierRegroupMonkeyPoxGZip))
                    {
                        GererAccessibiliteUC(false);
                        nomFichiers.Clear();
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobal);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalCsv);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalXml);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalJson);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxDetailCsv);
                        nomFichiers.Add(McoInfos.FichsupOqn.FichierRapportFsOqnMonkeyPoxAgregDetailCsv);

                        await ControleFicsup(cptFicTerm, cptFicTot, SousCategories.MONKEYPOX, McoInfos.FichsupOqn.FichierRegroupMonkeyPoxGZip, McoInfos.FichsupOqn.FichierOrigineMonkeyPoxZip, nomFichiers, dossierExport, Cst.MCO.CodeTypeProcessFsMonkeyPox);
                    }
                    else
                    {
                        FlexibleMessageBox.Show(
                            LibCommun.Localization.DemanderLaLangue("ImpossibleExportFilMonkeyPox"),
                            LibCommun.Localization.DemanderLaLangue("InfoTitle"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }
                    // Still incremented when the file is missing, matching the other blocks.
                    cptFicTerm++;
                }
            }
        }
    }
}

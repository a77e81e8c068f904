/*
 * Runs the supplementary-files export when the button is clicked. It checks the parameter
 * directories and passes each import control with its NomFichier to MajVariableFichSup. It then
 * counts the selected sub-categories in McoInfos.Fichsup and asks for a destination folder. For
 * each selected sub-category, in the fixed order RIHN, Lactarium, PPCO, SMUR, USMP, PCR, Vaccin,
 * MonkeyPox, it checks that the grouped gzip archive exists. It then disables the control and
 * awaits ExportFichSupOneSousCategorie with six report paths held in one shared list, along with
 * the running position ordre and the total nbOfSouscategories.
 */
using Quatevia.Druides.MiWig;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup : UserControl
    {
        /// <summary>
        /// Async void is the event-handler form. An exception thrown by an awaited export call is
        /// raised on the UI thread and is not caught in this method.
        /// </summary>
        private async void btnLancerExport_Click(object sender, EventArgs e)
        {
            // Clears the marks left by an earlier click, such as the no-selection error set below,
            // so they do not stay on the import controls after the user has made a valid choice
            // and clicked again.
            errorProvider.Clear();

            // One list is reused for every sub-category and cleared before each fill. Each export
            // call is awaited before the next block starts, so a clear never happens while an
            // earlier call is still in progress.
            List<string> lTemp = new List<string>() { };

            // When this check returns false, the handler ends here without opening the folder
            // dialog or exporting anything. This handler shows no message of its own in that case.
            if (DruidesInfosSrv.ValiderParamRep(true, false, false, false)) //On vérifie tout de même le folder FS et le répertoire dézippé
            {
                // Stays empty unless the folder dialog returns Ok. The export section tests for
                // that empty value to decide whether to run at all.
                string folderPath = string.Empty;

                // These nine calls run before any Selected flag or file path of McoInfos.Fichsup
                // is read below. The counting and the File.Exists checks therefore see whatever
                // state these calls leave behind.
                MajVariableFichSup(ucImportFichierRihnProd, ucImportFichierRihnProd.NomFichier);
                MajVariableFichSup(ucImportFichierRihnDemand, ucImportFichierRihnDemand.NomFichier);
                MajVariableFichSup(ucImportFichierLac, ucImportFichierLac.NomFichier);
                MajVariableFichSup(ucImportFichierPpco, ucImportFichierPpco.NomFichier);
                MajVariableFichSup(ucImportFichierSmur, ucImportFichierSmur.NomFichier);
                MajVariableFichSup(ucImportFichierUsmp, ucImportFichierUsmp.NomFichier);
                MajVariableFichSup(ucImportFichierPCR_TAG, ucImportFichierPCR_TAG.NomFichier);
                MajVariableFichSup(ucImportFichierVaccin, ucImportFichierVaccin.NomFichier);
                MajVariableFichSup(ucImportFichierMonkeyPox, ucImportFichierMonkeyPox.NomFichier);

                #region Count sous catégories
                // The 1-based position of the current category among the selected ones. It is
                // passed with the total to each export call. The order of the blocks below fixes
                // the order of the positions.
                int ordre = 1;
                // The total of selected categories, passed to every export call together with
                // ordre.
                int nbOfSouscategories = 0;
                // Both RIHN sides count as one sub-category because a single export call covers
                // them. Example: with Demandeur, Producteur and SMUR selected, nbOfSouscategories
                // ends at 2, RIHN gets position 1 and SMUR gets position 2.
                if (McoInfos.Fichsup.RihnDemandeurSelected || McoInfos.Fichsup.RihnProducteurSelected)
                    nbOfSouscategories++;
                // Each of the remaining flags adds one. The conditions here match the conditions
                // of the export blocks one for one, so the count equals the number of blocks that
                // will take a position.
                if (McoInfos.Fichsup.LactariumSelected)
                    nbOfSouscategories++;
                if (McoInfos.Fichsup.PpcoSelected)
                    nbOfSouscategories++;
                if (McoInfos.Fichsup.SmurSelected)
                    nbOfSouscategories++;
                if (McoInfos.Fichsup.UsmpSelected)
                    nbOfSouscategories++;
                if (McoInfos.Fichsup.PcrSelected)
                    nbOfSouscategories++;
                if (McoInfos.Fichsup.VaccinSelected)
                    nbOfSouscategories++;
                if (McoInfos.Fichsup.MonkeyPoxSelected)
                    nbOfSouscategories++;

                #endregion


                #region Verifier existance d'une souscategorie
                // With nothing selected, every import control gets the same message and the method
                // returns before the folder dialog opens. No export or position numbering takes
                // place.
                if (nbOfSouscategories == 0)
                {
                    errorProvider.SetError(ucImportFichierRihnProd, GestMessages.Msg("MCO_FICHSUP_SELECTION_AUCUNE"));
                    errorProvider.SetError(ucImportFichierRihnDemand, GestMessages.Msg("MCO_FICHSUP_SELECTION_AUCUNE"));
                    errorProvider.SetError(ucImportFichierLac, GestMessages.Msg("MCO_FICHSUP_SELECTION_AUCUNE"));
                    errorProvider.SetError(ucImportFichierPpco, GestMessages.Msg("MCO_FICHSUP_SELECTION_AUCUNE"));
                    errorProvider.SetError(ucImportFichierSmur, GestMessages.Msg("MCO_FICHSUP_SELECTION_AUCUNE"));
                    errorProvider.SetError(ucImportFichierUsmp, GestMessages.Msg("MCO_FICHSUP_SELECTION_AUCUNE"));
                    errorProvider.SetError(ucImportFichierPCR_TAG, GestMessages.Msg("MCO_FICHSUP_SELECTION_AUCUNE"));
                    errorProvider.SetError(ucImportFichierVaccin, GestMessages.Msg("MCO_FICHSUP_SELECTION_AUCUNE"));
                    errorProvider.SetError(ucImportFichierMonkeyPox, GestMessages.Msg("MCO_FICHSUP_SELECTION_AUCUNE"));
                    return;
                }
                else
                {
                    #region Ouvrir fenêtre de sélection du folder FS
                    // IsFolderPicker makes the dialog choose a folder instead of a file. On Ok,
                    // FileName then holds the chosen folder's path.
                    CommonOpenFileDialog lFolder = new CommonOpenFileDialog
                    {
                        IsFolderPicker = true,
                        Title = GestMessages.Msg("MCO_FICHSUP_TITRE_SELECTION_FOLDER_FS"),
                    };
                    // Cancelling or closing the dialog leaves folderPath empty, and the export
                    // section treats that as no folder chosen.
                    if (lFolder.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        folderPath = lFolder.FileName;
                    }
                    #endregion
                }
                #endregion

                #region Export
                // An empty path means the dialog was cancelled, so no export runs and no message
                // is shown.
                if (folderPath != string.Empty)
                {
                    // Every block below follows the same steps: check the archive, disable the
                    // control, refill lTemp, then await the export. The order of the blocks sets
                    // the positions passed through ordre.
                    if (McoInfos.Fichsup.RihnDemandeurSelected || McoInfos.Fichsup.RihnProducteurSelected)
                    {
                        // File.Exists returns false for a missing file and also for a null or
                        // empty path. An unset archive path therefore takes the message branch
                        // instead of throwing.
                        if (File.Exists(McoInfos.Fichsup.FichierRegroupRihnGZip))
                        {
                            // Called with false just before an export starts. A sub-category whose
                            // archive is missing never reaches this call.
                            GererAccessibiliteUC(false);

                            // On vide la liste de zip destination (on ne réutilise pas la meme liste pour les différentes catégories... + sécurité)
                            lTemp.Clear();
                            // The six report paths are added in the same order for every
                            // sub-category: the global report, then its CSV, XML and JSON forms,
                            // then the detail CSV and the aggregated detail CSV.
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsRihnGlobal);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsRihnGlobalCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsRihnGlobalXml);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsRihnGlobalJson);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsRihnDetailCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsRihnAgregDetailCsv);

                            // One call covers both RIHN sides, which share one archive.
                            await ExportFichSupOneSousCategorie(ordre, nbOfSouscategories, SousCategories.RIHN, McoInfos.Fichsup.FichierRegroupRihnGZip, McoInfos.Fichsup.FichierOrigineRihnZip,
                                                                lTemp, folderPath, CodeTypeProcessFsRihn);
                        }
                        else
                        {
                            // The modal message blocks until the user closes it. The handler then
                            // goes on to the next selected sub-category instead of stopping the
                            // whole export.
                            FlexibleMessageBox.Show(GestMessages.Msg("MCO_FICHSUP_EXPORT_SOUS_CAT_RIHN_ABSENT"),
                                                            GestMessages.Msg("COMMON_MESSAGE_BOX_TITLE_ALERTE"),
                                                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        // Incremented whether or not the export ran, so positions keep matching
                        // the total. Example: with RIHN and Lactarium selected and no RIHN
                        // archive, Lactarium is exported as position 2 of 2, not 1 of 2.
                        ordre++;
                    }

                    // Lactarium follows the RIHN pattern with its own flag, grouped archive,
                    // original zip, six report paths and process code.
                    if (McoInfos.Fichsup.LactariumSelected)
                    {
                        if (File.Exists(McoInfos.Fichsup.FichierRegroupLacGZip))
                        {
                            GererAccessibiliteUC(false);

                            // On vide la liste de zip destination (on ne réutilise pas la meme liste pour les différentes catégories... + sécurité)
                            lTemp.Clear();
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsLacGlobal);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsLacGlobalCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsLacGlobalXml);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsLacGlobalJson);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsLacDetailCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsLacAgregDetailCsv);

                            // Arguments in order are the position, the total, the sub-category,
                            // the grouped gzip archive, the original zip, the report list, the
                            // destination folder and the process code. The same order holds for
                            // every sub-category.
                            await ExportFichSupOneSousCategorie(ordre, nbOfSouscategories, SousCategories.LACTARIUM, McoInfos.Fichsup.FichierRegroupLacGZip, McoInfos.Fichsup.FichierOrigineLacZip,
                                                                lTemp, folderPath, CodeTypeProcessFsLac);
                        }
                        else
                        {
                            FlexibleMessageBox.Show(GestMessages.Msg("MCO_FICHSUP_EXPORT_SOUS_CAT_LAC_ABSENT"),
                                                    GestMessages.Msg("COMMON_MESSAGE_BOX_TITLE_ALERTE"),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        // Done after both branches, as for RIHN, so a skipped Lactarium still uses
                        // up its position.
                        ordre++;
                    }

                    // PPCO uses its own flag, archive, reports and CodeTypeProcessFsPpco, with the
                    // same position and total rules.
                    if (McoInfos.Fichsup.PpcoSelected)
                    {
                        if (File.Exists(McoInfos.Fichsup.FichierRegroupPpcoGZip))
                        {
                            GererAccessibiliteUC(false);

                            // On vide la liste de zip destination (on ne réutilise pas la meme liste pour les différentes catégories... + sécurité)
                            lTemp.Clear();
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsPpcoGlobal);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsPpcoGlobalCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsPpcoGlobalXml);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsPpcoGlobalJson);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsPpcoDetailCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsPpcoAgregDetailCsv);

                            // If this awaited call throws, the exception leaves the handler
                            // uncaught. None of the later blocks run, and no later sub-category is
                            // exported in that click.
                            await ExportFichSupOneSousCategorie(ordre, nbOfSouscategories, SousCategories.PPCO, McoInfos.Fichsup.FichierRegroupPpcoGZip, McoInfos.Fichsup.FichierOriginePpcoZip,
                                                                lTemp, folderPath, CodeTypeProcessFsPpco);
                        }
                        else
                        {
                            // Only the message key differs from the other missing-archive
                            // branches. The title and the information icon are shared.
                            FlexibleMessageBox.Show(GestMessages.Msg("MCO_FICHSUP_EXPORT_SOUS_CAT_PPCO_ABSENT"),
                                                    GestMessages.Msg("COMMON_MESSAGE_BOX_TITLE_ALERTE"),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        ordre++;
                    }

                    // SMUR follows the same pattern with SmurSelected, the SMUR archive and
                    // CodeTypeProcessFsSmur.
                    if (McoInfos.Fichsup.SmurSelected)
                    {
                        if (File.Exists(McoInfos.Fichsup.FichierRegroupSmurGZip))
                        {
                            GererAccessibiliteUC(false);

                            // On vide la liste de zip destination (on ne réutilise pas la meme liste pour les différentes catégories... + sécurité)
                            lTemp.Clear();
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsSmurGlobal);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsSmurGlobalCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsSmurGlobalXml);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsSmurGlobalJson);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsSmurDetailCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsSmurAgregDetailCsv);

                            // If the export yields, control returns to the message loop while it
                            // runs. The handler resumes in the UI context before the next block
                            // reads McoInfos.Fichsup.
                            await ExportFichSupOneSousCategorie(ordre, nbOfSouscategories, SousCategories.SMUR, McoInfos.Fichsup.FichierRegroupSmurGZip, McoInfos.Fichsup.FichierOrigineSmurZip,
                                                                lTemp, folderPath, CodeTypeProcessFsSmur);
                        }
                        else
                        {
                            FlexibleMessageBox.Show(GestMessages.Msg("MCO_FICHSUP_EXPORT_SOUS_CAT_SMUR_ABSENT"),
                                                    GestMessages.Msg("COMMON_MESSAGE_BOX_TITLE_ALERTE"),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        ordre++;
                    }

                    // USMP follows the same pattern, and its position depends on how many of the
                    // five earlier groups were selected.
                    if (McoInfos.Fichsup.UsmpSelected)
                    {
                        if (File.Exists(McoInfos.Fichsup.FichierRegroupUsmpGZip))
                        {
                            GererAccessibiliteUC(false);

                            // On vide la liste de zip destination (on ne réutilise pas la meme liste pour les différentes catégories... + sécurité)
                            lTemp.Clear();
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsUsmpGlobal);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsUsmpGlobalCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsUsmpGlobalXml);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsUsmpGlobalJson);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsUsmpDetailCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsUsmpAgregDetailCsv);

                            // Same argument order as the other sub-categories, with the USMP
                            // archive, original zip and process code.
                            await ExportFichSupOneSousCategorie(ordre, nbOfSouscategories, SousCategories.USMP, McoInfos.Fichsup.FichierRegroupUsmpGZip, McoInfos.Fichsup.FichierOrigineUsmpZip,
                                                                lTemp, folderPath, CodeTypeProcessFsUsmp);
                        }
                        else
                        {
                            FlexibleMessageBox.Show(GestMessages.Msg("MCO_FICHSUP_EXPORT_SOUS_CAT_USMP_ABSENT"),
                                                    GestMessages.Msg("COMMON_MESSAGE_BOX_TITLE_ALERTE"),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        ordre++;
                    }

                    // PCR follows the same pattern with PcrSelected, the PCR archive and reports,
                    // and CodeTypeProcessFsPcr.
                    if (McoInfos.Fichsup.PcrSelected)
                    {
                        if (File.Exists(McoInfos.Fichsup.FichierRegroupPcrGZip))
                        {
                            GererAccessibiliteUC(false);

                            // On vide la liste de zip destination (on ne réutilise pas la meme liste pour les différentes catégories... + sécurité)
                            lTemp.Clear();
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsPcrGlobal);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsPcrGlobalCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsPcrGlobalXml);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsPcrGlobalJson);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsPcrDetailCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsPcrAgregDetailCsv);

                            // The same cleared list carries the six PCR report paths, added in the
                            // shared order.
                            await ExportFichSupOneSousCategorie(ordre, nbOfSouscategories, SousCategories.PCR, McoInfos.Fichsup.FichierRegroupPcrGZip, McoInfos.Fichsup.FichierOriginePcrZip,
                                                                lTemp, folderPath, CodeTypeProcessFsPcr);
                        }
                        else
                        {
                            FlexibleMessageBox.Show(GestMessages.Msg("MCO_FICHSUP_EXPORT_SOUS_CAT_PCR_ABSENT"),
                                                    GestMessages.Msg("COMMON_MESSAGE_BOX_TITLE_ALERTE"),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        ordre++;
                    }

                    // Vaccin follows the same pattern with VaccinSelected, the Vaccin archive and
                    // CodeTypeProcessFsVaccin.
                    if (McoInfos.Fichsup.VaccinSelected)
                    {
                        if (File.Exists(McoInfos.Fichsup.FichierRegroupVaccinGZip))
                        {
                            GererAccessibiliteUC(false);

                            // On vide la liste de zip destination (on ne réutilise pas la meme liste pour les différentes catégories... + sécurité)
                            lTemp.Clear();
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsVaccinGlobal);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsVaccinGlobalCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsVaccinGlobalXml);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsVaccinGlobalJson);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsVaccinDetailCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsVaccinAgregDetailCsv);

                            await ExportFichSupOneSousCategorie(ordre, nbOfSouscategories, SousCategories.VACCIN, McoInfos.Fichsup.FichierRegroupVaccinGZip, McoInfos.Fichsup.FichierOrigineVaccinZip,
                                                                lTemp, folderPath, CodeTypeProcessFsVaccin);
                        }
                        else
                        {
                            FlexibleMessageBox.Show(GestMessages.Msg("MCO_FICHSUP_EXPORT_SOUS_CAT_VACCIN_ABSENT"),
                                                    GestMessages.Msg("COMMON_MESSAGE_BOX_TITLE_ALERTE"),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        // Incremented even when the Vaccin archive was missing, so MonkeyPox still
                        // gets the last position.
                        ordre++;
                    }

                    // This is the last block, so when MonkeyPox is selected it always receives
                    // position nbOfSouscategories. Example: with three sub-categories selected
                    // including MonkeyPox, this call gets 3 of 3.
                    if (McoInfos.Fichsup.MonkeyPoxSelected)
                    {
                        if (File.Exists(McoInfos.Fichsup.FichierRegroupMonkeyPoxGZip))
                        {
                            GererAccessibiliteUC(false);

                            // On vide la liste de zip destination (on ne réutilise pas la meme liste pour les différentes catégories... + sécurité)
                            lTemp.Clear();
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobal);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalXml);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalJson);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsMonkeyPoxDetailCsv);
                            lTemp.Add(McoInfos.Fichsup.FichierRapportFsMonkeyPoxAgregDetailCsv);

                            // Same argument order as every other call, with the MonkeyPox archive,
                            // original zip, report list and process code.
                            await ExportFichSupOneSousCategorie(ordre, nbOfSouscategories, SousCategories.MONKEYPOX, McoInfos.Fichsup.FichierRegroupMonkeyPoxGZip, McoInfos.Fichsup.FichierOrigineMonkeyPoxZip,
                                                                lTemp, folderPath, CodeTypeProcessFsMonkeyPox);
                        }
                        else
                        {
                            FlexibleMessageBox.Show(GestMessages.Msg("MCO_FICHSUP_EXPORT_SOUS_CAT_MONKEYPOX_ABSENT"),
                                                    GestMessages.Msg("COMMON_MESSAGE_BOX_TITLE_ALERTE"),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        // After this increment, ordre equals nbOfSouscategories plus one and is
                        // not read again.
                        ordre++;
                    }
                }
                #endregion
            }
        }
    }
}

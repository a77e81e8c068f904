using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;
using Newtonsoft.Json;
using SharedAtuMcoDgf;
using SharedDipMcoDgf;
using SharedDmiMcoDgf;
using SharedMaisnaisMcoDgf;
using SharedMedCancerMcoDgf;
using SharedMedMcoDgf;
using SharedPieMcoDgf;
using SharedPorgMcoDgf;
using SharedTransMcoDgf;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using SharedRsfMcoOqn;
using System.Drawing.Drawing2D;
using SharedMedMcoOqn;
using SharedIvgMcoDgf;
using SharedMedCancerMcoOqn;
using DruidesClient.UI.UC;

#nullable enable

namespace DruidesClient.UI.UC
{
    public partial class ucMcoSejours : UserControl
    {
        #region Fichier complémentaires
        private void rbMEDetATUFichierUnique_CheckedChanged(object sender, EventArgs e)
        {
            // The CheckedChanged event fires for the button being unchecked as well as for the one
            // being checked, so only the newly checked option applies its settings.
            if (rbMEDetAPACFichierUnique.Checked)
            {
                // In single-file mode the separate MED/APAC import is disabled, and the MED field
                // title shows that it also holds the Atu part.
                ucImportFichierMEDAPAC.Enabled = false;
                McoInfos.Sejours.optionMed = OptionMed.FICHIERUNIQUE;
                ucImportFichierMED.TitreFichier = "Med + Atu + Per";
                importOptMedMedatu.Valeur = OptionMed.FICHIERUNIQUE.ToString();
                // The chosen option is saved through importOptSrv, so the choice is kept between
                // sessions.
                importOptSrv.Enregistrer(ref importOptMedMedatu);
            }
        }

        private void rbMEDetATUFichiersDistincts_CheckedChanged(object sender, EventArgs e)
        {
            // This handler is the counterpart of the single-file handler. It enables the second
            // import field and saves DOUBLEFICHIERS.
            if (rbMEDetAPACFichiersDistincts.Checked)
            {
                ucImportFichierMEDAPAC.Enabled = true;
                McoInfos.Sejours.optionMed = OptionMed.DOUBLEFICHIERS;
                ucImportFichierMED.TitreFichier = "Med + Per";
                importOptMedMedatu.Valeur = OptionMed.DOUBLEFICHIERS.ToString();
                importOptSrv.Enregistrer(ref importOptMedMedatu);
            }
        }

        private void btGestionUM_Click(object sender, EventArgs e)
        {
            // The UM management window opens only when the directory parameters pass validation.
            if (DruidesInfosSrv.ValiderParamRep(true, false, false, false))
            {
                UmMcoUI frmUM = new UmMcoUI(ucImportFichierUM.NomFichier);
                frmUM.ShowDialog();
                // An empty FichierExport means the dialog produced no file, and the current UM
                // file is then left as it is.
                if (!string.IsNullOrEmpty(frmUM.FichierExport))
                {
                    ucImportFichierUM.NomFichier = frmUM.FichierExport;
                    // The new path is saved, copied into McoInfos, and its error mark is cleared,
                    // so the field, the stored import and the model all agree.
                    ucImportFichierUM.EnregitrerFichierImport();
                    McoInfos.Sejours.FichierUm = frmUM.FichierExport;
                    ucImportFichierUM.txtFichierImport.Focus();
                    errorProvider.SetError(ucImportFichierUM, "");
                }
            }
        }

        private void btnEtatePMSI_Click(object sender, EventArgs e)
        {
            try
            {
                EtatePmsiSimpleUI epsui = new EtatePmsiSimpleUI(ProcessType.Sejours, CodeTypeProcessSejour, CodeTypeProcessSejour);
                epsui.ShowDialog();
            }
            catch (Exception ex)
            {
                FlexibleMessageBox.Show("Erreur lors de la transmission au serveur DRUIDES" + Environment.NewLine + ex.Message, "Etats de contrôle Quatevia", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        #endregion Fichier complémentaires

        #region Boutons (Contrôler, Exporter, Transmettre,...)
        private void btnControler_Click(object sender, EventArgs e)
        {
            try
            {
                // ValiderSaisies runs first. Because '&&' short-circuits, the directory parameters
                // are not validated when a file field is invalid.
                if (ValiderSaisies() && DruidesInfosSrv.ValiderParamRep(true, true, true, false))
                {
                    ucTextProgressBar1.Titre = "Contrôle séjour en cours";
                    ucTextProgressBar1.SetNumEtapeText(0, 4, "Initialisation");

                    // The controls are disabled before the background task starts. Controler then
                    // runs off the UI thread, and the task is not awaited, so this try only
                    // catches errors thrown before Task.Run.
                    GererAccessibiliteUC(false);
                    _ = Task.Run(Controler);
                }
            }
            catch (Exception ex)
            {
                FlexibleMessageBox.Show("Erreur lors du contrôle des fichiers" + Environment.NewLine + ex.Message, "Contrôle séjour", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnExporter_Click(object sender, EventArgs e)
        {
            string repTelecharge = string.Empty;

            if (DruidesInfosSrv.ValiderParamRep(true, false, false, true))
            {
                // The export needs the grouped stay archive that a previous check produced.
                // Without it, the user gets a message and nothing else happens.
                if (File.Exists(McoInfos.Sejours.FichierRegroupSejourGZip))
                {
                    ucTextProgressBar1.Titre = "Exportation fichiers séjour";
                    ucTextProgressBar1.SetNumEtapeText(0, 1, "Initialisation");

                    CommonOpenFileDialog dlgSelectionner = new CommonOpenFileDialog
                    {
                        IsFolderPicker = true,
                        Title = "Sélectionner répertoire d'exportation"
                    };
                    if (dlgSelectionner.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        repTelecharge = dlgSelectionner.FileName;
                    }

                    // If the folder dialog is cancelled, repTelecharge stays empty and no work
                    // starts, so the controls stay enabled.
                    if (repTelecharge != string.Empty)
                    {
                        GererAccessibiliteUC(false);
                        _ = Task.Run(ExporterMTFuncAsync);
                    }

                    async Task<bool> ExporterMTFuncAsync()
                    {
                        ExportFilesMaskedByAssemblySrv ExportFileSrv = new ExportFilesMaskedByAssemblySrv(new DruidesImportAssemblySrv().ReturnDruidesAssembly(), typeof(Mois.MoisClient), CodeMCO.SEJOURS);
                        bool val;
                        try
                        {
                            
                            // The archive is initialised and decompressed before any export step,
                            // because the export steps work on the decompressed files.
                            ExportFileSrv.InitialiserFichier(McoInfos.Sejours.FichierRegroupSejourGZip, McoInfos.Sejours.FichierRegroupUmGZip, McoInfos.Sejours.FichierZipSejours, repTelecharge, McoInfos.Sejours.EnteteFichiersTxt, McoInfos.CheminPmsi, McoInfos.Sejours.EnteteEconomique, (int)ParamIntExport.RegroupMcoSejours, new DruidesMsgProvider());
                            await ExportFileSrv.DecompresserFichier();

                            
                            ExportFileSrv.ExporterFichierRegroup(ExtensionFichierExportSV.txt, McoInfos.Sejours.mainform);
                            ExportFileSrv.ExporterFileRsf();

                            // Recompressing and emptying TABLE_TEMP come after the exports, so the
                            // temporary table is only cleared once every file has been written.
                            await McoInfos.Sejours.mainform.SautLigne(ucTextProgressBar1);
                            ExportFileSrv.RecompresserFichiers();
                            McoInfos.Sejours.mainform.ViderTable(McoInfos.Sejours.mainform.TABLE_TEMP);

                            val = true;
                        }
                        catch (Exception ex)
                        {
                            ExportFileSrv.ajouterMessageDansLog(ex, CodeMsgInfo.exportSejour, ucImportFichierRSS.TitreFichier, "btnExporter_Click");
                            val = false;
                        }
                        finally
                        {
                            // The log is written in finally, so messages are saved whether the
                            // export succeeded or failed.
                            DruidesHelperSv.EnregistrerLogDansFichier(ExportFileSrv.DruidesInfosSrv.MsgList, Path.Combine(ExportFileSrv.NomRepertoireDruides, McoInfos.Sejours.FichierLog), McoInfos.Sejours.mainform.Robert.ImportBuilder);
                        }
                        // The controls are enabled again after both success and failure. This runs
                        // on the task thread, not the UI thread.
                        GererAccessibiliteUC(true);
                        return val;
                    }
                }
                else
                {
                    FlexibleMessageBox.Show("Aucun fichier à exporter", "Exportation fichiers séjour", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                
            }
        }
        private void btnInOut_Click(object sender, EventArgs e)
        {
            string repTelecharge = string.Empty;

            if (DruidesInfosSrv.ValiderParamRep(true, false, false, true))
            {
                if (File.Exists(McoInfos.Sejours.FichierRegroupSejourGZip))
                {
                    ucTextProgressBar1.Titre = "Exportation des indicateurs de structure";
                    ucTextProgressBar1.SetNumEtapeText(0, 1, "Initialisation");

                    CommonOpenFileDialog dlgSelectionner = new CommonOpenFileDialog
                    {
                        IsFolderPicker = true,
                        Title = "Sélectionner répertoire d'exportation des Indicateurs de structure"
                    };
                    if (dlgSelectionner.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        repTelecharge = dlgSelectionner.FileName;
                    }

                    if (repTelecharge != string.Empty)
                    {
                        GererAccessibiliteUC(false);
                        _ = Task.Run(ExporterIOFuncAsync);
                    }

                    async Task<bool> ExporterIOFuncAsync()
                    {
                        ExportFilesMaskedByAssemblySrv exportFileSrv = new ExportFilesMaskedByAssemblySrv(new DruidesImportAssemblySrv().ReturnDruidesAssembly(), typeof(Mois.MoisClient), CodeMCO.SEJOURS);
                        bool val;
                        try
                        {
                            // A null version skips the RSF export below, because the comparison
                            // checks for null first.
                            Version versionOqn = McoInfos.Sejours.OqnServiceSrv.ReturnOqnVersion((int)McoInfos.Sejours.OqnServiceSrv.ZIP_GENESE);
                            exportFileSrv.InitialiserFichier(McoInfos.Sejours.FichierRegroupSejourGZip, McoInfos.Sejours.FichierRegroupUmGZip, McoInfos.Sejours.FichierZipSejours, repTelecharge, McoInfos.Sejours.EnteteFichiersTxt, McoInfos.CheminPmsi, McoInfos.Sejours.EnteteEconomique, (int)ParamIntExport.RegroupMcoSejours, new DruidesMsgProvider());
                            await exportFileSrv.DecompresserFichier();


                            exportFileSrv.ExporterFileMedecin();
                            exportFileSrv.ExporterFichierRegroup(ExtensionFichierExportSV.opio, McoInfos.Sejours.mainform);
                            exportFileSrv.ExporterFileEconomique();
                            // RSF is exported only when the OQN version is at least
                            // VERSION_2020_OQN.
                            if (versionOqn != null && versionOqn >= VersionExportOqn.VERSION_2020_OQN)
                            {
                                exportFileSrv.ExporterFileRsf();
                            }
                            // The period runs up to the day before FinPeriodeSuivante and is
                            // computed as an annual period. The last argument passes TypeZip9 only
                            // before the fixed cutoff date and passes an empty string after it.
                            exportFileSrv.ExporterFileZipClasseur(DateHelper.GetNumPeriode(McoInfos.Sejours.BorneMin, (McoInfos.Sejours.FinPeriodeSuivante - new TimeSpan(1, 0, 0, 0, 0)), CodePeriode.Annuelle, false, false, false), McoInfos.Sejours.EnteteFichiersTxt, McoInfos.Sejours.IndicSsStructTotSoinsPalliatifsEssai, versionOqn, (DateTime.Now < new DateTime(2024, 5, 1) ? ((int)ParamEnum.TypeZip9).ToString() : string.Empty));

                            // HAD structures use a separate indicator export that needs the OQN
                            // version and the certified FINESS. All others use the default export.
                            if (McoInfos.Sejours.HAD)
                            {
                                exportFileSrv.ExporterFileIOAppStructHA(versionOqn, McoInfos.Sejours.CertifierService.DATA.FINESS);
                            }
                            else
                            {
                                exportFileSrv.ExporterFileIOApp();
                            }
                            await McoInfos.Sejours.mainform.SautLigne(ucTextProgressBar1);
                            exportFileSrv.RecompresserFichiers();
                            McoInfos.Sejours.mainform.ViderTable(McoInfos.Sejours.mainform.TABLE_TEMP);

                            val = true;
                        }
                        catch (Exception ex)
                        {
                            exportFileSrv.ajouterMessageDansLog(ex, CodeMsgInfo.exportSejour, ucImportFichierRSS.TitreFichier, "btnExporter_Click");
                            val = false;
                        }
                        finally
                        {
                            DruidesHelperSv.EnregistrerLogDansFichier(exportFileSrv.DruidesInfosSrv.MsgList, Path.Combine(exportFileSrv.NomRepertoireDruides, McoInfos.Sejours.FichierLog), McoInfos.Sejours.mainform.Robert.ImportBuilder);
                        }
                        GererAccessibiliteUC(true);
                        return val;
                    }
                }
                else
                {
                    FlexibleMessageBox.Show("Aucun fichier à exporter", "Exportation des indicateurs de structure", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                
            }
        }
        private void btnTransmettre_Click(object sender, EventArgs e)
        {
            if (DruidesInfosSrv.ValiderParamRep(true, true, false, false))
            {
                if (File.Exists(McoInfos.Sejours.FichierRegroupSejourGZip))
                {
                    ucTextProgressBar1.Titre = "Transfert des fichiers séjour";
                    ucTextProgressBar1.SetNumEtapeText(0, 1, "Initialisation");

                    GererAccessibiliteUC(false);
                    // The transfer runs in the background without being awaited. Its result and
                    // any errors have to be handled inside
                    // EnvoiFichiersSejourAuServeurDruidesFuncAsync.
                    _ = Task.Run(EnvoiFichiersSejourAuServeurDruidesFuncAsync);
                    return;
                }
                else
                {
                    FlexibleMessageBox.Show("Aucun fichier à transmettre au serveur DRUIDES", "Transmission fichiers séjour", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                
            }
        }
        private async void btnTraiter_Click(object sender, EventArgs e)
        {
            string repTelecharge = string.Empty;

            if (DruidesInfosSrv.ValiderParamRep(true, false, false, true))
            {
                if (File.Exists(McoInfos.Sejours.FichierRegroupSejourGZip))
                {
                    ucTextProgressBar1.Titre = "Traitement séjour en cours";
                    ucTextProgressBar1.SetNumEtapeText(0, 1, "Initialisation");

                    CommonOpenFileDialog dlgSelectionner = new CommonOpenFileDialog
                    {
                        IsFolderPicker = true,
                        Title = "Sélectionner répertoire de traitement"
                    };
                    if (dlgSelectionner.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        repTelecharge = dlgSelectionner.FileName;
                    }

                    if (repTelecharge != string.Empty)
                    {
                        GererAccessibiliteUC(false);
                        // TraitementComplet is started without being awaited, so this async void
                        // handler returns as soon as the task has been queued.
                        _ = Task.Run(TraitementComplet);
                    }
                }
                else
                {
                    FlexibleMessageBox.Show("Aucun fichier à traiter", "Traitement fichiers séjour", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                
            }
        }
        #endregion Boutons (Contrôler, Exporter, Transmettre,...)
        #region Méthodes
        public bool ValiderSaisies()
        {
            bool bRes = true;
            // Errors left over from a previous validation are removed first; otherwise a field
            // that is now correct would keep its old error mark.
            errorProvider.Clear();
            // Every check is joined with the non-short-circuit '&', so each ValiderFichier call
            // still runs after a failure and the error provider marks every invalid field in one
            // pass, not just the first one.
            bRes &= ValiderFichier(ucImportFichierRSS, true)
                    & ValiderFichier(ucImportFichierANOHOSP, true)
                    & ValiderFichier(ucImportFichierUM, true)
                    & ValiderFichier(ucImportFichierMED, false)
                    & ValiderFichier(ucImportFichierMEDAPAC, false)
                    & ValiderFichier(ucImportFichierDMI, false)
                    & ValiderFichier(ucImportFichierPIE, false)
                    & ValiderFichier(ucImportFichierPO, false)
                    & ValiderFichier(ucImportFichierDIP, false)
                    & ValiderFichier(ucImportFichierMaisNaiss, false)
                    & ValiderFichier(ucImportFichierMEDACAN, false)
                    & ValiderFichier(ucImportFichierTRANSP, false)
                    & ValiderFichier(ucImportFichierHOSPPMSI, McoInfos.Sejours.HospPmsi)

                    // DATEXP
                    & ValiderFichier(ucImportFichierDXPMedCancer, false)
                    & ValiderFichier(ucImportFichierDXPImmuno, false)
                    & ValiderFichier(ucImportFichierDXPDmIntraGhs, false)
                    & ValiderFichiersDatexpCarTCells()
                    & ValiderFichier(ucImportFichierDXPCarTCellsPatient, false)
                    & ValiderFichier(ucImportFichierDXPCarTCellsSuivi, false);

            // These are called after all checks have run, so the accordion groups are expanded
            // when a field inside them carries an error, and they stay hidden otherwise.
            AffichageAccordeonSiErreur(gbFichcomp);
            AffichageAccordeonSiErreur(gbDatexp);
            return bRes;
        }
        /// <summary>
        /// The checks run in order and the first failure sets the error and returns false. An empty
        /// field passes when saisieOblig is false, so optional files are only checked when a path
        /// has been entered.
        /// </summary>
        private bool ValiderFichier(ucImportFichier uc, bool saisieOblig)
        {
            // 1. Si la saisie est obligatoire alors il faut vérifier qu'il y a un fichier
            if (string.IsNullOrEmpty(uc.txtFichierImport.Text) && saisieOblig)
            {
                errorProvider.SetError(uc, "Saisir le fichier " + uc.TitreFichier);
                return false;
            }

            // 2. Si la zone n'est pas vide, vérifier que le fichier existe
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !File.Exists(uc.txtFichierImport.Text))
            {
                errorProvider.SetError(uc, "Le fichier " + uc.TitreFichier + " n'existe pas");
                return false;
            }

            // 3. Si la zone n'est pas vide, vérifier que le fichier n'est pas vide
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && File.Exists(uc.txtFichierImport.Text) && new FileInfo(uc.txtFichierImport.Text).Length == 0)
            {
                errorProvider.SetError(uc, "Le fichier " + uc.TitreFichier + " est vide");
                return false;
            }

            // 4. Si la zone n'est pas vide, vérifier que le fichier est un fichier texte au bon format
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !Utils.IsTextFile(uc.txtFichierImport.Text))
            {
                errorProvider.SetError(uc, "Le fichier " + uc.TitreFichier + " n'est pas un fichier textes");
                return false;
            }

            return true;
        }

        private bool ValiderFichiersDatexpCarTCells()
        {
            // 1. Si l'un des 2 fichiers CarTCells à des saisies il faut que les 2 aussi
            if (string.IsNullOrEmpty(ucImportFichierDXPCarTCellsPatient.txtFichierImport.Text) ^ string.IsNullOrEmpty(ucImportFichierDXPCarTCellsSuivi.txtFichierImport.Text))
            {
                // The same message goes on both fields, because either one may be the missing one.
                errorProvider.SetError(ucImportFichierDXPCarTCellsPatient, "Les fichier " + ucImportFichierDXPCarTCellsPatient.TitreFichier + " et " + ucImportFichierDXPCarTCellsSuivi.TitreFichier);
                errorProvider.SetError(ucImportFichierDXPCarTCellsSuivi, "Les fichier " + ucImportFichierDXPCarTCellsPatient.TitreFichier + " et " + ucImportFichierDXPCarTCellsSuivi.TitreFichier);
                return false;
            }

            return true;
        }
        #endregion Méthodes
    }
}

/*
 * Event handlers and input checks for the MCO stays panel. Two radio buttons choose whether
 * medication data comes as one file or two, and the choice is saved through importOptSrv. Buttons
 * open the UM and PMSI dialogs, run the control step, and run the export, indicator, transmission
 * and processing steps. ValiderSaisies gates the control step by checking each import field and
 * marking failures on errorProvider. The export, indicator, transmission and processing buttons
 * all require McoInfos.Sejours.FichierRegroupSejourGZip to exist, and each disables the panel
 * through GererAccessibiliteUC(false) while it runs.
 */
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
        /// <summary>
        /// Single-file mode: the MED file carries the medication, ATU and PER data, so the separate
        /// MEDAPAC import is disabled. The Checked test means the body runs only when this button
        /// becomes checked, not when the change event fires as it is cleared. The option is saved
        /// as the enum name string.
        /// </summary>
        private void rbMEDetATUFichierUnique_CheckedChanged(object sender, EventArgs e)
        {
            if (rbMEDetAPACFichierUnique.Checked)
            {
                ucImportFichierMEDAPAC.Enabled = false;
                McoInfos.Sejours.optionMed = OptionMed.FICHIERUNIQUE;
                ucImportFichierMED.TitreFichier = "Med + Atu + Per";
                importOptMedMedatu.Valeur = OptionMed.FICHIERUNIQUE.ToString();
                importOptSrv.Enregistrer(ref importOptMedMedatu);
            }
        }

        /// <summary>
        /// Two-file mode re-enables the MEDAPAC import and narrows the MED title to "Med + Per".
        /// The option is saved the same way as in single-file mode, so either handler overwrites
        /// the value the other stored.
        /// </summary>
        private void rbMEDetATUFichiersDistincts_CheckedChanged(object sender, EventArgs e)
        {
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
            if (DruidesInfosSrv.ValiderParamRep(true, false, false, false))
            {
                // The dialog is seeded with the UM path currently entered in the import control.
                UmMcoUI frmUM = new UmMcoUI(ucImportFichierUM.NomFichier);
                frmUM.ShowDialog();
                // An empty FichierExport leaves the UM path, the saved import and McoInfos
                // unchanged; otherwise the new path goes to all three.
                if (!string.IsNullOrEmpty(frmUM.FichierExport))
                {
                    ucImportFichierUM.NomFichier = frmUM.FichierExport;
                    ucImportFichierUM.EnregitrerFichierImport();
                    McoInfos.Sejours.FichierUm = frmUM.FichierExport;
                    ucImportFichierUM.txtFichierImport.Focus();
                    // Clears any marker left on the UM field by an earlier ValiderSaisies, since
                    // the field now holds the exported file.
                    errorProvider.SetError(ucImportFichierUM, "");
                }
            }
        }

        private void btnEtatePMSI_Click(object sender, EventArgs e)
        {
            try
            {
                // CodeTypeProcessSejour is passed for both code arguments.
                EtatePmsiSimpleUI epsui = new EtatePmsiSimpleUI(ProcessType.Sejours, CodeTypeProcessSejour, CodeTypeProcessSejour);
                epsui.ShowDialog();
            }
            catch (Exception ex)
            {
                // Reports any exception thrown while building or showing the dialog, without
                // stopping the control.
                FlexibleMessageBox.Show("Erreur lors de la transmission au serveur DRUIDES" + Environment.NewLine + ex.Message, "Etats de contrôle Quatevia", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        #endregion Fichier complémentaires

        #region Boutons (Contrôler, Exporter, Transmettre,...)
        private void btnControler_Click(object sender, EventArgs e)
        {
            try
            {
                // ValiderSaisies runs first and the && short-circuits, so ValiderParamRep is only
                // consulted when every import field passed.
                if (ValiderSaisies() && DruidesInfosSrv.ValiderParamRep(true, true, true, false))
                {
                    ucTextProgressBar1.Titre = "Contrôle séjour en cours";
                    // The progress bar is set to step 0 of 4 before the rule task starts.
                    ucTextProgressBar1.SetNumEtapeText(0, 4, "Initialisation");

                    // The controls are disabled before the background task starts. ExecuterRegleMcoSejour then
                    // runs off the UI thread, and the task is not awaited, so this try only
                    // catches errors thrown before Task.Run.
                    GererAccessibiliteUC(false);
                    _ = Task.Run(ExecuterRegleMcoSejour);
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
                // Exporting needs the grouped GZip file; without it only an information box is
                // shown.
                if (File.Exists(McoInfos.Sejours.FichierRegroupSejourGZip))
                {
                    ucTextProgressBar1.Titre = "Exportation fichiers séjour";
                    ucTextProgressBar1.SetNumEtapeText(0, 1, "Initialisation");

                    CommonOpenFileDialog dlgSelectionner = new CommonOpenFileDialog
                    {
                        IsFolderPicker = true,
                        Title = "Sélectionner répertoire d'exportation"
                    };
                    // If the folder picker is cancelled, repTelecharge stays empty and nothing
                    // further runs.
                    if (dlgSelectionner.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        repTelecharge = dlgSelectionner.FileName;
                    }

                    if (repTelecharge != string.Empty)
                    {
                        GererAccessibiliteUC(false);
                        // The continuation runs whether downloadTreatAsync completes or faults. It
                        // runs off the UI thread, so Invoke marshals the re-enable back to the
                        // control's thread.
                        _ = Task.Run(() => downloadTreatAsync(repTelecharge)).ContinueWith(t => Invoke(new Action(() => GererAccessibiliteUC(true))));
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

                    // An empty path means the picker was cancelled or returned nothing, and the
                    // controls stay enabled.
                    if (repTelecharge != string.Empty)
                    {
                        GererAccessibiliteUC(false);
                        // No continuation is attached here, so this handler does not re-enable the
                        // controls after TelechargerSejours.
                        _ = Task.Run(() => TelechargerSejours(repTelecharge));
                    }
                }
                else
                {
                    FlexibleMessageBox.Show("Aucun fichier à exporter", "Exportation des indicateurs de structure", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                
            }
        }
        private async void btnTransmettre_Click(object sender, EventArgs e)
        {
            // Transmission needs only the first two parameter checks, unlike the export buttons,
            // which pass true for the first and fourth.
            if (DruidesInfosSrv.ValiderParamRep(true, true, false, false))
            {
                if (File.Exists(McoInfos.Sejours.FichierRegroupSejourGZip))
                {
                    ucTextProgressBar1.Titre = "Transfert des fichiers séjour";
                    ucTextProgressBar1.SetNumEtapeText(0, 1, "Initialisation");

                    GererAccessibiliteUC(false);
                    // The transfer is awaited on the UI thread, because SendSejours updates
                    // ucEtatTransmission directly; its result is shown by SendSejours itself.
                    await SendSejours();
                    GererAccessibiliteUC(true);
                    return;
                }
                else
                {
                    FlexibleMessageBox.Show("Aucun fichier à transmettre au serveur DRUIDES", "Transmission fichiers séjour", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                
            }
        }
        /// <summary>
        /// async void, so the awaited CheckTraitement completes before the controls are re-enabled,
        /// but exceptions from it are not caught here.
        /// </summary>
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
                        // CheckTraitement runs on the UI thread (it sets the cursor and pbWait itself).
                        await CheckTraitement();
                        GererAccessibiliteUC(true);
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
            // Removes every marker from a previous run, so only this run's failures stay visible.
            errorProvider.Clear();
            // Uses the non-short-circuiting & so that every check runs and marks its own field
            // even after one fails; with && the first failure would hide the later ones. RSS,
            // ANOHOSP and UM are mandatory, and HOSPPMSI is mandatory only when
            // McoInfos.Sejours.HospPmsi is true. The CarTCells pair check runs before the two
            // individual CarTCells checks. ErrorProvider keeps one message per control, so a later
            // individual failure on one of those fields replaces the pair message.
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

            // Both group boxes are passed on only after every check has set its marker.
            AffichageAccordeonSiErreur(gbFichcomp);
            AffichageAccordeonSiErreur(gbDatexp);
            return bRes;
        }
        /// <summary>
        /// Returns at the first failing check, so each field gets at most one message. An empty
        /// optional field skips every check and passes. For example, an existing zero-length file
        /// stops at the "est vide" check and never reaches IsTextFile.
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

        /// <summary>
        /// The XOR is true when exactly one of the two paths is empty. If Patient is filled and
        /// Suivi is empty, both fields get the same message and false is returned. When both are
        /// empty or both are filled, the pair passes and the individual file checks decide.
        /// </summary>
        private bool ValiderFichiersDatexpCarTCells()
        {
            // 1. Si l'un des 2 fichiers CarTCells à des saisies il faut que les 2 aussi
            if (string.IsNullOrEmpty(ucImportFichierDXPCarTCellsPatient.txtFichierImport.Text) ^ string.IsNullOrEmpty(ucImportFichierDXPCarTCellsSuivi.txtFichierImport.Text))
            {
                errorProvider.SetError(ucImportFichierDXPCarTCellsPatient, "Les fichier " + ucImportFichierDXPCarTCellsPatient.TitreFichier + " et " + ucImportFichierDXPCarTCellsSuivi.TitreFichier);
                errorProvider.SetError(ucImportFichierDXPCarTCellsSuivi, "Les fichier " + ucImportFichierDXPCarTCellsPatient.TitreFichier + " et " + ucImportFichierDXPCarTCellsSuivi.TitreFichier);
                return false;
            }

            return true;
        }
        #endregion Méthodes
    }
}

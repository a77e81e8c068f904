/*
 * Sends the supplementary files prepared by this control, one family after another, when the
 * transmit button is clicked. The handler first checks the directory settings through
 * DruidesInfosSrv and refreshes the selection state from the nine import controls. It then counts
 * the selected families and stops with error markers if there are none. For each selected family
 * whose grouped gzip file exists, it locks the control, gathers six report files and awaits
 * EnvoiTransmission. When every family has been handled, it reloads the transmission states.
 */
using Quatevia.Druides.MiWig;
using DruidesClient.Models;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using static DruidesClient.Models.Cst;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup : UserControl
    {
        /// <summary>
        /// The handler is async void, so the UI thread stays free during each awaited send. The
        /// families are still sent strictly one at a time in the fixed order RIHN, Lactarium, PPCO,
        /// SMUR, USMP, PCR, Vaccin, MonkeyPox, because each EnvoiTransmission is awaited before the
        /// next block runs.
        /// </summary>
        private async void BtnTransmettreFichsup_Click(object sender, EventArgs e)
        {
            // Error markers from an earlier click are removed first, so they only remain if this
            // click finds nothing selected again.
            this.errorProvider.Clear();
            // One list is shared by all families. It is emptied and refilled before each send, so
            // each call receives only that family's report files.
            List<string> fichiers = new List<string>();

            // If this check fails, the handler does nothing more. No selection is updated, nothing
            // is sent and the states are not refreshed.
            if (DruidesInfosSrv.ValiderParamRep(true, true, false, false))
            {
                // The selection flags tested below are read from McoInfos.Fichsup. These nine
                // calls hand over each import control with its current file name before any
                // counting or sending happens.
                this.MajVariableFichSup(ucImportFichierRihnProd, ucImportFichierRihnProd.NomFichier);
                this.MajVariableFichSup(ucImportFichierRihnDemand, ucImportFichierRihnDemand.NomFichier);
                this.MajVariableFichSup(ucImportFichierLac, ucImportFichierLac.NomFichier);
                this.MajVariableFichSup(ucImportFichierPpco, ucImportFichierPpco.NomFichier);
                this.MajVariableFichSup(ucImportFichierSmur, ucImportFichierSmur.NomFichier);
                this.MajVariableFichSup(ucImportFichierUsmp, ucImportFichierUsmp.NomFichier);
                this.MajVariableFichSup(ucImportFichierPCR_TAG, ucImportFichierPCR_TAG.NomFichier);
                this.MajVariableFichSup(ucImportFichierVaccin, ucImportFichierVaccin.NomFichier);
                this.MajVariableFichSup(ucImportFichierMonkeyPox, ucImportFichierMonkeyPox.NomFichier);

                // One-based position of the current family among the selected ones. It is passed
                // with nbTotal to EnvoiTransmission for the progress display. For example, with RIHN and
                // Vaccin selected, RIHN is sent as 1 of 2 and Vaccin as 2 of 2.
                int counter = 1;
                // Number of selected families. It is the denominator of the progress shown by
                // EnvoiTransmission, and zero means nothing to send.
                var nbTotal = 0;
                // The two RIHN sides count as one family because they share a single archive and a
                // single send. For example, with RIHN Producteur, RIHN Demandeur and SMUR
                // selected, nbTotal is 2, not 3.
                if (McoInfos.Fichsup.RihnDemandeurSelected || McoInfos.Fichsup.RihnProducteurSelected) nbTotal++;
                if (McoInfos.Fichsup.LactariumSelected) nbTotal++;
                if (McoInfos.Fichsup.PpcoSelected) nbTotal++;
                if (McoInfos.Fichsup.SmurSelected) nbTotal++;
                if (McoInfos.Fichsup.UsmpSelected) nbTotal++;
                if (McoInfos.Fichsup.PcrSelected) nbTotal++;
                if (McoInfos.Fichsup.VaccinSelected) nbTotal++;
                if (McoInfos.Fichsup.MonkeyPoxSelected) nbTotal++;

                // With nothing selected, no single control is at fault, so the same message is
                // attached to all nine import controls. The early return also skips
                // RefreshEtatsTransmissions.
                if (nbTotal == 0)
                {
                    errorProvider.SetError(this.ucImportFichierRihnProd, "Aucun fichier sélectionné");
                    errorProvider.SetError(this.ucImportFichierRihnDemand, "Aucun fichier sélectionné");
                    errorProvider.SetError(this.ucImportFichierLac, "Aucun fichier sélectionné");
                    errorProvider.SetError(this.ucImportFichierPpco, "Aucun fichier sélectionné");
                    errorProvider.SetError(this.ucImportFichierSmur, "Aucun fichier sélectionné");
                    errorProvider.SetError(this.ucImportFichierUsmp, "Aucun fichier sélectionné");
                    errorProvider.SetError(this.ucImportFichierPCR_TAG, "Aucun fichier sélectionné");
                    errorProvider.SetError(this.ucImportFichierVaccin, "Aucun fichier sélectionné");
                    errorProvider.SetError(this.ucImportFichierMonkeyPox, "Aucun fichier sélectionné");
                    return;
                }

                // The grouped RIHN gzip is read into a local only for the existence test. The send
                // call below reads the property again.
                var pathGeneratedRihn = McoInfos.Fichsup.FichierRegroupRihnGZip;
                if (McoInfos.Fichsup.RihnDemandeurSelected || McoInfos.Fichsup.RihnProducteurSelected)
                {
                    // The grouped gzip is produced elsewhere by the 'Constituer fichier' step. A
                    // family is sent only if that file is already on disk. Otherwise the user gets
                    // a message and the loop moves on to the next family instead of stopping.
                    if (File.Exists(pathGeneratedRihn))
                    {
                        // The control is made inaccessible just before each actual send. A family
                        // whose archive is missing does not trigger this call.
                        this.GererAccessibiliteUC(false);
                        // The six report paths follow the same pattern for every family: global
                        // report, its CSV, XML and JSON forms, the detail CSV and the aggregated
                        // detail CSV. Only the family part of the property names changes from
                        // block to block.
                        fichiers.Clear();
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsRihnGlobal);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsRihnGlobalCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsRihnGlobalXml);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsRihnGlobalJson);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsRihnDetailCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsRihnAgregDetailCsv);
                        // Each status control is passed only when its side was selected. The other
                        // is null, so EnvoiTransmission receives null for the unselected RIHN side. The
                        // shared grouped archive and original zip are sent once for both.
                        await this.EnvoiTransmission(counter, nbTotal, SousCategories.RIHN, MCO.ProcessType.FichSup, MCO.CodeTypeProcessFsRihn, McoInfos.Fichsup.FichierRegroupRihnGZip, McoInfos.Fichsup.FichierOrigineRihnZip, fichiers, McoInfos.Fichsup.RihnProducteurSelected ? this.ucEtatTransmissionRihnProd : null, McoInfos.Fichsup.RihnDemandeurSelected ? this.ucEtatTransmissionRihnDemand : null);

                    }
                    else
                    {
                        // This branch is reached when either RIHN side is selected but the grouped
                        // RIHN archive is missing. No RIHN send happens, and neither RIHN status
                        // control is passed to EnvoiTransmission.
                        FlexibleMessageBox.Show("Générer d'abord le fichier d'import 'RIHN Producteur' avec le bouton 'Constituer fichier'", "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    // The counter advances whether or not the family was sent. A skipped family
                    // still uses up its position. For example, with RIHN and Lactarium selected
                    // and the RIHN archive missing, Lactarium is still sent as 2 of 2.
                    counter++;
                }

                // Each block below follows the RIHN pattern with a single status control. The
                // second status argument is always null, since only RIHN has two sides.
                if (McoInfos.Fichsup.LactariumSelected)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupLacGZip))
                    {
                        this.GererAccessibiliteUC(false);
                        fichiers.Clear();
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsLacGlobal);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsLacGlobalCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsLacGlobalXml);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsLacGlobalJson);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsLacDetailCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsLacAgregDetailCsv);
                        // Arguments: progress position and total, subcategory, process type and
                        // type code for the family, grouped gzip to send, original zip, report
                        // list and the status control that shows the result.
                        await this.EnvoiTransmission(counter, nbTotal, SousCategories.LACTARIUM, MCO.ProcessType.FichSup, MCO.CodeTypeProcessFsLac, McoInfos.Fichsup.FichierRegroupLacGZip, McoInfos.Fichsup.FichierOrigineLacZip, fichiers, this.ucEtatTransmissionLac, null);
                    }
                    else
                    {
                        FlexibleMessageBox.Show("Générer d'abord le fichier d'import 'Lactarium' avec le bouton 'Constituer fichier'", "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    // Incremented outside the existence check for the same reason as for RIHN, so
                    // the numbering of later families does not depend on earlier files being
                    // present.
                    counter++;
                }

                if (McoInfos.Fichsup.PpcoSelected)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupPpcoGZip))
                    {
                        this.GererAccessibiliteUC(false);
                        fichiers.Clear();
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsPpcoGlobal);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsPpcoGlobalCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsPpcoGlobalXml);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsPpcoGlobalJson);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsPpcoDetailCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsPpcoAgregDetailCsv);
                        await this.EnvoiTransmission(counter, nbTotal, SousCategories.PPCO, MCO.ProcessType.FichSup, MCO.CodeTypeProcessFsPpco, McoInfos.Fichsup.FichierRegroupPpcoGZip, McoInfos.Fichsup.FichierOriginePpcoZip, fichiers, this.ucEtatTransmissionPPCO, null);
                    }
                    else
                    {
                        FlexibleMessageBox.Show("Générer d'abord le fichier d'import 'PPCO' avec le bouton 'Constituer fichier'", "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    counter++;
                }

                // SMUR follows the same steps with its own archive, reports, type code and status
                // control.
                if (McoInfos.Fichsup.SmurSelected)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupSmurGZip))
                    {
                        this.GererAccessibiliteUC(false);
                        fichiers.Clear();
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsSmurGlobal);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsSmurGlobalCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsSmurGlobalXml);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsSmurGlobalJson);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsSmurDetailCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsSmurAgregDetailCsv);
                        await this.EnvoiTransmission(counter, nbTotal, SousCategories.SMUR, MCO.ProcessType.FichSup, MCO.CodeTypeProcessFsSmur, McoInfos.Fichsup.FichierRegroupSmurGZip, McoInfos.Fichsup.FichierOrigineSmurZip, fichiers, this.ucEtatTransmissionSMUR, null);
                    }
                    else
                    {
                        FlexibleMessageBox.Show("Générer d'abord le fichier d'import 'SMUR' avec le bouton 'Constituer fichier'", "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    counter++;
                }

                if (McoInfos.Fichsup.UsmpSelected)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupUsmpGZip))
                    {
                        this.GererAccessibiliteUC(false);
                        fichiers.Clear();
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsUsmpGlobal);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsUsmpGlobalCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsUsmpGlobalXml);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsUsmpGlobalJson);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsUsmpDetailCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsUsmpAgregDetailCsv);
                        await this.EnvoiTransmission(counter, nbTotal, SousCategories.USMP, MCO.ProcessType.FichSup, MCO.CodeTypeProcessFsUsmp, McoInfos.Fichsup.FichierRegroupUsmpGZip, McoInfos.Fichsup.FichierOrigineUsmpZip, fichiers, this.ucEtatTransmissionUSMP, null);
                    }
                    else
                    {
                        FlexibleMessageBox.Show("Générer d'abord le fichier d'import 'USMP' avec le bouton 'Constituer fichier'", "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    counter++;
                }

                // The PCR block passes the PCR_TAG status control, which matches the PCR_TAG
                // import control refreshed earlier.
                if (McoInfos.Fichsup.PcrSelected)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupPcrGZip))
                    {
                        this.GererAccessibiliteUC(false);
                        fichiers.Clear();
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsPcrGlobal);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsPcrGlobalCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsPcrGlobalXml);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsPcrGlobalJson);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsPcrDetailCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsPcrAgregDetailCsv);
                        await this.EnvoiTransmission(counter, nbTotal, SousCategories.PCR, MCO.ProcessType.FichSup, MCO.CodeTypeProcessFsPcr, McoInfos.Fichsup.FichierRegroupPcrGZip, McoInfos.Fichsup.FichierOriginePcrZip, fichiers, this.ucEtatTransmissionPCR_TAG, null);
                    }
                    else
                    {
                        FlexibleMessageBox.Show("Générer d'abord le fichier d'import 'Pcr' avec le bouton 'Constituer fichier'", "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    counter++;
                }

                if (McoInfos.Fichsup.VaccinSelected)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupVaccinGZip))
                    {
                        this.GererAccessibiliteUC(false);
                        fichiers.Clear();
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsVaccinGlobal);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsVaccinGlobalCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsVaccinGlobalXml);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsVaccinGlobalJson);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsVaccinDetailCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsVaccinAgregDetailCsv);
                        await this.EnvoiTransmission(counter, nbTotal, SousCategories.VACCIN, MCO.ProcessType.FichSup, MCO.CodeTypeProcessFsVaccin, McoInfos.Fichsup.FichierRegroupVaccinGZip, McoInfos.Fichsup.FichierOrigineVaccinZip, fichiers, this.ucEtatTransmissionVaccin, null);
                    }
                    else
                    {
                        FlexibleMessageBox.Show("Générer d'abord le fichier d'import 'Vaccin' avec le bouton 'Constituer fichier'", "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    counter++;
                }
                // MonkeyPox is the last family in the order. When every family is selected and
                // present, it is sent with counter equal to nbTotal, for example 8 of 8.
                if (McoInfos.Fichsup.MonkeyPoxSelected)
                {
                    if (File.Exists(McoInfos.Fichsup.FichierRegroupMonkeyPoxGZip))
                    {
                        this.GererAccessibiliteUC(false);
                        fichiers.Clear();
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobal);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalXml);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsMonkeyPoxGlobalJson);
                    fichiers.Add(McoInfos.Fichsup.FichierRapportFsMonkeyPoxDetailCsv);
                        fichiers.Add(McoInfos.Fichsup.FichierRapportFsMonkeyPoxAgregDetailCsv);
                        await this.EnvoiTransmission(counter, nbTotal, SousCategories.MONKEYPOX, MCO.ProcessType.FichSup, MCO.CodeTypeProcessFsMonkeyPox, McoInfos.Fichsup.FichierRegroupMonkeyPoxGZip, McoInfos.Fichsup.FichierOrigineMonkeyPoxZip, fichiers, this.ucEtatTransmissionMonkeyPox, null);
                    }
                    else
                    {
                        FlexibleMessageBox.Show("Générer d'abord le fichier d'import 'MonkeyPox' avec le bouton 'Constituer fichier'", "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    counter++;
                }

                // Reached after every selected family has been handled, including families skipped
                // because their archive was missing. The status controls are reloaded once at the
                // end rather than after each family.
                await this.RefreshEtatsTransmissions();
            }
        }
    }
}

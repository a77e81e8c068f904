#pragma warning disable IDE0051
namespace DruidesClient.UI.UC
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    using DruidesClient.Models;
    using DruidesClient.Services;

    using JR.Utils.GUI.Forms;

    using Cst = DruidesClient.Models.Cst;
    using FichsupOqn = DruidesClient.Models.McoInfos.FichsupOqn;

    public partial class ucMcoFichsupOqn : UserControl
    {
        /// <summary>
        /// Click envoi des fichiers.
        /// </summary>
        /// <param name="sender">objet emetteur.</param>
        /// <param name="e">parametre evenement.</param>
        private async void BtnEnvoyer_Click(object sender, EventArgs e)
        {
            // Removes error markers left by an earlier click, so only problems from this attempt
            // stay visible.
            this.errorProvider.Clear();
            List<string> listNomFichiersZip;
            // When ValiderParamRep returns false the handler ends here, with no counting, no
            // sending and no refresh of the transmission states.
            if (DruidesInfosSrv.ValiderParamRep(true, true, false, false))
            {
                // All six import controls go through MajVariableFichSup before any FichsupOqn flag
                // is read below, so the counting and branching come after these calls.
                this.MajVariableFichSup(this.ucImportFichierRihnProd, this.ucImportFichierRihnProd.NomFichier);
                this.MajVariableFichSup(this.ucImportFichierRihnDemand, this.ucImportFichierRihnDemand.NomFichier);
                this.MajVariableFichSup(this.ucImportFichierPpco, this.ucImportFichierPpco.NomFichier);
                this.MajVariableFichSup(this.ucImportFichierPCR_TAG, this.ucImportFichierPCR_TAG.NomFichier);
                this.MajVariableFichSup(this.ucImportFichierVaccin, this.ucImportFichierVaccin.NomFichier);
                this.MajVariableFichSup(this.ucImportFichierMonkeyPox, this.ucImportFichierMonkeyPox.NomFichier);

                // numFichier is the 1-based position of the category now being sent and nbFichiers
                // is the total; both go to every chain call so each run knows where it stands.
                int numFichier = 1;
                int nbFichiers = 0;
                // Producer and requester RIHN count as one, because they share one grouped archive
                // and a single chain call.
                if (FichsupOqn.RihnDemandeurSelected || FichsupOqn.RihnProducteurSelected)
                {
                    nbFichiers++;
                }

                if (FichsupOqn.CesSelected)
                {
                    nbFichiers++;
                }

                if (FichsupOqn.PpcoSelected)
                {
                    nbFichiers++;
                }

                if (FichsupOqn.PcrSelected)
                {
                    nbFichiers++;
                }

                if (FichsupOqn.VaccinSelected)
                {
                    nbFichiers++;
                }

                if (FichsupOqn.MonkeyPoxSelected)
                {
                    nbFichiers++;
                }

                // With nothing selected, every import control gets the same error and the handler
                // returns before any control is disabled or any state is refreshed.
                if (nbFichiers == 0)
                {
                    this.errorProvider.SetError(this.ucImportFichierRihnProd, Cst.Ressources.ErreurSaisieParametre);
                    this.errorProvider.SetError(this.ucImportFichierRihnDemand, Cst.Ressources.ErreurSaisieParametre);
                    this.errorProvider.SetError(this.ucImportFichierPpco, Cst.Ressources.ErreurSaisieParametre);
                    this.errorProvider.SetError(this.ucImportFichierPCR_TAG, Cst.Ressources.ErreurSaisieParametre);
                    this.errorProvider.SetError(this.ucImportFichierVaccin, Cst.Ressources.ErreurSaisieParametre);
                    this.errorProvider.SetError(this.ucImportFichierMonkeyPox, Cst.Ressources.ErreurSaisieParametre);

                    return;
                }

                bool flagEnvoiOk;

                // Example: RIHN requester and PCR selected gives nbFichiers 2, so RIHN runs as 1
                // of 2 and PCR as 2 of 2.
                if (FichsupOqn.RihnDemandeurSelected || FichsupOqn.RihnProducteurSelected)
                {
                    // The grouped gzip archive must already exist; without it the user is asked to
                    // generate the grouping and this category sends nothing.
                    if (File.Exists(FichsupOqn.FichierRegroupRihnGZip))
                    {
                        // GererAccessibiliteUC(false) is called only on the path that actually
                        // sends, not when the archive is missing.
                        this.GererAccessibiliteUC(false);

                        // These report files travel with the grouped archive. Their order is the
                        // order in which they are handed to the transmission.
                        listNomFichiersZip = new List<string>
                        {
                            FichsupOqn.FichierRapportFsOqnRihnGlobal,
                            FichsupOqn.FichierRapportFsOqnRihnGlobalCsv,
                            FichsupOqn.FichierRapportFsOqnRihnGlobalXml,
                            FichsupOqn.FichierRapportFsOqnRihnGlobalJson,
                            FichsupOqn.FichierRapportFsOqnRihnDetailCsv,
                            FichsupOqn.FichierRapportFsOqnRihnAgregDetailCsv,
                        };

                        // Each RIHN transmission-state control is passed only when its side is
                        // selected, and null otherwise. The call also gets the grouped archive,
                        // the original zip and the report list, and its result lands in
                        // flagEnvoiOk.
                        flagEnvoiOk = await this.ExecuteChaineCompleteMcoFichsupOnAsync(numFichier, nbFichiers, SousCategories.RIHN, Cst.MCO.ProcessType.FichSupOqn, Cst.MCO.CodeTypeProcessFsRihn, FichsupOqn.RihnProducteurSelected ? this.ucEtatTransmissionRihnProd : null, FichsupOqn.RihnDemandeurSelected ? this.ucEtatTransmissionRihnDemand : null, FichsupOqn.FichierRegroupRihnGZip, FichsupOqn.FichierOrigineRihnZip, listNomFichiersZip);
                    }
                    else
                    {
                        _ = FlexibleMessageBox.Show(
                            Cst.Ressources.DemnderGenererFichierRegroupement,
                            Cst.Ressources.EnvoiFichiersMCO,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }

                    // The counter moves on even when the archive was missing, so later categories
                    // keep positions that match nbFichiers: if RIHN is skipped, PCR is still 2 of
                    // 2.
                    numFichier = numFichier + 1;
                }

                // PPCO and the categories after it follow the RIHN pattern with their own archive,
                // original zip and six reports, passing one transmission-state control and null
                // for the second.
                if (FichsupOqn.PpcoSelected)
                {
                    if (File.Exists(FichsupOqn.FichierRegroupPpcoGZip))
                    {
                        this.GererAccessibiliteUC(false);

                        listNomFichiersZip = new List<string>
                        {
                            FichsupOqn.FichierRapportFsOqnPpcoGlobal,
                            FichsupOqn.FichierRapportFsOqnPpcoGlobalCsv,
                            FichsupOqn.FichierRapportFsOqnPpcoGlobalXml,
                            FichsupOqn.FichierRapportFsOqnPpcoGlobalJson,
                            FichsupOqn.FichierRapportFsOqnPpcoDetailCsv,
                            FichsupOqn.FichierRapportFsOqnPpcoAgregDetailCsv,
                        };

                        // PPCO uses its own process code, CodeTypeProcessFsPpco, so the chain can
                        // tell this run from the RIHN one.
                        flagEnvoiOk = await this.ExecuteChaineCompleteMcoFichsupOnAsync(numFichier, nbFichiers, SousCategories.PPCO, Cst.MCO.ProcessType.FichSupOqn, Cst.MCO.CodeTypeProcessFsPpco, this.ucEtatTransmissionPPCO, null, FichsupOqn.FichierRegroupPpcoGZip, FichsupOqn.FichierOriginePpcoZip, listNomFichiersZip);
                    }
                    else
                    {
                        _ = FlexibleMessageBox.Show(
                            Cst.Ressources.DemnderGenererFichierRegroupement,
                            Cst.Ressources.EnvoiFichiersMCO,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }

                    numFichier = numFichier + 1;
                }

                // PCR is checked after PPCO, so with RIHN and PPCO also selected it runs as 3 of
                // 3.
                if (FichsupOqn.PcrSelected)
                {
                    if (File.Exists(FichsupOqn.FichierRegroupPcrGZip))
                    {
                        this.GererAccessibiliteUC(false);

                        listNomFichiersZip = new List<string>
                        {
                            FichsupOqn.FichierRapportFsOqnPcrGlobal,
                            FichsupOqn.FichierRapportFsOqnPcrGlobalCsv,
                            FichsupOqn.FichierRapportFsOqnPcrGlobalXml,
                            FichsupOqn.FichierRapportFsOqnPcrGlobalJson,
                            FichsupOqn.FichierRapportFsOqnPcrDetailCsv,
                            FichsupOqn.FichierRapportFsOqnPcrAgregDetailCsv,
                        };

                        // The PCR run shows its state in ucEtatTransmissionPCR_TAG, the display
                        // paired with the PCR_TAG import control.
                        flagEnvoiOk = await this.ExecuteChaineCompleteMcoFichsupOnAsync(numFichier, nbFichiers, SousCategories.PCR, Cst.MCO.ProcessType.FichSupOqn, Cst.MCO.CodeTypeProcessFsPcr, this.ucEtatTransmissionPCR_TAG, null, FichsupOqn.FichierRegroupPcrGZip, FichsupOqn.FichierOriginePcrZip, listNomFichiersZip);
                    }
                    else
                    {
                        _ = FlexibleMessageBox.Show(
                            Cst.Ressources.DemnderGenererFichierRegroupement,
                            Cst.Ressources.EnvoiFichiersMCO,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }

                    numFichier = numFichier + 1;
                }

                // VACCIN follows the same steps; a missing archive here shows the same grouping
                // message and does not stop MONKEYPOX.
                if (FichsupOqn.VaccinSelected)
                {
                    if (File.Exists(FichsupOqn.FichierRegroupVaccinGZip))
                    {
                        this.GererAccessibiliteUC(false);

                        listNomFichiersZip = new List<string>
                        {
                            FichsupOqn.FichierRapportFsOqnVaccinGlobal,
                            FichsupOqn.FichierRapportFsOqnVaccinGlobalCsv,
                            FichsupOqn.FichierRapportFsOqnVaccinGlobalXml,
                            FichsupOqn.FichierRapportFsOqnVaccinGlobalJson,
                            FichsupOqn.FichierRapportFsOqnVaccinDetailCsv,
                            FichsupOqn.FichierRapportFsOqnVaccinAgregDetailCsv,
                        };

                        // The awaited call finishes before the MONKEYPOX branch is tested, so two
                        // sends never overlap.
                        flagEnvoiOk = await this.ExecuteChaineCompleteMcoFichsupOnAsync(numFichier, nbFichiers, SousCategories.VACCIN, Cst.MCO.ProcessType.FichSupOqn, Cst.MCO.CodeTypeProcessFsVaccin, this.ucEtatTransmissionVaccin, null, FichsupOqn.FichierRegroupVaccinGZip, FichsupOqn.FichierOrigineVaccinZip, listNomFichiersZip);
                    }
                    else
                    {
                        _ = FlexibleMessageBox.Show(
                            Cst.Ressources.DemnderGenererFichierRegroupement,
                            Cst.Ressources.EnvoiFichiersMCO,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }

                    numFichier = numFichier + 1;
                }

                // MONKEYPOX is last in order, so when selected it always receives numFichier equal
                // to nbFichiers, as long as CES is not selected.
                if (FichsupOqn.MonkeyPoxSelected)
                {
                    if (File.Exists(FichsupOqn.FichierRegroupMonkeyPoxGZip))
                    {
                        this.GererAccessibiliteUC(false);

                        listNomFichiersZip = new List<string>
                        {
                            FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobal,
                            FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalCsv,
                            FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalXml,
                            FichsupOqn.FichierRapportFsOqnMonkeyPoxGlobalJson,
                            FichsupOqn.FichierRapportFsOqnMonkeyPoxDetailCsv,
                            FichsupOqn.FichierRapportFsOqnMonkeyPoxAgregDetailCsv,
                        };

                        flagEnvoiOk = await this.ExecuteChaineCompleteMcoFichsupOnAsync(numFichier, nbFichiers, SousCategories.MONKEYPOX, Cst.MCO.ProcessType.FichSupOqn, Cst.MCO.CodeTypeProcessFsMonkeyPox, this.ucEtatTransmissionMonkeyPox, null, FichsupOqn.FichierRegroupMonkeyPoxGZip, FichsupOqn.FichierOrigineMonkeyPoxZip, listNomFichiersZip);
                    }
                    else
                    {
                        _ = FlexibleMessageBox.Show(
                            Cst.Ressources.DemnderGenererFichierRegroupement,
                            Cst.Ressources.EnvoiFichiersMCO,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                    }

                    // This increment is never read again, but it keeps the counter consistent with
                    // the other branches.
                    numFichier = numFichier + 1;
                }

                // Runs once after every category, whether each was sent or skipped, so all status
                // displays reload together.
                await this.RefreshEtatsTransmissions();
            }
        }

        /// <summary>
        /// Click traitement des fichiers.
        /// </summary>
        /// <param name="sender">objet emetteur.</param>
        /// <param name="e">parametre evenement.</param>
        private async void BtnTraiter_Click(object sender, EventArgs e)
        {
            // Unlike sending, processing has no ValiderParamRep check and starts from the
            // selection alone.
            this.errorProvider.Clear();

            // The same six MajVariableFichSup calls as for sending come first, so the flags are
            // read only after them.
            this.MajVariableFichSup(this.ucImportFichierRihnProd, this.ucImportFichierRihnProd.NomFichier);
            this.MajVariableFichSup(this.ucImportFichierRihnDemand, this.ucImportFichierRihnDemand.NomFichier);
            this.MajVariableFichSup(this.ucImportFichierPpco, this.ucImportFichierPpco.NomFichier);
            this.MajVariableFichSup(this.ucImportFichierPCR_TAG, this.ucImportFichierPCR_TAG.NomFichier);
            this.MajVariableFichSup(this.ucImportFichierVaccin, this.ucImportFichierVaccin.NomFichier);
            this.MajVariableFichSup(this.ucImportFichierMonkeyPox, this.ucImportFichierMonkeyPox.NomFichier);

            // The count follows the same rules as for sending, with both RIHN sides counting as
            // one.
            int nbFichiers = 0;

            if (FichsupOqn.RihnDemandeurSelected || FichsupOqn.RihnProducteurSelected)
            {
                nbFichiers++;
            }

            if (FichsupOqn.CesSelected)
            {
                nbFichiers++;
            }

            if (FichsupOqn.PpcoSelected)
            {
                nbFichiers++;
            }

            if (FichsupOqn.PcrSelected)
            {
                nbFichiers++;
            }

            if (FichsupOqn.VaccinSelected)
            {
                nbFichiers++;
            }

            if (FichsupOqn.MonkeyPoxSelected)
            {
                nbFichiers++;
            }

            // Same empty-selection guard as for sending: all six controls are flagged and nothing
            // is processed or refreshed.
            if (nbFichiers == 0)
            {
                this.errorProvider.SetError(this.ucImportFichierRihnProd, Cst.Ressources.ErreurSaisieParametre);
                this.errorProvider.SetError(this.ucImportFichierRihnDemand, Cst.Ressources.ErreurSaisieParametre);
                this.errorProvider.SetError(this.ucImportFichierPpco, Cst.Ressources.ErreurSaisieParametre);
                this.errorProvider.SetError(this.ucImportFichierPCR_TAG, Cst.Ressources.ErreurSaisieParametre);
                this.errorProvider.SetError(this.ucImportFichierVaccin, Cst.Ressources.ErreurSaisieParametre);
                this.errorProvider.SetError(this.ucImportFichierMonkeyPox, Cst.Ressources.ErreurSaisieParametre);

                return;
            }

            // Set after the guard here, but it plays the same 1-based role as in the send handler.
            int numFichier = 1;

            // Processing checks no archive on disk; each selected category goes straight to
            // ExecuteChaineEnTacheDeFondAsync with DruidesInfos.FinessPmsi.
            if (FichsupOqn.RihnDemandeurSelected || FichsupOqn.RihnProducteurSelected)
            {
                // Awaiting each call means the next category's chain starts only after this one
                // returns, which keeps the numFichier order.
                await this.ExecuteChaineEnTacheDeFondAsync(numFichier, nbFichiers, SousCategories.RIHN, Cst.MCO.ProcessType.FichSupOqn, Cst.MCO.CodeTypeProcessFsRihn, DruidesInfos.FinessPmsi);
                numFichier = numFichier + 1;
            }

            if (FichsupOqn.PpcoSelected)
            {
                // PPCO gets the next position whether or not RIHN ran, for example 1 of 1 when it
                // is the only selection.
                await this.ExecuteChaineEnTacheDeFondAsync(numFichier, nbFichiers, SousCategories.PPCO, Cst.MCO.ProcessType.FichSupOqn, Cst.MCO.CodeTypeProcessFsPpco, DruidesInfos.FinessPmsi);
                numFichier = numFichier + 1;
            }

            if (FichsupOqn.PcrSelected)
            {
                // PCR uses CodeTypeProcessFsPcr and the shared FichSupOqn process type, like the
                // other categories.
                await this.ExecuteChaineEnTacheDeFondAsync(numFichier, nbFichiers, SousCategories.PCR, Cst.MCO.ProcessType.FichSupOqn, Cst.MCO.CodeTypeProcessFsPcr, DruidesInfos.FinessPmsi);
                numFichier = numFichier + 1;
            }

            if (FichsupOqn.VaccinSelected)
            {
                // VACCIN is processed fourth in order and still counts from the positions already
                // used above.
                await this.ExecuteChaineEnTacheDeFondAsync(numFichier, nbFichiers, SousCategories.VACCIN, Cst.MCO.ProcessType.FichSupOqn, Cst.MCO.CodeTypeProcessFsVaccin, DruidesInfos.FinessPmsi);
                numFichier = numFichier + 1;
            }

            if (FichsupOqn.MonkeyPoxSelected)
            {
                // MONKEYPOX closes the sequence; with all five categories selected it runs as 5 of
                // 5.
                await this.ExecuteChaineEnTacheDeFondAsync(numFichier, nbFichiers, SousCategories.MONKEYPOX, Cst.MCO.ProcessType.FichSupOqn, Cst.MCO.CodeTypeProcessFsMonkeyPox, DruidesInfos.FinessPmsi);
                numFichier = numFichier + 1;
            }

            // The refresh comes after the last awaited chain, so the displayed states include
            // every category processed by this click.
            await this.RefreshEtatsTransmissions();
        }
    }
}

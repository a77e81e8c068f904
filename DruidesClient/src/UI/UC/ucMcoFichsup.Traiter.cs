/*
 * Handles the button that processes the supplementary files selected across nine import controls.
 * It first passes each control its file name, then reads the selection flags in
 * Models.McoInfos.Fichsup to count how many processing steps will run. If none is selected, an
 * error is shown on every control and nothing is sent. Otherwise each selected type is processed
 * by TraiterEtapeAsync in a fixed order, awaiting each step before starting the next, and the
 * transmission states are refreshed at the end.
 */
using AutoUpdaterDotNET;
using DruidesClient.Common;
using DruidesClient.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;
using static System.Net.Mime.MediaTypeNames;
using Application = System.Windows.Forms.Application;
using DataTable = System.Data.DataTable;
using Task = System.Threading.Tasks.Task;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup : UserControl
    {
        /// <summary>
        /// Because the handler is async void, an exception thrown by any awaited step goes back to
        /// the UI thread. That exception also ends the run, so later types and the final refresh
        /// are skipped.
        /// </summary>
        private async void btnMcoFichsupTraiterFichier_Click(object sender, EventArgs e)
        {
            // Error icons left by an earlier click are removed first, so only a fresh empty
            // selection can show them again.
            errorProvider.Clear();

            // These calls run before any selection flag is read below, so the count and the steps
            // use whatever state they leave.
            MajVariableFichSup(this.ucImportFichierRihnProd, ucImportFichierRihnProd.NomFichier);
            MajVariableFichSup(this.ucImportFichierRihnDemand, ucImportFichierRihnDemand.NomFichier);
            MajVariableFichSup(this.ucImportFichierLac, ucImportFichierLac.NomFichier);
            MajVariableFichSup(this.ucImportFichierPpco, ucImportFichierPpco.NomFichier);
            MajVariableFichSup(this.ucImportFichierSmur, ucImportFichierSmur.NomFichier);
            MajVariableFichSup(this.ucImportFichierUsmp, ucImportFichierUsmp.NomFichier);
            MajVariableFichSup(this.ucImportFichierPCR_TAG, ucImportFichierPCR_TAG.NomFichier);
            MajVariableFichSup(this.ucImportFichierVaccin, ucImportFichierVaccin.NomFichier);
            MajVariableFichSup(this.ucImportFichierMonkeyPox, ucImportFichierMonkeyPox.NomFichier);

            // This is the 1-based position of the current step. It is passed with nbFileTraitement
            // to each TraiterEtapeAsync call and goes up only after a type is processed. For example, with
            // LAC and SMUR selected, LAC gets 1 of 2 and SMUR gets 2 of 2.
            var i = 1;
            // This is the total that TraiterEtapeAsync receives with every step, so it must equal
            // the number of blocks below that will run.
            var nbFileTraitement = 0;
            // The two RIHN controls count as a single step, matching the single RIHN call below.
            // For example, RIHN producteur, RIHN demandeur and VACCIN all selected give a total of
            // 2, not 3.
            if (Models.McoInfos.Fichsup.RihnDemandeurSelected || Models.McoInfos.Fichsup.RihnProducteurSelected)
                ++nbFileTraitement;
            if (Models.McoInfos.Fichsup.LactariumSelected)
                ++nbFileTraitement;
            if (Models.McoInfos.Fichsup.PpcoSelected)
                ++nbFileTraitement;
            if (Models.McoInfos.Fichsup.SmurSelected)
                ++nbFileTraitement;
            if (Models.McoInfos.Fichsup.UsmpSelected)
                ++nbFileTraitement;
            if (Models.McoInfos.Fichsup.PcrSelected)
                nbFileTraitement++;
            if (Models.McoInfos.Fichsup.VaccinSelected)
                nbFileTraitement++;
            if (Models.McoInfos.Fichsup.MonkeyPoxSelected)
                nbFileTraitement++;

            // With nothing selected, every control gets the same message and the method returns
            // before any processing or refresh.
            if (nbFileTraitement == 0)
            {
                errorProvider.SetError(ucImportFichierRihnProd, Properties.Resources.SFfichierNonValide);
                errorProvider.SetError(ucImportFichierRihnDemand, Properties.Resources.SFfichierNonValide);
                errorProvider.SetError(ucImportFichierLac, Properties.Resources.SFfichierNonValide);
                errorProvider.SetError(ucImportFichierPpco, Properties.Resources.SFfichierNonValide);
                errorProvider.SetError(ucImportFichierSmur, Properties.Resources.SFfichierNonValide);
                errorProvider.SetError(ucImportFichierUsmp, Properties.Resources.SFfichierNonValide);
                errorProvider.SetError(ucImportFichierPCR_TAG, Properties.Resources.SFfichierNonValide);
                errorProvider.SetError(ucImportFichierVaccin, Properties.Resources.SFfichierNonValide);
                errorProvider.SetError(ucImportFichierMonkeyPox, Properties.Resources.SFfichierNonValide);
                return;
            }

            // RIHN runs once whether one or both of its files are selected, under the code
            // CodeTypeProcessFsRihn.
            if (Models.McoInfos.Fichsup.RihnDemandeurSelected || Models.McoInfos.Fichsup.RihnProducteurSelected)
            {
                // Every step passes the same process type and FinessPmsi. Only the subcategory and
                // the type code change from one step to the next.
                await TraiterEtapeAsync(i, nbFileTraitement, Models.SousCategories.RIHN, Models.Cst.MCO.ProcessType.FichSup, Models.Cst.MCO.CodeTypeProcessFsRihn, Models.DruidesInfos.FinessPmsi);
                ++i;
            }

            // The order of these blocks sets the step numbers shown. With RIHN, LAC and SMUR
            // selected, they get 1, 2 and 3 of 3 in that order.
            if (Models.McoInfos.Fichsup.LactariumSelected)
            {
                await TraiterEtapeAsync(i, nbFileTraitement, Models.SousCategories.LACTARIUM, Models.Cst.MCO.ProcessType.FichSup, Models.Cst.MCO.CodeTypeProcessFsLac, Models.DruidesInfos.FinessPmsi);
                ++i;
            }

            if (Models.McoInfos.Fichsup.PpcoSelected)
            {
                await TraiterEtapeAsync(i, nbFileTraitement, Models.SousCategories.PPCO, Models.Cst.MCO.ProcessType.FichSup, Models.Cst.MCO.CodeTypeProcessFsPpco, Models.DruidesInfos.FinessPmsi);
                ++i;
            }

            if (Models.McoInfos.Fichsup.SmurSelected)
            {
                await TraiterEtapeAsync(i, nbFileTraitement, Models.SousCategories.SMUR, Models.Cst.MCO.ProcessType.FichSup, Models.Cst.MCO.CodeTypeProcessFsSmur, Models.DruidesInfos.FinessPmsi);
                ++i;
            }

            if (Models.McoInfos.Fichsup.UsmpSelected)
            {
                await TraiterEtapeAsync(i, nbFileTraitement, Models.SousCategories.USMP, Models.Cst.MCO.ProcessType.FichSup, Models.Cst.MCO.CodeTypeProcessFsUsmp, Models.DruidesInfos.FinessPmsi);
                ++i;
            }

            if (Models.McoInfos.Fichsup.PcrSelected)
            {
                await TraiterEtapeAsync(i, nbFileTraitement, Models.SousCategories.PCR, Models.Cst.MCO.ProcessType.FichSup, Models.Cst.MCO.CodeTypeProcessFsPcr, Models.DruidesInfos.FinessPmsi);
                ++i;
            }

            if (Models.McoInfos.Fichsup.VaccinSelected)
            {
                await TraiterEtapeAsync(i, nbFileTraitement, Models.SousCategories.VACCIN, Models.Cst.MCO.ProcessType.FichSup, Models.Cst.MCO.CodeTypeProcessFsVaccin, Models.DruidesInfos.FinessPmsi);
                ++i;
            }

            // MONKEYPOX is last, so when it is selected its position always equals
            // nbFileTraitement.
            if (Models.McoInfos.Fichsup.MonkeyPoxSelected)
            {
                await TraiterEtapeAsync(i, nbFileTraitement, Models.SousCategories.MONKEYPOX, Models.Cst.MCO.ProcessType.FichSup, Models.Cst.MCO.CodeTypeProcessFsMonkeyPox, Models.DruidesInfos.FinessPmsi);
                ++i;
            }

            // This is reached only after every selected step has finished without throwing. It is
            // never reached on the empty selection path, because that path returns early.
            await RefreshEtatsTransmissions();
        }

    }
}

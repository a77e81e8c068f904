/*
 * Handles the user actions of the OQN supplementary-file control and builds the source archives.
 * The Edit button opens a modal editor chosen by file type. When that editor yields an export
 * file, the import control switches to it and saves the new name. CreerArchiveOrigine later reads
 * the paths held in the import controls' txtFichierImport boxes and zips them into the
 * subcategory's archive path from McoInfos.FichsupOqn. The report buttons only forward their type
 * to RecupererNomFichierRapport, and the state button opens a modal status form listing the five
 * OQN processes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Models;
using McoCst = DruidesClient.Models.Cst.MCO;
using DruidesClient.Services;
using SharedMedMcoDgf;
using SharedTransMcoDgf;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsupOqn : UserControl
    {
        #region Bouton Edit : Saisie formulaire

        /// <summary>
        /// Saisie manuelle des données du FICHSUP 
        /// </summary>
        protected void ucImportFichier_btnEditClick(object sender, EventArgs e)
        {
            // The sender is cast directly, so this handler must only be wired to ucImportFichier
            // events; any other sender throws InvalidCastException before anything else runs.
            var ucImp = (ucImportFichier)sender;

            // Validation des paramètres du référentiel
            if (!DruidesInfosSrv.ValiderParamRep(true, false, false, false))
                return;

            // Every handled case follows the same sequence: build the editor with the control's
            // current file name, mark it with Statuts.OQN, show it modally, then adopt its export
            // if there is one.
            switch (ucImp.TypeFichier)
            {
                case TypeFichier.RIHNPROD:
                    {
                        var editeur = new RIHN_ProdUI(ucImp.NomFichier);
                        editeur.statut = Statuts.OQN;
                        editeur.ShowDialog();
                        // A null or empty FichierExport after the dialog closes ends this case
                        // with the check box, file name and error text left as they were.
                        if (String.IsNullOrEmpty(editeur.FichierExport))
                            break;
                        // The steps run in a fixed order: tick the file, replace NomFichier with
                        // the exported path, clear any validation error on the control, then
                        // persist. Saving last means EnregitrerFichierImport stores the exported
                        // path rather than the previous one.
                        ucImp.cbFic.Checked = true;
                        ucImp.NomFichier = editeur.FichierExport;
                        errorProvider.SetError(ucImp, "");
                        ucImp.EnregitrerFichierImport();
                        break;
                    }
                // Same sequence as RIHNPROD, using the demand editor.
                case TypeFichier.RIHNDEMAND:
                    { var editeur = new RIHN_DemandUI(ucImp.NomFichier); editeur.statut = Statuts.OQN; editeur.ShowDialog();
                        if (String.IsNullOrEmpty(editeur.FichierExport))
                            break;
                        ucImp.cbFic.Checked = true;
                        ucImp.NomFichier = editeur.FichierExport;
                        errorProvider.SetError(ucImp, "");
                        ucImp.EnregitrerFichierImport();
                        break; }
                // Same sequence, with the PPCO editor.
                case TypeFichier.PPCO:
                    {
                        var editeur = new PPCO_UI(ucImp.NomFichier);
                        editeur.statut = Statuts.OQN;
                        editeur.ShowDialog();
                        if (String.IsNullOrEmpty(editeur.FichierExport))
                            break;
                        ucImp.cbFic.Checked = true;
                        ucImp.NomFichier = editeur.FichierExport;
                        errorProvider.SetError(ucImp, "");
                        ucImp.EnregitrerFichierImport();
                        break;
                    }
                // Same sequence, with the PCR_TAG editor.
                case TypeFichier.PCR_TAG:
                    {
                        var editeur = new PCR_TAG_UI(ucImp.NomFichier);
                        editeur.statut = Statuts.OQN;
                        editeur.ShowDialog();
                        if (String.IsNullOrEmpty(editeur.FichierExport))
                            break;
                        ucImp.cbFic.Checked = true;
                        ucImp.NomFichier = editeur.FichierExport;
                        errorProvider.SetError(ucImp, "");
                        ucImp.EnregitrerFichierImport();
                        break;
                    }
                // Same sequence, with the vaccine editor.
                case TypeFichier.VACCIN:
                    {
                        var editeur = new VaccinUI(ucImp.NomFichier);
                        editeur.statut = Statuts.OQN;
                        editeur.ShowDialog();
                        if (String.IsNullOrEmpty(editeur.FichierExport))
                            break;
                        ucImp.cbFic.Checked = true;
                        ucImp.NomFichier = editeur.FichierExport;
                        errorProvider.SetError(ucImp, "");
                        ucImp.EnregitrerFichierImport();
                        break;
                    }
                // Same sequence, with the MonkeyPox editor.
                case TypeFichier.MONKEYPOX:
                    {
                        var editeur = new MonkeyPoxUI(ucImp.NomFichier);
                        editeur.statut = Statuts.OQN;
                        editeur.ShowDialog();
                        if (String.IsNullOrEmpty(editeur.FichierExport))
                            break;
                        ucImp.cbFic.Checked = true;
                        ucImp.NomFichier = editeur.FichierExport;
                        errorProvider.SetError(ucImp, "");
                        ucImp.EnregitrerFichierImport();
                        break;
                    }
                // Any other file type has no editor here, so the click has no effect.
                default:
                    break;
            }
        }

        #endregion

        #region Bouton Edit ou Import : Sélection des fichiers de rapport et chargement dans l'IHM

        /// <summary>
        /// The global-report button passes only the sender's TypeFichier, so its behaviour depends
        /// entirely on RecupererNomFichierRapport.
        /// </summary>
        protected void ucEtatTransmission_btnEditRapportGlobalClick(object sender, EventArgs e)
        {
            var ucRapp = (ucEtatTransmission)sender;
            RecupererNomFichierRapport(ucRapp.TypeFichier);
        }
        /// <summary>
        /// Identical to the global-report handler: the detail button forwards the same TypeFichier
        /// and nothing distinguishes the two clicks.
        /// </summary>
        protected void ucEtatTransmission_btnEditRapportDetailClick(object sender, EventArgs e)
        {
            var ucRapp = (ucEtatTransmission)sender;
            RecupererNomFichierRapport(ucRapp.TypeFichier);
        }

        #endregion

         
        /// <summary>
        /// Création de l'archive ZIP contenant tous les fichiers source (avant traitement d'anonymisation).
        /// </summary>
        public bool CreerArchiveOrigine(SousCategories souscategorie)
        {
            // bResult is never reassigned, so the method returns true whenever no exception
            // occurs; any I/O or ZIP error reaches the caller as an exception instead.
            bool bResult = true;
            string nomfichier = string.Empty;

            try
            {
                // Each subcategory maps to its own archive path and import controls; a subcategory
                // with no case writes nothing and still returns true.
                switch (souscategorie)
                {
                    case SousCategories.RIHN:
                        // Any previous archive is removed first, so the result holds only the
                        // files taken from the current import controls.
                        if (File.Exists(McoInfos.FichsupOqn.FichierOrigineRihnZip))
                            File.Delete(McoInfos.FichsupOqn.FichierOrigineRihnZip);
                        using (FileStream zipToOpen = new FileStream(McoInfos.FichsupOqn.FichierOrigineRihnZip, FileMode.Create)) 
                        {
                            // The ZipArchive is disposed before the FileStream that wraps it; that
                            // nesting lets the archive finish writing its content into the stream
                            // before the file closes.
                            using (var archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create)) // Utiliser l'option Create pour écraser l'archive existante
                            {
                                // RIHN is the only subcategory that combines two sources, and each
                                // is optional. Example: a production path set with an empty demand
                                // box gives a one-entry archive; both empty gives a valid archive
                                // with no entries.
                                if (!String.IsNullOrEmpty(ucImportFichierRihnProd.txtFichierImport.Text))
                                {
                                    // Fichier ZIP : détacher le nom du fichier du chemin d'accès.
                                    nomfichier = Path.GetFileName(ucImportFichierRihnProd.txtFichierImport.Text);
                                    // The entry is named with the bare file name, so the archive
                                    // keeps no folder structure; Fastest favours speed over
                                    // compressed size.
                                    archive.CreateEntryFromFile(ucImportFichierRihnProd.txtFichierImport.Text, nomfichier, CompressionLevel.Fastest);
                                }
                                if (!String.IsNullOrEmpty(ucImportFichierRihnDemand.txtFichierImport.Text))
                                {
                                    // Fichier ZIP : détacher le nom du fichier du chemin d'accès.
                                    nomfichier = Path.GetFileName(ucImportFichierRihnDemand.txtFichierImport.Text);
                                    archive.CreateEntryFromFile(ucImportFichierRihnDemand.txtFichierImport.Text, nomfichier, CompressionLevel.Fastest);
                                }
                            }
                        }
                        break;
                    // For PPCO the single import path is used without an emptiness check; an empty
                    // text makes CreateEntryFromFile throw, and the exception propagates to the
                    // caller.
                    case SousCategories.PPCO:
                        if (File.Exists(McoInfos.FichsupOqn.FichierOriginePpcoZip))
                            File.Delete(McoInfos.FichsupOqn.FichierOriginePpcoZip);
                        using (FileStream zipToOpen = new FileStream(McoInfos.FichsupOqn.FichierOriginePpcoZip, FileMode.Create))
                        {
                            using (var archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create)) // Utiliser l'option Create pour écraser l'archive existante
                            {
                                // Fichier ZIP : détacher le nom du fichier du chemin d'accès.
                                nomfichier = Path.GetFileName(ucImportFichierPpco.txtFichierImport.Text);
                                archive.CreateEntryFromFile(ucImportFichierPpco.txtFichierImport.Text, nomfichier, CompressionLevel.Fastest);
                            }
                        }
                        break;
                    // Same pattern as PPCO, reading the PCR_TAG import control into the PCR
                    // archive.
                    case SousCategories.PCR:
                        if (File.Exists(McoInfos.FichsupOqn.FichierOriginePcrZip))
                            File.Delete(McoInfos.FichsupOqn.FichierOriginePcrZip);
                        using (FileStream zipToOpen = new FileStream(McoInfos.FichsupOqn.FichierOriginePcrZip, FileMode.Create))
                        {
                            using (var archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create)) // Utiliser l'option Create pour écraser l'archive existante
                            {
                                // Fichier ZIP : détacher le nom du fichier du chemin d'accès.
                                nomfichier = Path.GetFileName(ucImportFichierPCR_TAG.txtFichierImport.Text);
                                archive.CreateEntryFromFile(ucImportFichierPCR_TAG.txtFichierImport.Text, nomfichier, CompressionLevel.Fastest);
                            }
                        }
                        break;
                    // Same pattern, reading the vaccine import control into its own archive.
                    case SousCategories.VACCIN:
                        if (File.Exists(McoInfos.FichsupOqn.FichierOrigineVaccinZip))
                            File.Delete(McoInfos.FichsupOqn.FichierOrigineVaccinZip);
                        using (FileStream zipToOpen = new FileStream(McoInfos.FichsupOqn.FichierOrigineVaccinZip, FileMode.Create))
                        {
                            using (var archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create)) // Utiliser l'option Create pour écraser l'archive existante
                            {
                                // Fichier ZIP : détacher le nom du fichier du chemin d'accès.
                                nomfichier = Path.GetFileName(ucImportFichierVaccin.txtFichierImport.Text);
                                archive.CreateEntryFromFile(ucImportFichierVaccin.txtFichierImport.Text, nomfichier, CompressionLevel.Fastest);
                            }
                        }
                        break;
                    // Same pattern, reading the MonkeyPox import control into its own archive.
                    case SousCategories.MONKEYPOX:
                        if (File.Exists(McoInfos.FichsupOqn.FichierOrigineMonkeyPoxZip))
                            File.Delete(McoInfos.FichsupOqn.FichierOrigineMonkeyPoxZip);
                        using (FileStream zipToOpen = new FileStream(McoInfos.FichsupOqn.FichierOrigineMonkeyPoxZip, FileMode.Create))
                        {
                            using (var archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create)) // Utiliser l'option Create pour écraser l'archive existante
                            {
                                // Fichier ZIP : détacher le nom du fichier du chemin d'accès.
                                nomfichier = Path.GetFileName(ucImportFichierMonkeyPox.txtFichierImport.Text);
                                archive.CreateEntryFromFile(ucImportFichierMonkeyPox.txtFichierImport.Text, nomfichier, CompressionLevel.Fastest);
                            }
                        }
                        break;
                    default:
                        break;
                }
                // Reached only after the selected archive, if any, has been fully written and
                // closed by the using blocks.
                return bResult;
            }
            catch (Exception ex)
            {
                // Every exception from deletion, file creation or entry creation is passed on to
                // the caller; nothing is handled locally.
                throw ex;
            }
        }

        #region Actions du Designer GUI

        /// <summary>
        /// Builds the list of processes shown in the modal state form, then opens it.
        /// </summary>
        private void btnEtatePMSI_Click(object sender, EventArgs e)
        {
            // Déclenche la form modale d'état.
            var frmetatePMSI = new EtatePmsiMultipleUI();
            // Définir la liste des éléments à inclure dans l'état.
            var listeFichiers = new List<Tuple<McoCst.ProcessType, string, string>>();
            // Each tuple holds the process type, the process code and the label shown to the user;
            // all five entries share ProcessType.FichSupOqn and differ only by code and label.
            listeFichiers.Add(new Tuple<McoCst.ProcessType, string, string>(McoCst.ProcessType.FichSupOqn, McoCst.CodeTypeProcessFsRihn, "RIHN"));
            listeFichiers.Add(new Tuple<McoCst.ProcessType, string, string>(McoCst.ProcessType.FichSupOqn, McoCst.CodeTypeProcessFsPpco, "PPCO"));
            listeFichiers.Add(new Tuple<McoCst.ProcessType, string, string>(McoCst.ProcessType.FichSupOqn, McoCst.CodeTypeProcessFsPcr, "PCR"));
            listeFichiers.Add(new Tuple<McoCst.ProcessType, string, string>(McoCst.ProcessType.FichSupOqn, McoCst.CodeTypeProcessFsVaccin, "Vaccin/Autotest"));
            // The five entries match the five subcategories that CreerArchiveOrigine handles:
            // RIHN, PPCO, PCR, vaccine and MonkeyPox.
            listeFichiers.Add(new Tuple<McoCst.ProcessType, string, string>(McoCst.ProcessType.FichSupOqn, McoCst.CodeTypeProcessFsMonkeyPox, "Monkey Pox"));
            // Renseigner le tableau d'état.
            frmetatePMSI.LstProcess = listeFichiers;
            // Ouvrir la fiche modale.
            frmetatePMSI.ShowDialog();
        }
        #endregion
    }

}

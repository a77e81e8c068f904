/*
 * This part of the ucMcoRsfOqn user control checks the chosen import paths and packs the selected
 * RSS, UM, RSF and extra files into a zip at McoInfos.RsfOqn.FichierOrigineRsfZip. It also wraps
 * the control, export, InOut, transmit and process actions. Each action first awaits
 * FrmArchiveOrigine.CreerArchive with its TypeAction and calls the matching method on the parent
 * form only when that returns true. Every zip entry name is FinessPmsi, Annee and Periode joined
 * by underscores, followed by a Cst.MCO suffix. GererAccessibiliteUC locks or unlocks the controls
 * around long work.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Models;
using Serilog;

namespace DruidesClient.UI.UC
{
    /// <summary>
    /// user control du mco RSF OQN
    /// </summary>
    public partial class ucMcoRsfOqn : UserControl
    {
        /// <summary>
        /// méthode de validation des fichiers DxpCarTCells
        /// </summary>
        /// <returns>si la validation s'est bien passée</returns>
        private bool ValiderFichiersDatexpCarTCells()
        {
            // The XOR is true when exactly one of the two paths is filled, so that case fails;
            // both empty or both filled passes.
            if (string.IsNullOrEmpty(ucImportFichierDXPCarTCellsPatient.txtFichierImport.Text) ^ string.IsNullOrEmpty(ucImportFichierDXPCarTCellsSuivi.txtFichierImport.Text))
            {
                errorProvider.SetError(ucImportFichierDXPCarTCellsPatient, "Si le fichier :" + ucImportFichierDXPCarTCellsPatient.TitreFichier + " est renseigné, le fichier :" + ucImportFichierDXPCarTCellsSuivi.TitreFichier);
                errorProvider.SetError(ucImportFichierDXPCarTCellsSuivi, "Si le fichier :" + ucImportFichierDXPCarTCellsPatient.TitreFichier + " est renseigné, le fichier :" + ucImportFichierDXPCarTCellsSuivi.TitreFichier);
                return false;
            }
            return true;
        }

        /// <summary>
        /// méthode de validation des fichiers de type directory
        /// </summary>
        /// <param name="uc">user control</param>
        /// <param name="saisieOblig">si obligatoire</param>
        /// <returns>retourne si le répertoire est correct</returns>
        private bool ValiderRepertoire(ucImportFichier uc, bool saisieOblig)
        {
            // An empty path fails here only when saisieOblig is true; an optional empty path falls
            // through and, being empty, also skips the next two checks and returns true.
            if (string.IsNullOrEmpty(uc.txtFichierImport.Text) && saisieOblig)
            {
                errorProvider.SetError(uc, "Le répertoire pour l'import du fichier " + uc.TitreFichier);
                return false;
            }

            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !Directory.Exists(uc.txtFichierImport.Text))
            {
                errorProvider.SetError(uc, "Le répertoire pour l'import du fichier " + uc.TitreFichier + " n'existe pas.");
                return false;
            }

            // GetFiles without a pattern lists only top-level files, so a directory that holds
            // only subfolders is reported as empty.
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && Directory.Exists(uc.txtFichierImport.Text) && Directory.GetFiles(uc.txtFichierImport.Text).Length == 0)
            {
                errorProvider.SetError(uc, "Le répertoire pour l'import du fichier " + uc.TitreFichier + " est vide.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// méthode de création de l'archive original
        /// </summary>
        /// <returns>la réussite de la création du fichier zip</returns>
        public bool CreerArchiveOrigine()
        {
            // succes is never set to false, so the method either returns true or lets an exception
            // escape.
            bool succes = true;
            string entreeName = string.Empty;
            try
            {
                // Any archive left by an earlier action is removed before a new one is written.
                if (File.Exists(McoInfos.RsfOqn.FichierOrigineRsfZip))
                {
                    File.Delete(McoInfos.RsfOqn.FichierOrigineRsfZip);
                }

                // The nested usings dispose the archive before the stream, which writes the zip's
                // central directory, so the file is complete only after this block ends.
                using (var fs = new FileStream(McoInfos.RsfOqn.FichierOrigineRsfZip, FileMode.Create))
                using (var archive = new ZipArchive(fs, ZipArchiveMode.Create))
                {
                    // Optional inputs are added only when their path is non-empty; nothing here
                    // checks that the file exists, so CreateEntryFromFile throws on a bad path and
                    // the exception reaches the catch below.
                    if (!string.IsNullOrEmpty(ucImportFichierRSS.txtFichierImport.Text))
                    {
                        // With FinessPmsi A, Annee B and Periode C the entry name is A_B_C_
                        // followed by the RSS suffix; every entry below follows the same pattern.
                        entreeName = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + Cst.MCO.ExtensionRss;
                        archive.CreateEntryFromFile(ucImportFichierRSS.txtFichierImport.Text, entreeName, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierUM.txtFichierImport.Text))
                    {
                        entreeName = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + Cst.MCO.ExtensionUm;
                        archive.CreateEntryFromFile(ucImportFichierUM.txtFichierImport.Text, entreeName, CompressionLevel.Fastest);
                    }

                    // In multi-FINESS dialysis mode, FichierRsf is treated as a directory, and
                    // each file in it gets a numbered entry compressed with Optimal instead of
                    // Fastest.
                    if (McoInfos.RsfOqn.AssoDialyseMultiFiness)
                    {
                        // The counter starts at 1 and PadLeft(3,'0') turns 1 into 001 and 12 into
                        // 012; from 1000 on the number has four digits. Numbers follow the order
                        // GetFiles returns.
                        int i = 1;
                        foreach (string s in Directory.GetFiles(McoInfos.RsfOqn.FichierRsf))
                        {
                            entreeName = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + i.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionRsfOqn;
                            archive.CreateEntryFromFile(s, entreeName, CompressionLevel.Optimal);
                            i++;
                        }
                    }
                    else
                    {
                        // Otherwise the RSF file is added without an emptiness check, so an empty
                        // path makes CreateEntryFromFile throw.
                        entreeName = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + Cst.MCO.ExtensionRsfOqn;
                        archive.CreateEntryFromFile(ucImportFichierRSF.txtFichierImport.Text, entreeName, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierMED.txtFichierImport.Text))
                    {
                        entreeName = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + Cst.MCO.ExtensionFcMed;
                        archive.CreateEntryFromFile(ucImportFichierMED.txtFichierImport.Text, entreeName, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierMEDACAN.txtFichierImport.Text))
                    {
                        entreeName = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + Cst.MCO.ExtensionFcMedAcan;
                        archive.CreateEntryFromFile(ucImportFichierMEDACAN.txtFichierImport.Text, entreeName, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierDXPMedCancer.txtFichierImport.Text))
                    {
                        entreeName = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + Cst.MCO.ExtensionDxpMedCancer;
                        archive.CreateEntryFromFile(ucImportFichierDXPMedCancer.txtFichierImport.Text, entreeName, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierDXPDmIntraGhs.txtFichierImport.Text))
                    {
                        entreeName = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + Cst.MCO.ExtensionDxpDmIntraGhs;
                        archive.CreateEntryFromFile(ucImportFichierDXPDmIntraGhs.txtFichierImport.Text, entreeName, CompressionLevel.Fastest);
                    }

                    // The two CAR T-cell files are added independently here;
                    // ValiderFichiersDatexpCarTCells is what requires them to be supplied
                    // together.
                    if (!string.IsNullOrEmpty(ucImportFichierDXPCarTCellsPatient.txtFichierImport.Text))
                    {
                        entreeName = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + Cst.MCO.ExtensionDxpCartTCellPat;
                        archive.CreateEntryFromFile(ucImportFichierDXPCarTCellsPatient.txtFichierImport.Text, entreeName, CompressionLevel.Fastest);
                    }

                    if (!string.IsNullOrEmpty(ucImportFichierDXPCarTCellsSuivi.txtFichierImport.Text))
                    {
                        entreeName = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + Cst.MCO.ExtensionDxpCartTCellSuiv;
                        archive.CreateEntryFromFile(ucImportFichierDXPCarTCellsSuivi.txtFichierImport.Text, entreeName, CompressionLevel.Fastest);
                    }
                }

                return succes;
            }
            catch (Exception ex)
            {
                // Any failure during deletion or zip writing reaches the caller as an exception
                // rather than as a false result.
                throw ex;
            }
        }

        /// <summary>
        /// méthode du contrôle
        /// </summary>
        /// <returns>résultat de l'exécution de l'appel au contrôle</returns>
        public async Task<bool> Controler()
        {
            try
            {
                // The same parent form is passed to CreerArchive as owner and then receives the
                // follow-up call.
                var owner = GetParentForm();

                // The follow-up control call runs only if the archive step reports success.
                bool succes = await FrmArchiveOrigine.CreerArchive(owner, this, TypeAction.Controler);

                if (succes)
                {
                    return await owner.Controler(this);
                }

                return false;
            }
            catch (Exception ex)
            {
                // The error is logged twice: once with the exception details and once as a plain
                // message.
                Log.Logger.Error(ex, "Erreur lors du controle");
                Log.Logger.Error("Erreur lors du controle");
                // False is returned both when the archive step fails and when an exception occurs,
                // so the caller cannot tell the two apart.
                return false;
            }
        }

        /// <summary>
        /// méthode de l'export
        /// </summary>
        /// <param name="repTelecharge">repertoire de telechargement</param>
        /// <returns>résultat de l'exécution de l'appel à l'export</returns>
        public async Task<bool> Exporter(string repTelecharge)
        {
            try
            {
                var owner = GetParentForm();
                // Same sequence as Controler, with TypeAction.Exporter and the download directory
                // passed on to the parent form.
                bool succes = await FrmArchiveOrigine.CreerArchive(owner, this, TypeAction.Exporter);

                if (succes)
                {
                    return await owner.Exporter(this, repTelecharge);
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Logger.Error(ex, "Erreur lors de l'export");
                Log.Logger.Error("Erreur lors de l'export");
                return false;
            }
        }

        /// <summary>
        /// méthode de l'export InOut
        /// </summary>
        /// <param name="repTelecharge">repertoire de telechargement</param>
        /// <returns>résultat de l'exécution de l'appel à l'export</returns>
        public async Task<bool> GenererInOut(string repTelecharge)
        {
            try
            {
                var owner = GetParentForm();
                // The InOut export uses its own TypeAction value so CreerArchive can tell it apart
                // from a normal export.
                bool succes = await FrmArchiveOrigine.CreerArchive(owner, this, TypeAction.ExporterFichierInOut);

                if (succes)
                {
                    return await owner.GenererInOut(this, repTelecharge);
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Logger.Error(ex, "Erreur lors du genere InOut");
                Log.Logger.Error("Erreur lors du genere InOut");
                return false;
            }
        }

        /// <summary>
        /// méthode de transmission
        /// </summary>
        /// <returns>résultat de l'exécution de l'appel à la transmission</returns>
        public async Task<bool> Transmettre()
        {
            try
            {
                var owner = GetParentForm();
                // The transmission to the parent form happens only after the archive step
                // succeeds.
                bool succes = await FrmArchiveOrigine.CreerArchive(owner, this, TypeAction.Transmettre);

                if (succes)
                {
                    return await owner.Transmettre(this);
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Logger.Error(ex, "Erreur lors de la transmission");
                Log.Logger.Error("Erreur lors de la transmission");
                return false;
            }
        }

        /// <summary>
        /// méthode du traitement
        /// </summary>
        /// <param name="finessData">finess géographique à destination</param>
        public async Task<bool> Traiter(string finessData, int numEtape, int nbEtapes)
        {
            try
            {
                var owner = GetParentForm();

                // finessData, numEtape and nbEtapes go both to the archive step and to the
                // processing call.
                bool succes = await FrmArchiveOrigine.CreerArchive(owner, this, TypeAction.Traiter, finessData, numEtape, nbEtapes);

                if (succes)
                {
                    // owner.Traiter returns a bool directly and is not awaited, so it runs
                    // synchronously on the calling thread after the archive step.
                    return owner.Traiter(this, finessData, numEtape, nbEtapes);
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Logger.Error(ex, "Erreur lors du traitement");
                Log.Logger.Error("Erreur lors du traitement");
                return false;
            }
        }

        /// <summary>
        /// méthode pour gerer l'accessibilité des éléments de l'UI
        /// </summary>
        /// <param name="accessible">si ucHors activé</param>
        private void GererAccessibiliteUC(bool accessible)
        {
            // Even when accessible is true, offline mode keeps btnEtatePMSI, btnTraiter and
            // btnTransmettre disabled; btnControler stays disabled while TokenControleEnCours is
            // set. When accessible is false every listed control is disabled.
            btnEtatePMSI.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            btnControler.Enabled = accessible && !DruidesInfos.TokenControleEnCours;
            btnExporter.Enabled = accessible;
            btnInOut.Enabled = accessible;
            btnTraiter.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            btnTransmettre.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
            gbFactures.Enabled = accessible;
            gbFichcomp.Enabled = accessible;
            gbSejours.Enabled = accessible;

            gbDatexp.Enabled = accessible;
            gbDialyse.Enabled = accessible;

            // The wait indicator is visible exactly while the controls are locked.
            pbWait.Visible = !accessible;
            btnClearAll.Enabled = accessible;

            // DoEvents pumps pending window messages so the new enabled and visible states are
            // painted at once. It also lets other queued user input run at this point.
            Application.DoEvents();
        }

        /// <summary>
        /// libération des ressources utilisées
        /// </summary>
        /// <param name="disposing">si les ressources managées doivent être libérées</param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created resources and is released only on the disposing
            // path, never from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base UserControl is disposed last, after this control's own components.
            base.Dispose(disposing);
        }
    }
}

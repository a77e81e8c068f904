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
            var ucImp = (ucImportFichier)sender;

            // Validation des paramètres du référentiel
            if (!DruidesInfosSrv.ValiderParamRep(true))
                return;

            // Each case opens the editor for its file type modally. The import slot changes only
            // when the editor produced an export file; other file types fall to default and
            // nothing happens.
            switch (ucImp.TypeFichier)
            {
                case TypeFichier.RIHNPROD:
                    {
                        var ocom = new RIHN_ProdUI(ucImp.NomFichier);
                        ocom.statut = Statuts.OQN;
                        ocom.ShowDialog();
                        // An empty FichierExport means the editor closed without producing a file,
                        // so the slot keeps its previous file and state.
                        if (String.IsNullOrEmpty(ocom.FichierExport))
                            break;
                        ucImp.cbFic.Checked = true;
                        // The exported file replaces the original import path, so later steps read
                        // the file edited by hand.
                        ucImp.NomFichier = ocom.FichierExport;
                        errorProvider.SetError(ucImp, "");
                        // This runs after NomFichier is set, so the saved import record points at
                        // the exported file.
                        ucImp.EnregitrerFichierImport();
                        break;
                    }
                case TypeFichier.RIHNDEMAND:
                    { var ocom = new RIHN_DemandUI(ucImp.NomFichier); ocom.statut = Statuts.OQN; ocom.ShowDialog();
                        // As for the production file, nothing changes unless the editor produced
                        // an export file.
                        if (String.IsNullOrEmpty(ocom.FichierExport))
                            break;
                        ucImp.cbFic.Checked = true;
                        ucImp.NomFichier = ocom.FichierExport;
                        errorProvider.SetError(ucImp, "");
                        ucImp.EnregitrerFichierImport();
                        break; }
                case TypeFichier.PPCO:
                    {
                        var ocom = new PPCO_UI(ucImp.NomFichier);
                        ocom.statut = Statuts.OQN;
                        ocom.ShowDialog();
                        // As above, the slot is updated only when the editor produced an export
                        // file.
                        if (String.IsNullOrEmpty(ocom.FichierExport))
                            break;
                        ucImp.cbFic.Checked = true;
                        ucImp.NomFichier = ocom.FichierExport;
                        errorProvider.SetError(ucImp, "");
                        ucImp.EnregitrerFichierImport();
                        break;
                    }
                case TypeFichier.PCR_TAG:
                    {
                        var ocom = new PCR_TAG_UI(ucImp.NomFichier);
                        ocom.statut = Statuts.OQN;
                        ocom.ShowDialog();
                        // As above, the slot is updated only when the editor produced an export
                        // file.
                        if (String.IsNullOrEmpty(ocom.FichierExport))
                            break;
                        ucImp.cbFic.Checked = true;
                        ucImp.NomFichier = ocom.FichierExport;
                        errorProvider.SetError(ucImp, "");
                        ucImp.EnregitrerFichierImport();
                        break;
                    }
                case TypeFichier.VACCIN:
                    {
                        var ocom = new VaccinUI(ucImp.NomFichier);
                        ocom.statut = Statuts.OQN;
                        ocom.ShowDialog();
                        // As above, the slot is updated only when the editor produced an export
                        // file.
                        if (String.IsNullOrEmpty(ocom.FichierExport))
                            break;
                        ucImp.cbFic.Checked = true;
                        ucImp.NomFichier = ocom.FichierExport;
                        errorProvider.SetError(ucImp, "");
                        ucImp.EnregitrerFichierImport();
                        break;
                    }
                case TypeFichier.MONKEYPOX:
                    {
                        var ocom = new MonkeyPoxUI(ucImp.NomFichier);
                        ocom.statut = Statuts.OQN;
                        ocom.ShowDialog();
                        // As above, the slot is updated only when the editor produced an export
                        // file.
                        if (String.IsNullOrEmpty(ocom.FichierExport))
                            break;
                        ucImp.cbFic.Checked = true;
                        ucImp.NomFichier = ocom.FichierExport;
                        errorProvider.SetError(ucImp, "");
                        ucImp.EnregitrerFichierImport();
                        break;
                    }
                default:
                    break;
            }
        }

        #endregion

        #region Bouton Edit ou Import : Sélection des fichiers de rapport et chargement dans l'IHM

        protected void ucEtatTransmission_btnEditRapportGlobalClick(object sender, EventArgs e)
        {
            var ucRapp = (ucEtatTransmission)sender;
            // The global and detail report buttons do the same thing: both load the report file
            // name for the control's file type.
            RecupererNomFichierRapport(ucRapp.TypeFichier);
        }
        protected void ucEtatTransmission_btnEditRapportDetailClick(object sender, EventArgs e)
        {
            var ucRapp = (ucEtatTransmission)sender;
            RecupererNomFichierRapport(ucRapp.TypeFichier);
        }

        #endregion

        #region Bouton Refresh : Actualiser le statut des FICHSUP 

        /// <summary>
        /// Actualiser le statut 
        /// </summary>
        protected async void ucEtatTransmission_btnRefreshEtatClick(object sender, EventArgs e)
        {
            var ucRapp = (ucEtatTransmission)sender;
            // As an async void handler, exceptions from ActualiserStatut cannot reach the caller;
            // they go to the UI synchronization context.
            await ActualiserStatut(ucRapp.TypeFichier);

        }

        #endregion
         
        /// <summary>
        /// Création de l'archive ZIP contenant tous les fichiers source (avant traitement d'anonymisation).
        /// </summary>
        public bool CreerArchiveOrigine(SousCategories souscategorie)
        {
            bool bResult = true;
            string nomfichier = string.Empty;

            try
            {
                switch (souscategorie)
                {
                    case SousCategories.RIHN:
                        // Any previous archive is removed first, so each call leaves one archive
                        // that holds only the current source files.
                        if (File.Exists(McoInfos.FichsupOqn.FichierOrigineRihnZip))
                            File.Delete(McoInfos.FichsupOqn.FichierOrigineRihnZip);
                        using (FileStream zipToOpen = new FileStream(McoInfos.FichsupOqn.FichierOrigineRihnZip, FileMode.Create)) 
                        {
                            using (var archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create)) // Utiliser l'option Create pour écraser l'archive existante
                            {
                                // For RIHN both source files are optional and each is added only
                                // if its path is filled. With both empty, the archive is still
                                // written, with no entries.
                                if (!String.IsNullOrEmpty(ucImportFichierRihnProd.txtFichierImport.Text))
                                {
                                    // Fichier ZIP : détacher le nom du fichier du chemin d'accès.
                                    nomfichier = Path.GetFileName(ucImportFichierRihnProd.txtFichierImport.Text);
                                    // The entry name is the bare file name, so the folder layout
                                    // of the source is not kept in the archive.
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
                // bResult is never set to false, so this method always returns true. Any failure
                // reaches the caller as an exception.
                return bResult;
            }
            catch (Exception ex)
            {
                // Errors are not handled here; the caller must catch I/O and zip exceptions.
                throw ex;
            }
        }

        /// <summary>
        /// Contrôle complet de la cohérence des données saisies (avant) d'exporter le FICHSUP.
        /// </summary>
        async public Task<bool> Controler()
        {
            // Each step runs only while bresult is still true, so the first failing check stops
            // all later checks.
            bool bresult = true;
            // The list starts as null and is passed by ref to every sub-category, so each
            // TraiterControlesSaisie call can see or extend errors from the ones before it.
            List<string> sFichiersErreurs = null;

            if (bresult)
            {
                // Contrôles de SAISIE des FICHIERS
                if (ControlerParam())
                {
                    // Parameters are validated only when ControlerParam reports that they must be
                    // checked; otherwise this step passes.
                    if (!ValiderParametres())
                        bresult = false;
                }
            }

            if (bresult)
            {
                // Contrôle de l'existence des fichiers et du finess associé
                if (!TraiterControlesSaisie(ref sFichiersErreurs, SousCategories.RIHN))
                    bresult = false;
            }
            if (bresult)
            {
                // Contrôle de l'existence des fichiers et du finess associé
                if (!TraiterControlesSaisie(ref sFichiersErreurs, SousCategories.PPCO))
                    bresult = false;
            }
            if (bresult)
            {
                // Contrôle de l'existence des fichiers et du finess associé
                if (!TraiterControlesSaisie(ref sFichiersErreurs, SousCategories.PCR))
                    bresult = false;
            }
            if (bresult)
            {
                // Contrôle de l'existence des fichiers et du finess associé
                if (!TraiterControlesSaisie(ref sFichiersErreurs, SousCategories.VACCIN))
                    bresult = false;
            }
            if (bresult)
            {
                // Contrôle de l'existence des fichiers et du finess associé
                if (!TraiterControlesSaisie(ref sFichiersErreurs, SousCategories.MONKEYPOX))
                    bresult = false;
            }
            // Server presence checks come after all local entry checks, so nothing is sent to the
            // server while a local file is in error.
            if (bresult)
            {
                // Contrôle de l'existence des fichiers du dossier au départ du fichsup 
                if (!await TransControlerPresence(SousCategories.RIHN))
                    bresult = false;
            }
            if (bresult)
            {
                // Contrôle de l'existence des fichiers du dossier au départ du fichsup 
                if (!await TransControlerPresence(SousCategories.PPCO))
                    bresult = false;
            }
            if (bresult)
            {
                // Contrôle de l'existence des fichiers du dossier au départ du fichsup 
                if (!await TransControlerPresence(SousCategories.PCR))
                    bresult = false;
            }
            if (bresult)
            {
                // Contrôle de l'existence des fichiers du dossier au départ du fichsup 
                if (!await TransControlerPresence(SousCategories.VACCIN))
                    bresult = false;
            }
            if (bresult)
            {
                // Contrôle de l'existence des fichiers du dossier au départ du fichsup 
                if (!await TransControlerPresence(SousCategories.MONKEYPOX))
                    bresult = false;
            }
            if (bresult)
            {
                // The copies are saved only after every check has passed, so a failed control
                // never overwrites the saved copies.
                if (!SauverImportFichierToCopieFichier())
                {
                    bresult = false;
                }
            }
            // Sauver l'état final des saisies dans le contrôle.
            ControlerSaisieToListeControles();
            return bresult;
        }

        /// <summary>
        /// Export des fichiers du FICHSUP vers le dossier d'export
        /// </summary>
        public async Task<bool> Exporter(McoCst.ProcessType processType, SousCategories sousCategorie, string datatype, string exportdir, List<string> crfiles, string filenameRegroup, string filenameOrigine, int cptFichsup, int nbFichsup, ucEtatTransmission ucEtatTrans = null, ucEtatTransmission ucEtatTransBis = null)
        {
            var isOk = true;

            if (isOk)
            {
                // A missing grouped or source file raises FileException instead of returning
                // false. Callers must catch it.
                var sExisteResultat = File.Exists(filenameRegroup);
                if (!sExisteResultat)
                {
                    // Déclencher une exception en cas d'absence de fichier.
                    throw new FileException("Fichier des regroupés non valide ou encore non généré.", filenameRegroup);
                }

                var sExisteOrigine = File.Exists(filenameOrigine);
                if (!sExisteOrigine)
                {
                    // Déclencher une exception en cas d'absence de fichier.
                    throw new FileException("Fichier des données d'origine non valide ou encore non généré.", filenameOrigine);
                }

                // Zipper le fichier crypté en SUP et détruire l'original
                var sCrfilesOutput = new List<string>();
                // If zipping fails, every zip already listed in sCrfilesOutput is deleted in the
                // else branch below, so no partial output is left.
                var bResult = ZipFileFichiersTrans(McoInfos.FichsupOqn.FichsupSource, datatype, crfiles, false, sCrfilesOutput);
                if (!bResult)
                    isOk = false;

                // Copie des fichiers en sortie de traitement
                if (isOk)
                {
                    // Each source archive is deleted only after it was copied to the export
                    // folder, so a failed copy keeps the file for another try.
                    if (File.Exists(filenameRegroup))
                    {
                        // Sauver le fichier d'archivage (ZIP)
                        if (!CopierFichierToAdr(filenameRegroup, exportdir))
                            isOk = false;
                        else
                            File.Delete(filenameRegroup);
                    }
                    if (File.Exists(filenameOrigine))
                    {
                        // Sauver le fichier d'archivage (ZIP)
                        if (!CopierFichierToAdr(filenameOrigine, exportdir))
                            isOk = false;
                        else
                            File.Delete(filenameOrigine);
                    }
                    foreach (var file in sCrfilesOutput)
                    {
                        // Sauver le fichier (ZIP) qui contient les fichiers anonymisés
                        if (!CopierFichierToAdr(file, exportdir, true))
                            isOk = false;
                    }
                    // The encrypted input files are deleted once zipping succeeded, even if a copy
                    // above failed. After that they exist only inside the zips.
                    foreach (var file in crfiles)
                    {
                        if (File.Exists(file))
                            File.Delete(file);
                    }
                }
                else
                {
                    foreach (var file in sCrfilesOutput)
                    {
                        if (File.Exists(file))
                            File.Delete(file);
                    }
                }
            }
            return isOk;
        }

        /// <summary>
        /// Transmet les données au serveur.
        /// </summary>
        public async Task<bool> Transmettre(McoCst.ProcessType processType, SousCategories sousCategorie, string datatype, List<string> crfiles, string filenameRegroup, string filenameOrigine, int numEtape, int nbEtapes, ucEtatTransmission ucEtatTrans = null, ucEtatTransmission ucEtatTransBis = null)
        {
            var isOk = true;

            if (isOk)
            {
                // The encrypted files are deleted whether the upload succeeds or fails, so a retry
                // must regenerate them.
                if (!await Uploader(processType, sousCategorie, datatype, crfiles, filenameRegroup, filenameOrigine, false, numEtape, nbEtapes))
                {
                    isOk = false;
                    foreach (var file in crfiles)
                    {
                        if (File.Exists(file))
                            File.Delete(file);
                    }
                }
                else
                {
                    foreach (var file in crfiles)
                    {
                        if (File.Exists(file))
                            File.Delete(file);
                    }
                // Sauver le statut des fichiers en table.
                SauverStatutFichierTrans(datatype, crfiles);
                }
            }
            return isOk;
        }

        /// <summary>
        /// Traitements regroupés nécessaires pour l'Export et la Transmission des fichiers
        /// </summary>
        public async Task<bool> Traiter(McoCst.ProcessType processType, string datatype, string finessData, SousCategories sousCategorie, int numEtape, int nbEtapes)
        {
            var isOk = true;
            ITransInfos.FichierRapportType fichierRapportType = default;
            var sParamName = string.Empty;
            var sSousDossier = string.Empty;

            // An unknown datatype leaves sParamName empty. The TryGetValue below then fails and
            // sSousDossier stays empty.
            switch (datatype)
            {
                case DataTypeUpload.RIHN_PROD:
                    sParamName = DruidesInfosSrv.ParamTransTypePathRIHNPROD;
                    fichierRapportType = ITransInfos.FichierRapportType.RIHNPROD;
                    break;
                case DataTypeUpload.RIHN_DEMAND:
                    sParamName = DruidesInfosSrv.ParamTransTypePathRIHNDEMAND;
                    fichierRapportType = ITransInfos.FichierRapportType.RIHNDEMAND;
                    break;
                case DataTypeUpload.PPCO:
                    sParamName = DruidesInfosSrv.ParamTransTypePathPPCO;
                    fichierRapportType = ITransInfos.FichierRapportType.PPCO;
                    break;
                case DataTypeUpload.PCR_TAG:
                    sParamName = DruidesInfosSrv.ParamTransTypePathRIHNPROD;
                    fichierRapportType = ITransInfos.FichierRapportType.PCR_TAG;
                    break;
                case DataTypeUpload.VACCIN:
                    sParamName = DruidesInfosSrv.ParamTransTypePathVACCIN;
                    fichierRapportType = ITransInfos.FichierRapportType.VACCIN;
                    break;
                case DataTypeUpload.MONKEYPOX:
                    sParamName = DruidesInfosSrv.ParamTransTypePathMONKEYPOX;
                    fichierRapportType = ITransInfos.FichierRapportType.MONKEYPOX;
                    break;
                default:
                    break;
            }

            // Déterminer le chemin d'accès au dossier contenant les fichiers Crypt
            if (DruidesInfosSrv.TransfertInfos.TryGetValue(sParamName, out string orepertoire))
            {
                // The sub-folder is the configured path for this type, combined with the folder
                // name that GetElementsRepertoire gives for the datatype.
                sSousDossier = Path.Combine(orepertoire, DruidesInfosSrv.GetElementsRepertoire(datatype));
            }

            // The INFO file is built before the version check, so it exists even when the check
            // then stops the process.
            ITransInfos TransInfo = GenererFichierInfo(datatype, sSousDossier, ITransInfos.FichierRapportType.FICHSUPOQN_ENVOI, !DruidesInfosSrv.ModeTest);

            // CONTRÔLE VERSION CLIENT/SERVEUR
            if(isOk)
            {
                // The client version is sent to the server for this datatype; a rejection stops
                // the upload before any file is sent.
                var resVersion = await ClientOqnSrv.ControleVersion(DataTransInfos.VersionSupOqn, "", datatype).ConfigureAwait(false);
                if (!resVersion.Res)
                {
                    isOk = false;
                    MessageBox.Show(resVersion.Msg, ResStr.MsgErreur, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // The version number the server returns is stored even when the check fails.
                DataTransInfos.NumeroVersion = resVersion.Num;
            }

            // Uploader le fichier INFO puis attendre la fin de l'opération.
            if (isOk)
            {
                // PCR_TAG is uploaded under the RIHN sub-category, together with both RIHN files.
                // Unknown datatypes also default to RIHN.
                SousCategories souscategorie = SousCategories.RIHN;
                switch (datatype)
                {
                    case DataTypeUpload.RIHN_PROD:
                    case DataTypeUpload.RIHN_DEMAND:
                    case DataTypeUpload.PCR_TAG:
                        souscategorie = SousCategories.RIHN;
                        break;
                    case DataTypeUpload.PPCO:
                        souscategorie = SousCategories.PPCO;
                        break;
                    case DataTypeUpload.VACCIN:
                        souscategorie = SousCategories.VACCIN;
                        break;
                    case DataTypeUpload.MONKEYPOX:
                        souscategorie = SousCategories.MONKEYPOX;
                        break;
                    default:
                        break;
                }
                var resUpload = await StartUploadInfoFile(processType, souscategorie, datatype, finessData, TransInfo.PathFileName, false).ConfigureAwait(false);

                if (!resUpload)
                {
                    isOk = false;
                    MessageBox.Show("Impossible d'envoyer le fichier INFO.", ResStr.MsgErreur, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Enregistrer l'état de l'échec de transmission dans Druides Client et rafraichir l'IHM.
                    if (DruidesInfosSrv.EnregistrerTransmissionFichierOqn(sousCategorie, processType, finessData, DataTransInfos.CodeTypeFichier, TransInfo.NumZip,
                        EnumStatutTransmission.Erreur, "Impossible d'envoyer le fichier INFO.", "", true, true, ""))
                        RafraichirDonnees();
                }
            }
            return isOk;
        }

        #region Actions du Designer GUI

        private void btnEtatePMSI_Click(object sender, EventArgs e)
        {
            // Déclenche la form modale d'état.
            var frmetatePMSI = new EtatePmsiMultipleUI();
            // Définir la liste des éléments à inclure dans l'état.
            var listeFichiers = new List<Tuple<McoCst.ProcessType, string, string>>();
            // Each tuple gives the process type, the process code for the sub-category, and the
            // label shown in the status report.
            listeFichiers.Add(new Tuple<McoCst.ProcessType, string, string>(McoCst.ProcessType.FichSupOqn, McoCst.CodeTypeProcessFsRihn, "RIHN"));
            listeFichiers.Add(new Tuple<McoCst.ProcessType, string, string>(McoCst.ProcessType.FichSupOqn, McoCst.CodeTypeProcessFsPpco, "PPCO"));
            listeFichiers.Add(new Tuple<McoCst.ProcessType, string, string>(McoCst.ProcessType.FichSupOqn, McoCst.CodeTypeProcessFsPcr, "PCR"));
            listeFichiers.Add(new Tuple<McoCst.ProcessType, string, string>(McoCst.ProcessType.FichSupOqn, McoCst.CodeTypeProcessFsVaccin, "Vaccin/Autotest"));
            listeFichiers.Add(new Tuple<McoCst.ProcessType, string, string>(McoCst.ProcessType.FichSupOqn, McoCst.CodeTypeProcessFsMonkeyPox, "Monkey Pox"));
            // Renseigner le tableau d'état.
            frmetatePMSI.LstProcess = listeFichiers;
            // Ouvrir la fiche modale.
            frmetatePMSI.ShowDialog();
        }
        #endregion
    }

}

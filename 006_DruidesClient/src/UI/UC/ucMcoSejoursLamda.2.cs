using DruidesClient.Common;
using DruidesClient.Services;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using AutoUpdaterDotNET;
using DruidesClient.Models;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoSejoursLamda : UserControl
    {
        #region Commandes

        private async void btnControler_Click(object sender, EventArgs e)
        {
            if (DruidesInfosSrv.ValiderParamRep(true, false, false))
            {
                GererAccessibiliteUC(false);
                ucTextProgressBar1.Titre = "Processus d’extraction des séjours lamda";
                ucTextProgressBar1.SetNumEtapeText(0, 1, "Vérification du logiciel");

                await BddService.RecupererPlateformeSqliteAsync();

                // The control step runs on a worker thread so the UI stays responsive. The success
                // message depends only on the state it leaves behind.
                await Task.Run(() => { FilesMcoService.ControlerGroupeRssAsynch(); });

                if (FilesMcoService.EstControlerCorrectLamda())
                {
                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Vous avez correctement effectué l'ensemble des étapes pour extraire le lot 'séjours lamda'",
                        "Processus d’extraction des séjours lamda", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // The control is re-enabled whether or not the checks passed.
                GererAccessibiliteUC(true);
            }
        }

        private async void btnTraiter_Click(object sender, EventArgs e)
        {
            bool retenir = true;

            HelperControlsGUI.EffacerMessageStatut(statutBarre.wucTextProgressBar1);

            if (ValiderSaisies())
            {
                // This first lookup runs before the control is disabled. Its result is then tested
                // only through TrouverReference(1), which is why a missing N-8 reference can be
                // reported before the main lookup.
                await Task.Run(() => BddMcoStockageFichier.RecupererFichierDerniereVersionEnVigueurAsync(
                        DruidesInfosSrv.Configuration.McoRefSequence,
                        DruidesInfosSrv.Configuration.McoRefNofic,
                        "N",
                        -1,
                        -1,
                        false,
                        true,
                        DruidesInfosSrv.Configuration.McoFichierCatalogue,
                        -1,
                        "W",
                        McoInfos.PmsiProduitVersion));//Récupération des infos de l'année N-8 par rapport à "dtFinSais"

                // A missing N-8 reference is both shown in the status bar and attached to the
                // period box. Processing still goes on to the year-N lookup, so that both problems
                // are reported in one pass.
                if (!BddMcoStockageFichier.TrouverReference(1))
                {
                    HelperControlsGUI.AfficherMessageStatut(statutBarre.wucTextProgressBar1, "Impossible de continuer, aucune référence N-8 trouvée pour la période sélectionnée.",
                       Color.Red);
                    errorProvider.SetError(gbPlage,
                        "Impossible de continuer, aucune référence N-8 trouvée pour la période sélectionnée.");
                    retenir = false;
                }

                GererAccessibiliteUC(false);
                //Sequence N
                retenir &=await Task.Run(() => BddMcoStockageFichier.RecupererFichierDerniereVersionEnVigueurAsync(
                        DruidesInfosSrv.Configuration.McoRefSequence,
                        DruidesInfosSrv.Configuration.McoRefNofic,
                        "N",
                        GetPeriode(true, dtDebutSais),//dtDebut
                        GetPeriode(false, dtFinSais), //dtFin
                        false, //prendreEnvompteendomVersionEnCoursAjour
                        false,
                        DruidesInfosSrv.Configuration.McoFichierCatalogue,
                        -1,
                        "W",
                        McoInfos.PmsiProduitVersion)); //Il faut uniquement les RSF de cette année
                // The reference is tested again after the year-N lookup, so a lookup that returns
                // true but leaves no reference still stops the run.
                if (!BddMcoStockageFichier.TrouverReference(1))
                {
                    retenir=false;
                }

                EcrireLogBloc("");
                EcrireLog("Séjours Lamda");
                EcrireLog("====================");

                // Init receives the same period bounds as the lookups, so the processing and the
                // stored references cover identical months.
                McoInfos.SejoursLamda.Init(this,this.pbFichier, this.lblInfoBarre, GetPeriode(true, dtDebutSais), GetPeriode(false, dtFinSais),
                    cbExclusion.Checked, cbGarderHospPartiel.Checked, cbNePasExclureGroupeNonDefini.Checked,ucTextProgressBar1);

                // Keeping partial hospitalisation selects the "2prime" version of the grouped
                // file. Otherwise "bis" is used.
                McoInfos.SejoursLamda.VersionRegSejourLamda = cbGarderHospPartiel.Checked ? "2prime" : "bis";
                // The comparison is ordinal, so version strings are ordered character by
                // character. For example, "2021" sorts before "2022" and sets the flag, while
                // "2022" and above clear it.
                McoInfos.SejoursLamda.NeuFormatANOHOSP = string.Compare(McoInfos.Versions.ANOHOSP, "2022", StringComparison.Ordinal) < 0;
                // The same ordinal rule applies here: an RSS version of "1999" or any later string
                // sets FormatFEN3.
                McoInfos.SejoursLamda.FormatFEN3 = string.Compare(McoInfos.Versions.RSS, "1999", StringComparison.Ordinal) >= 0;

                McoInfos.SejoursLamda.VersionLamdaEnergie = "";

                // The path depends on VersionLamdaEnergie, which is set just above. If LAMDA is
                // enabled and the folder is missing, only a status message is shown and the run is
                // not stopped.
                var directoryWithEnergie = Path.Combine(FilesMcoService.cstDossierProgLamdaEnergie + McoInfos.SejoursLamda.VersionLamdaEnergie);
                if (DruidesInfosSrv.Configuration.McoLamda && !Directory.Exists(directoryWithEnergie)) {
                    HelperControlsGUI.AfficherMessageStatut(statutBarre.wucTextProgressBar1, "Erreur, les versions en vigueur de LAMDA ou EnergieMCO ne sont pas installé(e)s. Installez le logiciel via le menu outils / installer LAMDA ou EnergieMCO", Color.Red);                    
                }
                // The check applies only when the legal FINESS number is above 600000000 and the
                // user has not ticked the box that keeps test hospitals. For example, 750000000
                // asks for confirmation, while 100000000 goes straight on.
                bool chxFinessTest = Convert.ToInt32(McoInfos.SejoursLamda?.Fichiers?.AppRoot?.FinessJuridiqueETAB) > 600000000 && !cbNePasExclureHopTestConfirm.Checked;

                if (chxFinessTest)
                {
                    DialogResult dResult = JR.Utils.GUI.Forms.FlexibleMessageBox.Show(
                        "Le numéro juridique FINESS du fichier RSS, pouvant indiquer la source des données (1 : HOSPI, 2 : IDF, 3 : RESEAU PRIVE, 4 : HPST),"
                        + " ne correspond pas à une base de test ou de formation. Or, le mode de traitement LAMDA a été choisi."
                        + " DRUIDES vous rappelle que tout fichier issu d'une base de test ou de formation ne doit pas être transmis. En êtes-vous informé ?",
                        "ATTENTION, nº juridique FINESS : " + McoInfos.SejoursLamda?.Fichiers?.AppRoot?.FinessJuridiqueETAB,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    // Answering Yes lets the run continue. Any other answer, including the default
                    // button, clears retenir, so processing stops before any file is copied.
                    if (dResult == DialogResult.Yes) { chxFinessTest = false; }
                    else { retenir = false; }
                }

                // Confirmation and processing require both a valid run and a working internet
                // connection. Without a connection the method falls through and only re-enables
                // the control.
                if (retenir && Utils.TestConnexionInternet())
                {
                    StringBuilder sb = new StringBuilder();
                    // Each slot holds a product name or an empty string. The joined text is
                    // searched for names below, and empty slots are removed when the installations
                    // are listed in the confirmation box.
                    string[] installDistrib = new string[3] {
                        DruidesInfosSrv.Configuration.McoLamda ? "LAMDA " : "",
                        DruidesInfosSrv.Configuration.McoLamda ? "GENESE " : "",
                        DruidesInfosSrv.Configuration.McoEnergie ? "Energie'MCO" : "",
                    };

                    // This warning repeats the N-8 check so it appears in both the confirmation
                    // text and the log block.
                    if (!BddMcoStockageFichier.TrouverReference(1))
                    {
                        sb.AppendLine("Attention, aucune référence N-8 (par rapport à " + dtFinSais.Text + ") trouvée.");
                        sb.AppendLine();
                        EcrireLogBloc("Attention, aucune référence N-8 (par rapport à " + dtFinSais.Text + ") trouvée.");
                    }
                    if (!string.Join("",installDistrib).Contains("Energie'MCO"))
                    {
                        sb.AppendLine("Attention, Energie MCO n’a pas été sélectionné pour ce mode de traitement.");
                        sb.AppendLine();
                        EcrireLogBloc("Attention, Energie MCO n’a pas été sélectionné pour ce mode de traitement.");
                    }
                    if (!string.Join("", installDistrib).Contains("LAMDA"))
                    {
                        sb.AppendLine("Attention, LAMDA n’a pas été sélectionné pour ce mode de traitement.");
                        sb.AppendLine();
                        EcrireLogBloc("Attention, LAMDA n’a pas été sélectionné pour ce mode de traitement.");
                    }

                    sb.AppendLine("Confirmez vous le lancement du traitement ?");

                    if (sb.ToString().Length == 72)
                    {
                        await Task.Run(() => BddMcoStockageFichier.RecupererFichierDerniereVersionEnVigueurAsync(
                        DruidesInfosSrv.Configuration.McoRefSequence,
                        DruidesInfosSrv.Configuration.McoRefNofic,
                        "N",
                        GetPeriode(true, dtDebutSais),  //  dtDebut
                        GetPeriode(false, dtFinSais), //  dtFin
                        false, //  prendreEnvompteendomVersionEnCoursAjour
                        true,
                        DruidesInfosSrv.Configuration.McoFichierCatalogue,
                        -1,
                        "W",
                        McoInfos.PmsiProduitVersion)); //  Il faut uniquement les RSF de cette année

                        // The default button is No, so dismissing the box with Enter cancels the
                        // processing.
                        retenir = JR.Utils.GUI.Forms.FlexibleMessageBox.Show(sb.ToString() + "\r\n\r\n" +
                        "Confirmez vous le lancement du traitement ? Installations : " + String.Join(", ", installDistrib.Where(s => s != "")),
                            "Attention", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
                    }

                    if (retenir)
                    {
                        GererAccessibiliteUC(false);

                        //Choix EndomV4 Trans VdR
                        if (DateTime.Compare(DruidesInfosSrv.LegalSanitaire.Config.EndomV4TransVdRDate, dtFinSais.Value) < 0 || DruidesInfosSrv.LegalSanitaire.Config.EndomV4TransVdR)
                        {
                            McoInfos.PsLegal = 2;
                            // The overwrite flag is set so that a file left by an earlier run is
                            // replaced and does not make the copy throw.
                            File.Copy(McoInfos.FichierPsEndomV4TransVdr, McoInfos.FichierJsonpspczrd26, true);
                        }
                        else
                        {
                            McoInfos.PsLegal = 1;
                            File.Copy(McoInfos.FichierPsEndomV4, McoInfos.FichierJsonpspczrd26, true);
                        }

                        // This runs only after the parameter file above is in place, because the
                        // processing reads that target file.
                        var value = await Task.Run(() => FilesMcoService.TraiterFichierAsync());

                        GererAccessibiliteUC(true);
                        // This return skips the final re-enable below, because the control has
                        // already been re-enabled after processing.
                        return;
                    }
                }
            }
            // Every path that does not reach processing ends here, so the control is never left
            // disabled after validation fails or the user cancels.
            GererAccessibiliteUC(true);
        }

        private void btnExporter_Click(object sender, EventArgs e)
        {
            string repTelecharge = string.Empty;
            if (DruidesInfosSrv.ValiderParamRep(true, false, false, true))
            {
                if (File.Exists(McoInfos.SejoursLamda.FichierRegroupSejourLamdaGZip))
                {
                    ucTextProgressBar1.Titre = "Processus d’extraction des séjours lamda";

                    ucTextProgressBar1.SetNumEtapeText(0, 1, "Téléchargement du groupe des RSS Lamda");

                    var openFileDialog = new CommonOpenFileDialog
                    {
                        IsFolderPicker = true,
                        Title = "Choisissez le répertoire où télécharger le groupe des RSSLamda"
                    };
                    if (openFileDialog.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        repTelecharge = openFileDialog.FileName;
                    }

                    // Cancelling the folder dialog leaves repTelecharge empty, so nothing is
                    // downloaded.
                    if (repTelecharge != string.Empty)
                    {
                        GererAccessibiliteUC(false);

                        // The download is started without being awaited. The control stays
                        // disabled here, and this method does not re-enable it.
                        _ = Task.Run(() => FilesMcoService.TelechargerFichierAsync(
                               repTelecharge,
                               McoInfos.SejoursLamda.FichierRegroupSejourLamdaGZip,
                               "_reg",
                               FtpService.CreategetUploadPath(McoInfos.Reference.Sequence, McoInfos.Reference.NoFic, McoInfos.Reference.NumVersion, FtpUploadTypeEnum.RSSgrpMco),
                               ApplicationCommon.Flags.TaskFilesMco)
                        );
                    }
                }
                else
                {
                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Téléchargement impossible. Le regroupement des séjours lamda n'a pas été effectué",
                        "Processus d’extraction des séjours lamda",  MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void btnInOut_Click(object sender, EventArgs e)
        {
            string repTelecharge = string.Empty;
            if (DruidesInfosSrv.ValiderParamRep(true, false, false, true))
            {
                if (File.Exists(McoInfos.SejoursLamda.FichierRegroupSejourLamdaGZip))
                {
                    ucTextProgressBar1.Titre = "Téléchargement du Groupe RsSLamda";

                    ucTextProgressBar1.SetNumEtapeText(0, 1, "Téléchargement du groupe des RSS Lamda");

                    var openFileDialog = new CommonOpenFileDialog
                    {
                        IsFolderPicker = true,
                        Title = "Choisissez le répertoire où télécharger le groupe des RSSLamda"
                    };
                    if (openFileDialog.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        repTelecharge = openFileDialog.FileName;
                    }
                    if (repTelecharge != string.Empty)
                    {
                        GererAccessibiliteUC(false);

                        // The in/out variant takes the configured sequence and file number, not
                        // the current reference, and passes an empty string as its last argument.
                        _ = Task.Run(() => FilesMcoService.TelechargerFichierInOutAsync(
                               repTelecharge,
                               McoInfos.SejoursLamda.FichierRegroupSejourLamdaGZip,
                               "_reg",
                               DruidesInfosSrv.Configuration.McoRefSequence,
                               DruidesInfosSrv.Configuration.McoRefNofic,
                               "")
                        );
                    }
                }
                else
                {
                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Téléchargement impossible. Le regroupement des séjours lamda n'a pas été effectué", 
                        "Processus d'extraction des séjours lamda", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        #endregion

        #region validations saisies

        /// <summary>
        /// Every folder is checked, even after a failure, so all errors are shown at once. The
        /// first three folders are mandatory. The HOSPPMSI folder is mandatory only when HospPmsi
        /// is set.
        /// </summary>
        public bool ValiderSaisies()
        {
            var retenir = true;
            errorProvider.Clear();
            retenir &= ValiderRepertoire(ucImportFichierRSS, true);
            retenir &= ValiderRepertoire(ucImportFichierANOHOSP, true);
            retenir &= ValiderRepertoire(ucImportFichierUM, true);
            retenir &= ValiderRepertoire(ucImportFichierMED, false);
            retenir &= ValiderRepertoire(ucImportFichierMEDAPAC, false);
            retenir &= ValiderRepertoire(ucImportFichierDMI, false);
            retenir &= ValiderRepertoire(ucImportFichierPIE, false);
            retenir &= ValiderRepertoire(ucImportFichierPO, false);
            retenir &= ValiderRepertoire(ucImportFichierDIP, false);
            retenir &= ValiderRepertoire(ucImportFichierIVG, false);
            retenir &= ValiderRepertoire(ucImportFichierMaisNaiss, false);
            retenir &= ValiderRepertoire(ucImportFichierMEDACAN, false);
            retenir &= ValiderRepertoire(ucImportFichierTRANSP, false);
            retenir &= ValiderRepertoire(ucImportFichierDXPImmuno, false);
            retenir &= ValiderRepertoire(ucImportFichierHOSPPMSI, McoInfos.SejoursLamda.HospPmsi);
            // The section with the optional folders is opened when one of them has an error, so
            // the error icon can be seen.
            AffichageAccordeonSiErreur(gbFichcomp);
            return retenir;
        }        

        /// <summary>
        /// The checks run in order: missing while required, missing on disk, zero length, then not
        /// text. The first failure sets the error and stops. An empty, optional path passes.
        /// </summary>
        private bool ValiderFichier(ucImportFichier uc, bool saisieOblig)
        {
            if (string.IsNullOrEmpty(uc.txtFichierImport.Text) && saisieOblig)
            {
                errorProvider.SetError(uc, "Saisissez le fichier " + uc.TitreFichier);
                return false;
            }
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !File.Exists(uc.txtFichierImport.Text))
            {
                errorProvider.SetError(uc, "Le fichier de " + uc.TitreFichier + " n'existe pas");
                return false;
            }
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && File.Exists(uc.txtFichierImport.Text) && new FileInfo(uc.txtFichierImport.Text).Length == 0)
            {
                errorProvider.SetError(uc, "Le fichier de " + uc.TitreFichier + " existe mais est vide");
                return false;
            }
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !Utils.IsTextFile(uc.txtFichierImport.Text))
            {
                errorProvider.SetError(uc, "Le fichier de " + uc.TitreFichier + " n'est pas au format texte");
                return false;
            }

            return true;
        }

        /// <summary>
        /// An optional folder left empty passes. A folder that is entered must exist and must
        /// contain at least one file directly, because subfolders are not counted.
        /// </summary>
        private bool ValiderRepertoire(ucImportFichier uc, bool saisieOblig)
        {
            var repertoire = uc.txtFichierImport.Text;
            var saisi = !string.IsNullOrEmpty(repertoire);

            if (!saisi && saisieOblig)
            {
                errorProvider.SetError(uc, "Saisissez le répertoire " + uc.TitreFichier);
                return false;
            }
            if (saisi && !Directory.Exists(repertoire))
            {
                // Replacing "le " with "les " turns the title into the plural form of the message.
                errorProvider.SetError(uc, "Le répertoire de " + uc.TitreFichier.Replace("le ", "les ") + " n'existe pas");
                return false;
            }
            if (saisi && Directory.Exists(repertoire) && Directory.GetFiles(repertoire).Count() == 0)
            {
                errorProvider.SetError(uc, "Le répertoire de " + uc.TitreFichier.Replace("le ", "les ") + " existe mais est vide");
                return false;
            }

            return true;
        }

        #endregion

    }
}

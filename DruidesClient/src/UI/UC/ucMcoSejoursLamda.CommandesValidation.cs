/*
 * Holds the control's command handlers and its input validation. Both buttons first pass
 * DruidesInfosSrv.ValiderParamRep and need the gzipped lamda stays grouping file to exist. They
 * then ask for a target folder, disable the control with GererAccessibiliteUC(false), and run
 * their work on a background task, so the UI stays responsive. ValiderSaisies checks every import
 * folder control through ValiderRepertoire, marks each faulty one on errorProvider, and returns
 * false if any check failed.
 */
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

        private void btnExporter_Click(object sender, EventArgs e)
        {
            string repTelecharge = string.Empty;
            // If this parameter check fails, nothing else happens here: no dialog, no message and
            // no change to the progress bar.
            if (DruidesInfosSrv.ValiderParamRep(true, false, false, true))
            {
                // The export reads the grouping file, so it must already exist; otherwise the user
                // is only told that the grouping step has not been done.
                if (File.Exists(McoInfos.SejoursLamda.FichierRegroupSejourLamdaGZip))
                {
                    ucTextProgressBar1.Titre = "Processus d’extraction des séjours lamda";

                    ucTextProgressBar1.SetNumEtapeText(0, 1, "Téléchargement du groupe des RSS Lamda");

                    var openFileDialog = new CommonOpenFileDialog
                    {
                        IsFolderPicker = true,
                        Title = "Choisissez le répertoire où télécharger le groupe des RSSLamda"
                    };
                    // Cancelling the folder dialog leaves repTelecharge empty, so the check below
                    // skips the download and the control stays enabled.
                    if (openFileDialog.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        repTelecharge = openFileDialog.FileName;
                    }

                    if (repTelecharge != string.Empty)
                    {
                        GererAccessibiliteUC(false);

                        // The download is started without being awaited; DwlFichierPanier re-enables
                        // the control when it ends.
                        _ = Task.Run(() => DwlFichierPanier(repTelecharge));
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
                // This handler uses the same preconditions and folder prompt as btnExporter_Click
                // but runs LesRapportsLAMDA instead of the download.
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

                        // The continuation re-enables the control once LesRapportsLAMDA ends,
                        // whether it succeeded or threw. Invoke is needed because the continuation
                        // runs off the UI thread and GererAccessibiliteUC changes controls.
                        _ = Task.Run(() => LesRapportsLAMDA(repTelecharge)).ContinueWith(t => Invoke(new Action(() => GererAccessibiliteUC(true))));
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

        public bool ValiderSaisies()
        {
            var retenir = true;
            // Errors from a previous validation are cleared first, so only the current problems
            // stay marked.
            errorProvider.Clear();
            // Using &= rather than && makes every check run even after one fails, so all faulty
            // controls get an error at once. For example, an empty RSS folder and a missing MED
            // folder are both flagged, and the method returns false.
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
            // The HOSPPMSI folder is mandatory only when McoInfos.SejoursLamda.HospPmsi is true;
            // otherwise it is checked only if filled in.
            retenir &= ValiderRepertoire(ucImportFichierHOSPPMSI, McoInfos.SejoursLamda.HospPmsi);
            // AffichageAccordeonSiErreur is called on every run, whether validation passed or
            // failed.
            AffichageAccordeonSiErreur(gbFichcomp);
            return retenir;
        }        

        /// <summary>
        /// Checks a single file path in this order: required, exists, not zero-length, text format.
        /// The first failed check sets the error and returns false. An empty optional path passes.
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
            // Utils.IsTextFile is reached only for a file that exists and is not empty, because
            // the earlier checks return first.
            if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !Utils.IsTextFile(uc.txtFichierImport.Text))
            {
                errorProvider.SetError(uc, "Le fichier de " + uc.TitreFichier + " n'est pas au format texte");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works like ValiderFichier but for a folder: it must be filled in if mandatory, must
        /// exist, and must contain files. An empty optional entry returns true.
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
                // Replace rewrites every occurrence of "le " in the title, so a title such as "le
                // RSS" is shown as "les RSS" in the message.
                errorProvider.SetError(uc, "Le répertoire de " + uc.TitreFichier.Replace("le ", "les ") + " n'existe pas");
                return false;
            }
            // Directory.GetFiles lists only files directly inside the folder, so a folder that
            // holds only subfolders is reported as empty.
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

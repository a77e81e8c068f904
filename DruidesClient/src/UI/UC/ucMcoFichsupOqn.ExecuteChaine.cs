/*
 * Runs two asynchronous steps of a chain from this partial user control. The first loads
 * transmission URLs for the current finess, year and period. For each matching URL it copies the
 * regroup and source files under per-URL names into the working folder and posts them, unless the
 * server reports that finess already PROCESSING or VALIDATED. The second asks the server to
 * process a finess when it is FREE or SUCCESS, then polls its state every two seconds until it
 * leaves PROCESSING. Both read shared settings from DruidesInfos and report progress through
 * ucTextProgressBar1 and message boxes.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using Newtonsoft.Json;

#endregion

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsupOqn : UserControl
    {
        #region " EXECUTE CHAINE COMPLETE MCO FICHSUP ON "

        /// <summary>
        /// Returns true unless at least one matching URL was skipped because its server state was
        /// PROCESSING or VALIDATED. numEtape and nbEtapes only feed the progress text, and crfiles
        /// is passed unchanged to each post request.
        /// </summary>
        public async Task<bool> ExecuteChaineCompleteMcoFichsupOnAsync(int numEtape, int nbEtapes, SousCategories sousCategorie, ProcessType processType, string datatype, ucEtatTransmission ucEtatTrans, ucEtatTransmission ucEtatTransBis, string filenameRegroup, string filenameOrigine, List<string> crfiles)
        {

            // With FinessPmsi "F", Annee "A" and Periode "P", this gives "F_A_P", the prefix of
            // every working file name.
            var finessAnneePeriode = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode;
            // Per-finess backup folder, handed to the post request.
            var repSauvegarde = Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);

            var pathFileSendRs = string.Empty;
            var pathFilePmsiSource = string.Empty;
            var fileNameBase = string.Empty;
            // Starts true and is set false only in the skip branch, so the early return for "no
            // matching URL" also reports true.
            Boolean hasBeenTransmit = true;

            var trsUrlSrv = new TransmissionUrlSrv();
            var etatTraitement = EtatTraitement.INDETERMINE;

            var listTransmisionUrl = new List<TransmissionUrl>();
            string nomRacine;
            // Captured before any await so that the continuation of the post request runs on the
            // UI context when one exists; without a context the current scheduler is used.
            System.Threading.Tasks.TaskScheduler scheduler;
            if (SynchronizationContext.Current != null)
            {
                scheduler = System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext();
            }
            else
            {
                scheduler = System.Threading.Tasks.TaskScheduler.Current;
            }
            try
            {
                // Rows are loaded by exact keys and then narrowed again with StartsWith on Champ
                // and Categorie.
                listTransmisionUrl = trsUrlSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi,
                    DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(),
                    DruidesInfos.categorieSelect.ToString(), sousCategorie.ToString());
                // When nothing matches, an error box is shown and true is returned; the finally
                // block still stops the progress tracking.
                if (listTransmisionUrl.Where(r => r.Champ.StartsWith(DruidesInfos.champSelect.ToString()) && r.Categorie.StartsWith(DruidesInfos.categorieSelect.ToString())).ToList().Count == 0)
                {
                    FlexibleMessageBox.Show("Pas de fichier identifié à transmettre : catégorie " + sousCategorie,
                        "Categorie en cours :  " + DruidesInfos.categorieSelect, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return hasBeenTransmit;
                }

                // The server state is checked separately for each URL's FinessData, so one busy
                // finess does not block the others.
                foreach (var trsurl in listTransmisionUrl.Where(r => r.Champ.StartsWith(DruidesInfos.champSelect.ToString()) && r.Categorie.StartsWith(DruidesInfos.categorieSelect.ToString())))
                {

                    // Vérifie si traitement en cours sur finess PMSI + categorie -> On ne relance pas la transmission WIG
                    try
                    {
                        // Any failure while reading the state is treated as INDETERMINE, and
                        // INDETERMINE does not block transmission.
                        etatTraitement = (await DruidesInfos.TraitSrv.GetEtatTraitement(processType, datatype, DruidesInfos.AnneePeriode, trsurl.FinessData)).Etat.ToEnum(EtatTraitement.INDETERMINE);
                    }
                    catch
                    {
                        etatTraitement = EtatTraitement.INDETERMINE;
                    }

                    // Only these two states block; FREE, SUCCESS, INDETERMINE and all other states
                    // proceed to the post.
                    if (etatTraitement != EtatTraitement.PROCESSING &&
                        etatTraitement != EtatTraitement.VALIDATED)
                    {
                        Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, string.Format("En cours de transmission - finess {0}...", sousCategorie)); }));

                        // The parts are joined with no separator: "F_A_P" + "C" + "S" + "D" gives
                        // "F_A_PCSD".
                        nomRacine = finessAnneePeriode + DruidesInfos.categorieSelect + sousCategorie.ToString() + trsurl.DateHeureGene;
                        // The URL goes into the file name, and the "_regroup" and "_fichsup"
                        // suffixes keep the two copies of one URL apart.
                        pathFileSendRs = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, nomRacine + "_" + trsurl.Url + "_regroup.csv");
                        pathFilePmsiSource = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, nomRacine + "_" + trsurl.Url + "_fichsup.csv");
                        fileNameBase = nomRacine ?? "";

                        // An existing target is deleted first because File.Copy without the
                        // overwrite flag throws when the target exists.
                        if (File.Exists(pathFileSendRs)) { File.Delete(pathFileSendRs); }
                        File.Copy(filenameRegroup, pathFileSendRs);
                        if (File.Exists(pathFilePmsiSource)) { File.Delete(pathFilePmsiSource); }
                        File.Copy(filenameOrigine, pathFilePmsiSource);

                        // GetResult inside the continuation rethrows any failure of the post,
                        // which faults the continuation, so the await surfaces it here.
                        await DruidesInfos.TransSrv.TransmissionPostRequest(trsurl.Url, pathFileSendRs, pathFilePmsiSource, crfiles,
                      repSauvegarde, fileNameBase, datatype, DruidesInfos.PeriodeForM0,0).ContinueWith(r => { r.GetAwaiter().GetResult(); }, scheduler);

                        if (listTransmisionUrl.Count == 0)
                        {
                            Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, sousCategorie + " - Aucun fichier trouvé à transmettre"); }));
                            FlexibleMessageBox.Show("Constitution " + trsurl.FinessData + sousCategorie + "\n" +
                            "Fichier(s) non trouvé(s) dans répertoire WIG : "
                            + DruidesInfos.categorieSelect + (sousCategorie.ToString() != string.Empty ? @"\" + sousCategorie.ToString() : "")
                            + "\nMerci vérifier le répertoire des fichiers PMSI associé", "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Error);

                        }
                    }
                    else
                    {
                        // The user is warned for each busy URL, the result becomes false, and the
                        // loop moves on to the next URL.
                        Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, string.Format("{0} en cours de traitement sur le serveur.", sousCategorie)); }));
                        FlexibleMessageBox.Show(string.Format("{0} en cours de traitement sur le serveur.", sousCategorie), "Transmission", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        hasBeenTransmit = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure goes back to the caller, and the finally block runs first.
                throw ex;
            }
            finally
            {
                // Suppr fichier de transition
                if ((pathFileSendRs != string.Empty) && File.Exists(pathFileSendRs))
                    File.Delete(pathFileSendRs);
                if ((pathFilePmsiSource != string.Empty) && File.Exists(pathFilePmsiSource))
                    File.Delete(pathFilePmsiSource);

                // Runs on every exit, including the early return.
                Invoke(new Action(ucTextProgressBar1.StopTracking));
            }
            return hasBeenTransmit;
        }

        #endregion

        #region " EXECUTE CHAINE EN TACHE DE FOND "

        /// <summary>
        /// Returns false when the server was not FREE or SUCCESS at the start, or when the launch
        /// ended in a state other than SUCCESS. It returns true otherwise, including when an
        /// exception was caught and shown.
        /// </summary>
        public async Task<bool> ExecuteChaineEnTacheDeFondAsync(int numEtape, int nbEtapes, SousCategories sousCategorie, ProcessType processType, string datatype, string finessData)
        {
            var hasBeenProcessed = true;
            var etatTraitement = EtatTraitement.INDETERMINE;
            var etatTraitTracking = EtatTraitement.INDETERMINE;
            var trtEnCours = string.Format("Traitement catégorie {0} en cours sur le serveur...", sousCategorie);

            try
            {
                // Cursor and pbWait are set directly, while the progress text goes through Invoke.
                Cursor = Cursors.AppStarting;
                pbWait.Visible = true;

                try
                {
                    // A failed read becomes INDETERMINE, which falls to the final else branch and
                    // returns false.
                    etatTraitement = (await DruidesInfos.TraitSrv.GetEtatTraitement(processType, datatype, DruidesInfos.AnneePeriode, finessData)).Etat.ToEnum(EtatTraitement.INDETERMINE);
                }
                catch
                {
                    etatTraitement = EtatTraitement.INDETERMINE;
                }

                // Processing is launched only from these two states.
                if (etatTraitement == EtatTraitement.FREE || etatTraitement == EtatTraitement.SUCCESS)
                {
                    Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, trtEnCours); }));

                    await DruidesInfos.TraitSrv.ProcessCommandOnPmsi(processType, DruidesInfos.AnneePeriode, datatype, finessData, DruidesInfos.PeriodeForM0);
                    var processEnCours = true;
                    var cptTracking = 1;
                    // Each pass rereads the state; a failed read becomes INDETERMINE, which ends
                    // the loop and is reported as an error.
                    while (processEnCours)
                    {
                        try
                        {
                            etatTraitTracking = (await DruidesInfos.TraitSrv.GetEtatTraitement(processType, datatype, DruidesInfos.AnneePeriode, finessData)).Etat.ToEnum(EtatTraitement.INDETERMINE);
                        }
                        catch
                        {
                            etatTraitTracking = EtatTraitement.INDETERMINE;
                        }

                        // The loop continues only while the server answers PROCESSING.
                        processEnCours = etatTraitTracking == EtatTraitement.PROCESSING;
                        if (!processEnCours)
                        {
                            // SUCCESS after the launch tells the user to run a control again
                            // later; hasBeenProcessed stays true.
                            if (etatTraitTracking == EtatTraitement.SUCCESS)
                            {
                                Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, string.Format("Catégorie {0} en cours de traitement sur le serveur...", sousCategorie)); }));
                                FlexibleMessageBox.Show("Catégorie en cours de traitement sur le serveur." +
                                                "\nMerci de relancer un contrôle manuellement dans quelques minutes." +
                                                "\nLe NumTrait associé au finess " + finessData + " n'a pas été modifié."
                                                , "Catégorie en cours", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                            }
                            else
                            {
                                Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, string.Format("{0} - Erreur lancement traitement serveur ({1})", sousCategorie, etatTraitTracking.ToString())); }));
                                FlexibleMessageBox.Show("Erreur lancement traitement serveur." +
                                                "\nProblème pour déclencher le traitement pour ce finess " + finessData + " auprès du serveur " + etatTraitTracking.ToString() + " ."
                                                    , "Catégorie en cours", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // The error has been shown once; the result is set to false and
                                // the loop ends because the state is not PROCESSING.
                                hasBeenProcessed = false;
                            }
                        }
                        else
                        {
                            // PadLeft turns the empty string into cptTracking dots; with
                            // cptTracking at 1 the text ends in one dot.
                            Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, trtEnCours + "".PadLeft(cptTracking, '.')); }));
                            // The delay is awaited, so the calling thread stays free and the form
                            // keeps repainting between polls.
                            await Task.Delay(2000);
                        }
                    }
                }
                else
                {
                    // Any state other than FREE or SUCCESS, INDETERMINE included, ends here with
                    // false; the finally block still restores the cursor.
                    Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, "En cours de transmission sur le serveur."); }));
                    FlexibleMessageBox.Show("En cours de transmission sur le serveur.", "Catégorie en cours", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The error is appended to the current progress message and shown, and the method
                // then returns hasBeenProcessed as it stood.
                Invoke(new Action(() => { ucTextProgressBar1.Message += " - Erreur"; }));
                FlexibleMessageBox.Show(ex.Message);
            }
            finally
            {
                // The cursor is restored and the wait picture hidden on every path, including the
                // early return false.
                Cursor = Cursors.Default;
                pbWait.Visible = false;
            }

            return hasBeenProcessed;
        }
        #endregion
    }
}

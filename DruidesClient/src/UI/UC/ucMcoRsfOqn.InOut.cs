/*
 * For each non-empty transmission URL configured for the RSF OQN subcategory of the current
 * FINESS, year and period, builds a timestamped zip holding every entry of the source RSF zip plus
 * a regrouping file, then awaits DruidesInfos.TransSrv.GenerationOutZip with three report CSVs.
 * URLs are handled one after another, because each upload and its reporting continuation finish
 * before the loop moves on. Progress text and control accessibility change through Invoke on the
 * control's thread. Each API response is reported in a message box. McoInfos.RsfOqn is shared
 * state: FinessRsf is overwritten on each pass and its file paths are read.
 */
using JR.Utils.GUI.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Linq;
using AutoUpdaterDotNET;
using DruidesClient.Models;
using DruidesClient.Services;
using ApiResponse = IO.Swagger.Models.ApiResponse;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoRsfOqn : System.Windows.Forms.UserControl
    {
        #region Methods

        /// <summary>
        /// Returns true on every path that returns, because result is never reassigned. Failures
        /// surface as message boxes or as a rethrown exception.
        /// </summary>
        public async Task<bool> TelechargerAll(string repTelecharge)
        {
            int nbEtapes = 1;
            int CptFiness = 1;
            string FicTemp = string.Empty;
            DateTime dte = DateTime.Now;
            // Builds the suffix "_" plus year, month, day, hour, minute and second, with every
            // part after the year padded to two digits. For example, month 3 becomes "03" and hour
            // 9 becomes "09", so the suffix is "_" followed by fourteen digits.
            string finDteFileName = "_" + dte.Year + dte.Month.ToString().PadLeft(2, '0') + dte.Day.ToString().PadLeft(2, '0') + dte.Hour.ToString().PadLeft(2, '0') + dte.Minute.ToString().PadLeft(2, '0') + dte.Second.ToString().PadLeft(2, '0');
            string insertDbZip = string.Empty;
            string insertZipFull = string.Empty;
            string insertZip = string.Empty;
            string insertUmCsv = string.Empty;
            List<string> lstUmCsv = new List<string>();
            bool result = true;
            var trsSrv = new TransmissionUrlSrv();
            var trsList = new List<TransmissionUrl>();
            SousCategories sousCategories = SousCategories.RSFOQN;
            String retourMsg = String.Empty;
            // Determine the current thread context and assign to a task scheduler.
            TaskScheduler _taskSchedulerUI;
            if (System.Threading.SynchronizationContext.Current != null)
            {
                // The continuation given to ContinueWith is scheduled here. When called from the
                // UI thread, its message boxes therefore show on that thread.
                _taskSchedulerUI = TaskScheduler.FromCurrentSynchronizationContext();
            }
            else
            {
                _taskSchedulerUI = TaskScheduler.Current;
            }

            try
            {
                trsList = trsSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), sousCategories.ToString());
                // Vérification de la présence des url
                if (trsList.Where((TransmissionUrl obj) => obj.Url != "").ToList().Count == 0)
                {
                    FlexibleMessageBox.Show("Aucune URL valide d'envoi " + sousCategories.ToString() + " n'est présente dans le paramétrage !", string.Format("Réception annuaire des établissements (en date du {0})", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // Returning here still runs the finally block, so the progress text reads as
                    // finished and the controls are re-enabled even though nothing was sent.
                    return result;
                }

                // The count of non-empty URLs is the total n in the "step x of n" progress text,
                // and CptFiness is the x.
                nbEtapes = trsList.Where((TransmissionUrl obj) => obj.Url != "").ToList().Count;
                CptFiness = 1;
                // Extraction des sites transmissions non vides pour la cagorie sélectionnée
                foreach (TransmissionUrl trsurl in trsList.Where((TransmissionUrl obj) => obj.Url != ""))
                {
                    // FinessRsf is overwritten on every pass; the progress text just below reads
                    // it, so it must be set first.
                    McoInfos.RsfOqn.FinessRsf = trsurl.FinessData;
                    FicTemp = trsurl.FinessData + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode;
                    // finDteFileName already starts with "_", so the name has a double underscore,
                    // for example "{finess}_{annee}_{periode}__{timestamp}".
                    insertDbZip = FicTemp + "_" + finDteFileName;
                    // Only the path is built here; the "_full.zip" file is passed to
                    // GenerationOutZip and is not created in this method.
                    insertZipFull = Path.Combine(repTelecharge, insertDbZip + "_full.zip");
                    insertZip = Path.Combine(repTelecharge, insertDbZip + ".zip");
                    // Invoke runs the update synchronously on the control's thread and disables
                    // the control while this FINESS is transmitted.
                    base.Invoke(new Action(delegate
                                      {
                                          ucTextProgressBar1.SetNumEtapeText(CptFiness, nbEtapes, "Transmission des données " + McoInfos.RsfOqn.FinessRsf + " vers DRUIDES");
                                          GererAccessibiliteUC(false);
                                      }));
                    // ZipFile.Open in Create mode fails if the file already exists, so any
                    // leftover zip with the same name is removed first.
                    if (File.Exists(insertZip))
                    {
                        File.Delete(insertZip);
                    }
                    // Becomes the entry name of the regrouping file inside the zip; no extension
                    // is added.
                    insertUmCsv = FicTemp + "_" + "pharma_um_cosp";
                    string fichierRegroup = string.Empty;
                    // Dialysis transmissions use the dialysis regrouping file; all others use the
                    // standard one.
                    if (trsurl.Dialyse)
                    {
                        fichierRegroup = McoInfos.RsfOqn.FichierRegroupRsfDialyses;
                    }
                    else
                    {
                        fichierRegroup = McoInfos.RsfOqn.FichierRegroupRsf;
                    }
                    using (ZipArchive zipSource = ZipFile.Open(McoInfos.RsfOqn.FichierOrigineRsfZip, ZipArchiveMode.Read))
                    {
                        using (ZipArchive zipDest = ZipFile.Open(insertZip, ZipArchiveMode.Create))
                        {
                            // Each entry is copied stream to stream under its original full name,
                            // so the source zip is never extracted to disk.
                            foreach (ZipArchiveEntry zArchiveEntry in zipSource.Entries)
                            {
                                ZipArchiveEntry entrySource = zipDest.CreateEntry(zArchiveEntry.FullName);
                                using (Stream strm = zArchiveEntry.Open())
                                {
                                    using (Stream strm2 = entrySource.Open())
                                    {
                                        strm.CopyTo(strm2);
                                    }
                                }
                            }
                            // The regrouping file is added after the copied entries. Disposing
                            // zipDest at the end of the using block writes the archive's directory
                            // and completes the file.
                            zipDest.CreateEntryFromFile(fichierRegroup, insertUmCsv, CompressionLevel.Fastest);
                        }
                    }
                    // The list is reused across iterations; clearing it stops CSVs of an earlier
                    // FINESS from being sent again.
                    lstUmCsv.Clear();
                    // Dialysis and standard transmissions each send three CSVs: global, detail and
                    // aggregated detail.
                    if (trsurl.Dialyse)
                    {
                        lstUmCsv.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalCsv);
                        lstUmCsv.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesDetailCsv);
                        lstUmCsv.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesAgregDetailCsv);
                    }
                    else
                    {
                        lstUmCsv.Add(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalCsv);
                        lstUmCsv.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv);
                        lstUmCsv.Add(McoInfos.RsfOqn.FichierRapportRsfOqnAgregDetailCsv);
                    }
                    String codeTypeProcess = trsurl.Dialyse ? Cst.MCO.CodeTypeProcessRsfOqnDia : Cst.MCO.CodeTypeProcessRsfOqn;
                    // Awaiting the task returned by ContinueWith waits for the reporting delegate
                    // to run, because that delegate completes synchronously. Exceptions from
                    // GenerationOutZip do not reach the catch block; they lead to the Faulted
                    // branch below.
                    await DruidesInfos.TransSrv.GenerationOutZip(trsurl.Url, insertZipFull, lstUmCsv, FicTemp, Cst.MCO.ExtensionTra, Cst.MCO.ExtensionUmCoresp, codeTypeProcess, trsurl.Dialyse).ContinueWith<Task>(delegate (Task<ApiResponse> t2)
                    {
                        // Code de la continuation

                        if (t2.Status != TaskStatus.Faulted)
                        {
                            // The antecedent task has already completed here, so GetResult returns
                            // at once.
                            ApiResponse res = t2.GetAwaiter().GetResult();
                            base.Invoke(new Action(ucTextProgressBar1.RemoveProgressBarContinue));
                            // The status is compared as a string; any status other than "404"
                            // falls to the branch that shows res.Message, as an error unless it is
                            // the "SUCCESS" status of a completed transfer.
                            if (res.Status == "404")
                            {
                                // Erreur 404, la page n'existe pas !!!!
                                base.Invoke(new Action(delegate
                                {
                                    ucTextProgressBar1.SetNumEtapeText(CptFiness, nbEtapes, "Transmission des données " + trsurl.FinessData + " : Une erreur est survenue pendant l'envoi des données.");
                                }));
                                // The 404 message adds the URL's MsgInventaireTrans text after a
                                // blank line.
                                FlexibleMessageBox.Show(string.Concat(new string[]
                                {
                                                            "Une erreur de type '404' est survenue lors de l'envoi des données en provenance effective de ",
                                                            trsurl.FinessData,
                                                            " vers le site de DRUIDES. \r\nVeuillez contacter le CIM."+System.Environment.NewLine,
                                                            System.Environment.NewLine,
                                                            trsurl.MsgInventaireTrans,
                                }), "Réception des fichiers '" + DruidesInfos.categorieSelect.ToString() + "'", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                // 3 : Réponse que les envois des données sont bien terminés
                                base.Invoke(new Action(delegate
                                {
                                    // res.Message is shown in the progress text for every status
                                    // other than 404, including success.
                                    ucTextProgressBar1.SetNumEtapeText(CptFiness, nbEtapes, "Transmission des données " + trsurl.FinessData + ". " + System.Environment.NewLine + res.Message);
                                }));
                                if (res.Status != "SUCCESS") FlexibleMessageBox.Show(string.Concat(new string[]
                                {
                                    "Erreur lors de l'envoi des données en provenance effective de ",
                                    trsurl.FinessData,
                                    " vers le site de DRUIDES : "+System.Environment.NewLine,
                                    res.Message,
                                }), string.Format("Réception des fichiers '{0}'", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                        else
                        {
                            // A faulted call only updates the text and shows a generic message;
                            // the exception details are not displayed, and the loop goes on to the
                            // next URL.
                            base.Invoke(new Action(delegate
                                        {
                                            ucTextProgressBar1.SetNumEtapeText(CptFiness, nbEtapes, "Transmission des données " + trsurl.FinessData + " : Une erreur est survenue pendant l'envoi des données.");
                                        }));
                            FlexibleMessageBox.Show("Une erreur est survenue lors de l'envoi des données en provenance effective de " + trsurl.FinessData + " vers le site de DRUIDES", string.Format("Réception des fichiers '{0}'", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        return Task.CompletedTask;
                    }, _taskSchedulerUI);
                    // Incremented only after the awaited continuation, so each progress message
                    // carries the step number of its own FINESS.
                    CptFiness++;
                }
            }
            catch (Exception ex)
            {
                // Reached for errors thrown while loading URLs or building the zip. The text is
                // updated before the exception goes to the caller, and the finally block still
                // runs.
                base.Invoke(new Action(delegate
                                      {
                                          ucTextProgressBar1.SetNumEtapeText(CptFiness, nbEtapes, "Transmission des données : Une erreur est survenue pendant l'envoi des données.");
                                      }));
                throw ex;
            }
            finally
            {
                // Runs on every exit: after the loop, on the early return and when an exception is
                // thrown. It re-enables the control and receives CptFiness as the loop left it.
                base.Invoke(new Action(delegate
                                      {
                                          ucTextProgressBar1.SetNumEtapeText(CptFiness, nbEtapes, "Transmission des données vers DRUIDES terminée !");
                                          GererAccessibiliteUC(true);
                                      }));
            }
            return result;
        }

        #endregion Methods
    }
}

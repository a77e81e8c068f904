/*
 * Exports supplementary files for one sub-category: it loads the transmission URLs for the current
 * FINESS, year, period, field and category, and keeps only the attached ones. For each attached
 * URL it copies the grouped and original panier zips into uniquely named temporary files, sends
 * them through ExportPanier, and reports the outcome in the progress bar and a message box.
 * Progress text and control state are changed through Invoke so they run on the UI thread. The
 * temporary copies are removed and the control is re-enabled in the finally block. The method
 * returns false once any export fails.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AutoUpdaterDotNET;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using ApiResponse = IO.Swagger.Models.ApiResponse;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoFichsup : UserControl
    {
        private async Task<bool> ExportFichSupOneSousCategorie(int cptFichsup,int nbFichsup,SousCategories sousCategorie,string filenameRegroup,string filenameOrigine,List<String> crfiles,string exportdir,string datatype="")
        {
            // Only the failure branches of the continuation set this to false, so the early return
            // below, when no URL is attached, still reports true.
            bool result = true;
            TransmissionUrlSrv trsUrlSrv = new TransmissionUrlSrv();
            List<TransmissionUrl> transmissionUrlList = new List<TransmissionUrl>();

            string filterStr = string.Empty;
            string nomDossier= DruidesInfos.FinessPmsi+"_"+DruidesInfos.Annee+"_"+DruidesInfos.Periode;
            string repSauvegarde = Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);
            string sousrep = string.Empty;
            // Declared outside the try so the finally block can delete whatever temporary panier
            // paths were built.
            string tmpPanierReg = string.Empty;
            string tmpPanierOri = string.Empty;
            string exportfilename = string.Empty;

            //Récupération du process en cours pour s'assurer de l'union entre thread principal et secondaire
            var context = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;

            try
            {
                //Récupération des url
                transmissionUrlList = trsUrlSrv.ChargerTransmissionUrlByKeys(
                DruidesInfos.FinessPmsi,
                DruidesInfos.Annee,
                DruidesInfos.Periode,
                DruidesInfos.champSelect.ToString(),
                DruidesInfos.categorieSelect.ToString(),
                sousCategorie.ToString());

                // No attached URL means there is nothing to send: the user is told and nothing is
                // exported.
                if (transmissionUrlList.Where(x => x.EstRattachee).ToList().Count == 0)
                {
                    FlexibleMessageBox.Show(string.Format(Properties.Resources.MsgNoIdentificDpiToday, sousCategorie), DruidesInfos.categorieSelect.ToString() + "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return result;
                }

                // cptFichsup is the step number shown in the progress bar and goes up by one per
                // URL, so several URLs use several consecutive steps.
                foreach (TransmissionUrl trsurl in transmissionUrlList.Where(x => x.EstRattachee))
                {
                    this.Invoke((MethodInvoker)delegate ()
                    {
                        ucTextProgressBar1.SetNumEtapeText(cptFichsup, nbFichsup, string.Format(Properties.Resources.PreparationExportPanierIdentDpi, sousCategorie));

                    });
                    // Example: with FINESS F, year A, period P, category C, sub-category S and
                    // generation stamp G, sousrep becomes "F_A_P_C_S_G".
                    sousrep = nomDossier + "_" + DruidesInfos.categorieSelect+"_"+sousCategorie.ToString()+"_"+trsurl.DateHeureGene;
                    // The URL is appended to the name so that each transmission gets its own pair
                    // of temporary files in the working directory.
                    tmpPanierOri = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, Path.Combine(sousrep+ "_"+trsurl.Url + ".mco.control.panier.epmsi.IDENT.zip"));
                    tmpPanierReg = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, Path.Combine(sousrep + "_" + trsurl.Url + ".mco.control.panier.epmsi.CIL1.zip"));
                    exportfilename = sousrep!=null ? sousrep : "";

                    // File.Copy without overwrite throws if the destination exists, so a leftover
                    // copy is deleted first.
                    if (File.Exists(tmpPanierReg)) File.Delete(tmpPanierReg);
                    File.Copy(filenameRegroup, tmpPanierReg);
                    if (File.Exists(tmpPanierOri)) File.Delete(tmpPanierOri);
                    File.Copy(filenameOrigine, tmpPanierOri);
                
                    // The continuation is an async lambda, so ContinueWith yields a nested task;
                    // awaiting the outer one waits until the lambda hands back its inner task. It
                    // runs on the scheduler captured before the try block.
                    await (DruidesInfos.TransSrv.ExportPanier(trsurl.Url, tmpPanierReg, tmpPanierOri, crfiles, repSauvegarde, exportdir,exportfilename,datatype,true).ContinueWith(async t2 =>
                    {
                        this.Invoke((MethodInvoker)delegate ()
                        {
                            // Controls are re-enabled as soon as the export ends, whatever its
                            // outcome.
                            GererAccessibiliteUC(true);
                        });

                        if (t2.Status != System.Threading.Tasks.TaskStatus.Faulted)
                        {
                            // t2 has already completed, so this await returns its ApiResponse
                            // straight away.
                            ApiResponse res = await t2;
                            // "NoDataFound" is the normal path that shows the DPI feedback; any
                            // other status is treated as a failed export.
                            if (res.Status != "NoDataFound")
                            {
                                this.Invoke((MethodInvoker)delegate () {
                                    ucTextProgressBar1.SetNumEtapeText(cptFichsup, nbFichsup, string.Format(Properties.Resources.sousCategorieEchecExportFichSup, sousCategorie, res.Message));
                                });
                                FlexibleMessageBox.Show(string.Format("Echec export - Transmission_Url_Id={0}  (FichSup_{1}){2}{3}", trsurl.FinessData, sousCategorie, Environment.NewLine, res.Message), DruidesInfos.categorieSelect + "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                result = false;
                            }
                            else
                            {
                                this.Invoke(new Action(() =>
                                {
                                    ucTextProgressBar1.SetNumEtapeText(cptFichsup, nbFichsup, string.Format("Retour DPI - FichSup_{0}", sousCategorie));
                                }));
                                // The inventory message is made readable by turning the system
                                // separator into line breaks and removing tabs.
                                FlexibleMessageBox.Show(string.Format("KO - Transmission_Url_Id={0}  (FichSup_{1}){2}{3}{4}", trsurl.FinessData, sousCategorie, Environment.NewLine, Environment.NewLine, trsurl.MsgInventaireTrans.Replace(DruidesInfos.separateurSysChaine, Environment.NewLine).Replace("\t", string.Empty)),string.Concat("FEEDBACK DPI - ",DruidesInfos.categorieSelect.ToString()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                        else
                        {
                            this.Invoke(new Action(() =>
                            {
                                // Flatten merges nested AggregateExceptions, and its
                                // InnerException gives the first underlying error message shown in
                                // the progress text.
                                ucTextProgressBar1.SetNumEtapeText(cptFichsup, nbFichsup, string.Format(Properties.Resources.sousCategorieEchecExportFichSup, sousCategorie, t2.Exception.Flatten().InnerException.Message));
                            }));
                            FlexibleMessageBox.Show(String.Format(Properties.Resources.ErrorNoIddentificDpi, trsurl.FinessData,sousCategorie), DruidesInfos.categorieSelect + "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            result = false;
                        }


                    }, context));

                    cptFichsup++;

                }
            }

            catch (Exception e)
            {
                this.Invoke(new Action(() =>
                {
                    // The progress counters are reset to zero before the exception is passed on to
                    // the caller.
                    ucTextProgressBar1.SetNumEtapeText(0, 0, Properties.Resources.MsgErrorRecupTransmissionUrl);
                }));
                throw e;
            }

            finally
            {
                //Supprimer les fichiers temporaires
                if (tmpPanierOri != string.Empty && File.Exists(tmpPanierOri)) File.Delete(tmpPanierOri);
                // These paths hold the names built by the most recent loop pass; an empty string
                // means no copy was ever created.
                if(tmpPanierReg != string.Empty && File.Exists(tmpPanierReg)) File.Delete(tmpPanierReg);

                // Runs on every exit path, including the early return and the exception path, so
                // the control never stays disabled.
                this.Invoke(new Action(() =>
                {
                    GererAccessibiliteUC(true);
                }));
            }
            return result;
        }
    }
}

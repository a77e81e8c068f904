using Quatevia.Security.Cryptography;
using AutoUpdaterDotNET;
using DruidesClient.Models;
using DruidesClient.Services;
using Equin.ApplicationFramework;
using JR.Utils.GUI.Forms;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using SharedDmiMcoDgf.Models;
using Newtonsoft.Json;
using SharedAce.Models;
using SharedCommon;
using SharedRsfMcoOqn.Models;
using System.Data;
using System.Diagnostics.Eventing.Reader;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Configuration;
using SharedDipMcoDgf.Models;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoSejoursLamda : UserControl
    {
        private async Task<bool> LesRapportsLAMDA(string repTelecharge)
        {
            // The progress bar shows a single step for this whole operation.
            int nbEtapes = 1;

            bool result = true;

            string repRapport = DruidesInfos.FinessPmsi + "\\" + DruidesInfos.Annee + "\\" + DruidesInfos.Periode;
            DateTime dtRapport = DateTime.Now;
            // Timestamp suffix built from the local clock, e.g. 5 March 2024 14:25:30 gives
            // "_20240305_142530".
            string sSuf = string.Format("_{0}{1}{2}_{3}{4}{5}", dtRapport.Year, dtRapport.Month.ToString().PadLeft(2, '0'), dtRapport.Day.ToString().PadLeft(2, '0'),
                    dtRapport.Hour.ToString().PadLeft(2, '0'), dtRapport.Minute.ToString().PadLeft(2, '0'), dtRapport.Second.ToString().PadLeft(2, '0'));

            // Relative path with backslashes, so combining it with the download folder puts the
            // .tra and .quatevia files in a finess\year\period subfolder named by the suffix.
            string sNomRapportZip = repRapport + "\\" + sSuf;

            string FichierResultatTra = System.IO.Path.Combine(repTelecharge, sNomRapportZip + ".tra");
            string FichierResultatQuatevia = System.IO.Path.Combine(repTelecharge, sNomRapportZip + ".quatevia");

            string FichierRapportLocal = string.Empty;
            List<string> liste = new List<string>();

            var tu = new TransmissionUrlSrv();
            List<TransmissionUrl> lstTu = new List<TransmissionUrl>();
            string msgAide = string.Empty;

            // Continuations run on the UI synchronization context when one exists, so the message
            // boxes and progress updates in them stay on the UI thread. Without a context they
            // fall back to the current scheduler.
            TaskScheduler scheduler;
            if (SynchronizationContext.Current != null)
            {
                scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            }
            else
            {
                scheduler = TaskScheduler.Current;
            }

            try
            {
                lstTu = tu.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.SEJOURS_LAMDA.ToString());
                // Only transmissions in the GENERER state are sent. When there are none the user
                // is warned and the method returns true without sending anything.
                if (lstTu.Where(u => u.TrsStatut == TransmissionStatutEnum.GENERER.ToString()).ToList().Count == 0)
                {
                    FlexibleMessageBox.Show($"Aucune fiche établissement trouvée pour votre finess.{Environment.NewLine}" +
                                            $"Votre exigence de catégorie {SousCategories.SEJOURS_LAMDA.ToString()} sera donc bloquée.{Environment.NewLine}" +
                                            $"Merci de votre compréhension.",
                                            $"Votre exigence de catégorie {DruidesInfos.categorieSelect} ne sera pas envoyée",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Hand);
                    return result;
                }

                foreach (var trsurl in lstTu.Where(u => u.TrsStatut == TransmissionStatutEnum.GENERER.ToString()))
                {
                    // Progress updates go through Invoke because the control may be touched from a
                    // thread other than its own.
                    Invoke(new Action(() =>
                        {
                            ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Agrégation des rapports locaux LAMDA..");
                        }
                    ));

                    // ZipArchiveMode.Create cannot open an existing file, so a leftover .tra with
                    // the same name must be removed first.
                    if (File.Exists(FichierResultatTra))
                    {
                        File.Delete(FichierResultatTra);
                    }

                    FichierRapportLocal = repRapport + "\\SejourLamda";

                    // The original archive is repacked entry by entry, keeping each FullName, so
                    // its content reaches the new .tra unchanged.
                    using (ZipArchive sourceTraArchive = ZipFile.Open(McoInfos.SejoursLamda.FichierOrigineSejourLamdaZip, ZipArchiveMode.Read))
                    {
                        using (ZipArchive destinationTraArchive = ZipFile.Open(FichierResultatTra, ZipArchiveMode.Create))
                        {
                            foreach (ZipArchiveEntry entry in sourceTraArchive.Entries)
                            {
                                var destinationEntry = destinationTraArchive.CreateEntry(entry.FullName);
                                using (var sourceStream = entry.Open())
                                using (var destinationStream = destinationEntry.Open())
                                {
                                    sourceStream.CopyTo(destinationStream);
                                }
                            }

                            // The grouped stays file is added under the entry name
                            // "<finess>\<year>\<period>\SejourLamda". Fastest favours speed over
                            // size.
                            destinationTraArchive.CreateEntryFromFile(McoInfos.SejoursLamda.FichierRegroupSejourLamda, FichierRapportLocal, CompressionLevel.Fastest);

                        }
                    }

                    // The three CSV reports are handed to GenerationOutZip along with the .quatevia
                    // path and the upload URL.
                    liste.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalCsv);
                    liste.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaDetailCsv);
                    liste.Add(McoInfos.SejoursLamda.FichierRapportSejourLamdaAgregDetailCsv);

                    //Appel de la méthode avec les paramètres requis
                    await DruidesInfos.TransSrv.GenerationOutZip(trsurl.Url,
                                                                                        FichierResultatQuatevia,
                                                                                        liste,
                                                                                        repRapport,
                                                                                        Cst.MCO.ExtensionTra,
                                                                                        Cst.MCO.ExtensionUmCoresp,
                                                                                        Cst.MCO.CodeTypeProcessSejourLamda,
                                                                                        true)
                                        .ContinueWith(async t2 =>
                                            {
                                                // A faulted send only shows a generic error. Any
                                                // other completion state reads the server response.
                                                if (t2.Status != TaskStatus.Faulted)
                                                {
                                                    //Récupération du résultat depuis la tâche
                                                    ApiResponse res = await t2;

                                                    // Any status other than "SUCCESS" counts as a failed
                                                    // send and shows the server message for that finess.
                                                    if (res.Status != "SUCCESS") //Echec envoi
                                                    {

                                                        Invoke(new Action(() =>
                                                               {
                                                                   ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Echec de l'envoi du .tra - " + res.Message);
                                                               }));

                                                        FlexibleMessageBox.Show("Problème lors du com avec le serveur QUATEVIA pour le finess:" + trsurl.FinessData + Environment.NewLine + Environment.NewLine + res.Message, "Erreur lors de l'exigence " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                    }
                                                    else //Envoi avec succes => Mettre à ok le TRS_STATUT dans TA_TRANSMISSION_URL
                                                    {
                                                        Invoke(new Action(() =>
                                                               {
                                                                   ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Echange terminé. Exécution des étapes suivantes...");
                                                               }));
                                                        //Mise à jour du statut

                                                        var speMajStatus = Path.Combine(DruidesInfos.RepertoireInventaireTrans, "MAJSTATUT" + FichierResultatQuatevia.Split('\\').Last().Split('_').Last().Split('.')[0] + ".xml");
                                                        // The status file name is taken from the last "_"
                                                        // part of the .quatevia name without its extension. For
                                                        // "..._20240305_142530.quatevia" this gives
                                                        // "MAJSTATUT142530.xml" in the inventory folder.
                                                        await Utilitaire.SearlizeToXml(res.UploadedFile, speMajStatus);

                                                        string msg = "Transmission des rapports réussie ! mais inventaire transmission non récupéré";
                                                        // The inventory is handled only when the response
                                                        // carries data and the inventory file it names
                                                        // exists. Otherwise the default message says the
                                                        // inventory was not retrieved.
                                                        if (res.Data != null && File.Exists((res.Data as UploadedFile).inventaireFile))
                                                        {
                                                            UploadedFile uf;
                                                            Utilitaire.XmlDeserialize((res.Data as UploadedFile).inventaireFile, out uf);

                                                            // The name has minute resolution, e.g. "INVENTAIRE"
                                                            // + finess + "2024_03_05_14_25.xml", so two
                                                            // transmissions in the same minute map to the same
                                                            // path.
                                                            string path = Path.Combine(DruidesInfos.RepertoireInventaireTrans, "INVENTAIRE" + trsurl.FinessData + $"{DateTime.Now:yyyy_MM_dd_HH_mm}.xml");
                                                            Utilitaire.ComputeMd5Hash(path, out var md5hashInv);
                                                            // The received inventory is moved only when no file
                                                            // with that name exists yet. Otherwise it stays
                                                            // where the server response put it.
                                                            if (!File.Exists(path))
                                                            {
                                                                File.Move((res.Data as UploadedFile).inventaireFile, path);
                                                            }

                                                            string status = string.Empty;
                                                            // Status comes from the first inventory entry whose
                                                            // path matches the sent file. If none matches it
                                                            // stays empty and the message reports a different
                                                            // status.
                                                            foreach (FileMD5Hash fh in uf.Results)
                                                            {
                                                                if (fh.FilePath.Equals((res.Data as UploadedFile).OriginFilePath))
                                                                {
                                                                    status = fh.Status;
                                                                    break;
                                                                }
                                                            }
                                                            msg = status == "OK" ? "Transmission des rapports réussie !" : "Transmission des rapports réussie mais statut différent !";
                                                            // The hash of the inventory path is compared with
                                                            // the one kept in inventaireMd5hashBis to flag
                                                            // inventories that differ between two transmissions.
                                                            msg += inventaireMd5hashBis == md5hashInv ? "" : " et inventaire differents l'un de l'autre sur deux transmissions!";
                                                        }
                                                        // The outcome is logged per finess whether or not
                                                        // the inventory was found.
                                                        Log.Information($"Envoi Résultat ({trsurl.FinessData})>> {msg}");

                                                        Invoke(new Action(() =>
                                                               {
                                                                   ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Echange terminé. Exécution des étapes suivantes...");
                                                               }
                                                        ));
                                                    }
                                                }
                                                else //problème d'envoi
                                                {
                                                    Invoke(new Action(() =>
                                                           {
                                                               ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Echange terminé. Exécution des étapes suivantes...");
                                                           }
                                                    ));
                                                    FlexibleMessageBox.Show("Erreur lors de l'envoi un problème côté V2, côté client ou une impossibilité d'accéder au serveur", "Erreur lors de l'exigence " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                                }

                                            }, scheduler);

                }

            }
            catch (Exception ex)
            {
                // The error is shown on the progress bar before the exception goes back to the
                // caller.
                Invoke(new Action(() =>
                {
                    ucTextProgressBar1.SetErreurText("Erreur lors de l'application des exigences..", 1, nbEtapes, DruidesInfos.categorieSelect);
                }));
                throw ex;
            }
            finally
            {
                // The progress text is reset on every exit, including after an exception or the
                // early return.
                Invoke(new Action(() =>
                {
                    ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Application des exigences...");
                }));
            }


            return result;
        }

    }
}

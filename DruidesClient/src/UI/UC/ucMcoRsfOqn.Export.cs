/*
 * For each transmission URL recorded for the current PMSI FINESS, year, period, selected field,
 * category and the RSFOQN sub-category, DemanderRapport copies the grouped RSF file and the
 * original RSF zip into the working folder. It then collects the matching report files and sends
 * them all through DruidesInfos.TransSrv.ExportPanier. Targets are handled one after another, and
 * each export is awaited before the next starts. A continuation on each export re-enables the
 * control, reports the outcome in a message box and clears a shared success flag on failure. A
 * finally block removes the temporary copies and re-enables the control on every exit path.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using DruidesClient.Models;
using DruidesClient.Services;

#endregion
using ApiResponse = IO.Swagger.Models.ApiResponse;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoRsfOqn : UserControl
    {
		#region Methodes privées

		/// <summary>
		/// Returns true unless at least one target's export faulted or answered with a status other
		/// than Cst.SendResponse.retour0. repTelecharge is passed unchanged to ExportPanier as the
		/// download destination for every target.
		/// </summary>
		private async Task<bool> DemanderRapport(string repTelecharge)
		{
            var transmissionUrlSrv = new TransmissionUrlSrv();

			// Folder built from the backup directory and the PMSI FINESS; it is passed to
			// ExportPanier as repSauvegardeFiness for every target.
			string repSauvegardeFiness = System.IO.Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);
			// These path variables start as empty strings, so the finally block can tell when no
			// target was processed, for example after the early return or when the URL list is
			// empty.
			string NomFichierDuZip = "";
			string _repertoireDestinationTelechargement = repTelecharge;
			string NomFichierChemin = "";
			string NomFichierCheminDest = "";
			string NomFichierOrigine = "";
			string NomFichierDuZipComplet = "";
			// One list is reused for every target and cleared before it is refilled.
			List<string> listeFichiersBases = new List<string>();

			// The export continuations capture this flag and set it to false on failure. A failure
			// on one target therefore makes the whole call return false, even if later targets
			// succeed.
			bool result = true;

            List<TransmissionUrl> trsurls = new List<TransmissionUrl>();
            try
            {
                // The progress bar always shows step 1 of 1.
                int nbEtapes = 1;

                // When a synchronization context exists, such as the WinForms UI thread, the
                // export continuations are scheduled on it. Otherwise they use the current
                // scheduler and may run on a pool thread, which is why UI updates go through
                // Invoke.
                var scheduler = System.Threading.SynchronizationContext.Current != null
                                  ? System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext()
                                  : System.Threading.Tasks.TaskScheduler.Current;

                //Récupération des TransmissionUrl
                trsurls = transmissionUrlSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode,
                                                                            DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(),
                                                                                DruidesClient.Models.SousCategories.RSFOQN.ToString());

                // Only entries whose Url differs from string.Empty are exported. If none qualify,
                // an error box is shown and the method returns true, with the finally block still
                // running.
                if (trsurls.Where(o => o.Url != string.Empty).ToList().Count == 0)
                {
                    JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Aucune URL " + DruidesClient.Models.SousCategories.RSFOQN.ToString() + " de cocher pour cet export",
                                           string.Format("[Ressources Humaines] Transmission d'une demande des rapports {0}", DruidesInfos.categorieSelect),
                                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return result;
                }

                foreach (var trsurl in trsurls.Where(o =>  o.Url != string.Empty))
                {
                    // Shared static state is overwritten for each target before its export. After
                    // the loop it holds the last target's FinessData.
                    McoInfos.RsfOqn.FinessRsf = trsurl.FinessData;

                    this.Invoke((Action)delegate
                    {
                        ucTextProgressBar1.SetNumEtapeText(1 , nbEtapes, "Lancement la demande du rapport du FinessEJ");
                    });

                    // As a worked example, take FinessData F, year A, period P, category C,
                    // DateHeureGene D and Url U. The zip name becomes "F_A_P" and the path stem
                    // becomes "F_A_P_C_RSFOQN_D".
                    NomFichierDuZip = trsurl.FinessData + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode;

                    NomFichierChemin = $"{NomFichierDuZip}_{DruidesInfos.categorieSelect}_{SousCategories.RSFOQN}_{trsurl.DateHeureGene}";
                    // With the example values, the destination is
                    // RepTravail/FinessPmsi/"F_A_P_C_RSFOQN_D_DU_Inv.zip". D appears twice, and U
                    // follows D with no separator.
                    NomFichierCheminDest = System.IO.Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, $"{NomFichierChemin}_{trsurl.DateHeureGene}{trsurl.Url}_Inv.zip");
                    // With the example values, this yields
                    // RepTravail/FinessPmsi/"F_A_P_C_RSFOQN_D_U_Orig.zip".
                    NomFichierOrigine = System.IO.Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, $"{NomFichierChemin}_{trsurl.Url}_Orig.zip");
                    NomFichierDuZipComplet = $"{NomFichierChemin}";

                    // File.Copy without the overwrite flag throws IOException when the destination
                    // already exists, so any leftover file is removed first.
                    if (File.Exists(NomFichierCheminDest))
                    {
                        File.Delete(NomFichierCheminDest);
                    }
                    //fichier URA regroup
                    if (trsurl.Dialyse)
                    {
                        File.Copy(McoInfos.RsfOqn.FichierRegroupRsfDialysesGZip, NomFichierCheminDest);
                    }
                    else
                    {
                        File.Copy(McoInfos.RsfOqn.FichierRegroupRsfGZip, NomFichierCheminDest);
                    }

                    //fichier origine 
                    if (File.Exists(NomFichierOrigine))
                    {
                        File.Delete(NomFichierOrigine);
                    }
                    // The original zip is copied to a file path; any existing file there is deleted
                    // first for the same overwrite reason.
                    File.Copy(McoInfos.RsfOqn.FichierOrigineRsfZip, NomFichierOrigine);

                    listeFichiersBases.Clear();
                    // The same Dialyse flag chooses which six report files are sent. These are the
                    // global report in four forms plus the detail and aggregated-detail CSVs.
                    if (trsurl.Dialyse)
                    {
                        listeFichiersBases.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobal);
                        listeFichiersBases.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalCsv);
                        listeFichiersBases.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalXml);
                        listeFichiersBases.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesGlobalJson);

                        listeFichiersBases.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesDetailCsv);
                        listeFichiersBases.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDialysesAgregDetailCsv);
                    }
                    else
                    {
                        listeFichiersBases.Add(McoInfos.RsfOqn.FichierRapportRsfOqnGlobal);
                        listeFichiersBases.Add(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalCsv);
                        listeFichiersBases.Add(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalXml);
                        listeFichiersBases.Add(McoInfos.RsfOqn.FichierRapportRsfOqnGlobalJson);

                        listeFichiersBases.Add(McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv);
                        listeFichiersBases.Add(McoInfos.RsfOqn.FichierRapportRsfOqnAgregDetailCsv);
                    }

                    // The process code passed to ExportPanier is also chosen by Dialyse. Awaiting
                    // the unwrapped continuation makes the loop wait until the export and its
                    // message box have completed before it moves on to the next target.
                    await DruidesInfos.TransSrv.ExportPanier(trsurl.Url,
                                                             NomFichierCheminDest,
                                                                 NomFichierOrigine,
                                                                 listeFichiersBases,
                                                                 repSauvegardeFiness,
                                                                 _repertoireDestinationTelechargement,
                                                                 NomFichierDuZipComplet,
                                                                     trsurl.Dialyse ? DruidesClient.Models.Cst.MCO.CodeTypeProcessRsfOqnDia : DruidesClient.Models.Cst.MCO.CodeTypeProcessRsfOqn,
                                                                        trsurl.Dialyse).ContinueWith(async t2 => {

                                                                        // The control is re-enabled as soon as the export
                                                                        // task ends, whatever its outcome.
                                                                        this.Invoke((Action)delegate
                                                                        {
                                                                            GererAccessibiliteUC(true);
                                                                        });

                                                                        // A faulted export is reported as a network or
                                                                        // platform problem without its result being read.
                                                                        if (t2.Status == TaskStatus.Faulted)
                                                                        {
                                                                            this.Invoke((Action)delegate
                                                                            {
                                                                                GererAccessibiliteUC(true);
                                                                            });
                                                                            JR.Utils.GUI.Forms.FlexibleMessageBox.Show("[Ressources Humaines] Transmission d'une demande des rapports pour le finess " + trsurl.FinessData + " : Problème de réseau ou la plate-forme WEB est momentanément indisponible ; veuillez renouveler la transmission.",
                                                                                                                        string.Format("[Ressources Humaines] Transmission d'une demande des rapports {0}", DruidesInfos.categorieSelect),
                                                                                                                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                                            result = false;
                                                                        }
                                                                        else
                                                                        {
                                                                            // t2 has already completed here, so the await
                                                                            // returns the ApiResponse at once. If the task was
                                                                            // canceled, the await throws, and the exception
                                                                            // reaches the outer catch through Unwrap.
                                                                            ApiResponse res = await t2;

                                                                            // Only Cst.SendResponse.retour0 is treated as an
                                                                            // informational outcome. Any other status is
                                                                            // reported as an error together with res.Message.
                                                                            if (res.Status == Cst.SendResponse.retour0)
                                                                            {
                                                                                this.Invoke((Action)delegate
                                                                                {
                                                                                    ucTextProgressBar1.SetNumEtapeText(1 , nbEtapes, "Pas d'alerte de rapport RSF en attente");
                                                                                });

                                                                                // Only the "<table" prefix and the closing tag are
                                                                                // replaced, so the opening tag's attributes survive.
                                                                                // For example, "<table border=1>" becomes "<span
                                                                                // border=1>".
                                                                                JR.Utils.GUI.Forms.FlexibleMessageBox.Show("[Ressources Humaines] Transmission d'une demande des rapports pour le finess " + trsurl.FinessData + " : Pas d'alerte de rapport RSF en attente. " +
                                                                                                                            "Vous pouvez demander un nouveau rapport en utilisant le bouton 'Nouveau rapport'." +
                                                                                                                                    Environment.NewLine + Environment.NewLine + trsurl.MsgInventaireTrans.Replace("<table", "<span").Replace("</table>", "</span>"),
                                                                                                               "[Ressources Humaines] Transmission d'une demande des rapports " + DruidesClient.Models.DruidesInfos.categorieSelect.ToString(),
                                                                                                               MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                                            }
                                                                            else
                                                                            {
                                                                                this.Invoke((Action)delegate
                                                                                {
                                                                                    ucTextProgressBar1.SetNumEtapeText(1 , nbEtapes, "Status de retour - message : " + res.Message);
                                                                                });

                                                                                JR.Utils.GUI.Forms.FlexibleMessageBox.Show("[Ressources Humaines] Transmission d'une demande des rapports pour le finess " + trsurl.FinessData + " : Problème de réseau ou la plate-forme WEB est momentanément indisponible ; veuillez renouveler la transmission." +
                                                                                                                            Environment.NewLine + res.Message,
                                                                                                               string.Format("[Ressources Humaines] Transmission d'une demande des rapports {0}", DruidesInfos.categorieSelect),
                                                                                                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                                                // The loop continues with the remaining targets
                                                                                // after this failure.
                                                                                result = false;
                                                                            }
                                                                        }                                                                        
                                                                    }, scheduler).Unwrap();
                }
          
                return result;
          }
          catch (Exception ex)
          {
                // The control is re-enabled before the exception is rethrown to the caller, and
                // the finally block still runs afterwards.
                this.Invoke((Action)delegate
                {
                    GererAccessibiliteUC(true);
                });
                throw ex;
          } 
          finally
          {
                // The variables hold the paths of the most recently processed target at this
                // point. The null and empty checks cover the cases where no target was reached.
                if (null != NomFichierCheminDest && NomFichierCheminDest != string.Empty && File.Exists(NomFichierCheminDest))
                {
                    File.Delete(NomFichierCheminDest);
                }

                if (null != NomFichierOrigine && NomFichierOrigine != string.Empty && File.Exists(NomFichierOrigine))
                {
                    File.Delete(NomFichierOrigine);
                }

                // This runs on every exit, including the early return and rethrown exceptions, so
                // the control is never left disabled by this method.
                this.Invoke((Action)delegate
                {
                    GererAccessibiliteUC(true);
                });
          }
		}

        #endregion
    }
}

/*
 * Sends one sub-category's regrouped and original archives to each transmission URL attached to
 * the current FINESS PMSI, year and period. URLs whose server-side processing is already running
 * or validated are skipped. For every other URL, the two input files are copied under per-URL
 * names in the working folder and posted with the report files. A continuation on the captured
 * scheduler then reports the server reply and refreshes the two transmission-state controls.
 * Progress text is set through Invoke on the progress bar, and the finally block deletes the
 * copies and clears that text.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst.MCO;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using ApiResponse = IO.Swagger.Models.ApiResponse;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
	public partial class ucMcoFichsup : UserControl
	{
		/// <summary>
		/// Returns true when no URL is attached or when every attached URL went to the send branch.
		/// Returns false once any URL's processing state is PROCESSING or VALIDATED, though the
		/// remaining URLs are still handled.
		/// </summary>
		public async Task<bool> EnvoiTransmission(int numEtape, int nbEtapes, SousCategories sousCategorie, ProcessType processType, string datatype, string filenameRegroup, string filenameOrigine, List<string> crfiles, ucEtatTransmission ucEtatTrans, ucEtatTransmission ucEtatTransBis)
		{
			#region Initialisation variables
			// Shared prefix of the per-URL file names: FINESS PMSI, year and period joined by
			// underscores.
			string filenameBak = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode;
			// Backup folder for this FINESS, handed to the post request.
			string repSauvegarde = Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);
			string tmpFileDest = String.Empty;
			string tmpFileSended = String.Empty;
			string tmpFileOriginSended = String.Empty;
			string tmpRootFilename = string.Empty;
			bool ret = true;
			var trsUrlSrv = new TransmissionUrlSrv();
			EtatTraitement etatTraitement = EtatTraitement.INDETERMINE;

			TaskScheduler scheduler;

			// Si le thread en cours dispose d'un context de synchro, alors on le récupère
			if (SynchronizationContext.Current != null)
			{
				// When a synchronization context exists, as on the form's UI thread, the post
				// continuation is scheduled back on that thread so it can update the state
				// controls. Without one it runs on the current scheduler.
				scheduler = TaskScheduler.FromCurrentSynchronizationContext();
			}
			else
			{
				scheduler = TaskScheduler.Current;
			}
			#endregion Initialisation variables
			try
			{
				List<TransmissionUrl> lstUrl = new List<TransmissionUrl>();
				lstUrl = trsUrlSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), sousCategorie.ToString());
				// Only URLs flagged EstRattachee count. With none, the user is told and the method
				// returns true without sending anything.
				if (lstUrl.Where(w => w.EstRattachee).ToList().Count == 0)
				{
					FlexibleMessageBox.Show("Aucune URL trouvée pour la sous-catégorie \'" + sousCategorie + "\', impossible de poursuivre.", string.Format(DruidesInfos.categorieSelect + " - Erreur"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return ret;
				}

				foreach (var trsurl in lstUrl.Where(w => w.EstRattachee == true))
				{
					#region Vérifier l'état du traitement

					try
					{
						// Reads the processing state for this URL's FINESS from the server and
						// maps it to the enum. Unknown text or any exception gives INDETERMINE,
						// which falls into the default branch and sends.
						etatTraitement = Common.Utils.ToEnum<EtatTraitement>((await DruidesInfos.TraitSrv.GetEtatTraitement(processType, datatype, DruidesInfos.AnneePeriode, trsurl.FinessData)).Etat, EtatTraitement.INDETERMINE);
					}
					catch
					{
						etatTraitement = EtatTraitement.INDETERMINE;
					}

					switch (etatTraitement)
					{
						// When processing is already running or validated, nothing is sent for
						// this URL, the user is warned and the result becomes false. The break
						// only leaves the switch, so the loop continues with the next URL.
						case EtatTraitement.PROCESSING:
						case EtatTraitement.VALIDATED:
							Invoke(new Action(() =>
							{
								ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, "Mise à jour des anciennes Url encours pour la sous-catégorie : " + sousCategorie + "..");
							}));
							FlexibleMessageBox.Show(string.Format("Des Urls ont été utilisées pour {0} :"
								+ "\n" + "Votre {0} va être transmis encore une fois afin de garantir l'intégralité des informations.", sousCategorie)
								, "Erreur transmission", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							ret = false;
							break;

						default:
							Invoke(new Action(() =>
							{
								ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, "Lancement de la transmission de la sous-catégorie : " + sousCategorie + "..");
							}));
							#region Préparation des fichiers type <DOSSIER>..

							// For example, with prefix A_B_C, category X, sub-category Y,
							// DateHeureGene D and Url U, the copy is
							// RepTravail\FinessPmsi\A_B_C_X_Y_D_U.zip and the original is
							// A_B_C_X_Y_D_U.orig.zip.
							tmpFileDest = string.Format("{0}_{1}_{2}_{3}", filenameBak, DruidesInfos.categorieSelect, sousCategorie.ToString(), trsurl.DateHeureGene);
							tmpFileSended = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, tmpFileDest + "_" + trsurl.Url + ".zip");
							tmpFileOriginSended = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, tmpFileDest + "_" + trsurl.Url + ".orig.zip");
							tmpRootFilename = tmpFileDest ?? "";
							#endregion Préparation des fichiers type <DOSSIER>..

							#region Envoi des 2 fichiers <filesnameRegroup> + <filesnameOrigine> renommés

							// A leftover copy from an earlier run is deleted first, because
							// File.Copy without overwrite throws when the target already exists.
							if (File.Exists(tmpFileSended))
							{
								File.Delete(tmpFileSended);
							}
							File.Copy(filenameRegroup, tmpFileSended);

							if (File.Exists(tmpFileOriginSended))
							{
								File.Delete(tmpFileOriginSended);
							}
							File.Copy(filenameOrigine, tmpFileOriginSended);

							// Posts both copies, the report files and the backup folder to this
							// URL, with the test URL read from the urllasttest app setting. The
							// continuation runs on the scheduler chosen above.
							await DruidesInfos.TransSrv.TransmissionPostRequest(trsurl.Url, tmpFileSended, tmpFileOriginSended, crfiles, repSauvegarde, tmpRootFilename, datatype, ConfigurationManager.AppSettings["urllasttest"], 0, 0, "").ContinueWith(async t2 =>
							{
								// A faulted post skips reading the reply and shows a generic
								// error. Otherwise the already-completed task is awaited to get
								// the ApiResponse.
								if (t2.Status != TaskStatus.Faulted)
								{
									ApiResponse res = await t2;
									// Status is compared as a string. "201" means a new URL was
									// attached, and the user is told to relaunch the transmission.
									if (res.Status == "201") // HttpStatusCode.Created en return->STATUS
									{
										this.Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, "Une nouvelle URL a été rattachée." + System.Environment.NewLine + Environment.NewLine + "Votre " + sousCategorie.ToString() + " avec la nouvelle URL va être transmise encore une fois afin de garantir l'intégralité des informations.")));
										FlexibleMessageBox.Show("Une URL a été rattachée pour le FINESS " + (trsurl.FinessData) + " (" + sousCategorie + ") : " + System.Environment.NewLine + System.Environment.NewLine + trsurl.MsgInventaireTrans + "\n\n Vous devez relancer la transmission !", "Erreur " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
									}
									else
									{
										// Any other status shows the server's message, both in the
										// progress bar and in an error box.
										this.Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, "Une erreur est survenue à l'ajout de l'URL de transmission " + sousCategorie + ", message : " + res.Message)));
										FlexibleMessageBox.Show("Une erreur est survenue pour le FINESS " + (trsurl.FinessData) + " (" + sousCategorie + ") : " + System.Environment.NewLine + res.Message, string.Format(DruidesInfos.categorieSelect + " - Erreur"), MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
								}
								else
								{
									this.Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, "Une erreur est survenue lors de l'ajout de l'URL de transmission.")));
									FlexibleMessageBox.Show("Une erreur est survenue à l'ajout de l'URL pour le FINESS " + (trsurl.FinessData) + " (" + sousCategorie + ")", string.Format(DruidesInfos.categorieSelect + " - Erreur"), MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
								#region Etat transmission
								// In the designer nothing more is done. At run time, the overall
								// transmission state for the FINESS PMSI is fetched and shown on
								// both state controls, skipping any that is null.
								if (DesignMode)
									return;
								try
								{
									var lstBilanTrans = await DruidesInfos.TransSrv.GetEtatTransmission(processType, datatype, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
									if (ucEtatTrans != null)
									{
										ucEtatTrans.EtatTransmission = Common.Utils.ToEnum<EtatTransmission>(lstBilanTrans.Etat, EtatTransmission.INDETERMINE);
									}
									if (ucEtatTransBis != null)
									{
										ucEtatTransBis.EtatTransmission = Common.Utils.ToEnum<EtatTransmission>(lstBilanTrans.Etat, EtatTransmission.INDETERMINE);
									}
								}
								catch
								{
									// If fetching the state fails, both controls are set to
									// INDETERMINE instead of the error propagating.
									if (ucEtatTrans != null)
									{
										ucEtatTrans.EtatTransmission = EtatTransmission.INDETERMINE;
									}
									if (ucEtatTransBis != null)
									{
										ucEtatTransBis.EtatTransmission = EtatTransmission.INDETERMINE;
									}
								}
								#endregion Etat transmission
							}, scheduler);

							if (lstUrl.Count == 0)
							{
								Invoke(new Action(() =>
								{
									ucTextProgressBar1.SetNumEtapeText(numEtape, nbEtapes, "Récupération Url en cours pour la sous-catégorie : " + sousCategorie + "..");
								}));
								FlexibleMessageBox.Show(string.Format("Vous n'avez pas d'URL disponible pour le FINESS {0} ({1}) en plus des anciennes URLs : ", trsurl.FinessData, sousCategorie)
									+ DruidesInfos.categorieSelect.ToString()
									+ (sousCategorie.ToString() != string.Empty ? " - " + sousCategorie.ToString() : "")
									+ "\n\nVeuillez relancer la transmission !", "Erreur transmission", MessageBoxButtons.OK, MessageBoxIcon.Stop);
							}
							#endregion Envoi des 2 fichiers <filesnameRegroup> + <filesnameOrigine> renommés

							break;
					}

					#endregion Vérifier l'état du traitement
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// These variables hold the names from the last URL that reached the copy step, so
				// those are the copies removed here. An empty name means no URL got that far.
				if ((tmpFileSended != string.Empty) && (File.Exists(tmpFileSended)))
				{
					File.Delete(tmpFileSended);
				}
				if ((tmpFileOriginSended != string.Empty) && (File.Exists(tmpFileOriginSended)))
				{
					File.Delete(tmpFileOriginSended);
				}
				// Clears the progress message on the UI thread, whether the method returned
				// normally or threw.
				Invoke(new Action(() =>
				{
					ucTextProgressBar1.Message = String.Empty;
				}));
			}

			return ret;
		}
	}
}

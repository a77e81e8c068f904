/*
 * Handles the end of the USMP, PCR and VACCIN supplementary MCO collections on this user control.
 * For each one, a TransmitCollect method takes the collection task and stores its outcome in the
 * shared step field. It then resets the progress label, bar and button image, and either builds
 * reports from the matching aggregated error records or shows a failure box. A
 * SaveInfoTransmission method then takes the nested transmission task and calls CollecteReussie,
 * which also reads step. On success it sends the inventory message and a timestamp for the
 * period's FICHSUP entry and tells the user the transmission succeeded. Because step is shared,
 * the TransmitCollect call for a collection has to set it before its save method runs.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ApiTransmissions.Models.TransmitSteps;
using DruidesClient.Models;
using DruidesClient.Services;
using JR.Utils.GUI.Forms;
using Microsoft.Extensions.DependencyInjection;
using Serilog;
using Serilog.Core;

namespace DruidesClient.UI.UC
{
	public partial class ucMcoFichsup : UserControl
	{
		/// <summary>
		/// Checks t1's status before awaiting it. A faulted task goes straight to the error branch
		/// with step set to Erreur, so its exception is not rethrown here. Any other task is
		/// awaited, and its StepEnum becomes step.
		/// </summary>
		private async Task TransmitCollectUsmpAsync(Task<StepEnum> t1)
		{
			if (t1.Status != TaskStatus.Faulted)
			{
				step = await t1;
				// Four values count as success, the same four that CollecteReussie accepts;
				// anything else, Erreur included, is handled as a failed collection.
				if (step == StepEnum.Ok || step == StepEnum.Complete || step == StepEnum.NoPipelineStepsFound || step == StepEnum.ServiceOk)
				{
					// Control.Invoke runs the reset on the thread that owns the controls and
					// blocks until it finishes, so this method can run on a non-UI thread; the
					// same reset closes every branch of every method here.
					Invoke((Action)delegate
					{
						lblCollectState.Text = string.Empty;
						pgbCollect.Visible = false;
						pgbCollect.Value = 0;
						btnCollectDataMcoFs_Usmp.Image = DruidesClient.Properties.Resources.BtnCollect2;
					});
					// Only records whose TypeCollecte is MCO go to the USMP reports; ToList hands
					// the report service its own list, so later additions to or removals from
					// lstErrAgreg do not reach it.
					rapportFichsupSrv.CreerRapportsMcoFsUsmp(lstErrAgreg.Where((Record x) => x.TypeCollecte == TypeCollecte.MCO).ToList());
				}
				else
				{
					Invoke((Action)delegate
					{
						lblCollectState.Text = string.Empty;
						pgbCollect.Visible = false;
						pgbCollect.Value = 0;
						btnCollectDataMcoFs_Usmp.Image = DruidesClient.Properties.Resources.BtnCollect2;
					});
					// The box is shown after the reset, so the progress bar is already hidden
					// while the user reads the message.
					FlexibleMessageBox.Show("Désolé, le traitement de collecte des données à échoué !", "Collecte des données USMP", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			else
			{
				step = StepEnum.Erreur;
				Invoke((Action)delegate
				{
					lblCollectState.Text = string.Empty;
					pgbCollect.Visible = false;
					pgbCollect.Value = 0;
					btnCollectDataMcoFs_Usmp.Image = DruidesClient.Properties.Resources.BtnCollect2;
				});
				FlexibleMessageBox.Show("Désolé, le traitement de collecte des données à échoué !", "Collecte des données USMP", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// The collection succeeded: both tasks of t2 ran to completion and the step is one of the success values.
		/// </summary>
		private async Task<bool> CollecteReussie(Task<Task> t2)
		{
			// The && short-circuits, so t2.Result is read only after the outer task has completed
			// and cannot block. WhenAny over the single inner task completes when that task does
			// and returns it without rethrowing, so a faulted inner task gives false instead of an
			// exception. Example: outer completed, inner faulted, step Ok gives false.
			return t2.Status == TaskStatus.RanToCompletion && (await Task.WhenAny(t2.Result)).Status == TaskStatus.RanToCompletion
				&& (step == StepEnum.Ok || step == StepEnum.Complete || step == StepEnum.NoPipelineStepsFound || step == StepEnum.ServiceOk);
		}

		/// <summary>
		/// Runs after the USMP collection. On success it records the transmission inventory under
		/// the USMP sub-category; otherwise it only resets the controls and reports that saving the
		/// summary information failed.
		/// </summary>
		private async Task SaveInfoTransmissionQUATEVIA(Task<Task> t2)
		{
			// t2 is the outer task of a nested Task<Task>. Its status says nothing about whether
			// the inner task faulted, so the inner task is waited on and its status checked too.
			if (await CollecteReussie(t2))
			{
				TransmissionUrlSrv transmissionUrlSrv = new TransmissionUrlSrv();
				dateGene = DateTime.Now;
				// Builds a yyyyMMddHHmmss stamp by padding each part to two digits: month 3
				// becomes 03 and second 7 becomes 07, giving 14 digits for a four-digit year;
				// dateGene keeps the same instant in the shared field.
				dateGeneration = $"{dateGene.Year}{dateGene.Month.ToString().PadLeft(2, '0')}{dateGene.Day.ToString().PadLeft(2, '0')}{dateGene.Hour.ToString().PadLeft(2, '0')}{dateGene.Minute.ToString().PadLeft(2, '0')}{dateGene.Second.ToString().PadLeft(2, '0')}";
				// FinessPmsi, Annee and Periode, together with MCO, FICHSUP and USMP, select the
				// entry; FinessPmsi is passed again as a separate argument, and the report
				// service's current MsgInventaireTrans is sent along with the stamp.
				transmissionUrlSrv.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, Champs.MCO.ToString(), Categories.FICHSUP.ToString(), SousCategories.USMP.ToString(), DruidesInfos.FinessPmsi, rapportFichsupSrv.MsgInventaireTrans, dateGeneration);
				if (step == StepEnum.Complete)
				{
					msg = "La transmission des données USMP a été effectué avec succés. \n";
				}
				else
				{
					msg = "La transmission des données USMP a été effectué avec succés. \n";
				}
				Invoke((Action)delegate
				{
					lblCollectState.Text = string.Empty;
					pgbCollect.Visible = false;
					pgbCollect.Value = 0;
					btnCollectDataMcoFs_Usmp.Image = DruidesClient.Properties.Resources.BtnCollect2;
				});
				FlexibleMessageBox.Show(msg, "Collecte des données USMP", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				Invoke((Action)delegate
				{
					lblCollectState.Text = string.Empty;
					pgbCollect.Visible = false;
					pgbCollect.Value = 0;
					btnCollectDataMcoFs_Usmp.Image = DruidesClient.Properties.Resources.BtnCollect2;
				});
				FlexibleMessageBox.Show("Désolé, enregistrement des informations sur le fichier de synthèse de la transmissions est échoué !", "Collecte des données USMP", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Same flow as the USMP method, but it drives the PCR button and builds the PCR reports.
		/// </summary>
		private async Task TransmitCollectPcrAsync(Task<StepEnum> t1)
		{
			if (t1.Status != TaskStatus.Faulted)
			{
				step = await t1;
				if (step == StepEnum.Ok || step == StepEnum.Complete || step == StepEnum.NoPipelineStepsFound || step == StepEnum.ServiceOk)
				{
					Invoke((Action)delegate
					{
						lblCollectState.Text = string.Empty;
						pgbCollect.Visible = false;
						pgbCollect.Value = 0;
						btnCollectDataMcoFs_Pcr.Image = DruidesClient.Properties.Resources.BtnCollect2;
					});
					// The PCR reports take only records whose TypeCollecte is PCR.
					rapportFichsupSrv.CreerRapportsMcoFsPcr(lstErrAgreg.Where((Record x) => x.TypeCollecte == TypeCollecte.PCR).ToList());
				}
				else
				{
					Invoke((Action)delegate
					{
						lblCollectState.Text = string.Empty;
						pgbCollect.Visible = false;
						pgbCollect.Value = 0;
						btnCollectDataMcoFs_Pcr.Image = DruidesClient.Properties.Resources.BtnCollect2;
					});
					FlexibleMessageBox.Show("Désolé, le traitement de collecte des données à échoué !", "Collecte des données PCR", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			else
			{
				step = StepEnum.Erreur;
				Invoke((Action)delegate
				{
					lblCollectState.Text = string.Empty;
					pgbCollect.Visible = false;
					pgbCollect.Value = 0;
					btnCollectDataMcoFs_Pcr.Image = DruidesClient.Properties.Resources.BtnCollect2;
				});
				FlexibleMessageBox.Show("Désolé, le traitement de collecte des données à échoué !", "Collecte des données PCR", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Mirrors the USMP save but files the inventory under the PCR sub-category and resets the
		/// PCR button.
		/// </summary>
		private async Task SaveInfoTransmissionPCR(Task<Task> t2)
		{
			if (await CollecteReussie(t2))
			{
				TransmissionUrlSrv transmissionUrlSrv = new TransmissionUrlSrv();
				dateGene = DateTime.Now;
				dateGeneration = $"{dateGene.Year}{dateGene.Month.ToString().PadLeft(2, '0')}{dateGene.Day.ToString().PadLeft(2, '0')}{dateGene.Hour.ToString().PadLeft(2, '0')}{dateGene.Minute.ToString().PadLeft(2, '0')}{dateGene.Second.ToString().PadLeft(2, '0')}";
				transmissionUrlSrv.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, Champs.MCO.ToString(), Categories.FICHSUP.ToString(), SousCategories.PCR.ToString(), DruidesInfos.FinessPmsi, rapportFichsupSrv.MsgInventaireTrans, dateGeneration);
				if (step == StepEnum.Complete)
				{
					msg = "La transmission des données PCR a été effectué avec succés. \n";
				}
				else
				{
					msg = "La transmission des données PCR a été effectué avec succés. \n";
				}
				Invoke((Action)delegate
				{
					lblCollectState.Text = string.Empty;
					pgbCollect.Visible = false;
					pgbCollect.Value = 0;
					btnCollectDataMcoFs_Pcr.Image = DruidesClient.Properties.Resources.BtnCollect2;
				});
				FlexibleMessageBox.Show(msg, "Collecte des données PCR", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				Invoke((Action)delegate
				{
					lblCollectState.Text = string.Empty;
					pgbCollect.Visible = false;
					pgbCollect.Value = 0;
					btnCollectDataMcoFs_Pcr.Image = DruidesClient.Properties.Resources.BtnCollect2;
				});
				FlexibleMessageBox.Show("Désolé, enregistrement des informations sur le fichier de synthèse de la transmissions est échoué !", "Collecte des données PCR", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Same flow again for vaccination, driving the VACCIN button and its reports.
		/// </summary>
		private async Task TransmitCollectVaccinAsync(Task<StepEnum> t1)
		{
			if (t1.Status != TaskStatus.Faulted)
			{
				step = await t1;
				if (step == StepEnum.Ok || step == StepEnum.Complete || step == StepEnum.NoPipelineStepsFound || step == StepEnum.ServiceOk)
				{
					Invoke((Action)delegate
					{
						lblCollectState.Text = string.Empty;
						pgbCollect.Visible = false;
						pgbCollect.Value = 0;
						btnCollectDataMcoFs_Vaccin.Image = DruidesClient.Properties.Resources.BtnCollect2;
					});
					// The vaccination reports receive the records whose TypeCollecte is MCO.
					rapportFichsupSrv.CreerRapportsMcoFsVaccin(lstErrAgreg.Where((Record x) => x.TypeCollecte == TypeCollecte.MCO).ToList());
				}
				else
				{
					Invoke((Action)delegate
					{
						lblCollectState.Text = string.Empty;
						pgbCollect.Visible = false;
						pgbCollect.Value = 0;
						btnCollectDataMcoFs_Vaccin.Image = DruidesClient.Properties.Resources.BtnCollect2;
					});
					FlexibleMessageBox.Show("Désolé, le traitement de collecte des données à échoué !", "Collecte des données VACCIN", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			else
			{
				step = StepEnum.Erreur;
				Invoke((Action)delegate
				{
					lblCollectState.Text = string.Empty;
					pgbCollect.Visible = false;
					pgbCollect.Value = 0;
					btnCollectDataMcoFs_Vaccin.Image = DruidesClient.Properties.Resources.BtnCollect2;
				});
				FlexibleMessageBox.Show("Désolé, le traitement de collecte des données à échoué !", "Collecte des données VACCIN", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Saves the vaccination transmission under the VACCIN sub-category once CollecteReussie
		/// has checked both tasks and step.
		/// </summary>
		private async Task SaveInfoTransmissionVaccin(Task<Task> t2)
		{
			if (await CollecteReussie(t2))
			{
				TransmissionUrlSrv transmissionUrlSrv = new TransmissionUrlSrv();
				dateGene = DateTime.Now;
				dateGeneration = $"{dateGene.Year}{dateGene.Month.ToString().PadLeft(2, '0')}{dateGene.Day.ToString().PadLeft(2, '0')}{dateGene.Hour.ToString().PadLeft(2, '0')}{dateGene.Minute.ToString().PadLeft(2, '0')}{dateGene.Second.ToString().PadLeft(2, '0')}";
				// A fresh timestamp is taken on each save, so the value passed for VACCIN reflects
				// when this call ran, not when the collection began.
				transmissionUrlSrv.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, Champs.MCO.ToString(), Categories.FICHSUP.ToString(), SousCategories.VACCIN.ToString(), DruidesInfos.FinessPmsi, rapportFichsupSrv.MsgInventaireTrans, dateGeneration);
				if (step == StepEnum.Complete)
				{
					msg = "La transmission des données VACCIN a été effectué avec succés. \n";
				}
				else
				{
					msg = "La transmission des données VACCIN a été effectué avec succés. \n";
				}
				Invoke((Action)delegate
				{
					lblCollectState.Text = string.Empty;
					pgbCollect.Visible = false;
					pgbCollect.Value = 0;
					btnCollectDataMcoFs_Vaccin.Image = DruidesClient.Properties.Resources.BtnCollect2;
				});
				FlexibleMessageBox.Show(msg, "Collecte des données VACCIN", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				Invoke((Action)delegate
				{
					lblCollectState.Text = string.Empty;
					pgbCollect.Visible = false;
					pgbCollect.Value = 0;
					btnCollectDataMcoFs_Vaccin.Image = DruidesClient.Properties.Resources.BtnCollect2;
				});
				// On failure nothing is sent to TransmissionUrlSrv; the controls are reset and the
				// box names the VACCIN collection.
				FlexibleMessageBox.Show("Désolé, enregistrement des informations sur le fichier de synthèse de la transmissions est échoué !", "Collecte des données VACCIN", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
	}
}

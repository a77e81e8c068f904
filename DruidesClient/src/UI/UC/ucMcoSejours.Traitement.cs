/*
 * Starts the stay processing for the current establishment on the remote processing service and
 * reports its outcome in the UI. CheckTraitement first reads the processing state and refuses to
 * start unless it is FREE or SUCCESS. Otherwise it sends the process command and polls the state
 * every two seconds while it stays PROCESSING, updating the progress bar from this control's
 * thread through Invoke. Success or failure is reported in a message box, and an exception becomes
 * a false result. In every case the finally block resets the cursor, hides the wait picture and
 * re-reads the transmission state.
 */
using DruidesClient.Common;
using DruidesClient.Models;
using DruidesClient.UI.DruidesColor;
using JR.Utils.GUI.Forms;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoSejours : UserControl
    {
		/// <summary>
		/// Returns true only when the tracked state ends as SUCCESS, and false when the pre-check
		/// rejects the state or an exception is caught.
		/// </summary>
		private async Task<bool> CheckTraitement()
		{
			Cursor = Cursors.AppStarting;
			pbWait.Visible = true;
			try
			{
				#region Vérification si le T1 de cet établissement est à l'état FREE donc le processing de séjour ne peut être lancé
				EtatTraitement etatTraitT1 = EtatTraitement.INDETERMINE;
				try
				{
					var statutT1 = await DruidesInfos.TraitSrv.GetEtatTraitement(Cst.MCO.ProcessType.Sejours, Cst.MCO.CodeTypeProcessSejour, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
					etatTraitT1 = Utils.ToEnum(statutT1.Etat, EtatTraitement.INDETERMINE);
				}
				catch { etatTraitT1 = EtatTraitement.INDETERMINE; }

				// For example PROCESSING or INDETERMINE sets the display to INDETERMINE and
				// returns false without sending the command; the finally block then overwrites
				// that display with the state it reads back.
				if (etatTraitT1 != EtatTraitement.FREE && etatTraitT1 != EtatTraitement.SUCCESS)
				{
					this.Invoke(new Action(() => ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE));
					FlexibleMessageBox.Show(Msg.StatutT1Invalide, Cst.Intitule.TraitementSejour, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return false;
				}
				#endregion

				#region Traitement
				EtatTraitement etatTraitTracking;
				string trtEnCours = "";
				int cptTracking = 1;
				// One step only, so the bar shows step 0 of 1 before the command and is
				// incremented once on success.
				const int nbEtapes = 1;

				this.Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(0, nbEtapes, string.Format("{0}{1}", DruidesInfos.FinessPmsi, Msg.FluxTransmisEnCours))));
				// An exception from this call is not caught here and goes to the outer catch,
				// which shows its message and returns false.
				await DruidesInfos.TraitSrv.ProcessCommandOnPmsi(Cst.MCO.ProcessType.Sejours, DruidesInfos.AnneePeriode, Cst.MCO.CodeTypeProcessSejour, DruidesInfos.FinessPmsi, DruidesInfos.PeriodeForM0);

				// The body always runs at least once, and a failed poll falls into the error
				// branch as INDETERMINE.
				do
				{
					try
					{
						var statutTracking = await DruidesInfos.TraitSrv.GetEtatTraitement(Cst.MCO.ProcessType.Sejours, Cst.MCO.CodeTypeProcessSejour, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
						etatTraitTracking = Utils.ToEnum(statutTracking.Etat, EtatTraitement.INDETERMINE);
					}
					catch { etatTraitTracking = EtatTraitement.INDETERMINE; }

					if (etatTraitTracking == EtatTraitement.PROCESSING)
					{
						this.Invoke(new Action(() => ucTextProgressBar1.SetNumEtapeText(cptTracking, nbEtapes, string.Format("{0}{1}{2}", trtEnCours, DruidesInfos.FinessPmsi, Msg.FluxTransmisEnCours))));
						// The loop has no time limit and keeps polling as long as the service
						// reports PROCESSING.
						await Task.Delay(2000);
					}
					else if (etatTraitTracking == EtatTraitement.SUCCESS)
					{
						this.Invoke(new Action(() => ucTextProgressBar1.NumEtape++));
						FlexibleMessageBox.Show(string.Format("{0}{1}{2}", Msg.AnalyseMCODebutE1_2001, DruidesInfos.FinessPmsi, Msg.AnalyseMco_Reussie), Cst.Intitule.TraitementSejour, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						this.Invoke(new Action(() => ucTextProgressBar1.ProgressColor = DruidesColor.DruidesColor.BleuClair.Color));
						FlexibleMessageBox.Show(string.Format("{0}{1}{2}{3}{4}", Msg.AnalyseMCODebutE1_2001, DruidesInfos.FinessPmsi, Msg.AnalyseMco_Echec, etatTraitTracking.ToString(), @" n°2185-3. Veuillez relancer le traitement. Cf glossaire afin de connaître la définition de l'état."), Cst.Intitule.TraitementSejour, MessageBoxButtons.OK, MessageBoxIcon.Error);
						// The catch below receives this exception, shows its message again and
						// sets the bar colour to white, replacing the light blue set just above.
						throw new Exception(string.Format("{0}{1}{2}{3}{4}", Msg.AnalyseMCODebutE1_2001, DruidesInfos.FinessPmsi, Msg.AnalyseMco_Echec, etatTraitTracking.ToString(), @" n°2185-3. Veuillez relancer le traitement. Cf glossaire afin de connaître la définition de l'état."));
					}
					cptTracking++;
				}
				while (etatTraitTracking == EtatTraitement.PROCESSING);

				#endregion

				return true;
			}
			catch (Exception ex)
			{
				this.Invoke(new Action(() => ucTextProgressBar1.ProgressColor = DruidesColor.DruidesColor.Blanc.Color));
				FlexibleMessageBox.Show(ex.Message);
				return false;
			}
			finally
			{
				Cursor = Cursors.Default;
				pbWait.Visible = false;
				#region Etat Transmission du séjour

				if (!DesignMode && ucEtatTransmission != null)
				{
					try
					{
						// Because this await runs inside finally, the method returns its result
						// only after the transmission state has been read.
						TransmissionStatut statutTransm = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.Sejours, Cst.MCO.CodeTypeProcessSejour, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
						ucEtatTransmission.EtatTransmission = Utils.ToEnum(statutTransm.Etat, EtatTransmission.INDETERMINE);
					}
					catch { ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE; }
				}
				#endregion
			}
		}
    }
}

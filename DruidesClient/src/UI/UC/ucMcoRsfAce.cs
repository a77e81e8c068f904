/*
 * Runs the RSF-ACE invoice screen: the user picks an RSFACE file in an import control, then
 * controls it, exports it, builds In/Out archives, transmits it or starts server processing, each
 * from its own button. The selected path, report paths and the control-in-progress flag live in
 * the static McoInfos.RsfAce and DruidesInfos state, so every handler works from what the last
 * file selection or control run left there. Controler, Exporter and GenererInOut run on the thread
 * pool through Task.Run and send every UI update back through Invoke, while Transmettre and
 * Traiter are awaited on the UI thread. Controler rebuilds the origin zip that export, In/Out and
 * transmission later copy, and those three first check File.Exists on the regrouped gzip file.
 * GererAccessibiliteUC disables the buttons when an operation starts and re-enables them in the
 * finally block of the control, export, In/Out and transmission methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ApiTransmissions.Models.TransmitSteps;
using DruidesClient.Common;
using DruidesClient.Models;
using static DruidesClient.Models.Cst;
using DruidesClient.Services;
using Microsoft.WindowsAPICodePack.Dialogs;
using ApiResponse = IO.Swagger.Models.ApiResponse;

namespace DruidesClient.UI.UC
{
	/// <summary>
	/// User control with no public state of its own; everything it reads or writes between clicks
	/// goes through McoInfos.RsfAce and DruidesInfos, so two instances would share the same file
	/// and report paths.
	/// </summary>
	public class ucMcoRsfAce : System.Windows.Forms.UserControl
	{
		#region Déclaration des membres de la classe
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private GroupBox gbFactures;
		/// <summary>
		/// File picker for the invoice file; its TypeFichier is RSFACE, which is the value the
		/// select and clear handlers test before touching McoInfos.RsfAce.FichierRsfAce.
		/// </summary>
		private ucImportFichier ucImportFichierRSFACE;
		/// <summary>
		/// Carries the validation message shown next to the import control; ValiderSaisies clears
		/// it before each new check.
		/// </summary>
		private ErrorProvider errorProvider;
		private GroupBox gbTransmission;
		/// <summary>
		/// Shows the remote transmission state and holds the report paths; the edit handlers reset
		/// those paths from McoInfos on each click.
		/// </summary>
		private ucEtatTransmission ucEtatTransmission;
		#endregion
		private DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
		private Button btnTraiter;
		private Button btnTransmettre;
		private Button btnControler;
		/// <summary>
		/// Wait animation, shown whenever GererAccessibiliteUC disables the screen and also set
		/// directly by Traiter.
		/// </summary>
		private PictureBox pbWait;
		private Panel panel1;
		private Button btnEtatePMSI;
		/// <summary>
		/// Step/message bar; code running on a pool thread must update it through Invoke.
		/// </summary>
		private ucTextProgressBar ucTextProgressBar1;
		private Button btnExporter;
		private Button btnInOut;
		#region Constructeur
		public ucMcoRsfAce()
		{
			// Cet appel est requis par le concepteur Windows Form.
			InitializeComponent();
		}
		#endregion

		#region Evènements
		/// <summary>
		/// Async void handler: configures the child controls first, then queries the transmission
		/// state, then wires the child events and sets the buttons once the query has returned or
		/// failed.
		/// </summary>
		private async void ucMcoRsfAce_Load(object sender, EventArgs e)
		{
			ucImportFichierRSFACE.TitreFichier = "RSFACE";
			ucImportFichierRSFACE.TypeFichier = TypeFichier.RSFACE;
			ucImportFichierRSFACE.EditionFichier = false;
			ucEtatTransmission.FichierRapportGlobal = McoInfos.RsfAce.FichierRapportRsfAceGlobal;
			ucEtatTransmission.FichierRapportDetailCsv = McoInfos.RsfAce.FichierRapportRsfAceDetailCsv;
			ucEtatTransmission.TitreFichier = "RSFACE";
			// Skipped in the designer so that no service call is made while the control is being
			// drawn there.
			if (!DesignMode)
			{
				try
				{
					if (!DruidesInfos.ModeHorsLigne)
					{
						// ConfigureAwait(true) resumes on the UI thread, which the following
						// property assignments and event wiring need; INDETERMINE is passed as the
						// default value for the state conversion.
						TransmissionStatut transmissionStatut = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.Rsface, Cst.MCO.CodeTypeProcessRsfAce, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi).ConfigureAwait(true);
						ucEtatTransmission.EtatTransmission = DruidesClient.Common.Utils.ToEnum<EtatTransmission>(transmissionStatut.Etat, EtatTransmission.INDETERMINE);
					}
					else
					{
						// Offline mode makes no request and shows the state as unavailable.
						ucEtatTransmission.EtatTransmission = EtatTransmission.INDISPONIBLE;
					}
				}
				catch
				{
					// Any failure of the request is shown as an undetermined state instead of
					// escaping the async void handler, where it would be rethrown on the UI
					// synchronization context.
					ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
				}

			}
			ucImportFichierRSFACE.btnSelectFichierClick += new System.EventHandler(ucImportFichier_btnSelectFichierClick);
			ucImportFichierRSFACE.btnClearClick += new System.EventHandler(ucImportFichier_btnClearClick);
			// Leaving the import control runs the same handler as the select button, so a path
			// typed by hand and then tabbed away from also reaches McoInfos.RsfAce.FichierRsfAce.
			ucImportFichierRSFACE.Leave += new System.EventHandler(ucImportFichier_btnSelectFichierClick);
			ucEtatTransmission.btnEditRapportGlobalClick += new System.EventHandler(ucEtatTransmission_btnEditRapportGlobalClick);
			ucEtatTransmission.btnEditRapportDetailClick += new System.EventHandler(ucEtatTransmission_btnEditRapportDetailClick);
			ucEtatTransmission.btnRefreshEtatClick += new System.EventHandler(ucEtatTransmission_btnRefreshEtatClick);
			// Copies whatever path the import control already holds into the shared state, so
			// later steps see it without a new selection.
			McoInfos.RsfAce.FichierRsfAce = ucImportFichierRSFACE.NomFichier;
			btnEtatePMSI.Enabled = !DruidesInfos.ModeHorsLigne;
			btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
			btnExporter.Enabled = true;
			btnTraiter.Enabled = !DruidesInfos.ModeHorsLigne;
			btnTransmettre.Enabled = !DruidesInfos.ModeHorsLigne;
			// Looks the refresh picture up by its name; the control collection indexer returns
			// null when no child has that key, so ucEtatTransmission must contain a control named
			// picRefreshEtat.
			ucEtatTransmission.Controls["picRefreshEtat"].Enabled = !DruidesInfos.ModeHorsLigne;
		}

		/// <summary>
		/// Each time the control becomes visible again it reloads the file name and recomputes the
		/// buttons; the empty catch lets any failure here pass silently.
		/// </summary>
		private void ucMcoRsfAce_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				try
				{
					ucImportFichierRSFACE.ChargerNomFichier();
					McoInfos.RsfAce.FichierRsfAce = ucImportFichierRSFACE.NomFichier;

					// The &= form only ever turns a button off, so a button disabled by an
					// operation still running stays disabled; btnControler is instead assigned
					// straight from the control-in-progress flag.
					btnEtatePMSI.Enabled &= !DruidesInfos.ModeHorsLigne;
					btnControler.Enabled = !DruidesInfos.TokenControleEnCours;
					btnExporter.Enabled &= btnExporter.Enabled;
					btnTraiter.Enabled &= !DruidesInfos.ModeHorsLigne;
					btnTransmettre.Enabled &= !DruidesInfos.ModeHorsLigne;

					ucEtatTransmission.Controls["picRefreshEtat"].Enabled &= !DruidesInfos.ModeHorsLigne;
				}
				catch
				{

				}
			}
		}

		/// <summary>
		/// btnSelectFichier click on UC ucImportFichier
		/// </summary>
		protected void ucImportFichier_btnSelectFichierClick(object sender, EventArgs e)
		{
			// The cast assumes the handler is only attached to ucImportFichier instances; any
			// other sender throws InvalidCastException.
			ucImportFichier uc = (ucImportFichier)sender;
			if (uc.TypeFichier == TypeFichier.RSFACE)
			{
				McoInfos.RsfAce.FichierRsfAce = uc.NomFichier;
			}
		}

		/// <summary>
		/// btnClear Click on UC ucImportFichier 
		/// </summary>
		protected void ucImportFichier_btnClearClick(object sender, EventArgs e)
		{
			ucImportFichier uc = (ucImportFichier)sender;
			// Clearing the picker empties the shared path, so the steps that read
			// McoInfos.RsfAce.FichierRsfAce then see no file.
			if (uc.TypeFichier == TypeFichier.RSFACE) McoInfos.RsfAce.FichierRsfAce = string.Empty;
		}

		/// <summary>
		/// EditRapport Click on UC ucEtatTransmission - Edition Rapport Global
		/// </summary>
		protected void ucEtatTransmission_btnEditRapportGlobalClick(object sender, EventArgs e)
		{
			// Does not open anything itself; it only refreshes the report paths the control holds
			// so they follow any change made in McoInfos since Load.
			ucEtatTransmission ucEtat = (ucEtatTransmission)sender;
			ucEtat.FichierRapportGlobal = McoInfos.RsfAce.FichierRapportRsfAceGlobal;
			ucEtat.FichierRapportDetailCsv = McoInfos.RsfAce.FichierRapportRsfAceDetailCsv;
		}

		/// <summary>
		/// EditRapport Click on UC ucEtatTransmission - Edition Rapport Détail
		/// </summary>
		protected void ucEtatTransmission_btnEditRapportDetailClick(object sender, EventArgs e)
		{
			ucEtatTransmission ucEtat = (ucEtatTransmission)sender;
			ucEtat.FichierRapportGlobal = McoInfos.RsfAce.FichierRapportRsfAceGlobal;
			// Prefers the aggregated detail CSV when it exists on disk and falls back to the plain
			// detail CSV otherwise.
			ucEtat.FichierRapportDetailCsv = File.Exists(McoInfos.RsfAce.FichierRapportRsfAceAgregDetailCsv) ? McoInfos.RsfAce.FichierRapportRsfAceAgregDetailCsv : McoInfos.RsfAce.FichierRapportRsfAceDetailCsv;
		}

		/// <summary>
		/// Refresh Etat Click on UC ucEtatTransmission
		/// </summary>
		protected async void ucEtatTransmission_btnRefreshEtatClick(object sender, EventArgs e)
		{
			ucEtatTransmission ucEtat = (ucEtatTransmission)sender;
			try
			{
				// Same status query as in Load; a failure again shows INDETERMINE.
				TransmissionStatut transmissionStatut = await DruidesInfos.TransSrv.GetEtatTransmission(Cst.MCO.ProcessType.Rsface, Cst.MCO.CodeTypeProcessRsfAce, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi).ConfigureAwait(true);
				ucEtat.EtatTransmission = DruidesClient.Common.Utils.ToEnum<EtatTransmission>(transmissionStatut.Etat, EtatTransmission.INDETERMINE);
			}
			catch
			{
				ucEtat.EtatTransmission = EtatTransmission.INDETERMINE;
			}
		}

		/// <summary>
		/// Etat PMSI
		/// </summary>
		private void btnEtatePMSI_Click(object sender, EventArgs e)
		{
			try
			{
				// Opens the PMSI state dialog modally, so the screen is blocked until it closes;
				// errors raised while building or showing it go to the message box below.
				EtatePmsiSimpleUI ePmsi = new EtatePmsiSimpleUI(DruidesClient.Models.Cst.MCO.ProcessType.Rsface, DruidesClient.Models.Cst.MCO.CodeTypeProcessRsfAce, DruidesClient.Models.Cst.MCO.CodeTypeProcessRsfAce);
				ePmsi.ShowDialog();
			}
			catch (Exception ex)
			{
				JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Une erreur est apparue lors du chargement des états PMSI : " + Environment.NewLine + ex.Message, "Etat de PMSI global", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Controler Asynchrone
		/// </summary>
		private async void btnControler_Click(object sender, EventArgs e)
		{
			try
			{

				// The && short-circuits, so ValiderParamRep only runs once the file itself has
				// passed ValiderSaisies.
				if (ValiderSaisies() && DruidesInfosSrv.ValiderParamRep(true, true, true, false))
				{
					ucTextProgressBar1.Titre = "Recherche d’anomalies Agrégées en cours";
					ucTextProgressBar1.SetNumEtapeText(0, 1, "Initialisation du contrôle ...");
					// Buttons are disabled before the background task starts; Controler re-enables
					// them in its own finally block.
					GererAccessibiliteUC(false);
					// The task is not awaited, so this try/catch only covers the setup above;
					// Controler reports its own errors.
					Task.Run(() => Controler());

				}

			}
			catch (Exception ex)
			{
				JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Une erreur est apparue lors du traitement de rechercher d'anomalies agrégées : " + Environment.NewLine + ex.Message, "Recherche d’anomalies Agrégées en cours", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// btnExporter_Click 
		/// </summary>
		private void btnExporter_Click(object sender, EventArgs e)
		{
			// Stays empty when the folder dialog is cancelled, and the empty check below then
			// starts nothing.
			string repTelecharge = string.Empty;
			if (DruidesInfosSrv.ValiderParamRep(true, false, false, true))
			{
				// Export needs the regrouped gzip file on disk; without it only an information box
				// is shown.
				if (File.Exists(McoInfos.RsfAce.FichierRegroupRsfAceGZip))
				{
					ucTextProgressBar1.Titre = "Exportation en cours";
					ucTextProgressBar1.SetNumEtapeText(0, 1, "Initialisation de l’export du fichier de facture RSF-ACE");

					// With IsFolderPicker set, FileName returns the chosen folder rather than a
					// file.
					CommonOpenFileDialog dlg = new CommonOpenFileDialog();
					dlg.IsFolderPicker = true;
					dlg.Title = "Sélectionner le répertoire d'export : ";
					if (dlg.ShowDialog() == CommonFileDialogResult.Ok)
					{
						repTelecharge = dlg.FileName;
					}
					if (repTelecharge != string.Empty)
					{
						GererAccessibiliteUC(false);
						// Exporter runs on a pool thread and goes back to the UI thread through
						// Invoke for every screen update.
						Task.Run(() => Exporter(repTelecharge));
					}
				}
				else
				{
					JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Le fichier RSFACE sélectionné n'a pas été chargé, vous ne pouvez pas effectuer d'export. \nVeuillez charger un fichier RSFACE au préalable.", "Exportation en cours", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Same flow as the export button, but produces the In/Out archives in the chosen folder
		/// through GenererInOut.
		/// </summary>
		private void btnInOut_Click(object sender, EventArgs e)
		{
			string repTelecharge = string.Empty;
			if (DruidesInfosSrv.ValiderParamRep(true, false, false, true))
			{
				if (File.Exists(McoInfos.RsfAce.FichierRegroupRsfAceGZip))
				{
					ucTextProgressBar1.Titre = "Transformation des fichiers RSFACE en IN-OUT";
					ucTextProgressBar1.SetNumEtapeText(0, 1, "Initialisation de la transformation du fichiers de facture RSF-ACE en IN-OUT");

					CommonOpenFileDialog dlg = new CommonOpenFileDialog();
					dlg.IsFolderPicker = true;
					dlg.Title = "Sélectionner le répertoire de d'enregistrement : ";
					if (dlg.ShowDialog() == CommonFileDialogResult.Ok)
					{
						repTelecharge = dlg.FileName;
					}
					if (repTelecharge != string.Empty)
					{
						GererAccessibiliteUC(false);
						Task.Run(() => GenererInOut(repTelecharge));
					}
				}
				else
				{
					JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Le fichier RSFACE sélectionné n'a pas été chargé, vous ne pouvez pas effectuer d'export. \nVeuillez charger un fichier RSFACE au préalable.", "Export en cours : ", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Transmettre Asynchrone
		/// </summary>
		private async void btnTransmettre_Click(object sender, EventArgs e)
		{
			// Awaited directly, so exceptions rethrown by Transmettre arrive in the catch below on
			// the UI thread.
			if (DruidesInfosSrv.ValiderParamRep(true, true, false, false))
			{
				if (File.Exists(McoInfos.RsfAce.FichierRegroupRsfAceGZip))
				{
					ucTextProgressBar1.Titre = "Transmission du fichier de facture";
					ucTextProgressBar1.SetNumEtapeText(0, 1, "Initialisation de l’envoi du fichier de facture RSF-ACE aux PAN-COMPO ");
					// Transmettre's finally block re-enables the buttons whatever the outcome.
					GererAccessibiliteUC(false);
					try
					{
						await Transmettre();
					}
					catch (Exception ex)
					{
						JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Une erreur est apparue lors de la transmission du fichier de facture : " + Environment.NewLine + ex.Message, "Transmission du fichier de facture", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else
				{
					JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Le fichier RSFACE sélectionné n'a pas été chargé, vous ne pouvez pas effectuer la transmission. \nVeuillez charger un fichier RSFACE au préalable.", "Transmission du fichier de facture", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Traiter Asynchrone
		/// </summary>
		private async void btnTraiter_Click(object sender, EventArgs e)
		{
			// No parameter or file check is made here; Traiter itself checks the server state and
			// shows its own errors.
			ucTextProgressBar1.Titre = "Traitement de l'export";
			ucTextProgressBar1.SetNumEtapeText(0, 1, "Initialisation du traitement du fichier de facture RSF-ACE...");
			// Traiter is awaited on the UI thread, so its Invoke calls run synchronously on that
			// same thread.
			await Traiter();
		}
		#endregion

		#region Methode(s) public(s)
		/// <summary>
		/// Valider saisies
		/// </summary>
		public bool ValiderSaisies()
		{
			// Clears any earlier message so a problem already fixed no longer shows.
			errorProvider.Clear();
			return ValiderFichier(ucImportFichierRSFACE, true);
		}

		/// <summary>
		/// Vérifier la saisie d'un fichier à importer 
		/// </summary>
		private bool ValiderFichier(ucImportFichier uc, bool saisieOblig)
		{
			//Contrôle de saisie
			if (string.IsNullOrEmpty(uc.txtFichierImport.Text) & saisieOblig)
			{
				// Checks run in order: empty path when mandatory, missing file, zero length,
				// non-text content; the first failure sets the message and returns false. With
				// saisieOblig false and an empty path, every later test needs a non-empty path, so
				// the method returns true.
				errorProvider.SetError(uc, "Vous devez saisir un fichier à importer pour " + uc.TitreFichier);
				return false;
			}
			if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !File.Exists(uc.txtFichierImport.Text))
			{
				errorProvider.SetError(uc, "Le fichier à importer pour " + uc.TitreFichier + " n'existe pas !");
				return false;
			}
			if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && File.Exists(uc.txtFichierImport.Text))
			{
				var fichier = new FileInfo(uc.txtFichierImport.Text);
				// An empty file is rejected before the text-format check is reached.
				if (fichier.Length == 0)
				{
					errorProvider.SetError(uc, "Le fichier à importer pour " + uc.TitreFichier + " est vide !");
					return false;
				}
			}
			if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !Common.Utils.IsTextFile(uc.txtFichierImport.Text))
			{
				errorProvider.SetError(uc, "Le fichier à importer pour " + uc.TitreFichier + " n'est pas au bon format !");
				return false;
			}
			return true;
		}


		/// <summary>
		/// Rebuilds the origin archive holding the selected file as its single entry; it returns
		/// true or throws.
		/// </summary>
		public bool CreerArchiveOrigine()
		{
			bool result = true;
			string entryRename = string.Empty;
			try
			{
				// A previous archive from an earlier control run is removed first so the new one
				// holds only the current file.
				if (File.Exists(McoInfos.RsfAce.FichierOrigineRsfAceZip))
				{
					// un précédent fichier existe, on le supprime
					File.Delete(McoInfos.RsfAce.FichierOrigineRsfAceZip);
				}

				using (FileStream zipToOpen = new FileStream(McoInfos.RsfAce.FichierOrigineRsfAceZip, FileMode.Create))
				{
					using (ZipArchive zip = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
					{
						// Entry name is FinessPmsi_Annee_Periode_ plus the RSF-ACE extension, e.g.
						// F_A_P_ext for those four values, whatever the selected file is called on
						// disk.
						entryRename = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + Cst.MCO.ExtensionRsfAce;
						// Reads the path straight from the import text box, not from
						// McoInfos.RsfAce.FichierRsfAce.
						zip.CreateEntryFromFile(ucImportFichierRSFACE.txtFichierImport.Text, entryRename, CompressionLevel.Fastest);
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				// Passes the failure on to the caller; Controler catches it and shows the message.
				throw ex;
			}
		}

		/// <summary>
		/// Controler
		/// </summary>
		public async Task<bool> Controler()
		{
			// Four-step control: clear the old reports, aggregate the file, rebuild the origin
			// archive, post it for control, then build the reports and record the inventory
			// message. result is never set to false, so callers always get true.
			bool result = true;
			// Under Task.Run there is no synchronization context, so context falls back to
			// TaskScheduler.Current, the default scheduler, and the second continuation runs on a
			// pool thread, which is why it still uses Invoke.
			TaskScheduler context = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;

			List<Record> lstErrAgreg = null;
			try
			{
				// Set for the whole run so that Load, VisibleChanged and GererAccessibiliteUC keep
				// btnControler disabled; the finally block clears it.
				DruidesInfos.TokenControleEnCours = true;
				StepEnum step = StepEnum.InError;
				bool requeteEnEchec = false;
				// Créer un fichier agrégé pour l'envoyer à l'api de contrôles
				string jsonPmsi = string.Empty;
				string jsonPan = string.Empty;
				// Total shown by the progress bar; the steps below report 1 to 4 of 4.
				int nbEtapes = 4;
				McoAgregerJsonSrv mcoAgregerJsonSrv = new McoAgregerJsonSrv();
				RapportMCORsfAceSrv rapportRsfAceSrv = new RapportMCORsfAceSrv();
				// On supprime les rapports existants
				Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Préparation des fichiers en erreurs"); }));
				// Old reports are deleted before any new aggregation so that a failed run leaves
				// none from an earlier file.
				rapportRsfAceSrv.SupprimerRapports();
				Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(2, nbEtapes, "Agrégation du fichier d'origine en cours"); }));
				// Aggregation errors; the list later feeds the report build and is compared with
				// NbErrAgregMax.
				lstErrAgreg = mcoAgregerJsonSrv.AgregerRsfAceToJson();
				step = StepEnum.InError;
				//uuid:	groupement de chiffres et de lettres utilisés pour identifier une ressource unique (ici, c'est la facture/le panier) Obligatoire
				Guid gd = Guid.NewGuid();
				jsonPmsi = gd.ToString();
				gd = Guid.NewGuid();
				jsonPan = gd.ToString();
				// Must run before the request and before any export or transmission, which copy
				// the archive it writes.
				CreerArchiveOrigine();
				Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(3, nbEtapes, "Contrôle du fichier en cours..."); }));
				// The awaited task is the outer continuation; the only await inside the first
				// continuation is on t1, which has already finished, so its body runs to the end
				// before the second continuation reads step and requeteEnEchec.
				await DruidesInfos.TransSrv.ControlePostRequest(Cst.MCO.ProcessType.Rsface, DruidesInfos.AnneePeriode, DruidesInfos.PeriodeForM0, jsonPmsi, jsonPan, McoInfos.RsfAce.FichierRegroupRsfAceGZip, string.Empty, McoInfos.RsfAce.FichierResultLogRsfAceGZip, McoInfos.RsfAce.FichierResultCounterRsfAce, McoInfos.RsfAce.RepResultLogRsfAce, Champs.MCO, Categories.RSFACE, SousCategories.RSFACE, Cst.MCO.CodeTypeProcessRsfAce, DruidesInfos.FinessPmsi, false, false)
					.ContinueWith(async t1 =>
					{
						if (t1.Status == TaskStatus.Faulted)
						{
							requeteEnEchec = true;
							Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(3, nbEtapes, "Le contrôle du fichier n'est pas terminé."); GererAccessibiliteUC(true); }));
							JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Le contrôle du fichier n'est pas terminé.", "RSFACE", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						else
						{
							step = await t1;
							// Rejected, Done, DoneWithWarnings and InError all count as a finished
							// control and lead to report creation; any other state is treated as a
							// control not yet finished.
							if (step == StepEnum.Rejected || step == StepEnum.Done || step == StepEnum.DoneWithWarnings || step == StepEnum.InError)
							{
								Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(4, nbEtapes, "Exploitation du fichier en cours..."); }));
								rapportRsfAceSrv.CreerRapportsMcoRsfAce(lstErrAgreg);
								// With NbErrAgregMax at 100, a list of 100 errors shows the notice
								// that the report is capped.
								if (lstErrAgreg.Count >= DruidesInfos.NbErrAgregMax)
								{
									JR.Utils.GUI.Forms.FlexibleMessageBox.Show(string.Format("Le nombre d'erreurs affichées dans le rapport est limité à {0} \n Veuillez ajuster le paramètre dans le menu \"Paramètres > Assistant de configuration\", ou solutionner les erreurs à venir.", DruidesInfos.NbErrAgregMax), "Recherche d’anomalies Agrégées en cours", MessageBoxButtons.OK, MessageBoxIcon.Information);
								}
							}
							else
							{
								requeteEnEchec = true;
								Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(3, nbEtapes, "Le contrôle du fichier n'est pas terminé."); }));
								JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Le contrôle du fichier n'est pas terminé.", "Recherche d’anomalies Agrégées en cours", MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
						}
					})
					.ContinueWith(t2 =>
					{
						if (t2.Status == TaskStatus.Faulted)
						{
							Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(4, nbEtapes, "Le processus de contrôle n'a pas abouti..\n Veuillez contacter le support technique"); }));
							JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Le processus de contrôle n'a pas abouti..\n Veuillez contacter le support technique", "Recherche d’anomalies Agrégées en cours", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						else if (!requeteEnEchec)
						{
							// Only on a successful control is the inventory message from the
							// report service stored against the FINESS, year, period and category
							// keys, stamped with the generation time.
							TransmissionUrlSrv urlSrv = new TransmissionUrlSrv();
							DateTime now = DateTime.Now;
							// Month, day, hour and minute are padded to two digits, so the stamp
							// has a fixed width.
							string dateHeureGene = string.Format("{0}{1}{2}_{3}{4}", now.Year, now.Month.ToString().PadLeft(2, '0'), now.Day.ToString().PadLeft(2, '0'), now.Hour.ToString().PadLeft(2, '0'), now.Minute.ToString().PadLeft(2, '0'), now.Second.ToString().PadLeft(2, '0'));
							urlSrv.UpdateMsgInventTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, Champs.MCO.ToString(), Categories.RSFACE.ToString(), SousCategories.RSFACE.ToString(), DruidesInfos.FinessPmsi, rapportRsfAceSrv.MsgInventaireTrans, dateHeureGene);
							string msg = string.Empty;
							// Done alone gives the success message; DoneWithWarnings, Rejected and
							// InError give the correction message.
							if (step == StepEnum.Done)
								msg = "Le contrôle s'est réalisé avec succès, vous pouvez passer à la transmission en PAN-COMPO.";
							else { msg = "Le contrôle s’est réalisé et des erreurs ont été trouvées, corrigez les erreurs détectées avant de transmettre aux PAN-COMPO pour une facturation."; }
							Invoke((Action)delegate { ucTextProgressBar1.SetNumEtapeText(4, nbEtapes, msg); });
							JR.Utils.GUI.Forms.FlexibleMessageBox.Show(msg, "Recherche d’anomalies Agrégées en cours", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}, context);
			}
			catch (Exception ex)
			{
				// Catches failures raised before the continuations run, such as report deletion,
				// aggregation or archive creation, and appends them to the progress text.
				Invoke(new Action(() => { ucTextProgressBar1.Message += ex.Message; }));
				JR.Utils.GUI.Forms.FlexibleMessageBox.Show(ex.Message ?? "", "Recherche d’anomalies Agrégées en cours", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// Cleared before the UI is re-enabled so that GererAccessibiliteUC turns
				// btnControler back on.
				DruidesInfos.TokenControleEnCours = false;
				Invoke(new Action(() => { GererAccessibiliteUC(true); Application.DoEvents(); }));
			}
			return result;
		}

		/// <summary>
		/// Export du panier RSFACE dans le répertoire choisi
		/// </summary>
		public async Task<bool> Exporter(string repTelecharge)
		{
			// For each stored transmission record with a non-empty Url, copies the regrouped gzip
			// and the origin zip to working names, then calls ExportPanier with the report files.
			// When no record has a Url, a message is shown, the loop runs zero times and the
			// method returns true.
			bool result = true;
			List<string> fichiers = new List<string>();

			TaskScheduler context = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;

			int nbEtapes = 1;
			TransmissionUrlSrv urlSrv = new TransmissionUrlSrv();
			List<TransmissionUrl> lstTrsUrl = new List<TransmissionUrl>();
			string prefixInvent = string.Empty;
			// Common prefix FinessPmsi_Annee_Periode, for example F_A_P.
			string prefixFile = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode;
			string dpath = Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);
			string filePrefixOrigin = string.Empty;
			string urlZip = string.Empty;
			string inventaireZip = string.Empty;
			try
			{
				lstTrsUrl = urlSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.RSFACE.ToString());
				if (lstTrsUrl.Where(f => f.Url != null && f.Url != string.Empty).ToList().Count == 0)
				{
					JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Export " + SousCategories.RSFACE.ToString() + " non disponible sur ce panier", string.Format("Export en cours : {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				List<TransmissionUrl> lstTrsUrlFilter = lstTrsUrl.Where(f => f.Url != null && f.Url != string.Empty).ToList();
				foreach (TransmissionUrl trsurl in lstTrsUrlFilter)
				{
					Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Export en cours..."); }));
					// Gives F_A_P_category_RSFACE_stamp, using the generation stamp stored on the
					// record; the working names append _Url_Inv.zip and _Url_Orig.zip.
					prefixInvent = string.Format("{0}_{1}_{2}_{3}", prefixFile, DruidesInfos.categorieSelect, SousCategories.RSFACE, trsurl.DateHeureGene);
					inventaireZip = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, prefixInvent + "_" + trsurl.Url + "_Inv.zip");
					filePrefixOrigin = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, prefixInvent + "_" + trsurl.Url + "_Orig.zip");
					urlZip = prefixInvent ?? "";

					// File.Copy without overwrite throws when the target exists, so any leftover
					// copy is deleted first.
					if (File.Exists(inventaireZip))
						File.Delete(inventaireZip);

					// copie du fichier regroup RSFACE
					File.Copy(McoInfos.RsfAce.FichierRegroupRsfAceGZip, inventaireZip);
					//Copie de l'origine du pmsi
					if (File.Exists(filePrefixOrigin))
						File.Delete(filePrefixOrigin);
					File.Copy(McoInfos.RsfAce.FichierOrigineRsfAceZip, filePrefixOrigin);
					// ajout des fichiers de résultats csv
					fichiers.Clear();
					fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceGlobal);
					fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceGlobalCsv);
					fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceGlobalXml);
					fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceGlobalJson);
					fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceDetailCsv);
					fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceAgregDetailCsv);
					// The continuation runs on context; a fault or a non-OK status sets result to
					// false, and the result is then shown in a message box naming the record's
					// FINESS.
					await DruidesInfos.TransSrv.ExportPanier(trsurl.Url, inventaireZip, filePrefixOrigin, fichiers, dpath, repTelecharge, urlZip, Cst.MCO.CodeTypeProcessRsfAce).ContinueWith(async t2 =>
					{
						// Buttons come back on after each record, before the next loop pass
						// disables nothing again.
						Invoke(new Action(() => { GererAccessibiliteUC(true); }));
						if (t2.Status == TaskStatus.Faulted)
						{
							Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Erreur lors de l'export RSFACE"); }));
							JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Erreur pour le FINESS " + trsurl.FinessData + " : l'export n'a pas abouti.", string.Format("Export en cours : {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
							result = false;
						}
						else
						{
							ApiResponse res = await t2;
							if (res.Status == "OK")
							{
								Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Export RSFACE - Succès"); }));
								// Stored inventory text has escaped backslashes and literal
								// backslash-n pairs, so these replacements turn a stored a\nb into
								// two display lines.
								JR.Utils.GUI.Forms.FlexibleMessageBox.Show("FINESS " + trsurl.FinessData + " : export RSFACE réalisé." + Environment.NewLine + Environment.NewLine + trsurl.MsgInventaireTrans.Replace("\\\\", "\\").Replace("\\n", "\n"), "Export " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
							else
							{
								Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Erreur export RSFACE : " + res.Message); }));
								JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Erreur pour le FINESS " + trsurl.FinessData + " : " + Environment.NewLine + res.Message, string.Format("Export en cours : {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
								result = false;
							}
						}
					}, context);
				}
			}
			catch (Exception ex)
			{
				Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(0, 1, "Erreur lors de l'export RSFACE"); }));
				// Rethrown after the progress text is set; btnExporter_Click does not await the
				// task, so the exception stays on that task.
				throw ex;
			}
			finally
			{
				// Removes the working copies whose paths the variables hold; the empty checks skip
				// this when the loop never ran.
				if (inventaireZip != string.Empty && File.Exists(inventaireZip)) File.Delete(inventaireZip);
				if (filePrefixOrigin != string.Empty && File.Exists(filePrefixOrigin)) File.Delete(filePrefixOrigin);
				Invoke(new Action(() => { GererAccessibiliteUC(true); }));
			}
			return result;
		}

		/// <summary>
		/// Génération des fichiers In - Out RSFACE dans le répertoire choisi
		/// </summary>
		public async Task<bool> GenererInOut(string repTelecharge)
		{
			// Writes, for each record with a Url, an In archive holding every entry of the origin
			// zip plus the regrouped text file, and lets GenererOutZip build the Out archive from
			// the three CSV reports. Both archives stay in the chosen folder and are not deleted
			// afterwards.
			bool result = true;
			List<string> fichiers = new List<string>();

			TaskScheduler context = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;

			int nbEtapes = 1;
			TransmissionUrlSrv urlSrv = new TransmissionUrlSrv();
			List<TransmissionUrl> lstTrsUrl = new List<TransmissionUrl>();
			string prefixFile = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode;
			DateTime now = DateTime.Now;
			// One stamp is taken before the loop, so every record in a run shares the same prefix
			// and differs only by its Url.
			string dateHeureGene = string.Format("{0}{1}{2}_{3}{4}", now.Year, now.Month.ToString().PadLeft(2, '0'), now.Day.ToString().PadLeft(2, '0'), now.Hour.ToString().PadLeft(2, '0'), now.Minute.ToString().PadLeft(2, '0'), now.Second.ToString().PadLeft(2, '0'));
			string prefixInOut = prefixFile + "_" + dateHeureGene;
			string inZip = string.Empty;
			string outZip = string.Empty;
			string entryRegroup = string.Empty;
			try
			{
				lstTrsUrl = urlSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.RSFACE.ToString());
				if (lstTrsUrl.Where(f => f.Url != null && f.Url != string.Empty).ToList().Count == 0)
				{
					JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Export " + SousCategories.RSFACE.ToString() + " In - Out non disponible sur ce panier", string.Format("Out/Inputs en cours : {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				List<TransmissionUrl> lstTrsUrlFilter = lstTrsUrl.Where(f => f.Url != null && f.Url != string.Empty).ToList();
				foreach (TransmissionUrl trsurl in lstTrsUrlFilter)
				{
					Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Transformation des fichiers en cours..."); }));
					// Both archives are written to the folder the user chose, not to the working folder,
					// and are named per URL, so each record keeps its own In and Out archives.
					inZip = Path.Combine(repTelecharge, prefixInOut + "_" + trsurl.Url + "_In.zip");
					outZip = Path.Combine(repTelecharge, prefixInOut + "_" + trsurl.Url + "_Out.zip");
					// ZipFile.Open in Create mode refuses an existing file, so a previous In
					// archive must be removed first.
					if (File.Exists(inZip))
						File.Delete(inZip);

					// archive d'entrée : fichier d'origine et fichier regroupé
					entryRegroup = prefixFile + "_Regroup.txt";
					using (ZipArchive zipOrigine = ZipFile.Open(McoInfos.RsfAce.FichierOrigineRsfAceZip, ZipArchiveMode.Read))
					{
						using (ZipArchive zipIn = ZipFile.Open(inZip, ZipArchiveMode.Create))
						{
							// Entries are copied stream by stream because ZipArchive has no direct
							// way to move an entry between archives; names are kept as they are.
							foreach (ZipArchiveEntry entry in zipOrigine.Entries)
							{
								ZipArchiveEntry entryCopie = zipIn.CreateEntry(entry.FullName);
								using (Stream source = entry.Open())
								{
									using (Stream destination = entryCopie.Open())
									{
										source.CopyTo(destination);
									}
								}
							}
							// Adds the uncompressed regrouped file, not the gzip copy used by
							// export and transmission.
							zipIn.CreateEntryFromFile(McoInfos.RsfAce.FichierRegroupRsfAce, entryRegroup, CompressionLevel.Fastest);
						}
					}
					// ajout des fichiers de résultats csv
					fichiers.Clear();
					fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceGlobalCsv);
					fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceDetailCsv);
					fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceAgregDetailCsv);
					// Out archive creation is delegated to the service; a fault or non-OK status
					// sets result to false and reports the record's FINESS.
					await DruidesInfos.TransSrv.GenerationOutZip(trsurl.Url, outZip, fichiers, prefixFile, string.Empty, string.Empty, Cst.MCO.CodeTypeProcessRsfAce, true).ContinueWith(async t2 =>
					{
						Invoke(new Action(() => { GererAccessibiliteUC(true); }));
						if (t2.Status == TaskStatus.Faulted)
						{
							Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, string.Format("Out/Inputs RSFACE - {0}", t2.Status)); }));
							JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Erreur pour le FINESS " + trsurl.FinessData + " : la création des Out/Inputs n'a pas abouti.", string.Format("Out/Inputs en cours : {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
							result = false;
						}
						else
						{
							ApiResponse res = await t2;
							if (res.Status == "OK")
							{
								Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Out/Inputs RSFACE - Succès"); }));
								JR.Utils.GUI.Forms.FlexibleMessageBox.Show("FINESS " + trsurl.FinessData + " : Out/Inputs RSFACE disponibles.", "Out/Inputs " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
							else
							{
								Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Erreur création des Out/Inputs RSFACE : " + res.Message); }));
								JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Erreur pour le FINESS " + trsurl.FinessData + " : " + Environment.NewLine + res.Message, string.Format("Out/Inputs en cours : {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Error);
								result = false;
							}
						}
					}, context);
				}
			}
			catch (Exception ex)
			{
				// Any failure in the archives or the service call is shown on the bar and rethrown
				// to the unawaited task.
				Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Erreur création des Out/Inputs RSFACE"); }));
				throw ex;
			}
			finally
			{
				// Runs after every outcome so the buttons return even when the loop never ran.
				Invoke(new Action(() => { GererAccessibiliteUC(true); }));
			}
			return result;
		}

		/// <summary>
		/// Transmission du panier RSFACE
		/// </summary>
		public async Task<bool> Transmettre()
		{
			// Transmits one package per record with a Url, after checking that the server is not
			// already processing or holding a validated state for that record's FINESS. Returns
			// false when at least one record was skipped for that reason; temp copies are removed
			// and the status refreshed in finally.
			List<string> fichiers = new List<string>();

			// Awaited from the click handler, so a UI synchronization context is present and the
			// continuation below runs on the UI thread.
			TaskScheduler context = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;

			int nbEtapes = 1;
			TransmissionUrlSrv urlSrv = new TransmissionUrlSrv();
			EtatTraitement etatTraitement = EtatTraitement.INDETERMINE;
			List<TransmissionUrl> lstTrsUrl = new List<TransmissionUrl>();
			string prefixInvent = string.Empty;
			bool reponse = true;
			string prefixFile = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode;
			string dpath = Path.Combine(DruidesInfos.RepSauvegarde, DruidesInfos.FinessPmsi);
			string fichierOrigineZip = string.Empty;
			string file_regroup = string.Empty;
			string filePrefixCodeProcess = string.Empty;
			try
			{
				lstTrsUrl = urlSrv.ChargerTransmissionUrlByKeys(DruidesInfos.FinessPmsi, DruidesInfos.Annee, DruidesInfos.Periode, DruidesInfos.champSelect.ToString(), DruidesInfos.categorieSelect.ToString(), SousCategories.RSFACE.ToString());
				if (lstTrsUrl.Where(f => f.Url != null && f.Url != string.Empty).ToList().Count == 0)
				{
					JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Transmission " + SousCategories.RSFACE.ToString() + " non disponible sur ce panier", string.Format("Transmission en cours : {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				List<TransmissionUrl> lstTrsUrlFilter = lstTrsUrl.Where(f => f.Url != null && f.Url != string.Empty).ToList();
				foreach (TransmissionUrl trsurl in lstTrsUrlFilter)
				{
					try
					{
						// A failed state query becomes INDETERMINE, which the test below lets
						// through to transmission.
						etatTraitement = DruidesClient.Common.Utils.ToEnum<EtatTraitement>((await DruidesInfos.TraitSrv.GetEtatTraitement(Cst.MCO.ProcessType.Rsface, Cst.MCO.CodeTypeProcessRsfAce, DruidesInfos.AnneePeriode, trsurl.FinessData)).Etat, EtatTraitement.INDETERMINE);
					}
					catch
					{
						etatTraitement = EtatTraitement.INDETERMINE;
					}
					// For example PROCESSING or VALIDATED skip the record with a queue message;
					// FREE, SUCCESS or INDETERMINE proceed.
					if (etatTraitement != EtatTraitement.PROCESSING && etatTraitement != EtatTraitement.VALIDATED)
					{
						Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Transmission en cours..."); }));
						prefixInvent = string.Format("{0}_{1}_{2}_{3}", prefixFile, DruidesInfos.categorieSelect, SousCategories.RSFACE, trsurl.DateHeureGene);
						file_regroup = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, prefixInvent + "_" + trsurl.Url + "_Inv.zip");
						fichierOrigineZip = Path.Combine(DruidesInfos.RepTravail, DruidesInfos.FinessPmsi, prefixInvent + "_" + trsurl.Url + "_Orig.zip");
						filePrefixCodeProcess = prefixInvent ?? "";
						// Deleted first because File.Copy without overwrite would throw on an
						// existing target.
						if (File.Exists(file_regroup))
							File.Delete(file_regroup);
						File.Copy(McoInfos.RsfAce.FichierRegroupRsfAceGZip, file_regroup);
						if (File.Exists(fichierOrigineZip))
							File.Delete(fichierOrigineZip);
						File.Copy(McoInfos.RsfAce.FichierOrigineRsfAceZip, fichierOrigineZip);
						// ajout des fichiers de résultats csv
						fichiers.Clear();
						fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceGlobal);
						fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceGlobalCsv);
						fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceGlobalXml);
						fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceGlobalJson);
						fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceDetailCsv);
						fichiers.Add(McoInfos.RsfAce.FichierRapportRsfAceAgregDetailCsv);
						// Posts the regrouped copy, the origin copy and the six report files; the
						// result message names the record's FINESS and, on success, shows its
						// inventory text.
						await DruidesInfos.TransSrv.TransmissionPostRequest(trsurl.Url, file_regroup, fichierOrigineZip, fichiers, dpath, filePrefixCodeProcess, Cst.MCO.CodeTypeProcessRsfAce, DruidesInfos.PeriodeForM0).ContinueWith(async t2 =>
						{
							if (t2.Status == TaskStatus.Faulted)
							{
								Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Transmission RSFACE : Arrêt du traitement"); }));
								JR.Utils.GUI.Forms.FlexibleMessageBox.Show("FINESS " + trsurl.FinessData + " : la transmission n'a pas abouti.", string.Format("Transmission en cours : {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
							}
							else
							{
								ApiResponse res = await t2;
								if (res.Status == "OK")
								{
									Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Transmission RSFACE - Transfert terminé avec succès !"); }));
									JR.Utils.GUI.Forms.FlexibleMessageBox.Show("FINESS " + trsurl.FinessData + " : transmission terminée avec succès. Message :" + Environment.NewLine + Environment.NewLine + trsurl.MsgInventaireTrans, "Transmission " + DruidesInfos.categorieSelect.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Information);
								}
								else
								{
									Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Erreur transmission RSFACE : " + res.Message); }));
									JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Erreur pour le FINESS " + trsurl.FinessData + " : " + Environment.NewLine + res.Message, string.Format("Transmission en cours : {0}", DruidesInfos.categorieSelect), MessageBoxButtons.OK, MessageBoxIcon.Hand);
								}
							}
						}, context);
						if (lstTrsUrl.Count == 0)
						{
							Invoke((Action)delegate
							{
								ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Transfert terminé avec succès !");
							});
							JR.Utils.GUI.Forms.FlexibleMessageBox.Show("FINESS " + trsurl.FinessData + " - Transmission " + DruidesInfos.categorieSelect.ToString() + (SousCategories.RSFACE.ToString() != string.Empty ? " - " + SousCategories.RSFACE.ToString() : "") + " : Transfert terminé avec succès !",
								"Transmission du fichier de facture",
								MessageBoxButtons.OK,
								MessageBoxIcon.Hand);
						}
					}
					else
					{
						Invoke((Action)delegate
						{
							ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "File d'attente : Le processus de transmission RSF-ACE est déjà en cours...");
						});
						JR.Utils.GUI.Forms.FlexibleMessageBox.Show("File d'attente : Le processus de transmission RSF-ACE est déjà en cours...",
							"Transmission du fichier de facture",
							MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation);
						// Marks the whole call as not fully done; later records are still tried.
						reponse = false;
					}
				}
			}
			catch (Exception ex)
			{
				Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(0, 1, "Transmission RSFACE : Arrêt du traitement"); }));
				// Rethrown so that btnTransmettre_Click shows it in its error box.
				throw ex;
			}
			finally
			{
				if (file_regroup != string.Empty && File.Exists(file_regroup)) File.Delete(file_regroup);
				if (fichierOrigineZip != string.Empty && File.Exists(fichierOrigineZip)) File.Delete(fichierOrigineZip);
				// await inside finally refreshes the displayed state once for FinessPmsi, whatever
				// happened to each record.
				if (!DesignMode && ucEtatTransmission != null)
				{
					try
					{
						TransmissionStatut transmissionStatut = await DruidesInfos.TransSrv.GetEtatTransmission(DruidesClient.Models.Cst.MCO.ProcessType.Rsface, DruidesClient.Models.Cst.MCO.CodeTypeProcessRsfAce, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
						ucEtatTransmission.EtatTransmission = DruidesClient.Common.Utils.ToEnum<EtatTransmission>(transmissionStatut.Etat, EtatTransmission.INDETERMINE);
					}
					catch
					{
						ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
					}
				}
				Invoke(new Action(() => { GererAccessibiliteUC(true); }));
			}
			return reponse;
		}

		/// <summary>
		/// Lancement et suivi du traitement RSF-ACE
		/// </summary>
		public async Task<bool> Traiter()
		{
			// Starts server processing only from FREE or SUCCESS, then polls every two seconds
			// while the state is PROCESSING. It returns false only when the start is refused; a
			// failed run is shown in message boxes and still returns true.
			bool result = true;
			int nbEtapes = 1;
			EtatTraitement etatTrt = EtatTraitement.INDETERMINE;
			EtatTraitement etatTraitTracking = EtatTraitement.INDETERMINE;
			string trtEnCours = "Traitement en cours";
			try
			{
				// Busy cursor and spinner are set here and restored in finally, including on the
				// early return below.
				Cursor = Cursors.AppStarting;
				pbWait.Visible = true;
				try
				{
					// A failed query becomes INDETERMINE, which is not FREE or SUCCESS, so
					// processing is not started.
					etatTrt = DruidesClient.Common.Utils.ToEnum<EtatTraitement>((await DruidesInfos.TraitSrv.GetEtatTraitement(Cst.MCO.ProcessType.Rsface, Cst.MCO.CodeTypeProcessRsfAce, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi)).Etat, EtatTraitement.INDETERMINE);
				}
				catch
				{
					etatTrt = EtatTraitement.INDETERMINE;
				}
				if (etatTrt == EtatTraitement.FREE || etatTrt == EtatTraitement.SUCCESS)
				{
					await DruidesInfos.TraitSrv.ProcessCommandOnPmsi(Cst.MCO.ProcessType.Rsface, DruidesInfos.AnneePeriode, Cst.MCO.CodeTypeProcessRsfAce, DruidesInfos.FinessPmsi, DruidesInfos.PeriodeForM0);
					bool enCours = true;
					// Counts polls; it sets how many dots follow the text.
					int cptTracking = 1;
					// suivi de l'état du traitement
					while (enCours)
					{
						try
						{
							etatTraitTracking = DruidesClient.Common.Utils.ToEnum<EtatTraitement>((await DruidesInfos.TraitSrv.GetEtatTraitement(Cst.MCO.ProcessType.Rsface, Cst.MCO.CodeTypeProcessRsfAce, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi)).Etat, EtatTraitement.INDETERMINE);
						}
						catch
						{
							etatTraitTracking = EtatTraitement.INDETERMINE;
						}
						// Any state other than PROCESSING ends the loop, including INDETERMINE
						// from a single failed query, which is then reported as a failure.
						enCours = etatTraitTracking == EtatTraitement.PROCESSING;
						if (!enCours)
						{
							if (etatTraitTracking == EtatTraitement.SUCCESS)
							{
								Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Traitement RSF-ACE terminé avec succès"); }));
								JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Le traitement pour le FINESS " + DruidesInfos.FinessPmsi + " s'est terminé avec succès.", "Traitement RSF-ACE", MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
							else
							{
								Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Traitement RSF-ACE en échec (" + etatTraitTracking.ToString() + ")"); }));
								JR.Utils.GUI.Forms.FlexibleMessageBox.Show("Le traitement pour le FINESS " + DruidesInfos.FinessPmsi + " a échoué (état : " + etatTraitTracking.ToString() + ")", "Traitement RSF-ACE", MessageBoxButtons.OK, MessageBoxIcon.Error);
								// Thrown so the outer catch sets the error text; that catch shows
								// a second box with this message.
								throw new Exception("Le traitement pour le FINESS " + DruidesInfos.FinessPmsi + " est en erreur (état : " + etatTraitTracking.ToString() + ")");
							}
						}
						else
						{
							// "".PadLeft(n, '.') yields n dots, so the first pass shows
							// "Traitement en cours." and the third "Traitement en cours...".
							Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, trtEnCours + "".PadLeft(cptTracking, '.')); }));
							// Waits 2 seconds between polls without blocking the calling thread.
							await Task.Delay(2000);
						}
						cptTracking++;
					}
				}
				else
				{
					Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "File d'attente : Le processus de traitement RSF-ACE est déjà en cours..."); }));
					JR.Utils.GUI.Forms.FlexibleMessageBox.Show("File d'attente : Le processus de traitement RSF-ACE est déjà en cours...", "Traitement RSF-ACE", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					// The finally block still runs on this return, so the cursor, spinner and
					// status are reset.
					return false;
				}
			}
			catch (Exception ex)
			{
				Invoke(new Action(() => { ucTextProgressBar1.SetNumEtapeText(1, nbEtapes, "Erreur traitement RSF-ACE"); }));
				JR.Utils.GUI.Forms.FlexibleMessageBox.Show(ex.Message);
			}
			finally
			{
				Cursor = Cursors.Default;
				pbWait.Visible = false;
				if (!DesignMode && ucEtatTransmission != null)
				{
					try
					{
						// Refreshes the displayed transmission state after processing, since the
						// server state may have changed.
						TransmissionStatut transmissionStatut = await DruidesInfos.TransSrv.GetEtatTransmission(DruidesClient.Models.Cst.MCO.ProcessType.Rsface, DruidesClient.Models.Cst.MCO.CodeTypeProcessRsfAce, DruidesInfos.AnneePeriode, DruidesInfos.FinessPmsi);
						ucEtatTransmission.EtatTransmission = DruidesClient.Common.Utils.ToEnum<EtatTransmission>(transmissionStatut.Etat, EtatTransmission.INDETERMINE);
					}
					catch
					{
						ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Gere l'accessibilité des boutons de l'U-C
		/// </summary>
		private void GererAccessibiliteUC(bool accessible)
		{
			// Boutons Menu
			btnEtatePMSI.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
			// When called from Controler's finally block the flag is already cleared, so
			// btnControler comes back on; btnExporter and btnInOut ignore offline mode.
			btnControler.Enabled = accessible && !DruidesInfos.TokenControleEnCours;
			btnExporter.Enabled = accessible;
			btnInOut.Enabled = accessible;
			btnTraiter.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
			btnTransmettre.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
			// Disabling the group box also blocks the file picker while an operation runs.
			gbFactures.Enabled = accessible;
			pbWait.Visible = !accessible;
			// Processes pending messages so the enabled state and spinner repaint at once; callers
			// on pool threads reach this method only through Invoke.
			Application.DoEvents();
		}
		#endregion
		#region Methode(s) protected(s)
		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container, which owns the errorProvider created with it.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Code généré par le Concepteur de composants
		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ucMcoRsfAce));
			gbFactures = new GroupBox();
			ucImportFichierRSFACE = new ucImportFichier();
			errorProvider = new ErrorProvider(components);
			gbTransmission = new GroupBox();
			ucEtatTransmission = new ucEtatTransmission();
			druidesColorExtenderProvider1 = new DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider();
			btnTraiter = new Button();
			btnTransmettre = new Button();
			btnControler = new Button();
			pbWait = new PictureBox();
			panel1 = new Panel();
			btnInOut = new Button();
			btnExporter = new Button();
			ucTextProgressBar1 = new ucTextProgressBar();
			btnEtatePMSI = new Button();
			gbFactures.SuspendLayout();
			((ISupportInitialize)errorProvider).BeginInit();
			gbTransmission.SuspendLayout();
			((ISupportInitialize)pbWait).BeginInit();
			panel1.SuspendLayout();
			SuspendLayout();
			// 
			// gbFactures
			// 
			gbFactures.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			gbFactures.Controls.Add(ucImportFichierRSFACE);
			gbFactures.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			gbFactures.Location = new Point(0, 0);
			gbFactures.Margin = new Padding(4);
			gbFactures.Name = "gbFactures";
			gbFactures.Padding = new Padding(4);
			gbFactures.Size = new Size(1043, 64);
			gbFactures.TabIndex = 11;
			gbFactures.TabStop = false;
			gbFactures.Text = "Fichier de facture";
			// 
			// ucImportFichierRSFACE
			// 
			ucImportFichierRSFACE.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ucImportFichierRSFACE.CaseACocherFichier = false;
			ucImportFichierRSFACE.EditionFichier = false;
			ucImportFichierRSFACE.ForeColor = Color.FromArgb(95, 88, 112);
			ucImportFichierRSFACE.ImportFichierEnCours = null;
			ucImportFichierRSFACE.Location = new Point(4, 20);
			ucImportFichierRSFACE.Margin = new Padding(0);
			ucImportFichierRSFACE.Name = "ucImportFichierRSFACE";
			ucImportFichierRSFACE.NomFichier = "";
			ucImportFichierRSFACE.Size = new Size(1016, 36);
			ucImportFichierRSFACE.TabIndex = 0;
			ucImportFichierRSFACE.TitreFichier = "Label";
			ucImportFichierRSFACE.TypeFichier = TypeFichier.RSFACE;
			ucImportFichierRSFACE.TypeSelection = TypeSelection.FICHIER;
			// 
			// errorProvider
			// 
			errorProvider.ContainerControl = this;
			// 
			// gbTransmission
			// 
			gbTransmission.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			gbTransmission.Controls.Add(ucEtatTransmission);
			gbTransmission.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			gbTransmission.Location = new Point(0, 66);
			gbTransmission.Margin = new Padding(4);
			gbTransmission.Name = "gbTransmission";
			gbTransmission.Padding = new Padding(4);
			gbTransmission.Size = new Size(1043, 64);
			gbTransmission.TabIndex = 19;
			gbTransmission.TabStop = false;
			gbTransmission.Text = "ETAT TRANSMISSION POUR CETTE CATEGORIE";
			// 
			// ucEtatTransmission
			// 
			ucEtatTransmission.EtatTransmission = EtatTransmission.INDETERMINE;
			ucEtatTransmission.FichierRapportDetailCsv = null;
			ucEtatTransmission.FichierRapportGlobal = null;
			ucEtatTransmission.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			ucEtatTransmission.ForeColor = Color.FromArgb(95, 88, 112);
			ucEtatTransmission.Location = new Point(8, 23);
			ucEtatTransmission.Margin = new Padding(4, 5, 4, 5);
			ucEtatTransmission.Name = "ucEtatTransmission";
			ucEtatTransmission.Size = new Size(600, 32);
			ucEtatTransmission.TabIndex = 0;
			ucEtatTransmission.TitreFichier = "";
			ucEtatTransmission.TypeFichier = TypeFichier.NONE;
			// 
			// btnTraiter
			// 
			btnTraiter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnTraiter.BackColor = Color.FromArgb(255, 255, 255);
			btnTraiter.Enabled = false;
			btnTraiter.FlatAppearance.BorderColor = Color.Silver;
			btnTraiter.FlatStyle = FlatStyle.Flat;
			btnTraiter.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			btnTraiter.ForeColor = Color.FromArgb(95, 88, 112);
			btnTraiter.ImageAlign = ContentAlignment.MiddleLeft;
			btnTraiter.ImageIndex = 2;
			btnTraiter.Location = new Point(884, 3);
			btnTraiter.Name = "btnTraiter";
			btnTraiter.Size = new Size(162, 44);
			btnTraiter.TabIndex = 25;
			btnTraiter.Text = "Traiter l'export";
			btnTraiter.UseCompatibleTextRendering = true;
			btnTraiter.UseVisualStyleBackColor = false;
			btnTraiter.Click += btnTraiter_Click;
			// 
			// btnTransmettre
			// 
			btnTransmettre.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnTransmettre.BackColor = Color.FromArgb(255, 255, 255);
			btnTransmettre.FlatAppearance.BorderColor = Color.Silver;
			btnTransmettre.FlatStyle = FlatStyle.Flat;
			btnTransmettre.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			btnTransmettre.ForeColor = Color.FromArgb(95, 88, 112);
			btnTransmettre.ImageAlign = ContentAlignment.MiddleLeft;
			btnTransmettre.ImageIndex = 2;
			btnTransmettre.Location = new Point(718, 3);
			btnTransmettre.Name = "btnTransmettre";
			btnTransmettre.Size = new Size(162, 44);
			btnTransmettre.TabIndex = 26;
			btnTransmettre.Text = "Transmettre l'export";
			btnTransmettre.UseCompatibleTextRendering = true;
			btnTransmettre.UseVisualStyleBackColor = false;
			btnTransmettre.Click += btnTransmettre_Click;
			// 
			// btnControler
			// 
			btnControler.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnControler.BackColor = Color.FromArgb(255, 255, 255);
			btnControler.FlatAppearance.BorderColor = Color.Silver;
			btnControler.FlatStyle = FlatStyle.Flat;
			btnControler.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			btnControler.ForeColor = Color.FromArgb(95, 88, 112);
			btnControler.ImageAlign = ContentAlignment.TopCenter;
			btnControler.ImageIndex = 2;
			btnControler.Location = new Point(220, 3);
			btnControler.Name = "btnControler";
			btnControler.Size = new Size(162, 44);
			btnControler.TabIndex = 27;
			btnControler.Text = "Contrôler le fichier";
			btnControler.UseCompatibleTextRendering = true;
			btnControler.UseVisualStyleBackColor = false;
			btnControler.Click += btnControler_Click;
			// 
			// pbWait
			// 
			pbWait.Image = (Image)resources.GetObject("pbWait.Image");
			pbWait.Location = new Point(9, 3);
			pbWait.Name = "pbWait";
			pbWait.Size = new Size(40, 40);
			pbWait.SizeMode = PictureBoxSizeMode.StretchImage;
			pbWait.TabIndex = 29;
			pbWait.TabStop = false;
			pbWait.Visible = false;
			// 
			// panel1
			// 
			panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			panel1.Controls.Add(btnInOut);
			panel1.Controls.Add(btnExporter);
			panel1.Controls.Add(ucTextProgressBar1);
			panel1.Controls.Add(btnEtatePMSI);
			panel1.Controls.Add(btnControler);
			panel1.Controls.Add(pbWait);
			panel1.Controls.Add(btnTransmettre);
			panel1.Controls.Add(btnTraiter);
			panel1.Location = new Point(0, 310);
			panel1.Name = "panel1";
			panel1.Size = new Size(1052, 95);
			panel1.TabIndex = 30;
			// 
			// btnInOut
			// 
			btnInOut.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnInOut.BackColor = Color.FromArgb(255, 255, 255);
			btnInOut.FlatAppearance.BorderColor = Color.Silver;
			btnInOut.FlatStyle = FlatStyle.Flat;
			btnInOut.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			btnInOut.ForeColor = Color.FromArgb(95, 88, 112);
			btnInOut.ImageAlign = ContentAlignment.TopCenter;
			btnInOut.ImageIndex = 2;
			btnInOut.Location = new Point(386, 3);
			btnInOut.Name = "btnInOut";
			btnInOut.Size = new Size(162, 44);
			btnInOut.TabIndex = 36;
			btnInOut.Text = "Export du  fichier In - Out";
			btnInOut.UseCompatibleTextRendering = true;
			btnInOut.UseVisualStyleBackColor = false;
			btnInOut.Click += btnInOut_Click;
			// 
			// btnExporter
			// 
			btnExporter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnExporter.BackColor = Color.FromArgb(255, 255, 255);
			btnExporter.FlatAppearance.BorderColor = Color.Silver;
			btnExporter.FlatStyle = FlatStyle.Flat;
			btnExporter.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			btnExporter.ForeColor = Color.FromArgb(95, 88, 112);
			btnExporter.ImageAlign = ContentAlignment.TopCenter;
			btnExporter.ImageIndex = 2;
			btnExporter.Location = new Point(552, 3);
			btnExporter.Name = "btnExporter";
			btnExporter.Size = new Size(162, 44);
			btnExporter.TabIndex = 35;
			btnExporter.Text = "Exporter le fichier";
			btnExporter.UseCompatibleTextRendering = true;
			btnExporter.UseVisualStyleBackColor = false;
			btnExporter.Click += btnExporter_Click;
			// 
			// ucTextProgressBar1
			// 
			ucTextProgressBar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			ucTextProgressBar1.ForeColor = Color.FromArgb(95, 88, 112);
			ucTextProgressBar1.Location = new Point(8, 49);
			ucTextProgressBar1.Message = "";
			ucTextProgressBar1.Name = "ucTextProgressBar1";
			ucTextProgressBar1.NumEtape = 0;
			ucTextProgressBar1.ProgressColor = Color.FromArgb(23, 161, 224);
			ucTextProgressBar1.Size = new Size(1035, 39);
			ucTextProgressBar1.TabIndex = 34;
			ucTextProgressBar1.Titre = "";
			// 
			// btnEtatePMSI
			// 
			btnEtatePMSI.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnEtatePMSI.BackColor = Color.FromArgb(255, 255, 255);
			btnEtatePMSI.FlatAppearance.BorderColor = Color.Silver;
			btnEtatePMSI.FlatStyle = FlatStyle.Flat;
			btnEtatePMSI.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			btnEtatePMSI.ForeColor = Color.FromArgb(95, 88, 112);
			btnEtatePMSI.ImageAlign = ContentAlignment.TopCenter;
			btnEtatePMSI.ImageIndex = 2;
			btnEtatePMSI.Location = new Point(54, 3);
			btnEtatePMSI.Name = "btnEtatePMSI";
			btnEtatePMSI.Size = new Size(162, 44);
			btnEtatePMSI.TabIndex = 30;
			btnEtatePMSI.Text = "Etat de PMSI global";
			btnEtatePMSI.UseCompatibleTextRendering = true;
			btnEtatePMSI.UseVisualStyleBackColor = false;
			btnEtatePMSI.Click += btnEtatePMSI_Click;
			// 
			// ucMcoRsfAce
			// 
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			Controls.Add(panel1);
			Controls.Add(gbTransmission);
			Controls.Add(gbFactures);
			ForeColor = Color.FromArgb(95, 88, 112);
			Margin = new Padding(0);
			Name = "ucMcoRsfAce";
			Size = new Size(1052, 409);
			Load += ucMcoRsfAce_Load;
			VisibleChanged += ucMcoRsfAce_VisibleChanged;
			gbFactures.ResumeLayout(false);
			((ISupportInitialize)errorProvider).EndInit();
			gbTransmission.ResumeLayout(false);
			((ISupportInitialize)pbWait).EndInit();
			panel1.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion

	}
}

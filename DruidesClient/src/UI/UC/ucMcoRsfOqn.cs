/*
 * A WinForms user control that collects nine input file paths through ucImportFichier pickers,
 * mirrors each choice into the shared static McoInfos.RsfOqn model, and starts processing,
 * control, transmission, export and report actions. The picker select and clear events and the
 * VisibleChanged refresh keep the model in step with the pickers, while btnClearAll resets both
 * and persists the empty names. Two dialysis checkboxes save their state through ImportOptionsSrv,
 * switch which report files ucEtatTransmission points at, disable every picker but RSF, and narrow
 * ValiderSaisies to the RSF input. Long operations first disable the screen through
 * GererAccessibiliteUC, then either run on the thread pool or are awaited on the UI thread.
 */
namespace DruidesClient.UI.UC;
public partial class ucMcoRsfOqn : System.Windows.Forms.UserControl
{
	/// <summary>
	/// Saves option values; both option objects below are passed to its Enregistrer by ref each
	/// time the matching checkbox changes.
	/// </summary>
	private DruidesClient.Services.ImportOptionsSrv importOptSrv;
	/// <summary>
	/// Option record for cbAssoDialyse; its Valeur is set to one of two lookup strings, chosen by
	/// the checkbox state, before each save.
	/// </summary>
	private DruidesClient.Models.ImportOptions importOptAssoDialyse;
	/// <summary>
	/// Option record for cbAssoDialyseMultiFiness, saved the same way as the one above.
	/// </summary>
	private DruidesClient.Models.ImportOptions importOptMultiFinessDialyse;
	private System.ComponentModel.IContainer components;
	/// <summary>
	/// Designer-created controls follow; the nine ucImportFichier pickers are told apart by their
	/// TypeFichier in the shared select and clear handlers.
	/// </summary>
	private System.Windows.Forms.GroupBox gbSejours;
	private ucImportFichier ucImportFichierUM;
	private ucImportFichier ucImportFichierRSS;
	private System.Windows.Forms.GroupBox gbFichcomp;
	private ucImportFichier ucImportFichierMED;
	private System.Windows.Forms.GroupBox gbFactures;
	private ucImportFichier ucImportFichierRSF;
	private System.Windows.Forms.CheckBox cbAssoDialyse;
	private System.Windows.Forms.GroupBox gbDialyse;
	private System.Windows.Forms.CheckBox cbAssoDialyseMultiFiness;
	/// <summary>
	/// Shows validation messages beside each picker; ValiderSaisies and both checkbox handlers
	/// clear it before doing their own work.
	/// </summary>
	private System.Windows.Forms.ErrorProvider errorProvider;
	private System.Windows.Forms.GroupBox gbTransmission;
	private ucEtatTransmission ucEtatTransmission;
	private DruidesClient.UI.DruidesColor.DruidesColorExtenderProvider druidesColorExtenderProvider1;
	private ucImportFichier ucImportFichierMEDACAN;
	private System.Windows.Forms.Button btnTraiter;
	private System.Windows.Forms.Button btnTransmettre;
	private System.Windows.Forms.Button btnControler;
	private System.Windows.Forms.PictureBox pbWait;
	private System.Windows.Forms.Panel panelBouton;
	private System.Windows.Forms.GroupBox gbDatexp;
	private ucImportFichier ucImportFichierDXPMedCancer;
	private ucImportFichier ucImportFichierDXPCarTCellsSuivi;
	private ucImportFichier ucImportFichierDXPCarTCellsPatient;
	private System.Windows.Forms.Button btGestionUM;
	private System.Windows.Forms.Panel panelMain;
	private ucImportFichier ucImportFichierDXPDmIntraGhs;
	private System.Windows.Forms.Button btnEtatePMSI;
	/// <summary>
	/// Its title, and for some actions its step text, are set before each long operation starts.
	/// </summary>
	private ucTextProgressBar ucTextProgressBar1;
	private System.Windows.Forms.Button btnExporter;
	private System.Windows.Forms.Button btnClearAll;
	private System.Windows.Forms.Button btnInOut;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public ucMcoRsfOqn()
	{
		// These three objects are assigned before InitializeComponent, so they are non-null before
		// any checkbox handler can run.
		importOptSrv = new DruidesClient.Services.ImportOptionsSrv();
		importOptAssoDialyse = new DruidesClient.Models.ImportOptions();
		importOptMultiFinessDialyse = new DruidesClient.Models.ImportOptions();
		InitializeComponent();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void ucMcoRsfOqn_VisibleChanged(object sender, System.EventArgs e)
	{
		// Any exception in the refresh is swallowed, so a failure part way leaves the remaining
		// model copies and button states unchanged.
		try
		{
			// Work is done only when the control becomes visible; hiding it raises this event too
			// but does nothing.
			if (base.Visible)
			{
				// Only direct children of this control and their direct children are visited; a
				// picker nested any deeper is not reloaded here.
				foreach (System.Windows.Forms.Control control in base.Controls)
				{
					// The exact-type test skips subclasses of GroupBox as well as every other kind
					// of control.
					if (!(control.GetType() == typeof(System.Windows.Forms.GroupBox)))
					{
						continue;
					}
					foreach (System.Windows.Forms.Control control2 in control.Controls)
					{
						// Each picker reloads its stored file name before the names are copied
						// into the shared model below.
						if (control2.GetType() == typeof(ucImportFichier))
						{
							((ucImportFichier)control2).ChargerNomFichier();
						}
					}
				}
				// Copying all nine names re-syncs the shared model with the pickers, since the
				// model may have been changed elsewhere while this screen was hidden.
				DruidesClient.Models.McoInfos.RsfOqn.FichierRss = ucImportFichierRSS.NomFichier;
				DruidesClient.Models.McoInfos.RsfOqn.FichierUm = ucImportFichierUM.NomFichier;
				DruidesClient.Models.McoInfos.RsfOqn.Fichcomp.FichierMed = ucImportFichierMED.NomFichier;
				DruidesClient.Models.McoInfos.RsfOqn.Fichcomp.FichierMedacan = ucImportFichierMEDACAN.NomFichier;
				DruidesClient.Models.McoInfos.RsfOqn.FichierRsf = ucImportFichierRSF.NomFichier;
				DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierCarTCellsPatient = ucImportFichierDXPCarTCellsPatient.NomFichier;
				DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierCarTCellsSuivi = ucImportFichierDXPCarTCellsSuivi.NomFichier;
				DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierMedCancer = ucImportFichierDXPMedCancer.NomFichier;
				DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierDmIntraGhs = ucImportFichierDXPDmIntraGhs.NomFichier;
				// The &= form can only turn these buttons off when offline; it never re-enables
				// one that something else disabled.
				btnEtatePMSI.Enabled &= !DruidesClient.Models.DruidesInfos.ModeHorsLigne;
				// Unlike the others, this button is set outright, so it is re-enabled as soon as
				// no control token is in progress.
				btnControler.Enabled = !DruidesClient.Models.DruidesInfos.TokenControleEnCours;
				System.Windows.Forms.Button button = btnExporter;
				button.Enabled = button.Enabled;
				btnTraiter.Enabled &= !DruidesClient.Models.DruidesInfos.ModeHorsLigne;
				btnTransmettre.Enabled &= !DruidesClient.Models.DruidesInfos.ModeHorsLigne;
				// A child of ucEtatTransmission is found by name and disabled while offline; if no
				// child has that name, the resulting exception ends the refresh through the catch
				// above.
				this.ucEtatTransmission.Controls[ClientStrings.HiddenStringTable.Lookup(10906)].Enabled &= !DruidesClient.Models.DruidesInfos.ModeHorsLigne;
			}
		}
		catch
		{
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected void ucImportFichier_btnSelectFichierClick(object sender, System.EventArgs e)
	{
		// The sender is the picker that raised the event; its TypeFichier decides which model
		// property receives the chosen name.
		ucImportFichier obj = (ucImportFichier)sender;
		// A TypeFichier with no case below leaves the model unchanged.
		switch (obj.TypeFichier)
		{
		case DruidesClient.Models.TypeFichier.RSS:
			DruidesClient.Models.McoInfos.RsfOqn.FichierRss = obj.NomFichier;
			break;
		case DruidesClient.Models.TypeFichier.UM:
			DruidesClient.Models.McoInfos.RsfOqn.FichierUm = obj.NomFichier;
			break;
		case DruidesClient.Models.TypeFichier.MED:
			DruidesClient.Models.McoInfos.RsfOqn.Fichcomp.FichierMed = obj.NomFichier;
			break;
		case DruidesClient.Models.TypeFichier.MEDACAN:
			DruidesClient.Models.McoInfos.RsfOqn.Fichcomp.FichierMedacan = obj.NomFichier;
			break;
		case DruidesClient.Models.TypeFichier.RSF:
			DruidesClient.Models.McoInfos.RsfOqn.FichierRsf = obj.NomFichier;
			break;
		case DruidesClient.Models.TypeFichier.DXPCARTCELLSPATIENT:
			DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierCarTCellsPatient = obj.NomFichier;
			break;
		case DruidesClient.Models.TypeFichier.DXPCARTCELLSSUIVI:
			DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierCarTCellsSuivi = obj.NomFichier;
			break;
		case DruidesClient.Models.TypeFichier.DXPMEDCANCER:
			DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierMedCancer = obj.NomFichier;
			break;
		case DruidesClient.Models.TypeFichier.DXPDMINTRAGHS:
			DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierDmIntraGhs = obj.NomFichier;
			break;
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected void ucImportFichier_btnClearClick(object sender, System.EventArgs e)
	{
		// Mirrors the select handler, but stores an empty string in place of the name, so the
		// model reads empty rather than null for a cleared file.
		switch (((ucImportFichier)sender).TypeFichier)
		{
		case DruidesClient.Models.TypeFichier.RSS:
			DruidesClient.Models.McoInfos.RsfOqn.FichierRss = string.Empty;
			break;
		case DruidesClient.Models.TypeFichier.UM:
			DruidesClient.Models.McoInfos.RsfOqn.FichierUm = string.Empty;
			break;
		case DruidesClient.Models.TypeFichier.MED:
			DruidesClient.Models.McoInfos.RsfOqn.Fichcomp.FichierMed = string.Empty;
			break;
		case DruidesClient.Models.TypeFichier.MEDACAN:
			DruidesClient.Models.McoInfos.RsfOqn.Fichcomp.FichierMedacan = string.Empty;
			break;
		case DruidesClient.Models.TypeFichier.RSF:
			DruidesClient.Models.McoInfos.RsfOqn.FichierRsf = string.Empty;
			break;
		case DruidesClient.Models.TypeFichier.DXPCARTCELLSPATIENT:
			DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierCarTCellsPatient = string.Empty;
			break;
		case DruidesClient.Models.TypeFichier.DXPCARTCELLSSUIVI:
			DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierCarTCellsSuivi = string.Empty;
			break;
		case DruidesClient.Models.TypeFichier.DXPMEDCANCER:
			DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierMedCancer = string.Empty;
			break;
		case DruidesClient.Models.TypeFichier.DXPDMINTRAGHS:
			DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierDmIntraGhs = string.Empty;
			break;
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void btnClearAll_Click(object sender, System.EventArgs e)
	{
		// Each of the nine inputs is reset in three steps: model property, picker name, then
		// EnregitrerFichierImport to persist the empty value. The dialysis checkboxes are left as
		// they are.
		DruidesClient.Models.McoInfos.RsfOqn.FichierRss = string.Empty;
		ucImportFichierRSS.NomFichier = string.Empty;
		ucImportFichierRSS.EnregitrerFichierImport();
		DruidesClient.Models.McoInfos.RsfOqn.FichierUm = string.Empty;
		ucImportFichierUM.NomFichier = string.Empty;
		ucImportFichierUM.EnregitrerFichierImport();
		DruidesClient.Models.McoInfos.RsfOqn.Fichcomp.FichierMed = string.Empty;
		ucImportFichierMED.NomFichier = string.Empty;
		ucImportFichierMED.EnregitrerFichierImport();
		DruidesClient.Models.McoInfos.RsfOqn.Fichcomp.FichierMedacan = string.Empty;
		ucImportFichierMEDACAN.NomFichier = string.Empty;
		ucImportFichierMEDACAN.EnregitrerFichierImport();
		DruidesClient.Models.McoInfos.RsfOqn.FichierRsf = string.Empty;
		ucImportFichierRSF.NomFichier = string.Empty;
		ucImportFichierRSF.EnregitrerFichierImport();
		DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierCarTCellsPatient = string.Empty;
		ucImportFichierDXPCarTCellsPatient.NomFichier = string.Empty;
		ucImportFichierDXPCarTCellsPatient.EnregitrerFichierImport();
		DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierCarTCellsSuivi = string.Empty;
		ucImportFichierDXPCarTCellsSuivi.NomFichier = string.Empty;
		ucImportFichierDXPCarTCellsSuivi.EnregitrerFichierImport();
		DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierMedCancer = string.Empty;
		ucImportFichierDXPMedCancer.NomFichier = string.Empty;
		ucImportFichierDXPMedCancer.EnregitrerFichierImport();
		DruidesClient.Models.McoInfos.RsfOqn.Datexp.FichierDmIntraGhs = string.Empty;
		ucImportFichierDXPDmIntraGhs.NomFichier = string.Empty;
		ucImportFichierDXPDmIntraGhs.EnregitrerFichierImport();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected void ucEtatTransmission_btnEditRapportGlobalClick(object sender, System.EventArgs e)
	{
		ucEtatTransmission obj = (ucEtatTransmission)sender;
		// The report files opened depend on the dialysis mode at click time, not on the mode in
		// force when the reports were produced.
		if (cbAssoDialyse.Checked)
		{
			obj.FichierRapportGlobal = DruidesClient.Models.McoInfos.RsfOqn.FichierRapportRsfOqnDialysesSommaireGlobal;
			obj.FichierRapportDetailCsv = DruidesClient.Models.McoInfos.RsfOqn.RepResultLogRsfDialysesCrDetail;
		}
		else
		{
			obj.FichierRapportGlobal = DruidesClient.Models.McoInfos.RsfOqn.FichierRapportRsfOqnGlobal;
			obj.FichierRapportDetailCsv = DruidesClient.Models.McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv;
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected void ucEtatTransmission_btnEditRapportDetailClick(object sender, System.EventArgs e)
	{
		ucEtatTransmission obj = (ucEtatTransmission)sender;
		if (cbAssoDialyse.Checked)
		{
			obj.FichierRapportGlobal = DruidesClient.Models.McoInfos.RsfOqn.FichierRapportRsfOqnDialysesSommaireGlobal;
			// The aggregated detail CSV is preferred when it exists on disk; otherwise the plain
			// detail log is used. For example, before any aggregation has run, the fallback path
			// is opened.
			obj.FichierRapportDetailCsv = (System.IO.File.Exists(DruidesClient.Models.McoInfos.RsfOqn.FichierRapportRsfOqnDialysesAgregDetailCsv) ? DruidesClient.Models.McoInfos.RsfOqn.FichierRapportRsfOqnDialysesAgregDetailCsv : DruidesClient.Models.McoInfos.RsfOqn.RepResultLogRsfDialysesCrDetail);
		}
		else
		{
			obj.FichierRapportGlobal = DruidesClient.Models.McoInfos.RsfOqn.FichierRapportRsfOqnGlobal;
			// Non-dialysis branch: the same existence test chooses between the aggregated and the
			// plain detail CSV.
			obj.FichierRapportDetailCsv = (System.IO.File.Exists(DruidesClient.Models.McoInfos.RsfOqn.FichierRapportRsfOqnAgregDetailCsv) ? DruidesClient.Models.McoInfos.RsfOqn.FichierRapportRsfOqnAgregDetailCsv : DruidesClient.Models.McoInfos.RsfOqn.FichierRapportRsfOqnDetailCsv);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected void ucImportFichier_btnEditClick(object sender, System.EventArgs e)
	{
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void cbAssoDialyseMultiFiness_CheckedChanged(object sender, System.EventArgs e)
	{
		// Checking this box also checks cbAssoDialyse through the |= below, which raises
		// cbAssoDialyse_CheckedChanged before this method goes on to save its own option.
		// Unchecking it leaves cbAssoDialyse as it is.
		errorProvider.Clear();
		DruidesClient.Models.McoInfos.RsfOqn.AssoDialyseMultiFiness = cbAssoDialyseMultiFiness.Checked;
		cbAssoDialyse.Checked |= cbAssoDialyseMultiFiness.Checked;
		// The saved value is one of two lookup strings, shared with cbAssoDialyse_CheckedChanged,
		// so both options use the same representation of on and off.
		importOptMultiFinessDialyse.Valeur = (cbAssoDialyseMultiFiness.Checked ? ClientStrings.HiddenStringTable.Lookup(45424) : ClientStrings.HiddenStringTable.Lookup(7680));
		importOptSrv.Enregistrer(ref importOptMultiFinessDialyse);
		// In multi mode the RSF picker asks for a folder, not a file, and ValiderSaisies checks it
		// as a directory to match.
		if (cbAssoDialyseMultiFiness.Checked)
		{
			ucImportFichierRSF.TitreFichier = ClientStrings.HiddenStringTable.Lookup(45430);
			ucImportFichierRSF.TypeSelection = DruidesClient.Models.TypeSelection.DOSSIER;
		}
		else
		{
			ucImportFichierRSF.TitreFichier = ClientStrings.HiddenStringTable.Lookup(45480);
			ucImportFichierRSF.TypeSelection = DruidesClient.Models.TypeSelection.FICHIER;
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void cbAssoDialyse_CheckedChanged(object sender, System.EventArgs e)
	{
		// The model flag is written first, so everything that runs after this line, including the
		// multi handler raised below, sees the new mode.
		DruidesClient.Models.McoInfos.RsfOqn.AssoDialyse = cbAssoDialyse.Checked;
		errorProvider.Clear();
		importOptAssoDialyse.Valeur = (cbAssoDialyse.Checked ? ClientStrings.HiddenStringTable.Lookup(45424) : ClientStrings.HiddenStringTable.Lookup(7680));
		importOptSrv.Enregistrer(ref importOptAssoDialyse);
		// Dialysis mode points the report viewer at the dialysis summary and detail files and
		// locks every picker except RSF.
		if (cbAssoDialyse.Checked)
		{
			this.ucEtatTransmission.FichierRapportGlobal = DruidesClient.Models.McoInfos.RsfOqn.FichierRapportRsfOqnDialysesSommaireGlobal;
			this.ucEtatTransmission.FichierRapportDetailCsv = DruidesClient.Models.McoInfos.RsfOqn.RepResultLogRsfDialysesCrDetail;
			AccesUc(enabled: false);
			return;
		}
		// Leaving dialysis mode also clears multi mode; if that box was checked, its handler runs
		// and puts the RSF picker back into file selection.
		cbAssoDialyseMultiFiness.Checked = false;
		this.ucEtatTransmission.FichierRapportGlobal = DruidesClient.Models.McoInfos.RsfOqn.FichierRapportRsfOqnGlobal;
		this.ucEtatTransmission.FichierRapportDetailCsv = DruidesClient.Models.McoInfos.RsfOqn.RepResultLogRsfCrDetail;
		AccesUc(enabled: true);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void AccesUc(bool enabled)
	{
		// RSF is absent from this list because it stays editable and required in every mode.
		ucImportFichierRSS.Enabled = enabled;
		ucImportFichierUM.Enabled = enabled;
		ucImportFichierMED.Enabled = enabled;
		ucImportFichierMEDACAN.Enabled = enabled;
		ucImportFichierDXPCarTCellsPatient.Enabled = enabled;
		ucImportFichierDXPCarTCellsSuivi.Enabled = enabled;
		ucImportFichierDXPMedCancer.Enabled = enabled;
		ucImportFichierDXPDmIntraGhs.Enabled = enabled;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void btGestionUM_Click(object sender, System.EventArgs e)
	{
		// The UM management dialog opens only when ValiderParamRep accepts the current settings.
		if (DruidesClient.Services.DruidesInfosSrv.ValiderParamRep(true, false, false, false))
		{
			// The dialog is seeded with the current UM file, and on close its FichierExport holds
			// the file it produced, or null or empty when none was produced.
			UmMcoUI umMcoUI = new UmMcoUI(ucImportFichierUM.NomFichier);
			umMcoUI.ShowDialog();
			if (!string.IsNullOrEmpty(umMcoUI.FichierExport))
			{
				// The exported file becomes the UM input in three places: picker, persisted value
				// and shared model.
				ucImportFichierUM.NomFichier = umMcoUI.FichierExport;
				ucImportFichierUM.EnregitrerFichierImport();
				DruidesClient.Models.McoInfos.RsfOqn.FichierUm = umMcoUI.FichierExport;
				ucImportFichierUM.txtFichierImport.Focus();
				// An empty message clears any earlier validation error on the UM picker.
				errorProvider.SetError(ucImportFichierUM, "");
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void btnEtatePMSI_Click(object sender, System.EventArgs e)
	{
		try
		{
			// The third code is the dialysis variant when cbAssoDialyse is checked, so the report
			// matches the active mode.
			EtatePmsiSimpleUI etatePmsiSimpleUI = new EtatePmsiSimpleUI(DruidesClient.Models.Cst.MCO.ProcessType.RsfOqn, DruidesClient.Models.Cst.MCO.CodeTypeProcessRsfOqn, cbAssoDialyse.Checked ? DruidesClient.Models.Cst.MCO.CodeTypeProcessRsfOqnDia : DruidesClient.Models.Cst.MCO.CodeTypeProcessRsfOqn);
			etatePmsiSimpleUI.ShowDialog();
		}
		catch (System.Exception ex)
		{
			// Any failure while building or showing the dialog is reported to the user along with
			// the exception message, and the screen stays usable.
			JR.Utils.GUI.Forms.FlexibleMessageBox.Show(ClientStrings.HiddenStringTable.Lookup(43904) + System.Environment.NewLine + ex.Message, ClientStrings.HiddenStringTable.Lookup(11024), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void btnExporter_Click(object sender, System.EventArgs e)
	{
		string repTelecharge = string.Empty;
		if (DruidesClient.Services.DruidesInfosSrv.ValiderParamRep(true, false, false, true))
		{
			// The progress title is set before the folder dialog; if the user cancels, the title
			// stays changed but nothing else happens.
			ucTextProgressBar1.Titre = ClientStrings.HiddenStringTable.Lookup(45508);
			Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog commonOpenFileDialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog
			{
				IsFolderPicker = true,
				Title = ClientStrings.HiddenStringTable.Lookup(45566)
			};
			if (commonOpenFileDialog.ShowDialog() == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
			{
				repTelecharge = commonOpenFileDialog.FileName;
			}
			// A cancelled dialog leaves repTelecharge empty, which skips the export and leaves the
			// screen enabled.
			if (repTelecharge != string.Empty)
			{
				GererAccessibiliteUC(accessible: false);
				// This is a fire-and-forget export on a pool thread. This method does not re-enable
				// the screen afterwards.
				System.Threading.Tasks.Task.Run(async () => await Exporter(repTelecharge));
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void btnInOut_Click(object sender, System.EventArgs e)
	{
		string repTelecharge = string.Empty;
		if (DruidesClient.Services.DruidesInfosSrv.ValiderParamRep(true, false, false, true))
		{
			// Progress starts at step 0 of 1 before the folder is chosen.
			ucTextProgressBar1.Titre = ClientStrings.HiddenStringTable.Lookup(45680);
			ucTextProgressBar1.SetNumEtapeText(0, 1, ClientStrings.HiddenStringTable.Lookup(44044));
			Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog commonOpenFileDialog = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog
			{
				IsFolderPicker = true,
				Title = ClientStrings.HiddenStringTable.Lookup(45790)
			};
			if (commonOpenFileDialog.ShowDialog() == Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
			{
				repTelecharge = commonOpenFileDialog.FileName;
			}
			// As in btnExporter_Click, a cancelled dialog leaves repTelecharge empty and nothing
			// starts.
			if (repTelecharge != string.Empty)
			{
				GererAccessibiliteUC(accessible: false);
				// This is the same fire-and-forget pattern as the result export, for the in/out
				// files.
				System.Threading.Tasks.Task.Run(async () => await GenererInOut(repTelecharge));
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void btnTransmettre_Click(object sender, System.EventArgs e)
	{
		// This call passes a different second argument to ValiderParamRep than the export buttons
		// do.
		if (DruidesClient.Services.DruidesInfosSrv.ValiderParamRep(true, true, false, false))
		{
			// Progress is reset to step 0 of 1 and the screen is locked before the background work
			// starts.
			ucTextProgressBar1.Titre = ClientStrings.HiddenStringTable.Lookup(45938);
			ucTextProgressBar1.SetNumEtapeText(0, 1, ClientStrings.HiddenStringTable.Lookup(44044));
			GererAccessibiliteUC(accessible: false);
			// Validation and submission run on a pool thread and the returned task is not awaited.
			// This method never calls GererAccessibiliteUC(true), so re-enabling the screen is
			// left to the transmission. ValiderLesControles is evaluated first, and a false result
			// skips Transmettre.
			System.Threading.Tasks.Task.Run(async () => ValiderLesControles() && await Transmettre());
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private async void btnTraiter_Click(object sender, System.EventArgs e)
	{
		// First phase: each NomFichier is trimmed at its end and stored back, and the comparison
		// is true when the name changed. For example, a name with two trailing spaces becomes the
		// same path without them, which triggers the prompt. The || chain stops at the first name
		// that changed. On Yes, all nine names are persisted.
		if (ValiderSaisies() && (!(ucImportFichierRSS.NomFichier == (ucImportFichierRSS.NomFichier = ucImportFichierRSS.NomFichier.TrimEnd())) || !(ucImportFichierUM.NomFichier == (ucImportFichierUM.NomFichier = ucImportFichierUM.NomFichier.TrimEnd())) || !(ucImportFichierMED.NomFichier == (ucImportFichierMED.NomFichier = ucImportFichierMED.NomFichier.TrimEnd())) || !(ucImportFichierMEDACAN.NomFichier == (ucImportFichierMEDACAN.NomFichier = ucImportFichierMEDACAN.NomFichier.TrimEnd())) || !(ucImportFichierRSF.NomFichier == (ucImportFichierRSF.NomFichier = ucImportFichierRSF.NomFichier.TrimEnd())) || !(ucImportFichierDXPMedCancer.NomFichier == (ucImportFichierDXPMedCancer.NomFichier = ucImportFichierDXPMedCancer.NomFichier.TrimEnd())) || !(ucImportFichierDXPCarTCellsPatient.NomFichier == (ucImportFichierDXPCarTCellsPatient.NomFichier = ucImportFichierDXPCarTCellsPatient.NomFichier.TrimEnd())) || !(ucImportFichierDXPCarTCellsSuivi.NomFichier == (ucImportFichierDXPCarTCellsSuivi.NomFichier = ucImportFichierDXPCarTCellsSuivi.NomFichier.TrimEnd())) || !(ucImportFichierDXPDmIntraGhs.NomFichier == (ucImportFichierDXPDmIntraGhs.NomFichier = ucImportFichierDXPDmIntraGhs.NomFichier.TrimEnd()))) && System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(ClientStrings.HiddenStringTable.Lookup(45894), ClientStrings.HiddenStringTable.Lookup(11024), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question))
		{
			ucImportFichierRSS.EnregitrerFichierImport();
			ucImportFichierUM.EnregitrerFichierImport();
			ucImportFichierMED.EnregitrerFichierImport();
			ucImportFichierMEDACAN.EnregitrerFichierImport();
			ucImportFichierRSF.EnregitrerFichierImport();
			ucImportFichierDXPCarTCellsPatient.EnregitrerFichierImport();
			ucImportFichierDXPCarTCellsSuivi.EnregitrerFichierImport();
			ucImportFichierDXPMedCancer.EnregitrerFichierImport();
			ucImportFichierDXPDmIntraGhs.EnregitrerFichierImport();
		}
		// Second phase: inputs are validated again, the UM text must be non-empty in every mode,
		// and the user must confirm before ValiderAuthentification runs with the control-token
		// check. Any false result ends the click without processing.
		if (ValiderSaisies() && !string.IsNullOrEmpty(ucImportFichierUM.txtFichierImport.Text) && System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(ClientStrings.HiddenStringTable.Lookup(45998), ClientStrings.HiddenStringTable.Lookup(11024), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) && ValiderAuthentification(bCheckStatutTokenControle: true))
		{
			ucTextProgressBar1.Titre = ClientStrings.HiddenStringTable.Lookup(46594);
			// The screen stays locked for the whole awaited run and is unlocked on this thread
			// once it completes.
			GererAccessibiliteUC(accessible: false);
			// Each unit is processed in turn once its previous processing has ended.
			await TraiterUnitesFonctionnelles();
			GererAccessibiliteUC(accessible: true);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public bool ValiderSaisies()
	{
		// Each check uses &=, so every validator runs and marks its own control even after an
		// earlier one has failed.
		bool result = true;
		// Clearing first means only errors from this run are shown.
		errorProvider.Clear();
		// RSF is required in every mode: as a folder in multi mode, or as a file otherwise.
		if (cbAssoDialyseMultiFiness.Checked)
		{
			result &= ValiderRepertoire(ucImportFichierRSF, saisieOblig: true);
		}
		else
		{
			result &= ValiderFichier(ucImportFichierRSF, saisieOblig: true);
		}
		// The other inputs are checked only outside both dialysis modes; in those modes their
		// pickers are locked by AccesUc.
		if (!cbAssoDialyse.Checked && !cbAssoDialyseMultiFiness.Checked)
		{
			result &= ValiderFichier(ucImportFichierRSS, saisieOblig: true);
			result &= ValiderFichier(ucImportFichierUM, saisieOblig: true);
			result &= ValiderFichier(ucImportFichierMED, saisieOblig: false);
			result &= ValiderFichier(ucImportFichierMEDACAN, saisieOblig: false);
			result &= ValiderFichier(ucImportFichierDXPMedCancer, saisieOblig: false);
			// ValiderFichiersDatexpCarTCells adds its own check on the CAR-T cell pair before each
			// of the two files is checked on its own.
			result &= ValiderFichiersDatexpCarTCells();
			result &= ValiderFichier(ucImportFichierDXPCarTCellsPatient, saisieOblig: false);
			result &= ValiderFichier(ucImportFichierDXPCarTCellsSuivi, saisieOblig: false);
			result &= ValiderFichier(ucImportFichierDXPDmIntraGhs, saisieOblig: false);
		}
		return result;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private bool ValiderFichier(ucImportFichier uc, bool saisieOblig)
	{
		// The checks run in order and the first failure returns, so a control shows at most one
		// message. An empty optional field passes every check, since each later test requires
		// non-empty text.
		if (string.IsNullOrEmpty(uc.txtFichierImport.Text) & saisieOblig)
		{
			errorProvider.SetError(uc, ClientStrings.HiddenStringTable.Lookup(42272) + uc.TitreFichier);
			return false;
		}
		// The path is read from the picker's text box rather than NomFichier, so unsaved edits are
		// what get validated.
		if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !System.IO.File.Exists(uc.txtFichierImport.Text))
		{
			errorProvider.SetError(uc, ClientStrings.HiddenStringTable.Lookup(42350) + uc.TitreFichier + ClientStrings.HiddenStringTable.Lookup(42384));
			return false;
		}
		// An existing zero-length file gets its own message suffix, separate from the missing-file
		// case.
		if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && System.IO.File.Exists(uc.txtFichierImport.Text) && new System.IO.FileInfo(uc.txtFichierImport.Text).Length == 0L)
		{
			errorProvider.SetError(uc, ClientStrings.HiddenStringTable.Lookup(42350) + uc.TitreFichier + ClientStrings.HiddenStringTable.Lookup(42426));
			return false;
		}
		// The last check rejects a file that DruidesClient.Common.Utils.IsTextFile reports as not
		// being text.
		if (!string.IsNullOrEmpty(uc.txtFichierImport.Text) && !DruidesClient.Common.Utils.IsTextFile(uc.txtFichierImport.Text))
		{
			errorProvider.SetError(uc, ClientStrings.HiddenStringTable.Lookup(42448) + uc.TitreFichier + ClientStrings.HiddenStringTable.Lookup(42498));
			return false;
		}
		return true;
	}
}

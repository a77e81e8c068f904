/*
 * Builds a zip archive of the imported source files, switches the control's buttons and group
 * boxes on or off around long work, and runs a collapsible accordion of group boxes inside
 * panelMain. CreerArchiveOrigine reads one folder path per file type from the import controls'
 * text boxes and packs every file it finds under a generated entry name. GererAccordeon folds a
 * group box down to a 21-pixel header or restores the height stored for it in
 * _hauteursCtrl_accordeon. It then shifts the group boxes whose keys come after it in that
 * collection by the same amount. The picture click handlers and AffichageAccordeonSiErreur are the
 * callers that drive it.
 */
using Quatevia.Magiclib;
using DruidesClient.Models;
using DruidesClient.Properties;
using Equin.ApplicationFramework;
using Microsoft.Win32;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;

namespace DruidesClient.UI.UC
{
    public partial class ucMcoSejoursLamda : UserControl
	{
		/// <summary>
		/// Writes every file from the selected import folders into the zip at
		/// FichierOrigineSejourLamdaZip. It returns true when it finishes; result is never set to
		/// false, so any failure reaches the caller as an exception. The RSS, ANOHOSP and UM
		/// folders are read without an empty check, so they must be filled in, because
		/// Directory.GetFiles throws on an empty path. The other folders are skipped when their
		/// text box is empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CreerArchiveOrigine()
		{
			bool result = true;
			string nomEntree = string.Empty;
			try
			{
				// Any archive left from an earlier run is removed so the new one starts empty.
				if (File.Exists(McoInfos.SejoursLamda.FichierOrigineSejourLamdaZip))
				{
					File.Delete(McoInfos.SejoursLamda.FichierOrigineSejourLamdaZip);
				}
				// The nested using blocks dispose the ZipArchive before the stream, which writes
				// the zip's central directory; the archive is only complete once both blocks have
				// closed.
				using (FileStream fileStream = new FileStream(McoInfos.SejoursLamda.FichierOrigineSejourLamdaZip, FileMode.Create))
				{
					using (ZipArchive destination = new ZipArchive(fileStream, ZipArchiveMode.Create))
					{
						int numFichier = 1;
						// Directory.GetFiles lists only the files directly in the folder, not in
						// subfolders, and its order is not guaranteed, so entry numbers follow
						// whatever order it returns.
						string[] fichiersRss = Directory.GetFiles(ucImportFichierRSS.txtFichierImport.Text);
						foreach (string fichier in fichiersRss)
						{
							// Entry name is FinessPmsi_Annee_Periode_NNN_ followed by the type's
							// extension, where NNN is the counter padded to three digits: the
							// seventh file gives 007, and the thousandth gives 1000 because
							// PadLeft never truncates.
							nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionRss;
							ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
							numFichier++;
						}
						// The counter restarts at 1 for each file type, so entries of different
						// types share numbers and are told apart only by their extension suffix.
						numFichier = 1;
						string[] fichiersAnoHosp = Directory.GetFiles(ucImportFichierANOHOSP.txtFichierImport.Text);
						foreach (string fichier in fichiersAnoHosp)
						{
							nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionAnoHosp;
							ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
							numFichier++;
						}
						numFichier = 1;
						string[] fichiersUm = Directory.GetFiles(ucImportFichierUM.txtFichierImport.Text);
						foreach (string fichier in fichiersUm)
						{
							nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionUm;
							ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
							numFichier++;
						}
						numFichier = 1;
						// Optional file type: nothing is added when no folder was chosen.
						if (!string.IsNullOrEmpty(ucImportFichierMED.txtFichierImport.Text))
						{
							string[] fichiersMed = Directory.GetFiles(ucImportFichierMED.txtFichierImport.Text);
							foreach (string fichier in fichiersMed)
							{
								nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcMed;
								ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
								numFichier++;
							}
						}
						numFichier = 1;
						if (!string.IsNullOrEmpty(ucImportFichierMEDAPAC.txtFichierImport.Text))
						{
							string[] fichiersMedApac = Directory.GetFiles(ucImportFichierMEDAPAC.txtFichierImport.Text);
							foreach (string fichier in fichiersMedApac)
							{
								nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcMedAtu;
								ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
								numFichier++;
							}
						}
						numFichier = 1;
						if (!string.IsNullOrEmpty(ucImportFichierDMI.txtFichierImport.Text))
						{
							string[] fichiersDmi = Directory.GetFiles(ucImportFichierDMI.txtFichierImport.Text);
							foreach (string fichier in fichiersDmi)
							{
								nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcDmi;
								ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
								numFichier++;
							}
						}
						numFichier = 1;
						if (!string.IsNullOrEmpty(ucImportFichierPIE.txtFichierImport.Text))
						{
							string[] fichiersPie = Directory.GetFiles(ucImportFichierPIE.txtFichierImport.Text);
							foreach (string fichier in fichiersPie)
							{
								nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcPie;
								ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
								numFichier++;
							}
						}
						numFichier = 1;
						if (!string.IsNullOrEmpty(ucImportFichierPO.txtFichierImport.Text))
						{
							string[] fichiersPo = Directory.GetFiles(ucImportFichierPO.txtFichierImport.Text);
							foreach (string fichier in fichiersPo)
							{
								nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcPorg;
								ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
								numFichier++;
							}
						}
						numFichier = 1;
						if (!string.IsNullOrEmpty(ucImportFichierDIP.txtFichierImport.Text))
						{
							string[] fichiersDip = Directory.GetFiles(ucImportFichierDIP.txtFichierImport.Text);
							foreach (string fichier in fichiersDip)
							{
								nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcDip;
								ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
								numFichier++;
							}
						}
						numFichier = 1;
						if (!string.IsNullOrEmpty(ucImportFichierIVG.txtFichierImport.Text))
						{
							string[] fichiersIvg = Directory.GetFiles(ucImportFichierIVG.txtFichierImport.Text);
							foreach (string fichier in fichiersIvg)
							{
								nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcIvg;
								ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
								numFichier++;
							}
						}
						numFichier = 1;
						if (!string.IsNullOrEmpty(ucImportFichierMaisNaiss.txtFichierImport.Text))
						{
							string[] fichiersMaisNaiss = Directory.GetFiles(ucImportFichierMaisNaiss.txtFichierImport.Text);
							foreach (string fichier in fichiersMaisNaiss)
							{
								nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcMaisNais;
								ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
								numFichier++;
							}
						}
						numFichier = 1;
						if (!string.IsNullOrEmpty(ucImportFichierMEDACAN.txtFichierImport.Text))
						{
							string[] fichiersMedAcan = Directory.GetFiles(ucImportFichierMEDACAN.txtFichierImport.Text);
							foreach (string fichier in fichiersMedAcan)
							{
								nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcMedAcan;
								ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
								numFichier++;
							}
						}
						numFichier = 1;
						if (!string.IsNullOrEmpty(ucImportFichierTRANSP.txtFichierImport.Text))
						{
							string[] fichiersTransp = Directory.GetFiles(ucImportFichierTRANSP.txtFichierImport.Text);
							foreach (string fichier in fichiersTransp)
							{
								nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcTransp;
								ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
								numFichier++;
							}
						}
						numFichier = 1;
						// HOSPPMSI files are packed only when a folder is set and the cbHOSPPMSI
						// box is also ticked.
						if (!string.IsNullOrEmpty(ucImportFichierHOSPPMSI.txtFichierImport.Text) && cbHOSPPMSI.Checked)
						{
							string[] fichiersHospPmsi = Directory.GetFiles(ucImportFichierHOSPPMSI.txtFichierImport.Text);
							foreach (string fichier in fichiersHospPmsi)
							{
								nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionHospPmsi;
								ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
								numFichier++;
							}
						}

						numFichier = 1;
						if (!string.IsNullOrEmpty(ucImportFichierDXPImmuno.txtFichierImport.Text))
						{
							string[] fichiersDxpImmuno = Directory.GetFiles(ucImportFichierDXPImmuno.txtFichierImport.Text);
							foreach (string fichier in fichiersDxpImmuno)
							{
								nomEntree = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + numFichier.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionDxpImmuno;
								ZipFileExtensions.CreateEntryFromFile(destination, fichier, nomEntree, CompressionLevel.Fastest);
								numFichier++;
							}
						}
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Passing false disables the action buttons, group boxes and clear button and shows the
		/// pbWait indicator; true turns them back on. Even with true, the ePMSI, Traiter and
		/// Transmettre buttons stay disabled in offline mode, and Controler stays disabled while
		/// TokenControleEnCours is set.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GererAccessibiliteUC(bool accessible)
		{
			btnEtatePMSI.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
			btnControler.Enabled = accessible && !DruidesInfos.TokenControleEnCours;
			btnInOut.Enabled = accessible;
			btnExporter.Enabled = accessible;
			btnTraiter.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
			btnTransmettre.Enabled = accessible && !DruidesInfos.ModeHorsLigne;
			gbSejours.Enabled = accessible;
			gbFichcomp.Enabled = accessible;
			gbAnoHosp.Enabled = accessible;
			gbDatexp.Enabled = accessible;

			pbWait.Visible = !accessible;
			btnClearAll.Enabled = accessible;
			// Processes pending window messages so the new enabled states and the wait indicator
			// are painted at once, even if the caller then keeps the UI thread busy.
			Application.DoEvents();
		}

		/// <summary>
		/// The sender is a picture in the group box header, so its Parent is the group box to
		/// toggle; the cast throws if the parent is not a GroupBox.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void picgbFichcomp_Click(object sender, EventArgs e)
		{
			GererAccordeon((GroupBox)((Control)sender).Parent);
		}

		/// <summary>
		/// Same toggle as the Fichcomp header, applied to the Datexp group box.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void picgbDatexp_Click(object sender, EventArgs e)
		{
			GererAccordeon((GroupBox)((Control)sender).Parent);
		}

		/// <summary>
		/// Aplier null toggles, true folds and false unfolds. gb.Name must be a key of
		/// _hauteursCtrl_accordeon holding the box's unfolded height, and gb must contain a
		/// PictureBox for the arrow image. Example: stored height 150 and current height 150 gives
		/// Aplier true, so the shift is -129, the box becomes 21 high, and each later box moves up
		/// 129 pixels.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GererAccordeon(GroupBox gb, bool? Aplier = null)
		{
			int hauteurMini = 21;
			int hauteurBougerCrt = 0;
			PictureBox pictureBox = null;
			// If several pictures are present, the last one found in gb.Controls receives the
			// arrow image.
			foreach (Control control in gb.Controls)
			{
				if (control.GetType() == typeof(PictureBox))
				{
					pictureBox = (PictureBox)control;
				}
			}
			if (!Aplier.HasValue)
			{
				// Toggle rule: the box is treated as unfolded, and so gets folded, only when its
				// current height equals the stored full height.
				Aplier = _hauteursCtrl_accordeon[gb.Name] == gb.Height;
			}
			if (Aplier == true)
			{
				// A box whose stored height is already the header height has nothing to fold.
				if (_hauteursCtrl_accordeon[gb.Name] == hauteurMini)
				{
					return;
				}
				hauteurBougerCrt = (gb.Height - hauteurMini) * -1;
				gb.Height = hauteurMini;
				pictureBox.Image = Resources.PicRight;
			}
			else
			{
				// Unfolding acts only on a box that is currently folded, so calling it on an open
				// box does not move the boxes below a second time.
				if (gb.Height != hauteurMini)
				{
					return;
				}
				hauteurBougerCrt = _hauteursCtrl_accordeon[gb.Name] - hauteurMini;
				gb.Height = _hauteursCtrl_accordeon[gb.Name];
				pictureBox.Image = Resources.PicDown;
			}
			// Only boxes after gb in the key enumeration are shifted, so the collection's key
			// order must match the top-to-bottom order on screen. Each key must name a GroupBox
			// placed directly in panelMain.Controls.
			bool gbTrouve = false;
			foreach (string key in _hauteursCtrl_accordeon.Keys)
			{
				if (key == gb.Name)
				{
					gbTrouve = true;
				}
				if (gbTrouve && key != gb.Name)
				{
					GroupBox groupBox = (GroupBox)panelMain.Controls[key];
					groupBox.Location = new Point(groupBox.Location.X, groupBox.Location.Y + hauteurBougerCrt);
				}
			}
		}

		/// <summary>
		/// Opens the group box when any of its direct ucImportFichier children shows a message in
		/// errorProvider, so the error is visible. The exact type check skips subclasses, and
		/// GererAccordeon does nothing when the box is already open.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AffichageAccordeonSiErreur(GroupBox gb)
		{
			foreach (Control control in gb.Controls)
			{
				if (control.GetType() == typeof(ucImportFichier) && !string.IsNullOrEmpty(errorProvider.GetError(control as ucImportFichier)))
				{
					GererAccordeon(gb, false);
					break;
				}
			}
		}

		/// <summary>
		/// Disposes the designer's components container when called from Dispose(), then lets the
		/// base UserControl release its own resources.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}

}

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
		/// Builds the archive of the original input files, with every entry renamed to
		/// FinessPmsi_Annee_Periode_NNN_extension. The whole archive is rebuilt on each call, and
		/// any exception is rethrown to the caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CreerArchiveOrigine()
		{
			bool result = true;
			string text = string.Empty;
			try
			{
				// An existing archive is deleted first, so the new one never keeps entries from an
				// earlier set of folders.
				if (File.Exists(McoInfos.SejoursLamda.FichierOrigineSejourLamdaZip))
				{
					File.Delete(McoInfos.SejoursLamda.FichierOrigineSejourLamdaZip);
				}
				using (FileStream fileStream = new FileStream(McoInfos.SejoursLamda.FichierOrigineSejourLamdaZip, FileMode.Create))
				{
					using (ZipArchive destination = new ZipArchive(fileStream, ZipArchiveMode.Create))
					{
						// The counter restarts at 1 for each file category. Names stay distinct
						// because each category uses its own extension. For example, the third RSS
						// file becomes Finess_Annee_Periode_003_ plus the RSS extension. From the
						// 1000th file on, the number has four digits, because PadLeft only pads
						// and never truncates.
						int num = 1;
						// The RSS, ANOHOSP and UM folders are read without an emptiness test. An
						// empty or invalid path makes Directory.GetFiles throw, and that exception
						// ends the whole archive creation.
						string[] files = Directory.GetFiles(ucImportFichierRSS.txtFichierImport.Text);
						foreach (string text2 in files)
						{
							text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionRss;
							ZipFileExtensions.CreateEntryFromFile(destination, text2, text, CompressionLevel.Fastest);
							num++;
						}
						num = 1;
						string[] files2 = Directory.GetFiles(ucImportFichierANOHOSP.txtFichierImport.Text);
						foreach (string text3 in files2)
						{
							text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionAnoHosp;
							ZipFileExtensions.CreateEntryFromFile(destination, text3, text, CompressionLevel.Fastest);
							num++;
						}
						num = 1;
						string[] files3 = Directory.GetFiles(ucImportFichierUM.txtFichierImport.Text);
						foreach (string text4 in files3)
						{
							text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionUm;
							ZipFileExtensions.CreateEntryFromFile(destination, text4, text, CompressionLevel.Fastest);
							num++;
						}
						num = 1;
						// The optional folders are added only when a path was entered. Files in
						// subfolders are not included, because GetFiles only lists the top level.
						if (!string.IsNullOrEmpty(ucImportFichierMED.txtFichierImport.Text))
						{
							string[] files4 = Directory.GetFiles(ucImportFichierMED.txtFichierImport.Text);
							foreach (string text5 in files4)
							{
								text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcMed;
								ZipFileExtensions.CreateEntryFromFile(destination, text5, text, CompressionLevel.Fastest);
								num++;
							}
						}
						num = 1;
						if (!string.IsNullOrEmpty(ucImportFichierMEDAPAC.txtFichierImport.Text))
						{
							string[] files5 = Directory.GetFiles(ucImportFichierMEDAPAC.txtFichierImport.Text);
							foreach (string text6 in files5)
							{
								text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcMedAtu;
								ZipFileExtensions.CreateEntryFromFile(destination, text6, text, CompressionLevel.Fastest);
								num++;
							}
						}
						num = 1;
						if (!string.IsNullOrEmpty(ucImportFichierDMI.txtFichierImport.Text))
						{
							string[] files6 = Directory.GetFiles(ucImportFichierDMI.txtFichierImport.Text);
							foreach (string text7 in files6)
							{
								text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcDmi;
								ZipFileExtensions.CreateEntryFromFile(destination, text7, text, CompressionLevel.Fastest);
								num++;
							}
						}
						num = 1;
						if (!string.IsNullOrEmpty(ucImportFichierPIE.txtFichierImport.Text))
						{
							string[] files7 = Directory.GetFiles(ucImportFichierPIE.txtFichierImport.Text);
							foreach (string text8 in files7)
							{
								text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcPie;
								ZipFileExtensions.CreateEntryFromFile(destination, text8, text, CompressionLevel.Fastest);
								num++;
							}
						}
						num = 1;
						if (!string.IsNullOrEmpty(ucImportFichierPO.txtFichierImport.Text))
						{
							string[] files8 = Directory.GetFiles(ucImportFichierPO.txtFichierImport.Text);
							foreach (string text9 in files8)
							{
								text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcPorg;
								ZipFileExtensions.CreateEntryFromFile(destination, text9, text, CompressionLevel.Fastest);
								num++;
							}
						}
						num = 1;
						if (!string.IsNullOrEmpty(ucImportFichierDIP.txtFichierImport.Text))
						{
							string[] files9 = Directory.GetFiles(ucImportFichierDIP.txtFichierImport.Text);
							foreach (string text10 in files9)
							{
								text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcDip;
								ZipFileExtensions.CreateEntryFromFile(destination, text10, text, CompressionLevel.Fastest);
								num++;
							}
						}
						num = 1;
						if (!string.IsNullOrEmpty(ucImportFichierIVG.txtFichierImport.Text))
						{
							string[] files10 = Directory.GetFiles(ucImportFichierIVG.txtFichierImport.Text);
							foreach (string text11 in files10)
							{
								text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcIvg;
								ZipFileExtensions.CreateEntryFromFile(destination, text11, text, CompressionLevel.Fastest);
								num++;
							}
						}
						num = 1;
						if (!string.IsNullOrEmpty(ucImportFichierMaisNaiss.txtFichierImport.Text))
						{
							string[] files11 = Directory.GetFiles(ucImportFichierMaisNaiss.txtFichierImport.Text);
							foreach (string text12 in files11)
							{
								text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcMaisNais;
								ZipFileExtensions.CreateEntryFromFile(destination, text12, text, CompressionLevel.Fastest);
								num++;
							}
						}
						num = 1;
						if (!string.IsNullOrEmpty(ucImportFichierMEDACAN.txtFichierImport.Text))
						{
							string[] files12 = Directory.GetFiles(ucImportFichierMEDACAN.txtFichierImport.Text);
							foreach (string text13 in files12)
							{
								text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcMedAcan;
								ZipFileExtensions.CreateEntryFromFile(destination, text13, text, CompressionLevel.Fastest);
								num++;
							}
						}
						num = 1;
						if (!string.IsNullOrEmpty(ucImportFichierTRANSP.txtFichierImport.Text))
						{
							string[] files13 = Directory.GetFiles(ucImportFichierTRANSP.txtFichierImport.Text);
							foreach (string text14 in files13)
							{
								text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionFcTransp;
								ZipFileExtensions.CreateEntryFromFile(destination, text14, text, CompressionLevel.Fastest);
								num++;
							}
						}
						num = 1;
						// HOSPPMSI files are archived only while the checkbox is ticked, even if a
						// path is filled in.
						if (!string.IsNullOrEmpty(ucImportFichierHOSPPMSI.txtFichierImport.Text) && cbHOSPPMSI.Checked)
						{
							string[] files14 = Directory.GetFiles(ucImportFichierHOSPPMSI.txtFichierImport.Text);
							foreach (string text15 in files14)
							{
								text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionHospPmsi;
								ZipFileExtensions.CreateEntryFromFile(destination, text15, text, CompressionLevel.Fastest);
								num++;
							}
						}

						num = 1;
						if (!string.IsNullOrEmpty(ucImportFichierDXPImmuno.txtFichierImport.Text))
						{
							string[] files15 = Directory.GetFiles(ucImportFichierDXPImmuno.txtFichierImport.Text);
							foreach (string text16 in files15)
							{
								text = DruidesInfos.FinessPmsi + "_" + DruidesInfos.Annee + "_" + DruidesInfos.Periode + "_" + num.ToString().PadLeft(3, '0') + "_" + Cst.MCO.ExtensionDxpImmuno;
								ZipFileExtensions.CreateEntryFromFile(destination, text16, text, CompressionLevel.Fastest);
								num++;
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
		/// Returns true only when ControlerMco reports success. On an exception, the message is
		/// stored in LastErrorMessage instead of being thrown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public async Task<bool> Controler()
		{
			bool flag = false;
			bool result = false;
			try
			{
				flag = await btnControler.ControlerMco();
				if (flag)
				{
					result = true;
				}
				return result;
			}
			catch (Exception ex)
			{
				// While result is false, the full message chain is stored with its "\r\n\t"
				// separators removed so that it reads as one block.
				McoInfos.SejoursLamda.LastErrorMessage = ((!result) ? ex.GetMessageComplete().Replace("\r\n\t", "") : ex.Message);
				return result;
			}
		}

		/// <summary>
		/// Returns true only when the renumbering marker file exists after extraction. On success
		/// the controls stay disabled, and on failure or cancel they are enabled again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public async Task<bool> Exporter(string repTelecharge)
		{
			bool result = false;
			try
			{
				GererAccessibiliteUC(accessible: false);
				McoInfos.SejoursLamda.LastErrorMessage = string.Empty;
				errorProvider.Clear();
				// Picks the newest info archive for this FINESS. The 5th and 6th
				// underscore-separated fields of the file name are read as integers and sorted in
				// descending order, the first field before the second. For example, fields "2024"
				// and "3" rank above "2024" and "2". A non-numeric field makes Convert.ToInt32
				// throw, and the catch below handles it.
				Tuple<string, string, string> tuple = (from t in Directory.GetFiles(DruidesInfos.RepertoireInformationsMCO, Cst.MCO.NomFichierCarInfo + "*(" + DruidesInfos.FinessPmsi + ")" + Cst.MCO.ExtensionCarInfoZip, SearchOption.TopDirectoryOnly)
							   let nom = t.Split('\\')
							   select new Tuple<string, string, string>(t, nom[nom.Count() - 1].Split('_')[4], nom[nom.Count() - 1].Split('_')[5])).OrderByDescending((Tuple<string, string, string> tt) => Convert.ToInt32(tt.Item2)).ThenByDescending((Tuple<string, string, string> tt) => Convert.ToInt32(tt.Item3)).FirstOrDefault();
				// With no matching archive, the method ends here through the catch, before any
				// dialog is shown.
				if (tuple == null)
				{
					throw new Exception(Resources.ex_taux_chum_aucun_fichier_yes);
				}
				// The latest identification row must exist. Without it, the method stops before
				// the user is asked for a file.
				MCidentif mCidentif = (await Magic.getLastRowEI(DruidesInfos.CheminBddPmsi, "MCO")?.ToClassPersist<MCidentif>()) ?? throw new Exception(Resources.ex_exporter_ou_identif);
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Title = Resources.export_titre;
				saveFileDialog.DefaultExt = Cst.MCO.ExtensionRss;
				saveFileDialog.Filter = ((!(Cst.MCO.ExtensionRss == ".xml")) ? (Cst.MCO.ExtensionRss + " | *." + Cst.MCO.ExtensionRss + " | *.htm | *." + Cst.MCO.ExtensionRss.Replace("l", string.Empty) + "l") : (Cst.MCO.ExtensionRss + " | *." + Cst.MCO.ExtensionRss + " | *.htm | *.ht"));
				// The proposed file name is the name of the selected info archive.
				saveFileDialog.FileName = Path.GetFileName(tuple.Item1);
				if (Directory.Exists(repTelecharge))
				{
					saveFileDialog.InitialDirectory = repTelecharge;
				}
				DialogResult dialogResult = saveFileDialog.ShowDialog();
				if (dialogResult == DialogResult.OK)
				{
					string fichierExport = saveFileDialog.FileName;
					try
					{
						await Task.Delay(500);
					}
					catch (Exception ex)
					{
						throw ex;
					}
					// Waits for every running control process to finish before extracting, so that
					// extraction does not read output that is still being written.
					await Process.GetProcessesByName(Path.GetFileNameWithoutExtension(McoInfos.SejoursLamda.ExeFileControleSejour)).WaitComplète2();
					await McoInfos.SejoursLamda.FichiersSejourLamda.ExtraireFichiersExporter(mCidentif.asSejour);
					// The export is marked as done and saved whether or not the marker file is
					// found afterwards.
					mCidentif.ControleSejour.Exporter = new Garde<bool>(val: true);
					await mCidentif.Sauvegarder(DruidesInfos.CheminBddPmsi, "MCO");
					// Success is judged only by the presence of "renumerotation" appended to the
					// chosen path, not by the chosen file itself.
					if (File.Exists(fichierExport + "renumerotation"))
					{
						result = true;
					}
				}
				if (!result)
				{
					GererAccessibiliteUC(accessible: true);
				}
				return result;
			}
			catch (Exception ex2)
			{
				McoInfos.SejoursLamda.LastErrorMessage = ((!result) ? ex2.GetMessageComplete().Replace("\r\n\t", "") : ex2.Message);
				if (!result)
				{
					GererAccessibiliteUC(accessible: true);
				}
				return result;
			}
		}

		/// <summary>
		/// Follows the same steps as Exporter, but proposes a CSV summary name and never sets the
		/// Exporter flag in the identification row.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public async Task<bool> GenererInOut(string repTelecharge)
		{
			bool result = false;
			try
			{
				GererAccessibiliteUC(accessible: false);
				McoInfos.SejoursLamda.LastErrorMessage = string.Empty;
				errorProvider.Clear();
				Tuple<string, string, string> tuple = (from t in Directory.GetFiles(DruidesInfos.RepertoireInformationsMCO, Cst.MCO.NomFichierCarInfo + "*(" + DruidesInfos.FinessPmsi + ")" + Cst.MCO.ExtensionCarInfoZip, SearchOption.TopDirectoryOnly)
							   let nom = t.Split('\\')
							   select new Tuple<string, string, string>(t, nom[nom.Count() - 1].Split('_')[4], nom[nom.Count() - 1].Split('_')[5])).OrderByDescending((Tuple<string, string, string> tt) => Convert.ToInt32(tt.Item2)).ThenByDescending((Tuple<string, string, string> tt) => Convert.ToInt32(tt.Item3)).FirstOrDefault();
				if (tuple == null)
				{
					throw new Exception(Resources.ex_taux_chum_aucun_fichier_yes);
				}
				MCidentif mCidentif = (await Magic.getLastRowEI(DruidesInfos.CheminBddPmsi, "MCO")?.ToClassPersist<MCidentif>()) ?? throw new Exception(Resources.ex_exporter_ou_identif);
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Title = Resources.export_titre;
				saveFileDialog.DefaultExt = ".csv";
				saveFileDialog.Filter = "IN Out (*.csv)|*.csv;";
				// Builds a name such as Etab_sejour_05-03-2024-14-30_ResumeFeuillet.csv, using the
				// dd-MM-yyyy-HH-mm date format.
				saveFileDialog.FileName = DruidesInfos.NomEtablissement + "_" + mCidentif.asSejour + "_" + DateTime.Now.ToString("dd-MM-yyyy-HH-mm") + "_ResumeFeuillet.csv";
				if (Directory.Exists(repTelecharge))
				{
					saveFileDialog.InitialDirectory = repTelecharge;
				}
				DialogResult dialogResult = saveFileDialog.ShowDialog();
				if (dialogResult == DialogResult.OK)
				{
					string sejLam = saveFileDialog.FileName;
					try
					{
						await Task.Delay(500);
					}
					catch (Exception ex)
					{
						throw ex;
					}
					await Process.GetProcessesByName(Path.GetFileNameWithoutExtension(McoInfos.SejoursLamda.ExeFileControleSejour)).WaitComplète2();
					await McoInfos.SejoursLamda.FichiersSejourLamda.ExtraireFichiersExporter(mCidentif.asSejour);
					// As in Exporter, success depends only on the marker file next to the chosen
					// path.
					if (File.Exists(sejLam + "renumerotation"))
					{
						result = true;
					}
				}
				if (!result)
				{
					GererAccessibiliteUC(accessible: true);
				}
				return result;
			}
			catch (Exception ex2)
			{
				McoInfos.SejoursLamda.LastErrorMessage = ((!result) ? ex2.GetMessageComplete().Replace("\r\n\t", "") : ex2.Message);
				if (!result)
				{
					GererAccessibiliteUC(accessible: true);
				}
				return result;
			}
		}

		/// <summary>
		/// The controls stay disabled after a successful transmission and are enabled again only
		/// when it fails.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public async Task<bool> Transmettre()
		{
			bool result = false;
			try
			{
				GererAccessibiliteUC(accessible: false);
				McoInfos.SejoursLamda.LastErrorMessage = string.Empty;
				errorProvider.Clear();
				if (await btnTransmettre.TransmettreMco(McoType.SejoursLamda))
				{
					result = true;
				}
				if (!result)
				{
					GererAccessibiliteUC(accessible: true);
				}
				return result;
			}
			catch (Exception ex)
			{
				McoInfos.SejoursLamda.LastErrorMessage = ((!result) ? ex.GetMessageComplete().Replace("\r\n\t", "") : ex.Message);
				if (!result)
				{
					GererAccessibiliteUC(accessible: true);
				}
				return result;
			}
		}

		/// <summary>
		/// Validates every folder and marks each problem on its import control, then runs
		/// TraiterMco. The validation checks do not stop processing; they only show errors and open
		/// the matching section.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public async Task<bool> Traiter()
		{
			bool result = false;
			string text = string.Empty;
			bool flag = false;
			try
			{
				GererAccessibiliteUC(accessible: false);
				McoInfos.SejoursLamda.LastErrorMessage = string.Empty;
				errorProvider.Clear();
				// The original archive is created only if it is absent, so an archive that already
				// exists is kept as it is. Because this runs before the checks, an empty required
				// path can throw here first.
				if (!File.Exists(McoInfos.SejoursLamda.FichierOrigineSejourLamdaZip))
				{
					CreerArchiveOrigine();
				}
				text = ucImportFichierRSS.AfficherCheminFichier();
				// From this point flag is true, so any later exception stores only its short
				// message rather than the full chain.
				flag = true;
				// RSS and UM are required, so a missing path and an empty folder both count as
				// errors. Any file whose extension differs, compared without the dot, is reported
				// as a format error.
				if (!text.EstUnChemin() || Directory.GetFiles(text).Length == 0)
				{
					AffichageAccordeonSiErreur(gbSejours);
					errorProvider.SetError(ucImportFichierRSS, Resources.mco_rsstraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
				}
				else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionRss).Count() > 0)
				{
					AffichageAccordeonSiErreur(gbSejours);
					errorProvider.SetError(ucImportFichierRSS, Resources.mco_rsstraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
				}
				text = ucImportFichierANOHOSP.AfficherCheminFichier();
				flag = true;
				if (!text.EstUnChemin() || Directory.GetFiles(text).Length == 0)
				{
					AffichageAccordeonSiErreur(gbAnoHosp);
					errorProvider.SetError(ucImportFichierANOHOSP, Resources.mco_anohosttraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
				}
				else if (!DruidesInfos.IsRepAllowed(text))
				{
					AffichageAccordeonSiErreur(gbAnoHosp);
					errorProvider.SetError(ucImportFichierANOHOSP, Resources.err_not_in_allowed_path.RemplaceParMessageDansContexte($"{DruidesInfos.FileTransfertMco}\\{Cst.MCO.PathAnohosp}"));
				}
				else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionAnoHosp).Count() > 0)
				{
					AffichageAccordeonSiErreur(gbAnoHosp);
					errorProvider.SetError(ucImportFichierANOHOSP, Resources.mco_anohosttraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
				}
				// HOSPPMSI is checked only while its checkbox is ticked. Its errors open the
				// ANOHOSP section and point to the same allowed path.
				if (cbHOSPPMSI.Checked)
				{
					text = ucImportFichierHOSPPMSI.AfficherCheminFichier();
					flag = true;
					if (!text.EstUnChemin() || Directory.GetFiles(text).Length == 0)
					{
						AffichageAccordeonSiErreur(gbAnoHosp);
						errorProvider.SetError(ucImportFichierHOSPPMSI, Resources.mco_hosppmsitraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
					else if (!DruidesInfos.IsRepAllowed(text))
					{
						AffichageAccordeonSiErreur(gbAnoHosp);
						errorProvider.SetError(ucImportFichierHOSPPMSI, Resources.err_not_in_allowed_path.RemplaceParMessageDansContexte($"{DruidesInfos.FileTransfertMco}\\{Cst.MCO.PathAnohosp}"));
					}
					else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionHospPmsi).Count() > 0)
					{
						AffichageAccordeonSiErreur(gbAnoHosp);
						errorProvider.SetError(ucImportFichierHOSPPMSI, Resources.mco_hosppmsitraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
				}
				text = ucImportFichierUM.AfficherCheminFichier();
				flag = true;
				if (!text.EstUnChemin() || Directory.GetFiles(text).Length == 0)
				{
					AffichageAccordeonSiErreur(gbSejours);
					errorProvider.SetError(ucImportFichierUM, Resources.mco_umtraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
				}
				else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionUm).Count() > 0)
				{
					AffichageAccordeonSiErreur(gbSejours);
					errorProvider.SetError(ucImportFichierUM, Resources.mco_umtraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
				}
				text = ucImportFichierMED.AfficherCheminFichier();
				// Optional folders are checked only when a path was entered. Once a path is
				// entered, an empty folder counts as an error just as it does for required ones.
				if (text.EstUnChemin())
				{
					flag = true;
					if (Directory.GetFiles(text).Length == 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierMED, Resources.mco_medtraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
					else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionFcMed).Count() > 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierMED, Resources.mco_medtraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
				}
				text = ucImportFichierMEDAPAC.AfficherCheminFichier();
				if (text.EstUnChemin())
				{
					flag = true;
					if (Directory.GetFiles(text).Length == 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierMEDAPAC, Resources.mco_medacutraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
					else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionFcMedAtu).Count() > 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierMEDAPAC, Resources.mco_medacutraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
				}
				text = ucImportFichierDMI.AfficherCheminFichier();
				if (text.EstUnChemin())
				{
					flag = true;
					if (Directory.GetFiles(text).Length == 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierDMI, Resources.mco_dmitraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
					else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionFcDmi).Count() > 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierDMI, Resources.mco_dmitraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
				}
				text = ucImportFichierPIE.AfficherCheminFichier();
				if (text.EstUnChemin())
				{
					flag = true;
					if (Directory.GetFiles(text).Length == 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierPIE, Resources.mco_pietraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
					else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionFcPie).Count() > 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierPIE, Resources.mco_pietraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
				}
				text = ucImportFichierPO.AfficherCheminFichier();
				if (text.EstUnChemin())
				{
					flag = true;
					if (Directory.GetFiles(text).Length == 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierPO, Resources.mco_pecpotraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
					else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionFcPorg).Count() > 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierPO, Resources.mco_pecpotraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
				}
				text = ucImportFichierTRANSP.AfficherCheminFichier();
				if (text.EstUnChemin())
				{
					flag = true;
					if (Directory.GetFiles(text).Length == 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierTRANSP, Resources.mco_transptraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
					else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionFcTransp).Count() > 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierTRANSP, Resources.mco_transptraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
				}
				text = ucImportFichierDIP.AfficherCheminFichier();
				if (text.EstUnChemin())
				{
					flag = true;
					if (Directory.GetFiles(text).Length == 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierDIP, Resources.mco_diptraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
					else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionFcDip).Count() > 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierDIP, Resources.mco_diptraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
				}
				text = ucImportFichierIVG.AfficherCheminFichier();
				if (text.EstUnChemin())
				{
					flag = true;
					if (Directory.GetFiles(text).Length == 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierIVG, Resources.mco_ivgtraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
					else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionFcIvg).Count() > 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierIVG, Resources.mco_ivgtraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
				}
				text = ucImportFichierMaisNaiss.AfficherCheminFichier();
				if (text.EstUnChemin())
				{
					flag = true;
					if (Directory.GetFiles(text).Length == 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierMaisNaiss, Resources.mco_mnstraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
					else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionFcMaisNais).Count() > 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierMaisNaiss, Resources.mco_mnstraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
				}
				text = ucImportFichierMEDACAN.AfficherCheminFichier();
				if (text.EstUnChemin())
				{
					flag = true;
					if (Directory.GetFiles(text).Length == 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierMEDACAN, Resources.mco_medacantraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
					else if (Directory.GetFiles(text).Where((string f) => f.GetExtensionSansPoint() != Cst.MCO.ExtensionFcMedAcan).Count() > 0)
					{
						AffichageAccordeonSiErreur(gbSejours);
						errorProvider.SetError(ucImportFichierMEDACAN, Resources.mco_medacantraiter_format_fichier_incorrect.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
				}

				// For DXP immuno, only emptiness is checked; the extensions of its files are not
				// tested.
				text = ucImportFichierDXPImmuno.AfficherCheminFichier();
				if (text.EstUnChemin())
				{
					flag = true;
					if (Directory.GetFiles(text).Length == 0)
					{
						AffichageAccordeonSiErreur(gbDatexp);
						errorProvider.SetError(ucImportFichierDXPImmuno, Resources.mco_datexptraiter_fichier_requis.RemplaceParMessageDansContexte(Resources.msg_copier_depuis_gestionnaire));
					}
				}

				await pbWait.AfficherAttenteAvecMessageAsync(Resources.msg_attente_controle_sejour);
				// Processing runs even when the checks above have set errors.
				if (await btnTraiter.TraiterMco(McoType.SejoursLamda))
				{
					result = true;
				}
				if (!result)
				{
					GererAccessibiliteUC(accessible: true);
				}
				await pbWait.RetirerAttenteAsync();
				return result;
			}
			catch (Exception ex)
			{
				// The wait indicator is removed on both the success path and the error path.
				await pbWait.RetirerAttenteAsync();
				McoInfos.SejoursLamda.LastErrorMessage = ((!result) ? (flag ? ex.Message : ex.GetMessageComplete().Replace("\r\n\t", "")) : ex.Message);
				if (!result)
				{
					GererAccessibiliteUC(accessible: true);
				}
				return result;
			}
		}

		/// <summary>
		/// Enables or disables the whole screen. Processing, transmission and the ePMSI button also
		/// stay off in offline mode, and control stays off while a control token is in use.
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
			// Lets the form repaint now, so the disabled state and the wait indicator are visible
			// before the long awaited work starts.
			Application.DoEvents();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void picgbFichcomp_Click(object sender, EventArgs e)
		{
			GererAccordeon((GroupBox)((Control)sender).Parent);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void picgbDatexp_Click(object sender, EventArgs e)
		{
			GererAccordeon((GroupBox)((Control)sender).Parent);
		}

		/// <summary>
		/// Collapses or expands a section to the fixed height of 21 and moves every later section
		/// by the same amount. With Aplier null, the section collapses when it is at its stored
		/// full height and expands otherwise.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GererAccordeon(GroupBox gb, bool? Aplier = null)
		{
			int num = 21;
			int num2 = 0;
			PictureBox pictureBox = null;
			// The last PictureBox child is taken as the arrow icon, so every section needs one.
			foreach (Control control in gb.Controls)
			{
				if (control.GetType() == typeof(PictureBox))
				{
					pictureBox = (PictureBox)control;
				}
			}
			if (!Aplier.HasValue)
			{
				Aplier = _hauteursCtrl_accordeon[gb.Name] == gb.Height;
			}
			if (Aplier == true)
			{
				// A section whose stored full height is already 21 cannot collapse any further, so
				// nothing moves.
				if (_hauteursCtrl_accordeon[gb.Name] == num)
				{
					return;
				}
				// Shift example: a section that is 200 high moves the sections below it by -179
				// when it collapses.
				num2 = (gb.Height - num) * -1;
				gb.Height = num;
				pictureBox.Image = Resources.PicRight;
			}
			else
			{
				// Expanding applies only from the collapsed height, which keeps sections from
				// being shifted twice.
				if (gb.Height != num)
				{
					return;
				}
				num2 = _hauteursCtrl_accordeon[gb.Name] - num;
				gb.Height = _hauteursCtrl_accordeon[gb.Name];
				pictureBox.Image = Resources.PicDown;
			}
			bool flag = false;
			// Only the sections after this one in the dictionary's key order are moved, so that
			// order must match the top-to-bottom layout.
			foreach (string key in _hauteursCtrl_accordeon.Keys)
			{
				if (key == gb.Name)
				{
					flag = true;
				}
				if (flag && key != gb.Name)
				{
					GroupBox groupBox = (GroupBox)panelMain.Controls[key];
					groupBox.Location = new Point(groupBox.Location.X, groupBox.Location.Y + num2);
				}
			}
		}

		/// <summary>
		/// Expands the section only if one of its import controls already holds an error at the
		/// moment of the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AffichageAccordeonSiErreur(GroupBox gb)
		{
			foreach (Control control in gb.Controls)
			{
				if (control.GetType() == typeof(ucImportFichier) && !string.IsNullOrEmpty(errorProvider.GetError((Control)(control as ucImportFichier))))
				{
					GererAccordeon(gb, false);
					break;
				}
			}
		}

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

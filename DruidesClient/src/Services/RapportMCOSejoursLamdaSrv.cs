using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using DruidesClient.Models;
using Serilog;
using j5wkyNJoEQPLa8Rspw;

namespace DruidesClient.Services
{
	public class RapportMCOSejoursLamdaSrv : RapportSrv
	{
		[MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void SupprimerRapports()
		{
			// Deletion is left entirely to the base class.
			base.SupprimerRapports();
		}

		[MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void CreerRapportsMcoSejourLamda(List<Record> lstErrAgreg)
		{
			// The start and end times are taken but not used further in this method.
			DateTime now = DateTime.Now;
			try
			{
				// When the result directory does not exist, no report is written and the method
				// returns normally.
				if (Directory.Exists(McoInfos.SejoursLamda.RepResultLogSejourLamda))
				{
					string[] files = Directory.GetFiles(McoInfos.SejoursLamda.RepResultLogSejourLamda, HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(103388), SearchOption.TopDirectoryOnly);
					// Only the first file matching the pattern is used; when none matches, an
					// empty path is passed on.
					string inputFile = (files.Count() > 0) ? files[0] : string.Empty;
					// The detail reports are built first because they fill the counting
					// dictionaries that the global report reads next.
					DeserialiserCtlRes(inputFile, lstErrAgreg, McoInfos.SejoursLamda.FichierRapportSejourLamdaDetailCsv, McoInfos.SejoursLamda.FichierRapportSejourLamdaAgregDetailCsv, Cst.MCO.EnteteRapportSejourLamdaDetail);
					CreerRapportsMcoSejourLamdaGlobal();
					CreerMsgInventaireTransmis(McoInfos.SejoursLamda.FichierResultCounterSejourLamda);
				}
				DateTime now2 = DateTime.Now;
				return;
			}
			catch (Exception ex)
			{
				// Any failure is rethrown as a plain Exception whose text carries the message and
				// stack trace of the cause; the original exception type is lost to callers.
				throw new Exception(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(116602) + Environment.NewLine + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(116734) + ex.Message + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(10594) + Environment.NewLine + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(116760) + ex.StackTrace);
			}
			finally
			{
				// The counting dictionaries are cleared in finally so that a later run starts from
				// zero even when report generation threw; dicErreurAgregCount is not cleared here
				// and keeps its content.
				dicDossierCount.Clear();
				dicDossierIumCount.Clear();
				dicErreurCount.Clear();
				dicErreurIumCount.Clear();
				dicErreurDetailCount.Clear();
				dicErreurIumDetailCount.Clear();
				dicSignalDetailCount.Clear();
				dicSignalIumDetailCount.Clear();
				dicErreurAgregDetailCount.Clear();
			}
		}

		[MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void CreerRapportsMcoSejourLamdaGlobal()
		{
			// The global HTML file is overwritten on each run and written as UTF-8 without a byte
			// order mark.
			StreamWriter streamWriter = new StreamWriter(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobal, false, utf8WithoutBom);
			List<RapportErreurGroupe> list = new List<RapportErreurGroupe>();
			RapportErreurGroupe rapportErreurGroupe = new RapportErreurGroupe();
			try
			{
				// Sums every count in dicErreurAgregCount to decide on the error-limit warning; an
				// empty dictionary gives 0, so the warning then appears only if NbErrAgregMax is 0
				// or less.
				int num = 0;
				foreach (string key in dicErreurAgregCount.Keys)
				{
					num += dicErreurAgregCount[key];
				}
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(104322));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(104356));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(104402));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(116792));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(104480));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(116928));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(104650));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(104754));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(117110));
				InsererStyle(streamWriter);
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(117200));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(104852));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(104878));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(104902));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(117232));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(105012) + DruidesInfos.FinessPmsi + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(12580) + DruidesInfos.PeriodeLibelle + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(10594) + DruidesInfos.Annee + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(105086));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(105100));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(105136) + DateTime.Now.ToLongDateString() + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(105210) + DateTime.Now.ToShortTimeString() + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(105220) + DateTime.Now.Year.ToString() + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(117364));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(105254));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(111940));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(111970));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(112042));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(112094));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(112174));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(112228));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(117380));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(112412));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(112536));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(117520));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(117666));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(117842));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(118040));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(118206));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(118376));
				// This extra line and the matching error section further down are written only for
				// one particular year value, so both must be changed together.
				if (DruidesInfos.Annee == HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(99194))
				{
					streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(118564));
				}
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(118760));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(112858));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(118944));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119100));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114156));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114202));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114246));
				// The warning block is written when the summed aggregate error count reaches
				// NbErrAgregMax, not only when it exceeds it; with a limit of 100, exactly 100
				// errors already shows it.
				if (num >= DruidesInfos.NbErrAgregMax)
				{
					streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(109226));
					streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(109356) + DruidesInfos.NbErrAgregMax.ToString() + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(109490));
					streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(109534));
					streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(109670));
					streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(105676));
				}
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(105324));
				// The links written here point to the McoInfos.SejoursLamda paths that the
				// summaries below are written to.
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114330) + McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalJson + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114408) + McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalXml + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114462) + McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalCsv + HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(105632));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(105676));
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(99790), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(99790), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(99790), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(99790)
				}, streamWriter, 0L);
				// CreerRapportGlobalElement may return null; only non-null groups go into the list
				// used for the JSON, XML and CSV summaries, so those files can hold fewer sections
				// than are tried.
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114616), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114616), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114616), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(99156),
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119364),
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119422)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114626), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114662), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114662), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(98890)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119476), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(54496), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(54496), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(100464)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119532), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119612), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(54074), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(100568)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119628), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(54096), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(54096), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(100990)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119736), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119812), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119812), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(101124)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119822), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119900), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119900), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(101034)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(119912), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(54154), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(54154), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(101080)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				// Same year test as the one before the column headings, keeping the section in
				// step with that conditional line.
				if (DruidesInfos.Annee == HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(99194))
				{
					rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(120010), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(120116), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(120116), new List<string>
					{
						HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(101168)
					}, streamWriter, 0L);
					if (rapportErreurGroupe != null)
					{
						list.Add(rapportErreurGroupe);
					}
				}
				// This is the only section given a non-zero count, taken from NbFichcompMaisNais;
				// every other section passes 0.
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(120126), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(120210), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(120230), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(101212)
				}, streamWriter, McoInfos.SejoursLamda.NbFichcompMaisNais);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114748), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114860), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(114878), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(101266)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(120272), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(120332), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(54292), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(101378)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(120348), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(120436), HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(120464), new List<string>
				{
					HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(101426)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(115592));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(107600));
				streamWriter.WriteLine(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(107626));
				// The three summaries are written after the HTML is complete and before the writer
				// is closed; a failure in any of them goes to the catch below and stops the
				// remaining ones.
				this.CreerRapportsGlobalJson(list, McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalJson);
				this.CreerRapportsGlobalXml(list, McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalXml);
				this.CreerRapportsGlobalCsv(list, McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalCsv);
			}
			catch (Exception ex)
			{
				// The rethrown exception keeps only the message of the cause, without its stack
				// trace.
				throw new Exception(HRi1oSK7k1NQfXUmwB.jaF3pdf1Vb(120520) + ex.Message);
			}
			finally
			{
				// Closing in finally releases the file handle even when writing fails, leaving a
				// partly written HTML file.
				if (streamWriter != null)
				{
					streamWriter.Close();
				}
			}
		}
	}
}

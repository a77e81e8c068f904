/*
 * Builds the result reports for one kind of MCO stay check from a control-result file found in a
 * configured log directory. The entry method picks the first matching file and hands it to the
 * inherited DeserialiserCtlRes with the aggregate error list and the detail CSV paths. It then
 * writes a global summary report and its JSON, XML and CSV copies, and ends with an inventory
 * message built from a counter file. Every step runs on the same instance and reads or writes
 * counter dictionaries inherited from RapportSrv, which the entry method clears when it finishes,
 * whether it succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using DruidesClient.Models;
using Serilog;
using ClientStrings;

namespace DruidesClient.Services
{
	/// <summary>
	/// Specialises RapportSrv with paths taken from McoInfos.SejoursLamda; all counters, the
	/// encoding field and the report helpers come from the base class.
	/// </summary>
	public class RapportMCOSejoursLamdaSrv : RapportSrv
	{
		[MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void SupprimerRapports()
		{
			// Adds nothing to the base behaviour; the override only forwards the call.
			base.SupprimerRapports();
		}

		/// <summary>
		/// Entry point for this report family; lstErrAgreg is passed unchanged to
		/// DeserialiserCtlRes, and its contents are not read here.
		/// </summary>
		[MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void CreerRapportsMcoSejourLamda(List<Record> lstErrAgreg)
		{
			DateTime now = DateTime.Now;
			try
			{
				// When the result directory is missing, no file is read and no report is written,
				// but the finally block still clears the counters.
				if (Directory.Exists(McoInfos.SejoursLamda.RepResultLogSejourLamda))
				{
					// The search is limited to the top level of the directory, so matching files
					// in subfolders are ignored.
					string[] files = Directory.GetFiles(McoInfos.SejoursLamda.RepResultLogSejourLamda, HiddenStringTable.Lookup(103388), SearchOption.TopDirectoryOnly);
					// If no file matches, an empty path is passed on instead of stopping. If
					// several match, the one used is whichever Directory.GetFiles returns first.
					string inputFile = (files.Count() > 0) ? files[0] : string.Empty;
					DeserialiserCtlRes(inputFile, lstErrAgreg, McoInfos.SejoursLamda.FichierRapportSejourLamdaDetailCsv, McoInfos.SejoursLamda.FichierRapportSejourLamdaAgregDetailCsv, Cst.MCO.EnteteRapportSejourLamdaDetail);
					// The global report runs after deserialisation on the same instance, so the
					// counters it reads reflect the file just processed.
					CreerRapportsMcoSejourLamdaGlobal();
					// The inventory message comes last and reads the counter file path, so it
					// follows both report steps.
					CreerMsgInventaireTransmis(McoInfos.SejoursLamda.FichierResultCounterSejourLamda);
				}
				DateTime now2 = DateTime.Now;
				return;
			}
			catch (Exception ex)
			{
				// The new exception carries the original message and stack trace only as text; the
				// original exception object is not attached as the inner exception.
				throw new Exception(HiddenStringTable.Lookup(116602) + Environment.NewLine + HiddenStringTable.Lookup(116734) + ex.Message + HiddenStringTable.Lookup(10594) + Environment.NewLine + HiddenStringTable.Lookup(116760) + ex.StackTrace);
			}
			finally
			{
				// These counters live on the instance, and clearing them here means a later call
				// starts from empty maps even after an exception. dicErreurAgregCount, read by the
				// global report, is not in this list.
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
			// The writer is opened before the try block, so a failure to open the file propagates
			// unwrapped. The false argument truncates any existing global report instead of
			// appending to it.
			StreamWriter streamWriter = new StreamWriter(McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobal, false, utf8WithoutBom);
			List<RapportErreurGroupe> list = new List<RapportErreurGroupe>();
			RapportErreurGroupe rapportErreurGroupe = new RapportErreurGroupe();
			try
			{
				// Sums every aggregate error count: counts of 3 and 4 under two keys give 7. An
				// empty map gives 0.
				int nbErreursAgreg = 0;
				foreach (string key in dicErreurAgregCount.Keys)
				{
					nbErreursAgreg += dicErreurAgregCount[key];
				}
				streamWriter.WriteLine(HiddenStringTable.Lookup(104322));
				streamWriter.WriteLine(HiddenStringTable.Lookup(104356));
				streamWriter.WriteLine(HiddenStringTable.Lookup(104402));
				streamWriter.WriteLine(HiddenStringTable.Lookup(116792));
				streamWriter.WriteLine(HiddenStringTable.Lookup(104480));
				streamWriter.WriteLine(HiddenStringTable.Lookup(116928));
				streamWriter.WriteLine(HiddenStringTable.Lookup(104650));
				streamWriter.WriteLine(HiddenStringTable.Lookup(104754));
				streamWriter.WriteLine(HiddenStringTable.Lookup(117110));
				InsererStyle(streamWriter);
				streamWriter.WriteLine(HiddenStringTable.Lookup(117200));
				streamWriter.WriteLine(HiddenStringTable.Lookup(104852));
				streamWriter.WriteLine(HiddenStringTable.Lookup(104878));
				streamWriter.WriteLine(HiddenStringTable.Lookup(104902));
				streamWriter.WriteLine(HiddenStringTable.Lookup(117232));
				// The title line embeds the PMSI FINESS, the period label and the year from
				// DruidesInfos.
				streamWriter.WriteLine(HiddenStringTable.Lookup(105012) + DruidesInfos.FinessPmsi + HiddenStringTable.Lookup(12580) + DruidesInfos.PeriodeLibelle + HiddenStringTable.Lookup(10594) + DruidesInfos.Annee + HiddenStringTable.Lookup(105086));
				streamWriter.WriteLine(HiddenStringTable.Lookup(105100));
				// The generation date, time and year all come from the local clock at the moment
				// of writing.
				streamWriter.WriteLine(HiddenStringTable.Lookup(105136) + DateTime.Now.ToLongDateString() + HiddenStringTable.Lookup(105210) + DateTime.Now.ToShortTimeString() + HiddenStringTable.Lookup(105220) + DateTime.Now.Year.ToString() + HiddenStringTable.Lookup(117364));
				streamWriter.WriteLine(HiddenStringTable.Lookup(105254));
				streamWriter.WriteLine(HiddenStringTable.Lookup(111940));
				streamWriter.WriteLine(HiddenStringTable.Lookup(111970));
				streamWriter.WriteLine(HiddenStringTable.Lookup(112042));
				streamWriter.WriteLine(HiddenStringTable.Lookup(112094));
				streamWriter.WriteLine(HiddenStringTable.Lookup(112174));
				streamWriter.WriteLine(HiddenStringTable.Lookup(112228));
				streamWriter.WriteLine(HiddenStringTable.Lookup(117380));
				streamWriter.WriteLine(HiddenStringTable.Lookup(112412));
				streamWriter.WriteLine(HiddenStringTable.Lookup(112536));
				streamWriter.WriteLine(HiddenStringTable.Lookup(117520));
				streamWriter.WriteLine(HiddenStringTable.Lookup(117666));
				streamWriter.WriteLine(HiddenStringTable.Lookup(117842));
				streamWriter.WriteLine(HiddenStringTable.Lookup(118040));
				streamWriter.WriteLine(HiddenStringTable.Lookup(118206));
				streamWriter.WriteLine(HiddenStringTable.Lookup(118376));
				// This year test is repeated further down, where it also adds one extra group
				// element, so both parts appear or are omitted together.
				if (DruidesInfos.Annee == HiddenStringTable.Lookup(99194))
				{
					streamWriter.WriteLine(HiddenStringTable.Lookup(118564));
				}
				streamWriter.WriteLine(HiddenStringTable.Lookup(118760));
				streamWriter.WriteLine(HiddenStringTable.Lookup(112858));
				streamWriter.WriteLine(HiddenStringTable.Lookup(118944));
				streamWriter.WriteLine(HiddenStringTable.Lookup(119100));
				streamWriter.WriteLine(HiddenStringTable.Lookup(114156));
				streamWriter.WriteLine(HiddenStringTable.Lookup(114202));
				streamWriter.WriteLine(HiddenStringTable.Lookup(114246));
				// The warning block is written only when the total reaches or exceeds the limit;
				// with a limit of 7 and a total of 7 it appears.
				if (nbErreursAgreg >= DruidesInfos.NbErrAgregMax)
				{
					streamWriter.WriteLine(HiddenStringTable.Lookup(109226));
					streamWriter.WriteLine(HiddenStringTable.Lookup(109356) + DruidesInfos.NbErrAgregMax.ToString() + HiddenStringTable.Lookup(109490));
					streamWriter.WriteLine(HiddenStringTable.Lookup(109534));
					streamWriter.WriteLine(HiddenStringTable.Lookup(109670));
					streamWriter.WriteLine(HiddenStringTable.Lookup(105676));
				}
				streamWriter.WriteLine(HiddenStringTable.Lookup(105324));
				// The links written here point to the McoInfos.SejoursLamda paths that the
				// summaries below are written to.
				streamWriter.WriteLine(HiddenStringTable.Lookup(114330) + McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalJson + HiddenStringTable.Lookup(114408) + McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalXml + HiddenStringTable.Lookup(114462) + McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalCsv + HiddenStringTable.Lookup(105632));
				streamWriter.WriteLine(HiddenStringTable.Lookup(105676));
				// Each call writes its section to the open writer and returns a group, or null;
				// only non-null groups are collected. The order of these calls sets the section
				// order in this report and the row order in the JSON, XML and CSV outputs.
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(99790), HiddenStringTable.Lookup(99790), HiddenStringTable.Lookup(99790), new List<string>
				{
					HiddenStringTable.Lookup(99790)
				}, streamWriter, 0L);
				// A null result adds nothing to the list, so the structured outputs can hold fewer
				// groups than there are calls.
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(114616), HiddenStringTable.Lookup(114616), HiddenStringTable.Lookup(114616), new List<string>
				{
					HiddenStringTable.Lookup(99156),
					HiddenStringTable.Lookup(119364),
					HiddenStringTable.Lookup(119422)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(114626), HiddenStringTable.Lookup(114662), HiddenStringTable.Lookup(114662), new List<string>
				{
					HiddenStringTable.Lookup(98890)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(119476), HiddenStringTable.Lookup(54496), HiddenStringTable.Lookup(54496), new List<string>
				{
					HiddenStringTable.Lookup(100464)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(119532), HiddenStringTable.Lookup(119612), HiddenStringTable.Lookup(54074), new List<string>
				{
					HiddenStringTable.Lookup(100568)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(119628), HiddenStringTable.Lookup(54096), HiddenStringTable.Lookup(54096), new List<string>
				{
					HiddenStringTable.Lookup(100990)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(119736), HiddenStringTable.Lookup(119812), HiddenStringTable.Lookup(119812), new List<string>
				{
					HiddenStringTable.Lookup(101124)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(119822), HiddenStringTable.Lookup(119900), HiddenStringTable.Lookup(119900), new List<string>
				{
					HiddenStringTable.Lookup(101034)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(119912), HiddenStringTable.Lookup(54154), HiddenStringTable.Lookup(54154), new List<string>
				{
					HiddenStringTable.Lookup(101080)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				if (DruidesInfos.Annee == HiddenStringTable.Lookup(99194))
				{
					rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(120010), HiddenStringTable.Lookup(120116), HiddenStringTable.Lookup(120116), new List<string>
					{
						HiddenStringTable.Lookup(101168)
					}, streamWriter, 0L);
					if (rapportErreurGroupe != null)
					{
						list.Add(rapportErreurGroupe);
					}
				}
				// This is the only call whose final argument is not 0; it passes
				// McoInfos.SejoursLamda.NbFichcompMaisNais.
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(120126), HiddenStringTable.Lookup(120210), HiddenStringTable.Lookup(120230), new List<string>
				{
					HiddenStringTable.Lookup(101212)
				}, streamWriter, McoInfos.SejoursLamda.NbFichcompMaisNais);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(114748), HiddenStringTable.Lookup(114860), HiddenStringTable.Lookup(114878), new List<string>
				{
					HiddenStringTable.Lookup(101266)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(120272), HiddenStringTable.Lookup(120332), HiddenStringTable.Lookup(54292), new List<string>
				{
					HiddenStringTable.Lookup(101378)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				rapportErreurGroupe = this.CreerRapportGlobalElement(HiddenStringTable.Lookup(120348), HiddenStringTable.Lookup(120436), HiddenStringTable.Lookup(120464), new List<string>
				{
					HiddenStringTable.Lookup(101426)
				}, streamWriter, 0L);
				if (rapportErreurGroupe != null)
				{
					list.Add(rapportErreurGroupe);
				}
				// These closing lines are written before the structured exports are produced, and
				// the file is only flushed and closed in the finally block.
				streamWriter.WriteLine(HiddenStringTable.Lookup(115592));
				streamWriter.WriteLine(HiddenStringTable.Lookup(107600));
				streamWriter.WriteLine(HiddenStringTable.Lookup(107626));
				// All three exports are built from the same list, so they hold the same groups in
				// the same order.
				this.CreerRapportsGlobalJson(list, McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalJson);
				this.CreerRapportsGlobalXml(list, McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalXml);
				this.CreerRapportsGlobalCsv(list, McoInfos.SejoursLamda.FichierRapportSejourLamdaGlobalCsv);
			}
			catch (Exception ex)
			{
				// This wrapper keeps only the message text; the stack trace is dropped, unlike the
				// entry method's wrapper.
				throw new Exception(HiddenStringTable.Lookup(120520) + ex.Message);
			}
			finally
			{
				// Closing here flushes the summary to disk on both success and failure, so a
				// partly written report can remain after an error.
				if (streamWriter != null)
				{
					streamWriter.Close();
				}
			}
		}
	}
}

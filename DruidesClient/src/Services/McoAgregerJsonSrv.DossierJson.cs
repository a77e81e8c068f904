/*
 * Turns the line indexes held in the class dictionaries into one JSON array written to
 * ficEnSortie, and returns the error records raised along the way. For each group key of dicoRss,
 * it reads that group's RSS lines by byte offset and length and splits them into dossiers by RUM
 * number, widening each dossier's dates and collecting its IUM codes. It then attaches the anohosp
 * line and the lines of each optional companion file, usually to the dossier whose date range
 * holds the line's date. The dictionaries must be filled before the call. The matched companion
 * entries are removed from them as the method runs. The readers opened at the start serve every
 * group and are closed in the finally block.
 */
using Quatevia.Magiclib;
using DruidesClient.Models;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Serilog;
using SharedRss.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;


namespace DruidesClient.Services
{
	public partial class McoAgregerJsonSrv
	{
		/// <summary>
		/// The returned list holds only the records this call creates. nbErrCreated counts the
		/// records made earlier, so the shared cap DruidesInfos.NbErrAgregMax covers both. For
		/// example, with a cap of 100 and nbErrCreated at 98, at most two records are added here.
		/// </summary>
		public async Task<List<Record>> agregationMcoDossierJsonAsync (string ficEnSortie, int nbErrCreated)
		{
			// A record is added only while nbErrCreated + records.Count is below the cap. Lines
			// that fail their check are still excluded once the cap is reached; only the record is
			// skipped.
			List<Record> records = new List<Record>();
			// Each reader stays null unless its file is opened. The finally block uses that null
			// to decide which readers to close.
			BinaryReader mreader_ano = null;
			BinaryReader mreader_rss = null;
			BinaryReader mreader_med = null;
			BinaryReader mreader_medatu = null;
			BinaryReader mreader_dmi = null;
			BinaryReader mreader_po = null;
			BinaryReader mreader_pie = null;
			BinaryReader mreader_dip = null;
			BinaryReader mreader_medacan = null;
			BinaryReader mreader_transp = null;
			BinaryReader mreader_immuno = null;
			BinaryReader mreader_dmintraghs = null;
			try
			{
				string val = null;
				var manager = new Microsoft.IO.RecyclableMemoryStreamManager();
				string Computername = string.Empty;
				string rsfAgg = string.Empty;
				string rum = string.Empty;
				string datesortieum;
				string moderentr;
				string modesortie;
				string sexe = string.Empty;
				// Input bytes and output text both use UTF-8 without a byte-order mark. Because of
				// that, a mark at the start of a decoded record survives as U+FEFF and is trimmed
				// by hand after each read.
				Encoding ansiEnc = new UTF8Encoding(false);
				using FileStream fs = File.Open(ficEnSortie, FileMode.Create);
				using StreamWriter sw = new StreamWriter(fs, ansiEnc);
				JsonSerializer js = JsonSerializer.Create(new JsonSerializerSettings
				{
					NullValueHandling = NullValueHandling.Ignore
				});
				
				using (JsonTextWriter jtw = new JsonTextWriter(sw))
				{
					// Each group is later written with WriteRaw, which skips the writer's own
					// separators. The array brackets come from these calls, and the commas come
					// from pasPremier.
					jtw.WriteStartArray();
					// The anohosp and RSS readers are always opened, so both files must exist.
					// Every other reader is opened only under the same File.Exists test that
					// guards its use further down.
					mreader_ano = new BinaryReader(File.Open(McoInfos.Sejours.FichierAnoHospAnsi, FileMode.Open, FileAccess.Read), ansiEnc);
					mreader_rss = new BinaryReader(File.Open(McoInfos.Sejours.FichierRssAnsi, FileMode.Open, FileAccess.Read), ansiEnc);
					if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMed))
					{
						mreader_med = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierMedAnsi, FileMode.Open, FileAccess.Read), ansiEnc);
					}
					if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMedapac) && McoInfos.Sejours.optionMed == OptionMed.DOUBLEFICHIERS)
					{
						mreader_medatu = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierMedapacAnsi, FileMode.Open, FileAccess.Read), ansiEnc);
					}
					if (File.Exists(McoInfos.Sejours.Fichcomp.FichierDmi))
					{
						mreader_dmi = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierDmiAnsi, FileMode.Open, FileAccess.Read), ansiEnc);
					}
					if (File.Exists(McoInfos.Sejours.Fichcomp.FichierPo))
					{
						mreader_po = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierPoAnsi, FileMode.Open, FileAccess.Read), ansiEnc);
					}
					if (File.Exists(McoInfos.Sejours.Fichcomp.FichierPie))
					{
						mreader_pie = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierPieAnsi, FileMode.Open, FileAccess.Read), ansiEnc);
					}
					if (File.Exists(McoInfos.Sejours.Fichcomp.FichierDip))
					{
						mreader_dip = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierDipAnsi, FileMode.Open, FileAccess.Read), ansiEnc);
					}
					if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMedacan))
					{
						mreader_medacan = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierMedacanAnsi, FileMode.Open, FileAccess.Read), ansiEnc);
					}
					if (File.Exists(McoInfos.Sejours.Fichcomp.FichierTransp))
					{
						mreader_transp = new BinaryReader(File.Open(McoInfos.Sejours.Fichcomp.FichierTranspAnsi, FileMode.Open, FileAccess.Read), ansiEnc);
					}
					if (File.Exists(McoInfos.Sejours.Datexp.FichierImmuno))
					{
						mreader_immuno = new BinaryReader(File.Open(McoInfos.Sejours.Datexp.FichierImmunoAnsi, FileMode.Open, FileAccess.Read), ansiEnc);
					}
					if (File.Exists(McoInfos.Sejours.Datexp.FichierDmIntraGhs))
					{
						mreader_dmintraghs = new BinaryReader(File.Open(McoInfos.Sejours.Datexp.FichierDmIntraGhsAnsi, FileMode.Open, FileAccess.Read), ansiEnc);
					}
					// True until the first stay is written; it controls the comma written before each stay.
					bool pasPremier = true;
					// Start time of the export loop, kept in the class field _d0.
					_d0 = DateTime.Now;
					// Each value in dicoRss is a list of "offset;length" entries pointing into the
					// RSS file. Every key yields at most one JSON element.
					foreach (string rsss in dicoRss.Keys)
					{
						McoSejour results = new McoSejour();
						results.listDossiersId = rsss;
						List<McoSejourDossier> dossierlst = new List<McoSejourDossier>();
						results.dossiers = dossierlst;
						bool isFound = false;
						// Holds the RUM numbers rejected for this group because their care unit
						// code has no entry in dicoIUM. Any later line with one of these numbers
						// is ignored, and the companion-file fallbacks below test it too.
						List<string> iums = new List<string>();
						foreach (string x in dicoRss[rsss])
						{
							isFound = false;
							string[] x2 = x.Split(";".ToCharArray());
							// Seeks to the entry's byte offset and reads exactly its length. A
							// malformed entry makes Convert throw, and that aborts the whole
							// export.
							mreader_rss.BaseStream.Seek(Convert.ToInt64(x2[0]), SeekOrigin.Begin);
							rsfAgg = ansiEnc.GetString(mreader_rss.ReadBytes(Convert.ToInt32(x2[1])));
							// Removes every CR and LF anywhere in the record, not only at its end,
							// then drops a leading byte-order mark. Fixed-width offsets are
							// counted on this cleaned string.
							rsfAgg = string.Join("", Regex.Split(rsfAgg, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');
							// The three characters at index 9 are the format code. The PositionRss
							// methods use it to choose the offset of each field read below.
							Computername = rsfAgg.Substring(9, 3);
							// Normalises the 20-character RUM number: trimmed, upper-cased, then
							// right-padded. For example, "ab12" followed by spaces becomes "AB12"
							// plus 16 spaces, so numbers differing only in case or spacing compare
							// equal.
							rum = rsfAgg.Substring(PositionRss.NumRss(Computername),20).Trim().ToUpper().PadRight(20);
							// This 4-character field is trimmed and left-padded, so "12  " becomes
							// "  12". It is the key looked up in dicoIUM.
							datesortieum = rsfAgg.Substring(PositionRss.GetCareUnitCode(Computername), 4).Trim().PadLeft(4);
							// When a date fails to parse, TryParseExact leaves DateTime.MinValue.
							// An unreadable entry date therefore counts as earlier than any real
							// one.
							DateTime.TryParseExact(rsfAgg.Substring(PositionRss.DateEntreeUm(Computername), 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateentrrum);
							DateTime.TryParseExact(rsfAgg.Substring(PositionRss.DateSortieUm(Computername), 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datesortiem);
							DateTime.TryParseExact(rsfAgg.Substring(PositionRss.DateNaissance(Computername), 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime datenaissance);
							sexe = rsfAgg.Substring(PositionRss.Sexe(Computername), 1);
							modesortie = rsfAgg.Substring(PositionRss.ModeSortie(Computername), 1);
							moderentr = rsfAgg.Substring(PositionRss.ModeEntree(Computername), 1);
							if (!iums.Contains(rum))
							{
								bool isAjoutRssToDossier2 = true;
								foreach (McoSejourDossier dossier2 in results.dossiers)
								{
									// A line joins the dossier whose first stored line carries the
									// same RUM number. The offset comes from the current line's
									// format code, so it assumes the stored line uses the same
									// layout.
									if (dossier2.rums.Count > 0 && dossier2.rums[0].Substring(PositionRss.NumRss(Computername), 20).Trim().ToUpper().PadRight(20) == rum)
									{								
										isAjoutRssToDossier2 = false;
										dossier2.rums.Add(rsfAgg);
										// The dossier keeps the earliest entry date and the latest
										// exit date seen among its lines. The birth date is taken
										// from the line with the earliest entry date.
										if (dateentrrum < dossier2.DateEntree)
										{
											dossier2.DateEntree = dateentrrum;
											dossier2.DateNaissance = datenaissance;
										}
										if (datesortiem > dossier2.DateSortie)
										{
											dossier2.DateSortie = datesortiem;
										}
										// Once a merged line has an exit or entry mode of "9", the
										// flag stays true.
										dossier2.EstDecede = dossier2.EstDecede || modesortie == "9" || moderentr == "9";
										// The IUM codes listed for the care unit are merged in
										// without duplicates.
										if (dicoIUM.ContainsKey(datesortieum))
										{
											foreach (string ium in dicoIUM[datesortieum])
											{
												if (!dossier2.iums.Contains(ium))
												{
													dossier2.iums.Add(ium);
												}
											}
										}
										else
										{
											// Unknown care unit: an 8002 record is raised, the RUM
											// number is rejected, and the whole dossier is
											// dropped, including lines merged earlier. The break
											// is needed because the list was just changed during
											// its own enumeration.
											if (nbErrCreated + records.Count < DruidesInfos.NbErrAgregMax)
												records.Add(CreateRecord(rsfAgg, "0", "8002", "C0.13", "mo_sej_num_rum_group:" + datesortieum + ",num_rum_id:' " + rum + "'"));	
											iums.Add(rum);
											results.dossiers.Remove(dossier2);		
											isFound = true;
											break;
										}
									}
								}
								// No existing dossier matched and the line was not rejected, so a
								// new dossier is started from it.
								if (isAjoutRssToDossier2)
								{
									McoSejourDossier m_dossier = new McoSejourDossier(rum);
									m_dossier.rums.Add(rsfAgg);
									m_dossier.DateEntree = dateentrrum;
									m_dossier.DateSortie = datesortiem;
									m_dossier.DateNaissance = datenaissance;
									m_dossier.Sexe = sexe;
									// A new dossier takes its death flag from the exit mode only;
									// the entry mode is checked only when lines are merged.
									if (modesortie == "9")
									{
										m_dossier.EstDecede = true;
									}
									else
									{
										m_dossier.EstDecede = false;
									}
									if (dicoIUM.ContainsKey(datesortieum))
									{
										foreach (string ium in dicoIUM[datesortieum])
										{
											if (!m_dossier.iums.Contains(ium))
											{
												m_dossier.iums.Add(ium);
											}
										}
									}
									else
									{
										// Same rejection as above. Here isFound stops the new
										// dossier from being added, and the RUM number joins the
										// rejected list.
										if (nbErrCreated + records.Count < DruidesInfos.NbErrAgregMax)
											records.Add(CreateRecord(rsfAgg, "0", "8002", "C0.13", "mo_sej_num_rum_group:" + datesortieum + ",num_rum_id:' " + rum + "'"));		
										iums.Add(rum);
										isFound = true;
									}
									if (!isFound)
									{
										results.dossiers.Add(m_dossier);
									}
								}
							}
						}
						// Dossiers whose IUM list shares no code with REF_AUTO_UM_GLOB receive
						// every code of hsIumPorteeGlobale that they do not already hold.
						foreach (McoSejourDossier dossier3 in results.dossiers)
						{
							if (dossier3.iums != null && dossier3.iums.Select(r => r).Intersect(REF_AUTO_UM_GLOB).Count() == 0)
							{
								foreach (string im in hsIumPorteeGlobale)
								{
									if (!dossier3.iums.Contains(im))
									{
										dossier3.iums.Add(im);
									}
								}
							}
						}
						bool changment = false;
						foreach (McoSejourDossier dossier4 in results.dossiers)
						{
							changment = false;
							// Only dossiers ending on or after dateStructUrg2023 go through the
							// transposition. Every stored line is rewritten using its own format
							// code.
							if (dossier4.DateSortie >= dateStructUrg2023)
							{
								for (int iloop = 0; iloop < dossier4.rums.Count; ++iloop)
								{
									Computername = dossier4.rums[iloop].Substring(9, 3);
									dossier4.rums[iloop] = TransposeRssProvenanceStructUrg(dossier4.rums[iloop], Computername, ref changment);
								}
							}
							// changment is reset for each dossier, so this flag reflects only that
							// dossier's transposition calls.
							dossier4.toptransposesu = changment;
						}
						// Each Tick call marks the end of one processing step for the current
						// group, using the shared time field by reference.
						Tick(ref time, "Fin de traitement Rss");

						// dicoAnohosp holds one "offset;length" entry per group. The same anohosp
						// line is given to every dossier of the group.
						if (dicoAnohosp.ContainsKey(results.listDossiersId))
						{
							string[] ano = dicoAnohosp[results.listDossiersId].Split(";".ToCharArray());
							mreader_ano.BaseStream.Seek(Convert.ToInt64(ano[0]), SeekOrigin.Begin);
							rsfAgg = ansiEnc.GetString(mreader_ano.ReadBytes(Convert.ToInt32(ano[1])));
							rsfAgg = string.Join("", Regex.Split(rsfAgg, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');
							foreach (McoSejourDossier dossier in results.dossiers)
							{
								dossier.anohosp = rsfAgg;
							}
						}

						else
						{
							// With no anohosp line, a placeholder of fixed widths is built
							// instead: a label, four '9's, then runs of 'X' of 17, 20 and 1873
							// characters.
							val = "_FichierAnoHosp";
							val += new string('9', 4);
							val += new string('X', 17);
							val += new string('X', 20);
							val += new string('X', 1873);
							// The placeholder is prefixed with eight 'X's and the result of
							// MagicSign_8 computed over it.
							var md5 = MagicSign.MagicSign_8(val);
							val = new string('X', 8) + md5 + val;
							// rsfAgg still holds the last RSS line read for this group, so the
							// 8001 record is built from that line.
							if (nbErrCreated + records.Count < DruidesInfos.NbErrAgregMax)
								records.Add(CreateRecord(rsfAgg, "8", "8001", "C0.16", "mo_sej_num_rum_group:" + results.listDossiersId.PadLeft(20, ' ') + "'"));	
							
							foreach (McoSejourDossier dossier2 in results.dossiers)
							{
								dossier2.anohosp = val;
							}		
						}
						Tick(ref time, "Fin de traitement Anohosp");

						// Each companion entry is "date;offset;length". GetRange iterates over a
						// copy because matched entries are removed from the live list inside the
						// loop.
						if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMed) && dicoFichCompMed.ContainsKey(results.listDossiersId))
						{
							foreach (string x in dicoFichCompMed[results.listDossiersId].GetRange(0, dicoFichCompMed[results.listDossiersId].Count()))
							{
								{
									string[] x2 = x.Split(";".ToCharArray());
									mreader_med.BaseStream.Seek(Convert.ToInt64(x2[1]), SeekOrigin.Begin);
									rsfAgg = ansiEnc.GetString(mreader_med.ReadBytes(Convert.ToInt32(x2[2])));
									rsfAgg = string.Join("", Regex.Split(rsfAgg, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');
									isFound = false;

									foreach (McoSejourDossier dossier2 in results.dossiers.GetRange(0, results.dossiers.Count))
									{
										// The line goes to the first dossier whose entry-to-exit
										// range holds its date, both ends included. A date that
										// fails to parse matches no dossier.
										if (DateTime.TryParseExact(x2[0], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateEntree2) && dateEntree2 >= dossier2.DateEntree && dateEntree2 <= dossier2.DateSortie)
										{
											if (dossier2.meds == null)
											{
												dossier2.meds = new List<string>();
											}
											dossier2.meds.Add(rsfAgg);
											// Matched entries leave the shared dictionary, so only
											// unmatched entries remain in it afterwards.
											dicoFichCompMed[results.listDossiersId].Remove(x);
											isFound = true;
											break;									
										}
									}							
									
									// rum is the last RUM number read in this group's RSS loop. An
									// unmatched line falls back to the group's first dossier only
									// when that number was not rejected.
									if (!iums.Contains(rum))
									{
										McoSejourDossier dossier = results.dossiers.First();
										if (!isFound)
										{
											if (dossier.meds == null)
											{
												dossier.meds = new List<string>();
											}
											dossier.meds.Add(rsfAgg);
										}									
									}
								}
							}
						}
						Tick(ref time, "Fin de traitement Fichcomp Med");

						// Same placement rule as the med file, and the lines go into the same meds
						// list.
						if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMedapac) && McoInfos.Sejours.optionMed == OptionMed.DOUBLEFICHIERS && dicoFichCompMedAtu.ContainsKey(results.listDossiersId))
						{
							foreach (string x in dicoFichCompMedAtu[results.listDossiersId].GetRange(0, dicoFichCompMedAtu[results.listDossiersId].Count()))
							{
								{
									string[] x2 = x.Split(";".ToCharArray());
									mreader_medatu.BaseStream.Seek(Convert.ToInt64(x2[1]), SeekOrigin.Begin);
									rsfAgg = ansiEnc.GetString(mreader_medatu.ReadBytes(Convert.ToInt32(x2[2])));
									rsfAgg = string.Join("", Regex.Split(rsfAgg, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');
									isFound = false;
									foreach (McoSejourDossier dossier2 in results.dossiers.GetRange(0, results.dossiers.Count))
									{
										if (DateTime.TryParseExact(x2[0], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateEntree2) && dateEntree2 >= dossier2.DateEntree && dateEntree2 <= dossier2.DateSortie)
										{
											if (dossier2.meds == null)
											{
												dossier2.meds = new List<string>();
											}
											dossier2.meds.Add(rsfAgg);
											dicoFichCompMedAtu[results.listDossiersId].Remove(x);
											isFound = true;
											break;
										}
									}

									if (!iums.Contains(rum))
									{
										McoSejourDossier dossier = results.dossiers.First();
										if (!isFound)
										{
											if (dossier.meds == null)
											{
												dossier.meds = new List<string>();
											}
											dossier.meds.Add(rsfAgg);
										}
										
									}
								}
							}
						}
						Tick(ref time, "Fin de traitement Fichcomp Medatu");

						// Same placement rule, with the lines stored in dmis.
						if (File.Exists(McoInfos.Sejours.Fichcomp.FichierDmi) && dicoFichCompDmi.ContainsKey(results.listDossiersId))
						{
							foreach (string x in dicoFichCompDmi[results.listDossiersId].GetRange(0, dicoFichCompDmi[results.listDossiersId].Count()))
							{
								{
									string[] x2 = x.Split(";".ToCharArray());
									mreader_dmi.BaseStream.Seek(Convert.ToInt64(x2[1]), SeekOrigin.Begin);
									rsfAgg = ansiEnc.GetString(mreader_dmi.ReadBytes(Convert.ToInt32(x2[2])));
									rsfAgg = string.Join("", Regex.Split(rsfAgg, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');
									isFound = false;
									foreach (McoSejourDossier dossier2 in results.dossiers.GetRange(0, results.dossiers.Count))
									{
										if (DateTime.TryParseExact(x2[0], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateEntree2) && dateEntree2 >= dossier2.DateEntree && dateEntree2 <= dossier2.DateSortie)
										{
											if (dossier2.dmis == null)
											{
												dossier2.dmis = new List<string>();
											}
											dossier2.dmis.Add(rsfAgg);
											dicoFichCompDmi[results.listDossiersId].Remove(x);
											isFound = true;
											break;
										}
									}
									if (!iums.Contains(rum))
									{
										McoSejourDossier dossier = results.dossiers.First();
										if (!isFound)
										{
											if (dossier.dmis == null)
											{
												dossier.dmis = new List<string>();
											}
											dossier.dmis.Add(rsfAgg);
										}
									}
								}
							}
						}
						Tick(ref time, "Fin de traitement Fichcomp Dmi");

						// Same placement rule, with the lines stored in porgs.
						if (File.Exists(McoInfos.Sejours.Fichcomp.FichierPo) && dicoFichCompPo.ContainsKey(results.listDossiersId))
						{
							foreach (string x in dicoFichCompPo[results.listDossiersId].GetRange(0, dicoFichCompPo[results.listDossiersId].Count()))
							{
								{
									string[] x2 = x.Split(";".ToCharArray());
									mreader_po.BaseStream.Seek(Convert.ToInt64(x2[1]), SeekOrigin.Begin);
									rsfAgg = ansiEnc.GetString(mreader_po.ReadBytes(Convert.ToInt32(x2[2])));
									rsfAgg = string.Join("", Regex.Split(rsfAgg, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');
									isFound = false;
									foreach (McoSejourDossier dossier2 in results.dossiers.GetRange(0, results.dossiers.Count))
									{
										if (DateTime.TryParseExact(x2[0], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateEntree2) && dateEntree2 >= dossier2.DateEntree && dateEntree2 <= dossier2.DateSortie)
										{
											if (dossier2.porgs == null)
											{
												dossier2.porgs = new List<string>();
											}
											dossier2.porgs.Add(rsfAgg);
											dicoFichCompPo[results.listDossiersId].Remove(x);
											isFound = true;
											break;
										}
									}
									if (!iums.Contains(rum))
									{
										McoSejourDossier dossier = results.dossiers.First();
										if (!isFound)
										{
											if (dossier.porgs == null)
											{
												dossier.porgs = new List<string>();
											}
											dossier.porgs.Add(rsfAgg);
										}
										
									}
								}
							}
						}
						Tick(ref time, "Fin de traitement Fichcomp Po");

						// Same placement rule, with the lines stored in pies.
						if (File.Exists(McoInfos.Sejours.Fichcomp.FichierPie) && dicoFichCompPie.ContainsKey(results.listDossiersId))
						{
							foreach (string x in dicoFichCompPie[results.listDossiersId].GetRange(0, dicoFichCompPie[results.listDossiersId].Count()))
							{
								{
									string[] x2 = x.Split(";".ToCharArray());
									mreader_pie.BaseStream.Seek(Convert.ToInt64(x2[1]), SeekOrigin.Begin);
									rsfAgg = ansiEnc.GetString(mreader_pie.ReadBytes(Convert.ToInt32(x2[2])));
									rsfAgg = string.Join("", Regex.Split(rsfAgg, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');
									isFound = false;
									foreach (McoSejourDossier dossier2 in results.dossiers.GetRange(0, results.dossiers.Count))
									{
										if (DateTime.TryParseExact(x2[0], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateEntree2) && dateEntree2 >= dossier2.DateEntree && dateEntree2 <= dossier2.DateSortie)
										{
											if (dossier2.pies == null)
											{
												dossier2.pies = new List<string>();
											}
											dossier2.pies.Add(rsfAgg);
											dicoFichCompPie[results.listDossiersId].Remove(x);
											isFound = true;
											break;
										}
									}
									if (!iums.Contains(rum))
									{
										McoSejourDossier dossier = results.dossiers.First();
										if (!isFound)
										{
											if (dossier.pies == null)
											{
												dossier.pies = new List<string>();
											}
											dossier.pies.Add(rsfAgg);
										}
									}
								}
							}
						}
						Tick(ref time, "Fin de traitement Fichcomp Pie");

						// Same placement rule, with the lines stored in dips.
						if (File.Exists(McoInfos.Sejours.Fichcomp.FichierDip) && dicoFichCompDip.ContainsKey(results.listDossiersId))
						{
							foreach (string x in dicoFichCompDip[results.listDossiersId].GetRange(0, dicoFichCompDip[results.listDossiersId].Count()))
							{
								{
									string[] x2 = x.Split(";".ToCharArray());
									mreader_dip.BaseStream.Seek(Convert.ToInt64(x2[1]), SeekOrigin.Begin);
									rsfAgg = ansiEnc.GetString(mreader_dip.ReadBytes(Convert.ToInt32(x2[2])));
									rsfAgg = string.Join("", Regex.Split(rsfAgg, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');
								isFound = false;
									foreach (McoSejourDossier dossier2 in results.dossiers.GetRange(0, results.dossiers.Count))
									{
										if (DateTime.TryParseExact(x2[0], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateEntree2) && dateEntree2 >= dossier2.DateEntree && dateEntree2 <= dossier2.DateSortie)
										{
											if (dossier2.dips == null)
											{
												dossier2.dips = new List<string>();
											}
											dossier2.dips.Add(rsfAgg);
											dicoFichCompDip[results.listDossiersId].Remove(x);
											isFound = true;
											break;				
										}
									}
									if (!iums.Contains(rum))
									{
										McoSejourDossier dossier = results.dossiers.First();
										if (!isFound)
										{
											if (dossier.dips == null)
											{
												dossier.dips = new List<string>();
											}
											dossier.dips.Add(rsfAgg);
										}
									}
								}
							}
						}
						Tick(ref time, "Fin de traitement Fichcomp Dip");

						// Only the presence of the group key matters here: every dossier gets
						// topmaisnais, and no line is read.
						if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMaisNaiss) && dicoFichCompMaisNaiss.ContainsKey(results.listDossiersId))
						{
							foreach (McoSejourDossier dossier2 in results.dossiers.GetRange(0, results.dossiers.Count))
							{
								dossier2.topmaisnais = true;
							}
						}
						Tick(ref time, "Fin de traitement Fichcomp MaisNaiss");

						// The medacan lines follow the same placement rule and are also added to
						// meds.
						if (File.Exists(McoInfos.Sejours.Fichcomp.FichierMedacan) && dicoFichCompMedAcan.ContainsKey(results.listDossiersId))
						{
							foreach (string x in dicoFichCompMedAcan[results.listDossiersId].GetRange(0, dicoFichCompMedAcan[results.listDossiersId].Count()))
							{
								string[] x2 = x.Split(";".ToCharArray());
								mreader_medacan.BaseStream.Seek(Convert.ToInt64(x2[1]), SeekOrigin.Begin);
								rsfAgg = ansiEnc.GetString(mreader_medacan.ReadBytes(Convert.ToInt32(x2[2])));
								rsfAgg = string.Join("", Regex.Split(rsfAgg, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');
								isFound = false;
								foreach (McoSejourDossier dossier2 in results.dossiers.GetRange(0, results.dossiers.Count))
								{
									if (DateTime.TryParseExact(x2[0], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateEntree2) && dateEntree2 >= dossier2.DateEntree && dateEntree2 <= dossier2.DateSortie)
									{
										if (dossier2.meds == null)
										{
											dossier2.meds = new List<string>();
										}
										dossier2.meds.Add(rsfAgg);
										dicoFichCompMedAcan[results.listDossiersId].Remove(x);
										isFound = true;
										break;
									}
								}
								if (!iums.Contains(rum))
								{
									McoSejourDossier dossier = results.dossiers.First();
									if (!isFound)
									{
										if (dossier.meds == null)
										{
											dossier.meds = new List<string>();
										}
										dossier.meds.Add(rsfAgg);
									}
								}
							}
						}
						Tick(ref time, "Fin de traitement Fichcomp MedAcan");

						// Same placement rule, with the lines stored in transps.
						if (File.Exists(McoInfos.Sejours.Fichcomp.FichierTransp) && dicoFichCompTransp.ContainsKey(results.listDossiersId))
						{
							foreach (string x in dicoFichCompTransp[results.listDossiersId].GetRange(0, dicoFichCompTransp[results.listDossiersId].Count()))
							{
								string[] x2 = x.Split(";".ToCharArray());
								mreader_transp.BaseStream.Seek(Convert.ToInt64(x2[1]), SeekOrigin.Begin);
								rsfAgg = ansiEnc.GetString(mreader_transp.ReadBytes(Convert.ToInt32(x2[2])));
								rsfAgg = string.Join("", Regex.Split(rsfAgg, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');
								isFound = false;
								foreach (McoSejourDossier dossier2 in results.dossiers.GetRange(0, results.dossiers.Count))
								{
									if (DateTime.TryParseExact(x2[0], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateEntree2) && dateEntree2 >= dossier2.DateEntree && dateEntree2 <= dossier2.DateSortie)
									{
										if (dossier2.transps == null)
										{
											dossier2.transps = new List<string>();
										}
										dossier2.transps.Add(rsfAgg);
										dicoFichCompTransp[results.listDossiersId].Remove(x);
										isFound = true;
										break;
									}
								}

								if (!iums.Contains(rum))
								{
									McoSejourDossier dossier = results.dossiers.First();
									if (!isFound)
									{
										if (dossier.transps == null)
										{
											dossier.transps = new List<string>();
										}
										dossier.transps.Add(rsfAgg);
									}
								}
							}
						}
						Tick(ref time, "Fin de traitement Fichcomp Transp");

						// These entries are "offset;length" with no date. Every dossier receives
						// every line, and the entries stay in the dictionary.
						if (File.Exists(McoInfos.Sejours.Datexp.FichierImmuno) && dicoDatexpImmuno.ContainsKey(results.listDossiersId))
						{
							foreach (McoSejourDossier dossier in results.dossiers.GetRange(0, results.dossiers.Count))
							{
								// Lines are read again for each dossier, so a group with three
								// dossiers and two entries does six reads.
								foreach (string x in dicoDatexpImmuno[results.listDossiersId].GetRange(0, dicoDatexpImmuno[results.listDossiersId].Count()))
								{
									string[] x2 = x.Split(";".ToCharArray());
									mreader_immuno.BaseStream.Seek(Convert.ToInt64(x2[0]), SeekOrigin.Begin);
									rsfAgg = ansiEnc.GetString(mreader_immuno.ReadBytes(Convert.ToInt32(x2[1])));
									rsfAgg = string.Join("", Regex.Split(rsfAgg, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');
									if (dossier.immunos == null)
									{
										dossier.immunos = new List<string>();
									}
									dossier.immunos.Add(rsfAgg);
								}
							}
						}
						Tick(ref time, "Fin de traitement Datexp Immuno");

						// Same as immuno: each dossier receives every line, stored in dmintraghs.
						if (File.Exists(McoInfos.Sejours.Datexp.FichierDmIntraGhs) && dicoDatexpDmIntraGhs.ContainsKey(results.listDossiersId))
						{
							foreach (McoSejourDossier dossier in results.dossiers.GetRange(0, results.dossiers.Count))
							{
								foreach (string x in dicoDatexpDmIntraGhs[results.listDossiersId].GetRange(0, dicoDatexpDmIntraGhs[results.listDossiersId].Count()))
								{
									string[] x2 = x.Split(";".ToCharArray());
									mreader_dmintraghs.BaseStream.Seek(Convert.ToInt64(x2[0]), SeekOrigin.Begin);
									rsfAgg = ansiEnc.GetString(mreader_dmintraghs.ReadBytes(Convert.ToInt32(x2[1])));
									rsfAgg = string.Join("", Regex.Split(rsfAgg, @"(?:\r\n|\n|\r)")).TrimStart('\uFEFF');
									if (dossier.dmintraghs == null)
									{
										dossier.dmintraghs = new List<string>();
									}
									dossier.dmintraghs.Add(rsfAgg);
								}
							}
						}
						Tick(ref time, "Fin de traitement Datexp DmIntraGhs");

						// Groups left with no dossier are skipped, and pasPremier does not change
						// for them.
						if (results.dossiers.Count > 0)
						{
							// The group is serialized with JsonConvert's default settings, then
							// written raw, after a comma when it is not the first group written.
							string json = JsonConvert.SerializeObject(results);
							jtw.WriteRaw((pasPremier ? string.Empty : ",") + json);
							pasPremier = false;
						}
						results = null;
						Tick(ref time, "Fin de traitement Export");

					}
					jtw.WriteEndArray();
				}
				// All the work above runs synchronously; awaiting a completed task returns at
				// once.
				var task = Task.CompletedTask;
				await task;
				return records;
			}
			finally
			{
				// Runs on success and on exception. Only the readers that were opened are closed;
				// the output writer and stream are disposed by their using declarations.
				if (mreader_ano != null)
				{
					mreader_ano.Close();
					mreader_ano.Dispose();
				}
				if (mreader_rss != null)
				{
					mreader_rss.Close();
					mreader_rss.Dispose();
				}
				if (mreader_med != null)
				{
					mreader_med.Close();
					mreader_med.Dispose();
				}
				if (mreader_medatu != null)
				{
					mreader_medatu.Close();
					mreader_medatu.Dispose();
				}
				if (mreader_dmi != null)
				{
					mreader_dmi.Close();
					mreader_dmi.Dispose();
				}
				if (mreader_po != null)
				{
					mreader_po.Close();
					mreader_po.Dispose();
				}
				if (mreader_pie != null)
				{
					mreader_pie.Close();
					mreader_pie.Dispose();
				}
				if (mreader_dip != null)
				{
					mreader_dip.Close();
					mreader_dip.Dispose();
				}
				if (mreader_medacan != null)
				{
					mreader_medacan.Close();
					mreader_medacan.Dispose();
				}
				if (mreader_transp != null)
				{
					mreader_transp.Close();
					mreader_transp.Dispose();
				}
				if (mreader_immuno != null)
				{
					mreader_immuno.Close();
					mreader_immuno.Dispose();
				}
				if (mreader_dmintraghs != null)
				{
					mreader_dmintraghs.Close();
					mreader_dmintraghs.Dispose();
				}
			}
		}
	}
}

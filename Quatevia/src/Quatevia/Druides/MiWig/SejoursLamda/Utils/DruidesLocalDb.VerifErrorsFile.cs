/*
 * Exports the check records of one voucher. It reads flagged rows from the UnitesMedicales and
 * RepasSejour SQLite tables and chooses a record layout from each row's ENTETE_LD value. Each
 * record goes to the writer in lof_sw keyed by that value, and several cases also write detail
 * lines to the "msb" writer. The sequence list from GetUmSeqList renumbers sequence codes. Check
 * records, the numbered sequence list and two collected key sets are written only after the reader
 * is exhausted. The lof_sw writers must already exist for every key used; any failure is logged
 * and rethrown.
 */
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SharedCommon.Utils;

namespace Quatevia.Druides.MiWig.SejoursLamda.Utils
{
	using global::SharedCommon;
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Threading.Tasks;

	/// <summary>
	/// Classe qui gère l'extraction du contenu de la base métier Druides
	/// </summary>
	public partial class DruidesLocalDb
	{
		/// <summary>
		/// Méthode qui exporte le contenu de la base métier
		/// </summary>
		/// <param name="uid">Voucher</param>
		/// <returns>Asynchrone</returns>
		/// <exception cref="Exception">Exception</exception>
		public async Task WriteVerifErrorsFileAsync(string uid)
		{
			try
			{
				// Starts true so "ENTETE" is written to the lof.msb writer before the first
				// lof.msb row only.
				var footerDone = true;
				// The set drops duplicate check records, which are flushed to the "verif" writer
				// after the loop.
				var sejourIds = new HashSet<string>();
				var filteredIds = new HashSet<string>();
				var pendingIds = new HashSet<string>();
				var rows = new List<string> { "500", "6294", "6300" };

				// A code's zero-based position in this list plus one becomes its four-digit
				// sequence number.
				var lines = await this.GetUmSeqList(uid);
				using (var connection = new SqliteConnection("Data Source=" + this.dataDirectory + ";"))
				{
					connection.Open();
					using (var command = connection.CreateCommand())
					{
						long byteCount = 0;
						long totalBytes = 0;
						int index = 0;
						string currentCode = string.Empty;
						string currentYear = string.Empty;
						string previousCode = string.Empty;
						UTF8Encoding encoding = new UTF8Encoding(false);
						string[] fields = null;
						string[] parts = null;
						// UNION ALL keeps duplicates, and both selects return the same columns, so
						// one reader serves both tables.
						command.CommandText = "SELECT MLD,DATE_NAISSANCE,ENC_LD,ENTETE_LD,TYPE_LD,REPLIES_LD,DATA_LD,FIRST_DATA_LD,LOG_DATA_LD FROM UnitesMedicales WHERE INFO_LD is NULL AND (ENTETE_LD LIKE 'lof.%' OR ENTETE_LD LIKE 'lodist.%') AND CODE IN(SELECT CODE FROM Sejours WHERE VOUCHER=@uid) UNION ALL " +
						                      "SELECT MLD,DATE_NAISSANCE,ENC_LD,ENTETE_LD,TYPE_LD,REPLIES_LD,DATA_LD,FIRST_DATA_LD,LOG_DATA_LD FROM RepasSejour WHERE INFO_LD is NULL AND (ENTETE_LD LIKE 'lof.%' OR ENTETE_LD LIKE 'lodist.%') AND VOUCHER=@uid;";
						command.Parameters.AddWithValue("@uid", uid);
						command.Prepare();
						using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
						{
							while (await reader.ReadAsync().ConfigureAwait(false))
							{
								// When true, currentCode + currentYear is written after the
								// switch; the verif case clears it because those records are
								// buffered in sejourIds.
								var headerDone = true;
								previousCode = reader["ENTETE_LD"].ToString();
								// Example: MLD 42 becomes "0000000042".
								var currentLine = reader["MLD"].ToString().PadLeft(10, '0');
								// The cast throws if ENC_LD is not a byte array, for example a
								// database null.
								currentYear = encoding.GetString((byte[])reader["ENC_LD"]);
								switch (previousCode)
								{
									// Only lof.dmj uses "-" between the doubled finess and year +
									// periode + padded MLD; the other lof codes below use "_".
									case "lof.dmj":
										currentCode = finess + finess + "-" + year + periode + currentLine;
										break;
									case "lof.dmc":
										currentCode = finess + finess + "_" + year + periode + currentLine;
										break;
									case "lof.immunotherapie":
										currentCode = finess + finess + "_" + year + periode + currentLine;
										break;
									case "lof.atu":
										currentCode = finess + finess + "_" + year + periode + currentLine;
										break;
									case "lof.dmi":
										currentCode = finess + finess + "_" + year + periode + currentLine;
										break;
									case "lof.med":
										currentCode = finess + finess + "_" + year + periode + currentLine;
										break;
									case "lof.ium":
										currentCode = finess + finess + "_" + year + periode + currentLine;
										break;
									case "lof.ivg":
										currentCode = finess + finess + "_" + year + periode + currentLine;
										break;
									case "lof.cart":
										// ENC_LD must contain '£': the first part replaces the
										// second finess and the second part becomes the record
										// body.
										var enccartsplit = currentYear.Split('£');
										currentYear = enccartsplit[1];
										currentCode = finess + enccartsplit[0] + "_" + year + periode + currentLine;
										break;
									case "lof.msb":
										// The written line becomes the ENC_LD text followed by
										// ";0000000042"-style padded MLD.
										currentCode = currentYear;
										currentYear = string.Concat(";", currentLine);
										if (footerDone)
										{
											await this.lof_sw[previousCode].WriteAsync("ENTETE").ConfigureAwait(false);
										}

										footerDone = false;
										break;
									case "verif":
										headerDone = false;
										currentCode = finess + "_" + year + periode;
										// Characters 9–12 are looked up in lines; an unknown code
										// gives IndexOf -1, so it is renumbered "0000".
										var seqPrefix = currentYear.Substring(0, 9);
										var seqIndex = lines.IndexOf(currentYear.Substring(9, 4)) + 1;
										currentYear = seqPrefix + seqIndex.ToString().PadLeft(4, '0') + currentYear.Substring(13);
										sejourIds.Add(currentCode + currentYear);
										break;
									case "l_base_msb_Write_MessagesSynthese:count":
										// In the first '£' segment, characters 0–160 plus the MLD
										// form the code, 161–170 are dropped and the rest from 171
										// is the body; later segments are ';' rows.
										fields = currentYear.Split('£');
										currentYear = fields[0];
										currentCode = currentYear.Substring(0, 161) + currentLine;
										currentYear = currentYear.Substring(171);
										for (var rowIndex = 1; rowIndex < fields.Length; rowIndex++)
										{
											var part = fields[rowIndex].Split(';');
											// The second test compares only 13 characters, so it
											// matches any name starting with "l_dataInput_G".
											if (string.CompareOrdinal(part[3], 0, "l_dataInput_", 0, 12) == 0 && string.CompareOrdinal(part[3], 0, "l_dataInput_GHM_", 0, 13) != 0)
											{
												filteredIds.Add(part[0] + ";" + part[1]);
												string line;
												// TYPE_LD 5 writes column 5 and 6 writes column 4;
												// other types write nothing but the key is still
												// kept.
												switch (string.Format("{0}", reader["TYPE_LD"]))
												{
													case "5":
														line = part[0] + ";" + part[2] + ";" + part[3] + ";" + part[5] + ";" + currentLine + Environment.NewLine;
														break;
													case "6":
														line = part[0] + ";" + part[2] + ";" + part[3] + ";" + part[4] + ";" + currentLine + Environment.NewLine;
														break;
													default:
														line = string.Empty;
														break;
												}

												if (!string.IsNullOrEmpty(line))
												{
													await this.lof_sw["msb"].WriteAsync(line).ConfigureAwait(false);
												}
											}
											else if (string.CompareOrdinal(part[3], 0, "l_dataInput_GHM_", 0, 13) == 0)
											{
												// These keys go to pendingIds instead of
												// filteredIds, and the line leaves out column 3.
												pendingIds.Add(part[0] + ";" + part[1]);
												var line = part[0] + ";" + part[2] + ";" + part[4] + ";" + currentLine + Environment.NewLine;
												await this.lof_sw["msb"].WriteAsync(line).ConfigureAwait(false);
											}
											else
											{
												filteredIds.Add(part[0] + ";" + part[1]);
												var line = part[0] + ";" + part[2] + ";" + part[3] + ";" + part[4] + ";" + currentLine + Environment.NewLine;
												await this.lof_sw["msb"].WriteAsync(line).ConfigureAwait(false);
											}
										}

										break;
									case "l_base_msb_Write_DataInput":
										byteCount++;
										// Entries of the JSON Data array after the first are
										// joined with newlines and written as raw UTF-8 bytes;
										// index keeps their length.
										var bytes = encoding.GetBytes(string.Join(Environment.NewLine, JsonConvert.DeserializeObject<VerifStatus>(encoding.GetString((byte[])reader["REPLIES_LD"]) ?? string.Empty).Data.Skip(1)));
										index = bytes.Length;
										await this.lof_sw["msb"].BaseStream.WriteAsync(bytes, 0, index).ConfigureAwait(false);
										// DATA_LD splits on '$'; its second part splits on '@'
										// into two names padded to 20 and two dates reordered, so
										// "2021-03-07" gives "07/03/2021".
										var dataParts = reader["DATA_LD"].ToString().Split('$');
										var mcoids = dataParts[1].Split('@');
										// ENC_LD must have at least three '§' parts: the record,
										// optional count data and an optional extra line.
										parts = currentYear.Split('§');

										var dmitrousseau = parts[0].Substring(41, 6);
										var dmstamp = $"{mcoids[2].Substring(8, 2)}/{mcoids[2].Substring(5, 2)}/{mcoids[2].Substring(0, 4)}";
										var dmitrousseuastamp = $"{mcoids[3].Substring(8, 2)}/{mcoids[3].Substring(5, 2)}/{mcoids[3].Substring(0, 4)}";
										await this.lof_sw["msb"].WriteAsync($"{currentLine};{mcoids[1].Trim().ToUpper().PadRight(20)};{mcoids[0].Trim().ToUpper().PadRight(20)};{dmstamp};{dmitrousseuastamp};{dmitrousseau};{dataParts[0]}{Environment.NewLine}").ConfigureAwait(false);

										// Writes the byte offset of this block (totalBytes), its
										// length and a hash of DATA_LD.
										await this.lof_sw["msb"].WriteAsync($"{finess};{currentLine};{totalBytes};{index};{Crypto.GetMd5Hash(reader["DATA_LD"].ToString(), this.GetLabel())}{Environment.NewLine}").ConfigureAwait(false);

										if (!string.IsNullOrEmpty(parts[2]))
										{
											await this.lof_sw["msb"].WriteAsync(parts[2] + Environment.NewLine).ConfigureAwait(false);
										}

										// One character at 109 becomes five, so every later
										// offset, such as 153, reads from the widened string.
										parts[0] = parts[0].Substring(0, 109) + "XXXXX" + parts[0].Substring(110);
										currentCode = finess + parts[0].Substring(9, 3) + currentLine;
										currentYear = this.SetIdxForUm(parts[0], lines).Substring(22);
										if (this.fusion)
										{
											// With fusion, characters 210–224 are replaced by the
											// record's first nine characters padded to 15.
											currentYear = currentYear.Substring(0, 210) + parts[0].Substring(0, 9).PadRight(15) + currentYear.Substring(225);
										}

										var verifKey = parts[0].Substring(153, 1);
										// isAtAseq needs verifKey outside rows and FIRST_DATA_LD
										// not starting with "Q"; isAseq needs it inside rows and
										// both fields starting with "Q".
										var isAtAseq = !rows.Contains(verifKey) && string.CompareOrdinal(reader["FIRST_DATA_LD"].ToString(), 0, "Q", 0, 1) != 0;
										var isAseq = rows.Contains(verifKey) && string.CompareOrdinal(reader["FIRST_DATA_LD"].ToString(), 0, "Q", 0, 1) == 0 && string.CompareOrdinal(reader["LOG_DATA_LD"].ToString(), 0, "Q", 0, 1) == 0;
										var dataCount = string.Empty;
										var groupId = 0;
										var extraData = string.Empty;
										if (!string.IsNullOrEmpty(parts[1]))
										{
											// The second '|' segment reads "count;data":
											// "2;A:1;B:2" gives groupId 2 and extraData "A:1;B:2".
											dataCount = parts[1].Split('|')[1];
											groupId = Convert.ToInt32(dataCount.Substring(0, dataCount.IndexOf(';')));
											extraData = dataCount.Substring(dataCount.IndexOf(';') + 1);
										}

										if (isAtAseq)
										{
											// The ';' is added only after existing entries, so
											// "2;A:1" gives "A:1;TYPAT:1" with groupId 3.
											extraData += groupId == 0 ? "TYPAT:1" : ";TYPAT:1";
											groupId++;
										}

										if (isAseq)
										{
											extraData += groupId == 0 ? "TYPOT:1" : ";TYPOT:1";
											groupId++;
										}

										// The line is written only if at least one entry exists.
										if (groupId > 0)
										{
											await this.lof_sw["msb"].WriteAsync($"{finess};{periode};{year};{currentLine};{groupId};{extraData}{Environment.NewLine}").ConfigureAwait(false);
										}

										// Added after the offset line, so blocks of 120 and 80
										// bytes report offsets 0 and 120.
										totalBytes += index;

										break;
									default:
										// An unhandled header stops the whole export; the outer
										// catch logs and rethrows it.
										throw new Exception("Exception inconnue :" + previousCode);
								}

								fields = null;
								parts = null;
								if (headerDone)
								{
									await this.lof_sw[previousCode].WriteAsync(currentCode + currentYear + Environment.NewLine).ConfigureAwait(false);
								}

								currentLine = null;
							}

							// Only distinct check records are written, in the set's enumeration
							// order.
							foreach (var sejourId in sejourIds)
							{
								await this.lof_sw["verif"].WriteAsync(sejourId + Environment.NewLine).ConfigureAwait(false);
							}

							// Writes "0001;code" and so on, matching the numbers given in the
							// check records.
							for (int rowIndex = 0; rowIndex < lines.Count; rowIndex++)
							{
								await this.lof_sw["valksms"].WriteAsync((rowIndex + 1).ToString().PadLeft(4, '0') + ";" + lines[rowIndex] + Environment.NewLine).ConfigureAwait(false);
							}
						}

						currentCode = null;
						currentYear = null;
						previousCode = null;
						encoding = null;
					}

					connection.Close();
				}

				// Runs after the connection is disposed, with the complete key sets for the two
				// configured file names.
				Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesSessionKeyFileCreate(this.kscryptfilenane, filteredIds);
				Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesSessionKeyFileCreate(this.kscryptcnamfilenane, pendingIds);
				sejourIds = null;
				filteredIds = null;
				pendingIds = null;
				rows = null;
				lines = null;
			}
			catch (Exception e)
			{
				// The original exception is rethrown after logging, so callers still see the
				// failure.
				this.logger.LogError("Exception:" + e.Message + "\n" + e.StackTrace);
				throw;
			}
		}
	}
}

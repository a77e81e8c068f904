/*
 * Exports the rows stored for one uid in a local SQLite database into many text writers that the
 * caller has already opened, and then writes two key files. A first query reads record rows. Each
 * row's type chooses how a line prefix and payload are built and which writers receive them. Some
 * types add to sets that are written out or used only after the loop. A second query reads three
 * more types and writes the entries of their JSON status lists. The writers in LofWriters are only
 * written to here; opening, flushing and closing them is left to the caller. Any exception is
 * logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SharedCommon;
using SharedCommon.Utils;
using Microsoft.Data.Sqlite;

namespace Quatevia.Druides.MiWig.Sejours.Utils
{
  public partial class DruidesLocalDb
  {    
    /// <summary>
    /// LofWriters must hold a writer for every record type that occurs and for every looked-up
    /// writer key used below. A missing key makes the indexer throw, and that aborts the whole
    /// export. finess, year and periode are concatenated as given, so their lengths set the column
    /// positions of every prefixed line.
    /// </summary>
    public      async Task GetAllMagisileMcoFilesV2( string finess, 
                                                            string periode, 
                                                            string year, 
                                                            string uid, 
                                                            string kscryptfilenane, 
                                                            string kscryptcnamfilenane,
                                                            Dictionary<string, StreamWriter> LofWriters)
    {
      try
      {
        string separator = StringTable.StringLookup.Lookup(448);
        string newLine = StringTable.StringLookup.Lookup(37070);

        // A run of 128 'X' characters. In the second pass, a third status entry that begins with
        // this run is treated like a blank one and is not written.
        string emptyMarker = new string('X', 128);
        // Header flags, one per writer that gets a header. Each header is written at most once,
        // before the first line of that type. In the second pass a flag is cleared only by a row
        // whose status list has at least three entries.
        bool firstTypeOne = true;
        bool firstTypeTwo = true;
        bool firstEntete = true;
        bool firstTypeThree = true;
        bool firstTypeFour = true;

        // Holds sejour lines instead of writing them straight away, which drops exact duplicates.
        // They are written after the first loop, in HashSet enumeration order, which need not
        // match row order.
        HashSet<string> sejourLines = new HashSet<string>();
        // Distinct "item[0] separator item[1]" pairs taken from sub-items, split into two groups
        // by the prefix of item[3]. Each set becomes one session key file at the end.
        HashSet<string> keysA = new HashSet<string>();
        HashSet<string> keysB = new HashSet<string>();
        // Values compared against the single mode character at index 153 of the main field. They
        // decide which extra status code a row can receive.
        List<string> excludedCodes = new List<string>
        {
          StringTable.StringLookup.Lookup(500),
          StringTable.StringLookup.Lookup(6294),
          StringTable.StringLookup.Lookup(6300)
        };

        // These two flags are recomputed for every row of the status-bearing type. Their
        // conditions exclude each other, so at most one is true for a given row.
        bool appendFirstStatus = false;
        bool appendSecondStatus = false;

        // The order of this list defines the 1-based unit positions. Those positions are written
        // into sejour payloads and into the unit index writer at the end.
        List<string> umSequence = await GetUmSeqList(uid);

        // dbFilePath comes from the rest of the partial class. Both queries run on this single
        // connection, one after the other.
        using (var conn = new SqliteConnection(string.Concat(StringTable.StringLookup.Lookup(108592), dbFilePath, StringTable.StringLookup.Lookup(448))))
        {
          conn.Open();

          using (var cmd = conn.CreateCommand())
          {
            // Running byte offset into the raw-byte writer. It is advanced only after a row's
            // index line is written, so each index line carries that row's start offset.
            long recordOffset = 0;
            int byteCount = 0;
            string outputLine = string.Empty;
            string payload = string.Empty;
            string recordType = string.Empty;
            var utf8String = new UTF8Encoding(false);

            // The query text includes uid in two places.
            cmd.CommandText = string.Concat(StringTable.StringLookup.Lookup(134702), uid, StringTable.StringLookup.Lookup(134188), uid, StringTable.StringLookup.Lookup(135128));
            cmd.Prepare();

            using (var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
            {
              while ( await reader.ReadAsync().ConfigureAwait(false) )
              {
                // Only the sejour branch turns this off, because its lines are deferred.
                bool writeRecord = true;
                recordType = reader[StringTable.StringLookup.Lookup(135500)].ToString();
                // Pads to ten digits: "42" becomes "0000000042". Values already longer than ten
                // characters stay as they are.
                string sequenceNumber = reader[StringTable.StringLookup.Lookup(135524)].ToString().PadLeft(10, '0');
                payload = utf8String.GetString((byte[])reader[StringTable.StringLookup.Lookup(134678)]);

                // Eight of the types take the same path: a prefix made of finess twice, a per-type
                // code, year, periode and the sequence number, with the payload left unchanged.
                // Any type not matched by one of the branches throws.
                if (recordType == StringTable.StringLookup.Lookup(78672))
                {
                  outputLine = string.Concat(finess, finess, StringTable.StringLookup.Lookup(72426), year, periode, sequenceNumber);
                }
                else if (recordType == StringTable.StringLookup.Lookup(81198))
                {
                  outputLine = string.Concat(finess, finess, StringTable.StringLookup.Lookup(72450), year, periode, sequenceNumber);
                }
                else if (recordType == StringTable.StringLookup.Lookup(81048))
                {
                  outputLine = string.Concat(finess, finess, StringTable.StringLookup.Lookup(135534), year, periode, sequenceNumber);
                }
                else if (recordType == StringTable.StringLookup.Lookup(84358))
                {
                  outputLine = string.Concat(finess, finess, StringTable.StringLookup.Lookup(72394), year, periode, sequenceNumber);
                }
                else if (recordType == StringTable.StringLookup.Lookup(75322))
                {
                  outputLine = string.Concat(finess, finess, StringTable.StringLookup.Lookup(72402), year, periode, sequenceNumber);
                }
                else if (recordType == StringTable.StringLookup.Lookup(85424))
                {
                  outputLine = string.Concat(finess, finess, StringTable.StringLookup.Lookup(72434), year, periode, sequenceNumber);
                }
                else if (recordType == StringTable.StringLookup.Lookup(81338))
                {
                  outputLine = string.Concat(finess, finess, StringTable.StringLookup.Lookup(135542), year, periode, sequenceNumber);
                }
                else if (recordType == StringTable.StringLookup.Lookup(77178))
                {
                  outputLine = string.Concat(finess, finess, StringTable.StringLookup.Lookup(72410), year, periode, sequenceNumber);
                }
                else if (recordType == StringTable.StringLookup.Lookup(71854))
                {
                  // The payload must contain at least one '£'. The first segment replaces the
                  // second finess in the prefix, the second segment becomes the payload, and any
                  // later segments are dropped.
                  string[] split = payload.Split('£');
                  payload = split[1];
                  outputLine = string.Concat(finess, split[0], StringTable.StringLookup.Lookup(135550), year, periode, sequenceNumber);
                }
                else if (recordType == StringTable.StringLookup.Lookup(85990))
                {
                  // Here the stored payload itself leads the line, and the separator plus the
                  // sequence number become the trailing part.
                  outputLine = payload;
                  payload = string.Concat(separator, sequenceNumber);
                  if (firstTypeOne)
                  {
                    await LofWriters[recordType].WriteAsync(StringTable.StringLookup.Lookup(135558)).ConfigureAwait(false);
                  }
                  firstTypeOne = false;
                }
                else if (recordType == StringTable.StringLookup.Lookup(105214))
                {
                  // At least nine ';' columns are needed, up to index 8. Columns 0 to 4 form the
                  // prefix, column 5 is not written, and columns 6 to 8 follow the sequence
                  // number.
                  string[] columns = payload.Split(';');
                  outputLine = string.Concat(columns[0], separator, columns[1], separator, columns[2], separator, columns[3], separator, columns[4], separator);
                  payload = string.Concat(sequenceNumber, separator, columns[6], separator, columns[7], separator, columns[8]);
                  if (firstTypeTwo)
                  {
                    await LofWriters[recordType].WriteAsync(StringTable.StringLookup.Lookup(135690)).ConfigureAwait(false);
                  }
                  firstTypeTwo = false;
                }
                else if (recordType == StringTable.StringLookup.Lookup(82028))
                {
                  writeRecord = false;
                  outputLine = string.Concat(finess, StringTable.StringLookup.Lookup(135888), year, periode);
                  // Characters 9 to 12 hold a unit code, which is replaced by its 1-based position
                  // in umSequence, padded to four digits. For example, a code at index 2 becomes
                  // "0003", and a code missing from the list gives IndexOf −1, so "0000". The
                  // payload needs at least 13 characters.
                  string head = payload.Substring(0, 9);
                  int position = umSequence.IndexOf(payload.Substring(9, 4)) + 1;
                  payload = string.Concat(head, position.ToString().PadLeft(4, '0'), payload.Substring(13));
                  sejourLines.Add(string.Concat(outputLine, payload));
                }
                else if (recordType == StringTable.StringLookup.Lookup(86498))
                {
                  // The first '£' segment is the main record. Its characters 0 to 160 are kept,
                  // the ten characters at 161 to 170 are dropped, and the ten-digit sequence
                  // number is put in their place. The record needs at least 171 characters. Each
                  // later segment is a ';' sub-item.
                  string[] segments = payload.Split('£');
                  payload = segments[0];
                  outputLine = string.Concat(payload.Substring(0, 161), sequenceNumber);
                  payload = payload.Substring(171);

                  for (int index = 1; index < segments.Length; index++)
                  {
                    string[] item = segments[index].Split(';');
                    // Matches when the first 12 characters of item[3] equal the looked-up value.
                    // The sub-item needs columns up to index 4, and up to index 5 for the first
                    // kind.
                    if (string.CompareOrdinal(item[3], 0, StringTable.StringLookup.Lookup(135896), 0, 12) == 0)
                    {
                      keysA.Add(string.Concat(item[0], separator, item[1]));
                      // kind is read from a column of the current row, not from the sub-item. It
                      // picks column 5 or column 4 for the line. For any other kind nothing is
                      // written, but the key has already been added to keysA.
                      string kind = string.Format("{0}", reader[StringTable.StringLookup.Lookup(135924)]);
                      string line;
                      if (kind == StringTable.StringLookup.Lookup(135950))
                      {
                        line = string.Concat(item[0], separator, item[2], separator, item[3], separator, item[5], separator, sequenceNumber, newLine);
                      }
                      else if (kind == StringTable.StringLookup.Lookup(135958))
                      {
                        line = string.Concat(item[0], separator, item[2], separator, item[3], separator, item[4], separator, sequenceNumber, newLine);
                      }
                      else
                      {
                        line = string.Empty;
                      }

                      if (!string.IsNullOrEmpty(line))
                      {
                        await LofWriters[StringTable.StringLookup.Lookup(135966)].WriteAsync(line).ConfigureAwait(false);
                      }
                    }
                    else if (string.CompareOrdinal(item[3], 0, StringTable.StringLookup.Lookup(135984), 0, 13) == 0)
                    {
                      // Sub-items matching a 13-character prefix go to keysB and to a separate
                      // writer. In that line, item[2] and item[4] are joined by another looked-up
                      // string instead of the separator.
                      keysB.Add(string.Concat(item[0], separator, item[1]));
                      await LofWriters[StringTable.StringLookup.Lookup(136014)].WriteAsync(string.Concat(item[0], separator, item[2], StringTable.StringLookup.Lookup(632), item[4], separator, sequenceNumber, newLine)).ConfigureAwait(false);
                    }
                    else
                    {
                      // Every other sub-item goes to keysA and to the same writer as the
                      // 12-character match, always using column 4.
                      keysA.Add(string.Concat(item[0], separator, item[1]));
                      await LofWriters[StringTable.StringLookup.Lookup(135966)].WriteAsync(string.Concat(item[0], separator, item[2], separator, item[3], separator, item[4], separator, sequenceNumber, newLine)).ConfigureAwait(false);
                    }
                  }
                }
                else if (recordType == StringTable.StringLookup.Lookup(73350))
                {
                  // The status list, without its first entry, is joined with newLine and written
                  // as raw bytes to the writer's underlying stream. byteCount is the exact number
                  // of bytes written and is used for the index line and the offset.
                  string statusJson = utf8String.GetString((byte[])reader[StringTable.StringLookup.Lookup(136042)]) ?? "";
                  byte[] bytes = utf8String.GetBytes(string.Join(newLine, JsonConvert.DeserializeObject<VerifStatus>(statusJson).Data.Skip(1)));
                  byteCount = bytes.Length;
                  await LofWriters[StringTable.StringLookup.Lookup(136054)].BaseStream.WriteAsync(bytes, 0, byteCount).ConfigureAwait(false);

                  // The column value must contain '$'. parts[1] must split on '@' into at least
                  // four pieces: two names followed by two date strings. In each date string,
                  // characters 0–3, 5–6 and 8–9 are passed to the format in reverse order, last
                  // group first.
                  string[] parts = reader[StringTable.StringLookup.Lookup(108352)].ToString().Split('$');
                  string[] identity = parts[1].Split('@');
                  string[] fields = payload.Split('§');
                  // A six-character code taken at offset 41 of the main field.
                  string code = fields[0].Substring(41, 6);
                  string startDate = string.Format(StringTable.StringLookup.Lookup(136072), identity[2].Substring(8, 2), identity[2].Substring(5, 2), identity[2].Substring(0, 4));
                  string endDate = string.Format(StringTable.StringLookup.Lookup(136072), identity[3].Substring(8, 2), identity[3].Substring(5, 2), identity[3].Substring(0, 4));

                  await LofWriters[StringTable.StringLookup.Lookup(136094)].WriteAsync(string.Concat(new string[] {
                                                    sequenceNumber, separator,
                                                    identity[1].Trim().ToUpper().PadRight(20), separator,
                                                    identity[0].Trim().ToUpper().PadRight(20), separator,
                                                    startDate, separator,
                                                    endDate, separator,
                                                    code, separator,
                                                    parts[0], newLine })).ConfigureAwait(false);

                  // Index line for the raw bytes just written. It holds the start offset (before
                  // this row's bytes) and their length, so rows of 120 and 80 bytes get offsets 0
                  // and 120. It also holds an MD5 hash of parts[0] computed with DecodeText().
                  await LofWriters[StringTable.StringLookup.Lookup(136104)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136122),
                                                    finess, sequenceNumber, recordOffset, byteCount,
                                                    Crypto.GetMd5Hash(parts[0], DecodeText()))).ConfigureAwait(false);

                  // The payload must split on '§' into at least three fields. The third field is
                  // written only when it is non-empty.
                  if (!string.IsNullOrEmpty(fields[2]))
                  {
                    await LofWriters[StringTable.StringLookup.Lookup(136164)].WriteAsync(string.Concat(fields[2], newLine)).ConfigureAwait(false);
                  }

                  // Replaces the single character at index 109 with a looked-up string. This
                  // happens before the prefix, payload and mode are read, so all three see the
                  // change.
                  fields[0] = string.Concat(fields[0].Substring(0, 109), StringTable.StringLookup.Lookup(53766), fields[0].Substring(110));
                  // The prefix is finess, the three characters at 9 to 11, and the sequence
                  // number. The payload is the SetIdxForUm result from character 22 on.
                  outputLine = string.Concat(finess, fields[0].Substring(9, 3), sequenceNumber);
                  payload = SetIdxForUm(fields[0], umSequence).Substring(22);

                  string mode = fields[0].Substring(153, 1);
                  // Both tests compare only the first character of two row columns against a
                  // looked-up value. An empty column never matches. The first status applies to
                  // non-excluded modes whose first column does not match. The second applies to
                  // excluded modes where both columns match.
                  appendFirstStatus = !excludedCodes.Contains(mode) &&
                                      string.CompareOrdinal(reader[StringTable.StringLookup.Lookup(136174)].ToString(), 0, StringTable.StringLookup.Lookup(474), 0, 1) != 0;
                  appendSecondStatus = excludedCodes.Contains(mode) &&
                                       string.CompareOrdinal(reader[StringTable.StringLookup.Lookup(136174)].ToString(), 0, StringTable.StringLookup.Lookup(474), 0, 1) == 0 &&
                                       string.CompareOrdinal(reader[StringTable.StringLookup.Lookup(136190)].ToString(), 0, StringTable.StringLookup.Lookup(474), 0, 1) == 0;

                  string status = string.Empty;
                  int statusCount = 0;
                  string details = string.Empty;
                  // An empty second field means no existing status. Otherwise it must look like
                  // "x|2;ab", which gives status "2;ab", statusCount 2 and details "ab". A missing
                  // '|' or ';', or a non-numeric count, throws.
                  if (!string.IsNullOrEmpty(fields[1]))
                  {
                    status = fields[1].Split('|')[1];
                    statusCount = Convert.ToInt32(status.Substring(0, status.IndexOf(';')));
                    details = status.Substring(status.IndexOf(';') + 1);
                  }

                  // The text appended depends on whether a status already exists (count 0 or more
                  // than 0), and the count rises by one. For example, count 0 appends the first
                  // variant and ends at 1.
                  if (appendFirstStatus)
                  {
                    details += statusCount == 0 ? StringTable.StringLookup.Lookup(136220) : StringTable.StringLookup.Lookup(136206);
                    statusCount++;
                  }

                  if (appendSecondStatus)
                  {
                    details += statusCount == 0 ? StringTable.StringLookup.Lookup(136246) : StringTable.StringLookup.Lookup(136232);
                    statusCount++;
                  }

                  // A status line is written only when the row has at least one status, existing
                  // or appended.
                  if (statusCount > 0)
                  {
                    await LofWriters[StringTable.StringLookup.Lookup(136258)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136276),
                                                      finess, periode, year, sequenceNumber, statusCount, details)).ConfigureAwait(false);
                  }

                  recordOffset += byteCount;
                }
                else
                {
                  // An unknown type stops the export. Lines already written to the writers stay
                  // there.
                  throw new Exception(string.Concat(StringTable.StringLookup.Lookup(136328), recordType));
                }

                // Every written line is the prefix, then the payload, then newLine, sent to the
                // writer keyed by the row's own type.
                if (writeRecord)
                {
                  await LofWriters[recordType].WriteAsync(string.Concat(outputLine, payload, newLine)).ConfigureAwait(false);
                }
              }

              // The deferred sejour lines go to the writer keyed by the sejour type itself, after
              // all other rows.
              foreach (var sejourLine in sejourLines)
              {
                await LofWriters[StringTable.StringLookup.Lookup(82028)].WriteAsync(string.Concat(sejourLine, newLine)).ConfigureAwait(false);
              }

              // Writes the unit index as a four-digit 1-based position, the separator, and the
              // code. These are the same positions that were substituted into sejour payloads.
              for (int index = 0; index < umSequence.Count; index++)
              {
                await LofWriters[StringTable.StringLookup.Lookup(136396)].WriteAsync(string.Concat((index + 1).ToString().PadLeft(4, '0'), separator, umSequence[index], newLine)).ConfigureAwait(false);
              }
            }
          }

          // This second query runs only after the first reader has been disposed, on the same open
          // connection.
          using (var cmd = conn.CreateCommand())
          {
            string recordType = string.Empty;
            var utf8String = new UTF8Encoding(false);
            // These counters count every row of their type, including rows whose list has fewer
            // than three entries. Numbering in the shared writer can therefore skip values: if row
            // 1 is short, the first line written is tagged 2.
            int firstCount = 0;
            int secondCount = 0;
            int thirdCount = 0;

            cmd.CommandText = string.Concat(StringTable.StringLookup.Lookup(136414), uid, StringTable.StringLookup.Lookup(136542));
            cmd.Prepare();

            using (var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
            {
              while (await reader.ReadAsync().ConfigureAwait(false))
              {
                recordType = string.Format("{0}", reader[StringTable.StringLookup.Lookup(135500)]);

                if (recordType == StringTable.StringLookup.Lookup(107106))
                {
                  firstCount++;
                  // Of the deserialized Data list, entry 0 goes to the type's own writer. Entry 1
                  // always goes to the shared writer with the row counter. Entry 2 is written only
                  // when it is non-blank after trimming and does not begin with the X filler.
                  var statusA = JsonConvert.DeserializeObject<VerifStatus>(utf8String.GetString((byte[])reader[StringTable.StringLookup.Lookup(136042)]) ?? "").Data;
                  if (statusA.Count >= 3)
                  {
                    if (firstEntete)
                    {
                      // This header comes from an external constant built from year and periode.
                      // It is written once, before the first qualifying row.
                      await LofWriters[recordType].WriteAsync(string.Concat(SharedDatexpCarTCellsPatientMcoDgf.Utils.Constants.REF_ENTETE_SORTIE(string.Concat(year, periode)), newLine)).ConfigureAwait(false);
                    }
                    firstEntete = false;

                    await LofWriters[recordType].WriteAsync(string.Concat(statusA.ElementAt(0), newLine)).ConfigureAwait(false);
                    await LofWriters[StringTable.StringLookup.Lookup(135966)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136798), statusA.ElementAt(1), firstCount)).ConfigureAwait(false);

                    if (!string.IsNullOrEmpty(statusA.ElementAt(2).Trim()) &&
                        string.CompareOrdinal(statusA.ElementAt(2).Trim(), 0, emptyMarker, 0, 128) != 0)
                    {
                      await LofWriters[StringTable.StringLookup.Lookup(135966)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136798), statusA.ElementAt(2), firstCount)).ConfigureAwait(false);
                    }
                  }
                }
                else if (recordType == StringTable.StringLookup.Lookup(106048))
                {
                  secondCount++;
                  var statusB = JsonConvert.DeserializeObject<VerifStatus>(utf8String.GetString((byte[])reader[StringTable.StringLookup.Lookup(136042)]) ?? "").Data;
                  if (statusB.Count >= 3)
                  {
                    if (firstTypeThree)
                    {
                      // A one-time header for this type's writer, written before its first
                      // qualifying row.
                      await LofWriters[recordType].WriteAsync(StringTable.StringLookup.Lookup(136818)).ConfigureAwait(false);
                    }
                    firstTypeThree = false;

                    await LofWriters[recordType].WriteAsync(string.Concat(statusB.ElementAt(0), newLine)).ConfigureAwait(false);
                    await LofWriters[StringTable.StringLookup.Lookup(135966)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136798), statusB.ElementAt(1), secondCount)).ConfigureAwait(false);

                    if (!string.IsNullOrEmpty(statusB.ElementAt(2).Trim()) &&
                        string.CompareOrdinal(statusB.ElementAt(2).Trim(), 0, emptyMarker, 0, 128) != 0)
                    {
                      await LofWriters[StringTable.StringLookup.Lookup(135966)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136798), statusB.ElementAt(2), secondCount)).ConfigureAwait(false);
                    }
                  }
                }
                else if (recordType == StringTable.StringLookup.Lookup(104844))
                {
                  thirdCount++;
                  var statusC = JsonConvert.DeserializeObject<VerifStatus>(utf8String.GetString((byte[])reader[StringTable.StringLookup.Lookup(136042)]) ?? "").Data;
                  if (statusC.Count >= 3)
                  {
                    if (firstTypeFour)
                    {
                      // A one-time header for this type's writer, written before its first
                      // qualifying row.
                      await LofWriters[recordType].WriteAsync(StringTable.StringLookup.Lookup(138038)).ConfigureAwait(false);
                    }
                    firstTypeFour = false;

                    await LofWriters[recordType].WriteAsync(string.Concat(statusC.ElementAt(0), newLine)).ConfigureAwait(false);
                    await LofWriters[StringTable.StringLookup.Lookup(135966)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136798), statusC.ElementAt(1), thirdCount)).ConfigureAwait(false);

                    if (!string.IsNullOrEmpty(statusC.ElementAt(2).Trim()) &&
                        string.CompareOrdinal(statusC.ElementAt(2).Trim(), 0, emptyMarker, 0, 128) != 0)
                    {
                      await LofWriters[StringTable.StringLookup.Lookup(135966)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136798), statusC.ElementAt(2), thirdCount)).ConfigureAwait(false);
                    }
                  }
                }
                else
                {
                  // The second query accepts only these three types; any other type stops the
                  // export.
                  throw new Exception(string.Concat(StringTable.StringLookup.Lookup(136328), recordType));
                }
              }
            }
          }

          // Closes the connection explicitly. Leaving the using block also disposes it.
          conn.Close();
        }

        // The two key files are created only after both passes finish. An exception in either pass
        // means neither file is written.
        Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesSessionKeyFileCreate(kscryptfilenane, keysA);
        Quatevia.Security.Cryptography.SecurityUtilsQuatevia.AesSessionKeyFileCreate(kscryptcnamfilenane, keysB);
      }
      catch (Exception e)
      {
        // Logs the message and stack trace, then rethrows with throw;, which keeps the original
        // stack for the caller.
        logger.LogError(
          "Procédure de création des fichiers magisile ---> " + e.Message + "\n" + e.StackTrace);
        throw;
      }
    }
  }
}

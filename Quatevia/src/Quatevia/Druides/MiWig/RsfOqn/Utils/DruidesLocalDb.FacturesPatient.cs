/*
 * Exports the records stored for one identifier in a local SQLite database into a set of text
 * outputs, picking each target writer from the caller's dictionary by a lookup key. A first query
 * streams mixed rows, and each row's kind column selects how its payload is reshaped and which
 * writers receive it. Some results are held in sets until the loop ends: page lines are written
 * once each, and two code sets are later saved as key files. A second query streams three more row
 * kinds, each of which writes a one-time header and then its lines. Any failure is logged and
 * rethrown, and when that happens no key files are created.
 */
#nullable disable
namespace Quatevia.Druides.MiWig.RsfOqn.Utils
{
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using Microsoft.Data.Sqlite;
    using Newtonsoft.Json;
    using SharedCommon;
    using SharedCommon.Utils;
    using Quatevia.Security.Cryptography;
    using SharedDatexpCarTCellsPatientMcoOqn.Utils;
    using Constants = SharedDatexpCarTCellsPatientMcoOqn.Utils.Constants;

    public partial class DruidesLocalDb
    {
        /// <summary>
        /// The dictionary must already hold a writer for every key used below, or the lookup throws
        /// KeyNotFoundException. The method adds no writers and disposes none, so flushing and
        /// closing stay with the caller. The two file-name parameters are used only at the end,
        /// once both queries have finished.
        /// </summary>
        public async Task GenererFacturesPatient(string uid, string finess, string year, string periode, bool dialyse, Dictionary<string, StreamWriter> lof_sw, string kscryptfilenane, string kscryptfilenanecnam)
        {
            // Any exception, including a malformed row or a missing writer key, goes to the catch
            // block, is logged there, and is rethrown.
            try
            {
                // Sentinel strings of 16 and 128 'X' characters. An entry whose compared prefix
                // matches one of them is treated as a placeholder and is skipped rather than
                // written.
                string savedFiness = new string('X', 16);

                string savedYear = new string('X', 128);

                // Each of these four flags starts true and is cleared after its header is written,
                // so each header appears at most once per call, and only if a row of that kind
                // occurs.
                bool hasHeader = true;
                bool hasFooter = true;
                bool isDone = true;
                bool wroteRecord = true;

                // A HashSet drops duplicate entries. These sets are filled during the loop and
                // used only after it ends.
                HashSet<string> pagesSeen = new HashSet<string>();

                HashSet<string> codesSeen = new HashSet<string>();
                HashSet<string> codesUnique = new HashSet<string>();

                // This list is loaded before the connection opens. Its order defines the 1-based
                // numbering used both in the page records and in the numbered list written after
                // the first loop.
                List<string> codeList = await GetUmSeqList(uid);

                // The connection string is built from looked-up text placed around the stored
                // database path.
                using (SqliteConnection connection = new SqliteConnection(StringTable.StringLookup.Lookup(108592) + this.dbFilePath + StringTable.StringLookup.Lookup(448)))
                {
                    connection.Open();

                    using (var command = connection.CreateCommand())
                    {
                        // The counter fields are used by the payload-block branch. After each
                        // block is written, totalRows becomes the running byte offset and
                        // batchIndex holds the length of the latest block.
                        long rowCount = 0;
                        long totalRows = 0;
                        int batchIndex = 0;
                        string currentFiness = string.Empty;
                        string currentYear = string.Empty;
                        bool hasResult = false;
                        // This is UTF-8 without a byte-order mark, so the encoded blocks carry no
                        // BOM prefix.
                        UTF8Encoding encoding = new UTF8Encoding(false);

                        // The query text embeds uid twice, once between each pair of looked-up
                        // fragments.
                        command.CommandText = StringTable.StringLookup.Lookup(146286) + uid + StringTable.StringLookup.Lookup(134188) + uid + StringTable.StringLookup.Lookup(146628);
                        command.Prepare();

                        using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
                        {
                            while (await reader.ReadAsync().ConfigureAwait(false))
                            {
                                // Although the variable is named as a year, it receives the row's
                                // kind column, and every branch below compares against that value.
                                currentYear = string.Format(StringTable.StringLookup.Lookup(38002), reader[StringTable.StringLookup.Lookup(135500)]);
                                // The label is zero-padded to at least 10 characters, so "42"
                                // becomes "0000000042".
                                string periodLabel = reader[StringTable.StringLookup.Lookup(135524)].ToString().PadLeft(10, '0');
                                // The payload column must be a byte array, or the cast throws. The
                                // decoded text is reused, and overwritten, by several branches.
                                currentFiness = encoding.GetString((byte[])reader[StringTable.StringLookup.Lookup(134678)]);

                                if (currentYear == StringTable.StringLookup.Lookup(86782))
                                {
                                    // Writes a line to the writer keyed by this kind: the given
                                    // finess twice, a fixed literal, year, periode, the padded
                                    // label, the payload, then a terminator.
                                    await lof_sw[currentYear].WriteAsync(finess + finess + StringTable.StringLookup.Lookup(72426) + year + periode + periodLabel + currentFiness + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                }
                                else if (currentYear == StringTable.StringLookup.Lookup(86826))
                                {
                                    await lof_sw[currentYear].WriteAsync(finess + finess + StringTable.StringLookup.Lookup(135534) + year + periode + periodLabel + currentFiness + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                }
                                else if (currentYear == StringTable.StringLookup.Lookup(104898))
                                {
                                    // The payload must split into at least nine ';' fields, or
                                    // indexing throws. Fields 6 to 8 are joined after the label,
                                    // and fields 0 to 4 go at the start of the line.
                                    string[] fileNames = currentFiness.Split(';');
                                    currentFiness = periodLabel + StringTable.StringLookup.Lookup(448) + fileNames[6] + StringTable.StringLookup.Lookup(448) + fileNames[7] + StringTable.StringLookup.Lookup(448) + fileNames[8];
                                    // The header goes out only before the first row of this kind,
                                    // because hasHeader is cleared just after the line is written.
                                    if (hasHeader == true)
                                    {
                                        await lof_sw[currentYear].WriteAsync(StringTable.StringLookup.Lookup(135690)).ConfigureAwait(false);
                                    }

                                    await lof_sw[currentYear].WriteAsync(fileNames[0] + StringTable.StringLookup.Lookup(448) + fileNames[1] + StringTable.StringLookup.Lookup(448) + fileNames[2] + StringTable.StringLookup.Lookup(448) + fileNames[3] + StringTable.StringLookup.Lookup(448) + fileNames[4] + StringTable.StringLookup.Lookup(448) + currentFiness + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                    hasHeader = false;
                                }
                                else if (currentYear == StringTable.StringLookup.Lookup(86882))
                                {
                                    // The payload layout is 9 characters, then a 4-character code
                                    // at position 9, then the rest. The code is replaced by its
                                    // 1-based position in codeList, zero-padded. For example, if
                                    // codeList is [A, B] and the code is B, it becomes "0002". A
                                    // code that is not in the list becomes "0000".
                                    string codeatc = currentFiness.Substring(0, 9);
                                    int umIndex = codeList.IndexOf(currentFiness.Substring(9, 4)) + 1;
                                    currentFiness = codeatc + umIndex.ToString().PadLeft(4, '0') + currentFiness.Substring(13);
                                    // Lines are collected in a set, so an identical line from
                                    // several rows is written only once, after the loop.
                                    pagesSeen.Add(finess + StringTable.StringLookup.Lookup(135888) + year + periode + currentFiness);
                                }
                                else if (currentYear == StringTable.StringLookup.Lookup(73350))
                                {
                                    ++rowCount;
                                    // The JSON payload column is deserialized, its first Data
                                    // entry is dropped, and the remaining entries are joined with
                                    // the terminator and encoded to bytes. A JSON null makes the
                                    // .Data access throw.
                                    byte[] dataBlockToWrite = encoding.GetBytes(
                                        string.Join(
                                            StringTable.StringLookup.Lookup(37070),
                                            JsonConvert.DeserializeObject<VerifStatus>(encoding.GetString((byte[])reader[StringTable.StringLookup.Lookup(136042)]) ?? "").Data.Skip(1)));
                                    batchIndex = dataBlockToWrite.Length;

                                    // These bytes go straight to the writer's underlying stream,
                                    // not through the StreamWriter's text methods.
                                    await lof_sw[StringTable.StringLookup.Lookup(136054)].BaseStream.WriteAsync(dataBlockToWrite, 0, batchIndex).ConfigureAwait(false);

                                    // The raw column must contain a '$', and its second part is
                                    // split on '@'. When that split yields exactly six fields,
                                    // decalage shifts the date and name indices up by one.
                                    string[] up = reader[StringTable.StringLookup.Lookup(108352)].ToString().Split('$');
                                    string[] lup = up[1].Split('@');
                                    string[] fileNamesCopy = currentFiness.Split('§');
                                    string segment = fileNamesCopy[0].Substring(41, 6);
                                    int decalage = 0;
                                    if (lup.Length == 6)
                                    {
                                        decalage = 1;
                                    }

                                    // The slices assume text laid out as a four-digit year, dash,
                                    // two-digit month, dash, two-digit day, and they pass day,
                                    // month and year to the format in that order. Shorter text
                                    // makes Substring throw.
                                    string dateDebut = string.Format(StringTable.StringLookup.Lookup(136072), lup[2 + decalage].Substring(8, 2), lup[2 + decalage].Substring(5, 2), lup[2 + decalage].Substring(0, 4));
                                    string dateFin = string.Format(StringTable.StringLookup.Lookup(136072), lup[3 + decalage].Substring(8, 2), lup[3 + decalage].Substring(5, 2), lup[3 + decalage].Substring(0, 4));

                                    // Fields 0, 1 and the shifted field 4 are trimmed, upper-cased
                                    // and padded to 20, 9 and 20 characters, so each column has a
                                    // fixed width.
                                    await lof_sw[StringTable.StringLookup.Lookup(136094)].WriteAsync(periodLabel + StringTable.StringLookup.Lookup(448) + lup[0].Trim().ToUpper().PadRight(20) + StringTable.StringLookup.Lookup(448) + lup[4 + decalage].Trim().ToUpper().PadRight(20) + StringTable.StringLookup.Lookup(448) + dateDebut + StringTable.StringLookup.Lookup(448) + dateFin + StringTable.StringLookup.Lookup(448) + segment + StringTable.StringLookup.Lookup(448) + lup[1].Trim().ToUpper().PadRight(9) + StringTable.StringLookup.Lookup(448) + up[0] + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);

                                    // totalRows has not yet been increased, so it is this block's
                                    // start offset, and batchIndex is its byte length. For
                                    // example, blocks of 100 and 250 bytes are recorded at offset
                                    // 0 with length 100, then at offset 100 with length 250. The
                                    // MD5 hash is taken over the raw column text.
                                    await lof_sw[StringTable.StringLookup.Lookup(136104)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136122), finess, periodLabel, totalRows, batchIndex, Crypto.GetMd5Hash(reader[StringTable.StringLookup.Lookup(108352)].ToString(), DecodeText()))).ConfigureAwait(false);

                                    // The payload must split on '§' into at least three parts, or
                                    // this index throws.
                                    if (!string.IsNullOrEmpty(fileNamesCopy[2]))
                                    {
                                        await lof_sw[StringTable.StringLookup.Lookup(136164)].WriteAsync(fileNamesCopy[2] + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                    }

                                    // Compares characters 218 to 222 of the first part with a
                                    // looked-up 5-character value. On a match, character 217 is
                                    // copied into position 137 and positions 217 to 222 become six
                                    // spaces, so the total length stays the same. Otherwise only
                                    // position 137 is replaced.
                                    if (string.CompareOrdinal(fileNamesCopy[0].Substring(218, 5), 0, StringTable.StringLookup.Lookup(66546), 0, 5) == 0)
                                    {
                                        fileNamesCopy[0] = fileNamesCopy[0].Substring(0, 137) + fileNamesCopy[0].Substring(217, 1) + fileNamesCopy[0].Substring(138, 79) + "".PadLeft(6) + fileNamesCopy[0].Substring(223);
                                        // hasResult is declared outside the loop and never reset,
                                        // so once one row matches, every later row in this call
                                        // also takes the branch that skips SetIdxForUm.
                                        hasResult = true;
                                    }
                                    else
                                    {
                                        fileNamesCopy[0] = fileNamesCopy[0].Substring(0, 137) + StringTable.StringLookup.Lookup(474) + fileNamesCopy[0].Substring(138);
                                    }

                                    // Position 109 is overwritten with a looked-up value whatever
                                    // branch ran above.
                                    fileNamesCopy[0] = fileNamesCopy[0].Substring(0, 109) + StringTable.StringLookup.Lookup(53766) + fileNamesCopy[0].Substring(110);

                                    // Either branch drops the first 22 characters. In the else
                                    // path, SetIdxForUm is first given the record and codeList.
                                    if (dialyse || hasResult)
                                    {
                                        currentFiness = fileNamesCopy[0].Substring(22);
                                    }
                                    else
                                    {
                                        currentFiness = SetIdxForUm(fileNamesCopy[0], codeList).Substring(22);
                                    }

                                    // The second '§' part must contain a '|'. Only the text after
                                    // the first '|' is written, preceded by finess, periode, year
                                    // and the label.
                                    if (!string.IsNullOrEmpty(fileNamesCopy[1]))
                                    {
                                        await lof_sw[StringTable.StringLookup.Lookup(136258)].WriteAsync(finess + StringTable.StringLookup.Lookup(448) + periode + StringTable.StringLookup.Lookup(448) + year + StringTable.StringLookup.Lookup(448) + periodLabel + StringTable.StringLookup.Lookup(448) + fileNamesCopy[1].Split('|')[1] + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                    }

                                    // The offset is advanced only after the index line above has
                                    // used its old value.
                                    totalRows += batchIndex;

                                    // Characters 9 to 11 of the edited record go between finess
                                    // and the label, ahead of the trimmed record.
                                    await lof_sw[currentYear].WriteAsync(finess + fileNamesCopy[0].Substring(9, 3) + periodLabel + currentFiness + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                }
                                else if (currentYear == StringTable.StringLookup.Lookup(38622))
                                {
                                    // Rows whose Data list has fewer than nine entries produce no
                                    // output and leave the sets unchanged.
                                    var linesBuffer = JsonConvert.DeserializeObject<VerifStatus>(encoding.GetString((byte[])reader[StringTable.StringLookup.Lookup(136042)]) ?? "").Data;
                                    if (linesBuffer.Count >= 9)
                                    {
                                        // A one-value choice made from another column. It replaces
                                        // character 404 of the first entry in the line below.
                                        string typeSejour = string.Format(StringTable.StringLookup.Lookup(38002), reader[StringTable.StringLookup.Lookup(135924)]) == StringTable.StringLookup.Lookup(135950)
                                            ? StringTable.StringLookup.Lookup(500)
                                            : StringTable.StringLookup.Lookup(53766);

                                        // Entry 0 is rebuilt with the label in place of characters
                                        // 161 to 170 and typeSejour in place of character 404. The
                                        // entry must be at least 405 characters long.
                                        await lof_sw[StringTable.StringLookup.Lookup(146938)].WriteAsync(linesBuffer.ElementAt(0).Substring(0, 161) + periodLabel + linesBuffer.ElementAt(0).Substring(171, 233) + typeSejour + linesBuffer.ElementAt(0).Substring(405) + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);

                                        // A line whose first ';' field begins with 16 'X'
                                        // characters matches the sentinel and is skipped. The same
                                        // rule applies to entry 2 below.
                                        if (string.CompareOrdinal(linesBuffer.ElementAt(1).Split(';')[0], 0, savedFiness, 0, 16) != 0)
                                        {
                                            await lof_sw[StringTable.StringLookup.Lookup(146948)].WriteAsync(linesBuffer.ElementAt(1) + StringTable.StringLookup.Lookup(448) + periodLabel + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                        }

                                        if (string.CompareOrdinal(linesBuffer.ElementAt(2).Split(';')[0], 0, savedFiness, 0, 16) != 0)
                                        {
                                            await lof_sw[StringTable.StringLookup.Lookup(146972)].WriteAsync(linesBuffer.ElementAt(2) + StringTable.StringLookup.Lookup(448) + periodLabel + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                        }

                                        if (!string.IsNullOrEmpty(linesBuffer.ElementAt(3).Trim()))
                                        {
                                            await lof_sw[StringTable.StringLookup.Lookup(146948)].WriteAsync(linesBuffer.ElementAt(3) + StringTable.StringLookup.Lookup(448) + periodLabel + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                        }

                                        // Entry 4 is written only when it is not blank and its
                                        // trimmed text is not the 128-'X' sentinel.
                                        if (!string.IsNullOrEmpty(linesBuffer.ElementAt(4).Trim()) && string.CompareOrdinal(linesBuffer.ElementAt(4).Trim(), 0, savedYear, 0, 128) != 0)
                                        {
                                            await lof_sw[StringTable.StringLookup.Lookup(146948)].WriteAsync(linesBuffer.ElementAt(4) + StringTable.StringLookup.Lookup(448) + periodLabel + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                        }

                                        if (!string.IsNullOrEmpty(linesBuffer.ElementAt(5).Trim()))
                                        {
                                            // Which fields are kept depends on the kind column:
                                            // field 5 for the first value, field 4 for the second.
                                            // Any other value produces no line.
                                            string[] champs = linesBuffer.ElementAt(5).Split(';');
                                            string typeLigne = string.Format(StringTable.StringLookup.Lookup(38002), reader[StringTable.StringLookup.Lookup(135924)]);
                                            string ligne;
                                            if (typeLigne == StringTable.StringLookup.Lookup(135950))
                                            {
                                                ligne = champs[0] + StringTable.StringLookup.Lookup(448) + champs[2] + StringTable.StringLookup.Lookup(448) + champs[3] + StringTable.StringLookup.Lookup(448) + champs[5] + StringTable.StringLookup.Lookup(448) + periodLabel + StringTable.StringLookup.Lookup(37070);
                                            }
                                            else if (typeLigne == StringTable.StringLookup.Lookup(135958))
                                            {
                                                ligne = champs[0] + StringTable.StringLookup.Lookup(448) + champs[2] + StringTable.StringLookup.Lookup(448) + champs[3] + StringTable.StringLookup.Lookup(448) + champs[4] + StringTable.StringLookup.Lookup(448) + periodLabel + StringTable.StringLookup.Lookup(37070);
                                            }
                                            else
                                            {
                                                ligne = string.Empty;
                                            }

                                            if (!string.IsNullOrEmpty(ligne))
                                            {
                                                await lof_sw[StringTable.StringLookup.Lookup(146948)].WriteAsync(ligne).ConfigureAwait(false);
                                            }
                                        }

                                        // Entries 6 and 7 are added to the two code sets unless
                                        // they start with the 16-'X' sentinel. A null entry does
                                        // not compare equal, so it is stored as an empty string.
                                        if (string.CompareOrdinal(linesBuffer.ElementAt(6), 0, savedFiness, 0, 16) != 0)
                                        {
                                            codesSeen.Add(linesBuffer.ElementAt(6) ?? "");
                                        }

                                        if (string.CompareOrdinal(linesBuffer.ElementAt(7), 0, savedFiness, 0, 16) != 0)
                                        {
                                            codesUnique.Add(linesBuffer.ElementAt(7) ?? "");
                                        }

                                        // Every entry from index 8 onward is written with the
                                        // label in place of its first 10 characters. Each such
                                        // entry must be at least 10 characters long.
                                        for (int lineIndex = 8; lineIndex < linesBuffer.Count; lineIndex++)
                                        {
                                            await lof_sw[StringTable.StringLookup.Lookup(38622)].WriteAsync(periodLabel + linesBuffer.ElementAt(lineIndex).Substring(10) + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                        }
                                    }
                                }
                                else
                                {
                                    // An unknown kind stops the whole export. The exception is
                                    // logged and rethrown by the catch block.
                                    throw new Exception(StringTable.StringLookup.Lookup(136328) + currentYear);
                                }
                            }

                            // This value is added once, after all rows, so it is always part of
                            // the first key file's set.
                            codesSeen.Add(SecurityUtilsQuatevia.AesCryptedKeyPairs);

                            // The collected page lines are written once the loop ends. HashSet
                            // enumeration does not promise insertion order.
                            foreach (string atu in pagesSeen)
                            {
                                await lof_sw[StringTable.StringLookup.Lookup(86882)].WriteAsync(atu + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                            }

                            for (int lineIndex = 0; lineIndex < codeList.Count; lineIndex++)
                            {
                                await lof_sw[StringTable.StringLookup.Lookup(136396)].WriteAsync((lineIndex + 1).ToString().PadLeft(4, '0') + StringTable.StringLookup.Lookup(448) + codeList[lineIndex] + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                            }
                        }
                    }

                    // The second query runs on the same open connection, after the first reader
                    // has been disposed.
                    using (var command = connection.CreateCommand())
                    {
                        string currentYear = string.Empty;
                        UTF8Encoding encoding = new UTF8Encoding(false);
                        int batchIndex = 0;
                        int lineIndex = 0;
                        // Each of these counters belongs to one row kind. It increases for every
                        // row of that kind, including rows too short to write, so it counts rows
                        // rather than written lines.
                        int depth = 0;

                        command.CommandText = StringTable.StringLookup.Lookup(147006) + uid + StringTable.StringLookup.Lookup(147158);
                        command.Prepare();

                        using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
                        {
                            while (await reader.ReadAsync().ConfigureAwait(false))
                            {
                                // As in the first loop, this variable holds the kind column, not a
                                // year.
                                currentYear = string.Format(StringTable.StringLookup.Lookup(38002), reader[StringTable.StringLookup.Lookup(135500)]);
                                if (currentYear == StringTable.StringLookup.Lookup(106112))
                                {
                                    var linesBuffer = JsonConvert.DeserializeObject<VerifStatus>(encoding.GetString((byte[])reader[StringTable.StringLookup.Lookup(136042)]) ?? "").Data;
                                    if (linesBuffer.Count >= 3)
                                    {
                                        if (hasFooter == true)
                                        {
                                            // The header is built from year concatenated with
                                            // periode and written only before the first usable row
                                            // of this kind.
                                            await lof_sw[currentYear].WriteAsync(Constants.REF_ENTETE_SORTIE(year + periode) + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                            hasFooter = false;
                                        }

                                        await lof_sw[currentYear].WriteAsync(linesBuffer.ElementAt(0) + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                        // Entry 1 is always formatted with the current counter
                                        // into the shared writer. Entry 2 is added only when it is
                                        // non-blank and not the 128-'X' sentinel.
                                        await lof_sw[StringTable.StringLookup.Lookup(146948)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136798), linesBuffer.ElementAt(1), batchIndex)).ConfigureAwait(false);
                                        if (!string.IsNullOrEmpty(linesBuffer.ElementAt(2).Trim()) && string.CompareOrdinal(linesBuffer.ElementAt(2).Trim(), 0, savedYear, 0, 128) != 0)
                                        {
                                            await lof_sw[StringTable.StringLookup.Lookup(146948)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136798), linesBuffer.ElementAt(2), batchIndex)).ConfigureAwait(false);
                                        }
                                    }

                                    batchIndex++;
                                }
                                else if (currentYear == StringTable.StringLookup.Lookup(105268))
                                {
                                    var rowsA = JsonConvert.DeserializeObject<VerifStatus>(encoding.GetString((byte[])reader[StringTable.StringLookup.Lookup(136042)]) ?? "").Data;
                                    if (rowsA.Count >= 3)
                                    {
                                        if (isDone == true)
                                        {
                                            // A looked-up header, written once before the first
                                            // usable row of this kind.
                                            await lof_sw[currentYear].WriteAsync(StringTable.StringLookup.Lookup(136818)).ConfigureAwait(false);
                                            isDone = false;
                                        }

                                        await lof_sw[currentYear].WriteAsync(rowsA.ElementAt(0) + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                        await lof_sw[StringTable.StringLookup.Lookup(146948)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136798), rowsA.ElementAt(1), lineIndex)).ConfigureAwait(false);

                                        if (!string.IsNullOrEmpty(rowsA.ElementAt(2).Trim()) && string.CompareOrdinal(rowsA.ElementAt(2).Trim(), 0, savedYear, 0, 128) != 0)
                                        {
                                            await lof_sw[StringTable.StringLookup.Lookup(146948)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136798), rowsA.ElementAt(2), lineIndex)).ConfigureAwait(false);
                                        }
                                    }

                                    lineIndex++;
                                }
                                else if (currentYear == StringTable.StringLookup.Lookup(104134))
                                {
                                    var rowsB = JsonConvert.DeserializeObject<VerifStatus>(encoding.GetString((byte[])reader[StringTable.StringLookup.Lookup(136042)]) ?? "").Data;
                                    if (rowsB.Count >= 3)
                                    {
                                        if (wroteRecord == true)
                                        {
                                            // Same one-time header pattern, using wroteRecord and
                                            // this kind's own writer.
                                            await lof_sw[currentYear].WriteAsync(StringTable.StringLookup.Lookup(138038)).ConfigureAwait(false);
                                            wroteRecord = false;
                                        }

                                        await lof_sw[currentYear].WriteAsync(rowsB.ElementAt(0) + StringTable.StringLookup.Lookup(37070)).ConfigureAwait(false);
                                        // Entries 1 and 2 are formatted with depth, which counts
                                        // only rows of this kind.
                                        await lof_sw[StringTable.StringLookup.Lookup(146948)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136798), rowsB.ElementAt(1), depth)).ConfigureAwait(false);

                                        if (!string.IsNullOrEmpty(rowsB.ElementAt(2).Trim()) && string.CompareOrdinal(rowsB.ElementAt(2).Trim(), 0, savedYear, 0, 128) != 0)
                                        {
                                            await lof_sw[StringTable.StringLookup.Lookup(146948)].WriteAsync(string.Format(StringTable.StringLookup.Lookup(136798), rowsB.ElementAt(2), depth)).ConfigureAwait(false);
                                        }
                                    }

                                    depth++;
                                }
                                else
                                {
                                    // An unexpected kind in the second query is rejected in the
                                    // same way as in the first.
                                    throw new Exception(StringTable.StringLookup.Lookup(136328) + currentYear);
                                }
                            }
                        }
                    }

                    // Closes the connection explicitly before the using block disposes it.
                    connection.Close();
                }

                // The key files are written only after both queries have completed without error.
                // The first takes codesSeen and the second takes codesUnique.
                SecurityUtilsQuatevia.AesSessionKeyFileCreate(kscryptfilenane, codesSeen);
                SecurityUtilsQuatevia.AesSessionKeyFileCreate(kscryptfilenanecnam, codesUnique);
            }
            catch (Exception ex)
            {
                // Logs the message and stack trace between looked-up labels. The bare throw then
                // rethrows the same exception with its original stack trace.
                logger.LogError(StringTable.StringLookup.Lookup(65894) + ex.Message + StringTable.StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }
    }
}

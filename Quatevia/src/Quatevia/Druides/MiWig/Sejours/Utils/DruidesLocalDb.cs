/*
 * Keeps processing state in SQLite databases whose connection strings and table names come from
 * environment variables, putting the table name in place of the $dbname token in each query.
 * InitDb prepares the second database: it creates tables, clears the file table and the status
 * rows of VerifStatus.TypeRecord, loads the seqidx and, optionally, verifidx columns into
 * comma-joined strings, and then builds the VerifStatus shared list. SaveSejoursToFile closes the
 * caller's writers, archives the output through ZipHelper, and stores each resulting file as a
 * blob through SaveToDb. Status rows are saved in batches by SaveVerifStatusToDb and later read
 * back to write log and counter CSV lines. Every query runs on a connection that is opened and
 * closed within the same call.
 */
using CacheManager.Core;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using SharedCommon;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Sejours.Utils
{
    public partial class DruidesLocalDb
    {
        /// <summary>
        /// Written to on the error paths, which log the message and stack trace and then rethrow
        /// the original exception.
        /// </summary>
        private readonly ILogger logger;
        /// <summary>
        /// Set by InitDb to the seqidx values of table 2, joined by commas in canceled-then-seqidx
        /// order; an empty string when the table has no rows.
        /// </summary>
        private string dbFilePath;
        /// <summary>
        /// Set by InitDb only when NAF_PARAM_UIDS_DB_STATUS_2 is "true"; otherwise it keeps its
        /// previous value, which is null if InitDb never filled it.
        /// </summary>
        private string dbKeyName;

        public DruidesLocalDb(ILogger<DruidesLocalDb> log)
        {
            logger = log;
        }

        /// <summary>
        /// The steps run in this order: tables are created, the file table is emptied and matching
        /// status rows are deleted, then the columns are read, then the shared list is built.
        /// tmpdir is used only by that last step.
        /// </summary>
        public async Task InitDb(string tmpdir = "/tmp/data")
        {
            await CreateMissingTables().ConfigureAwait(false);
            //1st query : grab all sequencesid and verificationid sorted
            await RemoveFromDb().ConfigureAwait(false);
            await RemoveFromDbByRecordType(VerifStatus.TypeRecord).ConfigureAwait(false);

            using var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2"));
            var query = "select seqidx, canceled from $dbname order by canceled, seqidx";
            query = query.Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2"));
            using var command = new SqliteCommand(query, connection);
            await connection.OpenAsync().ConfigureAwait(false);
            using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);
            // Reset before the loop so that a second InitDb call does not append to the string
            // from the first call.
            dbFilePath = "";
            while (await reader.ReadAsync().ConfigureAwait(false))
            {
                // The separator goes before every value except the first, so rows "A", "B", "C"
                // give "A,B,C". Column 0 is seqidx.
                dbFilePath += (dbFilePath.Length == 0 ? "" : ",") + reader.GetString(0);
            }

            //2nd query : fill verifidx [optionnel]
            if (System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_STATUS_2")! == "true")
            {
                // The same connection, still open from the first query, serves the verif table
                // query.
                query = "select verifidx from $dbname order by verifidx".Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2_VERIF")!);
                using var command2 = new SqliteCommand(query, connection);
                using var reader2 = await command2.ExecuteReaderAsync().ConfigureAwait(false);
                dbKeyName = "";
                while (await reader2.ReadAsync().ConfigureAwait(false))
                {
                    dbKeyName += (dbKeyName.Length == 0 ? "" : ",") + reader2.GetString(0);
                }
            }

            // Closed explicitly before the shared list is built; the using declaration disposes it
            // again when the method ends.
            connection.Close();

            //3rd create shared model
            await VerifStatus.CreateSharedList(tmpdir).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the seqidx values of table 1 rows whose uid equals the argument, in
        /// canceled-then-seqidx order. Errors are logged and rethrown.
        /// </summary>
        public async Task<List<string>> GetUmSeqList(string uid)
        {
            //seqidx, canceled
            //warning : seq,canceled order in table intragh_simul_1 for "select *"
            try
            {
                using var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_1"));
                var query = "select * from $dbname where uid = @uid order by canceled, seqidx".Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_1"));
                using var command = new SqliteCommand(query, connection);
                command.Parameters.Add("@uid", SqliteType.Text);
                command.Parameters["@uid"].Value = uid;

                await connection.OpenAsync();
                var lseq = new List<string>();
                using var reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    // select * is read by column position, so index 2 holds seqidx only while the
                    // table keeps the column order noted above.
                    var seqidx = reader.GetString(2);
                    lseq.Add(seqidx);
                }

                connection.Close();

                return lseq;
            }
            catch (Exception ex)
            {
                logger.LogError(Messages.errmsSejGenSeq + ex.Message + Messages.errmsFinTrait + ex.StackTrace);
                throw;
            }

        }

        /// <summary>
        /// Repeatedly picks a random index among the items still in source and moves that item to
        /// the result, so the caller's list is emptied. For example, [a,b,c] with draws 1, 1, 0
        /// gives [b,c,a]. RemoveAt shifts the remaining items, so the cost grows with the square of
        /// the count.
        /// </summary>
        private List<T> ShuffleList<T>(List<T> source)
        {
            try
            {
                List<T> retorno = new List<T>();
                // A new Random instance is seeded on every call.
                var rnd = new Random();
                var index = 0;
                while (source.Count > 0)
                {
                    index = rnd.Next(0, source.Count);
                    retorno.Add(source[index]);
                    source.RemoveAt(index);
                }
                return retorno;
            }
            catch (Exception ex)
            {
                logger.LogError(Messages.errmsSejGenSeq + ex.Message + Messages.errmsFinTrait + ex.StackTrace);
                throw;
            }
        }

        //add sequences according to um contrary db structure
        public string SetIdxForUm(string inStr, List<string> refUm)
        {
            //query : select * from intragh_simul_1 where uid = 'UMPT-PET3'
            //warning : seq,canceled order in table intragh_simul_1 for "select *"
            try
            {
                // Fixed-position layout: a two-digit block count at offset 50, and single-digit
                // counts at offsets 113 and 135 that size the variable zones before the blocks. A
                // non-numeric character there makes Convert throw, and the error is logged and
                // rethrown.
                int nb = Convert.ToInt32(inStr.Substring(50, 2));
                int nbUmReaByZero = Convert.ToInt32(inStr.Substring(113, 1));
                int nbUmImeByZero = Convert.ToInt32(inStr.Substring(135, 1));

                // The blocks start after 262 fixed characters plus 2 per unit at offset 113 and 7
                // per unit at offset 135. Example: 1 and 3 give 262 + 2 + 21 = 285.
                int beginUmDs = 262 + (nbUmReaByZero * 2) + (nbUmImeByZero * 7);
                StringBuilder sb = new StringBuilder();
                // Everything before the first block is copied unchanged.
                sb.Append(inStr.Substring(0, beginUmDs));
                //insert location ranking in first position
                //01UMPT-PET30000220220130015902022012917130700190167960000000001
                //01UMPT-PET3=>0001+
                for (int i = 0; i < nb; i++)
                {
                    // Each 61-character block keeps its first 2 characters, replaces the
                    // 4-character code at offset 2 with its 1-based position in refUm padded to
                    // four digits, and keeps the last 55 characters. With refUm ["A1  ","B2  "],
                    // code "B2" is padded to "B2  " and becomes "0002". A code not in refUm gives
                    // -1 + 1, which is "0000".
                    sb.Append(inStr.Substring(beginUmDs, 2) +
                        (refUm.IndexOf(inStr.Substring(beginUmDs + 2, 4).Trim().PadRight(4, ' ')) + 1).ToString().PadLeft(4, '0') +
                        inStr.Substring(beginUmDs + 6, 55));
                    // Moves to the next block. nb blocks of 61 characters each are consumed; a
                    // string shorter than that makes Substring throw.
                    beginUmDs += 61;
                }

                //add remaining
                sb.Append(inStr.Substring(beginUmDs));

                // The result has the same length as inStr, because each 4-character code is
                // swapped for a 4-digit rank.
                return sb.ToString();
            }
            catch (Exception ex)
            {
                logger.LogError(Messages.errmsSejGenSeq + ex.Message + Messages.errmsFinTrait + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Closes the writers, archives the temp output into the ADD, DELETE or CORRECTION folder,
        /// renames the archive to .tmp and stores it in table 2. It then does the same for extra
        /// files matched by the configured pattern and, optionally, for a counter archive, and
        /// finally deletes the temp inputs.
        /// </summary>
        public async Task SaveSejoursToFile(Dictionary<string, StreamWriter> lof_sw, string finess, string year, string periode, string uid, string kscryptfilenane, string kscryptcnamfilenane)
        {
            //param
            var kstmpfilenane = System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_TEMP_DIR")! + kscryptfilenane;
            // The counter file sits beside the temp output, with ".counter" appended to its full
            // name.
            var kstmpfilenaneCounter = kstmpfilenane + ".counter";
            var zippatern = System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_STRING_TEMPLATE_ZIP")!;
            var pass = System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_KS_CRYPT_KEY_FOR_OUTPUT_TEMPLATE")!;
            // A static setting, so it applies to every later ZipHelper call in the process and not
            // just this one.
            Utils.ZipHelper.MoveOrCrypt = System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_MOVE_ZIP") == "true";
            // The data folder value is expected to end with a separator; the subfolder names are
            // appended with backslashes.
            var addF = System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_KS_DATADIR")! + "ADD\\";
            var deleteF = System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_KS_DATADIR")! + "DELETE\\";
            var corrF = System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_KS_DATADIR")! + "CORRECTION\\";

            //We close the file used for writing so we can compress it and send it to the concentrator
            foreach (var sw in lof_sw)
            {
                // Closing flushes and releases every writer before its file is read for archiving.
                sw.Value.Close();
            }

            // The checks run in sequence and each one overwrites the last, so a name containing
            // both "_ADD" and "_CORRECTION" goes to the CORRECTION folder. A name that matches
            // none leaves an empty path, and File.Move then throws.
            string returnfilename = "", returnlastcsv = "";
            if (kscryptfilenane.Contains("_ADD")) returnfilename = addF + kscryptfilenane;
            if (kscryptfilenane.Contains("_DELETE")) returnfilename = deleteF + kscryptfilenane;
            if (kscryptfilenane.Contains("_CORRECTION")) returnfilename = corrF + kscryptfilenane;


            //zip
            if (System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_KS_CRYPT_OR_ZIP_FILES")!.Equals(SharedSejoursUtils.cryptOrZipOrCryptAndZip.crypt.ToString()))
            {
                // The mode value is compared with the enum member names, case-sensitively. At most
                // one branch matches; an unmatched value builds no archive.
                returnlastcsv = ZipHelper.ZipCrypt(kscryptfilenane, returnfilename, kstmpfilenane, kscryptcnamfilenane, uid, zippatern, pass);
            }
            if (System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_KS_CRYPT_OR_ZIP_FILES")!.Equals(SharedSejoursUtils.cryptOrZipOrCryptAndZip.zip.ToString()))
            {
                returnlastcsv = ZipHelper.ZipZip(kscryptfilenane, returnfilename, kstmpfilenane, kscryptcnamfilenane, uid, zippatern, pass);
            }

            if (System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_KS_CRYPT_OR_ZIP_FILES")!.Equals(SharedSejoursUtils.cryptOrZipOrCryptAndZip.cryptAndZip.ToString()))
            {
                returnlastcsv = ZipHelper.ZipCryptAndZip(kscryptfilenane, returnfilename, kstmpfilenane, kscryptcnamfilenane, uid, zippatern, pass);
            }

            //save to Db
            File.Move(returnfilename, $"{returnfilename}.tmp");
            // The row key is the file name with ".tmp", for example "X_ADD.zip.tmp"; the whole
            // file becomes the blob.
            await SaveToDb(Path.GetFileName($"{returnfilename}.tmp"), $"{returnfilename}.tmp");

            //move also csv oulog files (zero or more)
            var fullname = kstmpfilenane.Split('.')[0] + kstmpfilenane.Split('.')[1];
            // fullname joins the text before the first and second dots without the dot, so
            // "/t/a.b.zip" gives "/t/ab". Only its directory is used below, and a name with no dot
            // makes Split(...)[1] throw.
            logger.LogDebug("kstmpfilenane = " + kstmpfilenane);
            logger.LogDebug("kstmpfilenane.Split(\".\")[0] = " + kstmpfilenane.Split('.')[0]);
            logger.LogDebug("kstmpfilenane.Split(\".\")[1] = " + kstmpfilenane.Split('.')[1]);
            logger.LogDebug("fullname = " + fullname);
            //very important : search on pattern ($txt$) for locating extra files (like txt, csv or log) - rel 1.1.0.24
            var v = Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_STRING_TEMPLATE_ADD_OR_OTHER_ZIP_FILES")!.Split('#');
            // Only the segment after the last '#' of the template is used as the regular
            // expression. It is matched against full paths, not just file names.
            var searchPattern = new Regex(v[v.Length - 1]);

            // Every file in the temp output's directory whose path matches the pattern is handled.
            var files = Directory.GetFiles(Path.GetDirectoryName(fullname)!)
            .Where(path => searchPattern.IsMatch(path)).ToArray();

            foreach (var f in files)
            {
                // Any stale .tmp copy is removed first so the append below starts from an empty
                // file.
                if (File.Exists(f + ".tmp")) File.Delete(f + ".tmp");
                File.CreateText(f + ".tmp").Close();

                //concat f content to f.tmp
                var paresSrceContent = File.ReadAllLines(f);
                // The copy is made line by line, so line endings are normalised and the last line
                // always ends with a newline.
                File.AppendAllLines(f + ".tmp", paresSrceContent);
                File.Delete(f);
                // Each extra file is stored under its own ".tmp" name after the source file is
                // deleted.
                await SaveToDb(Path.GetFileName(f + ".tmp"), f + ".tmp");
            }


            //...and one for counter
            if (System.Environment.GetEnvironmentVariable($"NAF_PARAM_KS_ZIP_ADDITIONAL_COUNTER")! == "1")
            {
                // The counter archive is always built with ZipZip, whatever crypt/zip mode was
                // chosen above.
                returnlastcsv = ZipHelper.ZipZip(kscryptfilenane + ".counter", returnfilename + ".counter", kstmpfilenaneCounter, kscryptcnamfilenane, uid, zippatern, pass);
                File.Move(returnfilename + ".counter", $"{returnfilename}.counter.tmp");
                await SaveToDb(Path.GetFileName($"{returnfilename}.counter.tmp"), $"{returnfilename}.counter.tmp");
            }

            // The temp output is deleted only after every archive has been stored.
            File.Delete(kstmpfilenane);
            if (System.Environment.GetEnvironmentVariable($"NAF_PARAM_KS_ZIP_ADDITIONAL_COUNTER")! == "1") File.Delete(kstmpfilenaneCounter);
        }

        /// <summary>
        /// Inserts a row with filename = key, an empty status and the bytes of zipfilename as body.
        /// The whole file is read into memory.
        /// </summary>
        public async Task SaveToDb(string key, string zipfilename)
        {
            using (var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2")))
            {
                var query = "insert into $dbname (filename,status,body) values (@fn,@s,@b)".Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2")!);
                using var command = new SqliteCommand(query, connection);
                command.Parameters.Add("@fn", SqliteType.Text);
                command.Parameters["@fn"].Value = key;
                command.Parameters.Add("@s", SqliteType.Text);
                command.Parameters["@s"].Value = "";
                command.Parameters.Add("@b", SqliteType.Blob);
                command.Parameters["@b"].Value = File.ReadAllBytes(zipfilename);

                await connection.OpenAsync();
                // A reader is used to run the insert; the row Read returns is not used.
                var res = await command.ExecuteReaderAsync();
                var res2 = res.Read();
                connection.Close();
            }
        }

        /// <summary>
        /// Blanks seqidx on every row of table 2, and verifidx on every row of the verif table when
        /// the status feature is "true".
        /// </summary>
        public async Task RazIndexes()
        {
            using var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2"));

            var query = "UPDATE $dbname SET seqidx = '';";
            query = query.Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2")!);
            using var command = new SqliteCommand(query, connection);

            await connection.OpenAsync();
            var res = await command.ExecuteReaderAsync();
            var res2 = res.Read();
            connection.Close();

            if (System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_STATUS_2")! != "true") return;

            query = "UPDATE $dbname SET verifidx = '';";
            query = query.Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2_VERIF")!);
            // The same connection object is reopened after the Close above.
            using var command2 = new SqliteCommand(query, connection);

            await connection.OpenAsync();
            var res2_1 = await command2.ExecuteReaderAsync();
            var res2_2 = res2_1.Read();
            connection.Close();
        }

        /// <summary>
        /// Creates unique indexes on table 2 and table 1, and on the verif table when the status
        /// feature is on. "if not exists" makes repeated calls do nothing.
        /// </summary>
        public async Task CreateIndexes()
        {
            using (var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2")))
            {
                // Replace also changes "$dbname" inside "$dbname_i0", so the index is named after
                // the table, such as "T_i0".
                var query = "create unique index if not exists $dbname_i0 on $dbname (uid,codegeo,year,period,generatedid,alpha,seqidx,id,filename);";
                query = query.Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2")!);
                using var command = new SqliteCommand(query, connection);

                await connection.OpenAsync();
                var res = await command.ExecuteReaderAsync();
                var res2 = res.Read();
                connection.Close();
            }

            using (var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_1")))
            {
                // On table 1, a given uid can hold each seqidx at most once.
                var query = "create unique index if not exists $dbname_i0 on $dbname (uid,seqidx);";
                query = query.Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_1")!);
                using var command = new SqliteCommand(query, connection);

                await connection.OpenAsync();
                var res = await command.ExecuteReaderAsync();
                var res2 = res.Read();
                connection.Close();
            }

            if (System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_STATUS_2")! != "true") return;

            using (var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2")))
            {
                // The unique index on verifidx is what lets the INSERT OR IGNORE in
                // SaveVerifStatusToDb skip duplicates.
                var query = "create unique index if not exists $dbname_i0 on $dbname (verifidx);";
                query = query.Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2_VERIF")!);
                using var command = new SqliteCommand(query, connection);

                await connection.OpenAsync();
                var res = await command.ExecuteReaderAsync();
                var res2 = res.Read();
                connection.Close();
            }
        }

        /// <summary>
        /// Saves the identification and file reference of each difference of the collected statuses
        /// into the verif table, then empties the bag. Below the configured batch size it returns
        /// unless forced; with nbRec 0 it returns even when forced.
        /// </summary>
        public async Task SaveVerifStatusToDb(ConcurrentBag<VerifStatus> cb, long nbRec = 0, bool forced = false)
        {
            if (cb.Count < Convert.ToInt32(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_STATUS_2_NB_SAVE")!) && !forced) return;

            if (nbRec == 0) return;//add rel 1.1.0.12

            //check for presence of status feature (rel 1.1.0.9)
            var verifTable = System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2_VERIF")!;
            // An empty or absent table name turns the status feature off for this call.
            if (verifTable is null || verifTable.Equals("")) return;

            //fill errors differences with command line args kept
            var nbErrorsDifferences = Convert.ToInt32(Environment.GetEnvironmentVariable("ARGPARSE_MISE_EN_CONFORMITE_STATUS_DIFFERENCES")!);

            foreach (var vs in cb.Where(v => v.different))
            {
                // Only statuses flagged as different are trimmed; those with no Description entry
                // get an empty list.
                if (!vs.differenceList!.ContainsKey(Constants.Description))
                {
                    vs.differenceFirstNELines = new List<(int, string)>();
                    continue;
                }
                // Takes the first min(count - 1, N) lines, so with 5 Description lines and N = 10,
                // 4 lines are kept.
                vs.differenceFirstNELines = vs.differenceList[Constants.Description].GetRange(0, Math.Min(vs.differenceList[Constants.Description].Count - 1, nbErrorsDifferences));
            }
            //end fill errors diffs

            //## pour cumuler les differences
            ConcurrentBag<(string, string, string)> tmpCbVerifStatus = new ConcurrentBag<(string, string, string)>();
            // Every status is expanded, flagged or not, and each must have a non-null
            // differenceList.
            foreach (VerifStatus vs in cb)
            {
                foreach (KeyValuePair<string, List<(int, string)>> entry in vs.differenceList!)
                {
                    if (vs.differenceList[entry.Key].Count == 1)
                    {
                        // A single difference becomes "key#text". The file reference is the
                        // file-name part of the second '*'-separated segment of différents.
                        tmpCbVerifStatus.Add((vs.localid, Path.GetFileName(vs.différents!.Split('*')[1]), entry.Key + "#" + vs.differenceList[entry.Key][0].Item2));
                        continue;
                    }

                    var s = "";
                    // Several differences become "key#;n:text;n:text", for example
                    // "Description#;3:x;7:y".
                    foreach (var (item1, item2) in vs.differenceList[entry.Key]) s += ";" + item1 + ":" + item2;
                    tmpCbVerifStatus.Add((vs.localid, Path.GetFileName(vs.différents!.Split('*')[1]), entry.Key + "#" + s));
                }
            }

            //perform bulk insert
            using var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2"));
            var query = $"INSERT OR IGNORE INTO $dbname(verifidx) VALUES(@verifidx)"
                .Replace("$dbname", verifTable);
            using var command = new SqliteCommand(query, connection);
            await connection.OpenAsync();
            //commit trans and use async cmd
            using var trx = connection.BeginTransaction();
            // All inserts share one transaction, committed once after the loop.
            command.Transaction = trx;

            // Only the identification and file reference are stored; the joined difference text is
            // not written by this insert.
            foreach (var (identification, fileref, _) in tmpCbVerifStatus)
            {
                command.Parameters.Clear();
                command.Parameters.Add("@verifidx", SqliteType.Text);
                // Stored as "identification|||fileref", the format the log and counter readers
                // split on "|||".
                command.Parameters["@verifidx"].Value = identification + "|||" + fileref;
                await command.ExecuteNonQueryAsync();
            }

            trx.Commit();
            // After the commit the bag is drained with TryTake, so the next batch starts empty.
            connection.Close();

            //clear list & update counter
            while (cb.TryTake(out _)) { }
        }

        /// <summary>
        /// True when the first table 2 row whose filename equals key minus its last extension has a
        /// body longer than 1000 bytes; false when no such row exists. So "a.zip.tmp.bin" looks up
        /// "a.zip.tmp", the name SaveToDb stored.
        /// </summary>
        public async Task<bool> OkRecordsSetNotEmpty(string key)
        {
            //warning : key dont understand .bin
            string filename = Path.GetFileNameWithoutExtension(key);


            try
            {
                using (var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2")))
                {
                    var query = "select filename,status,length(body) from $dbname where filename = @fn"
                    .Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2")!);
                    using var command = new SqliteCommand(query, connection);
                    command.Parameters.Add("@fn", SqliteType.Text);
                    command.Parameters["@fn"].Value = filename;

                    await connection.OpenAsync();
                    using var reader = await command.ExecuteReaderAsync();
                    while (await reader.ReadAsync())
                    {
                        // length() of a blob counts bytes. Only the first row is read.
                        return Convert.ToInt32(reader.GetValue(2)) > 1000;
                    }


                    connection.Close();

                }
            }
            catch (Exception ex)
            {
                logger.LogError(Messages.errmsSejGenSeq + ex.Message + Messages.errmsFinTrait + ex.StackTrace);
                throw;
            }

            return false;
        }

        /// <summary>
        /// Streams every verifidx value of the verif table as the caller enumerates; the connection
        /// stays open until enumeration ends or is disposed.
        /// </summary>
        public async IAsyncEnumerable<string> GetVerifStatusList(string key)
        {
            //warning : key dont understand .bin

            using (var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2")))
            {
                var query = $"select verifidx from $dbname".Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2_VERIF")!);

                using var command = new SqliteCommand(query, connection);

                await connection.OpenAsync();
                using var reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    yield return reader.GetString(0);
                }
                connection.Close();


            }

        }

        /// <summary>
        /// Logs the status row count, then appends one '#'-joined line per verif table row to a CSV
        /// in the directory of filename.
        /// </summary>
        public async Task CreateLogFromVerifStatus(string key, string filename)
        {

            logger.LogInformation(Messages.InfomsXXRecordsTroubles + (await CountVerifStatus(key)) + Messages.InfomsXXRecordsTraites);

            using (var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2")))
            {
                var query = $"select uid,codegeo,year,period,generatedid,alpha,seqidx,id,verifidx from $dbname".Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2_VERIF")!);

                using var command = new SqliteCommand(query, connection);

                await connection.OpenAsync();
                using var reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    // The nine columns are read by position in the order of the select list.
                    var (uid, codegeo, year, period, generatedid, alpha, seqidx, id, verifidx) = (
                        reader.GetString(0),
                        reader.GetString(1),
                        reader.GetString(2),
                        reader.GetString(3),
                        reader.GetString(4),
                        reader.GetString(5),
                        reader.GetString(6),
                        reader.GetString(7),
                        reader.GetString(8));

                    // Splits "identification|||fileref" in two; a value without "|||" leaves a
                    // single part, and a[1] then throws.
                    var a = verifidx.Split(new[] { "|||" }, StringSplitOptions.None);

                    // Lines are appended, so rows that share codegeo, year, generatedid and uid
                    // each add their own line to the same file.
                    File.AppendAllText(
                        Path.GetDirectoryName(filename) + Path.DirectorySeparatorChar + codegeo + year + "110000_" + generatedid + "_" + uid + ".Log_MultipleSejours.csv",
                        //uid,codegeo,year,period,generatedid,alpha,seqidx,id
                        uid + "#" +
                        codegeo + "#" +
                        year + "#" +
                        period + "#" +
                        generatedid + "#" +
                        alpha + "#" +
                        seqidx + "#" +
                        id + "#" +
                        a[0] + "#" +//identification
                        a[1] +//fileref
                        Environment.NewLine);
                }
                connection.Close();
            }

        }

        /// <summary>
        /// Appends "uid#champs#processType#identification#fileref" to resFileCounter for each verif
        /// row that matches the pattern below.
        /// </summary>
        public async Task CreateDataCounterFromVerifStatus(string uid, string champs, string processType, string finess, string idperiode, string resFileCounter)
        {
            using (var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2")))
            {
                var query = "select verifidx from $dbname where verifidx LIKE @pattern".Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2_VERIF")!);

                using var command = new SqliteCommand(query, connection);
                command.Parameters.Add("@pattern", SqliteType.Text);
                // Matches rows containing uid, finess and idperiode in that order with anything
                // between them. For example U1, F9, P2 give "%U1%F9%P2%". Any '%' or '_' inside
                // the values also acts as a wildcard.
                command.Parameters["@pattern"].Value = "%" + uid + "%" + finess + "%" + idperiode + "%";

                await connection.OpenAsync();
                using var reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    // The same "|||" layout as written by SaveVerifStatusToDb; a value without it
                    // makes a[1] throw.
                    var a = reader.GetString(0).Split(new[] { "|||" }, StringSplitOptions.None);
                    File.AppendAllText(
                        resFileCounter,
                        //uid,codegeo,year,period,generatedid,alpha,seqidx,id
                        uid + "#" + champs + "#" + processType + "#" + a[0] + "#" + a[1] + Environment.NewLine);
                }
                connection.Close();
            }
        }

        /// <summary>
        /// Counts non-null verifidx values in the verif table. COUNT returns exactly one row, so
        /// the first read returns that count.
        /// </summary>
        public async Task<long> CountVerifStatus(string key)
        {
            using (var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2")))
            {
                var query = $"select COUNT(verifidx) from $dbname".Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2_VERIF")!);

                using var command = new SqliteCommand(query, connection);

                await connection.OpenAsync();
                using var reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    return reader.GetInt64(0);
                }

                connection.Close();

                // Reached only if the reader yields no row.
                return -1;
            }

        }

        /// <summary>
        /// Deletes the table 2 rows whose filename equals key.
        /// </summary>
        public async Task RemoveFromDb(string key)
        {

            using (var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2")))
            {
                var query = "delete from $dbname where filename = @fn".Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2")!);

                using var command = new SqliteCommand(query, connection);
                command.Parameters.Add("@fn", SqliteType.Text);
                // A null key is matched as an empty string, so only rows with an empty filename
                // are deleted.
                command.Parameters["@fn"].Value = key ?? "";

                await connection.OpenAsync();

                // Runs synchronously; the reader is not read.
                var reader = command.ExecuteReader(); //no output
                connection.Close();
            }

        }

        /// <summary>
        /// Deletes every row of table 2, with no filter.
        /// </summary>
        public async Task RemoveFromDb()
        {

            using (var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2")))
            {
                var query = $"delete from $dbname".Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2")!);

                using var command = new SqliteCommand(query, connection);

                await connection.OpenAsync();

                var reader = command.ExecuteReader(); //no output

                connection.Close();
            }

        }

        /// <summary>
        /// Deletes verif rows whose verifidx contains recordtype anywhere and also meets the extra
        /// clause taken from the environment.
        /// </summary>
        public async Task RemoveFromDbByRecordType(string recordtype)
        {

            using (var connection = new SqliteConnection(System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_2")))
            {
                // The extra clause is appended as-is right after "verifidx ", so it has to
                // complete a predicate on that column, such as NOT LIKE '%x%'.
                var query = ("delete from $dbname where verifidx LIKE @recordtype and verifidx " + System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_STATUS_2_ADDITIONAL_CLAUSE") + " ").Replace("$dbname", System.Environment.GetEnvironmentVariable("NAF_PARAM_UIDS_DB_TABLE_2_VERIF")!);

                using var command = new SqliteCommand(query, connection);
                command.Parameters.Add("@recordtype", SqliteType.Text);
                // Wrapped in '%' so that any verifidx containing recordtype matches.
                command.Parameters["@recordtype"].Value = "%" + recordtype + "%";

                await connection.OpenAsync();

                var reader = command.ExecuteReader(); //no output
                connection.Close();
            }

        }
    }
}

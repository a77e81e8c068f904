/*
 * Keeps two SQLite files under one working directory: a data store of compressed fixed-width
 * records filtered by year, period, finess and run uid, and a verification store of status rows
 * per run. InitDb must run first, because it sets both connection strings and creates the tables;
 * every other method opens its own short-lived connection from those strings. Status rows arrive
 * in batches through SaveVerifStatusToDb and are read back per run uid, filtered to the AU and BO
 * paths, to build a reference list, a semicolon log, a streamed list, a count and counters.
 * SaveRsfOqnToFile joins the two stores: it decompresses each stored record, renumbers its
 * repeated blocks against that reference list and appends the result to writers owned by the
 * caller.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using SharedCommon;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.RsfOqn.Utils
{
    public partial class DruidesLocalDb
    {
        private readonly ILogger logger;
        /// <summary>
        /// Holds a connection string, not a bare path, for DataDB.db, which contains the data table
        /// and a one-column status table. It stays null until InitDb runs, so every method that
        /// opens it needs InitDb first.
        /// </summary>
        private string dbFilePath;
        /// <summary>
        /// Holds the connection string for VerifDB.db, whose status table holds the verification
        /// rows. It names a different file from dbFilePath. Both stores reuse the index names
        /// refdata and refstatus, on different tables.
        /// </summary>
        private string dbFileName;

        public DruidesLocalDb(ILogger<DruidesLocalDb> log)
        {
            logger = log;
        }

        /// <summary>
        /// Both database files live in tmpdir. SQLite creates a missing database file when it opens
        /// one, but not a missing directory. The CREATE ... IF NOT EXISTS statements keep existing
        /// tables and rows, so a repeat call only resets the two connection strings and leaves
        /// stored data untouched.
        /// </summary>
        public async Task InitDb(string tmpdir = "/tmp/data")
        {
            dbFilePath = "Data Source=" + Path.Combine(tmpdir, "DataDB.db");
            dbFileName = "Data Source=" + Path.Combine(tmpdir, "VerifDB.db");
            using (var connection = new SqliteConnection(dbFilePath))
            {
                await connection.OpenAsync().ConfigureAwait(false);
                var cmd = connection.CreateCommand();
                // id is the primary key, so SaveToDb fails on a second row with the same key. The
                // sequence column holds the compressed record bytes that SaveRsfOqnToFile reads
                // back.
                cmd.CommandText = CreateTableCommand("CREATE TABLE IF NOT EXISTS data (id TEXT PRIMARY KEY NOT NULL, year TEXT, period TEXT, data TEXT, finess TEXT, verifstatus BOOLEAN, uid TEXT, recordtype TEXT, sequence BLOB);");
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                // CreateIndexes also indexes status(rowno) in this file.
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS status (rowno TEXT);";
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
            using (var connection = new SqliteConnection(dbFileName))
            {
                await connection.OpenAsync().ConfigureAwait(false);
                var cmd = connection.CreateCommand();
                // SQLite assigns the id itself, which is why SaveVerifStatusToDb lists the other
                // 28 columns by name. GetVerifStatusList and CreateLogFromVerifStatus read these
                // columns back with GetString.
                cmd.CommandText = CreateTableCommand("CREATE TABLE IF NOT EXISTS status (id INTEGER PRIMARY KEY AUTOINCREMENT, error BOOLEAN, critic BOOLEAN, rowno TEXT, root TEXT, champ TEXT, champprevu TEXT, champpresent TEXT, erreurtype TEXT, description TEXT, slib TEXT, seq TEXT, cle TEXT, sev TEXT, path TEXT, finess TEXT, idperiode TEXT, uid TEXT, processtype TEXT, hatuid TEXT, domaine TEXT, pb TEXT, actionprecon TEXT, contact TEXT, rapportverif TEXT, verificateur TEXT, saseq TEXT, growno TEXT, erreurtypeorig TEXT);");
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns the path values of run uid's AU and BO status rows in rowno, then growno, order.
        /// SetIdxForUm turns the position of each entry into a 1-based index, so changing this
        /// ORDER BY renumbers every output record. An unknown uid yields an empty list.
        /// </summary>
        public async Task<List<string>> GetUmSeqList(string uid)
        {
            List<string> res = new List<string>();

            using (var connection = new SqliteConnection(dbFileName))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    // rowno and growno are TEXT columns, so they sort lexically: "10" comes before
                    // "9", and that order fixes each entry's index.
                    command.CommandText = CreateTableCommand("SELECT Path FROM Status WHERE (Path == 'AU' OR Path == 'BO')  and uid = @uid ORDER BY ROWNO, GROWNO");
                    command.Parameters.AddWithValue("@uid", uid);
                    var reader = await command.ExecuteReaderAsync();
                    while (reader.Read())
                    {
                        var curvar = reader.GetString(0);
                        res.Add(curvar);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Builds a random permutation by repeatedly moving a randomly chosen element out of list.
        /// The caller's list ends up empty, and the returned list holds the same items. Each
        /// RemoveAt shifts the later items, so the cost grows with the square of the count.
        /// </summary>
        private List<T> ShuffleList<T>(List<T> list)
        {
            try
            {
                List<T> randomizedList = new List<T>();
                Random rnd = new Random();
                var x = 0;
                while (list.Count > 0)
                {
                    // The upper bound of Next is exclusive, so x is always a valid index of the
                    // shrinking list.
                    x = rnd.Next(0, list.Count);
                    randomizedList.Add(list[x]);
                    list.RemoveAt(x);
                }
                return randomizedList;
            }
            catch (Exception ex)
            {
                logger.LogError("SetIdxForUm : " + ex.Message + " DETAIL : " + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Rewrites a fixed-width record and keeps its length. The number of repeated 61-character
        /// blocks comes from characters 50-51, and the blocks start after a header whose length
        /// varies. In each block, the 4 characters after its first 2 are replaced by the 1-based
        /// position of that code in refUm. A string that is too short, or a counter that is not a
        /// digit, throws; the error is logged and rethrown.
        /// </summary>
        public string SetIdxForUm(string inStr, List<string> refUm)
        {
            try
            {
                // Characters 50 and 51 give the block count. "03" yields 3 iterations. "00" copies
                // the record unchanged.
                Int32 um = Convert.ToInt32(inStr.Substring(50, 2));
                Int32 za = Convert.ToInt32(inStr.Substring(113, 1));
                Int32 zb = Convert.ToInt32(inStr.Substring(135, 1));
                // The first block's start moves by 2 for each unit of za and by 7 for each unit of
                // zb. With za = 1 and zb = 2, pos = 262 + 2 + 14 = 278, so the blocks start at
                // 278, 339, 400 and so on.
                int pos = 262 + za * 2 + zb * 7;

                StringBuilder sb = new StringBuilder();
                sb.Append(inStr.Substring(0, pos));
                for (int i = 0; i < um; i++)
                {
                    // Each block keeps its first 2 and last 55 characters. The middle 4 are
                    // trimmed, right-padded back to 4 and looked up in refUm. Trimming removes
                    // leading spaces, so " AB " is looked up as "AB  ". If the code is refUm[2],
                    // the block gets "0003"; a code not in refUm gives IndexOf -1, which becomes
                    // "0000". PadLeft never truncates, so the field stays 4 wide only while the
                    // index is below 10000.
                    sb.Append(inStr.Substring(pos, 2) + (refUm.IndexOf(inStr.Substring(pos + 2, 4).Trim().PadRight(4, ' ')) + 1).ToString().PadLeft(4, '0') + inStr.Substring(pos + 6, 55));
                    pos += 61;
                }
                // Everything after the last block is copied unchanged.
                sb.Append(inStr.Substring(pos));
                return sb.ToString();
            }
            catch (Exception ex)
            {
                logger.LogError("SetIdxForUm : " + ex.Message + " DETAIL : " + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Writes every data row matching finess, year and period to the writer keyed by
        /// kscryptfilenane in lof_sw. When dialyse is true, it also writes each row to the writer
        /// keyed by kscryptfilenanecnam. The data query does not filter by uid, while the reference
        /// list does. A writer missing from lof_sw is created and added, so the dictionary's owner
        /// must flush and dispose it; later calls for the same file name reuse it.
        /// </summary>
        public async Task SaveRsfOqnToFile(Dictionary<string, StreamWriter> lof_sw, string finess, string year, string periode, string uid, string kscryptfilenane, string kscryptfilenanecnam, bool dialyse)
        {
            // The list is loaded once, before the data query, so every record in this call is
            // renumbered against the same list.
            List<string> ref_um = await GetUmSeqList(uid);
            using (var connection = new SqliteConnection(dbFilePath))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT sequence FROM data WHERE finess == @finess AND year == @year AND period = @period";
                    command.Parameters.AddWithValue("@finess", finess);
                    command.Parameters.AddWithValue("@year", year);
                    command.Parameters.AddWithValue("@period", periode);
                    using (var reader = await command.ExecuteReaderAsync())
                    {
                        while (reader.Read())
                        {
                            string toget;
                            // The whole blob is copied into memory, then decompressed by
                            // DataCompress and decoded as UTF-8. This mirrors the encoding
                            // SaveToDb applies before it stores the sequence.
                            var sequence = reader.GetStream(0);
                            using (MemoryStream ms = new MemoryStream())
                            {
                                sequence.CopyTo(ms);
                                toget = Encoding.UTF8.GetString(DataCompress.Decompress(ms.ToArray()));
                            }

                            // Renumbering happens before either file is written, so both files get
                            // the same rewritten line.
                            toget = SetIdxForUm(toget, ref_um);
                            if (lof_sw.ContainsKey(kscryptfilenane))
                            {
                                StreamWriter sw = lof_sw[kscryptfilenane];
                                sw.WriteLine(toget);
                            }
                            else
                            {
                                // append: true keeps any content already in the file. On .NET
                                // Core, GetEncoding for ISO-8859-15 throws unless a code-pages
                                // encoding provider has been registered.
                                StreamWriter sw = new StreamWriter(kscryptfilenane, append: true, encoding: Encoding.GetEncoding("ISO-8859-15"));
                                lof_sw.Add(kscryptfilenane, sw);
                                sw.WriteLine(toget);
                            }
                            // The second file receives the identical, already renumbered line.
                            if (dialyse)
                            {
                                if (lof_sw.ContainsKey(kscryptfilenanecnam))
                                {
                                    StreamWriter sw = lof_sw[kscryptfilenanecnam];
                                    sw.WriteLine(toget);
                                }
                                else
                                {
                                    StreamWriter sw = new StreamWriter(kscryptfilenanecnam, append: true, encoding: Encoding.GetEncoding("ISO-8859-15"));
                                    lof_sw.Add(kscryptfilenanecnam, sw);
                                    sw.WriteLine(toget);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The key serves as the id and is sliced by position. Characters 2-5 become year, 6-7
        /// period, 8-16 finess, and everything from 17 on becomes uid; characters 0-1 are kept only
        /// inside id. A key shorter than 17 characters throws, and a reused key violates the id
        /// primary key. The row gets verifstatus 1 and recordtype S, which OkRecordsSetNotEmpty and
        /// RemoveFromDbByRecordType select on.
        /// </summary>
        public async Task SaveToDb(string key, string zipfilename)
        {
            using (var connection = new SqliteConnection(dbFilePath))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "INSERT INTO data (id,finess,year,period,recordtype,sequence,data,verifstatus,uid) VALUES (@id,@finess,@year,@period,@recordtype,@sequence,'{}',1,@uid)";
                    command.Parameters.AddWithValue("@id", key);
                    command.Parameters.AddWithValue("@year", key.Substring(2, 4));
                    command.Parameters.AddWithValue("@period", key.Substring(6, 2));
                    command.Parameters.AddWithValue("@recordtype", "S");
                    command.Parameters.AddWithValue("@finess", key.Substring(8, 9));
                    command.Parameters.AddWithValue("@uid", key.Substring(17));
                    // The sequence column receives the compressed UTF-8 bytes of the zipfilename
                    // string itself. SaveRsfOqnToFile later decompresses this value and parses it
                    // as a fixed-width record.
                    command.Parameters.AddWithValue("@sequence", DataCompress.Compress(Encoding.UTF8.GetBytes(zipfilename)));
                    await command.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Drops refdata and refstatus in both files; because the same names exist in each store on
        /// different tables, both connections are needed. IF EXISTS lets it run even when
        /// CreateIndexes has never run, and CreateIndexes can rebuild the indexes afterwards.
        /// </summary>
        public async Task RazIndexes()
        {
            using (var connection = new SqliteConnection(dbFilePath))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = CreateTableCommand("DROP INDEX IF EXISTS refdata");
                    await command.ExecuteNonQueryAsync();
                    command.CommandText = CreateTableCommand("DROP INDEX IF EXISTS refstatus");
                    await command.ExecuteNonQueryAsync();
                }
            }
            using (var connection = new SqliteConnection(dbFileName))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = CreateTableCommand("DROP INDEX IF EXISTS refdata");
                    await command.ExecuteNonQueryAsync();
                    command.CommandText = CreateTableCommand("DROP INDEX IF EXISTS refstatus");
                    await command.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// In the data store, refdata covers the year, period and finess filter used by
        /// SaveRsfOqnToFile. In the verification store, refdata covers description and seq, and
        /// refstatus covers error, critic and rowno. IF NOT EXISTS turns repeated calls into
        /// no-ops.
        /// </summary>
        public async Task CreateIndexes()
        {
            logger.LogInformation("Insert record index");
            using (var connection = new SqliteConnection(dbFilePath))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = CreateTableCommand("CREATE INDEX IF NOT EXISTS refdata ON data (year,period,finess);");
                    await command.ExecuteNonQueryAsync();
                    command.CommandText = CreateTableCommand("CREATE INDEX IF NOT EXISTS refstatus ON status (rowno);");
                    await command.ExecuteNonQueryAsync();
                }
            }
            logger.LogInformation("Insert error index");
            using (var connection = new SqliteConnection(dbFileName))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = CreateTableCommand("CREATE INDEX IF NOT EXISTS refdata ON status (description ASC,seq ASC);");
                    await command.ExecuteNonQueryAsync();
                    command.CommandText = CreateTableCommand("CREATE INDEX IF NOT EXISTS refstatus ON status (error ASC, critic ASC, rowno ASC);");
                    await command.ExecuteNonQueryAsync();
                }
            }
            logger.LogInformation("Insert error index end");
        }

        /// <summary>
        /// Drains cb into the verification status table inside one transaction. It uses a single
        /// command whose 28 parameters are bound once and reassigned for each row. Unless forced is
        /// true, at most 1000 items are inserted per call, and the rest stay in cb for a later
        /// call. nbRec only affects the timing log.
        /// </summary>
        public async Task SaveVerifStatusToDb(ConcurrentBag<VerifStatus> cb, long nbRec = 0, bool forced = false)
        {
            using (var connection = new SqliteConnection(dbFileName))
            {
                // Starts false and is set inside the block below, so the parameters are added to
                // the command exactly once.
                var boolparams = false;
                await connection.OpenAsync();
                // A single transaction covers the whole batch, so SQLite commits once rather than
                // once per insert. Disposing the transaction without Commit, as happens on an
                // exception, rolls back the whole batch.
                using (var transaction = connection.BeginTransaction())
                {
                    using (var command = connection.CreateCommand())
                    {
                        var cle = new SqliteParameter { ParameterName = "@cle" };
                        var sev = new SqliteParameter { ParameterName = "@sev" };
                        var actionprecon = new SqliteParameter { ParameterName = "@actionprecon" };
                        var contact = new SqliteParameter { ParameterName = "@contact" };
                        var path = new SqliteParameter { ParameterName = "@path" };
                        var finess = new SqliteParameter { ParameterName = "@finess" };
                        var idperiode = new SqliteParameter { ParameterName = "@idperiode" };
                        var uid = new SqliteParameter { ParameterName = "@uid" };
                        var processtype = new SqliteParameter { ParameterName = "@processtype" };
                        var hatuid = new SqliteParameter { ParameterName = "@hatuid" };
                        var domaine = new SqliteParameter { ParameterName = "@domaine" };
                        var pb = new SqliteParameter { ParameterName = "@pb" };
                        var rapportverif = new SqliteParameter { ParameterName = "@rapportverif" };
                        var verificateur = new SqliteParameter { ParameterName = "@verificateur" };
                        var error = new SqliteParameter { ParameterName = "@error" };
                        var critic = new SqliteParameter { ParameterName = "@critic" };
                        var rowno = new SqliteParameter { ParameterName = "@rowno" };
                        var root = new SqliteParameter { ParameterName = "@root" };
                        var champ = new SqliteParameter { ParameterName = "@champ" };
                        var champprevu = new SqliteParameter { ParameterName = "@champprevu" };
                        var champpresent = new SqliteParameter { ParameterName = "@champpresent" };
                        var description = new SqliteParameter { ParameterName = "@description" };
                        var erreurtype = new SqliteParameter { ParameterName = "@erreurtype" };
                        var slib = new SqliteParameter { ParameterName = "@slib" };
                        var seq = new SqliteParameter { ParameterName = "@seq" };
                        var saseq = new SqliteParameter { ParameterName = "@saseq" };
                        var growno = new SqliteParameter { ParameterName = "@growno" };
                        var erreurtypeorig = new SqliteParameter { ParameterName = "@erreurtypeorig" };
                        // i counts the items taken from cb, including the one put back when the
                        // limit is reached.
                        int i = 0;
                        var sw = new System.Diagnostics.Stopwatch();
                        sw.Start();
                        if (!boolparams)
                        {
                            command.CommandText = "INSERT INTO status (error,critic,rowno,root,champ,champprevu,champpresent,erreurtype,description,slib,seq,cle,sev,path,finess,idperiode,uid,processtype,hatuid,domaine,pb,actionprecon,contact,rapportverif,verificateur,saseq,growno,erreurtypeorig) "
                                                 + "VALUES (@error,@critic,@rowno,@root,@champ,@champprevu,@champpresent,@erreurtype,@description,@slib,@seq,@cle,@sev,@path,@finess,@idperiode,@uid,@processtype,@hatuid,@domaine,@pb,@actionprecon,@contact,@rapportverif,@verificateur,@saseq,@growno,@erreurtypeorig)";
                            cle.DbType = System.Data.DbType.String;
                            sev.DbType = System.Data.DbType.String;
                            actionprecon.DbType = System.Data.DbType.Boolean;
                            contact.DbType = System.Data.DbType.String;
                            path.DbType = System.Data.DbType.String;
                            finess.DbType = System.Data.DbType.String;
                            idperiode.DbType = System.Data.DbType.String;
                            uid.DbType = System.Data.DbType.String;
                            processtype.DbType = System.Data.DbType.String;
                            hatuid.DbType = System.Data.DbType.String;
                            domaine.DbType = System.Data.DbType.String;
                            pb.DbType = System.Data.DbType.String;
                            rapportverif.DbType = System.Data.DbType.String;
                            verificateur.DbType = System.Data.DbType.String;
                            error.DbType = System.Data.DbType.Boolean;
                            critic.DbType = System.Data.DbType.Boolean;
                            rowno.DbType = System.Data.DbType.String;
                            root.DbType = System.Data.DbType.String;
                            champ.DbType = System.Data.DbType.String;
                            champprevu.DbType = System.Data.DbType.String;
                            champpresent.DbType = System.Data.DbType.String;
                            description.DbType = System.Data.DbType.String;
                            erreurtype.DbType = System.Data.DbType.String;
                            slib.DbType = System.Data.DbType.String;
                            seq.DbType = System.Data.DbType.String;
                            saseq.DbType = System.Data.DbType.String;
                            growno.DbType = System.Data.DbType.String;
                            erreurtypeorig.DbType = System.Data.DbType.String;
                            command.Parameters.Add(cle);
                            command.Parameters.Add(sev);
                            command.Parameters.Add(actionprecon);
                            command.Parameters.Add(contact);
                            command.Parameters.Add(path);
                            command.Parameters.Add(finess);
                            command.Parameters.Add(idperiode);
                            command.Parameters.Add(uid);
                            command.Parameters.Add(processtype);
                            command.Parameters.Add(hatuid);
                            command.Parameters.Add(domaine);
                            command.Parameters.Add(pb);
                            command.Parameters.Add(rapportverif);
                            command.Parameters.Add(verificateur);
                            command.Parameters.Add(error);
                            command.Parameters.Add(critic);
                            command.Parameters.Add(rowno);
                            command.Parameters.Add(root);
                            command.Parameters.Add(champ);
                            command.Parameters.Add(champprevu);
                            command.Parameters.Add(champpresent);
                            command.Parameters.Add(description);
                            command.Parameters.Add(erreurtype);
                            command.Parameters.Add(slib);
                            command.Parameters.Add(seq);
                            command.Parameters.Add(saseq);
                            command.Parameters.Add(growno);
                            command.Parameters.Add(erreurtypeorig);
                            boolparams = true;
                        }
                        // TryTake returns false once the bag is empty, which ends the loop.
                        // ConcurrentBag keeps no order, so which items fall into a given batch is
                        // unspecified.
                        while (cb.TryTake(out var value))
                        {
                            i++;
                            if (i > 1000 && forced == false)
                            {
                                // With forced false, items 1 to 1000 are inserted. The 1001st is
                                // added back to cb so it is not lost, and the loop stops.
                                cb.Add(value);
                                break;
                            }
                            else
                            {
                                // DBNull.Value.ToString() is the empty string, so a null field is
                                // stored as empty text rather than SQL NULL. This lets the readers
                                // in this class fetch these columns with GetString.
                                cle.Value = value.cle ?? DBNull.Value.ToString();
                                sev.Value = value.sev ?? DBNull.Value.ToString();
                                actionprecon.Value = value.actionprecon ?? DBNull.Value.ToString();
                                contact.Value = value.contact ?? DBNull.Value.ToString();
                                path.Value = value.path ?? DBNull.Value.ToString();
                                finess.Value = value.finess ?? DBNull.Value.ToString();
                                idperiode.Value = value.idperiode ?? DBNull.Value.ToString();
                                uid.Value = value.uid ?? DBNull.Value.ToString();
                                processtype.Value = value.processtype ?? DBNull.Value.ToString();
                                hatuid.Value = value.hatuid ?? DBNull.Value.ToString();
                                domaine.Value = value.domaine ?? DBNull.Value.ToString();
                                pb.Value = value.pb ?? DBNull.Value.ToString();
                                rapportverif.Value = value.rapportverif ?? DBNull.Value.ToString();
                                verificateur.Value = value.verificateur ?? DBNull.Value.ToString();
                                error.Value = value.error ?? DBNull.Value.ToString();
                                critic.Value = value.critic ?? DBNull.Value.ToString();
                                rowno.Value = value.rowno ?? DBNull.Value.ToString();
                                root.Value = value.root ?? DBNull.Value.ToString();
                                champ.Value = value.champ ?? DBNull.Value.ToString();
                                champprevu.Value = value.champprevu ?? DBNull.Value.ToString();
                                champpresent.Value = value.champpresent ?? DBNull.Value.ToString();
                                description.Value = value.description ?? DBNull.Value.ToString();
                                erreurtype.Value = value.erreurtype ?? DBNull.Value.ToString();
                                slib.Value = value.slib ?? DBNull.Value.ToString();
                                seq.Value = value.seq ?? DBNull.Value.ToString();
                                saseq.Value = value.saseq ?? DBNull.Value.ToString();
                                growno.Value = value.growno ?? DBNull.Value.ToString();
                                erreurtypeorig.Value = value.erreurtypeorig ?? DBNull.Value.ToString();
                                command.ExecuteNonQuery();
                            }
                        }
                        // Commit runs after the loop, whether it ended on an empty bag or on the
                        // 1000-item limit.
                        transaction.Commit();
                        sw.Stop();
                        logger.LogInformation(string.Concat("Status Entries inserted", " : ", i.ToString()));
                        logger.LogInformation(string.Concat("Insert in DB :", sw.Elapsed));
                        if (nbRec > 0)
                        {
                            // The elapsed time is formatted to hours, minutes, seconds and
                            // milliseconds and then parsed back, which drops sub-millisecond parts
                            // before the division by nbRec. For example, 2.5 seconds over 1000
                            // records logs 2500 / 1000 = 2.5 ms per record, rounded to 2 decimals.
                            logger.LogInformation(string.Concat("Insert in DB by record : ", Math.Round((TimeSpan.ParseExact(sw.Elapsed.ToString("hh\\:mm\\:ss\\:fff"), @"hh\:mm\:ss\:fff", null).TotalMilliseconds / (double)nbRec), 2).ToString()));
                        }
                        else
                        {
                            logger.LogInformation(string.Concat("Insert in DB total"));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when at least one data row of run key has verifstatus 1, which every row
        /// written by SaveToDb has. The count runs synchronously through ExecuteScalar even though
        /// the method is async.
        /// </summary>
        public async Task<bool> OkRecordsSetNotEmpty(string key)
        {
            long nbrec = 0;
            using (var connection = new SqliteConnection(dbFilePath))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT count(*) as countrecords FROM data WHERE uid = @set_ID AND verifstatus=1";
                    command.Parameters.AddWithValue("@set_ID", key);
                    nbrec = Convert.ToInt64(command.ExecuteScalar());
                }
            }
            return nbrec > 0;
        }

        /// <summary>
        /// Streams one semicolon-joined line of 16 columns for each AU or BO status row of run key.
        /// The order is error descending, then verificateur, critic descending, sev, description
        /// and rowno. The connection stays open until the consumer finishes the enumeration or
        /// disposes it.
        /// </summary>
        public async IAsyncEnumerable<string> GetVerifStatusList(string key)
        {
            using (var connection = new SqliteConnection(dbFileName))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT error,critic,rowno,root,champ,erreurtype,sev,path,finess,idperiode,uid,hatuid,description,slib,verificateur,seq FROM status WHERE (Path == 'AU' OR Path == 'BO')  and uid = @uid ORDER BY error DESC, verificateur, critic DESC, sev, description, rowno";
                    command.Parameters.AddWithValue("@uid", key);
                    var reader = await command.ExecuteReaderAsync();
                    while (reader.Read())
                    {
                        // Fields are joined in SELECT order with no quoting, so the positions of
                        // the 16 values are fixed by the column list above.
                        yield return reader.GetString(0) + ";" + reader.GetString(1) + ";" + reader.GetString(2) + ";" + reader.GetString(3) + ";" + reader.GetString(4) + ";" + reader.GetString(5) + ";" + reader.GetString(6) + ";" + reader.GetString(7) + ";" + reader.GetString(8) + ";" + reader.GetString(9) + ";" + reader.GetString(10) + ";" + reader.GetString(11) + ";" + reader.GetString(12) + ";" + reader.GetString(13) + ";" + reader.GetString(14) + ";" + reader.GetString(15);
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites filename with a header line, followed by the run's AU and BO status rows in
        /// the same order GetVerifStatusList uses. The data lines therefore number exactly what
        /// CountVerifStatus returns for the same key.
        /// </summary>
        public async Task CreateLogFromVerifStatus(string key, string filename)
        {
            // append: false replaces any earlier log. The ISO-8859-15 encoding needs the same
            // code-pages registration as the writers in SaveRsfOqnToFile.
            StreamWriter sw = new StreamWriter(filename, append: false, encoding: Encoding.GetEncoding("ISO-8859-15"));
            using (var connection = new SqliteConnection(dbFileName))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    // The status table keeps no fee column, so honor is written empty; the run's rows
                    // are those whose uid is key.
                    command.CommandText = "SELECT finess,'' AS honor,seq,error,critic,rowno,root,champ,erreurtype,description,slib  FROM status WHERE (path == 'AU' OR Path == 'BO') AND uid = @set_ID ORDER BY error DESC, verificateur, critic DESC, sev, description, rowno";
                    command.Parameters.AddWithValue("@set_ID", key);
                    using (var reader = await command.ExecuteReaderAsync())
                    {
                        // GetName works before Read, so the header is written from the column
                        // names even when the run has no status rows.
                        sw.WriteLine(reader.GetName(0) + ";" +
                                     reader.GetName(1) + ";" +
                                     reader.GetName(2) + ";" +
                                     reader.GetName(3) + ";" +
                                     reader.GetName(4) + ";" +
                                     reader.GetName(5) + ";" +
                                     reader.GetName(6) + ";" +
                                     reader.GetName(7) + ";" +
                                     reader.GetName(8) + ";" +
                                     reader.GetName(9) + ";" +
                                     reader.GetName(10));

                        while (reader.Read())
                        {
                            sw.WriteLine(reader.GetString(0) + ";" +
                                         reader.GetString(1) + ";" +
                                         reader.GetString(2) + ";" +
                                         reader.GetString(3) + ";" +
                                         reader.GetString(4) + ";" +
                                         reader.GetString(5) + ";" +
                                         reader.GetString(6) + ";" +
                                         reader.GetString(7) + ";" +
                                         reader.GetString(8) + ";" +
                                         reader.GetString(9) + ";" +
                                         reader.GetString(10));
                        }
                    }
                }
            }
            if (sw != null)
            {
                // Close flushes the buffered lines to the file.
                sw.Close();
            }
        }

        /// <summary>
        /// Counts the errors of run uid by type, description and sequence, passes the counts to
        /// Compteurs, and then feeds each matching data row into the counters.
        /// </summary>
        public async Task CreateDataCounterFromVerifStatus(string hatuid, string uid, string champs, string processType, string finess, string idperiode, string resFileCounter)
        {
            // Each entry joins a count, erreurtype, description and seq with tabs. There is one
            // entry per distinct triple, and only rows whose error equals 1 are counted. Four such
            // rows sharing one triple give a single entry starting with "4".
            List<string> lstatus = new List<string>();
            using (var connection = new SqliteConnection(dbFileName))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT count(*) as nberror, erreurtype,description,seq FROM status WHERE (Path == 'AU' OR Path == 'BO') AND error == 1 AND uid = @uid GROUP BY erreurtype,description,seq ORDER BY erreurtype,description,seq";
                    command.Parameters.AddWithValue("@uid", uid);
                    using (var reader = await command.ExecuteReaderAsync())
                    {
                        while (reader.Read())
                        {
                            // Column 0 holds the integer from count(*); GetString returns its text
                            // form, so the count enters the tab-joined string as digits.
                            lstatus.Add(reader.GetString(0) + "\t" + reader.GetString(1) + "\t" + reader.GetString(2) + "\t" + reader.GetString(3));
                        }
                    }
                }
            }
            // Compteurs receives the error list along with the run's identifiers. Of its six out
            // values, only Etablissement and PERIODE are used below.
            var counters = Compteurs(champs, processType, finess, idperiode, resFileCounter, lstatus, hatuid, uid, out var REF_IdHatUid, out var Etablissement, out _, out var PERIODE, out _, out _);
            using (var connection = new SqliteConnection(dbFilePath))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT finess,rum_deb,rum_fin,ghm,ghs,surfacturee FROM data WHERE (Path == 'RS' OR Path == 'RDS') AND uid = @uid";
                    command.Parameters.AddWithValue("@uid", uid);
                    using (var reader = await command.ExecuteReaderAsync())
                    {
                        while (reader.Read())
                        {
                            // The finess argument is passed for every row, not the row's own
                            // finess column. rum_deb and rum_fin are read as dates, and ghm, ghs
                            // and surfacturee as text.
                            RecordsVerifStatusCounter(finess, reader.GetDateTime(1), reader.GetDateTime(2), reader.GetString(3), reader.GetString(4), reader.GetString(5), Etablissement, PERIODE, counters);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same filter as GetVerifStatusList and CreateLogFromVerifStatus, so the result
        /// equals the number of rows they output for key, header excluded.
        /// </summary>
        public async Task<long> CountVerifStatus(string key)
        {
            long nbrec = 0;
            using (var connection = new SqliteConnection(dbFileName))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT count(*) as countcls FROM status WHERE (Path == 'AU' OR Path == 'BO')  AND uid = @set_ID";
                    command.Parameters.AddWithValue("@set_ID", key);
                    nbrec = Convert.ToInt64(command.ExecuteScalar());
                }
            }
            return nbrec;
        }

        /// <summary>
        /// Deletes the single data row whose id equals key, as stored by SaveToDb. The run's status
        /// rows in the verification store are kept.
        /// </summary>
        public async Task RemoveFromDb(string key)
        {
            using (var connection = new SqliteConnection(dbFilePath))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = CreateTableCommand("DELETE FROM data WHERE id=@id");
                    command.Parameters.AddWithValue("@id", key);
                    await command.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Empties the data table and the verification status table. The tables, their indexes and
        /// the data store's own status table stay in place, so the stores can be reused without
        /// calling InitDb again.
        /// </summary>
        public async Task RemoveFromDb()
        {
            using (var connection = new SqliteConnection(dbFilePath))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = CreateTableCommand("DELETE FROM data");
                    await command.ExecuteNonQueryAsync();
                }
            }
            using (var connection = new SqliteConnection(dbFileName))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = CreateTableCommand("DELETE FROM status");
                    await command.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Deletes data rows by recordtype. SaveToDb always writes S, so passing S removes every
        /// row that SaveToDb inserted.
        /// </summary>
        public async Task RemoveFromDbByRecordType(string recordtype)
        {
            using (var connection = new SqliteConnection(dbFilePath))
            {
                await connection.OpenAsync();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = CreateTableCommand("DELETE FROM data WHERE recordtype = @recordtype");
                    command.Parameters.AddWithValue("@recordtype", recordtype);
                    await command.ExecuteNonQueryAsync();
                }
            }
        }
    }
}

#pragma warning disable SA1601, SA1600, SA1507, SA1516, SA1507, SA1513, SA1602, SA1649, SA1503, SA1634, SA1635
namespace Quatevia.Druides.MiWig.FichSupOqn.Utils
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Threading.Tasks;

    using Microsoft.Data.Sqlite;
    using Microsoft.Extensions.Logging;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    using SharedCommon;

    /// <summary>
    /// A class to handle data stored on a local sqlite file.
    /// </summary>
    public sealed class DruidesLocalDb
    {
        /// <summary>
        /// Receives each caught exception's message and stack trace before the exception is
        /// rethrown.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Path of the file that holds the druides and items tables; InitDb sets it, so InitDb must
        /// run before any other method.
        /// </summary>
        private string _dbpath = null!;
        /// <summary>
        /// Path of the second file, whose own druides table holds stored files; InitDb also sets
        /// this one.
        /// </summary>
        private string _itemspath = null!;

        /// <summary>
        /// Initializes a new instance of the <see cref="DruidesLocalDb"/> class.
        /// </summary>
        /// <param name="log">The log.</param>
        public DruidesLocalDb(ILogger<DruidesLocalDb> log) => _logger = log;

        /// <summary>
        /// Inits the database.
        /// </summary>
        /// <param name="tmpdir">The tmpdir.</param>
        public async Task InitDb(string tmpdir = "/tmp/data")
        {
            try
            {
                // CreateDirectory also creates any missing parent folders, so the connections
                // below can create their files; the default is /tmp/data.
                if (!Directory.Exists(tmpdir))
                    Directory.CreateDirectory(tmpdir);
                // Both file names are fixed, so two instances given the same tmpdir share the same
                // files and the same rows.
                _itemspath = Path.Combine(tmpdir, "SejLocalDb.db");
                _dbpath = Path.Combine(tmpdir, "__items__.db");
                // Mode=ReadWriteCreate creates the file on first use; full sync and a persisted
                // journal keep this file's writes durable, unlike the second file below.
                using (var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate"))
                {
                    connection.Open();
                    using var command = connection.CreateCommand();
                    command.CommandText = "pragma synchronous = full;";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    command.CommandText = "pragma journal_mode = persist;";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    command.CommandText = "pragma temp_store = memory;";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    // SQLite applies a new auto_vacuum mode only to a file with no tables yet, or
                    // after a VACUUM; the RemoveFromDb call below runs a VACUUM.
                    command.CommandText = "pragma auto_vacuum = 1;";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    // Tables the queries of this class read and write in this file.
                    command.CommandText = "CREATE TABLE IF NOT EXISTS druides (key TEXT, uid TEXT, recordtype TEXT, record BLOB)";
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    // items keeps one row per VerifStatus with its full JSON, while druides keeps
                    // only the data line of correct ones; SaveVerifStatusToDb fills both.
                    command.CommandText = "CREATE TABLE IF NOT EXISTS items (key TEXT, uidTraitement TEXT, uidDossier TEXT, type TEXT, json BLOB, data BLOB, isok BOOLEAN)";
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    connection.Close();
                }

                // Only items is emptied; rows already in druides are kept, so counts and exports
                // by uid also see rows from earlier runs that used the same uid.
                await RemoveFromDb().ConfigureAwait(false);

                using (var connection = new SqliteConnection($"Data Source={_itemspath};Mode=ReadWriteCreate"))
                {
                    connection.Open();
                    using var command = connection.CreateCommand();
                    // With sync and the rollback journal both off, writes to this file are faster,
                    // but a crash or power loss during a write can corrupt it.
                    command.CommandText = "pragma synchronous = off;";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    command.CommandText = "pragma journal_mode = off;";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    command.CommandText = "pragma temp_store = memory;";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    // Allows memory-mapped I/O up to this many bytes; SQLite lowers a larger value
                    // to its own compile-time ceiling.
                    command.CommandText = "pragma mmap_size = 30000000000;";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    command.CommandText = "pragma auto_vacuum = 1;";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    // Stored files (SaveToDbLite): key, two fillers, then the file in "json".
                    command.CommandText = "CREATE TABLE IF NOT EXISTS druides (key TEXT, status TEXT, flags BLOB, json BLOB)";
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    connection.Close();
                }
            }
            catch (Exception e)
            {
                // Logs, then rethrows with the original stack trace; every method here that has a
                // try block ends with this same pattern.
                _logger.LogError("**********Exception********** : " + e.Message + "\n" + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Saves to file.
        /// </summary>
        /// <param name="sw">The sw.</param>
        /// <param name="uid">The uid.</param>
        /// <param name="recordtype">The recordtype.</param>
        public async Task SaveToFile(StreamWriter sw, string uid, string recordtype)
        {
            try
            {
                // Each call opens its own connection rather than sharing one with the other
                // methods.
                using var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate");
                connection.Open();
                using var command = connection.CreateCommand();
                UTF8Encoding RR = new UTF8Encoding(false);
                command.CommandText = @"select record
FROM druides" +
                    @" where uid=$uid" +
                    @" and recordtype = $recordtype;";
                // A null uid or recordtype becomes an empty string, so the query then matches only
                // rows stored with empty text instead of failing.
                command.Parameters.AddWithValue("$uid", uid ?? string.Empty);
                command.Parameters.AddWithValue("$recordtype", recordtype ?? string.Empty);
                {
                    command.Prepare();

                    using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);
                    while (await reader.ReadAsync().ConfigureAwait(false))
                    {
                        // Each record blob is decoded as UTF-8 and written with a CRLF ending,
                        // giving one line per matching druides row. Rows come in no set order, and
                        // the writer is neither flushed nor closed here.
                        await sw.WriteAsync(RR.GetString((Byte[])reader["record"]) + "\r\n").ConfigureAwait(false);
                    }
                }
                connection.Close();
            }
            catch (Exception e)
            {
                _logger.LogError("**********Exception********** : " + e.Message + "\n" + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Saves to file.
        /// </summary>
        /// <param name="sw">The sw.</param>
        /// <param name="uid">The uid.</param>
        public async Task SaveToFile(StreamWriter sw, string uid)
        {
            try
            {
                using var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate");
                connection.Open();
                using var command = connection.CreateCommand();
                UTF8Encoding RR = new UTF8Encoding(false);
                // This is the same export as the overload above, but it covers every recordtype
                // for the uid.
                command.CommandText = @"select record
FROM druides" +
                    @" where uid=$uid;";
                command.Parameters.AddWithValue("$uid", uid ?? string.Empty);
                {
                    command.Prepare();

                    using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);
                    while (await reader.ReadAsync().ConfigureAwait(false))
                    {
                        await sw.WriteAsync(RR.GetString((Byte[])reader["record"]) + "\r\n").ConfigureAwait(false);
                    }
                }
                connection.Close();
            }
            catch (Exception e)
            {
                _logger.LogError("**********Exception********** : " + e.Message + "\n" + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Saves to database lite.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="zipfile">The input file.</param>
        public async Task SaveToDbLite(string key, string zipfile)
        {
            try
            {
                // Writes to the second file's druides table, the one with the key, status, flags
                // and json columns.
                using var connection = new SqliteConnection($"Data Source={_itemspath};Mode=ReadWriteCreate");
                connection.Open();
                using var command = connection.CreateCommand();
                // A blob cannot grow through incremental I/O, so the row is first inserted with a
                // zero-filled json of exactly the file's length and then filled. For example, a
                // 1,000-byte file gets zeroblob(1000), then all 1,000 bytes are copied in.
                command.CommandText = @"
                    INSERT INTO druides VALUES ($key,' ', zeroblob(2), zeroblob($filesize));
                    SELECT last_insert_rowid();
                ";
                // FileMode.Open throws if the file is missing, before any row is inserted.
                using var st = new FileStream(zipfile, FileMode.Open);
                command.Parameters.AddWithValue("$key", key);
                command.Parameters.AddWithValue("$filesize", st.Length);

                command.Prepare();
                // The INSERT returns no rows, so the scalar is the Int64 rowid from the SELECT,
                // which locates the new row. No transaction is used, so a failed copy leaves the
                // zero-filled row in place.
                var tmp = await command.ExecuteScalarAsync();
                var id = (long)tmp;
                // Opens the json cell of that row for writing and streams the file into it without
                // loading the whole file into memory.
                using (var writeStream = new SqliteBlob(connection, "druides", "json", id, false))
                {
                    await st.CopyToAsync(writeStream);
                }
                connection.Close();
            }
            catch (Exception e)
            {
                _logger.LogError("**********Exception********** : " + e.Message + "\n" + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Saves to database.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="zipfilename">The input file.</param>
        public async Task SaveToDb(string key, string zipfilename)
        {
            try
            {
                // Targets the second file's druides table, not the one in the first file.
                using var connection = new SqliteConnection($"Data Source={_itemspath};Mode=ReadWriteCreate");
                connection.Open();
                using var command = connection.CreateCommand();
                UTF8Encoding RR = new UTF8Encoding(false);
                command.CommandText = @"
                    INSERT INTO druides VALUES ($key, $record)
                ";
                command.Parameters.AddWithValue("$key", key);
                // The value bound here is the UTF-8 encoding of the zipfilename text itself; no
                // file is read.
                command.Parameters.AddWithValue("$record", RR.GetBytes(zipfilename));

                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                connection.Close();
            }
            catch (Exception e)
            {
                _logger.LogError("**********Exception********** : " + e.Message + "\n" + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Raz index.
        /// </summary>
        public async Task RazIndexes()
        {
            // Drops what CreateIndexes builds. Afterwards, inserts into druides no longer update
            // indexes and lookups by uid scan the table. Errors here are thrown without being
            // logged.
            using var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate");
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = @"DROP INDEX if exists DruidesIndex;";
            command.Prepare();
            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            command.CommandText = @"DROP INDEX if exists DruidesIndex2;";
            command.Prepare();
            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            connection.Close();
        }

        /// <summary>
        /// Create index.
        /// </summary>
        public async Task CreateIndexes()
        {
            using var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate");

            connection.Open();
            using var command = connection.CreateCommand();
            // Each index is dropped before it is created because these CREATE INDEX statements
            // have no IF NOT EXISTS and would fail on a second call.
            command.CommandText = @"
            DROP INDEX if exists DruidesIndex;";
            command.Prepare();
            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            // Matches the uid plus recordtype filters of SaveToFile, OkRecordsSetNotEmpty and
            // CreateDataCounterFromVerifStatus; the index on uid alone below matches the uid-only
            // queries.
            command.CommandText = @"CREATE INDEX DruidesIndex ON druides (uid, recordtype);
            ";
            command.Prepare();
            await command.ExecuteNonQueryAsync().ConfigureAwait(false);

            command.CommandText = @"
            DROP INDEX if exists DruidesIndex2;";
            command.Prepare();
            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            command.CommandText = @"CREATE INDEX DruidesIndex2 ON druides (uid);
            ";
            command.Prepare();
            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            connection.Close();
        }

        /// <summary>
        /// Drains the bag into the items and druides tables of the first file inside one
        /// transaction, reusing one prepared command whose parameter values change for each item.
        /// With forced set, the loop stops as soon as the bag is empty. Otherwise nbRec sets a
        /// minimum number of loop passes, during which items that other threads add are still
        /// picked up.
        /// </summary>
        public async Task SaveVerifStatusToDb(ConcurrentBag<VerifStatus> cb, long nbRec = 0L, bool forced = false)
        {
            try
            {
                var rr = new UTF8Encoding(false);
                using var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate");
                connection.Open();

                // Nothing is committed until the end. If any insert throws, disposing the
                // uncommitted transaction rolls the whole batch back, and items already taken from
                // the bag are not put back.
                using var tr = connection.BeginTransaction();

                using var command = connection.CreateCommand();
                long cpt = 0L;

                command.CommandText = @"INSERT INTO items VALUES ($key, $uidTraitement, $uidDossier, $type, $json, $data, $isok)"
                    // A correct record's line joins the run's set (its uid and type) that OkRecordsSetNotEmpty and
                    // SaveToFile read.
                    + @"; INSERT INTO druides (key, uid, recordtype, record) SELECT $key, $uidTraitement, $type, $data WHERE $isok;";
                // Parameters are created once and bound to the command before Prepare; the loops
                // below change only their Value, so the statement is compiled once for all items.
                var key = new SqliteParameter("$key", DbType.String);
                var uidTraitement = new SqliteParameter("$uidTraitement", DbType.String);
                var uidDossier = new SqliteParameter("$uidDossier", DbType.String);
                var type = new SqliteParameter("$type", DbType.String);
                var json = new SqliteParameter("$json", DbType.Binary);
                var data = new SqliteParameter("$data", DbType.Binary);
                var isok = new SqliteParameter("$isok", DbType.Boolean);
                command.Parameters.Add(key);
                command.Parameters.Add(uidTraitement);
                command.Parameters.Add(uidDossier);
                command.Parameters.Add(type);
                command.Parameters.Add(json);
                command.Parameters.Add(data);
                command.Parameters.Add(isok);
                command.Prepare();
                if (forced)
                {
                    while (!cb.IsEmpty)
                    {
                        if (cb.TryTake(out var t))
                        {
                            // The key is UidTraitement@UidDossier@UidRecord, so T1, D2 and R3 give
                            // T1@D2@R3. The uidDossier column gets T1@D2, and uidTraitement gets
                            // T1, which is also the uid under which correct rows land in druides.
                            key.Value = t.UidTraitement + "@" + t.UidDossier + "@" + t.UidRecord;
                            uidTraitement.Value = t.UidTraitement;
                            uidDossier.Value = t.UidTraitement + "@" + t.UidDossier;
                            type.Value = t.Type;
                            // The whole VerifStatus is stored as JSON so that GetVerifStatusList
                            // can read it back as VerifStatusLight.
                            json.Value = rr.GetBytes(JsonConvert.SerializeObject(t));
                            // Only the first element of Data is kept, as UTF-8. A null Data is
                            // stored as an empty blob rather than NULL, so SaveToFile's byte cast
                            // still works on such rows.
                            data.Value = t.Data != null ? rr.GetBytes(t.Data[0]) : rr.GetBytes(string.Empty);
                            // This boolean fills the isok column and also gates the second INSERT,
                            // so only correct records reach druides.
                            isok.Value = t.IsItOK;
                            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        }
                    }
                }
                else
                {

                    // cpt counts passes, not items. With nbRec 3 and an empty bag, the loop makes
                    // three passes and takes nothing. With five items and nbRec 3, it goes on
                    // until all five are taken. Passes that find no item do not wait.
                    while (!cb.IsEmpty || cpt < nbRec)
                    {
                        cpt++;
                        if (cb.TryTake(out var t))
                        {
                            key.Value = t.UidTraitement + "@" + t.UidDossier + "@" + t.UidRecord;
                            uidTraitement.Value = t.UidTraitement;
                            uidDossier.Value = t.UidTraitement + "@" + t.UidDossier;
                            type.Value = t.Type;
                            json.Value = rr.GetBytes(JsonConvert.SerializeObject(t));
                            data.Value = t.Data != null ? rr.GetBytes(t.Data[0]) : rr.GetBytes(string.Empty);
                            isok.Value = t.IsItOK;
                            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        }
                    }
                }

                key = null;
                uidTraitement = null;
                uidDossier = null;
                type = null;
                json = null;
                data = null;
                isok = null;
                command.Dispose();
                // Commit writes every row of the batch at once.
                tr.Commit();
                connection.Close();
                rr = null;
            }
            catch (Exception e)
            {
                _logger.LogError("**********Exception********** : " + e.Message + "\n" + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Streams the stored JSON of every items row for a uidTraitement, deserialized as
        /// VerifStatusLight. The connection and reader stay open while the caller enumerates and
        /// are released when enumeration ends or the enumerator is disposed.
        /// </summary>
        public async IAsyncEnumerable<VerifStatusLight> GetVerifStatusList(string key)
        {
            var rr = new UTF8Encoding(false);
            using var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate");
            connection.Open();

            using var command = connection.CreateCommand();

            command.CommandText = "SELECT json FROM items where uidTraitement = $key;";
            command.Parameters.AddWithValue("$key", key ?? string.Empty);
            command.Prepare();
            using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);
            {
                // The reader is enumerated synchronously as IDataRecord, so each row read blocks
                // the calling thread even though the method is async.
                foreach (IDataRecord x in reader)
                {
                    // The bytes are UTF-8 JSON of a full VerifStatus; Newtonsoft fills only the
                    // properties that VerifStatusLight declares and by default ignores the rest.
                    yield return JsonConvert.DeserializeObject<VerifStatusLight>(rr.GetString((byte[])x["json"]) ?? string.Empty);
                }
            }
            connection.Close();
            rr = null;
        }

        /// <summary>
        /// Writes a JSON array with one DataCounter for each druides row in the first file that has
        /// this uid and recordtype 8477, taking the row's key as the counter. It then copies the
        /// result file to resFileCounter.
        /// </summary>
        public async Task CreateDataCounterFromVerifStatus(string uid, string champs, string processType, string idfichsup, string finess, string idperiode, string resFileCounter)
        {
            try
            {
                var jsonSerializer = new JsonSerializer();
                var encoding = new UTF8Encoding(false);
                jsonSerializer.Converters.Add(new JavaScriptDateTimeConverter());
                jsonSerializer.NullValueHandling = NullValueHandling.Ignore;
                // The directory is built from champs, processType and uid under the system temp
                // path but is not created here, so it must already exist or the StreamWriter
                // throws.
                var tmpdir = Path.Combine(Path.GetTempPath(), "Druides", champs, processType, uid);
                // The name joins finess, idperiode with FID replaced by an underscore, idfichsup
                // and uid, separated by underscores. For example, finess A, idperiode P1FIDX,
                // idfichsup F and uid U give A_P1_X_F_U.txt. The StreamWriter below rebuilds the
                // same path.
                var resFile = Path.Combine(tmpdir, finess + "_" + idperiode.Replace("FID", "_") + "_" +
                                                   idfichsup + "_" +
                                                   uid + ".txt");
                // append false overwrites any earlier file with that name; the text is UTF-8
                // without a BOM.
                using (var streamWriter = new StreamWriter(Path.Combine(tmpdir,
                    finess + "_" + idperiode.Replace("FID",
                        "_") + "_" + idfichsup + "_" + uid + ".txt"), false, encoding))
                {
                    // JsonTextWriter closes its output by default, so closing it at the end also
                    // closes the StreamWriter, which the using block then disposes again.
                    var jsonTextWriter = new JsonTextWriter(streamWriter);
                    await jsonTextWriter.WriteStartArrayAsync().ConfigureAwait(false);
                    using var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate");
                    connection.Open();
                    using var command = connection.CreateCommand();
                    command.CommandText = @"select *
FROM druides" +
                            @" where uid=$uid and recordtype = '8477';";
                    command.Parameters.AddWithValue("$uid", uid ?? string.Empty);
                    command.Prepare();
                    using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        while (reader.Read())
                        {
                            // Given the query, recordtype is 8477 here; the counter is the key
                            // column, which SaveVerifStatusToDb built as
                            // UidTraitement@UidDossier@UidRecord.
                            var obj = new DataCounter
                            {
                                recordtype = reader["recordtype"].ToString(),
                                counter = reader["key"].ToString()
                            };
                            jsonSerializer.Serialize(jsonTextWriter, obj);
                        }
                    }

                    connection.Close();
                    await jsonTextWriter.WriteEndArrayAsync().ConfigureAwait(false);
                    await jsonTextWriter.FlushAsync().ConfigureAwait(false);
                    await jsonTextWriter.CloseAsync().ConfigureAwait(false);
                }

                // The copy runs after the using block, so the text is already flushed and the file
                // closed; File.Copy without overwrite throws if resFileCounter already exists.
                System.IO.File.Copy(resFile, resFileCounter);
                jsonSerializer = null;
                resFile = null;
            }
            catch (Exception e)
            {
                _logger.LogError("**********Exception********** : " + e.Message + "\n" + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Counts the druides rows for the uid. SaveVerifStatusToDb fills druides only with correct
        /// records, and RemoveFromDb leaves druides untouched.
        /// </summary>
        public async Task<long> CountVerifStatus(string key)
        {
            try
            {
                long result = 0L;
                {
                    using var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate");
                    connection.Open();
                    var command = connection.CreateCommand();

                    command.CommandText = @"SELECT COUNT(*) FROM druides where uid = $key;";
                    command.Parameters.AddWithValue("$key", key ?? string.Empty);
                    command.Prepare();
                    result = (long)await command.ExecuteScalarAsync().ConfigureAwait(false);
                    command.Dispose();

                    connection.Close();
                }

                return result;
            }
            catch (Exception e)
            {
                _logger.LogError("**********Exception********** : " + e.Message + "\n" + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Removes from database.
        /// </summary>
        /// <param name="key">The key.</param>
        public async Task RemoveFromDb(string key)
        {
            try
            {
                {
                    using var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate");
                    connection.Open();
                    var command = connection.CreateCommand();

                    // Only the items rows for this uidTraitement are removed; druides rows with
                    // that uid stay, so the counts and exports still find them.
                    command.CommandText = @"DELETE FROM items where uidTraitement = $key;";
                    command.Parameters.AddWithValue("$key", key ?? string.Empty);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    command.Dispose();
                    command = connection.CreateCommand();

                    // VACUUM rewrites the whole file to give freed pages back to the disk, so its
                    // cost grows with file size. It cannot run inside a transaction, and none is
                    // open here.
                    command.CommandText = "VACUUM";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    command.Dispose();
                    connection.Close();
                }
            }
            catch (Exception e)
            {
                _logger.LogError("**********Exception********** : " + e.Message + "\n" + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Empties items for every run and vacuums the file; InitDb calls this method on each
        /// start, before the second file is set up.
        /// </summary>
        public async Task RemoveFromDb()
        {
            try
            {
                using var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate");
                connection.Open();
                var command = connection.CreateCommand();

                command.CommandText = @"delete from items;";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                command.Dispose();

                command = connection.CreateCommand();

                command.CommandText = "VACUUM";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                command.Dispose();

                connection.Close();
            }
            catch (Exception e)
            {
                _logger.LogError("**********Exception********** : " + e.Message + "\n" + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Is database record set not empty.
        /// </summary>
        /// <param name="key">The key.</param>
        public async Task<bool> OkRecordsSetNotEmpty(string key)
        {
            try
            {
                long cpt = 0L;
                {
                    using var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate");
                    connection.Open();
                    var command = connection.CreateCommand();

                    // This is the same count query as CountVerifStatus, reduced to whether any
                    // correct record exists for the uid; a null key counts rows stored with an
                    // empty uid.
                    command.CommandText = @"SELECT COUNT(*) FROM druides where uid = $key;";
                    command.Parameters.AddWithValue("$key", key ?? string.Empty);
                    command.Prepare();
                    cpt = (long)await command.ExecuteScalarAsync().ConfigureAwait(false);
                    command.Dispose();
                    connection.Close();
                }

                return cpt > 0L;
            }
            catch (Exception e)
            {
                _logger.LogError("**********Exception********** : " + e.Message + "\n" + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Is database record set not empty.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="recordtype">The recordtype.</param>
        public async Task<bool> OkRecordsSetNotEmpty(string key, string recordtype)
        {
            try
            {
                long cpt = 0L;
                {
                    using var connection = new SqliteConnection($"Data Source={_dbpath};Mode=ReadWriteCreate");
                    connection.Open();
                    var command = connection.CreateCommand();

                    // Adds recordtype to the filter, which DruidesIndex on (uid, recordtype)
                    // matches once CreateIndexes has run.
                    command.CommandText = @"SELECT COUNT(*) FROM druides where uid = $key and recordtype = $recordtype;";
                    command.Parameters.AddWithValue("$key", key ?? string.Empty);
                    command.Parameters.AddWithValue("$recordtype", recordtype ?? string.Empty);
                    command.Prepare();
                    cpt = (long)await command.ExecuteScalarAsync().ConfigureAwait(false);
                    command.Dispose();
                    connection.Close();
                }

                return cpt > 0L;
            }
            catch (Exception e)
            {
                _logger.LogError("**********Exception********** : " + e.Message + "\n" + e.StackTrace);
                throw;
            }
        }
    }
}

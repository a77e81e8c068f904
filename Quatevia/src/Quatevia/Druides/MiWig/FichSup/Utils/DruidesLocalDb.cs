/*
 * Keeps verification results and zip payloads in two SQLite files that live in one working
 * directory. InitDb must run first, because it sets both file paths and creates the tables; every
 * other method opens a new connection from those paths. SaveVerifStatusToDb drains a ConcurrentBag
 * of VerifStatus items into rundb and, for correct items, into okrecordsset. Later calls read
 * these tables back by key: counts, JSON lists, line-per-record text output and a per-group
 * counter file. The zip methods write only to the raw file, while the index and clearing methods
 * work on the key-value file.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using SharedCommon;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.FichSup.Utils
{
    /// <summary>
    /// Holds no connection between calls; its only state is the logger and the two file paths set
    /// by InitDb. Each method opens and disposes its own SqliteConnection.
    /// </summary>
    public sealed class DruidesLocalDb
    {
        /// <summary>
        /// Logger
        /// </summary>
        private readonly ILogger _log;

        /// <summary>
        /// Nom du fichier sqlite qui va contenir les clés et valeurs
        /// </summary>
        private string _sqDbFileName;

        /// <summary>
        /// Nom du fichier sqlite qui va contenir les informations pour accéder aux informations sous 
        /// format json mises en forme
        /// </summary>
        private string _sqRawDbFileName;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="log"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DruidesLocalDb(ILogger<DruidesLocalDb> log)
        {
            // Only the logger is set here. The two database paths stay null until InitDb assigns
            // them, so InitDb has to be awaited before any other method is used.
            _log = log;
        }

        /// <summary>
        /// Création des bases sqlite
        /// </summary>
        /// <param name="tmpdir"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task InitDb(string tmpdir = "/tmp/data")
        {
            // The key-value file is set up first, then emptied of run data, then the raw file is
            // set up. Any exception is logged and rethrown, so a caller never holds a
            // half-initialised instance without knowing it.
            try
            {
                // CreateDirectory would also succeed on an existing directory. With the default
                // argument, both files land in /tmp/data.
                if (!Directory.Exists(tmpdir))
                    Directory.CreateDirectory(tmpdir);

                // The two file names are fixed, so a second InitDb on the same tmpdir reopens the
                // same files. The CREATE TABLE IF NOT EXISTS statements then leave existing tables
                // as they are.
                _sqRawDbFileName = Path.Combine(tmpdir, "monwiigrawstructdb.sqlite");
                _sqDbFileName = Path.Combine(tmpdir, "monwiigkeyvaluedb.sqlite");

                using (SqliteConnection db = new($"Data Source={_sqDbFileName}"))
                using (SqliteCommand cmd = db.CreateCommand())
                {
                    // WAL mode is stored in the database file itself. It lets the readers below
                    // run while SaveVerifStatusToDb holds its write transaction open.
                    db.Open();
                    cmd.CommandText = "PRAGMA journal_mode = 'wal'";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    // In the key-value file, rawbloblines is the table that CreateIndexes and
                    // RazIndexes work on. Its _id is AUTOINCREMENT, so deleted ids are never
                    // reused.
                    cmd.CommandText = @"
                    CREATE TABLE IF NOT EXISTS rawbloblines(
                        _id INTEGER PRIMARY KEY AUTOINCREMENT,
                        idfichier TEXT,
                        comptage TEXT,
                        occ INTEGER,
                        datas BLOB NOT NULL,
                        createddate TEXT DEFAULT CURRENT_TIMESTAMP
                    );";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    // Each zip table keeps at most one row per id. ziplength is an INTEGER column
                    // next to the BLOB, and it can be null when a writer leaves it out.
                    cmd.CommandText = @"
                    CREATE TABLE IF NOT EXISTS zipdb(
                        idfichier TEXT PRIMARY KEY,
                        ziplength INTEGER,
                        zipcontent BLOB NOT NULL
                    );";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = @"
                    CREATE TABLE IF NOT EXISTS zipmiwigdb(
                        idperiode TEXT PRIMARY KEY,
                        ziplength INTEGER,
                        zipcontent BLOB NOT NULL
                    );";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = @"
                    CREATE TABLE IF NOT EXISTS zipmonwiigdb(
                        idperiode TEXT PRIMARY KEY,
                        ziplength INTEGER,
                        zipcontent BLOB NOT NULL
                    );";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    // rundb takes one row per stored VerifStatus. Its only unique column is _id,
                    // which is never bound by the writers here, so a REPLACE into it inserts a new
                    // row each time. iscorrect defaults to 1.
                    cmd.CommandText = @"
                    CREATE TABLE IF NOT EXISTS rundb(
                        _id INTEGER PRIMARY KEY AUTOINCREMENT,
                        key TEXT,
                        keyfield TEXT,
                        keytsfield TEXT,
                        type TEXT,
                        data BLOB NOT NULL,
                        iscorrect INTEGER DEFAULT 1,
                        createddate TEXT DEFAULT CURRENT_TIMESTAMP
                    );";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    // key is the primary key, so each key holds a single itemtype.
                    cmd.CommandText = @"
                    CREATE TABLE IF NOT EXISTS resultquicktype(
                        key TEXT PRIMARY KEY,
                        itemtype TEXT
                    );";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    // Rows here are the correct records of a run, with key holding the run uid.
                    // Unlike rundb, it has no iscorrect column.
                    cmd.CommandText = @"
                    CREATE TABLE IF NOT EXISTS okrecordsset(
                        _id INTEGER PRIMARY KEY AUTOINCREMENT,
                        key TEXT,
                        keyfield TEXT,
                        keytsfield TEXT,
                        type TEXT,
                        data BLOB NOT NULL,
                        createddate TEXT DEFAULT CURRENT_TIMESTAMP
                    );";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    // This table exists only in the key-value file. The raw file has
                    // resultquickbinskey in its place.
                    cmd.CommandText = @"
                    CREATE TABLE IF NOT EXISTS resultquickuid(
                        key TEXT PRIMARY KEY,
                        itemuid TEXT
                    );";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                /// On efface la base de données contenant les données
                /// pour transformer le json
                await RemoveFromDb().ConfigureAwait(false);

                // The raw file gets the same WAL setting and the same tables as the key-value
                // file. The only difference is that it has resultquickbinskey instead of
                // resultquickuid. The clearing call above ran on the key-value file only, and only
                // after its tables existed, which its DELETE statements need.
                using (SqliteConnection dbRaw = new($"Data Source={_sqRawDbFileName}"))
                using (SqliteCommand cmdRaw = dbRaw.CreateCommand())
                {
                    dbRaw.Open();
                    cmdRaw.CommandText = "PRAGMA journal_mode = 'wal'";
                    cmdRaw.Prepare();
                    await cmdRaw.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmdRaw.CommandText = @"
                    CREATE TABLE IF NOT EXISTS rawbloblines(
                        _id INTEGER PRIMARY KEY AUTOINCREMENT,
                        idfichier TEXT,
                        comptage TEXT,
                        occ INTEGER,
                        datas BLOB NOT NULL,
                        createddate TEXT DEFAULT CURRENT_TIMESTAMP
                    );";
                    cmdRaw.Prepare();
                    await cmdRaw.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmdRaw.CommandText = @"
                    CREATE TABLE IF NOT EXISTS zipdb(
                        idfichier TEXT PRIMARY KEY,
                        ziplength INTEGER,
                        zipcontent BLOB NOT NULL
                    );";
                    cmdRaw.Prepare();
                    await cmdRaw.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmdRaw.CommandText = @"
                    CREATE TABLE IF NOT EXISTS zipmiwigdb(
                        idperiode TEXT PRIMARY KEY,
                        ziplength INTEGER,
                        zipcontent BLOB NOT NULL
                    );";
                    cmdRaw.Prepare();
                    await cmdRaw.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmdRaw.CommandText = @"
                    CREATE TABLE IF NOT EXISTS zipmonwiigdb(
                        idperiode TEXT PRIMARY KEY,
                        ziplength INTEGER,
                        zipcontent BLOB NOT NULL
                    );";
                    cmdRaw.Prepare();
                    await cmdRaw.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmdRaw.CommandText = @"
                    CREATE TABLE IF NOT EXISTS rundb(
                        _id INTEGER PRIMARY KEY AUTOINCREMENT,
                        key TEXT,
                        keyfield TEXT,
                        keytsfield TEXT,
                        type TEXT,
                        data BLOB NOT NULL,
                        iscorrect INTEGER DEFAULT 1,
                        createddate TEXT DEFAULT CURRENT_TIMESTAMP
                    );";
                    cmdRaw.Prepare();
                    await cmdRaw.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmdRaw.CommandText = @"
                    CREATE TABLE IF NOT EXISTS resultquicktype(
                        key TEXT PRIMARY KEY,
                        itemtype TEXT
                    );";
                    cmdRaw.Prepare();
                    await cmdRaw.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmdRaw.CommandText = @"
                    CREATE TABLE IF NOT EXISTS okrecordsset(
                        _id INTEGER PRIMARY KEY AUTOINCREMENT,
                        key TEXT,
                        keyfield TEXT,
                        keytsfield TEXT,
                        type TEXT,
                        data BLOB NOT NULL,
                        createddate TEXT DEFAULT CURRENT_TIMESTAMP
                    );";
                    cmdRaw.Prepare();
                    await cmdRaw.ExecuteNonQueryAsync().ConfigureAwait(false);

                    // The composite primary key allows many itembinskey values per key, but each
                    // (key, itembinskey) pair only once.
                    cmdRaw.CommandText = @"
                    CREATE TABLE IF NOT EXISTS resultquickbinskey(
                        key TEXT,
                        itembinskey TEXT,
                        CONSTRAINT pk_resultquickbinskey PRIMARY KEY (key, itembinskey)
                    );";
                    cmdRaw.Prepare();
                    await cmdRaw.ExecuteNonQueryAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // The message is logged with its stack trace before the same exception is rethrown
                // to the caller.
                _log.LogError($"Les commandes 'CreateDb' ont levé l'exception : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Écrit dans le stream les enregistrements de la base pour l'uid et le type donnés
        /// </summary>
        /// <param name="sw"></param>
        /// <param name="uid"></param>
        /// <param name="recordtype"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task SaveToFile(StreamWriter sw, string uid, string recordtype)
        {
            // Reads from okrecordsset in the key-value file. Rows match only when both key and
            // type are exactly equal. There is no ORDER BY, so lines come out in the order SQLite
            // returns them.
            try
            {
                using (SqliteConnection db = new($"Data Source={_sqDbFileName}"))
                using (SqliteCommand cmd = db.CreateCommand())
                {
                    // A UTF8Encoding built with false writes no byte-order mark. Here it only
                    // decodes the stored bytes back into text.
                    var encoding = new UTF8Encoding(false);

                    db.Open();
                    cmd.CommandText = @"SELECT data FROM okrecordsset WHERE key=@uid AND type=@recordtype;";
                    // A null uid or recordtype is bound as an empty string, which matches only
                    // rows whose column holds an empty string.
                    cmd.Parameters.AddWithValue("@uid", uid ?? string.Empty);
                    cmd.Parameters.AddWithValue("@recordtype", recordtype ?? string.Empty);
                    cmd.Prepare();

                    using (var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        while (await reader.ReadAsync().ConfigureAwait(false))
                        {
                            // Each stored record becomes one line ending in "\n". The writer is
                            // neither flushed nor closed here, so the caller still owns sw.
                            await sw.WriteAsync($"{encoding.GetString((byte[])reader["data"])}\n").ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.LogError($"Les commandes 'SaveToFile' ont levé l'exception : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Écrit dans le stream les enregistrements de la base pour l'uid donné
        /// </summary>
        /// <param name="sw"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task SaveToFile(StreamWriter sw, string uid)
        {
            // Same as the overload above, but it takes every record type stored under the uid.
            try
            {
                using (SqliteConnection db = new($"Data Source={_sqDbFileName}"))
                using (SqliteCommand cmd = db.CreateCommand())
                {
                    var encoding = new UTF8Encoding(false);

                    db.Open();
                    cmd.CommandText = @"SELECT data FROM okrecordsset WHERE key=@uid;";
                    cmd.Parameters.AddWithValue("@uid", uid ?? string.Empty);
                    cmd.Prepare();

                    using (var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        while (await reader.ReadAsync().ConfigureAwait(false))
                        {
                            await sw.WriteAsync($"{encoding.GetString((byte[])reader["data"])}\n").ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.LogError($"Les commandes 'SaveToFile' ont levé l'exception : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Enregistre le contenu d'un fichier zip dans la base de données
        /// </summary>
        /// <param name="key"></param>
        /// <param name="zipfile"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task SaveToDbLite(string key, string zipfile)
        {
            try
            {
                // The zip goes into zipmiwigdb in the raw file, keyed by idperiode. The file is
                // streamed into the row rather than loaded into memory as a whole.
                using (SqliteConnection db = new($"Data Source={_sqRawDbFileName}"))
                using (SqliteCommand cmd = db.CreateCommand())
                {
                    db.Open();

                    using FileStream fs1 = new(zipfile, FileMode.Open);
                    // ZEROBLOB reserves a blob of exactly @ziplength bytes, because a SqliteBlob
                    // cannot grow once opened. For a 4096-byte file, 4096 zero bytes are written
                    // first and then overwritten by the copy. INSERT OR REPLACE deletes any row
                    // with the same idperiode, and the new row gets a fresh rowid.
                    cmd.CommandText = $@"INSERT OR REPLACE INTO zipmiwigdb (idperiode, ziplength, zipcontent)
                        VALUES (@key, @ziplength, ZEROBLOB(@ziplength));
                        SELECT last_insert_rowid();";

                    cmd.Parameters.AddWithValue("@key", key);
                    // fs1.Length is read before the insert, so the reserved size equals the file
                    // size at the moment the file was opened.
                    cmd.Parameters.AddWithValue("@ziplength", fs1.Length);
                    cmd.Prepare();

                    // The second statement returns the rowid of the row just inserted; idperiode
                    // is a TEXT key, so the table also has a rowid. SqliteBlob needs this rowid to
                    // locate the row.
                    long zipidstream = (long)await cmd.ExecuteScalarAsync();
                    // The blob is opened on the zipcontent column of that row, and CopyToAsync
                    // fills the reserved bytes from the start. A missing file throws when fs1 is
                    // opened, before any row is written.
                    using (var sqliteBlob = new SqliteBlob(db, "zipmiwigdb", "zipcontent", zipidstream))
                    {
                        await fs1.CopyToAsync(sqliteBlob);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.LogError($"Les commandes 'SaveToFile' ont levé l'exception : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Enregistre le contenu des labels dans la base de données
        /// </summary>
        /// <param name="key"></param>
        /// <param name="zipfilename"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task SaveToDb(string key, string zipfilename)
        {
            try
            {
                // Writes to zipmonwiigdb in the raw file.
                using (SqliteConnection db = new($"Data Source={_sqRawDbFileName}"))
                using (SqliteCommand cmd = db.CreateCommand())
                {
                    db.Open();

                    // This is an upsert on idperiode. On a conflict only zipcontent is replaced,
                    // and ziplength is never set, so it stays null for rows created here.
                    cmd.CommandText = $@"INSERT INTO zipmonwiigdb (idperiode, zipcontent)
                        VALUES (@key, @zipcontent)
                        ON CONFLICT(idperiode)
                        DO UPDATE SET zipcontent=@zipcontent;";

                    cmd.Parameters.AddWithValue("@key", key);
                    // The stored bytes are the UTF-8 bytes, without a byte-order mark, of the
                    // zipfilename string itself. No file is opened.
                    cmd.Parameters.AddWithValue("@zipcontent", new UTF8Encoding(false).GetBytes(zipfilename));                   
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                _log.LogError($"Les commandes 'SaveToFile' ont levé l'exception : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Supprime les index de la base de données
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task RazIndexes()
        {
            // Drops the three rawbloblines indexes in the key-value file. IF EXISTS lets this run
            // before CreateIndexes, or run twice, without error.
            using (SqliteConnection db = new($"Data Source={_sqDbFileName}"))
            using (SqliteCommand cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandText = $@"DROP INDEX IF EXISTS idx_idfichier;";
                cmd.Prepare();
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                cmd.CommandText = $@"DROP INDEX IF EXISTS idx_comptage;";
                cmd.Prepare();
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                cmd.CommandText = $@"DROP INDEX IF EXISTS idx_occ;";
                cmd.Prepare();
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Crée les index de la base de données
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task CreateIndexes()
        {
            // Creates the indexes that RazIndexes drops, using the same three names. IF NOT EXISTS
            // makes a repeated call a no-op.
            using (SqliteConnection db = new($"Data Source={_sqDbFileName}"))
            using (SqliteCommand cmd = db.CreateCommand())
            {
                db.Open();
                cmd.CommandText = $@"CREATE INDEX IF NOT EXISTS idx_idfichier ON rawbloblines(idfichier);";
                cmd.Prepare();
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                cmd.CommandText = $@"CREATE INDEX IF NOT EXISTS idx_comptage ON rawbloblines(comptage);";
                cmd.Prepare();
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                cmd.CommandText = $@"CREATE INDEX IF NOT EXISTS idx_occ ON rawbloblines(occ);";
                cmd.Prepare();
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Sauvegarde le status dans la base de données sqlite
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="nbRec"></param>
        /// <param name="forced"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task SaveVerifStatusToDb(ConcurrentBag<VerifStatus> cb, long nbRec = 0, bool forced = false)
        {
            // Every insert runs inside one transaction, committed only at the end. An exception
            // before Commit leaves the transaction uncommitted, so its Dispose rolls back every
            // row of this call. Items already taken from the bag are not put back.
            try
            {
                var encoding = new UTF8Encoding(false);
                using (SqliteConnection db = new($"Data Source={_sqDbFileName}"))
                {
                    db.Open();
                    using (SqliteTransaction tr = db.BeginTransaction())
                    using (SqliteCommand cmd = db.CreateCommand())
                    {
                        long i = 0;
                        // The command text holds two statements, and one execution runs both with
                        // the same parameter values. The okrecordsset insert receives @keyfield as
                        // its key, so that row is keyed by the run uid rather than by the
                        // composite key. Its keyfield column is left null.
                        cmd.CommandText = @"REPLACE INTO rundb (key, keyfield, keytsfield, type, data, iscorrect) 
                        VALUES (@key, @keyfield, @keytsfield, @type, @data, @iscorrect);"
                            // A correct record's line joins the run's set (keyed by its uid) that OkRecordsSetNotEmpty
                            // and BuildArchives read.
                            + @" INSERT INTO okrecordsset (key, keytsfield, type, data) SELECT @keyfield, @keytsfield, @type, @datarecord WHERE @iscorrect;";

                        SqliteParameter key = new SqliteParameter("@key", DbType.String);
                        SqliteParameter keyfield = new SqliteParameter("@keyfield", DbType.String);
                        SqliteParameter keytsfield = new SqliteParameter("@keytsfield", DbType.String);
                        SqliteParameter type = new SqliteParameter("@type", DbType.String);
                        SqliteParameter data = new SqliteParameter("@data", DbType.Binary);
                        SqliteParameter datarecord = new SqliteParameter("@datarecord", DbType.Binary);
                        // The flag is bound as a Boolean, which SQLite stores as 1 or 0. The WHERE
                        // @iscorrect in the second statement is true only for 1, so the SELECT
                        // yields one row for a correct item and none otherwise.
                        SqliteParameter isok = new SqliteParameter("@iscorrect", DbType.Boolean);

                        cmd.Parameters.Add(key);
                        cmd.Parameters.Add(keyfield);
                        cmd.Parameters.Add(keytsfield);
                        cmd.Parameters.Add(type);
                        cmd.Parameters.Add(data);
                        cmd.Parameters.Add(datarecord);
                        cmd.Parameters.Add(isok);
                        // The command is prepared once with all seven parameters attached. Each
                        // item then only changes the parameter values before executing.
                        cmd.Prepare();

                        // When forced, the loop drains the bag until it reads as empty and ignores
                        // nbRec. A failed TryTake just retries.
                        if (forced)
                        {
                            while (!cb.IsEmpty)
                            {
                                VerifStatus fr;
                                if (!cb.TryTake(out fr))
                                    continue;

                                // The composite key joins the three uids with '#'. For
                                // UidTraitement "t1", UidDossier "d7" and UidRecord "r3", key is
                                // "t1#d7#r3", keytsfield is "t1#d7" and keyfield is "t1". The
                                // prefix searches on rundb rely on this ordering.
                                key.Value = $"{fr.UidTraitement}#{fr.UidDossier}#{fr.UidRecord}";
                                keyfield.Value = fr.UidTraitement;
                                keytsfield.Value = $"{fr.UidTraitement}#{fr.UidDossier}";
                                type.Value = fr.Type;
                                // data holds the whole VerifStatus serialised to JSON with
                                // Newtonsoft defaults. GetVerifStatusList reads it back as
                                // VerifStatusLight.
                                data.Value = encoding.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(fr));
                                // Only the first element of Data goes into okrecordsset, and a
                                // null Data stores zero bytes. An empty Data would fail at index 0
                                // and abort the whole transaction.
                                datarecord.Value = (fr.Data != null) ? encoding.GetBytes(fr.Data[0]) : encoding.GetBytes(string.Empty);
                                isok.Value = fr.IsItOK;
                                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                            }
                        }
                        else
                        {
                            // Without forced, the loop continues while the bag has items or fewer
                            // than nbRec passes have run. With nbRec 5 and a bag that stays empty,
                            // it makes five empty passes and stops. With nbRec 0, it behaves like
                            // the forced branch.
                            while (!cb.IsEmpty || i < nbRec)
                            {
                                VerifStatus fr;
                                // i counts loop passes, not stored items, because it increases
                                // before TryTake, even when the take fails.
                                i++;
                                if (!cb.TryTake(out fr))
                                    continue;

                                key.Value = $"{fr.UidTraitement}#{fr.UidDossier}#{fr.UidRecord}";
                                keyfield.Value = fr.UidTraitement;
                                keytsfield.Value = $"{fr.UidTraitement}#{fr.UidDossier}";
                                type.Value = fr.Type;
                                data.Value = encoding.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(fr));
                                datarecord.Value = (fr.Data != null) ? encoding.GetBytes(fr.Data[0]) : encoding.GetBytes(string.Empty);
                                isok.Value = fr.IsItOK;
                                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                            }
                        }

                        key = null;
                        keyfield = null;
                        keytsfield = null;
                        type = null;
                        data = null;
                        datarecord = null;
                        isok = null;

                        // Nulling the locals above does not detach the parameters from cmd. Commit
                        // is the step that makes every row of this call visible to other
                        // connections.
                        tr.Commit();
                    }
                }
                encoding = null;
            }
            catch (Exception ex)
            {
                _log.LogError($"Les commandes 'SaveToDbLite' ont levé l'exception : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Permet de récupérer les données pour la clé donnée
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async IAsyncEnumerable<VerifStatusLight> GetVerifStatusList(string key)
        {
            using SqliteConnection db = new($"Data Source={_sqDbFileName}");
            using SqliteCommand cmd = db.CreateCommand();
            // The connection and reader stay open until the caller finishes or disposes the
            // enumeration, because the using declarations live inside the iterator.
            var encoding = new UTF8Encoding(false);         
            db.Open();
            // This is a prefix match. Key "t1" matches "t1#d7#r3", and it also matches any key
            // starting with "t10". SQLite LIKE ignores ASCII case, and '%' or '_' inside key act
            // as wildcards. A null key becomes '', so the pattern is just '%' and every row is
            // returned.
            cmd.CommandText = @"SELECT data FROM rundb WHERE key LIKE @key || '%';";
            cmd.Parameters.AddWithValue("@key", key ?? string.Empty);
            cmd.Prepare();

            using var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false);
            // DbDataReader is enumerated synchronously here. Each record is read as the caller
            // pulls the next item.
            foreach (IDataRecord record in reader)
            {
                // Properties in the stored JSON that VerifStatusLight lacks are skipped by
                // Newtonsoft's default settings. Rows come out in SQLite's order, since there is
                // no ORDER BY.
                yield return Newtonsoft.Json.JsonConvert.DeserializeObject<VerifStatusLight>(encoding.GetString((byte[])record["data"]) ?? string.Empty);
            }
        }

        /// <summary>
        /// Créé un fichier compteur à partir des données stockées en base 
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="champs"></param>
        /// <param name="processType"></param>
        /// <param name="idfichsup"></param>
        /// <param name="finess"></param>
        /// <param name="idperiode"></param>
        /// <param name="resFileCounter"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task CreateDataCounterFromVerifStatus(string uid, string champs, string processType, string idfichsup, string finess, string idperiode, string resFileCounter)
        {
            try
            {
                // The serializer omits null properties and writes DateTime values in
                // JavaScriptDateTimeConverter's "new Date(...)" form. The output file is UTF-8
                // without a byte-order mark.
                var encoding = new UTF8Encoding(false);
                var jSonSerializer = new Newtonsoft.Json.JsonSerializer();
                jSonSerializer.Converters.Add(new Newtonsoft.Json.Converters.JavaScriptDateTimeConverter());
                jSonSerializer.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;

                // The directory is built from the temp path, champs, processType and uid, but it
                // is not created here. It has to exist already, or opening the StreamWriter
                // throws.
                var tmpDir = Path.Combine(new string[] { Path.GetTempPath(), "FichsupTemp", champs, processType, uid });
                // Dashes in idperiode become underscores, so "P-1" gives "..._P_1_...". A null
                // idperiode throws here, before any file is written.
                string tmpfile = Path.Combine(tmpDir, $"{finess}_{idperiode.Replace("-", "_")}_{idfichsup}_{uid}.__intermed__");

                // false means any existing intermediate file is overwritten. The path is rebuilt
                // the same way as tmpfile, so the copy below reads this file.
                using (StreamWriter sw = new StreamWriter(Path.Combine(tmpDir, $"{finess}_{idperiode.Replace("-", "_")}_{idfichsup}_{uid}.__intermed__"), false, encoding))
                {
                    var jwr = new Newtonsoft.Json.JsonTextWriter(sw);
                    await jwr.WriteStartArrayAsync().ConfigureAwait(false);

                    using (SqliteConnection db = new($"Data Source={_sqDbFileName}"))
                    using (SqliteCommand cmd = db.CreateCommand())
                    {
                        db.Open();
                        // Counts rundb rows per (keytsfield, iscorrect) for the run, where
                        // keyfield equals the uid exactly. A group that has both correct and
                        // incorrect rows gives two entries with the same recordtype, and iscorrect
                        // itself is not written.
                        cmd.CommandText = @"SELECT keytsfield,count(key),iscorrect FROM rundb WHERE keyfield=@uid GROUP BY keytsfield,iscorrect ORDER BY keytsfield;";
                        cmd.Parameters.AddWithValue("@uid", uid ?? string.Empty);
                        cmd.Prepare();

                        using var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false);
                        // For example, three correct and one incorrect row under "t1#d7" give
                        // {"recordtype":"t1#d7","counter":"3"} and one with "1". Their order
                        // within that keytsfield is not fixed by the query.
                        while (reader.Read())
                        {
                            var dc = new DataCounter();
                            dc.recordtype = reader["keytsfield"].ToString();
                            // counter is stored as the text of the count, so it ends up as a JSON
                            // string and not a number.
                            dc.counter = reader[@"count(key)"].ToString();
                            jSonSerializer.Serialize(jwr, dc);
                        }
                    }
                    // The array is closed, flushed and closed before the using block ends. Closing
                    // the JsonTextWriter also closes sw under Newtonsoft's default settings, so
                    // the file is complete before it is copied.
                    await jwr.WriteEndArrayAsync().ConfigureAwait(false);
                    await jwr.FlushAsync().ConfigureAwait(false);
                    await jwr.CloseAsync().ConfigureAwait(false);
                }
                // File.Copy without an overwrite flag throws if resFileCounter already exists. The
                // intermediate file stays in place after the copy.
                System.IO.File.Copy(tmpfile, resFileCounter);
                jSonSerializer = null;
                tmpfile = null;
            }
            catch (Exception ex)
            {
                _log.LogError($"Les commandes 'SaveToDbLite' ont levé l'exception : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Compte le nombre d'enregistrements en base pour une clé donnée
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<long> CountVerifStatus(string key)
        {
            // Counts rundb rows whose key starts with the given prefix. It uses the same LIKE
            // rules as GetVerifStatusList, and a null key counts every row.
            try
            {
                long result = 0;
                using (SqliteConnection db = new($"Data Source={_sqDbFileName}"))
                using (SqliteCommand cmd = db.CreateCommand())
                {
                    db.Open();
                    cmd.CommandText = @"SELECT COUNT(key) FROM rundb WHERE key LIKE @key || '%';";
                    cmd.Parameters.AddWithValue("@key", key ?? string.Empty);
                    cmd.Prepare();
                    result = (long)await cmd.ExecuteScalarAsync().ConfigureAwait(false);
                }
                return result;
            }
            catch (Exception ex)
            {
                _log.LogError($"Les commandes 'SaveToDbLite' ont levé l'exception : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Supprime les enregistrements à partir de la clé
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task RemoveFromDb(string key)
        {
            // Deletes by key prefix from rundb only. The second statement empties all of
            // okrecordsset whatever key was given.
            try
            {
                using SqliteConnection db = new($"Data Source={_sqDbFileName}");
                using SqliteCommand cmd = db.CreateCommand();
                db.Open();
                cmd.CommandText = @"DELETE FROM rundb WHERE key LIKE @key || '%';";
                cmd.Parameters.AddWithValue("@key", key ?? string.Empty);
                cmd.Prepare();
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                // The previous @key binding is cleared before the next statement, which takes no
                // parameter.
                cmd.Parameters.Clear();
                cmd.CommandText = $@"DELETE FROM okrecordsset;";
                cmd.Prepare();
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log.LogError($"Les commandes 'SaveToDbLite' ont levé l'exception : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Permet la suppression des données de la base
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task RemoveFromDb()
        {
            // Empties rundb and okrecordsset in the key-value file. InitDb calls this, so each
            // initialisation starts with no run data.
            try
            {   
                using SqliteConnection db = new SqliteConnection($"Data Source={_sqDbFileName}");
                using SqliteCommand cmd = db.CreateCommand();
                db.Open();

                cmd.CommandText = $@"DELETE FROM rundb;";
                cmd.Prepare();
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                cmd.CommandText = $@"DELETE FROM okrecordsset;";
                cmd.Prepare();
                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log.LogError($"Les commandes 'SaveToDbLite' ont levé l'exception : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Vérifie l'ensemble d'enregistrements non vide pour la clé donnée
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> OkRecordsSetNotEmpty(string key)
        {
            // Exact match on key, which SaveVerifStatusToDb fills with the run uid
            // (UidTraitement). It returns true as soon as one correct record exists, and false for
            // a null or unknown key.
            try
            {
                bool result = false;
                using (SqliteConnection db = new($"Data Source={_sqDbFileName}"))
                using (SqliteCommand cmd = db.CreateCommand())
                {
                    db.Open();
                    cmd.CommandText = @"SELECT count(_id) FROM okrecordsset WHERE key=@key;";
                    cmd.Parameters.AddWithValue("@key", key ?? string.Empty);
                    cmd.Prepare();
                    var x = (long)await cmd.ExecuteScalarAsync().ConfigureAwait(false);
                    result = x > 0;
                }
                return result;
            }
            catch (Exception ex)
            {
                _log.LogError($"Les commandes 'SaveToDbLite' ont levé l'exception : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }

        /// <summary>
        /// Compter les enregistrements corrects pour une clé et type
        /// </summary>
        /// <param name="key"></param>
        /// <param name="recordtype"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> OkRecordsSetNotEmpty(string key, string recordtype)
        {
            // Same check as the overload above, narrowed to one record type. It returns true when
            // at least one okrecordsset row matches both key and type.
            try
            {
                bool result = false;
                using (SqliteConnection db = new($"Data Source={_sqDbFileName}"))
                using (SqliteCommand cmd = db.CreateCommand())
                {
                    db.Open();
                    cmd.CommandText = @"SELECT count(_id) FROM okrecordsset WHERE key=@key AND type=@recordtype;";
                    cmd.Parameters.AddWithValue("@key", key ?? string.Empty);
                    cmd.Parameters.AddWithValue("@recordtype", recordtype ?? string.Empty);
                    cmd.Prepare();
                    var x = (long)await cmd.ExecuteScalarAsync().ConfigureAwait(false);
                    result = x > 0;
                }
                return result;
            }
            catch (Exception ex)
            {
                _log.LogError($"Les commandes 'SaveToDbLite' ont levé l'exception : {ex.Message}\n{ex.StackTrace}");
                throw;
            }
        }
    }
}

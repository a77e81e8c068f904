/*
 * Stores validation records in two SQLite files under a working directory and turns what is stored
 * into output files. InitDb must be awaited first: it sets both database paths, runs a series of
 * schema statements on each file and clears leftover rows, and every other method opens its own
 * short-lived connection to one of those paths. SaveVerifStatusToDb inserts VerifStatus objects
 * from a concurrent bag, serialized as JSON, in a single transaction. The reading methods select
 * JSON blobs from the datastore table by key. They stream them, check or count them, reshape them
 * into a JSON log, or split each record's Data lines across several named writers with new record
 * numbers and collected key identifiers. Other methods copy counters from the dataarray table into
 * a JSON file, drop or rebuild indexes, and delete rows by key, by record type or all at once.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SharedCommon;
using StringTable;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Quatevia.Security.Cryptography;

namespace Quatevia.Druides.MiWig.RsfAceLamda.Utils
{
    // class de gestion de la base de données des données rsfaceenveloppe
    public class DruidesLocalDb
    {
        /// <summary>
        /// Only stores the logger. Both database paths stay unset until InitDb runs, so every other
        /// method needs InitDb to have completed first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DruidesLocalDb(ILogger<DruidesLocalDb> log)
        {
            _logger = log;
        }
        /// <summary>
        /// The two database file names are fixed and joined to tmpdir, so instances given the same
        /// folder share the same files. Any failure is logged and rethrown, and the paths may
        /// already be set when that happens.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task InitDb(string tmpdir = "/tmp/data")
        {
            try
            {
                // CreateDirectory also builds any missing parent folders, so a nested tmpdir such
                // as a/b/c works.
                if (!Directory.Exists(tmpdir))
                {
                    Directory.CreateDirectory(tmpdir);
                }
                _varsDbPath = Path.Combine(tmpdir, "rsfdruidesvars.db");
                _ancnamDbPath = Path.Combine(tmpdir, "rsfdruidesancnam.db");

                // One command object is reused for nine looked-up statements, run strictly in
                // order. Each text is prepared and executed before the next one replaces it, and
                // the first failure stops the sequence.
                using (var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";"))
                {
                    connection.Open();

                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = StringLookup.Lookup(108620);
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText = StringLookup.Lookup(132846);
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText = StringLookup.Lookup(132900);
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText = StringLookup.Lookup(132948);
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText = StringLookup.Lookup(133014);
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText = StringLookup.Lookup(133078);
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText = StringLookup.Lookup(108664);
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText = StringLookup.Lookup(133130);
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText = StringLookup.Lookup(133188);
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    connection.Close();
                }
                // Avoid leftwiches
                await RemoveFromDb().ConfigureAwait(false);

                // The parameterless RemoveFromDb has already run against the first file by this
                // point, so its DELETE statements need dataassuranceMaladie and dataVrule to exist
                // there after the first block. The second file then gets the same first eight
                // statements.
                using (var vconnection = new SqliteConnection("Data Source=" + _varsDbPath + ";"))
                {
                    vconnection.Open();

                    using (var vcommand = vconnection.CreateCommand())
                    {
                        vcommand.CommandText = StringLookup.Lookup(108620);
                        vcommand.Prepare();
                        await vcommand.ExecuteNonQueryAsync().ConfigureAwait(false);

                        vcommand.CommandText = StringLookup.Lookup(132846);
                        vcommand.Prepare();
                        await vcommand.ExecuteNonQueryAsync().ConfigureAwait(false);

                        vcommand.CommandText = StringLookup.Lookup(132900);
                        vcommand.Prepare();
                        await vcommand.ExecuteNonQueryAsync().ConfigureAwait(false);

                        vcommand.CommandText = StringLookup.Lookup(132948);
                        vcommand.Prepare();
                        await vcommand.ExecuteNonQueryAsync().ConfigureAwait(false);

                        vcommand.CommandText = StringLookup.Lookup(133014);
                        vcommand.Prepare();
                        await vcommand.ExecuteNonQueryAsync().ConfigureAwait(false);

                        vcommand.CommandText = StringLookup.Lookup(133078);
                        vcommand.Prepare();
                        await vcommand.ExecuteNonQueryAsync().ConfigureAwait(false);

                        vcommand.CommandText = StringLookup.Lookup(108664);
                        vcommand.Prepare();
                        await vcommand.ExecuteNonQueryAsync().ConfigureAwait(false);

                        vcommand.CommandText = StringLookup.Lookup(133130);
                        vcommand.Prepare();
                        await vcommand.ExecuteNonQueryAsync().ConfigureAwait(false);

                        // Only this ninth statement differs from the one run on the first file.
                        vcommand.CommandText = StringLookup.Lookup(133872);
                        vcommand.Prepare();
                        await vcommand.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    vconnection.Close();
                }
            }
            catch (Exception ex)
            {
                // Logs the message and the stack trace between two looked-up strings. A bare throw
                // then rethrows the exception with its original stack, so callers still see the
                // failure.
                _logger.LogError(StringLookup.Lookup(65894) + ex.Message + StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Builds a new list by drawing a random index among the items left, appending that item
        /// and removing it from the input. The caller's list is therefore empty afterwards. With
        /// [a,b,c], draws of 1, 0 and 0 give [b,a,c]. An empty input returns an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<T> Shuffle<T>(List<T> list)
        {
            try
            {
                List<T> newList = new List<T>();
                Random randNum = new Random();
                int randIndex = 0;
                while (list.Count > 0)
                {
                    randIndex = randNum.Next(0, list.Count); //Choose a random object in the list
                    newList.Add(list[randIndex]); //add it to the new, random list
                    list.RemoveAt(randIndex); //remove to avoid duplicates
                }

                return newList; //return the new random list
            }
            catch (Exception ex)
            {
                _logger.LogError(StringLookup.Lookup(65894) + ex.Message + StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Reads every datastore row whose key is uid, in the order the reader returns them. Each
        /// row's Data list is rewritten line by line into the writers in lof_sw, which must hold
        /// all five looked-up keys or a KeyNotFoundException is thrown. Identifiers from elements 6
        /// and 7 are gathered into two sets, and each set is handed to
        /// SecurityUtilsQuatevia.AesSessionKeyFileCreate with its own file name once reading ends.
        /// The writers are written to but never flushed or closed here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task SaveRsfAceLamdaToFile(Dictionary<string, StreamWriter> lof_sw, string finess, string year, string periode, string uid, bool fusion, string kscryptfilenane, string kscryptfilenanecnam)
        {
            try
            {
                // Elements 1, 2, 6 and 7 are compared against these sixteen X characters to decide
                // whether they are skipped.
                string banon = new('X', 16);
                // A run of 128 'X' is compared against element 4. That element is skipped when
                // it starts with this value.
                string kscryptUid = new('X', 128);
                // Sets keep one copy of each identifier, however many rows carry it.
                HashSet<string> kscryptUids = new();
                HashSet<string> kscryptUidsCnam = new();
                using (var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";"))
                {
                    connection.Open();

                    using SqliteCommand command = connection.CreateCommand();
                    UTF8Encoding utf8 = new(false);
                    command.CommandText = @"SELECT data FROM datastore WHERE key = @key";
                    // A null uid is sent as an empty string, so it only matches rows whose key is
                    // empty.
                    command.Parameters.AddWithValue("@key", uid ?? "");
                    command.Prepare();

                    using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);

                    // The counter rises for every row read, including rows later skipped for
                    // having fewer than ten lines, so numbers can have gaps. The third row read
                    // always gets "00000003", padded to eight digits.
                    int recordCounter = 0;
                    string recordNumber = "";

                    while (await reader.ReadAsync().ConfigureAwait(false))
                    {
                        recordCounter += 1;
                        recordNumber = recordCounter.ToString();
                        recordNumber = recordNumber.PadLeft(8, '0');
                        // The column is named by a looked-up string, and its value is cast to a
                        // byte array and decoded as UTF-8 without a byte-order mark.
                        string? json = utf8.GetString((byte[])reader[StringLookup.Lookup(136042)]);
                        var itk = JsonConvert.DeserializeObject<VerifStatus>(json ?? "");
                        var theList = itk.Data;
                        // Elements 0 to 9 are all read below, so shorter lists produce no output
                        // at all.
                        if (theList.Count >= 10)
                        {
                            // Fusion layout: characters 0–31, then finess, then 41–144 (104
                            // characters), then the eight-digit record number, then 153–204 (52
                            // characters). After that come the nine characters at 32–40, moved
                            // here, and finally 214 to the end. Characters 145–152 and 205–213 are
                            // dropped, and a line shorter than 214 characters throws.
                            if (fusion)
                            {
                                await lof_sw[StringLookup.Lookup(150328)].WriteAsync(theList.ElementAt(0).Substring(0, 32) //Find line identifiant
                                + finess
                                + theList.ElementAt(0).Substring(41, 104)
                                + recordNumber
                                + theList.ElementAt(0).Substring(153, 52)
                                + theList.ElementAt(0).Substring(32, 9)
                                + theList.ElementAt(0).Substring(214, theList.ElementAt(0).Length - 214)
                                + Environment.NewLine).ConfigureAwait(false);
                            }
                            else
                            {
                                // Without fusion, the line is kept as is except characters
                                // 145–152, which are replaced by the eight-digit record number.
                                // The line must be at least 153 characters long.
                                await lof_sw[StringLookup.Lookup(150328)].WriteAsync(theList.ElementAt(0).Substring(0, 145) //Find line identifiant
                                + recordNumber
                                + theList.ElementAt(0).Substring(153, theList.ElementAt(0).Length - 153)
                                + Environment.NewLine).ConfigureAwait(false);
                            }

                            // pseudo phase kscrypt 1 ligne par idk : idk;idt;idpp;idsp
                            if (string.CompareOrdinal(theList.ElementAt(1).Split(';')[0], 0, banon, 0, 16) != 0)
                            {
                                await lof_sw[StringLookup.Lookup(150346)].WriteAsync(theList.ElementAt(1) + ";" + recordNumber + Environment.NewLine).ConfigureAwait(false);
                            }
                            if (string.CompareOrdinal(theList.ElementAt(2).Split(';')[0], 0, banon, 0, 16) != 0)
                            {
                                await lof_sw[StringLookup.Lookup(150370)].WriteAsync(theList.ElementAt(2) + ";" + recordNumber + Environment.NewLine).ConfigureAwait(false);
                            }
                            // Lines that are empty or only whitespace are skipped. A non-blank
                            // line is written untrimmed, followed by ";" and the record number.
                            if (!string.IsNullOrEmpty(theList.ElementAt(3).Trim()))
                            {
                                await lof_sw[StringLookup.Lookup(150346)].WriteAsync(theList.ElementAt(3) + ";" + recordNumber + Environment.NewLine).ConfigureAwait(false);
                            }
                            // Element 4 must pass two tests: it must be non-blank after trimming,
                            // and its trimmed value must not begin with 128 X. The untrimmed value
                            // is what gets written.
                            if (!string.IsNullOrEmpty(theList.ElementAt(4).Trim()))
                            {
                                // Like the other fields, this one is skipped when it holds the
                                // blank marker.
                                if (string.CompareOrdinal(theList.ElementAt(4).Trim(), 0, kscryptUid, 0, 128) != 0)
                                {
                                    await lof_sw[StringLookup.Lookup(150346)].WriteAsync(theList.ElementAt(4) + ";" + recordNumber + Environment.NewLine).ConfigureAwait(false);
                                }
                            }
                            // Element 5 has no check and is written for every row that has ten or
                            // more lines.
                            await lof_sw[StringLookup.Lookup(150346)].WriteAsync(theList.ElementAt(5) + ";" + recordNumber + Environment.NewLine).ConfigureAwait(false);
                            // récupérer les champs idk=0000000 et idk=0000000&c
                            if (string.CompareOrdinal(theList.ElementAt(6), 0, banon, 0, 16) != 0)
                            {
                                // Elements 6 and 7 are compared whole, without splitting on ';',
                                // and only their first sixteen characters decide whether they are
                                // skipped.
                                kscryptUids.Add(theList.ElementAt(6));
                            }
                            if (string.CompareOrdinal(theList.ElementAt(7), 0, banon, 0, 16) != 0)
                            {
                                kscryptUidsCnam.Add(theList.ElementAt(7));
                            }
                            // The line must split into at least three fields. The second field is
                            // replaced by the record number and anything after the third is
                            // dropped, so "a;b;c;d" becomes "a;00000003;c".
                            var fields = theList.ElementAt(8).Split(';');
                            await lof_sw[StringLookup.Lookup(150404)].WriteAsync(fields[0] + ";" + recordNumber + ";" + fields[2] + Environment.NewLine).ConfigureAwait(false);

                            // INIT_MEDICO_ADMINISTRATIF
                            for (int index = 9; index < theList.Count; ++index)
                            {
                                // Each line from index 9 on becomes the record number, then
                                // characters 8–14, then finess, then character 24 to the end. The
                                // source characters 0–7 and 15–23 are replaced, and a line shorter
                                // than 24 characters throws.
                                string line = theList.ElementAt(index);
                                await lof_sw[StringLookup.Lookup(1024)].WriteAsync(recordNumber
                                                        + line.Substring(8, 7)
                                                        + finess
                                                        + line.Substring(24, line.Length - 24) + Environment.NewLine).ConfigureAwait(false);
                            }
                        }
                        recordNumber = null;
                        theList = null;
                    }

                    // Added once after the loop and only to the first set. The first key file
                    // therefore gets this value even when no row qualified, while the second set
                    // can stay empty.
                    kscryptUids.Add(SecurityUtilsQuatevia.AesCryptedKeyPairs);

                    reader.Close();
                    connection.Close();
                }
                // Both key files are created only after the reader and connection have closed. If
                // reading fails partway, neither file is written.
                SecurityUtilsQuatevia.AesSessionKeyFileCreate(kscryptfilenane, kscryptUids);
                SecurityUtilsQuatevia.AesSessionKeyFileCreate(kscryptfilenanecnam, kscryptUidsCnam);

                banon = null;
                kscryptUid = null;
                kscryptUids = null;
                kscryptUidsCnam = null;
            }
            catch (Exception ex)
            {
                _logger.LogError(StringLookup.Lookup(65894) + ex.Message + StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Writes to the second database file, unlike every other method here, storing zipfilename
        /// as UTF-8 bytes under key. What happens on a duplicate key depends on that table's
        /// constraints.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task SaveToDb(string key, string zipfilename)
        {
            try
            {
                using var connection = new SqliteConnection("Data Source=" + _varsDbPath + ";");
                connection.Open();

                using var command = connection.CreateCommand();
                command.CommandText = "INSERT INTO datastore(key, data) VALUES (@key, @data)";
                command.Parameters.AddWithValue(StringLookup.Lookup(138876), key);
                command.Parameters.AddWithValue("@data", (new UTF8Encoding(false)).GetBytes(zipfilename));
                command.Prepare();

                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                connection.Close();
            }
            catch (Exception ex)
            {
                _logger.LogError(StringLookup.Lookup(65894) + ex.Message + StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Drops four named indexes in the first database file. IF EXISTS makes repeated calls or
        /// missing indexes harmless. There is no catch here, so errors reach the caller without
        /// being logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task RazIndexes()
        {
            using (var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";"))
            {
                connection.Open();

                using var command = connection.CreateCommand();
                command.CommandText =
                @"DROP INDEX IF EXISTS idx01_recordtype";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                command.CommandText =
                @"DROP INDEX IF EXISTS idx02_key";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                command.CommandText =
            @"DROP INDEX IF EXISTS idx01vrule_recordtype";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                command.CommandText =
                @"DROP INDEX IF EXISTS idx02vrule_key";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                connection.Close();
            }
        }
        /// <summary>
        /// Recreates indexes in the first file: two on dataassuranceMaladie, one on the key column
        /// of dataVrule, and a fourth from a looked-up statement. IF NOT EXISTS makes a second call
        /// harmless.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task CreateIndexes()
        {
            using (var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";"))
            {
                connection.Open();

                using var command = connection.CreateCommand();
                command.CommandText =
                @"CREATE INDEX IF NOT EXISTS idx01_recordtype ON dataassuranceMaladie(recordtype)";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                command.CommandText =
                @"CREATE INDEX IF NOT EXISTS idx02_key ON dataassuranceMaladie(key)";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                command.CommandText =
                @"CREATE INDEX IF NOT EXISTS idx01vrule_recordtype ON dataVrule(key)";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                command.CommandText = StringLookup.Lookup(150950);
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                connection.Close();
            }
        }

        /// <summary>
        /// Drains VerifStatus items from the bag into verifstatustable inside a single transaction.
        /// With forced, it stops as soon as the bag is empty. Otherwise it also keeps looping until
        /// nbRec attempts have been made, which lets items still being added by other threads be
        /// picked up.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task SaveVerifStatusToDb(ConcurrentBag<VerifStatus> cb, long nbRec = 0, bool forced = false)
        {
            try
            {
                UTF8Encoding utf8 = new(false);
                using var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";");
                connection.Open();

                // Nothing is visible to other connections until Commit. If any insert throws,
                // disposing the uncommitted transaction rolls back the whole batch.
                using var transaction = connection.BeginTransaction();
                var command = connection.CreateCommand();

                long counter = 0;

                // The statement is prepared once with typed parameters, and each item only rebinds
                // their values before executing again.
                command.CommandText = "INSERT INTO verifstatustable(uid, uidtraitement, uidtraitementdossier, type, data, isitok) VALUES (@uid, @uidtraitement, @uidtraitementdossier, @type, @data, @isitok)";
                var uidParam = new SqliteParameter(StringLookup.Lookup(138876), System.Data.DbType.String);
                var uidTraitementParam = new SqliteParameter("@uidtraitement", System.Data.DbType.String);
                var uidTraitementDossierParam = new SqliteParameter("@uidtraitementdossier", System.Data.DbType.String);
                var typeParam = new SqliteParameter("@type", System.Data.DbType.String);
                var dataParam = new SqliteParameter("@data", System.Data.DbType.Binary);
                var isItOkParam = new SqliteParameter("@isitok", System.Data.DbType.Boolean);
                command.Parameters.Add(uidParam);
                command.Parameters.Add(uidTraitementParam);
                command.Parameters.Add(uidTraitementDossierParam);
                command.Parameters.Add(typeParam);
                command.Parameters.Add(dataParam);
                command.Parameters.Add(isItOkParam);
                command.Prepare();

                // TryTake can still fail after IsEmpty reported items if another consumer takes
                // them first. The loop then simply checks again.
                if (forced)
                {
                    while (!cb.IsEmpty)
                    {
                        if (cb.TryTake(out VerifStatus? output))
                        {
                            // The uid joins processing, folder and record identifiers with two
                            // looked-up separators. uidtraitementdossier stores the first two of
                            // these with the same separator, so it is always a prefix of uid.
                            uidParam.Value = output.UidTraitement + StringLookup.Lookup(141596) + output.UidDossier + StringLookup.Lookup(141602) + output.UidRecord;
                            uidTraitementParam.Value = output.UidTraitement;
                            uidTraitementDossierParam.Value = output.UidTraitement + StringLookup.Lookup(141596) + output.UidDossier;
                            typeParam.Value = output.Type;
                            dataParam.Value = utf8.GetBytes(JsonConvert.SerializeObject(output));
                            isItOkParam.Value = output.IsItOK;
                            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        }
                    }
                }
                else
                {
                    // The counter rises on every pass, whether or not an item was taken. With
                    // nbRec 5 and an empty bag, the loop makes five failed attempts and ends; with
                    // 0, it stops as soon as the bag reads empty.
                    while (!cb.IsEmpty || counter < nbRec)
                    {
                        ++counter;
                        if (cb.TryTake(out VerifStatus? output))
                        {
                            uidParam.Value = output.UidTraitement + StringLookup.Lookup(141596) + output.UidDossier + StringLookup.Lookup(141602) + output.UidRecord;
                            uidTraitementParam.Value = output.UidTraitement;
                            uidTraitementDossierParam.Value = output.UidTraitement + StringLookup.Lookup(141596) + output.UidDossier;
                            typeParam.Value = output.Type;
                            dataParam.Value = utf8.GetBytes(JsonConvert.SerializeObject(output));
                            isItOkParam.Value = output.IsItOK;
                            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        }
                    }
                }

                uidParam = null;
                uidTraitementParam = null;
                uidTraitementDossierParam = null;
                typeParam = null;
                dataParam = null;
                isItOkParam = null;

                // The command is disposed before Commit, and the connection closes only after the
                // commit succeeds.
                command.Dispose();
                transaction.Commit();

                connection.Close();

                utf8 = null;
            }
            catch (Exception ex)
            {
                _logger.LogError(StringLookup.Lookup(65894) + ex.Message + StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Runs the datastore query for key and reports whether the reader has any row, without
        /// reading any data. A null key checks the empty key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> OkRecordsSetNotEmpty(string key)
        {
            try
            {
                bool hasRows = false;
                using (var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";"))
                {
                    connection.Open();
                    using var command = connection.CreateCommand();
                    command.CommandText = @"SELECT data FROM datastore WHERE key = @key";
                    command.Parameters.AddWithValue("@key", key ?? "");
                    command.Prepare();

                    using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);
                    hasRows = reader.HasRows;

                    reader.Close();
                    connection.Close();
                }
                return hasRows;
            }
            catch (Exception ex)
            {
                _logger.LogError(StringLookup.Lookup(65894) + ex.Message + StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// An async iterator: the connection and reader stay open until the caller finishes or
        /// disposes the enumeration, and each row is decoded only when requested.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async IAsyncEnumerable<string> GetVerifStatusList(string key)
        {
            using (var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";"))
            {
                connection.Open();

                using var command = connection.CreateCommand();
                command.CommandText = @"SELECT data FROM datastore WHERE key = @key";
                command.Parameters.AddWithValue("@key", key ?? "");
                command.Prepare();

                using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);

                // Enumerating the reader with foreach reads rows synchronously, even though the
                // method itself is async.
                foreach (IDataRecord record in reader)
                {
                    // Extraire les champs
                    yield return new UTF8Encoding(false).GetString((byte[])record[StringLookup.Lookup(136042)]);
                }

                reader.Close();
                connection.Close();
            }
        }

        /// <summary>
        /// Writes every datastore row for key to filename as one JSON array, overwriting any
        /// existing file. Each stored JSON is read into VerifStatusLightWoData, so members that
        /// type lacks are dropped. It is then written out with null values omitted and dates in the
        /// JavaScript Date form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task CreateLogFromVerifStatus(string key, string filename)
        {
            try
            {
                UTF8Encoding utf8 = new(false);
                JsonSerializer serializer = new();
                serializer.Converters.Add(new JavaScriptDateTimeConverter());
                serializer.NullValueHandling = NullValueHandling.Ignore;

                using (StreamWriter sw = new(filename, false, utf8))
                using (JsonWriter writer = new JsonTextWriter(sw))
                {
                    await writer.WriteStartArrayAsync().ConfigureAwait(false);

                    using (var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";"))
                    {
                        connection.Open();
                        using var command = connection.CreateCommand();
                        command.CommandText = @"SELECT data FROM datastore WHERE key = @key";
                        command.Parameters.AddWithValue("@key", key ?? "");
                        command.Prepare();

                        using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);

                        while (reader.Read())
                        {
                            // Extraire les champs
                            string? json = utf8.GetString((byte[])reader[StringLookup.Lookup(136042)]);
                            // A JSON document of "null" deserializes to null, which the serializer
                            // writes as a null array element.
                            VerifStatusLightWoData statusLightWoData = JsonConvert.DeserializeObject<VerifStatusLightWoData>(json ?? "");
                            serializer.Serialize(writer, statusLightWoData);
                        }

                        utf8 = null;

                        reader.Close();
                        connection.Close();
                    }

                    // With no matching row, the file holds just an empty array, "[]".
                    await writer.WriteEndArrayAsync().ConfigureAwait(false);
                    await writer.FlushAsync().ConfigureAwait(false);
                    await writer.CloseAsync().ConfigureAwait(false);
                }
                serializer = null;
            }
            catch (Exception ex)
            {
                _logger.LogError(StringLookup.Lookup(65894) + ex.Message + StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Copies the recordtype and counter pairs for uid from dataarray into a JSON array file
        /// under the system temp path. It then copies that file to resFileCounter, leaving the temp
        /// file in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task CreateDataCounterFromVerifStatus(string uid, string champs, string processType, string finess, string idperiode, string resFileCounter)
        {
            try
            {
                UTF8Encoding utf8 = new(false);
                JsonSerializer serializer = new();
                serializer.Converters.Add(new JavaScriptDateTimeConverter());
                serializer.NullValueHandling = NullValueHandling.Ignore;
                // The folder is built from the temp path, a looked-up name, champs, processType
                // and uid. It is not created here, so it must already exist or opening the writer
                // throws.
                string tempDir = Path.Combine(new string[] { Path.GetTempPath(), StringLookup.Lookup(107478), champs, processType, uid });
                // This path is built exactly as the writer's path below. Every occurrence of one
                // looked-up string in idperiode is replaced by another before it becomes part of
                // the file name.
                string counterFile = Path.Combine(tempDir, finess + StringLookup.Lookup(42090) + idperiode.Replace(StringLookup.Lookup(88330), StringLookup.Lookup(42090)) + StringLookup.Lookup(151482) + uid + StringLookup.Lookup(141938));

                using (StreamWriter sw = new(Path.Combine(tempDir, finess + StringLookup.Lookup(42090) + idperiode.Replace(StringLookup.Lookup(88330), StringLookup.Lookup(42090)) + StringLookup.Lookup(151482) + uid + StringLookup.Lookup(141938)), false, utf8))
                using (JsonWriter writer = new JsonTextWriter(sw))
                {
                    await writer.WriteStartArrayAsync().ConfigureAwait(false);

                    using (var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";"))
                    {
                        connection.Open();
                        var command = connection.CreateCommand();
                        // This command is not in a using block and is disposed explicitly after
                        // the reader closes. An exception before that leaves disposal to the
                        // connection's using.
                        command.CommandText = @"SELECT recordtype,counter FROM dataarray WHERE key = @key";
                        command.Parameters.AddWithValue("@key", uid ?? "");

                        command.Prepare();

                        using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);

                        while (reader.Read())
                        {
                            // Both columns are written as strings, and a NULL column becomes an
                            // empty string through DBNull.ToString.
                            DataCounter datacounter = new()
                            {
                                recordtype = reader["recordtype"].ToString(),
                                counter = reader["counter"].ToString()
                            };
                            serializer.Serialize(writer, datacounter);
                        }

                        reader.Close();
                        command.Dispose();
                        connection.Close();
                    }

                    await writer.WriteEndArrayAsync().ConfigureAwait(false);
                    await writer.FlushAsync().ConfigureAwait(false);
                    await writer.CloseAsync().ConfigureAwait(false);
                }

                // File.Copy without the overwrite flag throws an IOException if resFileCounter
                // already exists.
                File.Copy(counterFile, resFileCounter);

                serializer = null;
                tempDir = null;
                counterFile = null;
            }
            catch (Exception ex)
            {
                _logger.LogError(StringLookup.Lookup(65894) + ex.Message + StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the scalar from a looked-up query with key appended. SQLite integers come back
        /// as Int64, which the cast to long relies on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<long> CountVerifStatus(string key)
        {
            long count = 0;
            try
            {
                using (var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";"))
                {
                    connection.Open();
                    using var command = connection.CreateCommand();
                    // Each single quote in key is doubled, the escape SQL uses inside a string
                    // literal, and a closing quote is appended. A null key adds nothing before
                    // that quote.
                    command.CommandText = StringLookup.Lookup(143812) + key?.Replace("'", "''") + "'";
                    command.Prepare();

                    count = (long)await command.ExecuteScalarAsync().ConfigureAwait(false);
                    connection.Close();
                }
                return count;
            }
            catch (Exception ex)
            {
                _logger.LogError(StringLookup.Lookup(65894) + ex.Message + StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Deletes the datastore rows for one key, then every dataVrule row whatever its key. Both
        /// deletes run in separate statements without a shared transaction.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task RemoveFromDb(string key)
        {
            try
            {
                using (var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";"))
                {
                    connection.Open();

                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = @"DELETE FROM datastore WHERE key = @key";
                        command.Parameters.AddWithValue("@key", key ?? "");
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    using (var command = connection.CreateCommand())
                    {
                        // This delete has no WHERE clause, so the key does not limit it.
                        command.CommandText = @"DELETE FROM dataVrule";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(StringLookup.Lookup(65894) + ex.Message + StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Empties dataassuranceMaladie and dataVrule completely in the first file. InitDb calls it
        /// to start each run without rows from an earlier one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task RemoveFromDb()
        {
            try
            {
                using (var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";"))
                {
                    connection.Open();

                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = @"DELETE FROM dataassuranceMaladie";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = @"DELETE FROM dataVrule";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(StringLookup.Lookup(65894) + ex.Message + StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Removes dataassuranceMaladie rows of one record type, then every dataVrule row. A null
        /// recordtype matches only rows whose recordtype is an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task RemoveFromDbByRecordType(string recordtype)
        {
            try
            {
                using (var connection = new SqliteConnection("Data Source=" + _ancnamDbPath + ";"))
                {
                    connection.Open();

                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = @"DELETE FROM dataassuranceMaladie WHERE recordtype = @recordtype";
                        command.Parameters.AddWithValue("@recordtype", recordtype ?? "");
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = @"DELETE FROM dataVrule";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(StringLookup.Lookup(65894) + ex.Message + StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// _ancnamDbPath is used by every method except SaveToDb, which is the only method besides
        /// InitDb to use _varsDbPath. Both paths are set only by InitDb.
        /// </summary>
        private readonly ILogger _logger;
        private string _ancnamDbPath;
        private string _varsDbPath;
    }
}

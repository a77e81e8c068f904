/*
 * Keeps two SQLite database files under a working directory: one holds verification-status rows,
 * the other holds key and file-name pairs written by SaveToDb. InitDb must run first, because it
 * sets the two path fields that every other method uses to build its connection string.
 * SaveVerifStatusToDb drains a concurrent bag of VerifStatus objects into the status database
 * inside one transaction. Other methods read those rows back as fixed-layout output lines, a JSON
 * log, JSON counters, a count or a string stream, and delete methods purge rows and then run a
 * shared follow-up statement. Each method opens its own connection, runs its commands and closes
 * it, and most log the message and stack trace before rethrowing. Caller values are spliced
 * between looked-up SQL fragments after their apostrophes are doubled, while SaveToDb and
 * SaveVerifStatusToDb bind parameters instead.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Quatevia.Security.Cryptography;
using Microsoft.Extensions.Logging;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SharedCommon;
using StringTable;

namespace Quatevia.Druides.MiWig.RsfAce.Utils
{
    /// <summary>
    /// Instances carry no open connection, only the two paths, so methods can be called
    /// independently once InitDb has completed.
    /// </summary>
    public class DruidesLocalDb
    {

        /// <summary>
        /// Receives the error line written by every catch block before the exception is rethrown.
        /// </summary>
        private readonly ILogger _log;

        /// <summary>
        /// Path of the second database, set by InitDb from tmpdir plus a looked-up file name; only
        /// InitDb and SaveToDb open it.
        /// </summary>
        private string _constLocalDbPathName;
        /// <summary>
        /// Path of the status database, set by InitDb; every method except SaveToDb connects to it,
        /// so it must be set before they are called.
        /// </summary>
        private string _verifStatusLocalDbPathName;


        /// <summary>
        /// Only stores the logger; no file or database is touched until InitDb runs.
        /// </summary>
        public DruidesLocalDb(ILogger<DruidesLocalDb> log)
        {
            _log = log;
        }


        /// <summary>
        /// Creates the directory, fixes both database paths, then runs nine setup statements
        /// against the status database. It then runs the parameterless RemoveFromDb on that
        /// database and finally runs nine statements against the second one. The first eight
        /// statements are the same looked-up texts for both databases; only the ninth differs.
        /// Calling it again with another tmpdir repoints both fields for every later call.
        /// </summary>
        public async Task InitDb(string tmpdir = @"/tmp/data")
        {


            // A failure at any step is logged and rethrown, and path fields already assigned stay
            // set.
            try
            {

                // creation du dossier si il n'existe pas
                if (!Directory.Exists(tmpdir))
                {
                    // CreateDirectory also creates any missing parent folders, so a nested tmpdir
                    // works on first run.
                    Directory.CreateDirectory(tmpdir);
                }

                // Nom du fichier de la base de donnée dans la quelle sont stockés les constantes des rec
                this._constLocalDbPathName = Path.Combine(tmpdir, StringLookup.Lookup(132792));
                // Nom du fichier de la base de donnée dans la quelle sont stockés les status de verif des enregistrements
                this._verifStatusLocalDbPathName = Path.Combine(tmpdir, StringLookup.Lookup(150176));

                // Every connection string in this class is a looked-up prefix, the file path and a
                // looked-up suffix; SQLite creates the file on first open if it does not exist.
                using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        // One command object is reused: each step replaces CommandText, prepares
                        // it and awaits it before the next, so the statements run strictly in this
                        // order.
                        cmd.CommandText = StringLookup.Lookup(108620);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd.CommandText = StringLookup.Lookup(132846);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd.CommandText = StringLookup.Lookup(132900);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd.CommandText = StringLookup.Lookup(132948);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd.CommandText = StringLookup.Lookup(133014);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd.CommandText = StringLookup.Lookup(133078);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd.CommandText = StringLookup.Lookup(108664);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd.CommandText = StringLookup.Lookup(133130);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd.CommandText = StringLookup.Lookup(133188);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    conn.Close();
                }


                // Runs only after the status setup statements above, and it relies on
                // _verifStatusLocalDbPathName already being assigned.
                await this.RemoveFromDb().ConfigureAwait(false);

                // Same statement sequence as above, applied to the second database file.
                using (var conn2 = new SqliteConnection(StringLookup.Lookup(108592) + this._constLocalDbPathName + StringLookup.Lookup(448)))
                {
                    conn2.Open();

                    using (var cmd2 = conn2.CreateCommand())
                    {
                        cmd2.CommandText = StringLookup.Lookup(108620);
                        cmd2.Prepare();
                        await cmd2.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd2.CommandText = StringLookup.Lookup(132846);
                        cmd2.Prepare();
                        await cmd2.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd2.CommandText = StringLookup.Lookup(132900);
                        cmd2.Prepare();
                        await cmd2.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd2.CommandText = StringLookup.Lookup(132948);
                        cmd2.Prepare();
                        await cmd2.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd2.CommandText = StringLookup.Lookup(133014);
                        cmd2.Prepare();
                        await cmd2.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd2.CommandText = StringLookup.Lookup(133078);
                        cmd2.Prepare();
                        await cmd2.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd2.CommandText = StringLookup.Lookup(108664);
                        cmd2.Prepare();
                        await cmd2.ExecuteNonQueryAsync().ConfigureAwait(false);

                        cmd2.CommandText = StringLookup.Lookup(133130);
                        cmd2.Prepare();
                        await cmd2.ExecuteNonQueryAsync().ConfigureAwait(false);

                        // The ninth statement is the one step that differs from the status
                        // database sequence.
                        cmd2.CommandText = StringLookup.Lookup(133872);
                        cmd2.Prepare();
                        await cmd2.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    conn2.Close();
                }
            }
            catch (Exception e)
            {
                // The bare throw keeps the original stack trace for the caller after the error has
                // been logged.
                _log.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }

        }


        /// <summary>
        /// Reads every status row matching uid and spreads each row's Data list over several
        /// writers from lof_sw, chosen by looked-up key names. Rows get a running eight-digit
        /// number that is stamped into the lines. It also collects two sets of key parts and hands
        /// each set to SecurityUtilsQuatevia to create one key file. The caller owns the writers
        /// and must supply every key used below, or the dictionary indexer throws.
        /// </summary>
        public async Task SaveRsfAceToFile(Dictionary<string, StreamWriter> lof_sw,
                string finess, string year, string periode,
                string uid, string kscryptfilenane, string kscryptfilenanecnam)
        {
            try
            {

                // Placeholders compared with CompareOrdinal over 16 or 128 characters. A field
                // matches only when its first 16 (or 128) characters are all 'X'. A field shorter
                // than that never matches; for example, "XX" compared with 16 X's is nonzero, so
                // that field is kept.
                string pattern1 = new string('X', 16);
                string pattern2 = new string('X', 128);

                // on utilise des hashset car ils sont plus performant pour ce genre d'opertaion 
                var setkeypart = new HashSet<string>();
                // Second set, filled from entry 7 and written to the second key file; a HashSet
                // keeps each distinct value once.
                var setkeypartcnam = new HashSet<string>();

                using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
                {
                    conn.Open();


                    using (var cmd = conn.CreateCommand())
                    {
                        // Encoding without BOM, used to decode the stored JSON bytes back to text.
                        UTF8Encoding encoding = new UTF8Encoding(false);
                        // uid is spliced after doubling its apostrophes, so a'b becomes a''b
                        // inside the literal.
                        cmd.CommandText = StringLookup.Lookup(150206) + EscapeSqlValue(uid) + StringLookup.Lookup(3270);
                        cmd.Prepare();
                        using (var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                        {
                            // Counts every row read, including rows skipped for having fewer than
                            // 10 entries, so a skipped row still uses up a number.
                            int c = 0;
                            while (await reader.ReadAsync().ConfigureAwait(false))
                            {
                                c += 1;
                                // For example, c = 42 gives "00000042". PadLeft never truncates,
                                // so from 100,000,000 on the value is nine characters.
                                string slen8levenement = c.ToString().PadLeft(8, '0');


                                // The looked-up column is cast to byte[], decoded as UTF-8 and
                                // deserialized, and only its Data list is used.
                                List<String> lofstr = JsonConvert.DeserializeObject<VerifStatus>(encoding.GetString((byte[])reader[ StringLookup.Lookup(136042) ])).Data;

                                // Entries 0 to 9 are read below by position, so a shorter list
                                // writes nothing for that row.
                                if (lofstr.Count >= 10)
                                {
                                    // Characters 145 to 152 of entry 0 are replaced by the row
                                    // number, keeping the first 145 and everything from index 153.
                                    // Entry 0 must be at least 153 characters long, or Substring
                                    // throws.
                                    await lof_sw[ StringLookup.Lookup(150328) ].WriteAsync(lofstr.ElementAt(0).Substring(0, 145) + slen8levenement + lofstr.ElementAt(0).Substring(153) + StringLookup.Lookup(37070)).ConfigureAwait(false);

                                    // entete des enveloppes
                                    if (string.CompareOrdinal(lofstr.ElementAt(1).Split(';')[ 0 ], 0, pattern1, 0, 16) != 0)
                                    {
                                        // Written only when the first ';'-separated field of entry
                                        // 1 is not the 16-X placeholder; this writer also receives
                                        // entries 3, 4 and 5, each followed by the separator, the
                                        // row number and the line ending.
                                        await lof_sw[ StringLookup.Lookup(150346) ].WriteAsync(lofstr.ElementAt(1) + StringLookup.Lookup(448) + slen8levenement + StringLookup.Lookup(37070)).ConfigureAwait(false);
                                    }

                                    // entete des sejours
                                    if (string.CompareOrdinal(lofstr.ElementAt(2).Split(';')[ 0 ], 0, pattern1, 0, 16) != 0)
                                    {
                                        // Entry 2 goes to its own writer, under the same
                                        // placeholder test as entry 1.
                                        await lof_sw[ StringLookup.Lookup(150370) ].WriteAsync(lofstr.ElementAt(2) + StringLookup.Lookup(448) + slen8levenement + StringLookup.Lookup(37070)).ConfigureAwait(false);
                                    }

                                    // entete des uma
                                    if (!string.IsNullOrEmpty(lofstr.ElementAt(3).Trim()))
                                    {
                                        // Entry 3 is tested after trimming but written as stored,
                                        // with surrounding spaces kept.
                                        await lof_sw[ StringLookup.Lookup(150346) ].WriteAsync(lofstr.ElementAt(3) + StringLookup.Lookup(448) + slen8levenement + StringLookup.Lookup(37070)).ConfigureAwait(false);
                                    }

                                    // lignes d'acte uma
                                    if (!string.IsNullOrEmpty(lofstr.ElementAt(4).Trim()) && string.CompareOrdinal(
                                                lofstr.ElementAt(4).Trim(), 0,
                                                pattern2, 0,
                                                128) !=
                                        0)
                                    {
                                        // Entry 4 must be non-blank, and its trimmed text must not
                                        // begin with 128 X's.
                                        await lof_sw[ StringLookup.Lookup(150346) ].WriteAsync(lofstr.ElementAt(4) + StringLookup.Lookup(448) + slen8levenement + StringLookup.Lookup(37070)).ConfigureAwait(false);
                                    }

                                    // Entry 5 is written for every row that has ten or more
                                    // entries, with no placeholder check.
                                    await lof_sw[ StringLookup.Lookup(150346) ].WriteAsync(lofstr.ElementAt(5) + StringLookup.Lookup(448) + slen8levenement + StringLookup.Lookup(37070)).ConfigureAwait(false);

                                    // hash pour generer le .crypt.mcod on gere 2 hash un pour les .mcod et un pour les .mcod.mco001
                                    if (string.CompareOrdinal(lofstr.ElementAt(6), 0,
                                                pattern1, 0, 16) !=
                                        0)
                                    {
                                        // Entry 6 is tested whole, not split on ';', and is added
                                        // unless it starts with the 16-X placeholder.
                                        setkeypart.Add(lofstr.ElementAt(6));
                                    }

                                    if (string.CompareOrdinal(lofstr.ElementAt(7), 0,
                                                pattern1, 0, 16) !=
                                        0)
                                    {
                                        // Entry 7 gets the same test and feeds the second set.
                                        setkeypartcnam.Add(lofstr.ElementAt(7));
                                    }

                                    // pour les .csv de controle
                                    string[ ] mySplit = lofstr.ElementAt(8).Split(';');
                                    // Entry 8 is split on ';', and fields 0 and 2 are written with
                                    // the row number between them; fewer than three fields throws
                                    // IndexOutOfRangeException.
                                    await lof_sw[ StringLookup.Lookup(150404) ].WriteAsync(mySplit[ 0 ] + StringLookup.Lookup(448) + slen8levenement + StringLookup.Lookup(448) + mySplit[ 2 ] + StringLookup.Lookup(37070)).ConfigureAwait(false);

                                    // Every entry from index 9 to the end becomes one line, so
                                    // rows can carry any number of trailing lines.
                                    for (int i = 9; i < lofstr.Count; i++)
                                    {
                                        // The first eight characters of each trailing entry are
                                        // replaced by the row number, so each entry needs at least
                                        // eight characters.
                                        await lof_sw[ StringLookup.Lookup(1024) ].WriteAsync(slen8levenement + lofstr.ElementAt(i).Substring(8) + StringLookup.Lookup(37070)).ConfigureAwait(false);
                                    }
                                }
                            }

                            // Added after the read loop, so it is present even when no row matched
                            // uid; only the first set gets it.
                            setkeypart.Add(SecurityUtilsQuatevia.AesCryptedKeyPairs);
                        }
                    }

                    conn.Close();
                }

                // Runs after the connection is closed. Each set goes to its own file name, and the
                // second set may be empty.
                SecurityUtilsQuatevia.AesSessionKeyFileCreate(kscryptfilenane, setkeypart);
                SecurityUtilsQuatevia.AesSessionKeyFileCreate(kscryptfilenanecnam, setkeypartcnam);
            }
            catch (Exception e)
            {
                _log.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Inserts one row into the second database with key and zipfilename bound as parameters,
        /// so no apostrophe doubling is needed. Needs InitDb to have set _constLocalDbPathName
        /// first.
        /// </summary>
        public async Task SaveToDb(string key, string zipfilename)
        {

            try
            {
                using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._constLocalDbPathName + StringLookup.Lookup(448)))
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = StringLookup.Lookup(138780);
                        cmd.Parameters.AddWithValue(StringLookup.Lookup(138876), key);
                        // The file name is stored as UTF-8 bytes without BOM rather than as text.
                        cmd.Parameters.AddWithValue(StringLookup.Lookup(138888), new UTF8Encoding(false).GetBytes(zipfilename));
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    conn.Close();
                }

            }
            catch (Exception e)
            {
                _log.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }

        }

        /// <summary>
        /// Runs four looked-up statements on the status database in order. There is no try/catch,
        /// so failures reach the caller without being logged.
        /// </summary>
        public async Task RazIndexes()
        {
            using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = StringLookup.Lookup(145140);
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = StringLookup.Lookup(145078);
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = StringLookup.Lookup(150422);
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = StringLookup.Lookup(150494);
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Runs four looked-up statements on the status database in order, and like RazIndexes it
        /// does not log failures.
        /// </summary>
        public async Task CreateIndexes()
        {
            using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = StringLookup.Lookup(150562);
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = StringLookup.Lookup(150686);
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = StringLookup.Lookup(150802);
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = StringLookup.Lookup(150950);
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                conn.Close();
            }
        }


        /// <summary>
        /// Writes bag items as rows in one transaction through one prepared six-parameter command.
        /// With forced set, it drains the bag until it is seen empty and ignores nbRec. Otherwise
        /// it loops until the bag is empty and at least nbRec iterations have run, so producers
        /// adding to cb meanwhile are still picked up.
        /// </summary>
        public async Task SaveVerifStatusToDb(ConcurrentBag<VerifStatus> cb, long nbRec = 0, bool forced = false)
        {

            try
            {
                UTF8Encoding encoding = new UTF8Encoding(false);

                // Counts loop iterations, not inserted rows; it is used only in the non-forced
                // loop.
                long i = 0;

                using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
                {
                    conn.Open();
                    // All inserts share this transaction and are committed once at the end, so a
                    // failure before Commit leaves none of them stored.
                    using (var txn = conn.BeginTransaction())
                    {
                        using (var cmd = conn.CreateCommand())
                        {

                            // Parameters are created once and prepared once; each row only
                            // reassigns their values before executing.
                            cmd.CommandText = StringLookup.Lookup(151056);
                            var parKey = new SqliteParameter(StringLookup.Lookup(138876), DbType.String);
                            var parUidTrait = new SqliteParameter(StringLookup.Lookup(140454), DbType.String);
                            var parUidDoss = new SqliteParameter(StringLookup.Lookup(140486), DbType.String);
                            var parUidRec = new SqliteParameter(StringLookup.Lookup(140512), DbType.String);
                            // Receives the whole object serialized to JSON and encoded as UTF-8
                            // bytes.
                            var parData = new SqliteParameter(StringLookup.Lookup(140538), DbType.Binary);
                            var parVal = new SqliteParameter(StringLookup.Lookup(140590), DbType.Boolean);

                            cmd.Parameters.Add(parKey);
                            cmd.Parameters.Add(parUidTrait);
                            cmd.Parameters.Add(parUidDoss);
                            cmd.Parameters.Add(parUidRec);
                            cmd.Parameters.Add(parData);
                            cmd.Parameters.Add(parVal);


                            cmd.Prepare();

                            // TryTake can fail when another consumer empties the bag between the
                            // IsEmpty check and the take; the loop then re-checks IsEmpty.
                            while (forced && !cb.IsEmpty)
                            {

                                if (cb.TryTake(out var infoTmp))
                                {

                                    // Row key is UidTraitement, a looked-up separator, UidDossier,
                                    // a second looked-up separator, then UidRecord.
                                    parKey.Value = infoTmp.UidTraitement + StringLookup.Lookup(141596) + infoTmp.UidDossier + StringLookup.Lookup(141602) + infoTmp.UidRecord;
                                    parUidTrait.Value = infoTmp.UidTraitement;
                                    // Holds the same first two parts as the key with the first
                                    // separator, so it equals the key's leading segment.
                                    parUidDoss.Value = infoTmp.UidTraitement + StringLookup.Lookup(141596) + infoTmp.UidDossier;
                                    // parUidRec is bound to the object's Type value.
                                    parUidRec.Value = infoTmp.Type;
                                    parData.Value = encoding.GetBytes(JsonConvert.SerializeObject(infoTmp));
                                    parVal.Value = infoTmp.IsItOK;

                                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                                }
                            }

                            // With nbRec = 3 and an empty bag, the loop makes three passes that
                            // insert nothing and then exits. With nbRec = 3 and five items, it
                            // inserts all five, ends with i = 5 and stops once the bag is empty.
                            while (!forced && (!cb.IsEmpty || i < nbRec))
                            {
                                // Incremented before TryTake, so failed takes also count toward
                                // nbRec.
                                i += 1;
                                if (cb.TryTake(out var infoTmp))
                                {

                                    parKey.Value = infoTmp.UidTraitement + StringLookup.Lookup(141596) + infoTmp.UidDossier + StringLookup.Lookup(141602) + infoTmp.UidRecord;
                                    parUidTrait.Value = infoTmp.UidTraitement;
                                    parUidDoss.Value = infoTmp.UidTraitement + StringLookup.Lookup(141596) + infoTmp.UidDossier;
                                    parUidRec.Value = infoTmp.Type;
                                    parData.Value = encoding.GetBytes(JsonConvert.SerializeObject(infoTmp));
                                    parVal.Value = infoTmp.IsItOK;

                                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                                }
                            }

                            parKey = null;
                            parUidTrait = null;
                            parUidDoss = null;
                            parUidRec = null;
                            parData = null;
                            parVal = null;
                        }

                        // Reached only when every insert succeeded; if an exception is thrown
                        // first, disposing the uncommitted transaction rolls it back.
                        txn.Commit();

                        conn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                _log.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Runs the looked-up statement with recordtype spliced in after doubling apostrophes, then
        /// the follow-up statement that both RemoveFromDb overloads also run.
        /// </summary>
        public async Task RemoveFromDbByRecordType(string recordtype)
        {
            try
            {
                using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = StringLookup.Lookup(144446) + EscapeSqlValue(recordtype) + StringLookup.Lookup(3270);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    using (var cmd2 = conn.CreateCommand())
                    {
                        // The same follow-up statement, run on the same connection after the first
                        // command completes.
                        cmd2.CommandText = StringLookup.Lookup(144114);
                        cmd2.Prepare();
                        await cmd2.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }


                    conn.Close();
                }
            }
            catch (Exception e)
            {
                _log.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Returns true when the query built around key yields at least one row; no column value is
        /// read.
        /// </summary>
        public async Task<bool> OkRecordsSetNotEmpty(string key)
        {
            try
            {
                bool output = false;

                using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = StringLookup.Lookup(151348) + EscapeSqlValue(key) + StringLookup.Lookup(3270);
                        cmd.Prepare();
                        var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false);


                        // HasRows only reports whether the result set is non-empty, and the reader
                        // is closed right after.
                        output = reader.HasRows;

                        reader.Close();
                    }

                    conn.Close();
                }

                return output;
            }
            catch (Exception e)
            {
                _log.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Streams one formatted string per row of the same query that CreateLogFromVerifStatus
        /// uses. As an async iterator, the connection and reader stay open while the caller
        /// enumerates and are disposed when enumeration finishes or the enumerator is disposed.
        /// Failures are not logged.
        /// </summary>
        public async IAsyncEnumerable<string> GetVerifStatusList(string key)
        {

            using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = StringLookup.Lookup(141812) + EscapeSqlValue(key) + StringLookup.Lookup(3270);
                    cmd.Prepare();
                    using (var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        // Rows are pulled through the reader's synchronous enumerator, one
                        // IDataRecord per row.
                        foreach (IDataRecord record in reader)
                        {
                            // The raw column value is passed as argument 0 to a looked-up format
                            // string.
                            yield return string.Format(StringLookup.Lookup(38002), record[ StringLookup.Lookup(136042) ]);
                        }
                    }
                }

                conn.Close();
            }
        }


        /// <summary>
        /// Writes a JSON array to filename, overwriting it, with one element per row of the key
        /// query. Each row's bytes are deserialized into VerifStatusLightWoData, so only that
        /// type's members survive, then serialized again with null members omitted.
        /// </summary>
        public async Task CreateLogFromVerifStatus(string key, string filename)
        {

            try
            {

                var serializer = new JsonSerializer();
                // JavaScriptDateTimeConverter writes dates as JavaScript new Date(...) constructor
                // calls, so the output is not strict JSON when dates are present.
                serializer.Converters.Add(new JavaScriptDateTimeConverter());
                serializer.NullValueHandling = NullValueHandling.Ignore;

                using (var writer = new StreamWriter(filename, false, new UTF8Encoding(false)))
                {
                    var jsonWriter = new JsonTextWriter(writer);

                    // The array is opened before the query runs, so a failure while reading leaves
                    // a partial file before the exception is rethrown.
                    await jsonWriter.WriteStartArrayAsync().ConfigureAwait(false);

                    using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
                    {
                        conn.Open();

                        using (var cmd = conn.CreateCommand())
                        {
                            UTF8Encoding encoding = new UTF8Encoding(false);

                            cmd.CommandText = StringLookup.Lookup(141812) + EscapeSqlValue(key) + StringLookup.Lookup(3270);
                            cmd.Prepare();
                            using (var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                            {
                                while (reader.Read())
                                {
                                    // Rows are read synchronously even though the reader was
                                    // opened asynchronously.
                                    serializer.Serialize(jsonWriter, JsonConvert.DeserializeObject<VerifStatusLightWoData>(encoding.GetString((byte[])reader[ StringLookup.Lookup(136042) ]) ?? string.Empty));
                                }
                            }
                        }

                        conn.Close();
                    }

                    // The closing bracket, flush and close must happen before the using block
                    // disposes the StreamWriter, or the file ends without its tail.
                    await jsonWriter.WriteEndArrayAsync().ConfigureAwait(false);

                    await jsonWriter.FlushAsync().ConfigureAwait(false);
                    await jsonWriter.CloseAsync().ConfigureAwait(false);
                }

            }
            catch (Exception e)
            {
                _log.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }

        }

        /// <summary>
        /// Writes a JSON array of DataCounter objects, one per row of a query filtered on uid, to a
        /// file under the system temp folder, then copies that file to resFileCounter.
        /// </summary>
        public async Task CreateDataCounterFromVerifStatus(string uid, string champs, string processType,
            string finess, string idperiode,
            string resFileCounter)
        {

            try
            {

                var serializer = new JsonSerializer();
                serializer.Converters.Add(new JavaScriptDateTimeConverter());
                serializer.NullValueHandling = NullValueHandling.Ignore;

                // The folder is the temp path, a looked-up segment, champs, processType and uid.
                // It is not created here, so the StreamWriter throws DirectoryNotFoundException if
                // it is missing.
                string dosdestin = Path.Combine(Path.GetTempPath(), StringLookup.Lookup(107478), champs, processType, uid);

                // The name is finess, a separator, idperiode with one looked-up substring replaced
                // by that separator, a looked-up infix, uid and a looked-up ending.
                var filename = Path.Combine(dosdestin,
                    finess + StringLookup.Lookup(42090) + idperiode.Replace(StringLookup.Lookup(88330), StringLookup.Lookup(42090)) + StringLookup.Lookup(151482) + uid + StringLookup.Lookup(141938));


                using (var writer = new StreamWriter(filename, false, new UTF8Encoding(false)))
                {
                    var jsonWriter = new JsonTextWriter(writer);

                    await jsonWriter.WriteStartArrayAsync().ConfigureAwait(false);

                    using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
                    {
                        conn.Open();

                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = StringLookup.Lookup(151502) + EscapeSqlValue(uid) + StringLookup.Lookup(3270);
                            cmd.Prepare();
                            using (var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                            {
                                while (reader.Read())
                                {
                                    // Both columns are turned into strings with ToString, so
                                    // counter is written as a JSON string, not a number.
                                    serializer.Serialize(jsonWriter, new DataCounter()
                                    {
                                        recordtype= reader[StringLookup.Lookup(135500)].ToString(),
                                        counter=reader[StringLookup.Lookup(142732)].ToString()
                                    });


                                }
                            }
                        }

                        conn.Close();
                    }

                    await jsonWriter.WriteEndArrayAsync().ConfigureAwait(false);

                    await jsonWriter.FlushAsync().ConfigureAwait(false);
                    await jsonWriter.CloseAsync().ConfigureAwait(false);
                }


                // Copying happens after the writer is disposed, so the full file is copied.
                // Without the overwrite flag, File.Copy throws IOException when resFileCounter
                // already exists.
                File.Copy(filename, resFileCounter);
            }
            catch (Exception e)
            {
                _log.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }

        }


        /// <summary>
        /// Returns the single value of the count query for key.
        /// </summary>
        public async Task<long> CountVerifStatus(string key)
        {

            try
            {

                long result = 0;


                using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = StringLookup.Lookup(143812) + EscapeSqlValue(key) + StringLookup.Lookup(3270);
                        cmd.Prepare();
                        // The scalar is unboxed straight to long, which fits SQLite integer
                        // results (returned as Int64). A null result makes the unboxing throw.
                        result = (long)await cmd.ExecuteScalarAsync().ConfigureAwait(false);
                    }

                    conn.Close();
                }

                return result;


            }
            catch (Exception e)
            {
                _log.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Runs the keyed statement with key spliced after doubling apostrophes, then the shared
        /// follow-up statement on the same connection.
        /// </summary>
        public async Task RemoveFromDb(string key)
        {
            try
            {
                using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = StringLookup.Lookup(144020) + EscapeSqlValue(key) + StringLookup.Lookup(3270);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }


                    using (var cmd2 = conn.CreateCommand())
                    {
                        cmd2.CommandText = StringLookup.Lookup(144114);
                        cmd2.Prepare();
                        await cmd2.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }


                    conn.Close();
                }
            }
            catch (Exception e)
            {
                _log.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Takes no caller input: it runs one fixed statement, then the shared follow-up. InitDb
        /// calls it right after preparing the status database.
        /// </summary>
        public async Task RemoveFromDb()
        {
            try
            {
                using (var conn = new SqliteConnection(StringLookup.Lookup(108592) + this._verifStatusLocalDbPathName + StringLookup.Lookup(448)))
                {
                    conn.Open();

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = StringLookup.Lookup(144182);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }


                    using (var cmd2 = conn.CreateCommand())
                    {
                        cmd2.CommandText = StringLookup.Lookup(144114);
                        cmd2.Prepare();
                        await cmd2.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }


                    conn.Close();
                }
            }
            catch (Exception e)
            {
                _log.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }
        }

        // double les apostrophes d'une valeur inseree dans un litteral SQL
        private static string EscapeSqlValue(string value)
        {
            // Null stays null through ?., and string concatenation then treats it as empty; for
            // example, a'b becomes a''b.
            return value?.Replace("'", "''");
        }
    }
}

/*
 * Drains a concurrent bag of VerifStatus items into a SQLite file and reads back what was stored.
 * Every item is upserted into the Main table. Some items are also upserted into TotalSej,
 * TableVfaTot or TableSeqSej, depending on their type and first data line. All writes in one call
 * share one connection and one transaction. The two readers query Main by key: one only tells
 * whether a row matches, the other streams the stored first data line of each match. Each method
 * opens its own connection from dbFilePath, so the database file is the only state they share.
 */
using SharedCommon;
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Polly;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Sejours.Utils
{
    public partial class DruidesLocalDb
    {
        /// <summary>
        /// In forced mode the loop drains the bag until it is empty. In normal mode it keeps
        /// polling until the bag is empty and at least nbRec loop turns have run, so a producer
        /// still filling the bag has that many turns to add items. A throw anywhere is logged and
        /// rethrown.
        /// </summary>
        public async Task FillInWithRecords(ConcurrentBag<VerifStatus> cb, long nbRec, bool forced)
        {
            try
            {
                var utf8 = new UTF8Encoding(false);
                // Three-character prefixes of a type "76" record's first data line that route it
                // to TableVfaTot.
                var keyList = new List<string> { "131", "104", "701" };
                // Prefixes that route a type "76" record to TableSeqSej. The list is only checked
                // with Contains, so its order and its repeated entry change nothing.
                var prefixSetB = new List<string> { "500", "017", "181", "024", "181", "026", "185" };
                using (var connection = new SqliteConnection($"Data Source={this.dbFilePath};"))
                {
                    connection.Open();

                    // If any statement throws, Commit is never reached and disposing the
                    // transaction rolls back every row written in this call.
                    using (var transaction = connection.BeginTransaction())
                    {
                        using (var firstCommand = connection.CreateCommand())
                        using (var prefixCommandB = connection.CreateCommand())
                        using (var extraCommand = connection.CreateCommand())
                        using (var fourthCommand = connection.CreateCommand())
                        {
                            // Only the normal branch uses this. It counts loop turns, including
                            // polls that found nothing, not stored items.
                            long processedCount = 0;

                            // On an Id conflict only Type, the JSON, the buffered line and IsItOK
                            // are overwritten, so UidTraitement and UidSejour keep the values from
                            // the first insert.
                            fourthCommand.CommandText = $"INSERT INTO Main({nameof(DruidesRecord.Id)},{nameof(DruidesRecord.UidTraitement)},{nameof(DruidesRecord.UidSejour)},{nameof(DruidesRecord.Type)},{nameof(DruidesRecord.JsonDruidesRecord)},{nameof(DruidesRecord.BufferedDruidesRecord)},{nameof(DruidesRecord.IsItOK)})VALUES(@Id,@UidTraitement,@UidSejour,@Type,@JsonDruidesRecord,@BufferedDruidesRecord,@IsItOK) ON CONFLICT(Id) DO UPDATE SET Type=@Type, JsonDruidesRecord=@JsonDruidesRecord, BufferedDruidesRecord=@BufferedDruidesRecord, IsItOK=@IsItOK;";
                            var keyParameter = new SqliteParameter("@Id", DbType.String);
                            // These parameter objects are also added to the other three commands,
                            // so the values assigned through fourthCommand for each item are the
                            // ones those commands send too.
                            var parameterTwo = new SqliteParameter("@UidTraitement", DbType.String);
                            var dossierParameter = new SqliteParameter("@UidSejour", DbType.String);
                            var parameterFour = new SqliteParameter("@Type", DbType.String);
                            var jsonParameter = new SqliteParameter("@JsonDruidesRecord", DbType.Binary);
                            var dataParameter = new SqliteParameter("@BufferedDruidesRecord", DbType.Binary);
                            var isOkParameter = new SqliteParameter("@IsItOK", DbType.Boolean);
                            fourthCommand.Parameters.Add(keyParameter);
                            fourthCommand.Parameters.Add(parameterTwo);
                            fourthCommand.Parameters.Add(dossierParameter);
                            fourthCommand.Parameters.Add(parameterFour);
                            fourthCommand.Parameters.Add(jsonParameter);
                            fourthCommand.Parameters.Add(dataParameter);
                            fourthCommand.Parameters.Add(isOkParameter);
                            // Preparing once lets every loop turn only swap parameter values
                            // before executing.
                            fourthCommand.Prepare();
                            extraCommand.CommandText = $"INSERT INTO TotalSej({nameof(DruidesRecord.DateHeureSortieReconstituee)},{nameof(DruidesRecord.UidTraitement)},{nameof(DruidesRecord.UidSejour)})VALUES(@DateHeureSortieReconstituee,@UidTraitement,@UidSejour) ON CONFLICT(UidSejour) DO UPDATE SET UidTraitement=@UidTraitement, DateHeureSortieReconstituee=@DateHeureSortieReconstituee;";
                            var labelParameter = new SqliteParameter("@DateHeureSortieReconstituee", DbType.String);
                            // Sharing dossierParameter and parameterTwo means TotalSej gets the
                            // same UidSejour and UidTraitement as the Main row being written.
                            extraCommand.Parameters.Add(dossierParameter);
                            extraCommand.Parameters.Add(parameterTwo);
                            extraCommand.Parameters.Add(labelParameter);
                            extraCommand.Prepare();
                            // TableVfaTot and TableSeqSej are keyed on UidSejour, so a later
                            // matching record for the same stay only overwrites UidTraitement.
                            firstCommand.CommandText = $"INSERT INTO TableVfaTot (UidSejour,UidTraitement)VALUES(@UidSejour,@UidTraitement) ON CONFLICT(UidSejour) DO UPDATE SET UidTraitement=@UidTraitement;";
                            firstCommand.Parameters.Add(dossierParameter);
                            firstCommand.Parameters.Add(parameterTwo);
                            firstCommand.Prepare();
                            prefixCommandB.CommandText = $"INSERT INTO TableSeqSej (UidSejour,UidTraitement)VALUES(@UidSejour,@UidTraitement) ON CONFLICT(UidSejour) DO UPDATE SET UidTraitement=@UidTraitement;";
                            prefixCommandB.Parameters.Add(dossierParameter);
                            prefixCommandB.Parameters.Add(parameterTwo);
                            prefixCommandB.Prepare();
                            // 1st part : forced to do update or insert
                            if (forced)
                            {
                                while (!cb.IsEmpty)
                                {
                                    // Another consumer can take the last item between the IsEmpty
                                    // check and TryTake. continue then rechecks IsEmpty instead of
                                    // using an unset status.
                                    if (!cb.TryTake(out VerifStatus currentStatus)) continue;
                                    fourthCommand.Parameters["@Id"].Value = currentStatus.UidTraitement + "_" + currentStatus.UidDossier + "_" + currentStatus.UidRecord + "_" + currentStatus.Id;
                                    fourthCommand.Parameters["@UidTraitement"].Value = currentStatus.UidTraitement;
                                    fourthCommand.Parameters["@UidSejour"].Value = currentStatus.UidTraitement + "_" + currentStatus.UidDossier;
                                    fourthCommand.Parameters["@Type"].Value = currentStatus.Type;
                                    // The whole status is serialized, Data included, and stored as
                                    // UTF-8 bytes without a byte-order mark.
                                    fourthCommand.Parameters["@JsonDruidesRecord"].Value = utf8.GetBytes(JsonConvert.SerializeObject(currentStatus));
                                    // Only the first Data line is kept. A null Data stores zero
                                    // bytes, while an empty Data array throws.
                                    fourthCommand.Parameters["@BufferedDruidesRecord"].Value = currentStatus.Data != null ? utf8.GetBytes(currentStatus.Data[0]) : utf8.GetBytes(string.Empty);
                                    fourthCommand.Parameters["@IsItOK"].Value = currentStatus.IsItOK;

                                    // Only records marked OK with type "160/1" write TotalSej,
                                    // keyed on the UidSejour already set above.
                                    if ((currentStatus.IsItOK) && currentStatus.Type == "160/1")
                                    {
                                        // Character 110 (index 109) of the first data line picks
                                        // the code: "+" gives "202", "-" gives "201", anything
                                        // else gives "200", as does a line shorter than 110
                                        // characters. A null Data throws.
                                        extraCommand.Parameters["@DateHeureSortieReconstituee"].Value = currentStatus.Data[0].PadRight(110).Substring(109, 1) switch
                                        {
                                            "+" => "202",
                                            "-" => "201",
                                            _ => "200"
                                        };
                                        // This runs before the Main upsert. Both are in the same
                                        // transaction, so a later failure undoes both.
                                        await extraCommand.ExecuteNonQueryAsync().ConfigureAwait(false);
                                    }

                                    await fourthCommand.ExecuteNonQueryAsync().ConfigureAwait(false);

                                    // The first three characters of the first data line pick the
                                    // extra table. keyList is checked first, and a prefix in
                                    // neither list writes nothing more. Examples: "104…" goes to
                                    // TableVfaTot, "024…" to TableSeqSej, "999…" nowhere. A line
                                    // shorter than three characters, or a null Data, throws.
                                    if (currentStatus.Type == "76")
                                    {
                                        var lateralite = currentStatus.Data[0].Substring(0, 3);
                                        if (keyList.Contains(lateralite))
                                        {
                                            await firstCommand.ExecuteNonQueryAsync().ConfigureAwait(false);
                                        }
                                        else if (prefixSetB.Contains(lateralite))
                                        {
                                            await prefixCommandB.ExecuteNonQueryAsync().ConfigureAwait(false);
                                        }
                                    }
                                }
                            }
                            // 2nd part : normal insertion
                            else
                            {
                                // The loop exits only when the bag is empty and processedCount has
                                // reached nbRec. Example: with nbRec 3 and an empty bag it polls
                                // three times and stops. With five items already queued it drains
                                // all five whatever nbRec is.
                                while (!cb.IsEmpty || (processedCount < nbRec))
                                {
                                    // Counting before TryTake makes empty polls use up the nbRec
                                    // budget as well.
                                    processedCount++;
                                    if (!cb.TryTake(out VerifStatus currentStatus)) continue;
                                    // The per-item steps from here on mirror the forced branch
                                    // exactly, so a change to one should be made to both.
                                    fourthCommand.Parameters["@Id"].Value = currentStatus.UidTraitement + "_" + currentStatus.UidDossier + "_" + currentStatus.UidRecord + "_" + currentStatus.Id;
                                    fourthCommand.Parameters["@UidTraitement"].Value = currentStatus.UidTraitement;
                                    fourthCommand.Parameters["@UidSejour"].Value = currentStatus.UidTraitement + "_" + currentStatus.UidDossier;
                                    fourthCommand.Parameters["@Type"].Value = currentStatus.Type;
                                    fourthCommand.Parameters["@JsonDruidesRecord"].Value = utf8.GetBytes(JsonConvert.SerializeObject(currentStatus));
                                    fourthCommand.Parameters["@BufferedDruidesRecord"].Value = currentStatus.Data != null ? utf8.GetBytes(currentStatus.Data[0]) : utf8.GetBytes(string.Empty);
                                    fourthCommand.Parameters["@IsItOK"].Value = currentStatus.IsItOK;

                                    if ((currentStatus.IsItOK) && currentStatus.Type == "160/1")
                                    {
                                        // Same mapping as in the forced branch: "+" at index 109
                                        // gives "202", "-" gives "201", anything else gives "200".
                                        extraCommand.Parameters["@DateHeureSortieReconstituee"].Value = currentStatus.Data[0].PadRight(110).Substring(109, 1) switch
                                        {
                                            "+" => "202",
                                            "-" => "201",
                                            _ => "200"
                                        };
                                        await extraCommand.ExecuteNonQueryAsync().ConfigureAwait(false);
                                    }

                                    await fourthCommand.ExecuteNonQueryAsync().ConfigureAwait(false);

                                    if (currentStatus.Type == "76")
                                    {
                                        // Same prefix routing as in the forced branch, with the
                                        // same throws on short or missing data.
                                        var lateralite = currentStatus.Data[0].Substring(0, 3);
                                        if (keyList.Contains(lateralite))
                                        {
                                            await firstCommand.ExecuteNonQueryAsync().ConfigureAwait(false);
                                        }
                                        else if (prefixSetB.Contains(lateralite))
                                        {
                                            await prefixCommandB.ExecuteNonQueryAsync().ConfigureAwait(false);
                                        }
                                    }
                                }
                            }
                        }
                        // Commit is reached only after the chosen loop ends, so no written row is
                        // visible to other connections before then.
                        transaction.Commit();
                        connection.Close();
                    }
                }

                await Task.CompletedTask;
                utf8 = null; keyList = null; prefixSetB = null;
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged, then the bare throw rethrows the
                // original exception with its stack intact.
                logger.LogError("Exception > " + ex.Message + @" - Stacktrace : " + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true when at least one Main row has Id or UidTraitement equal to the key. Unlike
        /// GetLocalDbData, it does not match on UidSejour.
        /// </summary>
        public async Task<bool> CheckLocalDbContainsKey(string key)
        {
            try
            {
                var result = false;
                using (var connection = new SqliteConnection($"Data Source={this.dbFilePath};"))
                {
                    connection.Open();
                    using (var requestCmd = connection.CreateCommand())
                    {
                        requestCmd.CommandText = @$"SELECT {nameof(DruidesRecord.JsonDruidesRecord)} FROM Main WHERE Id = @key OR {nameof(DruidesRecord.UidTraitement)} = @key;";
                        // A null key is bound as DBNull. Since "= NULL" is never true in SQL, a
                        // null key always yields false.
                        requestCmd.Parameters.AddWithValue("@key", (object)key ?? DBNull.Value);
                        requestCmd.Prepare();
                        var reader = await requestCmd.ExecuteReaderAsync().ConfigureAwait(false);
                        // Only the presence of a row matters here. The selected JSON column is
                        // never read.
                        result = reader.HasRows;
                        reader.Close();
                    }
                    connection.Close();
                }
                return result;
            }
            catch (Exception ex)
            {
                logger.LogError("Exception > " + ex.Message + @" - Stacktrace : " + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// An async iterator: the connection stays open until the caller finishes or disposes the
        /// enumeration. Exceptions reach the caller during enumeration, without the logging the
        /// other methods do.
        /// </summary>
        public async IAsyncEnumerable<string> GetLocalDbData(string key)
        {
            using (var connection = new SqliteConnection($"Data Source={this.dbFilePath};"))
            {
                connection.Open();
                using (var requestCmd = connection.CreateCommand())
                {
                    // The key may be a full Id, a UidTraitement, or a UidSejour such as "T1_D9",
                    // so one call can return every record of a stay, with records of the same Type
                    // kept together.
                    requestCmd.CommandText = @$"SELECT {nameof(DruidesRecord.BufferedDruidesRecord)} FROM Main WHERE Id = @key OR {nameof(DruidesRecord.UidTraitement)} = @key OR UidSejour = @key ORDER BY Type;";
                    requestCmd.Parameters.AddWithValue("@key", (object)key ?? DBNull.Value);
                    requestCmd.Prepare();
                    using (var reader = await requestCmd.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        while (await reader.ReadAsync().ConfigureAwait(false))
                        {
                            // Bytes are written and read back as UTF-8. The cast throws if the
                            // column is NULL.
                            yield return Encoding.UTF8.GetString((byte[])reader[0]);
                        }
                    }
                }
            }
        }
    }
}

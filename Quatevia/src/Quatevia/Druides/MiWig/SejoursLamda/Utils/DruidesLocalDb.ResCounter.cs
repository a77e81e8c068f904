/*
 * Extends the local SQLite helper with three operations on per-uid tables in the database at
 * dataDirectory. The first writes per-record-type row counts to a JSON file. The second drops a
 * table together with its adb row, and the third counts a table's rows. Table names come from
 * caller-supplied keys, so each method passes them through QuoteIdentifier before splicing them
 * into SQL text. Every method opens its own connection, logs any exception with its stack trace
 * through logger and rethrows it.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using SharedCommon;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace Quatevia.Druides.MiWig.SejoursLamda.Utils
{
    public partial class DruidesLocalDb
    {
        /// <summary>
        /// Streams a JSON array of recordtype/counter objects into a file under the temp folder's
        /// DRUIDES/champs/processType/uid directory, then copies that file to resFileCounter. The
        /// directory must already exist, since only the file is created. The file name joins
        /// finess, idperiode with spaces turned to underscores, and uid: finess 123, idperiode "P
        /// 1" and uid ab give 123_P_1_ab_Counter.json.
        /// </summary>
        public async Task resCounter(string champs, string processType, string uid, string resFileCounter, string finess, string idperiode)
        {
            try
            {
                // UTF-8 without a byte-order mark, so the file starts directly with the opening
                // bracket.
                var encoding = new UTF8Encoding(false);

                var jsonSerializer = new JsonSerializer();
                // Null properties are left out of each serialized object, and any DateTime value
                // would be written in the JavaScript Date constructor form.
                jsonSerializer.Converters.Add(new JavaScriptDateTimeConverter());
                jsonSerializer.NullValueHandling = NullValueHandling.Ignore;
                String pathLocalDb = Path.Combine(Path.GetTempPath(), "DRUIDES", champs, processType, uid);
                string jsonFile = Path.Combine(pathLocalDb, finess + "_" + idperiode.Replace(" ", "_") + "_" + uid + "_Counter.json");

                // Append is false, so an earlier file of the same name is overwritten. Elements
                // are written as rows are read rather than built up in memory first.
                using (var sw = new StreamWriter(Path.Combine(pathLocalDb, finess + "_" + idperiode.Replace(" ", "_") + "_" + uid + "_Counter.json"), false, encoding))
                {
                    var jsonTextWriter = new JsonTextWriter(sw);
                    await jsonTextWriter.WriteStartArrayAsync().ConfigureAwait(false);

                    using (var sqlconnection = new SqliteConnection(@"Data Source=" + dataDirectory + @";"))
                    {
                        sqlconnection.Open();
                        using (SqliteCommand sqlcommand = sqlconnection.CreateCommand())
                        {
                            // Yields one array element per distinct recordtype value. Counts are
                            // turned into strings, so the JSON holds "counter":"12" rather than a
                            // number.
                            sqlcommand.CommandText = "SELECT recordtype, count(*) as 'counter' from " + QuoteIdentifier(uid) + " Group by recordtype;";
                            sqlcommand.Prepare();
                            using (SqliteDataReader reader = await sqlcommand.ExecuteReaderAsync().ConfigureAwait(false))
                            {

                                while (reader.Read())
                                {
                                    var dataCounter = new DataCounter();
                                    dataCounter.recordtype = reader["recordtype"].ToString();
                                    dataCounter.counter = reader["counter"].ToString();
                                    jsonSerializer.Serialize(jsonTextWriter, dataCounter);
                                }
                            }
                        }

                        using (SqliteCommand sqlcommand = sqlconnection.CreateCommand())
                        {
                            // Adds one element labelled 555 that counts uid rows whose NIP matches
                            // a SEJOUR_GHT row with available R or M, once per matching pair. An
                            // aggregate without GROUP BY returns exactly one row, so this element
                            // appears even when the count is 0.
                            sqlcommand.CommandText = "SELECT '555' as 'recordtype',Count(*) as counter FROM " + QuoteIdentifier(uid) + " T1 INNER JOIN SEJOUR_GHT T2 ON (T1.NIP = T2.NIP) WHERE T2.available IN ('R','M')";
                            sqlcommand.Prepare();
                            using (SqliteDataReader reader = await sqlcommand.ExecuteReaderAsync().ConfigureAwait(false))
                            {

                                while (reader.Read())
                                {
                                    var dataCounter = new DataCounter();
                                    dataCounter.recordtype = reader["recordtype"].ToString();
                                    dataCounter.counter = reader["counter"].ToString();
                                    jsonSerializer.Serialize(jsonTextWriter, dataCounter);
                                }
                            }
                        }

                        using (SqliteCommand sqlcommand = sqlconnection.CreateCommand())
                        {
                            // Same shape as the previous query, but it joins on IPP, filters on
                            // available P and is labelled 666.
                            sqlcommand.CommandText = "SELECT '666' as 'recordtype',Count(*) as counter FROM " + QuoteIdentifier(uid) + " T1 INNER JOIN SEJOUR_GHT T2 ON (T1.IPP = T2.IPP) WHERE T2.available IN ('P') ";
                            sqlcommand.Prepare();
                            using (SqliteDataReader reader = await sqlcommand.ExecuteReaderAsync().ConfigureAwait(false))
                            {

                                while (reader.Read())
                                {
                                    var dataCounter = new DataCounter();
                                    dataCounter.recordtype = reader["recordtype"].ToString();
                                    dataCounter.counter = reader["counter"].ToString();
                                    jsonSerializer.Serialize(jsonTextWriter, dataCounter);
                                }
                            }
                        }

                        sqlconnection.Close();
                    }



                    // The array must be closed and flushed before the StreamWriter is disposed.
                    // CloseAsync also closes that writer, because JsonTextWriter closes its output
                    // by default.
                    await jsonTextWriter.WriteEndArrayAsync().ConfigureAwait(false);
                    await jsonTextWriter.FlushAsync().ConfigureAwait(false);
                    await jsonTextWriter.CloseAsync().ConfigureAwait(false);

                }

                // Runs after the using block so the file is complete and released. File.Copy
                // without the overwrite flag throws IOException if resFileCounter already exists,
                // and the catch then logs and rethrows it.
                File.Copy(jsonFile, resFileCounter);
            }
            catch (Exception e)
            {

                logger.LogError("ERROR Utility :" + e.Message + "\r\n" + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Remove_Key
        /// </summary>
        public async Task RemoveKeyAsync(string key)
        {
            try
            {
                using (SqliteConnection connection = new SqliteConnection(@"Data Source=" + dataDirectory + @";"))
                {
                    connection.Open();
                    using (SqliteCommand sqlcommand = connection.CreateCommand())
                    {
                        // IF EXISTS makes a missing table a no-op, so the adb cleanup below still
                        // runs and calling twice does not fail.
                        sqlcommand.CommandText = "Drop Table if exists " + QuoteIdentifier(key) + ";";
                        sqlcommand.Prepare();
                        await sqlcommand.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    using (SqliteCommand sqlcommand = connection.CreateCommand())
                    {
                        sqlcommand.CommandText = "DELETE FROM adb WHERE uid=@uid;";
                        // A null key is matched as the empty string, in line with how
                        // QuoteIdentifier treats null.
                        sqlcommand.Parameters.AddWithValue("@uid", key ?? string.Empty);
                        sqlcommand.Prepare();
                        await sqlcommand.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                    using (SqliteCommand sqlcommand = connection.CreateCommand())
                    {
                        // VACUUM rebuilds the database file to give back the space freed by the
                        // dropped table. It cannot run inside a transaction and may take time on a
                        // large file.
                        sqlcommand.CommandText = "vacuum;";                        
                        sqlcommand.Prepare();
                        await sqlcommand.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                    connection.Close();

                }
            }
            catch (Exception e)
            {

                logger.LogError("ERROR Utility :" + e.Message + "\r\n" + e.StackTrace);
                throw;
            }

        }

        public async Task<long> GetCountAsync(string key)
        {
            try
            {
                long cnt = 0;
                using (SqliteConnection connection = new SqliteConnection(@"Data Source=" + dataDirectory + @";"))
                {
                    connection.Open();

                    using (SqliteCommand sqlcommand = connection.CreateCommand())
                    {
                        sqlcommand.CommandText = "select count(*) as cnt from " + QuoteIdentifier(key) + ";";
                        sqlcommand.Prepare();
                        // SQLite returns count(*) as a 64-bit integer, which is why the direct
                        // cast to long works. A missing table raises SqliteException instead of
                        // giving 0.
                        cnt = (long)await sqlcommand.ExecuteScalarAsync().ConfigureAwait(false);
                    }

                    connection.Close();
                }
                return cnt;
            }
            catch (Exception e)
            {

                logger.LogError("ERROR Utility :" + e.Message + "\r\n" + e.StackTrace);
                throw;
            }

        }

        /// <summary>
        /// Wraps name in double quotes and doubles any embedded quote, so a"b becomes "a""b" and is
        /// read as one identifier. Null becomes "", the empty identifier.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }
    }
}

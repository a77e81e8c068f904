/*
 * Reads the JSON payloads stored under one key in the raw_objects table of a local SQLite
 * database, either streaming them to the caller as strings or rewriting them as a single JSON
 * array file. Each method opens its own connection from DbConnectionString followed by dbFilePath,
 * runs the same parameterised query, and decodes the stored bytes as UTF-8.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Polly;
using Polly.Retry;
using SharedCommon;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Sejours.Utils
{
    public partial class DruidesLocalDb
    {
        /// <summary>
        /// Obtient les objets json stockés pour la clé donnée
        /// </summary>
        /// <returns></returns>
        public async IAsyncEnumerable<string> Get(string key)
        {
            // The file path is appended directly after DbConnectionString, so the two together
            // must form a valid SQLite connection string.
            using (SqliteConnection con = new SqliteConnection(DbConnectionString+dbFilePath+";"))
            {
                con.Open();
                using (SqliteCommand cmd = con.CreateCommand())
                {
                    Encoding textEncoding = new UTF8Encoding(false);

                    cmd.CommandText = "SELECT json FROM raw_objects WHERE ckey = @ckey;";
                    // A null key is bound as NULL, and in SQL "ckey = NULL" matches no row, so a
                    // null key yields nothing.
                    cmd.Parameters.AddWithValue("@ckey", (object)key ?? DBNull.Value);
                    cmd.Prepare();

                    using (SqliteDataReader dr = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        // Rows are yielded lazily, so the connection and reader stay open while
                        // the caller enumerates; stopping early disposes them through the using
                        // blocks.
                        foreach (IDataRecord record in dr)
                        {
                            // The stored bytes are decoded as UTF-8; the cast throws if the
                            // column is NULL.
                            yield return textEncoding.GetString((byte[])record["json"]);
                        }
                    }
                }
                // Reached only when enumeration runs to the end; otherwise the using disposal
                // closes the connection.
                con.Close();
            }
        }
        /// <summary>
        /// Ecrit dans un fichier, sous forme de tableau json, les objets stockés pour la clé donnée
        /// </summary>
        /// <returns></returns>
        public async Task WriteResultsSqliteAsync(string key, string filename)
        {
            try
            {
                Encoding textEncoding = new UTF8Encoding(false);
                JsonSerializer serializer = new JsonSerializer();
                // Dates are written as JavaScript Date constructor calls rather than plain
                // strings, and null-valued properties are omitted.
                serializer.Converters.Add(new JavaScriptDateTimeConverter());
                serializer.NullValueHandling = NullValueHandling.Ignore;

                // The target file is overwritten, not appended, and written as UTF-8 without a
                // byte order mark.
                using (StreamWriter sw = new StreamWriter(filename, false, textEncoding))
                using (Newtonsoft.Json.JsonTextWriter writer = new JsonTextWriter(sw))
                {
                    // With no matching rows, the file contains just an empty array "[]".
                    await writer.WriteStartArrayAsync().ConfigureAwait(false);

                    using (SqliteConnection con = new SqliteConnection(DbConnectionString+dbFilePath+";"))
                    {
                        con.Open();
                        using (SqliteCommand cmd = con.CreateCommand())
                        {
                            Encoding textEncoding1 = new UTF8Encoding(false);

                            cmd.CommandText = "SELECT json FROM raw_objects WHERE ckey = @ckey;";
                            cmd.Parameters.AddWithValue("@ckey", (object)key ?? DBNull.Value);
                            cmd.Prepare();

                            using (SqliteDataReader dr = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                            {
                                while (dr.Read())
                                {
                                    // Each payload goes through VerifStatusLightWoData, so only
                                    // what that type maps is kept in the output.
                                    serializer.Serialize(writer, JsonConvert.DeserializeObject<VerifStatusLightWoData>(textEncoding1.GetString((byte[])dr["json"]) ?? ""));
                                }
                            }
                        }
                        con.Close();
                    }
                    await writer.WriteEndArrayAsync().ConfigureAwait(false);
                    await writer.FlushAsync().ConfigureAwait(false);
                    await writer.CloseAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // The error is logged and rethrown, and a file already opened keeps whatever was
                // written before the failure.
                this.logger.LogError("SqliteCache - ERROR -> WriteResultsSqliteAsync: " + e.Message + " ==> " + e.StackTrace);
                throw;
            }
        }


    }
}

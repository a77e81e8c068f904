/*
 * Exports values from a SQLite key/value table, picking rows whose Key matches a SQL LIKE pattern.
 * Two methods write the matching values as one JSON array to a file, re-serializing each value
 * through VerifStatusLightWoData, and the third streams the raw value text to its caller. Each
 * call opens its own connection to the file named dataDirectory plus ".db" and reads the TableName
 * table, and no call depends on another having run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using Quatevia.Druides.MiWig.SejoursLamda.Config;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SharedCommon;

namespace Quatevia.Druides.MiWig.SejoursLamda.Utils;

public partial class DruidesLocalDb
{
    /// <summary>
    /// Overwrites filename with a JSON array holding one element per matching row. Any exception is
    /// logged and rethrown, so a file that was partly written may remain on disk.
    /// </summary>
    public async Task ExportData(string filename, string key)
    {
        try
        {
            var encoding = new UTF8Encoding(false);
            // The encoding is UTF-8 without a byte-order mark, and passing false means an existing
            // file is replaced rather than appended to.
            using var outputStream = new StreamWriter(filename, false, encoding);
            var writer = new JsonTextWriter(outputStream);
            var serializer = new JsonSerializer();
            // Dates are written in JavaScript constructor form, such as new Date(milliseconds),
            // not as ISO strings, and properties that are null are left out of the output.
            serializer.Converters.Add(new JavaScriptDateTimeConverter());
            serializer.NullValueHandling = NullValueHandling.Ignore;

            await writer.WriteStartArrayAsync().ConfigureAwait(false);

            using (var connection = new SqliteConnection($"Data Source={dataDirectory}.db"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    var encoding2 = new UTF8Encoding(false);
                    // The key is bound as a parameter, but LIKE still treats % and _ inside it as
                    // wildcards. A null key becomes "", which matches only rows whose key is
                    // empty.
                    command.CommandText = $"SELECT Value FROM {TableName} WHERE Key like $key;";
                    command.Parameters.AddWithValue("$key", key ?? "");
                    command.Prepare();
                    using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        while (reader.Read())
                        {
                            var champs = (byte[])reader["Value"];
                            // Each stored blob is decoded as UTF-8 JSON. If deserialization
                            // returns null, for example when the value is the JSON literal null,
                            // the element is written as "" so the array keeps one element per row.
                            var record = (object)JsonConvert.DeserializeObject<VerifStatusLightWoData>(encoding2.GetString(champs)) ?? "";
                            serializer.Serialize(writer, record);
                        }
                    }
                }
                connection.Close();
            }

            await writer.WriteEndArrayAsync().ConfigureAwait(false);
            await writer.FlushAsync().ConfigureAwait(false);
            await writer.CloseAsync().ConfigureAwait(false);
        }
        catch (Exception e)
        {
            logger.LogError($"Erreur dans {nameof(DruidesLocalDb)} lors de l'insertion des données dans la base => {e.Message} - {e.StackTrace}");
            throw;
        }
    }
    
    /// <summary>
    /// The value of champs is not used anywhere in this method.
    /// </summary>
    public async Task ExportSingleData(string filename, string processType, string uid, string finess, string idperiode, string champs, string resFileCounter)
    {
        try
        {
            var encoding = new UTF8Encoding(false);
            var serializer = new JsonSerializer();
            serializer.Converters.Add(new JavaScriptDateTimeConverter());
            serializer.NullValueHandling = NullValueHandling.Ignore;
            
            using var outputStream = new StreamWriter(filename, false, encoding);
            var writer = new JsonTextWriter(outputStream);

            await writer.WriteStartArrayAsync();

            using var connection = new SqliteConnection($"Data Source={dataDirectory}.db");
            await connection.OpenAsync();
            var command = connection.CreateCommand();

            var encoding2 = new UTF8Encoding(false);
            string key;
            // For ITE the pattern depends only on uid, so finess, idperiode and resFileCounter are
            // ignored.
            if (processType == "ITE")
                key = $"{SejoursLamdaTraitements.DIR_RESULTAT}{uid}.%.1";
            else
            {
                // The counter is left-padded to three digits, so "7" becomes "007", while "1234"
                // is left as it is. A null counter throws here, and the exception is logged and
                // rethrown.
                resFileCounter = resFileCounter.PadLeft(3, '0');
                // With finess "123", processType "X", idperiode "5" and counter "007", the pattern
                // is DIR_RESULTAT followed by "123.%.X.5.%.007", where each % matches any text.
                key = $"{SejoursLamdaTraitements.DIR_RESULTAT}{finess}.%.{processType}.{idperiode}.%.{resFileCounter}";
            }

            command.CommandText = $"SELECT Value FROM {TableName} WHERE Key like $key;";
            command.Parameters.AddWithValue("$key", key);
            command.Prepare();
            using (var reader = await command.ExecuteReaderAsync())
            {
                while (reader.Read())
                {
                    var data = (byte[])reader["Value"];
                    var record = (object)JsonConvert.DeserializeObject<VerifStatusLightWoData>(encoding2.GetString(data)) ?? "";
                    serializer.Serialize(writer, record);
                }
            }

            await writer.WriteEndArrayAsync();
            await writer.FlushAsync();
            await writer.CloseAsync();
        }
        catch (Exception e)
        {
            logger.LogError($"Erreur dans {GetType().Name} lors de l'insertion des données dans la base => {e.Message} - {e.StackTrace}");
            throw;
        }
    }
    
    /// <summary>
    /// Because this is a lazy async iterator, nothing runs until the caller enumerates it. The
    /// connection stays open until enumeration finishes or the enumerator is disposed. Errors are
    /// not caught here, so they reach the consumer.
    /// </summary>
    public async IAsyncEnumerable<string> ExportSingleDataForPipe(string key)
    {
        using (var connection = new SqliteConnection($"Data Source={dataDirectory}.db"))
        {
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                var encoding = new UTF8Encoding(false);
                command.CommandText = $"SELECT Value FROM {TableName} WHERE Key like $key;";
                command.Parameters.AddWithValue("$key", key ?? "");
                command.Prepare();
                using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
                {
                    // Rows are read through the reader's synchronous enumerator. Each value is
                    // yielded as raw decoded text, without deserialization.
                    foreach (IDataRecord r in reader)
                    {
                        var data = (byte[])r["Value"];
                        yield return encoding.GetString(data);
                    }
                }
            }
            connection.Close();
        }
    }
}

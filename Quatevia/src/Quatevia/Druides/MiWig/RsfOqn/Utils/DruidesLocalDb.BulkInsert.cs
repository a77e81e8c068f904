using System;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using CacheManager.Core;
using Newtonsoft.Json;

namespace Quatevia.Druides.MiWig.RsfOqn.Utils
{
    public partial class DruidesLocalDb
    {
        /// <summary>
        /// The datakey column is the primary key, so INSERT OR REPLACE overwrites the row for a key
        /// that already exists. The name is stored as UTF-8 bytes in a blob column, so readers must
        /// decode it.
        /// </summary>
        public async Task BulkInsertAsync(string key, string zipfilename)
        {
            try
            {
                // Mode=ReadWrite does not create the file, so opening fails if it is absent, and
                // Pooling=False gives each call a fresh connection.
                using (var connection = new SqliteConnection("Data Source=" + dbFileName + ";Foreign Keys=false;Mode=ReadWrite;Pooling=False"))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "INSERT OR REPLACE INTO IndexDB (datakey, zipfilename) VALUES (@key, @zipfilename)";
                        command.Parameters.AddWithValue("@key", key);
                        command.Parameters.AddWithValue("@zipfilename", Encoding.UTF8.GetBytes(zipfilename));
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                // The error is logged with its stack trace and rethrown, so callers still see the
                // failure.
                LoggerExtensions.LogError(logger, "BulkInsertAsync - " + ex.Message + "\r\n" + ex.StackTrace);
                throw;
            }
        }

        public async Task ResetTableAsync()
        {
            using (var connection = new SqliteConnection("Data Source=" + dbFilePath + ";Foreign Keys=false;Mode=ReadWrite;Pooling=False"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // Dropping first discards every existing row, so this is a full reset, not a
                    // schema migration.
                    command.CommandText = "DROP TABLE IF EXISTS IndexDB";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    command.CommandText = "CREATE TABLE IF NOT EXISTS IndexDB (datakey varchar(40) PRIMARY KEY NOT NULL, zipfilename blob NOT NULL)";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    // Journaling off and synchronous 0 speed up writes at the cost of durability
                    // if the process or machine stops mid-write.
                    command.CommandText = "PRAGMA main.journal_mode = OFF;";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    command.CommandText = "PRAGMA main.synchronous = 0;";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    command.CommandText = "PRAGMA main.page_size = 4096;";
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                }
                connection.Close();
            }
        }

    }

}

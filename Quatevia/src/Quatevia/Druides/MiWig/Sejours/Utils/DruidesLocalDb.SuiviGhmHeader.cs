/*
 * Writes a zip file name, as UTF-8 bytes, into the SuiviGhmHeader column of the Jobs row whose
 * JobKey matches, using a new SQLite connection per call.
 */
using System;
using System.Collections.Concurrent;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using SharedCommon;
using System.Text;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Sejours.Utils
{
    public partial class DruidesLocalDb
    {

    public async Task UpdateJobSuiviGhmHeader(string key, string zipfilename)
    {
        try
        {
            using var connection = new SqliteConnection($"Data Source={dbKeyName}{StringTable.StringLookup.Lookup(448)}");
            connection.Open();
            using var command = connection.CreateCommand();
            command.CommandText = @"
                UPDATE Jobs 
                SET SuiviGhmHeader = @SuiviGhmHeader
                WHERE JobKey = @key;
            ";
            command.Parameters.AddWithValue("@key", key);
            // Stored as a byte array, so readers must decode it as UTF-8.
            command.Parameters.AddWithValue("@SuiviGhmHeader", Encoding.UTF8.GetBytes(zipfilename));
            command.Prepare();
            // A key matching no row updates nothing and raises no error; the affected-row count is
            // ignored.
            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            connection.Close();
        }catch (Exception e)
        {
            logger.LogError($"UpdateJobSuiviGhmHeader SQLite : {e.Message}\r\n{e.StackTrace}");
            // Rethrows after logging, so callers still get the original exception.
            throw;
        }
    }

    }
}

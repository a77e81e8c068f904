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
            // The same connection-string suffix is appended in all three methods.
            using var connection = new SqliteConnection($"Data Source={dbKeyName}{StringTable.StringLookup.Lookup(448)}");
            connection.Open();
            using var command = connection.CreateCommand();
            // If no row has this JobKey, zero rows change and no error is raised.
            command.CommandText = @"
                UPDATE Jobs 
                SET SuiviGhmHeader = @SuiviGhmHeader
                WHERE JobKey = @key;
            ";
            command.Parameters.AddWithValue("@key", key);
            // The header is stored as UTF-8 bytes, so readers of SuiviGhmHeader must decode it
            // rather than read it as text.
            command.Parameters.AddWithValue("@SuiviGhmHeader", Encoding.UTF8.GetBytes(zipfilename));
            command.Prepare();
            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            connection.Close();
        }catch (Exception e)
        {
            logger.LogError($"UpdateJobSuiviGhmHeader SQLite : {e.Message}\r\n{e.StackTrace}");
            // Rethrow after logging so callers still see the original exception and its stack
            // trace.
            throw;
        }
    }

    public async Task RazIndexes()
    {
        using var connection = new SqliteConnection($"Data Source={dbFilePath}{StringTable.StringLookup.Lookup(448)}");
        connection.Open();
        using var command = connection.CreateCommand();

        // The five statements run in sequence on one connection with no catch, so a failure stops
        // the rest and propagates, which can leave only some indexes dropped.
        command.CommandText = StringTable.StringLookup.Lookup(138902);
        // Prepare is repeated because CommandText changes before each execution.
        command.Prepare();
        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

        command.CommandText = StringTable.StringLookup.Lookup(138988);
        command.Prepare();
        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

        command.CommandText = StringTable.StringLookup.Lookup(139092);
        command.Prepare();
        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

        command.CommandText = StringTable.StringLookup.Lookup(139190);
        command.Prepare();
        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

        command.CommandText = StringTable.StringLookup.Lookup(139296);
        command.Prepare();
        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

        connection.Close();
    }

    public async Task CreateIndexes()
    {
        using var connection = new SqliteConnection($"Data Source={dbFilePath}{StringTable.StringLookup.Lookup(448)}");
        connection.Open();
        using var command = connection.CreateCommand();

        // As with RazIndexes, a failing statement aborts the remaining ones and the exception
        // reaches the caller, so some indexes may already exist.
        command.CommandText = StringTable.StringLookup.Lookup(139396);
        command.Prepare();
        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

        command.CommandText = StringTable.StringLookup.Lookup(139508);
        command.Prepare();
        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

        command.CommandText = StringTable.StringLookup.Lookup(139688);
        command.Prepare();
        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

        command.CommandText = StringTable.StringLookup.Lookup(139824);
        command.Prepare();
        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

        command.CommandText = StringTable.StringLookup.Lookup(139976);
        command.Prepare();
        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

        connection.Close();
    }

    }
}

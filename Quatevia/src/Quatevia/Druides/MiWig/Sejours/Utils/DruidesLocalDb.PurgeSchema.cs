/*
 * Clears the local SQLite store at dbFilePath in one of two ways: the parameterless overload drops
 * the SEJOUR, DIAGNOSTIQUE and ACTE tables outright, while the string overload deletes only the
 * rows in those tables whose RecordType matches. Each call opens its own connection and runs its
 * three statements in turn on separate commands, with no transaction. Statements that already ran
 * stay applied if a later one fails. Errors are logged and then rethrown to the caller.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace Quatevia.Druides.MiWig.Sejours.Utils
{
    public partial class DruidesLocalDb
    {
        /// <summary>
        /// Supprime les tables du schéma
        /// </summary>
        public async Task PurgeSchemaIfNecessaryAsync()
        {
            try
            {
                // Mode=ReadWrite opens an existing database file without creating one, so a
                // missing file makes Open throw, which the catch below logs and rethrows.
                using (var cnn = new SqliteConnection("Data Source=" + dbFilePath + ";Mode=ReadWrite"))
                {
                    cnn.Open();

                    using (var command = cnn.CreateCommand())
                    {
                        // IF EXISTS turns each drop into a no-op when the table is absent, so
                        // repeated calls succeed.
                        command.CommandText = @"DROP TABLE IF EXISTS SEJOUR";
                        command.Prepare();

                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                    using (var command = cnn.CreateCommand())
                    {
                        command.CommandText = @"DROP TABLE IF EXISTS DIAGNOSTIQUE";
                        command.Prepare();

                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                    using (var command = cnn.CreateCommand())
                    {
                        command.CommandText = @"DROP TABLE IF EXISTS ACTE";
                        command.Prepare();

                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    cnn.Close();
                }
            }
            catch (Exception ex)
            {
                logger.LogError(@"ARRT EXCEPTION => " + ex.Message + @" TRACE => " + ex.StackTrace);
                // A bare throw passes the original exception and its stack trace on to the caller.
                throw;
            }
        }

        /// <summary>
        /// Supprime les données pour une source
        /// </summary>
        public async Task PurgeSchemaIfNecessaryAsync(string recordtype)
        {
            try
            {
                using (var cnn = new SqliteConnection("Data Source=" + dbFilePath + ";Mode=ReadWrite"))
                {
                    cnn.Open();

                // Clear tables
                    using (var command = cnn.CreateCommand())
                    {
                        command.CommandText =
                                            @"DELETE FROM DIAGNOSTIQUE WHERE RecordType = @recordType;";
                        // A null recordtype becomes an empty string, so only rows whose RecordType
                        // equals '' are removed. Rows whose RecordType is NULL never match, since
                        // comparing with NULL is never true in SQL.
                        command.Parameters.AddWithValue("@recordType", recordtype ?? string.Empty);
                        command.Prepare();

                        // The affected row count is discarded, so a source with no rows completes
                        // silently.
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                    using (var command = cnn.CreateCommand())
                    {
                        command.CommandText =
                                            @"DELETE FROM ACTE WHERE RecordType = @recordType;";
                        command.Parameters.AddWithValue("@recordType", recordtype ?? string.Empty);
                        command.Prepare();

                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                    using (var command = cnn.CreateCommand())
                    {
                        command.CommandText =
                                            @"DELETE FROM SEJOUR WHERE RecordType = @recordType;";
                        command.Parameters.AddWithValue("@recordType", recordtype ?? string.Empty);
                        command.Prepare();

                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    cnn.Close();
                }
            }
            catch (Exception ex)
            {
                // Logs the same message and stack trace format as the parameterless overload
                // before rethrowing.
                logger.LogError(@"ARRT EXCEPTION => " + ex.Message + @" TRACE => " + ex.StackTrace);
                throw;
            }
        }
    }
}

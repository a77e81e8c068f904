/*
 * Sets up a local SQLite database file in a temporary directory and runs fixed batches of
 * non-query statements against it. Each statement is taken from a string table by numeric key.
 * CreerBaseLiteLocaleAsync assigns the shared sqliteFilePath field, which
 * CreerBaseLiteLocaleMCOAsync, CreerIndexesAsync and CreerTableAceAsync read but never set, so
 * within this file it has to run before them. Every method opens its own connection and runs its
 * statements one after another on a single reused command. Any failure is logged with its message
 * and stack trace, then rethrown to the caller.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using SharedAceDispatch;
using Microsoft.Extensions.Logging;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;



namespace ApiVisualValoMcoDgf.Services
{
    public partial class DruidesEPmsi
    {
        private async Task CreerBaseLiteLocaleAsync()
        { 
            try {
                // The path goes into a field rather than a local so the other methods of this
                // class open the same file; the file name comes from the string table, not from
                // the caller.
                sqliteFilePath = Path.Combine(tempDir, StringTable.StringLookup.Lookup(108550));
                // The connection string puts the file path between two fixed string-table
                // fragments, the same three-part pattern every method in this file repeats.
                using var connection = new SqliteConnection(StringTable.StringLookup.Lookup(108592) + sqliteFilePath + StringTable.StringLookup.Lookup(448));
                connection.Open();

                // One command object is reused: each step replaces CommandText, prepares it and
                // awaits its execution before moving on, so statements run strictly in the listed
                // order and a later one can rely on an earlier one having completed.
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = StringTable.StringLookup.Lookup(108620);
                    command.Prepare();
                    // ConfigureAwait(false) lets the continuation resume on any thread instead of
                    // a captured context.
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);

                    command.CommandText = StringTable.StringLookup.Lookup(108664);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);

                    command.CommandText = StringTable.StringLookup.Lookup(108720);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);
                }
                // If a statement throws, this line is skipped, but the using declaration still
                // disposes the connection as control leaves the try block, before the catch runs.
                connection.Close();
            }
            catch (Exception ex)
            {
                this.logger.LogError(StringTable.StringLookup.Lookup(108776) + ex.Message + StringTable.StringLookup.Lookup(65918) + ex.StackTrace);
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers still see the failure after it has been logged.
                throw;
            }
        }


        private async Task CreerBaseLiteLocaleMCOAsync()
        { 
            try {
                // No path is assigned here: the connection opens whatever file sqliteFilePath
                // currently names, normally the one set by CreerBaseLiteLocaleAsync.
                using var connection = new SqliteConnection(StringTable.StringLookup.Lookup(108592) + sqliteFilePath + StringTable.StringLookup.Lookup(448));
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    // Five statements run in a fixed key order; a failure at any step stops the
                    // remaining ones, and no transaction is opened here, so steps already run stay
                    // applied.
                    command.CommandText = StringTable.StringLookup.Lookup(115456);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);

                    command.CommandText = StringTable.StringLookup.Lookup(109156);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);

                    command.CommandText = StringTable.StringLookup.Lookup(115732);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);

                    command.CommandText = StringTable.StringLookup.Lookup(109500);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);

                    command.CommandText = StringTable.StringLookup.Lookup(115946);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);
                }
                connection.Close();
            }
            catch (Exception ex)
            {
                // Each method logs with its own prefix key, which is what tells the log which step
                // failed.
                this.logger.LogError(StringTable.StringLookup.Lookup(116230) + ex.Message + StringTable.StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }


        private async Task CreerIndexesAsync()
        { 
            try {
                using var connection = new SqliteConnection(StringTable.StringLookup.Lookup(108592) + sqliteFilePath + StringTable.StringLookup.Lookup(448));
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    // This method runs the same five string-table keys, in the same order, as
                    // CreerBaseLiteLocaleMCOAsync; only the logged error prefix differs, so
                    // changing one does not change the other.
                    command.CommandText = StringTable.StringLookup.Lookup(115456);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);

                    command.CommandText = StringTable.StringLookup.Lookup(109156);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);

                    command.CommandText = StringTable.StringLookup.Lookup(115732);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);

                    command.CommandText = StringTable.StringLookup.Lookup(109500);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);

                    command.CommandText = StringTable.StringLookup.Lookup(115946);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);
                }
                connection.Close();
            }
            catch (Exception ex)
            {
                this.logger.LogError(StringTable.StringLookup.Lookup(116318) + ex.Message + StringTable.StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }


        private async Task CreerTableAceAsync()
        { 
            try {
                using var connection = new SqliteConnection(StringTable.StringLookup.Lookup(108592) + sqliteFilePath + StringTable.StringLookup.Lookup(448));
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    // Only one statement runs here, so a failure leaves nothing partially applied
                    // by this method.
                    command.CommandText = StringTable.StringLookup.Lookup(116416);
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(continueOnCapturedContext: false);
                }
                connection.Close();
            }
            catch (Exception ex)
            {
                this.logger.LogError(StringTable.StringLookup.Lookup(116580) + ex.Message + StringTable.StringLookup.Lookup(65918) + ex.StackTrace);
                throw;
            }
        }
    }
}

/*
 * Prepares a per-facility SQLite database and fills it from extract files. CreateMsi and
 * CreateMsiSejoursNonValo open the file built from a looked-up prefix, sqliteFilePath and
 * "_Datapmsi.sqlite", and run their table statements in turn on one reused command. ImportFiles
 * and ImportFilesReplace run the same five insert steps in a fixed order and differ only in the
 * flag passed to InsertValo, while ImportCorresp wraps a single insert. Every method logs the
 * exception message and stack trace, then rethrows, so callers still see the failure.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace ApiVisualValoMcoDgf.Services
{
    public partial class DruidesEPmsi
    {
        /// <summary>
        /// Creates the tables this class's imports write to, in the per-facility file named from
        /// sqliteFilePath plus "_Datapmsi.sqlite". Every statement uses IF NOT EXISTS, so repeated
        /// calls leave existing tables and their rows untouched.
        /// </summary>
        public async Task CreateMsi()
        {
            try
            {
                // The using block disposes the connection even when a statement throws.
                // CreateMsiSejoursNonValo builds the same path expression, so for a given
                // sqliteFilePath both methods target one file.
                using (var connection = new SqliteConnection(StringTable.StringLookup.Lookup(108592) + sqliteFilePath + "_Datapmsi.sqlite"))
                {
                    connection.Open();
                    // One command object is reused: each step replaces CommandText, prepares it
                    // and awaits its completion before the next step starts, so the tables are
                    // created in the listed order.
                    using (var command = connection.CreateCommand())
                    {
                        // The four epmsi tables share one column list. Under SQLite's affinity
                        // rules a declared type such as INTERVAL contains "INT" and so gets
                        // integer affinity, while the NUMERIC columns get numeric affinity.
                        command.CommandText = "CREATE TABLE IF NOT EXISTS tra_epmsi (nofiness INTERVAL NOT NULL, nofinesset INTERVAL, noej NUMERIC, noseqsej NUMERIC, nurss INTERVAL NOT NULL, notravhop INTERVAL NOT NULL, noseqsejhop NUMERIC, notrahos NUMERIC, noseqsejhos NUMERIC, noseqrum NUMERIC, noseqracsej NUMERIC, noleprocess INTERVAL, notrasej NUMERIC)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        command.CommandText = "CREATE TABLE IF NOT EXISTS sta_epmsi (nofiness INTERVAL NOT NULL, nofinesset INTERVAL, noej NUMERIC, noseqsej NUMERIC, nurss INTERVAL NOT NULL, notravhop INTERVAL NOT NULL, noseqsejhop NUMERIC, notrahos NUMERIC, noseqsejhos NUMERIC, noseqrum NUMERIC, noseqracsej NUMERIC, noleprocess INTERVAL, notrasej NUMERIC)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        command.CommandText = "CREATE TABLE IF NOT EXISTS valo_epmsi (nofiness INTERVAL NOT NULL, nofinesset INTERVAL, noej NUMERIC, noseqsej NUMERIC, nurss INTERVAL NOT NULL, notravhop INTERVAL NOT NULL, noseqsejhop NUMERIC, notrahos NUMERIC, noseqsejhos NUMERIC, noseqrum NUMERIC, noseqracsej NUMERIC, noleprocess INTERVAL, notrasej NUMERIC)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        command.CommandText = "CREATE TABLE IF NOT EXISTS epmsi_local (nofiness INTERVAL NOT NULL, nofinesset INTERVAL, noej NUMERIC, noseqsej NUMERIC, nurss INTERVAL NOT NULL, notravhop INTERVAL NOT NULL, noseqsejhop NUMERIC, notrahos NUMERIC, noseqsejhos NUMERIC, noseqrum NUMERIC, noseqracsej NUMERIC, noleprocess INTERVAL, notrasej NUMERIC)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        // The last statement comes from the string table rather than a literal, so
                        // its text is not visible here.
                        command.CommandText = StringTable.StringLookup.Lookup(116660);
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                // The log line carries both the message and the stack trace; the bare throw then
                // passes the original exception up unchanged.
                logger.LogError("Exception dans la méthode CreateMsi " + ex.Message + "\r\n" + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Creates tra_epmsi, sta_epmsi and epmsi_local as CreateMsi does, but its third and fifth
        /// statements come from the string table, and valo_epmsi is not among its literal
        /// statements.
        /// </summary>
        public async Task CreateMsiSejoursNonValo()
        {
            try
            {
                using (var connection = new SqliteConnection(StringTable.StringLookup.Lookup(108592) + sqliteFilePath + "_Datapmsi.sqlite"))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "CREATE TABLE IF NOT EXISTS tra_epmsi (nofiness INTERVAL NOT NULL, nofinesset INTERVAL, noej NUMERIC, noseqsej NUMERIC, nurss INTERVAL NOT NULL, notravhop INTERVAL NOT NULL, noseqsejhop NUMERIC, notrahos NUMERIC, noseqsejhos NUMERIC, noseqrum NUMERIC, noseqracsej NUMERIC, noleprocess INTERVAL, notrasej NUMERIC)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        command.CommandText = "CREATE TABLE IF NOT EXISTS sta_epmsi (nofiness INTERVAL NOT NULL, nofinesset INTERVAL, noej NUMERIC, noseqsej NUMERIC, nurss INTERVAL NOT NULL, notravhop INTERVAL NOT NULL, noseqsejhop NUMERIC, notrahos NUMERIC, noseqsejhos NUMERIC, noseqrum NUMERIC, noseqracsej NUMERIC, noleprocess INTERVAL, notrasej NUMERIC)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        // This statement runs between sta_epmsi and epmsi_local, so a failure here
                        // leaves the first two tables created and the later ones not yet run.
                        command.CommandText = StringTable.StringLookup.Lookup(110076);
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        command.CommandText = "CREATE TABLE IF NOT EXISTS epmsi_local (nofiness INTERVAL NOT NULL, nofinesset INTERVAL, noej NUMERIC, noseqsej NUMERIC, nurss INTERVAL NOT NULL, notravhop INTERVAL NOT NULL, noseqsejhop NUMERIC, notrahos NUMERIC, noseqsejhos NUMERIC, noseqrum NUMERIC, noseqracsej NUMERIC, noleprocess INTERVAL, notrasej NUMERIC)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        command.CommandText = StringTable.StringLookup.Lookup(115946);
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                // Follows the same log-then-rethrow pattern as CreateMsi, but with a looked-up
                // message prefix.
                logger.LogError(StringTable.StringLookup.Lookup(116950) + ex.Message + "\r\n" + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Runs the full import with InsertValo's second argument set to false. Each step is
        /// awaited before the next starts, and an exception in any step skips the steps after it.
        /// </summary>
        private async Task ImportFiles(string fileTra, string fileSta, string fileRsa)
        {
            try
            {
                await InsertTra(fileTra);
                await InsertSta(fileSta);
                // Passing false is the only difference from ImportFilesReplace, which passes true
                // for the same file.
                await InsertValo(fileRsa, false);
                // Runs after the three file-driven inserts and takes no file argument of its own.
                await InsertEpmsiLocal();
                await InsertEpmsiPmsi();
            }
            catch (Exception ex)
            {
                logger.LogError("Exception dans la méthode TraitementIndexEPmsi-Exbdd1 " + ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Runs the same five-step sequence as ImportFiles; only InsertValo receives true.
        /// </summary>
        private async Task ImportFilesReplace(string fileTra, string fileSta, string fileRsa)
        {
            try
            {
                await InsertTra(fileTra);
                await InsertSta(fileSta);
                await InsertValo(fileRsa, true);
                await InsertEpmsiLocal();
                await InsertEpmsiPmsi();
            }
            catch (Exception ex)
            {
                // The failure is logged with a looked-up prefix and then rethrown to the caller.
                logger.LogError(StringTable.StringLookup.Lookup(117130) + ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Wraps InsertCorresp so that a failure is logged with its stack trace before it
        /// propagates.
        /// </summary>
        private async Task ImportCorresp(string fileCorresp)
        {
            try
            {
                await InsertCorresp(fileCorresp);
            }
            catch (Exception ex)
            {
                logger.LogError(StringTable.StringLookup.Lookup(117218) + ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }
        }
    }

}

/*
 * Clears rows from three tables of the local SQLite database at dataDirectory. Each RemoveRecords
 * overload opens its own connection, runs three DELETE statements in turn on it, then closes it.
 * The parameterless overload empties vExplore, vAno and tblCommentaires. The string overload
 * removes only the matching record type from vAno and tblCommentaires, but still empties all of
 * vExplore. Any failure is logged and rethrown.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace Quatevia.Druides.MiWig.SejoursLamda.Utils
{
    /// <summary>
    /// Classe utilitaire contenant les actions sur le DruidesLocalDb.
    /// </summary>
    public partial class DruidesLocalDb
    {

        /// <summary>
        /// Vide les tables vExplore, vAno et tblCommentaires.
        /// </summary>
        public async Task RemoveRecords()
        {
            try
            {
                // dataDirectory is used directly as the SQLite Data Source, so it must be the path
                // of the database file itself.
                using (var connection = new SqliteConnection("Data Source=" + this.dataDirectory + ";"))
                {
                    connection.Open();

                    using (var cmd = connection.CreateCommand())
                    {
                        // No transaction wraps the three statements, so each DELETE commits on its
                        // own. If a later one throws, tables already emptied stay empty.
                        cmd.CommandText = "DELETE FROM vExplore;";
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "DELETE FROM vAno";
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "DELETE FROM tblCommentaires";
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    connection.Close();
                }
            }
            catch (Exception e)
            {
                this.logger.LogError("RemoveRecords" + e.Message + " " + e.StackTrace);
                // The bare throw rethrows the original exception with its stack trace, so callers
                // still see the failure after it is logged.
                throw;
            }
        }

        /// <summary>
        /// Supprime les anomalies et commentaires d'un type d'enregistrement, puis vide la table vExplore.
        /// </summary>
        /// <param name="recordtype">Le type d'enregistrement concerné.</param>
        public async Task RemoveRecords(string recordtype)
        {
            try
            {
                using (var connection = new SqliteConnection("Data Source=" + this.dataDirectory + ";"))
                {
                    connection.Open();

                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "DELETE FROM vAno WHERE recordtype=$recordtype;";
                        // A null recordtype is bound as an empty string. With null, only rows
                        // whose recordtype is '' are deleted, since a NULL recordtype never
                        // satisfies the = test.
                        cmd.Parameters.AddWithValue("$recordtype", (object)recordtype ?? string.Empty);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "DELETE FROM tblCommentaires WHERE recordtype=$recordtype;";
                        cmd.Parameters.AddWithValue("$recordtype", (object)recordtype ?? string.Empty);
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    using (var cmd = connection.CreateCommand())
                    {
                        // This empties vExplore completely, whatever recordtype was given.
                        cmd.CommandText = "DELETE FROM vExplore";
                        cmd.Prepare();
                        await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    connection.Close();
                }
            }
            catch (Exception e)
            {
                // This logs and rethrows in the same way as the parameterless overload, so both
                // report failures under the same prefix.
                this.logger.LogError("RemoveRecords" + e.Message + " " + e.StackTrace);
                throw;
            }
        }

    }
}

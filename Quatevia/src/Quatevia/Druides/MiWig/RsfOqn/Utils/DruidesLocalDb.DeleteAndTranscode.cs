/*
 * Runs cleanup and lookup statements against a local SQLite database file for DruidesLocalDb. Each
 * of the four async methods opens its own connection from dbFilePath, runs its statements one
 * after another on it, and then closes it. No transaction wraps the statements, so any that ran
 * before a failure stay applied. Three methods end by emptying TA_GROUPING_RECORD, and one reads a
 * single transcoding value. Any exception is logged with its message and stack trace, then
 * rethrown to the caller.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace Quatevia.Druides.MiWig.RsfOqn.Utils;

/// <summary>
/// Classe concernant les fonctions de BDD sqlite
/// </summary>
public partial class DruidesLocalDb
{
    #region respository

    /// <summary>
    /// Suppression des entrées de la base de données
    /// </summary>
    /// <param name="recordtype">type de record à supprimer</param>
    /// <returns>Tâche</returns>
    public async Task DeleteRepositoryResource(string recordtype)
    {
        try
        {
            // A fresh connection per call means calls share nothing but the database file itself.
            using (var conn = new SqliteConnection($"Data Source={dbFilePath};"))
            {
                conn.Open();

                using (var select = conn.CreateCommand())
                {
                    select.CommandText =
                        "DELETE FROM TA_REPOSITORY_RESOURCE WHERE RECORDTYPE = $recordtype;";
                    // A null recordtype is bound as an empty string, so it deletes rows whose
                    // RECORDTYPE is '' rather than failing.
                    select.Parameters.AddWithValue("$recordtype", recordtype ?? string.Empty);

                    select.Prepare();
                    await select.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                using (var select = conn.CreateCommand())
                {
                    // The looked-up text is completed by the record type, a closing quote and a
                    // semicolon. Each single quote in the value is doubled, so a'b becomes a''b. A
                    // null record type appends nothing, which matches the empty-string binding in
                    // the first statement.
                    select.CommandText =
                        StringTable.StringLookup.Lookup(144446) + recordtype?.Replace("'", "''") + "';";

                    select.Prepare();
                    await select.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                using (var select = conn.CreateCommand())
                {
                    // Clears every grouping record regardless of record type, after the two
                    // type-filtered deletes have run.
                    select.CommandText =
                        "DELETE FROM TA_GROUPING_RECORD;";

                    select.Prepare();
                    await select.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                conn.Close();
            }
        }
        catch (Exception ex)
        {
            // A bare throw rethrows the original exception with its stack intact once it has been
            // logged.
            logger.LogError($"Erreur: {ex.Message}. Stack trace: {ex.StackTrace}");
            throw;
        }
    }

    #endregion

    #region utils

    /// <summary>
    /// Méthode qui supprime toutes les données de la base de données
    /// </summary>
    /// <returns>Tâche</returns>
    public async Task DeleteAllImportSessionParameters()
    {
        try
        {
            using (var conn = new SqliteConnection($"Data Source={dbFilePath};"))
            {
                conn.Open();

                using (var select = conn.CreateCommand())
                {
                    // The three grouping tables are emptied in this order with no filter, and each
                    // delete commits on its own under SQLite's autocommit.
                    select.CommandText =
                        "DELETE FROM TA_GROUPING_GHM;";

                    select.Prepare();
                    await select.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                using (var select = conn.CreateCommand())
                {
                    select.CommandText =
                        "DELETE FROM TA_GROUPING_GHS;";

                    select.Prepare();
                    await select.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                using (var select = conn.CreateCommand())
                {
                    select.CommandText =
                        "DELETE FROM TA_GROUPING_RECORD;";

                    select.Prepare();
                    await select.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                conn.Close();
            }
        }
        catch (Exception ex)
        {
            logger.LogError($"Erreur: {ex.Message}. Stack trace: {ex.StackTrace}");
            throw;
        }
    }

    /// <summary>
    /// Méthode qui récupère le résultat du transcodage du champ ARA résidé
    /// </summary>
    /// <param name="key">Cle de transcodage</param>
    /// <returns>Tâche asynchrone contenant le résultat du transcodage présent en BDD</returns>
    public async Task<long> GetTranscodeArp1(string key)
    {
        try
        {
            using (var conn = new SqliteConnection($"Data Source={dbFilePath};"))
            {
                conn.Open();

                // ExecuteScalarAsync yields null when no row has CHAMP_ARP equal to the key.
                // Unboxing that null to long throws, and the catch below logs and rethrows it. The
                // stored value must also come back as an SQLite integer for the cast to long to
                // succeed.
                long result;
                using (var select = conn.CreateCommand())
                {
                    select.CommandText =
                        "SELECT CHAMP_ARA_RESIDE FROM TA_REF_ARARESIDE WHERE CHAMP_ARP = $key;";
                    // A null key is looked up as the empty string.
                    select.Parameters.AddWithValue("$key", key ?? string.Empty);
                    select.Prepare();
                    result = (long)await select.ExecuteScalarAsync().ConfigureAwait(false);
                }

                conn.Close();

                return result;
            }
        }
        catch (Exception ex)
        {
            logger.LogError($"Erreur: {ex.Message}. Stack trace: {ex.StackTrace}");
            throw;
        }
    }

    /// <summary>
    /// Méthode qui exécute les requêtes liées à une clé
    /// </summary>
    /// <param name="key">Cle concernée</param>
    /// <returns>Tâche asynchrone</returns>
    public async Task ExecuteKeyQueries(string key)
    {
        try
        {
            using (var conn = new SqliteConnection($"Data Source={dbFilePath};"))
            {
                conn.Open();

                using (var select = conn.CreateCommand())
                {
                    // The key is appended to a looked-up statement prefix with its single quotes
                    // doubled, then closed with a quote and semicolon. A null key appends nothing.
                    select.CommandText =
                        StringTable.StringLookup.Lookup(143924) + key?.Replace("'", "''") + "';";

                    select.Prepare();
                    await select.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                using (var select = conn.CreateCommand())
                {
                    // Uses the same key handling with a second looked-up prefix, and runs only
                    // after the first statement has completed.
                    select.CommandText =
                        StringTable.StringLookup.Lookup(144020) + key?.Replace("'", "''") + "';";

                    select.Prepare();
                    await select.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                using (var select = conn.CreateCommand())
                {
                    // As in the other delete methods, the grouping records are emptied last, after
                    // the key-specific statements.
                    select.CommandText =
                        "DELETE FROM TA_GROUPING_RECORD;";

                    select.Prepare();
                    await select.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                conn.Close();
            }
        }
        catch (Exception ex)
        {
            logger.LogError($"Erreur: {ex.Message}. Stack trace: {ex.StackTrace}");
            throw;
        }
    }

    #endregion
}

using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Quatevia.Druides.MiWig.Sejours.Utils;

/// <summary>
/// Classe permettant de gérer un fichier d'enregistrement de UUID sous forme de base de données sqlite pour éviter
/// les enregistrements multiples.
/// </summary>
public partial class DruidesLocalDb
{
    /// <summary>
    /// Initialise un fichier de db sqlite si inexistant
    /// </summary>
    /// <param name="tmpdir">Le répertoire des données temporaires.</param>
    /// <returns>Une tâche</returns>
    public async Task InitDbFile(string tmpdir)
    {
        // The try covers directory creation as well as SQL. Any exception is logged and rethrown,
        // so callers still see it.
        try
        {
            if (!Directory.Exists(tmpdir))
            {
                Directory.CreateDirectory(tmpdir);
            }

            // Both paths are stored in fields shared with the rest of the partial class, and
            // RemoveFromDb runs after they are set. The same tmpdir gives a fixed pair of names,
            // so a second call reopens the same two files.
            dbKeyName = Path.Combine(tmpdir, "hie_druides.sqlite");
            dbFilePath = Path.Combine(tmpdir, "hie_druides-new.sqlite");

            // Mode=ReadWriteCreate creates the file if it is absent. Cache=Shared makes
            // connections to the same file within the process share one page cache.
            using (Microsoft.Data.Sqlite.SqliteConnection conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + dbFilePath + ";Mode=ReadWriteCreate;Foreign Keys=False;Cache=Shared"))
            {
                conn.Open();
                using (Microsoft.Data.Sqlite.SqliteCommand cmd = conn.CreateCommand())
                {
                    // A column declared as INTEGER PRIMARY KEY becomes an alias of SQLite's rowid.
                    // IF NOT EXISTS turns every statement in this block into a no-op on a file
                    // that already has the schema.
                    cmd.CommandText = "CREATE TABLE IF NOT EXISTS \"uuidrowid\" (\"rowid\" INTEGER PRIMARY KEY ASC, \"uuid\" TEXT, \"cle_resume_sejour\" TEXT, \"cle_rss\" TEXT)";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "CREATE UNIQUE INDEX IF NOT EXISTS \"uuidrowid_rowid_idx\" ON \"uuidrowid\" (\"rowid\" ASC)";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    // With this unique index, inserting a uuid that is already stored fails with a
                    // constraint error. NULL uuids are not treated as duplicates of one another.
                    cmd.CommandText = "CREATE UNIQUE INDEX IF NOT EXISTS \"uuidrowid_uuid_idx\" ON \"uuidrowid\" (\"uuid\")";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "CREATE INDEX IF NOT EXISTS \"uuidrowid_cle_resume_sejour_idx\" ON \"uuidrowid\" (\"cle_resume_sejour\" ASC)";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "CREATE INDEX IF NOT EXISTS \"uuidrowid_cle_rss_idx\" ON \"uuidrowid\" (\"cle_rss\" ASC)";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                    // This is run without Prepare. Microsoft.Data.Sqlite executes every statement
                    // in CommandText, so the script may hold several statements.
                    cmd.CommandText = WorkTables;
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    // With the journal off, a failure part-way through a write cannot be rolled
                    // back. Together with SYNCHRONOUS = OFF, this skips waiting for disk flushes.
                    cmd.CommandText = "PRAGMA JOURNAL_MODE = OFF";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "PRAGMA SYNCHRONOUS = OFF";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    // In exclusive mode, once this connection takes a lock it keeps it until the
                    // connection closes.
                    cmd.CommandText = "PRAGMA LOCKING_MODE = EXCLUSIVE";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "PRAGMA PAGE_SIZE = 16384";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "PRAGMA CACHE_SIZE = 100000";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    // Zero removes the row limit, so ANALYZE examines every row.
                    cmd.CommandText = "PRAGMA ANALYSIS_LIMIT = 0";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                conn.Close();
            }

            // This runs after the new file's schema exists and before the keyed file is touched.
            await RemoveFromDb().ConfigureAwait(false);

            // Optimiser la base id druides
            using (Microsoft.Data.Sqlite.SqliteConnection conn = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + dbKeyName + ";Mode=ReadWriteCreate;Foreign Keys=False;Cache=Shared"))
            {
                conn.Open();
                using (Microsoft.Data.Sqlite.SqliteCommand cmd = conn.CreateCommand())
                {
                    // This applies the same schema as the new file, so both files share one table
                    // layout and index set.
                    cmd.CommandText = "CREATE TABLE IF NOT EXISTS \"uuidrowid\" (\"rowid\" INTEGER PRIMARY KEY ASC, \"uuid\" TEXT, \"cle_resume_sejour\" TEXT, \"cle_rss\" TEXT)";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "CREATE UNIQUE INDEX IF NOT EXISTS \"uuidrowid_rowid_idx\" ON \"uuidrowid\" (\"rowid\" ASC)";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "CREATE UNIQUE INDEX IF NOT EXISTS \"uuidrowid_uuid_idx\" ON \"uuidrowid\" (\"uuid\")";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "CREATE INDEX IF NOT EXISTS \"uuidrowid_cle_resume_sejour_idx\" ON \"uuidrowid\" (\"cle_resume_sejour\" ASC)";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "CREATE INDEX IF NOT EXISTS \"uuidrowid_cle_rss_idx\" ON \"uuidrowid\" (\"cle_rss\" ASC)";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "PRAGMA JOURNAL_MODE = OFF";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "PRAGMA SYNCHRONOUS = OFF";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    cmd.CommandText = "PRAGMA LOCKING_MODE = EXCLUSIVE";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                    // A value of 0 means no auto-vacuum. On a file that already has tables, the
                    // mode only changes after a VACUUM.
                    cmd.CommandText = "PRAGMA AUTO_VACUUM = 0";
                    cmd.Prepare();
                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                conn.Close();
            }
        }
        catch (Exception ex)
        {
            // The log line holds the message and stack trace. The bare throw keeps the original
            // stack trace for the caller.
            logger.LogError("Erreur : " + ex.Message + "\n" + ex.StackTrace);
            throw;
        }
    }
}

using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace Quatevia.Druides.MiWig.SejoursLamda.Utils
{
    public partial class DruidesLocalDb
    {
        /// <summary>
        /// Runs every step strictly in sequence and returns only when both files are set up.
        /// Calling it again on the same directory reuses the existing files: IF NOT EXISTS leaves
        /// existing tables and their rows untouched, so an edited column list below never reaches a
        /// table that already exists.
        /// </summary>
        public async Task CreateDb(string tmpdir)
        {
            try
            {
                // A null tmpdir makes Exists return false, and CreateDirectory then throws
                // ArgumentNullException; an empty string throws ArgumentException instead. Both
                // cases reach the catch block, where they are logged and rethrown. CreateDirectory
                // also creates any missing parent folders.
                if (!Directory.Exists(tmpdir))
                {
                    Directory.CreateDirectory(tmpdir);
                }

                // Both fields are assigned before any database work and before RemoveFromDb runs,
                // so anything reading them afterwards sees this run's paths. Example: tmpdir
                // "/tmp/job" gives "/tmp/job/extractions.db" here, and dataDirectory receives the
                // file path "/tmp/job/cache.db" rather than a folder.
                dbFileName = Path.Combine(tmpdir, "extractions.db");
                dataDirectory = Path.Combine(tmpdir, "cache.db");

                // Cache=Shared lets connections to the same file within this process share one
                // page cache. Pooling=true lets Close hand the connection back to the pool rather
                // than tearing it down. SQLite creates the file on Open if it doesn't exist yet.
                using var connection = new SqliteConnection($"Data Source={dataDirectory};Cache=Shared;Pooling=true");
                connection.Open();
                using var command = connection.CreateCommand();
                command.CommandText = "PRAGMA journal_mode=WAL;";
                command.Prepare();
                // ConfigureAwait(false) lets each continuation resume on any thread instead of a
                // captured context.
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                // A locked database is retried for up to 5000 milliseconds before the statement
                // fails with a busy error.
                command.CommandText = "PRAGMA busy_timeout=5000;";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                // With synchronous off, SQLite hands writes to the operating system without
                // waiting for them to reach the disk. This makes writes faster, but data written
                // just before a power loss or OS crash may not survive.
                command.CommandText = "PRAGMA synchronous=OFF;";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                // A positive cache_size counts pages, so at 4096-byte pages this allows 10000 ×
                // 4096 = 40,960,000 bytes, about 41 MB of page cache.
                command.CommandText = "PRAGMA cache_size = 10000;";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                // Temporary tables and indices built by queries are held in memory rather than in
                // temporary files.
                command.CommandText = "PRAGMA temp_store = MEMORY;";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                // mmap_size is in bytes, so this allows up to 30,000,000,000 bytes of
                // memory-mapped I/O. SQLite lowers a value above its compiled maximum to that
                // maximum.
                command.CommandText = "PRAGMA mmap_size = 30000000000;";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                // page_size changes only a database that has no content yet, or the next VACUUM; a
                // file that already has pages keeps its current page size.
                command.CommandText = "PRAGMA page_size = 4096;";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                // Under SQLite affinity rules, NVARCHAR(8000) means TEXT with no length limit
                // enforced, FLOAT means REAL, and INTEGER PRIMARY KEY makes _id the rowid.
                // AUTOINCREMENT keeps ids rising and never reuses the id of a deleted row,
                // tracking the highest one in sqlite_sequence.
                command.CommandText = @"CREATE TABLE IF NOT EXISTS `dmi` (
                                        `_id` INTEGER PRIMARY KEY AUTOINCREMENT, 
                                        `NomFichier` NVARCHAR(8000) NULL, 
                                        `NumDossier` INTEGER NULL, 
                                        `SubSequenceId` INTEGER NULL, 
                                        `LibelleCourt` NVARCHAR(8000) NULL, 
                                        `LibelleLong` NVARCHAR(8000) NULL, 
                                        `DateDispositif` NVARCHAR(8000) NULL, 
                                        `JourDispositif` INTEGER NULL, 
                                        `HeureDispositif` INTEGER NULL, 
                                        `MinDispositif` INTEGER NULL, 
                                        `Annee` INTEGER NULL, 
                                        `NumSequence` INTEGER NULL, 
                                        `Sexe` INTEGER NULL, 
                                        `NbSeances` FLOAT NULL, 
                                        `Province` NVARCHAR(8000) NULL, 
                                        `Ghm` NVARCHAR(8000) NULL, 
                                        `DiagnosticPrincipal` NVARCHAR(8000) NULL, 
                                        `GhsAvantDispositifMedicaux` INTEGER NULL, 
                                        `Base` NVARCHAR(8000) NULL, 
                                        `BddRef` NVARCHAR(8000) NULL, 
                                        `Codeglobal` NVARCHAR(8000) NULL, 
                                        `Parcours` NVARCHAR(8000) NULL);";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                // HeurePeriodeATU, MinPeriodeATU, HeureActe and MinActe have TEXT affinity, so a
                // number written there is stored as text. The dmi table's hour and minute columns
                // are INTEGER instead.
                command.CommandText = @"CREATE TABLE IF NOT EXISTS `atu` (
                                      `_id` INTEGER PRIMARY KEY AUTOINCREMENT, 
                                      `NomFichier` NVARCHAR(8000) NULL, 
                                      `NumDossier` INTEGER NULL, 
                                      `NumSeance` INTEGER NULL, 
                                      `NumActe` INTEGER NULL, 
                                      `NumDocAtu` INTEGER NULL, 
                                      `NumDebutPeriodeATU` INTEGER NULL, 
                                      `NumFinPeriodeATU` INTEGER NULL, 
                                      `DatDebutPeriodeATU` NVARCHAR(8000) NULL, 
                                      `DatFinPeriodeATU` NVARCHAR(8000) NULL, 
                                      `NumPeriodeSejour` INTEGER NULL, 
                                      `NumPeriodeSejourFirst` INTEGER NULL, 
                                      `NumPeriodeSejourLast` INTEGER NULL, 
                                      `JourPeriodeATU` INTEGER NULL, 
                                      `HeurePeriodeATU` NVARCHAR(8000) NULL, 
                                      `MinPeriodeATU` NVARCHAR(8000) NULL, 
                                      `DatActe` NVARCHAR(8000) NULL, 
                                      `JourActe` INTEGER NULL, 
                                      `HeureActe` NVARCHAR(8000) NULL, 
                                      `MinActe` NVARCHAR(8000) NULL, 
                                      `CodUcd` NVARCHAR(8000) NULL, 
                                      `CodUcdNorm` NVARCHAR(8000) NULL, 
                                      `NumHprim` INTEGER NULL, 
                                      `CodUnitesActe` INTEGER NULL, 
                                      `QteActe` NVARCHAR(8000) NULL, 
                                      `ModPrescripteur` NVARCHAR(8000) NULL, 
                                      `NumIdentPrescripteur` NVARCHAR(8000) NULL
                                     );";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                // PrixLocationUnitaire has TEXT affinity, so prices stored there compare and sort
                // as strings: "10" comes before "9".
                command.CommandText = @"CREATE TABLE IF NOT EXISTS `dip` (
                                      `_id` INTEGER PRIMARY KEY AUTOINCREMENT, 
                                      `NomFichier` NVARCHAR(8000) NULL, 
                                      `NumDossier` INTEGER NULL, 
                                      `NumGroup` INTEGER NULL, 
                                      `NumPartitionDip` INTEGER NULL, 
                                      `NumSequenceDip` INTEGER NULL, 
                                      `NumCommande` INTEGER NULL, 
                                      `CodeCommande` NVARCHAR(8000) NULL, 
                                      `NumDebutPeriodeDIP` INTEGER NULL, 
                                      `NumFinPeriodeDIP` INTEGER NULL, 
                                      `DatDebutPeriodeDIP` NVARCHAR(8000) NULL, 
                                      `DatFinPeriodeDIP` NVARCHAR(8000) NULL, 
                                      `NumPeriodeSejour` INTEGER NULL, 
                                      `NumPeriodeSejourFirst` INTEGER NULL, 
                                      `NumPeriodeSejourLast` INTEGER NULL, 
                                      `JourPeriodeDIP` INTEGER NULL, 
                                      `HeurePeriodeDIP` NVARCHAR(8000) NULL, 
                                      `MinPeriodeDIP` NVARCHAR(8000) NULL, 
                                      `CodeProdLeg` NVARCHAR(8000) NULL, 
                                      `CodeProdInterne` NVARCHAR(8000) NULL, 
                                      `CodeDisposLeg` NVARCHAR(8000) NULL, 
                                      `TypeCOGI` INTEGER NULL, 
                                      `TypeCOPre` INTEGER NULL, 
                                      `LibCommercial` NVARCHAR(8000) NULL, 
                                      `CommandeRemplacEpi` NVARCHAR(8000) NULL, 
                                      `CommandeRemplacPer` NVARCHAR(8000) NULL, 
                                      `RefFabricantGCHA` NVARCHAR(8000) NULL, 
                                      `CodeCNAMTSCommande` INTEGER NULL, 
                                      `NbCommande` INTEGER NULL, 
                                      `PrixLocationUnitaire` NVARCHAR(8000) NULL
                                       );";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                // This is the smallest table: file name, folder number, send mode and an error
                // date held as text.
                command.CommandText = @"CREATE TABLE IF NOT EXISTS `ivg` (
                                      `_id` INTEGER PRIMARY KEY AUTOINCREMENT, 
                                      `NomFichier` NVARCHAR(8000) NULL, 
                                      `NumDossier` INTEGER NULL, 
                                      `ModEnvoi` NVARCHAR(8000) NULL, 
                                      `DateErreur` NVARCHAR(8000) NULL
                                      );";
                command.Prepare();
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                // Disposing and closing here releases the cache.db connection before RemoveFromDb
                // runs and before the second file is opened. The using declarations dispose these
                // same objects again when the try block ends.
                command.Dispose();
                connection.Close();

                // Awaited between the two setups, so it always runs after cache.db's tables exist
                // and before this method opens extractions.db.
                await RemoveFromDb().ConfigureAwait(false);

                using var connection2 = new SqliteConnection($"Data Source={dbFileName};Cache=Shared;Pooling=true");
                connection2.Open();
                using var command2 = connection2.CreateCommand();
                command2.CommandText = "PRAGMA journal_mode=WAL;";
                command2.Prepare();
                await command2.ExecuteNonQueryAsync().ConfigureAwait(false);
                command2.CommandText = "PRAGMA busy_timeout=5000;";
                command2.Prepare();
                await command2.ExecuteNonQueryAsync().ConfigureAwait(false);
                command2.CommandText = "PRAGMA synchronous=OFF;";
                command2.Prepare();
                await command2.ExecuteNonQueryAsync().ConfigureAwait(false);
                command2.CommandText = "PRAGMA cache_size = 10000;";
                command2.Prepare();
                await command2.ExecuteNonQueryAsync().ConfigureAwait(false);
                command2.CommandText = "PRAGMA temp_store = MEMORY;";
                command2.Prepare();
                await command2.ExecuteNonQueryAsync().ConfigureAwait(false);
                command2.CommandText = "PRAGMA mmap_size = 30000000000;";
                command2.Prepare();
                await command2.ExecuteNonQueryAsync().ConfigureAwait(false);
                command2.CommandText = "PRAGMA page_size = 4096;";
                command2.Prepare();
                await command2.ExecuteNonQueryAsync().ConfigureAwait(false);
                // Same column list as cache.db's dmi table. The two definitions are separate
                // strings, so a change to one is not carried over to the other.
                command2.CommandText = @"CREATE TABLE IF NOT EXISTS `dmi` (
                                        `_id` INTEGER PRIMARY KEY AUTOINCREMENT, 
                                        `NomFichier` NVARCHAR(8000) NULL, 
                                        `NumDossier` INTEGER NULL, 
                                        `SubSequenceId` INTEGER NULL, 
                                        `LibelleCourt` NVARCHAR(8000) NULL, 
                                        `LibelleLong` NVARCHAR(8000) NULL, 
                                        `DateDispositif` NVARCHAR(8000) NULL, 
                                        `JourDispositif` INTEGER NULL, 
                                        `HeureDispositif` INTEGER NULL, 
                                        `MinDispositif` INTEGER NULL, 
                                        `Annee` INTEGER NULL, 
                                        `NumSequence` INTEGER NULL, 
                                        `Sexe` INTEGER NULL, 
                                        `NbSeances` FLOAT NULL, 
                                        `Province` NVARCHAR(8000) NULL, 
                                        `Ghm` NVARCHAR(8000) NULL, 
                                        `DiagnosticPrincipal` NVARCHAR(8000) NULL, 
                                        `GhsAvantDispositifMedicaux` INTEGER NULL, 
                                        `Base` NVARCHAR(8000) NULL, 
                                        `BddRef` NVARCHAR(8000) NULL, 
                                        `Codeglobal` NVARCHAR(8000) NULL, 
                                        `Parcours` NVARCHAR(8000) NULL);";
                command2.Prepare();
                await command2.ExecuteNonQueryAsync().ConfigureAwait(false);
                // The only column is an autoincrement key, so each row holds just an id that
                // SQLite assigns and does not reuse after deletes.
                command2.CommandText = @"CREATE TABLE IF NOT EXISTS `uids` (
                                        `_id` INTEGER PRIMARY KEY AUTOINCREMENT);";
                command2.Prepare();
                await command2.ExecuteNonQueryAsync().ConfigureAwait(false);
                command2.Dispose();
                connection2.Close();
            }
            catch (Exception ex)
            {
                // The message and stack trace are joined by CRLF. The bare throw rethrows the same
                // exception with its original stack trace, so the caller still sees the failure
                // after it is logged.
                logger.LogError($"Error DruidesLocalDb.CreateDb: {ex.Message}\r\n{ex.StackTrace}");
                throw;
            }
        }
    }
}

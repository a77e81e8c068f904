/*
 * Exports, counts and drops per-uid tables in the SQLite sejours database, and each method opens
 * its own connection to the file under dbFilePath. Table names are built from the uid after
 * SanitizeTableName and placed in double quotes, because SQL parameters cannot stand for table
 * names. The counter export streams rows from three tables into one JSON array in a temp folder,
 * then copies that file to the caller's path. Every method logs an exception and then rethrows it.
 */
using System; using System.Text; using System.IO; using System.Linq;
using Microsoft.Data.Sqlite; using Microsoft.Extensions.Logging; using Newtonsoft.Json; using Newtonsoft.Json.Converters; using SharedCommon;
namespace Quatevia.Druides.MiWig.Sejours.Utils { public partial class DruidesLocalDb {
/// <summary>
/// Keeps only letters, digits, '_' and '-', so "ab c;1" becomes "abc1"; a null name returns null.
/// </summary>
private static string SanitizeTableName(string name) { return name == null ? null : new string(name.Where(ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == '-').ToArray()); }
/// <summary>
/// The encoding is UTF-8 without a BOM, and the serializer omits null properties.
/// </summary>
public async System.Threading.Tasks.Task GetResultatV019CounterByUidAsync(string champs, string processType, string uid, string finess, string idperiode, string resFileCounter) { try { var encoding = new UTF8Encoding(false); var serializer = new JsonSerializer { NullValueHandling = NullValueHandling.Ignore }; serializer.Converters.Add(new JavaScriptDateTimeConverter());
// For finess "123", idperiode "2020-01" and uid "u1", the file name is
// "123_2020_01_Counter_u1.json". The folder is not created here, so it must already exist or the
// StreamWriter throws.
string FilePath1 = Path.Combine(new string[] { Path.GetTempPath(), "Quatevia.Druides.Sejours", champs, processType, uid }); string resFilePath = Path.Combine(FilePath1, finess + "_" + idperiode.Replace("-", "_") + "_" + "Counter" + "_" + uid + "." + "json");
// Passing false to StreamWriter overwrites an existing file. The first table is read in recordtype
// order.
using (var sw = new StreamWriter(Path.Combine(FilePath1, finess + "_" + idperiode.Replace("-", "_") + "_" + "Counter" + "_" + uid + "." + "json"), false, encoding)) { var writer = new JsonTextWriter(sw); await writer.WriteStartArrayAsync().ConfigureAwait(false); using (var connection = new SqliteConnection("Data Source =" + this.dbFilePath + "\\druides_sejours.nameless.php;")) { connection.Open(); using (var command = connection.CreateCommand()) { command.CommandText = @"SELECT * FROM """ + SanitizeTableName(uid) + @""" ORDER BY recordtype ASC;"; command.Prepare();
// A missing recordtype or counter column makes the indexer throw, which leaves a partly written
// file.
using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false)) { while (reader.Read()) { var data = new DataCounter { recordtype = reader["recordtype"].ToString(), counter = reader["counter"].ToString() };
serializer.Serialize(writer, data); } } }
// The second table is ordered by extraction_num, but its rows must still have recordtype and
// counter columns.
using (var command = connection.CreateCommand()) { command.CommandText = @"SELECT * FROM ""result_" + SanitizeTableName(uid) + @"_JSON_Counter"" ORDER BY extraction_num ASC;";
command.Prepare();
using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false)) { while (reader.Read()) { var data = new DataCounter { recordtype = reader["recordtype"].ToString(), counter = reader["counter"].ToString() };
serializer.Serialize(writer, data); } } }
// The old_ table has no ORDER BY, so its rows come in whatever order SQLite returns them. All
// three tables must exist, or the export fails partway.
using (var command = connection.CreateCommand()) { command.CommandText = @"SELECT * FROM ""old_" + SanitizeTableName(uid) + @""";"; command.Prepare();
using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false)) { while (reader.Read()) { var data = new DataCounter { recordtype = reader["recordtype"].ToString(), counter = reader["counter"].ToString() }; serializer.Serialize(writer, data); } } } connection.Close();
} await writer.WriteEndArrayAsync().ConfigureAwait(false);
// The writer is closed before File.Copy runs. File.Copy does not overwrite, so it throws if
// resFileCounter already exists.
await writer.FlushAsync().ConfigureAwait(false); await writer.CloseAsync().ConfigureAwait(false);
} File.Copy(resFilePath, resFileCounter); serializer = null; resFilePath = null; } catch (Exception ex) { logger.LogError("GetResultatV019CounterByUidAsync\tConnection failed with error : {message} : {StackTrace}", ex.Message, ex.StackTrace); throw; } }
     public async System.Threading.Tasks.Task<long> CountSejoursByUidAsync(string key) { try { long result = 0; using var connection = new SqliteConnection("Data Source =" + this.dbFilePath + "\\druides_sejours.nameless.php;"); connection.Open(); using var command = connection.CreateCommand();
// SQLite returns COUNT(*) as a 64-bit integer, so the cast to long holds.
command.CommandText = @"SELECT COUNT(*) FROM """ + SanitizeTableName(key) + @""";"; command.Prepare(); result = (long)await command.ExecuteScalarAsync().ConfigureAwait(false); connection.Close();
return result; } catch (Exception ex) { logger.LogError("Cannot get CountSejoursByUidAsync\t An exception has occurred {message} : {StackTrace}", ex.Message, ex.StackTrace); throw; } }
    /// <summary>
    /// DROP TABLE has no IF EXISTS, so a missing main table throws and the later statements do not
    /// run.
    /// </summary>
    public async System.Threading.Tasks.Task DeleteTablesByUidAsync(string key) { try { using (var connection = new SqliteConnection("Data Source =" + this.dbFilePath + "\\druides_sejours.nameless.php;")) { connection.Open(); using (var command = connection.CreateCommand()) { command.CommandText = @"Drop Table """ + SanitizeTableName(key) + @""";"; command.Prepare(); await command.ExecuteNonQueryAsync().ConfigureAwait(false); }
using (var command = connection.CreateCommand()) { command.CommandText = @"Drop Table ""result_" + SanitizeTableName(key) + @"_JSON_Counter"";"; command.Prepare(); await command.ExecuteNonQueryAsync().ConfigureAwait(false); }
// VACUUM rebuilds the database file so the space freed by the two drops is released.
using (var command = connection.CreateCommand()) { command.CommandText = @"vacuum;"; command.Prepare(); await command.ExecuteNonQueryAsync().ConfigureAwait(false); } connection.Close(); } } catch (Exception ex) { logger.LogError("Cannot drop tables with DeleteTablesByUidAsync\t An exception has occurred {message} : {StackTrace}", ex.Message, ex.StackTrace); throw; } } } }

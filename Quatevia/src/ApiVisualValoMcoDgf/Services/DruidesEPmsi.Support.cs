// Stand-in written from its callers (DruidesEPmsi.cs, DruidesEPmsi.RsaCorrespLoading.cs): the constants of the
// BDRsa / BDCorresp loaders and the CSV export helpers.
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

namespace ApiVisualValoMcoDgf.Services
{
    public partial class DruidesEPmsi
    {
        private const string ConnectionStringPrefix = "Data Source=";
        private const string Separator = ";";
        private const string InsertBDRsaQuery = "INSERT INTO BDRsa (NumberOfRowAuto, IndexFile, CleFile, CompleLigne) VALUES (@NumberOfRowAuto, @IndexFile, @CleFile, @CompleLigne)";
        private const string InsertBDCorrespQuery = "INSERT INTO BDCorresp (NumeroIndex, IndexFile, CleFile) VALUES (@Index, @IndexFile, @CleFile)";
        private const string FinalizeDataFirstQuery = "ANALYZE BDRsa";
        private const string FinalizeDataSecondQuery = "ANALYZE BDCorresp";
        private const string FillBDRsaLogMessage = "fillBDRsaAsync : ";
        private const string FillBDRsaErrorMessage = "fillBDRsaAsync error : ";
        private const string FillBDCorrespLogMessage = "fillBDCorrespAsync : ";
        private const string FillBDCorrespErrorMessage = "fillBDCorrespAsync error : ";
        private const string FillIndexRsaLogMessage = "fillIndexRsaAsync : ";
        private const string FillIndexRsaErrorMessage = "fillIndexRsaAsync error : ";
        private const string FinalizeDataLogMessage = "finalizeDataAsync : ";
        private const string FinalizeDataErrorMessage = "finalizeDataAsync error : ";

        private static DataTable ConvertToDataTable(DbDataReader reader)
        {
            var table = new DataTable();
            table.Load(reader);
            return table;
        }

        private async Task<bool> WriteinCsvFile(DataTable data, char separator, string fileName, bool withHeader = true, bool append = false)
        {
            using (var writer = new StreamWriter(fileName, append, utf8Encoding))
            {
                if (withHeader)
                    await writer.WriteLineAsync(string.Join(separator.ToString(), data.Columns.Cast<DataColumn>().Select(c => c.ColumnName))).ConfigureAwait(false);
                foreach (DataRow row in data.Rows)
                    await writer.WriteLineAsync(string.Join(separator.ToString(), row.ItemArray)).ConfigureAwait(false);
            }
            return true;
        }

        /// <summary>Runs the query (which attaches its own databases) and writes every result set.</summary>
        private async Task<bool> WriteinCsvFile(string query, char separator, string fileName, bool withHeader = true, bool append = false)
        {
            using (var connection = new SqliteConnection("Data Source=:memory:"))
            {
                connection.Open();
                using (var command = new SqliteCommand(query, connection))
                using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
                {
                    // DataTable.Load moves the reader on to the next result set, and closes it after the last.
                    do
                    {
                        await WriteinCsvFile(ConvertToDataTable(reader), separator, fileName, withHeader, append).ConfigureAwait(false);
                        append = true;
                    } while (!reader.IsClosed);
                }
            }
            return true;
        }
    }
}

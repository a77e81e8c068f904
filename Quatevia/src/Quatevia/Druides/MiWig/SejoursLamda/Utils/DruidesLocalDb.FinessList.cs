/*
 * Collects, for one execution id, the distinct four-character codes cut from .V4 file names
 * starting with RUMPATIENTV or RUMPOLYTV in a local SQLite table, and returns them through
 * ShuffleList.
 */
using System.Collections.Generic;

using System.Linq;

using System.Text;
using Microsoft.Data.Sqlite;
using System;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.SejoursLamda.Utils
{
    public partial class DruidesLocalDb
    {
        public async Task<List<string>> LstFinessFromDb(string uid)
        {
            HashSet<string> hashSetOut = new HashSet<string>();

            using (var command = new Microsoft.Data.Sqlite.SqliteConnection($"Data Source={this.dataDirectory}"))
            {
                command.Open();
                using (var cmd = command.CreateCommand())
                {
                    UTF8Encoding encoding = new UTF8Encoding(false);
                    cmd.CommandText = "SELECT Num,FileName FROM Druide WHERE UidExe=$uid and (FileName like 'RUMPATIENTV%' or FileName like 'RUMPOLYTV%') and substr(CAST(FileName AS TEXT),-3)='.V4'";
                    // A null uid is bound as SQL NULL, and UidExe = NULL matches no row, so the
                    // result is then empty.
                    cmd.Parameters.AddWithValue("$uid", (object)uid ?? DBNull.Value);
                    cmd.Prepare();
                    using (SqliteDataReader reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        // FileName is read as bytes and decoded as UTF-8; the set drops
                        // duplicates, and Trim plus PadRight makes " AB " and "AB  " the same "AB
                        // ".
                        while (await reader.ReadAsync().ConfigureAwait(false))
                            hashSetOut.Add(encoding.GetString((byte[])reader[1]).Substring(9, 4).Trim().PadRight(4, ' '));
                    }
                }
                command.Close();
            }
            return ShuffleList(hashSetOut.ToList());
        }
    }
}

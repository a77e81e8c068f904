/*
 * Reads the uidFiness values stored for one uid in the local SQLite table PdmiRecue, takes a
 * four-character slice from each, and returns the distinct slices through ShuffleList.
 */
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System;

namespace Quatevia.Druides.MiWig.RsfOqn.Utils
{
    public partial class DruidesLocalDb
    {
        public async Task<List<string>> GetUidFinessListFromPdmi(string uid)
        {
            // Distinct raw values that yield the same slice count once here.
            var uidFiness = new HashSet<string>();
            using (var sqlConnection = new SqliteConnection(
                       $"Data Source={dbFilePath};" +
                       "Cache=Default;"))
            {
                sqlConnection.Open();
                using (var cmd = sqlConnection.CreateCommand())
                {
                    var utf8 = new UTF8Encoding(false);
                    // UNION drops duplicate rows, and the first branch is a subset of the second,
                    // so each distinct uidFiness for the uid comes back once.
                    cmd.CommandText = "SELECT uidFiness FROM PdmiRecue WHERE uid = @uid and uidFiness = '' " +
                                      "UNION SELECT uidFiness FROM PdmiRecue WHERE uid = @uid";
                    // A null uid is bound as an empty string.
                    cmd.Parameters.AddWithValue("@uid", uid ?? string.Empty);
                    cmd.Prepare();
                    using (var reader = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        while (await reader.ReadAsync().ConfigureAwait(false))
                        {
                            // The column is cast to a byte array and decoded as UTF-8, so a null
                            // or text value fails the cast.
                            var raw = utf8.GetString((byte[])reader["uidFiness"]);
                            // Takes up to four characters from index 9, then trims and pads to
                            // four: "ABCDEFGHI1234x" gives "1234", "ABCDEFGHIX" gives "X   ", and
                            // anything of nine characters or fewer gives four spaces.
                            uidFiness.Add((raw.Length > 9 ? raw.Substring(9, Math.Min(4, raw.Length - 9)) : string.Empty).Trim()
                                .PadRight(4, ' '));
                        }
                    }

                }

                sqlConnection.Close();
                
            }

            return ShuffleList(uidFiness.ToList());
        }
    }
}

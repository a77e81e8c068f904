/*
 * Opens the local SQLite file read-only, selects the rows for one uid and takes a four-character
 * code from the second formatted column of each row. The distinct codes are returned through
 * ShuffleList.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Sejours.Utils
{
    public partial class DruidesLocalDb
    {


        public async Task<List<string>> ListeTyptrtAsync(string uid)
        {
            // The set drops repeated codes, so each code appears once in the result.
            HashSet<string> lstin = new HashSet<string>();

            using (var connection = new SqliteConnection("Data source=" + this.dbFilePath + ";Mode=ReadOnly"))
            {
                connection.Open();

                using var command = connection.CreateCommand();

                UTF8Encoding encod = new UTF8Encoding(false);

                command.CommandText = $@"
    WITH RankedData AS (
        SELECT {MColonnes.ColDFmtFull.ColFmtFirst}, {MColonnes.ColDFmtFull.ColFmtSecond}, ROW_NUMBER() OVER (ORDER BY {MColonnes.ColSejId.SejIdCol} DESC) AS RowNum
        FROM {MTablesNames.SejVTable}
        WHERE {MTablesNames.UidCol} = $uid
    )
    SELECT SUBSTR(fmt_second, 10, 4) as typtrt, {MColonnes.ColDFmtFull.ColFmtSecond}, RowNum
    FROM RankedData
    WHERE RowNum <= 1000000;
";
                command.Parameters.AddWithValue("$uid", uid);

                // On prepare la commande précompilée
                command.Prepare();


                using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
                {
                    // On boucle sur les enregistrements
                    while (await reader.ReadAsync().ConfigureAwait(false))
                    {
                        // The column bytes are decoded as UTF-8 and characters 9 to 12 are kept,
                        // the same span as SQL SUBSTR(..., 10, 4) because SQL counts from 1. A
                        // string shorter than 13 characters makes Substring throw. Trim then
                        // PadRight turns " AB" into "AB  ".
                        lstin.Add(encod.GetString((byte[])reader[MColonnes.ColDFmtFull.ColFmtSecond]).Substring(9, 4).Trim().PadRight(4, ' '));
                    }
                }

                encod = null;

                connection.Close();

            } // fin using


            // The set is copied to a list and passed to ShuffleList.
            return (ShuffleList<string>(lstin.ToList()));

        } // fin ListeTyptrtAsync

    }
}

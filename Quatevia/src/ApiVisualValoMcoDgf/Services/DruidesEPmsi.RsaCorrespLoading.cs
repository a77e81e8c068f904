/*
 * Loads two delimited text files into the BDRsa and BDCorresp tables of a SQLite database, then
 * builds lookup indexes and runs two finishing queries. Each method opens its own connection to
 * the same database file and does all its work in one transaction that is committed only after
 * every statement succeeds. If any step throws, the transaction is disposed uncommitted and rolled
 * back, the error is logged with its stack trace, and a new plain Exception carrying the original
 * message is thrown. The file readers decode with the shared utf8Encoding and split each line on
 * the characters of Separator.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Env = System.Environment;

namespace ApiVisualValoMcoDgf.Services
{
    public partial class DruidesEPmsi
    {
        /// <summary>
        /// Inserts the data lines of fileRsa into BDRsa, then removes exact duplicates and enforces
        /// uniqueness on IndexFile, CleFile and CompleLigne; isLamda drops one extra leading field
        /// from the stored line.
        /// </summary>
        public async Task fillBDRsaAsync(string fileRsa, bool isLamda)
        {
            // Declared outside the try so the finally block can dispose it whether or not the load
            // succeeds.
            StreamReader streamReader = null;
            try
            {
                using (SqliteConnection cnxSql = new SqliteConnection(ConnectionStringPrefix + sqliteFilePath + Separator))
                {
                    cnxSql.Open();
                    // The inserts, the duplicate delete and the index creation commit together, so
                    // a failure at any point leaves BDRsa as it was before the call.
                    using (var transaction = cnxSql.BeginTransaction())
                    {
                        using (SqliteCommand cmd = cnxSql.CreateCommand())
                        {
                            streamReader = new StreamReader(fileRsa, utf8Encoding);
                            string ligne = string.Empty;
                            string sep = Separator;
                            char[] delimiterChars = sep.ToCharArray();
                            var pNumberOfRowAuto = new SqliteParameter("@NumberOfRowAuto", DbType.Int32);
                            var pIndexFile = new SqliteParameter("@IndexFile", DbType.Int32);
                            var pCleFile = new SqliteParameter("@CleFile", DbType.String);
                            var pCompleLigne = new SqliteParameter("@CompleLigne", DbType.String);

                            cmd.CommandText = InsertBDRsaQuery;
                            cmd.Parameters.Add(pNumberOfRowAuto);
                            cmd.Parameters.Add(pIndexFile);
                            cmd.Parameters.Add(pCleFile);
                            cmd.Parameters.Add(pCompleLigne);
                            // Prepared once and reused for every row; only the parameter values
                            // change inside the loop.
                            cmd.Prepare();
                            int rowAuto = 0;
                            // The first line is read and discarded as a header; on an empty file
                            // the loop never runs but the cleanup statements below still do.
                            ligne = streamReader.ReadLine();
                            while ((ligne = streamReader.ReadLine()) != null)
                            {
                                string[] tableauSplit = ligne.Split(delimiterChars);
                                // Lines with three or fewer fields, or with a blank first field,
                                // are skipped without error; the first field is only checked here
                                // and never stored.
                                if (tableauSplit.Length > 3 && tableauSplit[0].Trim() != string.Empty)
                                {
                                    // Counts accepted lines only, starting at 1 on each call, so
                                    // the cleanup below treats the lowest number in a group as the
                                    // row to keep.
                                    pNumberOfRowAuto.Value = ++rowAuto;
                                    // A non-numeric second field makes Convert.ToInt32 throw,
                                    // which aborts and rolls back the whole file.
                                    pIndexFile.Value = Convert.ToInt32(tableauSplit[1]);
                                    pCleFile.Value = tableauSplit[2];
                                    string completeLigne = string.Empty; ;
                                    // With sep ";" and line "A;12;K;x;y;z", fields 3 on give
                                    // "x;y;z;" which is trimmed to "x;y;z"; with isLamda true the
                                    // start moves to field 4 and the stored value is "y;z".
                                    int i = isLamda ? 4 : 3;
                                    for (; i < tableauSplit.Length; i++)
                                    {
                                        completeLigne += tableauSplit[i] + sep;
                                    }
                                    // Pour supprimer le caractère séparateur de la fin.
                                    if (completeLigne.Length > 0)
                                        completeLigne = completeLigne.Substring(0, completeLigne.Length - 1);
                                    // The trimmed tail of the line, not the raw line, is what
                                    // duplicates are compared on.
                                    pCompleLigne.Value = completeLigne;
                                    await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                                }
                            }
                            // L'index unique détecte que des doublons sont parfaitement identitiques à l'exception du NumberOfRowAuto, avant
                            // l'application de cet index unique ci-dessous :
                            // 
                            // DELETE FROM BDRsa where NumberOfRowAuto not in(SELECT MIN(NumberOfRowAuto) From BDRsa GROUP BY IndexFile, CleFile, CompleLigne).
                            //
                            // Il est temps d'appliquer cet index unique, evite de mettre trop d'index avant car ceux ci diminue la rapidité d'insertion.
                            cmd.CommandText = "DROP INDEX IF EXISTS BDRsa_DoublonLigne;";
                            // Dropped before the delete so the unique index is built again from
                            // scratch over the cleaned rows.
                            await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                            // Nettoie d'abord un minimum la base.
                            cmd.CommandText = "DELETE FROM BDRsa where NumberOfRowAuto not in(SELECT MIN(NumberOfRowAuto) From BDRsa GROUP BY IndexFile, CleFile, CompleLigne);";
                            // Keeps only the lowest NumberOfRowAuto in each group of identical
                            // IndexFile, CleFile and CompleLigne; rows numbered 1, 2 and 5 with
                            // the same values leave only row 1.
                            await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                            // This must follow the delete, because CREATE UNIQUE INDEX fails while
                            // duplicate rows remain.
                            cmd.CommandText = "CREATE UNIQUE INDEX IF NOT EXISTS BDRsa_DoublonLigne ON BDRsa (IndexFile, CleFile, CompleLigne);";
                            await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                        } // Fin using command.
                        transaction.Commit();
                    } // Fin using transaction.
                    cnxSql.Close();
                } // Fin using connexion.
            }
            catch (Exception e)
            {
                logger.LogError(FillBDRsaLogMessage + e.Message + Env.NewLine + e.StackTrace);
                // The caller gets a plain Exception whose message is the prefix plus the original
                // message; the original exception type is not kept.
                throw new Exception(FillBDRsaErrorMessage + e.Message);
            }
            finally
            {
                // Releases the file handle even when reading or inserting failed.
                streamReader?.Dispose();
            }
        }// Fin fillBDRsaAsync.

        /// <summary>
        /// Inserts every line of fileCorresp into BDCorresp in one transaction and then enforces
        /// uniqueness, with no removal of duplicates first.
        /// </summary>
        public async Task fillBDCorrespAsync(string fileCorresp)
        {
            StreamReader readFileCorresp = null;
            try
            {
                using (SqliteConnection cnxSql = new SqliteConnection(ConnectionStringPrefix + sqliteFilePath + Separator))
                {
                    cnxSql.Open();
                    using (var transaction = cnxSql.BeginTransaction())
                    {
                        using (SqliteCommand cmd = cnxSql.CreateCommand())
                        {
                            readFileCorresp = new StreamReader(fileCorresp, utf8Encoding);
                            string ligne = string.Empty;
                            // Field 0 is bound as a string to @Index, field 1 as an integer to
                            // @IndexFile and field 2 as a string to @CleFile, whatever the local
                            // variable names suggest.
                            var pIndexFile = new SqliteParameter("@Index", DbType.String);
                            var pCleFile = new SqliteParameter("@IndexFile", DbType.Int32);
                            var pCompleLigne = new SqliteParameter("@CleFile", DbType.String);

                            cmd.CommandText = InsertBDCorrespQuery;
                            cmd.Parameters.Add(pIndexFile);
                            cmd.Parameters.Add(pCleFile);
                            cmd.Parameters.Add(pCompleLigne);
                            cmd.Prepare();

                            // No header is skipped and no line is filtered: a line with fewer than
                            // three fields, an empty one included, throws on the index access and
                            // rolls back the load; fields after the third are ignored.
                            while ((ligne = readFileCorresp.ReadLine()) != null)
                            {
                                string[] tableauSplit = ligne.Split(Separator.ToCharArray());
                                pIndexFile.Value = tableauSplit[0];
                                // Throws FormatException on a non-numeric second field, with the
                                // same rollback.
                                pCleFile.Value = Convert.ToInt32(tableauSplit[1]);
                                pCompleLigne.Value = tableauSplit[2];
                                await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                            }

                            // Pour détecter les doublons.
                            // Il est temps d'appliquer cet index unique, evite de mettre trop d'index avant car ceux ci diminue la rapidité d'insertion.
                            cmd.CommandText = "CREATE UNIQUE INDEX IF NOT EXISTS BDCorresp_DoublonLigne ON BDCorresp (NumeroIndex, IndexFile, CleFile);";
                            // If the file held duplicate (NumeroIndex, IndexFile, CleFile) rows
                            // this statement fails, and the whole file load is rolled back.
                            await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                        } // Fin using command.
                        transaction.Commit();
                    } // Fin using transaction.
                    cnxSql.Close();
                } // Fin using connexion.
            }
            catch (Exception e)
            {
                logger.LogError(FillBDCorrespLogMessage + e.Message + Env.NewLine + e.StackTrace);
                throw new Exception(FillBDCorrespErrorMessage + e.Message);
            }
            finally
            {
                readFileCorresp?.Dispose();
            }
        }// Fin fillBDCorrespAsync.

        /// <summary>
        /// Crée les index de BDRsa et BDCorresp.
        /// Les crée après les insertions pour que ça soit plus rapide.
        /// </summary>
        public async Task fillIndexRsaAsync()
        {
            try
            {
                using (SqliteConnection cnxSql = new SqliteConnection(ConnectionStringPrefix + sqliteFilePath + Separator))
                {
                    cnxSql.Open();
                    using (var transaction = cnxSql.BeginTransaction())
                    {
                        using (SqliteCommand cmd = cnxSql.CreateCommand())
                        {
                            // Sur BDRsa.
                            cmd.CommandText = "CREATE INDEX BDRsa_IndexFileCleFile ON BDRsa (CompleLigne, IndexFile, CleFile)";
                            // Uses no IF NOT EXISTS, so a second call on the same database fails
                            // here and rolls back all three index creations.
                            await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                            // Sur BDCorresp.
                            // Index1.
                            cmd.CommandText = $@"CREATE INDEX BDCorresp_Index1CleFile on BDCorresp('NumeroIndex','CleFile','IndexFile')";
                            // Leads with NumeroIndex and CleFile, while the next index leads with
                            // IndexFile and CleFile, so lookups on either column pair can use an
                            // index.
                            await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                            // Index2.
                            cmd.CommandText = $@"CREATE INDEX BDCorresp_IndexFileCleFile on BDCorresp('IndexFile','CleFile')";
                            await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                        } // Fin using command.
                        transaction.Commit();
                    } // Fin using transaction.
                    cnxSql.Close();
                } // Fin using connexion.
            }
            catch (Exception e)
            {
                logger.LogError(FillIndexRsaLogMessage + e.Message + Env.NewLine + e.StackTrace);
                throw new Exception(FillIndexRsaErrorMessage + e.Message);
            }
        }

        /// <summary>
        /// Runs FinalizeDataFirstQuery and then FinalizeDataSecondQuery in a single transaction, so
        /// the second sees the first's changes and a failure in either undoes both.
        /// </summary>
        public async Task finalizeDataAsync()
        {
            try
            {
                using (SqliteConnection cnxSql = new SqliteConnection(ConnectionStringPrefix + sqliteFilePath + Separator))
                {
                    cnxSql.Open();
                    using (var transaction = cnxSql.BeginTransaction())
                    {
                        using (SqliteCommand cmd = cnxSql.CreateCommand())
                        {
                            cmd.CommandText = FinalizeDataFirstQuery;
                            await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);

                            cmd.CommandText = FinalizeDataSecondQuery;
                            await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
                        } // Fin using command.
                        transaction.Commit();
                    } // Fin using transaction.
                    cnxSql.Close();
                } // Fin using connexion.
            }
            catch (Exception e)
            {
                logger.LogError(FinalizeDataLogMessage + e.Message + Env.NewLine + e.StackTrace);
                throw new Exception(FinalizeDataErrorMessage + e.Message);
            }
        }
    }
}

using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;

namespace ApiVisualValoMcoDgf.Services
{
    public partial class DruidesEPmsi
    {
        /// <summary>
        /// Runs the import steps strictly in order; each later step reads what the earlier ones
        /// wrote, so a failure stops the remaining steps.
        /// </summary>
        public async Task ProcessFile(string fileTra, string fileSta, string fileValo)
        {
            try
            {
                await InsertTra(fileTra);
                await InsertSta(fileSta);
                await InsertValoQualite(fileValo);
                await InsertEpmsiLocal();
                await InsertEpmsiPmsi();
            }
            catch (Exception ex)
            {
                // Logged here as well as by the step itself, since each Insert method logs before
                // wrapping and rethrowing.
                logger.LogError(ex.Message + ex.StackTrace);
                // Rethrowing with "throw ex" resets the stack trace, so callers only see it from
                // this point; the logged text keeps the original one.
                throw ex;
            }
        }

        /// <summary>
        /// Loads the semicolon-delimited transmission file. Every line must have at least five
        /// fields or indexing throws, and the whole file then rolls back.
        /// </summary>
        private async Task InsertTra(string fileTra)
        {
            StreamReader reader = null;
            try
            {
                using (SqliteConnection cnn = new SqliteConnection("Data Source=" + this.firstUnusedText + ";"))
                {
                    cnn.Open();
                    // One transaction per file keeps thousands of inserts fast and lets a single
                    // bad line cancel the whole load.
                    using (SqliteTransaction transaction = cnn.BeginTransaction())
                    {
                        using (SqliteCommand command = cnn.CreateCommand())
                        {
                            reader = new System.IO.StreamReader(fileTra, utf8Encoding);
                            String line = string.Empty;
                            SqliteParameter paraCumfacFacSejNum = new SqliteParameter("@cumfac_fac_sej_num", DbType.Int32);
                            SqliteParameter paraNofac = new SqliteParameter("@nofac", DbType.String);
                            SqliteParameter paraCodref = new SqliteParameter("@codref", DbType.String);
                            SqliteParameter paraModref = new SqliteParameter("@modref", DbType.String);
                            SqliteParameter paraDiaref = new SqliteParameter("@diaref", DbType.String);
                            command.CommandText =
                                @"INSERT INTO SQLDatexpPmsi_HPDP_DRUIDES_TRA VALUES (@cumfac_fac_sej_num, @nofac, @codref, @modref, @diaref)";
                            command.Parameters.Add(paraCumfacFacSejNum);
                            command.Parameters.Add(paraNofac);
                            command.Parameters.Add(paraCodref);
                            command.Parameters.Add(paraModref);
                            command.Parameters.Add(paraDiaref);
                            // Prepared once and reused; only parameter values change per line.
                            command.Prepare();


                            String[] splits = null;
                            while ((line = reader.ReadLine()) != null)
                            {
                                splits = line.Split(';');
                                paraCumfacFacSejNum.Value = splits[0];
                                paraNofac.Value = splits[1];
                                paraCodref.Value = splits[2];
                                paraModref.Value = splits[3];
                                paraDiaref.Value = splits[4];
                                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                            }

                            // Runs inside the same transaction, so the filtered rows are never
                            // committed. In LIKE, '_' matches any single character, not a literal
                            // underscore.
                            command.CommandText = "DELETE FROM SQLDatexpPmsi_HPDP_DRUIDES_TRA WHERE cumfac_fac_sej_num LIKE '%AH_N_%'";
                            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        }
                        transaction.Commit();
                    }
                    cnn.Close();
                }
            }
            catch (Exception ex)
            {
                logger.LogError("Probleme lors de l'insertion SQL : " + ex.Message + ex.StackTrace);
                // The original exception survives only as message text; the type and inner
                // exception are lost to callers.
                throw new Exception("catchsql " + ex.Message);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Loads the tab-delimited stay-status file; it must run after InsertTra because its last
        /// delete compares against the transmission table.
        /// </summary>
        private async Task InsertSta(string fileSta)
        {
            StreamReader reader = null;
            try
            {
                using (SqliteConnection cnn = new SqliteConnection("Data Source=" + this.firstUnusedText + ";"))
                {
                    cnn.Open();
                    using (SqliteTransaction transaction = cnn.BeginTransaction())
                    {
                        using (SqliteCommand command = cnn.CreateCommand())
                        {
                            reader = new System.IO.StreamReader(fileSta, utf8Encoding);
                            String line = string.Empty;
                            var charSeparators = "\t";
                            String[] splits = null;
                            SqliteParameter paraCumfacFacSejNum = new SqliteParameter("@cumfac_fac_sej_num", DbType.Int32);
                            SqliteParameter paraSta = new SqliteParameter("@sta", DbType.String);
                            command.CommandText = @"INSERT INTO SQLDatexpPmsi_HPDP_DRUIDES_STA VALUES (@cumfac_fac_sej_num, @sta)";
                            command.Parameters.Add(paraCumfacFacSejNum);
                            command.Parameters.Add(paraSta);
                            command.Prepare();
                            while ((line = reader.ReadLine()) != null)
                            {
                                splits = line.Split(charSeparators.ToCharArray());
                                // Takes 10 characters starting at index 9 of the first field, so
                                // that field needs at least 19 characters. Example:
                                // "ABCDEFGHI1234567890" gives 1234567890. A value above
                                // Int32.MaxValue or non-digits throws and rolls back the load.
                                paraCumfacFacSejNum.Value = Convert.ToInt32(splits[0].Substring(9, 10));
                                // The status is the third field; the second field is ignored.
                                paraSta.Value = splits[2];
                                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                            }

                            // Each '_' stands for exactly one character, so the pattern matches an
                            // 11-character value starting with 1 or 3.
                            command.CommandText = "DELETE FROM SQLDatexpPmsi_HPDP_DRUIDES_STA WHERE cumfac_fac_sej_num NOT LIKE '1__________' AND cumfac NOT LIKE '3__________'";
                            await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                            // Drops statuses whose key has no matching transmission row; with an
                            // empty transmission table every status row is removed.
                            command.CommandText = "DELETE FROM SQLDatexpPmsi_HPDP_DRUIDES_STA WHERE cumfac NOT IN(select cumfac FROM SQLDatexpPmsi_HPDP_DRUIDES_TRA) ";
                            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        }
                        transaction.Commit();
                    }
                    cnn.Close();
                }
            }
            catch (Exception ex)
            {
                logger.LogError("Probleme lors de l'insertion SQL : " + ex.Message + ex.StackTrace);
                throw new Exception("catchsql " + ex.Message);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                }
            }
        }
    }
}

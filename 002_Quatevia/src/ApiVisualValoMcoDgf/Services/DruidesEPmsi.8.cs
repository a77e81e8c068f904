using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace ApiVisualValoMcoDgf.Services
{
    public partial class DruidesEPmsi
    {
        private async Task InsertValoQualite(string fileValo)
        {
            StreamReader streamReader = null;
            try
            {
                try
                {
                    using (SqliteConnection connexion = new SqliteConnection("Data Source=" + firstUnusedText + ";"))
                    {
                        connexion.Open();
                        using (SqliteTransaction _dbTransac = connexion.BeginTransaction())
                        {
                            using (SqliteCommand cmdID = connexion.CreateCommand())
                            {
                                streamReader = new StreamReader(fileValo, utf8Encoding);
                                string csvLine = string.Empty;
                                string separator = ";";
                                char[] separators = separator.ToCharArray();

                                SqliteParameter paramId = new SqliteParameter("@id_v_", DbType.Int32);
                                SqliteParameter paramNumSejoursValo = new SqliteParameter("@num_seq", DbType.Int32);
                                SqliteParameter paramNoGhs = new SqliteParameter("@noghs", DbType.String);
                                SqliteParameter paramQualite = new SqliteParameter("@qualite", DbType.String);

                                cmdID.CommandText = "INSERT INTO valo_qualite VALUES(@id_v_,@num_seq,@noghs,@qualite)";
                                cmdID.Parameters.Add(paramId);
                                cmdID.Parameters.Add(paramNumSejoursValo);
                                cmdID.Parameters.Add(paramNoGhs);
                                cmdID.Parameters.Add(paramQualite);
                                cmdID.Prepare();

                                int _id = 0;
                                csvLine = streamReader.ReadLine();
                                // The first ReadLine discards the header row; a file holding only
                                // a header inserts nothing but still runs the flag updates and
                                // commits.
                                while ((csvLine = streamReader.ReadLine()) != null)
                                {
                                    string[] csvData = csvLine.Split(separators);
                                    // Rows with fewer than five fields or a blank first field are
                                    // skipped without an error, so short or blank lines never
                                    // consume an id.
                                    if (csvData.Length > 4 && csvData[0].Trim() != string.Empty)
                                    {
                                        // Ids restart at 1 on every call and are counted only over
                                        // accepted rows, so a file with rows 1, 3 and 4 valid gets
                                        // ids 1, 2 and 3. Re-importing into a table that still
                                        // holds earlier rows repeats the same ids.
                                        _id = _id + 1;
                                        paramId.Value = _id;
                                        // Convert.ToInt32 throws on a non-numeric or out-of-range
                                        // field; the exception rolls back the whole file because
                                        // Commit is never reached.
                                        paramNumSejoursValo.Value = Convert.ToInt32(csvData[3]);
                                        paramNoGhs.Value = csvData[1];
                                        paramQualite.Value = csvData[4];
                                        await cmdID.ExecuteNonQueryAsync().ConfigureAwait(false);
                                    }
                                }
                                // These updates share the insert transaction, so the flags change
                                // only if every row went in.
                                cmdID.CommandText = "UPDATE epmsi_pmsi_pospmsi_tra SET conserv_finale = '1' where conserv_diff = '01'";
                                await cmdID.ExecuteNonQueryAsync().ConfigureAwait(false);
                                cmdID.CommandText = "UPDATE epmsi_pmsi_pospmsi_tra SET senssortie_finale = '1' where senssortie = '01'";
                                await cmdID.ExecuteNonQueryAsync().ConfigureAwait(false);
                                cmdID.CommandText = "UPDATE epmsi_pmsi_pospmsi_tra SET senssortie_finale = '2' where senssortie = '02'";
                                await cmdID.ExecuteNonQueryAsync().ConfigureAwait(false);
                            }
                            // Committing is the only step that keeps the work; leaving the using
                            // block without it rolls back.
                            _dbTransac.Commit();
                        }
                        connexion.Close();
                    }
                }
                catch (Exception e)
                {
                    // The outer exception keeps only the message, so the stack trace exists only
                    // in this log entry.
                    logger.LogError("InsertValoQualite : " + e.Message + "" + e.StackTrace);
                    throw new Exception("InsertValoQualite error : " + e.Message);
                }
            }
            finally
            {
                // The reader is opened inside the transaction scope but disposed here, so it is
                // released on both success and failure.
                if (streamReader != null)
                {
                    streamReader.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs the steps in a fixed order, each awaited before the next starts; the first failure
        /// stops the chain, and steps already done stay committed because each opens its own
        /// transaction.
        /// </summary>
        public async Task InsertSejoursNonValo(string fileTra, string fileSta, string fileRsa)
        {
            try
            {
                await InsertTra(fileTra);
                await InsertSta(fileSta);
                await InsertValoSejoursNonValo(fileRsa);
                await InsertEpmsiLocal();
                await InsertEpmsiPmsi();
            }
            catch (Exception e)
            {
                logger.LogError(e.Message + "" + e.StackTrace);
                // Rethrowing with "throw e" replaces the stack trace with this frame, so callers
                // see the original trace only in the log entry above.
                throw e;
            }
        }

        private async Task InsertValoSejoursNonValo(string fileValo)
        {
            StreamReader streamReader = null;
            try
            {
                try
                {
                    using (SqliteConnection connexion = new SqliteConnection("Data Source=" + firstUnusedText + ";"))
                    {
                        connexion.Open();
                        using (SqliteTransaction _dbTransac = connexion.BeginTransaction())
                        {
                            using (SqliteCommand cmdID = connexion.CreateCommand())
                            {
                                streamReader = new StreamReader(fileValo, utf8Encoding);
                                string csvLine = string.Empty;
                                string separator = ";";
                                char[] separators = separator.ToCharArray();

                                SqliteParameter paramId = new SqliteParameter("@id_v_", DbType.Int32);
                                SqliteParameter paramNumSejoursValo = new SqliteParameter("@num_seq", DbType.Int32);
                                SqliteParameter paramNoGhs = new SqliteParameter("@noghs", DbType.String);
                                SqliteParameter paramFinessGeo = new SqliteParameter("@finess", DbType.String);

                                // Values are bound by position, so this list must match the column
                                // count and order of valo_sejours_non_valo; only the id, num_seq,
                                // noghs and finess slots carry data, and adding or moving a table
                                // column breaks the insert.
                                cmdID.CommandText = "INSERT INTO valo_sejours_non_valo VALUES(@id_v_,@num_seq,NULL,NULL,NULL,NULL,NULL,NULL,NULL,"
                                    + "NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,@noghs,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,NULL,"
                                    + "NULL,NULL,NULL,NULL,NULL,NULL,@finess)";
                                cmdID.Parameters.Add(paramId);
                                cmdID.Parameters.Add(paramNumSejoursValo);
                                cmdID.Parameters.Add(paramNoGhs);
                                cmdID.Parameters.Add(paramFinessGeo);
                                cmdID.Prepare();

                                int _id = 0;
                                csvLine = streamReader.ReadLine();
                                while ((csvLine = streamReader.ReadLine()) != null)
                                {
                                    string[] csvData = csvLine.Split(separators);
                                    // This file needs at least four fields, unlike the five
                                    // required for the quality file, because it reads columns 1 to
                                    // 3 in a different layout.
                                    if (csvData.Length > 3 && csvData[0].Trim() != string.Empty)
                                    {
                                        _id = _id + 1;
                                        paramId.Value = _id;
                                        // Here the sequence number comes from column 1 and the GHS
                                        // from column 2, which differs from the quality file's
                                        // columns 3 and 1.
                                        paramNumSejoursValo.Value = Convert.ToInt32(csvData[1]);
                                        paramNoGhs.Value = csvData[2];
                                        paramFinessGeo.Value = csvData[3];
                                        await cmdID.ExecuteNonQueryAsync().ConfigureAwait(false);
                                    }
                                }
                                // These are the same three flag updates as in the quality import,
                                // so whichever import runs last leaves the flags the same.
                                cmdID.CommandText = "UPDATE epmsi_pmsi_pospmsi_tra SET conserv_finale = '1' where conserv_diff = '01'";
                                await cmdID.ExecuteNonQueryAsync().ConfigureAwait(false);
                                cmdID.CommandText = "UPDATE epmsi_pmsi_pospmsi_tra SET senssortie_finale = '1' where senssortie = '01'";
                                await cmdID.ExecuteNonQueryAsync().ConfigureAwait(false);
                                cmdID.CommandText = "UPDATE epmsi_pmsi_pospmsi_tra SET senssortie_finale = '2' where senssortie = '02'";
                                await cmdID.ExecuteNonQueryAsync().ConfigureAwait(false);
                            }
                            _dbTransac.Commit();
                        }
                        connexion.Close();
                    }
                }
                catch (Exception e)
                {
                    logger.LogError("InsertValoSejoursNonValo : " + e.Message + "" + e.StackTrace);
                    throw new Exception("InsertValoSejoursNonValo error : " + e.Message);
                }
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Dispose();
                }
            }
        }
    }
}

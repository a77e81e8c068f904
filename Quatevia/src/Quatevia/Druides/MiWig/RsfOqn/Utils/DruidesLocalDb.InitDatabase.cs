/*
 * Sets up two SQLite files in a temporary directory and reads contact data back from one of them.
 * InitDatabase stores both file paths in instance fields, builds seven tables in the dbFilePath
 * file, awaits RemoveFromDb, then builds three of the same tables in the dbFileName file.
 * GetContactsFromIdentificationData later opens the dbFilePath file and turns each
 * FINESS_CONTACT_V_NOW row into prefixed strings. InitDatabase must therefore run first, because
 * it sets the path and creates the table that the reader queries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;

namespace Quatevia.Druides.MiWig.RsfOqn.Utils
{
    /// <summary>
    /// Classe en charge d'étalonner et de nettoyer la base locale SQLite
    /// </summary>
    public partial class DruidesLocalDb
    {

        /// <summary>
        /// Appel unique pour créer les tables Sqlite
        /// </summary>
        internal async Task InitDatabase(string tmpdir)
        {
            // Any failure in the directory, connection or SQL steps is logged with its message and
            // stack trace, then rethrown, so the caller still sees it.
            try
            {
                // SQLite can create a missing database file when the connection opens, but it
                // cannot create a missing directory, so the directory has to exist first.
                if (!Directory.Exists(tmpdir))
                {
                    Directory.CreateDirectory(tmpdir);
                }

                // The field named dbFileName gets the db.temp path and dbFilePath gets the
                // res.temp path. Other methods read these fields, so they stay unset until this
                // method has run.
                dbFileName = Path.Combine(tmpdir, "RSFOQN_DRUIDES_db.temp");
                dbFilePath = Path.Combine(tmpdir, "RSFOQN_DRUIDES_res.temp");

                // Cache=Shared lets connections in this process that use the same file share one
                // SQLite cache.
                using (var connection = new SqliteConnection(@"Data source=" + this.dbFilePath + @";Cache=Shared;"))
                {
                    connection.Open();

                    using (var command = connection.CreateCommand())
                    {

                        #region Create DB table

                        // Only ET_RSS is dropped before it is created. The other CREATE TABLE
                        // statements have no IF NOT EXISTS, so each one throws if its table
                        // already exists in the file, and that error ends in the catch block.
                        command.CommandText = "DROP TABLE IF EXISTS ET_RSS";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText =
                            @"CREATE TABLE ET_RSS (ET_NUMMFT varchar(9) , ET_NUMRSS varchar(9) , ET_RSSNAISS Datetime, ET_RSSLIEU varchar(64))";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText =
                            @"CREATE TABLE RSS_CONTACT_DEPART (RSD_UID varchar(64) , RSD_CONTACT_VALUE varchar(128) , RSD_CONTACT_DATE Datetime)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText =
                            @"CREATE TABLE RSS_IDENTIFICATION (RSI_UID varchar(64) , RSI_CONTACT_VALUE varchar(128) , RSI_CONTACT_DATE Datetime)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        // UID is the primary key, so SQLite accepts at most one row per UID in
                        // this table.
                        command.CommandText =
                            @"CREATE TABLE PATIENT_DEP_RSS_DIFF (UID VARCHAR(64) PRIMARY KEY, PATIENT_ERROR INT)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText =
                            @"CREATE TABLE PATIENT_IDENT_RSS_DIFF (UID VARCHAR(64) PRIMARY KEY, PATIENT_ERROR INT)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        // Unlike the two tables above, this one has no key, so the same RDDCN_UID
                        // may appear in several rows.
                        command.CommandText =
                            @"CREATE TABLE RSS_DATA_DIFF_CONTACT_V_NOW (RDDCN_UID VARCHAR(64), RDDCN_PATIENT_ERROR INT)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        // SQLite does not enforce the VARCHAR lengths, so values longer than 9 or
                        // 128 characters are still stored.
                        command.CommandText =
                            @"CREATE TABLE FINESS_CONTACT_V_NOW (FCT_FINESS VARCHAR(9), FCT_TYPE VARCHAR(1), FCT_RAISON_SOCIALE VARCHAR(128), FCT_RAISON_SOCIALE_CONTACT VARCHAR(128))";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
 
                        #endregion Create DB table

                    }


                    connection.Close();
                }

                // RemoveFromDb is awaited only after the first connection has been disposed, and
                // before the second file is opened.
                await RemoveFromDb().ConfigureAwait(false);

                // The dbFileName file receives only ET_RSS, RSS_CONTACT_DEPART and
                // RSS_IDENTIFICATION, with the same columns as in the dbFilePath file.
                using (var connection = new SqliteConnection(@"Data source=" + this.dbFileName + @";Cache=Shared;"))
                {
                    connection.Open();

                    using (var command = connection.CreateCommand())
                    {

                        #region Create DB table

                        command.CommandText = "DROP TABLE IF EXISTS ET_RSS";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText =
                            @"CREATE TABLE ET_RSS (ET_NUMMFT varchar(9) , ET_NUMRSS varchar(9) , ET_RSSNAISS Datetime, ET_RSSLIEU varchar(64))";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText =
                            @"CREATE TABLE RSS_CONTACT_DEPART (RSD_UID varchar(64) , RSD_CONTACT_VALUE varchar(128) , RSD_CONTACT_DATE Datetime)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        command.CommandText =
                            @"CREATE TABLE RSS_IDENTIFICATION (RSI_UID varchar(64) , RSI_CONTACT_VALUE varchar(128) , RSI_CONTACT_DATE Datetime)";
                        command.Prepare();
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                        #endregion Create DB table
                    }

                    connection.Close();
                }

            }
            catch (Exception ex)
            {
                // The exception is logged here and then passed on to the caller, unlike in
                // GetContactsFromIdentificationData.
                logger.LogError($"DruidesLocalDb.InitDatabase in error: {ex.Message} {ex.StackTrace}");

                throw;
            }
        }




        /// <summary>
        /// Bulk retrieve contact value for all patient identified
        /// CAREFUL : no caching
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public async Task<List<string>> GetContactsFromIdentificationData(string uid)
        {

            // A HashSet drops duplicates, so two rows with the same FINESS give one "GENERIC="
            // entry, and the order of the returned list is not fixed.
            var codes = new HashSet<string>();
            try
            {

                SqliteConnection? connection = null;
                // Both branches open the dbFilePath file, the only one where FINESS_CONTACT_V_NOW
                // is created; a query error is only logged.
                if (this.useDepRss)
                {
                    connection = new SqliteConnection(@"Data source=" + this.dbFilePath + @";Cache=Shared;");
                }
                else
                {
                    connection = new SqliteConnection(@"Data source=" + this.dbFilePath + @";Cache=Shared;");
                }
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    // The column order in the SELECT sets the reader indexes: 0 is FCT_TYPE, 1 is
                    // FCT_FINESS, 2 is FCT_RAISON_SOCIALE and 3 is FCT_RAISON_SOCIALE_CONTACT.
                    command.CommandText =
                         "SELECT FCT_TYPE," +
                         " FCT_FINESS," +
                         " FCT_RAISON_SOCIALE," +
                         " FCT_RAISON_SOCIALE_CONTACT" +
                        $" FROM FINESS_CONTACT_V_NOW";

                    using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        UTF8Encoding encoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: true);

                        // Each row adds up to four entries, one per non-null column. For example,
                        // the row ("C", "A1", null, "X") adds "SOCIETE=C", "GENERIC=A1" and
                        // "SERVICE_RS=X".
                        while (await reader.ReadAsync().ConfigureAwait(false))
                        {
                            // Type (C, P, R, S, T, J, V, A)
                            if (reader[0] != DBNull.Value)
                            {
                                // The (string) cast throws InvalidCastException if a non-null
                                // value is not text. That exception goes to the catch block below.
                                codes.Add("SOCIETE=" + (string)reader[0]);
                            }

                            // FINESS (9)
                            if (reader[1] != DBNull.Value)
                            {
                                codes.Add("GENERIC=" + (string)reader[1]);
                            }

                            // Raison Sociale (128)
                            if (reader[2] != DBNull.Value)
                            {
                                codes.Add("SOCIETE_RS=" + (string)reader[2]);
                            }

                            // Raison Sociale Contact (128)
                            if (reader[3] != DBNull.Value)
                            {
                                codes.Add("SERVICE_RS=" + (string)reader[3]);
                            }
                        }
                    }
                }

                connection.Close();
            }
            catch (Exception ex)
            {
                // The exception is only logged and not rethrown, so the method returns whatever
                // entries were read before the failure, possibly none.
                logger.LogError($"DruidesLocalDb.GetContactsFromIdentificationData in error: {ex.Message} {ex.StackTrace}");
            }

            // The set is copied into a new list, so callers can change the result without
            // affecting the set.
            return codes.ToList();
        }
    }
}

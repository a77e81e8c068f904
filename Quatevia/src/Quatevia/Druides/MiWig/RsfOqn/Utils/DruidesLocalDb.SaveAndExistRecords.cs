/*
 * Stores verification statuses in a local SQLite file and checks that file for records tied to a
 * request key. SaveAsync drains a concurrent bag of VerifStatus objects inside one transaction.
 * Each status row can be preceded by a second "push" write. The two ExistRecord methods read the
 * same file through the shared dbFilePath field. The first only reports whether any row matches,
 * and the second streams formatted values row by row.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using SharedCommon;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using StringTable;

namespace Quatevia.Druides.MiWig.RsfOqn.Utils
{
    /// <summary>
    /// Db lite encapsulation
    /// </summary>
    public partial class DruidesLocalDb

    {

        /// <summary>
        /// Sauvegarde des statuts de contrôle dans la base
        /// </summary>
        /// <param name="forced">Force rewrite</param>
        /// <param name="nbRec">Nb records</param>
        /// <param name="cb">Bag records</param>
        public async Task SaveAsync(ConcurrentBag<VerifStatus> cb, bool forced, long nbRec)
        {
            // Any failure is logged with its message and stack trace, then rethrown with throw so
            // the caller still sees the original exception.
            try
            {
                // constante 
                UTF8Encoding utf8WithoutBom = new(false);
                // Every method opens its own connection, built from lookup fragments around the
                // dbFilePath field, so no connection state is shared between calls.
                using var cnx = new Microsoft.Data.Sqlite.SqliteConnection(StringLookup.Lookup(108592) + dbFilePath + StringLookup.Lookup(448));
                cnx.Open();
                //Ouverture de la transaction dans la connexion
                using var st = cnx.BeginTransaction();

                using var cmdPush = cnx.CreateCommand();

                using var cmdStates = cnx.CreateCommand();
                cmdStates.CommandText = StringLookup.Lookup(140116);
                // These seven parameter objects are created once and reused for every record; only
                // their Value changes per iteration.
                var idParam = new Microsoft.Data.Sqlite.SqliteParameter(StringLookup.Lookup(138876), System.Data.DbType.String);
                var fidTrt = new Microsoft.Data.Sqlite.SqliteParameter(StringLookup.Lookup(140454), System.Data.DbType.String);
                var fidDos = new Microsoft.Data.Sqlite.SqliteParameter(StringLookup.Lookup(140486), System.Data.DbType.String);
                var ctrl = new Microsoft.Data.Sqlite.SqliteParameter(StringLookup.Lookup(140512), System.Data.DbType.String);
                var info = new Microsoft.Data.Sqlite.SqliteParameter(StringLookup.Lookup(140538), System.Data.DbType.Binary);
                var rawDataParam = new Microsoft.Data.Sqlite.SqliteParameter(StringLookup.Lookup(140564), System.Data.DbType.Binary);
                var isItOkParam = new Microsoft.Data.Sqlite.SqliteParameter(StringLookup.Lookup(140590), System.Data.DbType.Boolean);

                cmdStates.Parameters.Add(idParam);
                cmdStates.Parameters.Add(fidTrt);
                cmdStates.Parameters.Add(fidDos);
                cmdStates.Parameters.Add(ctrl);
                cmdStates.Parameters.Add(info);
                cmdStates.Parameters.Add(rawDataParam);
                cmdStates.Parameters.Add(isItOkParam);

                // Preparing once lets the status insert be run many times with new parameter
                // values.
                cmdStates.Prepare();

                cmdPush.CommandText = StringLookup.Lookup(147414);
                var updb = new Microsoft.Data.Sqlite.SqliteParameter(StringLookup.Lookup(140968), System.Data.DbType.String);

                // fidDos and fidTrt are the same parameter objects used by cmdStates, so setting
                // their Value for a record feeds both commands at once.
                cmdPush.Parameters.Add(fidDos);
                cmdPush.Parameters.Add(fidTrt);
                cmdPush.Parameters.Add(updb);

                // Forced mode loops only while the bag has items; TryTake can still fail if
                // another consumer empties the bag first, in which case the loop simply rechecks
                // IsEmpty.
                while (forced && !cb.IsEmpty)
                {
                    if (!cb.TryTake(out VerifStatus vs))
                    {
                        continue;
                    }
                    // The row id joins treatment, folder, record and Id with lookup separators,
                    // and fidDos reuses the first two parts with the same separator. For
                    // UidTraitement "T" and UidDossier "D", fidDos is "T"+sep+"D", which is also
                    // the start of the id.
                    idParam.Value = vs.UidTraitement + StringLookup.Lookup(141596) + vs.UidDossier + StringLookup.Lookup(141602) + vs.UidRecord + StringLookup.Lookup(141608) + vs.Id;
                    fidTrt.Value = vs.UidTraitement;
                    fidDos.Value = vs.UidTraitement + StringLookup.Lookup(141596) + vs.UidDossier;
                    ctrl.Value = vs.Type;
                    // info stores the whole status as UTF-8 JSON without BOM, while rawData keeps
                    // only the first Data entry, or an empty byte array when Data is null.
                    info.Value = utf8WithoutBom.GetBytes(JsonConvert.SerializeObject(vs));
                    rawDataParam.Value = vs.Data != null ? utf8WithoutBom.GetBytes(vs.Data[0]) : utf8WithoutBom.GetBytes(string.Empty);
                    isItOkParam.Value = vs.IsItOK;
                    // Only a status of one specific type that is also OK writes a push row. Its
                    // value comes from the single character at index 109 of Data[0]: two known
                    // characters map to two values, and any other character maps to a third.
                    if (vs.Type == StringLookup.Lookup(73350) && vs.IsItOK)
                    {
                        updb.Value = vs.Data[0].Substring(109, 1) switch
                        {
                            var flag when flag == StringLookup.Lookup(6294) => StringLookup.Lookup(135958),
                            var flag when flag == StringLookup.Lookup(500) => StringLookup.Lookup(135950),
                            _ => StringLookup.Lookup(141614),
                        };
                        // The push row is written before the status row for the same record.
                        await cmdPush.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                    await cmdStates.ExecuteNonQueryAsync().ConfigureAwait(false);
                }

                // In non-forced mode, it counts passes, including passes where TryTake finds
                // nothing. The loop runs until the bag is empty and at least nbRec passes have
                // occurred: with nbRec 3 and an empty bag it makes three passes with no writes.
                // Exactly one of the two loops runs, depending on forced.
                long it = 0;
                for (; !forced && (!cb.IsEmpty || it < nbRec);)
                {
                    it++;
                    // A failed take writes nothing but still counts toward nbRec.
                    if (cb.TryTake(out VerifStatus vs))
                    {
                        idParam.Value = vs.UidTraitement + StringLookup.Lookup(141596) + vs.UidDossier + StringLookup.Lookup(141602) + vs.UidRecord + StringLookup.Lookup(141608) + vs.Id;
                        fidTrt.Value = vs.UidTraitement;
                        fidDos.Value = vs.UidTraitement + StringLookup.Lookup(141596) + vs.UidDossier;
                        ctrl.Value = vs.Type;
                        info.Value = utf8WithoutBom.GetBytes(JsonConvert.SerializeObject(vs));
                        rawDataParam.Value = vs.Data != null ? utf8WithoutBom.GetBytes(vs.Data[0]) : utf8WithoutBom.GetBytes(string.Empty);
                        isItOkParam.Value = vs.IsItOK;
                        if (vs.Type == StringLookup.Lookup(73350) && vs.IsItOK)
                        {
                            updb.Value = vs.Data[0].Substring(109, 1) switch
                            {
                                var flag when flag == StringLookup.Lookup(6294) => StringLookup.Lookup(135958),
                                var flag when flag == StringLookup.Lookup(500) => StringLookup.Lookup(135950),
                                _ => StringLookup.Lookup(141614),
                            };
                            await cmdPush.ExecuteNonQueryAsync().ConfigureAwait(false);
                        }

                        await cmdStates.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                }

                // The commands are released before the commit; their using declarations dispose
                // them again at the end of the scope.
                cmdStates.Dispose();
                cmdPush.Dispose();

                // All rows from this call become visible together here. If an exception is thrown
                // earlier, the transaction is disposed without a commit, which rolls it back.
                st.Commit();
                cnx.Close();
                await Task.CompletedTask;
                utf8WithoutBom = null;
            }
            catch (Exception e)
            {
                logger.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Control si les traitements de la requete donnée en paramètre contiennent déja des enregistremnts dans la base
        /// </summary>
        /// <param name="key">RqstId</param>
        /// <returns>True si au moins un enregistrmenent existe dejà</returns>
        public async Task<bool> ExistRecordAsyncBool(string key)
        {
            try
            {
                // Doubling single quotes matches SQL string-literal escaping. A null key stays
                // null and concatenates as an empty string.
                var safeKey = key?.Replace("'", "''");
                //Ouverture de la connexion
                using var cnx = new Microsoft.Data.Sqlite.SqliteConnection(StringLookup.Lookup(108592) + dbFilePath + StringLookup.Lookup(448));
                cnx.Open();
                using var cmd_read = cnx.CreateCommand();
                //Requête avec partitionnement des données

                cmd_read.CommandText = StringLookup.Lookup(141622) + safeKey + StringLookup.Lookup(134188) + safeKey + StringLookup.Lookup(147640);
                // The command text set just above embeds the escaped key twice between lookup
                // fragments.
                cmd_read.Prepare();
                using var data = await cmd_read.ExecuteReaderAsync().ConfigureAwait(false);
                // The result only reflects whether the query returned at least one row; no row is
                // read.
                var result = data.HasRows;
                data.Close();
                cmd_read.Dispose();
                cnx.Close();
                return result;
            }
            catch (Exception e)
            {
                logger.LogError(StringLookup.Lookup(65894) + e.Message + StringLookup.Lookup(65918) + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Control si les traitements de la requete donnée en paramètre contiennent déja des enregistremnts dans la base
        /// </summary>
        /// <param name="key">RqstId</param>
        /// <returns>Iterator sur les GUID </returns>
        public async IAsyncEnumerable<string> ExistRecordAsyncIt(string key)
        {
            // The key is escaped the same way as in ExistRecordAsyncBool before it is embedded in
            // the query text.
            var safeKey = key?.Replace("'", "''");

            //Ouverture de la connexion
            using var cnx = new Microsoft.Data.Sqlite.SqliteConnection(StringLookup.Lookup(108592) + dbFilePath + StringLookup.Lookup(448));
            cnx.Open();
            using var cmd_read = cnx.CreateCommand();
            //Requête avec partitionnement des données
            cmd_read.CommandText = StringLookup.Lookup(141812) + safeKey + StringLookup.Lookup(3270);
            cmd_read.Prepare();
            // The connection and reader stay open for as long as the caller keeps enumerating.
            using var reader = await cmd_read.ExecuteReaderAsync().ConfigureAwait(false);

            // Each iteration advances the reader by one row, exposed as an IDataRecord.
            foreach (IDataRecord rec in reader)
            {
                // One column of each row is formatted through a lookup format string and yielded
                // lazily.
                yield return string.Format(StringLookup.Lookup(38002), rec[StringLookup.Lookup(136042)]);
            }

            // This runs only when enumeration reaches the end; if the caller stops early, the
            // using declarations release the reader and connection.
            cnx.Close();
        }
    }
}

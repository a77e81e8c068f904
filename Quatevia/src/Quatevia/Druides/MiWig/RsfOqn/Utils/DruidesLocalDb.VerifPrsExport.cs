/*
 * Reads verification data out of the local Druides SQLite database and writes it to disk as JSON,
 * or streams one column of it to a caller. StreamVerifPrs turns each TAB_RSS row into one element
 * of a JSON array. GetFinessList yields TAB_UID finess values one by one. ExportCountersPrs writes
 * three warning-count records for one uid to a temporary file and then copies that file to a
 * result path. Each method opens its own connection to Druides.sqlite under dbFilePath and
 * disposes of it when its work ends, so the methods share no connection state and need no call
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using SharedCommon;
using SharedRss;
using SharedPorgMcoDgf;
using SharedPieMcoDgf;
using SharedMedMcoDgf;
using SharedMedCancerMcoDgf;
using SharedAtuMcoDgf;
using SharedIvgMcoDgf;
using SharedIumMcoDgf;
using SharedDmiMcoDgf;
using SharedDipMcoDgf;
using SharedDatexpImmunoMcoDgf;
using SharedAnoHosp;
using SharedDatexpDmIntraGhsMcoDgf;
using SharedDatexpDmIntraGhsMcoOqn;
using SharedRsfMcoOqn;
using SharedTransMcoDgf;
using SharedMedMcoOqn;
using SharedMedCancerMcoOqn;
using SharedIumMcoOqn;
using SharedFsVaccin;
using SharedFsUsmp;
using SharedFsSmur;
using SharedFsRihnp;
using SharedFsRihnd;
using SharedFsPpco;
using SharedFsPcr;
using SharedFsLac;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Polly;
using System.Net.Sockets;
using System.Data.Common;
using SharedFsMonkeyPox;
using System.IO.Compression;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Quatevia.Druides.MiWig.RsfOqn.Utils
{
    public partial class DruidesLocalDb
    {
        /// <summary>
        /// Writes a JSON array to filename with one element per TAB_RSS row, built from that row's
        /// STATUS column. The key text becomes the SELECT column list, so it must include STATUS or
        /// the read inside the loop fails.
        /// </summary>
        public async Task StreamVerifPrs(string filename, string key)
        {
            try
            {
                // UTF8Encoding(false) writes no byte-order mark at the start of the file.
                Encoding coding = new UTF8Encoding(false);
                Newtonsoft.Json.JsonSerializer serializer= new Newtonsoft.Json.JsonSerializer();
                // JavaScriptDateTimeConverter writes DateTime values as new Date(milliseconds)
                // constructor expressions, so whatever reads the file must accept that Newtonsoft
                // form.
                serializer.Converters.Add(new JavaScriptDateTimeConverter());
                // Properties whose value is null are left out of each written object.
                serializer.NullValueHandling = NullValueHandling.Ignore;
                // The false argument overwrites any existing file instead of appending to it.
                using (StreamWriter sw = new StreamWriter(filename, false, coding))
                using (JsonTextWriter writer = new JsonTextWriter(sw))
                {
                    await writer.WriteStartArrayAsync().ConfigureAwait(false);

                    // The connection string is the WficConst.SqliteReadWrite prefix followed by
                    // dbFilePath and a backslash-joined Druides.sqlite file name.
                    using (var objCon = new SqliteConnection(WficConst.SqliteReadWrite + dbFilePath + @"\Druides.sqlite" + @""))
                    {
                        objCon.Open();
                        using (var cmd = objCon.CreateCommand())
                        {
                            UTF8Encoding encode = new UTF8Encoding(false);

                            // The key text is inserted verbatim as the column list, so it is not
                            // bound as a parameter.
                            cmd.CommandText = @"Select " + key + @" from TAB_RSS ";
                            cmd.Prepare();
                            using (var dr = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                            {
                                while (dr.Read())
                                { 
                                    // STATUS must hold a byte array, because the cast throws for
                                    // text or DBNull. When the decoded JSON deserializes to null,
                                    // for example the literal null, an empty string is written as
                                    // that array element instead.
                                    object statusLightWoData = JsonConvert.DeserializeObject<VerifStatusLightWoData>(encode.GetString((byte[])dr["STATUS"])) ?? (object)"";
                                    serializer.Serialize(writer, statusLightWoData);
                                }
                            }
                        }

                        objCon.Close();
                    }

                    // The array is closed only after every row has been written. Flushing before
                    // the close pushes all buffered text into the StreamWriter.
                    await writer.WriteEndArrayAsync().ConfigureAwait(false);
                    await writer.FlushAsync().ConfigureAwait(false);
                    await writer.CloseAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown with its original stack, so callers still
                // see the failure. The output file may be left partly written.
                logger.LogError(@"ERROR: " + ex.Message + "\r" + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Yields the finess column of TAB_UID one row at a time, as an async stream. The
        /// connection and reader stay open while the caller enumerates and are disposed when the
        /// enumeration ends or is abandoned. A DBNull value comes back as an empty string.
        /// </summary>
        public async IAsyncEnumerable<string> GetFinessList([EnumeratorCancellation] CancellationToken cancellationToken)
        {
            using (var objCon = new SqliteConnection(WficConst.SqliteReadWrite + dbFilePath + @"\Druides.sqlite" + @""))
            {
                await objCon.OpenAsync().ConfigureAwait(false);
                using (var cmd = objCon.CreateCommand())
                {
                    UTF8Encoding encode = new UTF8Encoding(false);

                    cmd.CommandText = @"Select finess from TAB_UID ";
                    cmd.Prepare();
                    using (var dr = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                    {
                        while (dr.Read())
                        {
                            yield return dr["finess"].ToString();
                        }
                    }
                }

                objCon.Close();
            }
        }

        /// <summary>
        /// Writes three counter records for one uid into a temporary JSON file and then copies that
        /// file to resFileCounter.
        /// </summary>
        public async  Task ExportCountersPrs(string filename, string finess, string idperiode, string uid, string hatuid, string processType, string champs, string resFileCounter)
        {
            try
            {
                // The directory is built as
                // temp/AccountsFichiers_results_rssDataVerifStatus_PRS/champs/processType/hatuid/uid.
                // It must already exist, because the StreamWriter does not create directories.
                var path = Path.Combine(Path.GetTempPath(), "AccountsFichiers_results_rssDataVerifStatus_PRS", champs, processType, hatuid, uid);

                Encoding coding = new UTF8Encoding(false);
                Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                serializer.Converters.Add(new JavaScriptDateTimeConverter());
                serializer.NullValueHandling = NullValueHandling.Ignore;
                // The file name joins finess, idperiode and uid with underscores, and any | in
                // idperiode also becomes _. For example, "123", "A|B" and "u1" give
                // 123_A_B_u1.json.
                string intermediateFilename = Path.Combine(path, finess + "_" + idperiode.Replace(@"|", "_") + "_" + uid + ".json");
                using (StreamWriter sw = new StreamWriter(Path.Combine(path, finess + "_" + idperiode.Replace(@"|", "_") + "_" + uid + ".json"), false, coding))
                using (JsonTextWriter writer = new JsonTextWriter(sw))
                {
                    await writer.WriteStartArrayAsync().ConfigureAwait(false);

                    using (var objCon = new SqliteConnection(WficConst.SqliteReadWrite + dbFilePath + @"\Druides.sqlite" + @""))
                    {

                        objCon.Open();
                        using (var cmd = objCon.CreateCommand())
                        {
                            UTF8Encoding encode = new UTF8Encoding(false);                     
                            // An aggregate with no GROUP BY always returns exactly one row. When
                            // no row matches uid, sum yields NULL, which ToString turns into an
                            // empty counter.
                            cmd.CommandText = @"Select  
                                           'MedWarningPrs' as recordtype,
                                           sum(numberofwarnings) as counter
                                           from TAB_RSS
                                           where UID = @uid
                                      ";
                            cmd.Parameters.AddWithValue("@uid", uid);
                            cmd.Prepare();
                            using (var dr = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                            {
                                while (dr.Read())
                                {
                                    var dtc = new SharedCommon.DataCounter();
                                    dtc.recordtype = dr["recordtype"].ToString();
                                    dtc.counter = dr["counter"].ToString();
                                    serializer.Serialize(writer, dtc);
                                }
                            }
                        }
                        // This second query uses the same MedWarningPrs recordtype as the first,
                        // so the array holds two entries with that name: the TAB_RSS sum first and
                        // the TAB_STORE_TEMP_DATA_PRS sum second.
                        using (var cmd = objCon.CreateCommand())
                        {
                            UTF8Encoding encode = new UTF8Encoding(false);

                            cmd.CommandText = @"Select  
                                           'MedWarningPrs' as recordtype,
                                           sum(numberofwarnings) as counter
                                           from TAB_STORE_TEMP_DATA_PRS
                                     where uid = @uid
                                      ";
                            cmd.Parameters.AddWithValue("@uid", uid);
                            cmd.Prepare();
                            using (var dr = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                            {
                                while (dr.Read())
                                {
                                    var dtc = new SharedCommon.DataCounter();
                                    dtc.recordtype = dr["recordtype"].ToString();
                                    dtc.counter = dr["counter"].ToString();
                                    serializer.Serialize(writer, dtc);
                                }
                            }
                        }
                        // This query counts only warnings on rows with numerror greater than zero,
                        // and its record is always the third array element.
                        using (var cmd = objCon.CreateCommand())
                        {
                            cmd.CommandText = @"Select  
                                            'MedWarningRefusedPrs' as recordtype,
                                            sum(numberofwarnings) as counter
                                        from TAB_RSS
                                    where uid = @uid
                                      and numerror >0 
                                      ";
                            cmd.Parameters.AddWithValue("@uid", uid);
                            cmd.Prepare();
                            using (var dr = await cmd.ExecuteReaderAsync().ConfigureAwait(false))
                            {
                                while (dr.Read())
                                {
                                    var dtc = new SharedCommon.DataCounter();
                                    dtc.recordtype = dr["recordtype"].ToString();
                                    dtc.counter = dr["counter"].ToString();
                                    serializer.Serialize(writer, dtc);
                                }
                            }
                        }

                        objCon.Close();
                    }

                    await writer.WriteEndArrayAsync().ConfigureAwait(false);
                    await writer.FlushAsync().ConfigureAwait(false);
                    await writer.CloseAsync().ConfigureAwait(false);
                }

                // The copy runs only after the using blocks have closed the file. This File.Copy
                // overload throws an IOException if resFileCounter already exists.
                File.Copy(intermediateFilename, resFileCounter);

            }
            catch (Exception ex)
            {
                // The error is logged and rethrown. Because the copy is the last step, a failure
                // in any query leaves resFileCounter uncreated.
                logger.LogError(@"ERROR: " + ex.Message + "\r" + ex.StackTrace);
                throw;
            }
        }       
    }        
}

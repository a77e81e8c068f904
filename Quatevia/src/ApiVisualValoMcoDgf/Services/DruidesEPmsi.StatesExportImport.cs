/*
 * Drives the remote state query and, for one valorisation file type, the local table creation,
 * export and import steps. ProcessGetStates posts a form request through the shared httpClient and
 * turns the JSON reply into a ProcessStates, returning an empty one on any failure. ExportDb and
 * InsertDbFromExports take the same five type keys as CreateTables. For each key they find the
 * input file in a temporary folder by name pattern, and InsertDbFromExports also finds result XML
 * files in a second folder, then call the matching type-specific method. An unrecognised key runs
 * no work in any of the three and still returns true.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using System.Security.Cryptography;
using ApiVisualValoMcoDgf.Models.Customized;
using SharedCommon.Utils;
using System.Net.Sockets;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Serialization;
using Microsoft.Data.Sqlite;
using Polly;

namespace ApiVisualValoMcoDgf.Services
{
    public partial class DruidesEPmsi
    {


        /// <summary>
        /// Asks the remote enhval endpoint for the processing states of one establishment, year and
        /// period, authenticating with the given username and password.
        /// </summary>
        public async Task<ProcessStates> ProcessGetStates(string processType,int year,int period,string finess,string username,string password)
        {
            try
            {
                // This sets the process-wide ServicePointManager protocol to TLS 1.2 before the
                // request is sent, so it also affects other connections made through that API.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                // A null processType is sent as an empty attfname value, and the extension field
                // asks for a JSON reply.
                var jsonPayload = new Dictionary<string, string>
                {
                    { "processtype", "enhval" },
                    { "attfname", processType ?? "" },
                    { "year", $"{year:D2}" },
                    { "period", $"{period:D2}" },
                    { "extension", "json" },
                    { "logname", "VisualValo" },
                    { "finess", finess },
                    { "user", username },
                    { "password", password }
                };

                // The body is sent form-url-encoded, not as JSON, with one field per dictionary
                // entry.
                var content = new FormUrlEncodedContent(jsonPayload);

                // The path is relative, so httpClient needs a BaseAddress, and a missing one
                // throws here inside the try.
                using (var response = await httpClient.PostAsync($"/enhgh_druide22/enhgh_api/enhval", content).ConfigureAwait(false))
                {
                    // A non-success status throws HttpRequestException, which the catch below
                    // turns into an empty result.
                    response.EnsureSuccessStatusCode();
                    var responseStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                    // The stream is read and deserialized before the using block disposes the
                    // response, which would otherwise close the stream.
                    return JsonUtils.DeserializeJsonFromStream<ProcessStates>(responseStream);
                }
            }
            catch
            {
                // Every failure, whether network, HTTP status or JSON, gives the caller a new
                // ProcessStates rather than an exception, so callers cannot tell failure from an
                // empty reply.
                return new ProcessStates();
            }
        }

        /// <summary>
        /// Picks the source file in pathTmp that belongs to fileTypeValo and passes it with finess
        /// and resfile to that type's export method.
        /// </summary>
        public async Task<bool> ExportDb(string fileTypeValo,string finess,string pathTmp,string resfile)
        {
            // Both names start empty, and a type whose loop finds no match passes an empty path on
            // to its export method.
            string sejourFile = string.Empty;
            string aceFile = string.Empty;
            try
            {
                switch (fileTypeValo)
                {
                    case "GhDll":
                        // Each loop keeps the last matching file in Directory.GetFiles order, so
                        // when several files match, the one returned last wins.
                        foreach (string file in Directory.GetFiles(pathTmp))
                        {
                            if (FileNameContains(@".*\.sejours$", file))
                            {
                                sejourFile = file;
                            }
                        }
                        await ExportSejours(finess, sejourFile, resfile);
                        break;
                    case "LamdaDll":
                        foreach (string file in Directory.GetFiles(pathTmp))
                        {
                            if (FileNameContains(@".*_Sej_.*\.hsh$", file))
                            {
                                sejourFile = file;
                            }
                        }
                        await ExportSejoursLamda(finess, sejourFile, resfile);
                        break;
                    // The Sej key looks for a sorties_sejset file and hands it to ExportAce, not
                    // to a sejour export.
                    case "Sej":
                        foreach (string file in Directory.GetFiles(pathTmp))
                        {
                            if (FileNameContains(@"sorties_sejset_.*\.hsh$", file))
                            {
                                aceFile = file;
                            }
                        }
                        await ExportAce(finess, aceFile, resfile);
                        break;
                    case "Qualite":
                        foreach (string file in Directory.GetFiles(pathTmp))
                        {
                            if (FileNameContains(@"sejout_.*\.hsh$", file))
                            {
                                sejourFile = file;
                            }
                        }
                        await ExportQualite(finess, sejourFile, resfile);
                        break;
                    case "SejNoValo":
                        foreach (string file in Directory.GetFiles(pathTmp))
                        {
                            if (FileNameContains(@"anosej_.*\.hsh$", file))
                            {
                                sejourFile = file;
                            }
                        }
                        await ExportSejoursNonValo(finess, sejourFile, resfile);
                        break;
                }

                // Also reached when fileTypeValo matches no case, so true only means that nothing
                // threw.
                return true;
            }
            catch (Exception ex)
            {
                // Sends any exception from directory listing or export back to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Imports the exported results into the database for one type, pairing the source file
        /// found in pathTmp with result XML files found in pathTmpSauv.
        /// </summary>
        public async Task<bool> InsertDbFromExports(string fileTypeValo,string pathTmp,string pathTmpSauv)
        {
            try
            {
                switch(fileTypeValo)
                {
                    case "GhDll":
                        string resultats_infos = string.Empty;
                        string resultats_fn = string.Empty;
                        // Both result names are tested on every file, so one file can fill both
                        // variables if its name fits both patterns.
                        foreach (string file in Directory.GetFiles(pathTmpSauv))
                        {
                            if (FileNameContains(@"resultats_infos.xml", file))
                            {
                                resultats_infos = file;
                            }
                            if (FileNameContains(@"resultats_GhSejour_infos.xml", file))
                            {
                                resultats_fn = file;
                            }
                        }
                        string ghsejour = string.Empty;
                        // Uses the same source pattern as the GhDll case of ExportDb, so the
                        // import reads the file that was exported.
                        foreach (string file in Directory.GetFiles(pathTmp))
                        {
                            if (FileNameContains(@".*\.sejours$", file))
                            {
                                ghsejour = file;
                            }
                        }
                        // Any file that was not found reaches InsertSejours as an empty string.
                        await InsertSejours(ghsejour, resultats_infos, resultats_fn);
                        break;
                    case "LamdaDll":
                        string file_resultats_infos = string.Empty;
                        string file_resultats_fn = string.Empty;
                        foreach (string file in Directory.GetFiles(pathTmpSauv))
                        {
                            if (FileNameContains(@"resultats_infos.xml", file))
                            {
                                file_resultats_infos = file;
                            }
                            if (FileNameContains(@"resultats_GhSejour_infos.xml", file))
                            {
                                file_resultats_fn = file;
                            }
                        }
                        string sejourLamda = string.Empty;
                        foreach (string file in Directory.GetFiles(pathTmp))
                        {
                            if (FileNameContains(@".*_Sej_.*\.hsh$", file))
                            {
                                sejourLamda = file;
                            }
                        }
                        await InsertSejoursLamda(sejourLamda, file_resultats_infos, file_resultats_fn);
                        break;
                    case "Sej":
                        // The Sej type uses only the general results file and no per-sejour result
                        // file.
                        string resfilesej = string.Empty;
                        foreach (string file in Directory.GetFiles(pathTmpSauv))
                        {
                            if (FileNameContains(@"resultats_infos.xml", file))
                            {
                                resfilesej = file;
                            }
                        }
                        string sejourSej = string.Empty;
                        foreach (string file in Directory.GetFiles(pathTmp))
                        {
                            if (FileNameContains(@"sorties_sejset_.*\.hsh$", file))
                            {
                                sejourSej = file;
                            }
                        }
                        // Calls InsertAce with the sorties_sejset file and the results file,
                        // matching ExportDb's Sej case.
                        await InsertAce(sejourSej, resfilesej);
                        break;
                    case "Qualite":
                        string resfilequal = string.Empty;
                        string resultats_fnqual = string.Empty;
                        foreach (string file in Directory.GetFiles(pathTmpSauv))
                        {
                            if (FileNameContains(@"resultats_infos.xml", file))
                            {
                                resfilequal = file;
                            }
                            if (FileNameContains(@"resultats_GhSejour_infos.xml", file))
                            {
                                resultats_fnqual = file;
                            }
                        }
                        string sejourqual = string.Empty;
                        foreach (string file in Directory.GetFiles(pathTmp))
                        {
                            if (FileNameContains(@"sejout_.*\.hsh$", file))
                            {
                                sejourqual = file;
                            }
                        }
                        await InsertQualite(sejourqual, resfilequal, resultats_fnqual);
                        break;
                    case "SejNoValo":
                        string resfilesejnovalo = string.Empty;
                        string resultats_fnsejnovalo = string.Empty;
                        foreach (string file in Directory.GetFiles(pathTmpSauv))
                        {
                            if (FileNameContains(@"resultats_infos.xml", file))
                            {
                                resfilesejnovalo = file;
                            }
                            if (FileNameContains(@"resultats_GhSejour_infos.xml", file))
                            {
                                resultats_fnsejnovalo = file;
                            }
                        }
                        string sejoursnovalo = string.Empty;
                        foreach (string file in Directory.GetFiles(pathTmp))
                        {
                            if (FileNameContains(@"anosej_.*\.hsh$", file))
                            {
                                sejoursnovalo = file;
                            }
                        }
                        // Passes the anomaly sejour file with both result XML paths, in the same
                        // order as the other multi-file cases.
                        await InsertSejoursNonValo(sejoursnovalo, resfilesejnovalo, resultats_fnsejnovalo);
                        break;
                }

                // Like ExportDb, this also returns true for an unrecognised type, where nothing
                // was imported.
                return true;
            }
            catch
            {
                // Rethrows with the original stack trace, so the caller sees where the import
                // failed.
                throw;
            }  
        }

        /// <summary>
        /// Prepares the database and creates the table set for one valorisation type.
        /// </summary>
        public async Task<bool> CreateTables(string fileTypeValo)
        {
            try
            {
                // InitDb runs before the switch, so it runs even when fileTypeValo matches no
                // table case.
                await InitDb();

                // Each key maps to exactly one table creation method, using the same five keys as
                // ExportDb and InsertDbFromExports.
                switch (fileTypeValo)
                {
                    case "GhDll":
                        await CreateTableSejours();
                        break;
                    case "LamdaDll":
                        await CreateTableSejoursLamda();
                        break;
                    case "Sej":
                        await CreateTableAce();
                        break;
                    case "Qualite":
                        await CreateTableQualite();
                        break;
                    case "SejNoValo":
                        await CreateTableSejoursNonValo();
                        break;
                }

                // A true result does not show that any table was created, because unknown keys
                // fall through the switch.
                return true;
            }
            catch
            {
                throw;
            }
        }
     
    }
}

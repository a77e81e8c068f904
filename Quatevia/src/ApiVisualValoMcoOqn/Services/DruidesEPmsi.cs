/*
 * Runs a chain of steps that turns a remote download into a local result file. A form post asks
 * the server for process states to pick a transmission id, and a second post downloads a zip for
 * that period. The zip is unpacked into a temporary folder named after the id, next to a backup
 * zip found locally by the same id. ProcessVisualValoGet drives the chain and stops at the first
 * failing step, recording that step's message in the response; the later steps build an SQLite
 * file in that folder, load the unpacked text files into it, write the query result to the
 * caller's path, and then the folder is deleted. The steps share the instance fields tempDir,
 * tempDirSauvegarde and sqliteFilePath, so InitDb must run after tempDir is set and before any
 * table, insert or export method, and one instance holds the paths of one run at a time.
 */
using CacheManager.Core;
using IO.Swagger.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Polly;
using SharedCommon.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ApiVisualValoMcoOqn.Models.Customized;
using Microsoft.Data.Sqlite;
using Encoding = System.Text.Encoding;

namespace ApiVisualValoMcoOqn.Services
{
    public class DruidesEPmsi
    {
        #region private variables

        private readonly ILogger<DruidesEPmsi> _logger;
        private readonly HttpClient _client;
        /// <summary>
        /// Holds code-to-process-type pairs in the module region; it is filled when the service is
        /// built and read by TryGetProcessType.
        /// </summary>
        readonly ICacheManager<object> _cache;
        private readonly IConfiguration _configuration;

        /// <summary>
        /// Set by InitDb to a file inside tempDir and opened by every table, insert and export
        /// method; it is null until InitDb has run.
        /// </summary>
        private string sqliteFilePath;
        /// <summary>
        /// Per-run working folder, assigned in ProcessVisualValoGet from the transmission id and
        /// deleted in its finally block; InitDb builds the SQLite path from it.
        /// </summary>
        private string tempDir;
        /// <summary>
        /// Folder that receives the unpacked backup zip; ImportDb takes the TRA and STA input files
        /// from its top level.
        /// </summary>
        private string tempDirSauvegarde;
        /// <summary>
        /// UTF-8 without a byte-order mark, used to read the JSON process-type file and every text
        /// input; result files are written with Encoding.Default instead.
        /// </summary>
        private readonly Encoding _csvFileEncoding = new System.Text.UTF8Encoding(encoderShouldEmitUTF8Identifier: false);

        #endregion

        /// <summary>
        /// Chooses the server from configuration, sets it as the client's base address, then loads
        /// the process-type cache; the constructor fails if either step throws.
        /// </summary>
        public DruidesEPmsi(HttpClient client, IConfiguration config, ICacheManager<object> cache, ILogger<DruidesEPmsi> log)
        {
            _configuration = config;
            _client = client;
            _cache = cache;
            _logger = log;

            // A missing setting falls back to the DEV constant. Only the setting value is
            // upper-cased, not the constants, and any value that matches neither prod nor pre
            // selects the dev server.
            var cfg = _configuration[ApiInfo_Miwig_AppSettings.NOE_CURRENT_DRUIDE_SERVER_CONFIG] ?? ApiInfo_Miwig_AppSettings.NOE_CURRENT_DRUIDE_SERVER_CONFIG_DEV;
            var server = string.Empty;
            if (cfg.ToUpper() == ApiInfo_Miwig_AppSettings.NOE_CONFIG_PROD)
            {
                server = ApiInfo_Miwig_AppSettings.NOE_CURRENT_DRUIDE_SERVER_PROD_IP;
            }
            else if (cfg.ToUpper() == ApiInfo_Miwig_AppSettings.NOE_CONFIG_PRE)
            {
                server = ApiInfo_Miwig_AppSettings.NOE_CURRENT_DRUIDE_SERVER_PRE_IP;
            }
            else
            {
                server = ApiInfo_Miwig_AppSettings.NOE_CURRENT_DRUIDE_SERVER_DEV_IP;
            }
            // Both HTTP posts use relative URLs resolved against this address; the Uri constructor
            // throws if the chosen constant is not an absolute URI.
            _client.BaseAddress = new Uri(server);

            // Loaded eagerly because TryGetProcessType reads only the cache, so it must be filled
            // before GetTransmissionId runs; a missing or unreadable file makes the constructor
            // throw.
            RefreshCacheProcessTypeInfos();
        }

        /// <summary>
        /// Api de déclenchement et récupération MIWIG depuis les API MESSIE
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<ApiResponse> ProcessVisualValoGet(int year, int period, string finess, string fileTypeValo, string type, string repSauvegarde, string resfile, string username, string password)
        {
            // Steps run in a fixed order: transmission id, temp folders, download and unzip,
            // backup files, SQLite creation, import, export. Each step runs only while
            // requestSuccess is still true, so the first failure's status and message are the ones
            // returned, and no later step touches the disk.
            var localfilepath = string.Empty;
            var requestSuccess = true;
            var transId = string.Empty;
            var apiResp = new ApiResponse();
            // Each failing step sets "400 - errors"; "True" is the status the download screen reads as success.
            apiResp.Status = "True";
            apiResp.Message = "OK";

            // Inner catches turn step failures into a 400 response. An exception that escapes them
            // makes the method return null instead of a response; examples are an HTTP error
            // rethrown by GetVisuaValoZip or a folder that cannot be created.
            try
            {
                // GetTransmissionId swallows its own errors and answers an empty string, so a
                // network failure here shows up as the no-transmission message rather than as
                // null.
                transId = await GetTransmissionId(year, period, finess, type, username, password).ConfigureAwait(false);
                if (transId == string.Empty || transId == null)
                {
                    requestSuccess = false;
                    apiResp.Status = "400 - errors";
                    // The format receives the period as {0} and the year as {1}.
                    apiResp.Message = string.Format(ApiInfo_Miwig_AppSettings.NOE_NO_TRANSMISSION_FOUND, period, year);
                }

                #region Create main Directory for temp

                if (requestSuccess)
                {
                    // The folder is keyed by transId under the system temp path. A leftover folder
                    // from an earlier run with the same id is removed first, because
                    // ZipFile.ExtractToDirectory throws when a file it would write already exists.
                    tempDir = Path.Combine(Path.GetTempPath(), ApiInfo_Miwig_AppSettings.NOE_TEMP_DIRECTORY, ApiInfo_Miwig_AppSettings.NOE_TEMP_MIWIG_DIRECTORY, transId);
                    if (Directory.Exists(tempDir))
                    {
                        Directory.Delete(tempDir, true);
                    }
                    Directory.CreateDirectory(tempDir);

                    // Built by plain string concatenation, not Path.Combine, so the constant alone
                    // decides whether this folder sits inside tempDir and is removed with it by
                    // the finally block.
                    tempDirSauvegarde = tempDir + ApiInfo_Miwig_AppSettings.NOE_TEMP_SAUVEGARDE_DIRECTORY;
                    if (Directory.Exists(tempDirSauvegarde))
                    {
                        Directory.Delete(tempDirSauvegarde, true);
                    }
                    Directory.CreateDirectory(tempDirSauvegarde);

                    // The downloaded zip is written inside tempDir itself, so it is extracted next
                    // to its own contents and deleted with the folder.
                    localfilepath = Path.Combine(tempDir, ApiInfo_Miwig_AppSettings.NOE_MIWIG_VISUAL_VALO_FILE);
                }

                #endregion

                #region Export Miwig zip files

                if (requestSuccess)
                {
                    var res = await GetVisuaValoZip(year, period, finess, fileTypeValo, username, password).ConfigureAwait(false);
                    var filetype = string.Empty;

                    if (res != null)
                    {
                        try
                        {
                            File.WriteAllBytes(localfilepath, res);
                            // Extraction targets the same folder that holds the zip; an entry
                            // whose name matches a file already there throws, and the catch below
                            // reports it as the move/delete error.
                            ZipFile.ExtractToDirectory(localfilepath, tempDir);
                            // Maps the visual type to the plain type used in file names; an
                            // unrecognised fileTypeValo leaves filetype empty, so the search
                            // pattern is the bare visual prefix.
                            switch (fileTypeValo)
                            {
                                case ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL_MCO:
                                    filetype = ApiInfo_Miwig_AppSettings.NOE_TYPE_MCO;
                                    break;
                                case ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL_OQN:
                                    filetype = ApiInfo_Miwig_AppSettings.NOE_TYPE_OQN;
                                    break;
                            }

                            // Searches every subfolder of the extraction. Only the first match is
                            // used, and which file comes first among several matches is whatever
                            // Directory.GetFiles returns.
                            var filesVisualValo = Directory.GetFiles(tempDir, ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL + filetype, SearchOption.AllDirectories);
                            if (filesVisualValo.Length > 0)
                            {
                                // A file already at the top of the folder stays where it is: copied
                                // onto itself, the copy would throw.
                                if (!string.Equals(Path.GetFullPath(filesVisualValo[0]), Path.GetFullPath(Path.Combine(tempDir, Path.GetFileName(filesVisualValo[0]))), StringComparison.OrdinalIgnoreCase))
                                {
                                    // Moved to the top level because ImportDb and ExportDb list
                                    // only the top level of tempDir. File.Copy without overwrite
                                    // throws if a file of that name already exists there, and the
                                    // catch reports that case.
                                    File.Copy(filesVisualValo[0], Path.Combine(tempDir, Path.GetFileName(filesVisualValo[0])));
                                    File.Delete(filesVisualValo[0]);
                                }
                            }
                            else
                            {
                                requestSuccess = false;
                                apiResp.Status = "400 - errors";
                                apiResp.Message = ApiInfo_Miwig_AppSettings.NOE_ERROR_ZIP_UNCOMPRESSED + filetype + ApiInfo_Miwig_AppSettings.NOE_ERROR_ZIP_UNCOMPRESSED_NOTFOUND;
                            }
                        }
                        catch
                        {
                            // Any error from writing, extracting or moving lands here; the
                            // exception itself is dropped and only the fixed move/delete message
                            // is returned.
                            requestSuccess = false;
                            apiResp.Status = "400 - errors";
                            apiResp.Message = ApiInfo_Miwig_AppSettings.NOE_ERROR_ZIP_MOVE_DELETE;
                        }
                    }
                    else
                    {
                        requestSuccess = false;
                        apiResp.Status = "400 - errors";
                        apiResp.Message = ApiInfo_Miwig_AppSettings.NOE_NO_MIWIG_FILE_FOUND;
                    }
                }

                #endregion

                #region Create Dsqlite

                if (requestSuccess)
                {
                    // Finds the backup zip named after transId in repSauvegarde and unpacks it
                    // into tempDirSauvegarde; false covers both a missing zip and any extraction
                    // error.
                    if (!GetFilesSauvegarde(transId, repSauvegarde, tempDirSauvegarde, type))
                    {
                        requestSuccess = false;
                        apiResp.Status = "400 - errors";
                        apiResp.Message = ApiInfo_Miwig_AppSettings.NOE_NO_BACKUP_FILE_FOUND;
                    }
                }

                #region Sqlite creation

                if (requestSuccess)
                {
                    try
                    {
                        // CreateDb answers true or throws, so a failure reaches the catch below,
                        // which sets the same message.
                        if (!await CreateDb(fileTypeValo))
                        {
                            requestSuccess = false;
                            apiResp.Status = "400 - errors";
                            apiResp.Message = ApiInfo_Miwig_AppSettings.NOE_ERROR_CREATION_SQLITE;
                        }
                    }
                    catch
                    {
                        requestSuccess = false;
                        apiResp.Status = "400 - errors";
                        apiResp.Message = ApiInfo_Miwig_AppSettings.NOE_ERROR_CREATION_SQLITE;
                    }
                }

                #endregion

                #region Import Dsqlite

                if (requestSuccess)
                {
                    try
                    {
                        // Exceptions from the loaders arrive already wrapped with their own
                        // prefix, and that message is appended to the import error returned to the
                        // caller.
                        if (!await ImportDb(fileTypeValo, tempDir, tempDirSauvegarde))
                        {
                            requestSuccess = false;
                            apiResp.Status = "400 - errors";
                            apiResp.Message = ApiInfo_Miwig_AppSettings.NOE_ERROR_IMPORT_MIWIG;
                        }
                    }
                    catch (Exception ex)
                    {
                        requestSuccess = false;
                        apiResp.Status = "400 - errors";
                        apiResp.Message = ApiInfo_Miwig_AppSettings.NOE_ERROR_CREATION_TABLE_MIWIG + ex.Message;
                    }
                }

                #endregion

                #region Export EPMSI

                if (requestSuccess)
                {
                    try
                    {
                        // Reads the SQLite file built above and writes resfile; it must finish
                        // before the finally block, which deletes that SQLite file along with
                        // tempDir.
                        if (!await ExportDb(year, period, finess, fileTypeValo, tempDir, repSauvegarde, resfile))
                        {
                            requestSuccess = false;
                            apiResp.Status = "400 - errors";
                            apiResp.Message = ApiInfo_Miwig_AppSettings.NOE_ERROR_EXPORT_EPMSI;
                        }
                    }
                    catch (Exception ex)
                    {
                        requestSuccess = false;
                        apiResp.Status = "400 - errors";
                        apiResp.Message = ApiInfo_Miwig_AppSettings.NOE_ERROR_CREATION_FILE_EPMSI + ex.Message;
                    }
                }

                #endregion

                #endregion

            }
            catch (Exception)
            {
                // The finally block still runs, so tempDir is removed even when null is returned.
                return null;
            }
            finally
            {
                // Removes the download, every extracted file and the SQLite file, since all of
                // them live under tempDir; resfile survives only if it points outside that folder.
                if (System.IO.Directory.Exists(tempDir))
                {
                    Directory.Delete(tempDir, true);
                }
            }

            // Returned after the cleanup; Status and Message are those of the first failing step,
            // or the initial pair when every step passed.
            return apiResp;
        }

        /// <summary>
        /// Posts a form and returns the whole response body as bytes. The form holds the api key,
        /// finess, source, the MIWIG application, year and period (both formatted with the same
        /// format constant), the file type (empty when null) and the caller's credentials. A
        /// non-success status makes EnsureSuccessStatusCode throw HttpRequestException, which the
        /// catch rethrows unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<byte[]> GetVisuaValoZip(int year, int period, string finess, string fileType, string username, string password)
        {
            try
            {
                // ServicePointManager.SecurityProtocol is a static, process-wide setting, so this
                // assignment reaches every connection in the process that consults it, not only
                // this client.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                var values = new Dictionary<string, string>
                {
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_APIKEY, ApiInfo_Miwig_AppSettings.NOE_PARAM_APIKEY_VALUE},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_FINESS, finess},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_SOURCE, ApiInfo_Miwig_AppSettings.NOE_PARAM_SOURCE_VALUE},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_APPLICATION, ApiInfo_Miwig_AppSettings.NOE_TYPE_MIWIG},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_ANNEE, string.Format(ApiInfo_Miwig_AppSettings.NOE_PARAM_FORMAT, year)},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_PERIODE, string.Format(ApiInfo_Miwig_AppSettings.NOE_PARAM_FORMAT, period)},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_FILETYPE, fileType??""},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_USERNAME, username},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_PASSWORD, password}
                };
                var content = new FormUrlEncodedContent(values);
                // The URL is relative to the BaseAddress set in the constructor, and with
                // CancellationToken.None only the client's own timeout can stop the request.
                // ProcessStatesGet posts to the same URL with a different api key value.
                using var response = await _client.PostAsync(ApiInfo_Miwig_AppSettings.NOE_DRUIDES_URL_APIMIWIG_PROCESS, content, CancellationToken.None);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reloads code-to-process-type pairs. The JSON file is read as UTF-8 without BOM, the
        /// module's cache region is cleared, then each entry is put under its Code; when two
        /// entries share a Code, the later one overwrites the earlier.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshCacheProcessTypeInfos()
        {
            // Récupérer les infos !
            var srcInfos = JsonConvert.DeserializeObject<List<ProcessTypeInfos>>(File.ReadAllText(ApiInfo_Miwig_AppSettings.NOE_DRUIDES_PROCESS_STATES_FILE, _csvFileEncoding));

            // Cleanup !
            _cache.ClearRegion(ApiInfo_Miwig_AppSettings.ModuleName);

            foreach (var iter in srcInfos)
            {
                _cache.Put(iter.Code, iter.ProcessType, ApiInfo_Miwig_AppSettings.ModuleName);
            }
        }

        /// <summary>
        /// Looks the code up in the module region; a missing key gives null and a stored empty
        /// string is treated the same, both returning false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryGetProcessType(string archtype, out string ptype)
        {
            ptype = _cache.Get<string>(archtype, ApiInfo_Miwig_AppSettings.ModuleName);
            return !string.IsNullOrEmpty(ptype);
        }

        /// <summary>
        /// Returns the transmission id only when all of these hold: the process is closed or
        /// archived, its command and success times are non-empty, its first archive file is itself
        /// closed or archived, and that file was last transmitted no later than the last success.
        /// Every other case, and any exception, gives an empty string. Only the first process state
        /// and its first archive file are examined.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<string> GetTransmissionId(int year, int period, string finess, string type, string username, string password)
        {
            try
            {
                var processTransmissionId = string.Empty;

                #region Determine trans_id from processStats

                // An archive type with no cached process type skips the server call and yields an
                // empty id.
                if (TryGetProcessType(type, out var ptype))
                {
                    var processStats = await ProcessStatesGet(year, period, finess, username, password, ptype).ConfigureAwait(false);

                    // ProcessStatesGet returns an empty ProcessStates on failure rather than null,
                    // so this check lets that case through; indexing a missing or empty list then
                    // throws into the catch below, giving an empty id.
                    if (processStats != null)
                    {
                        if (processStats.ProcessStatesList[0].State == ApiInfo_Miwig_AppSettings.NOE_PROCESSSTATES_STATE_CLOSED ||
                            processStats.ProcessStatesList[0].State == ApiInfo_Miwig_AppSettings.NOE_PROCESSSTATES_STATE_ARCHIVED)
                        {
                            if (processStats.ProcessStatesList[0].LastCommandTime != "" && processStats.ProcessStatesList[0].LastSuccesTime != "" &&
                                processStats.ProcessStatesList[0].RelatedArchiveFilesList != null)
                            {
                                if (processStats.ProcessStatesList[0].RelatedArchiveFilesList[0].ArchiveFileState == ApiInfo_Miwig_AppSettings.NOE_ARCHIVEFILE_STATE_CLOSED ||
                                    processStats.ProcessStatesList[0].RelatedArchiveFilesList[0].ArchiveFileState == ApiInfo_Miwig_AppSettings.NOE_PROCESSSTATES_STATE_ARCHIVED)
                                {
                                    // Times are compared as strings with culture-sensitive
                                    // String.Compare, so the test orders them correctly only when
                                    // both use the same fixed-width, most-significant-first
                                    // layout. For instance, "09:30" against "10:15" gives a
                                    // negative result and the id is taken.
                                    if (String.Compare(processStats.ProcessStatesList[0].RelatedArchiveFilesList[0].LastTransmissionTime, processStats.ProcessStatesList[0].LastSuccesTime) <= 0)
                                    {
                                        processTransmissionId = processStats.ProcessStatesList[0].RelatedArchiveFilesList[0].DruidesTransmissionId;
                                    }
                                }
                            }
                        }
                    }

                }

                #endregion

                return processTransmissionId;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Posts the process-state query and deserializes the JSON body into ProcessStates. The
        /// form holds its own api key, the process type under the transmission-id field, year,
        /// period, application, source, finess and credentials. Any failure, including a
        /// non-success status, is swallowed and an empty ProcessStates is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<ProcessStates> ProcessStatesGet(int year, int period, string finess, string username, string password, string processType)
        {
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                var values = new Dictionary<string, string>
                {
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_APIKEY, ApiInfo_Miwig_AppSettings.NOE_PARAM_APIKEY_VALUE_PROCESSSTATE},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_PROCESSTRANSID, processType??""},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_ANNEE, string.Format(ApiInfo_Miwig_AppSettings.NOE_PARAM_FORMAT, year)},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_PERIODE, string.Format(ApiInfo_Miwig_AppSettings.NOE_PARAM_FORMAT, period)},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_APPLICATION, ApiInfo_Miwig_AppSettings.NOE_TYPE_MIWIG},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_SOURCE, ApiInfo_Miwig_AppSettings.NOE_PARAM_SOURCE_VALUE},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_FINESS, finess},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_USERNAME, username},
                    {ApiInfo_Miwig_AppSettings.NOE_PARAM_PASSWORD, password}
                };

                var content = new FormUrlEncodedContent(values);
                using var response = await _client.PostAsync(ApiInfo_Miwig_AppSettings.NOE_DRUIDES_URL_APIMIWIG_PROCESS, content, CancellationToken.None).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
                using Stream stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                return JsonUtils.DeserializeJsonFromStream<ProcessStates>(stream);
            }
            catch
            {
                return new ProcessStates();
            }
        }

        /// <summary>
        /// Finds the backup zip, extracts the first match into repTempSauv, then hands the folder
        /// to GetFilesExtension to unpack nested zips and keep only wanted files. The zip's name is
        /// the identifier prefix, then uid, then the zip suffix. Returns false when nothing matches
        /// or when any step throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean GetFilesSauvegarde(string uid, string repSauvegarde, string repTempSauv, string type)
        {
            string _fileSauv = string.Empty;
            string[] _listRepTemp;
            string[] _listext = null;

            string _fileToFind = ApiInfo_Miwig_AppSettings.NOE_IDENTIFIANT + uid + ApiInfo_Miwig_AppSettings.NOE_TYPE_FILE_PARAM_ZIP;

            try
            {
                // Only the top level of repSauvegarde is searched; with several matches, the first
                // one returned by Directory.GetFiles is used.
                _listRepTemp = Directory.GetFiles(repSauvegarde, _fileToFind);

                if (_listRepTemp != null && _listRepTemp.Count() > 0)
                {
                    _fileSauv = _listRepTemp[0];
                }
                else
                {
                    return false;
                }

                // Extraction throws if repTempSauv already holds a file of the same name; that
                // case ends in the catch and returns false.
                ZipFile.ExtractToDirectory(_fileSauv, repTempSauv);

                // Only the MCO archive type sets a keep-list (RSF and RSFR); for any other type
                // the list stays null and is passed on as such.
                if (type == ApiInfo_Miwig_AppSettings.NOE_TYPE_ARCHIVE_MCO)
                {
                    _listext = new string[] { ApiInfo_Miwig_AppSettings.NOE_TYPE_RSF, ApiInfo_Miwig_AppSettings.NOE_TYPE_RSFR };
                }

                GetFilesExtension(_listext, repTempSauv);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Unpacks nested zips level by level. Each pass lists the zips at the top level of
        /// repTempSauv, extracts each one unless its name holds the LOT marker, deletes it, and
        /// prunes every non-zip file whose name holds none of the extensions. Passes repeat until
        /// no zip is left, then a last sweep runs. For example, outer.zip holding inner.zip plus
        /// one kept and one unwanted file takes two passes: the first leaves inner.zip and the kept
        /// file, the second unpacks inner.zip.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetFilesExtension(string[] extensions, string repTempSauv)
        {
            string[] _listRepTempSauv;

            try
            {
                // Path.GetExtension includes the dot and the == test is case-sensitive, so only
                // files whose extension equals the constant exactly count as zips; any other file
                // is treated as an ordinary file and pruned unless kept.
                _listRepTempSauv = Directory.GetFiles(repTempSauv, "*").Where(f => Path.GetExtension(f) == ApiInfo_Miwig_AppSettings.NOE_TYPE_FILE_PARAM_ZIP).ToArray();

                while (_listRepTempSauv.Count() > 0)
                {
                    foreach (string filename in _listRepTempSauv)
                    {
                        // Zips whose name holds the LOT marker are deleted without being
                        // extracted.
                        if (!filename.Contains(ApiInfo_Miwig_AppSettings.NOE_TYPE_LOT_PARAM_ZIP))
                        {
                            ZipFile.ExtractToDirectory(filename, repTempSauv);
                        }

                        File.Delete(filename);

                        // Pruning runs after each zip, not once per pass, so a file extracted from
                        // one zip and not kept is gone before the next zip is opened; zips are
                        // left for the outer loop.
                        foreach (string file in Directory.GetFiles(repTempSauv))
                        {
                            if (!Contain(extensions, file) && Path.GetExtension(file) != ApiInfo_Miwig_AppSettings.NOE_TYPE_FILE_PARAM_ZIP)
                            {
                                File.Delete(file);
                            }
                        }
                    }

                    // Re-listing picks up the zips this pass just produced; the loop ends only
                    // when a pass leaves no zip at the top level.
                    _listRepTempSauv = Directory.GetFiles(repTempSauv, "*").Where(f => Path.GetExtension(f) == ApiInfo_Miwig_AppSettings.NOE_TYPE_FILE_PARAM_ZIP).ToArray();
                }

                // Final sweep: no zip remains by now, so everything whose name holds none of the
                // extensions is deleted, leaving only the files the importers read.
                foreach (string file in Directory.GetFiles(repTempSauv))
                {
                    if (!Contain(extensions, file))
                    {
                        File.Delete(file);
                    }
                }
            }
            catch (Exception
                ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// True when the file name, not only its extension, contains any listed string, using
        /// case-sensitive, culture-sensitive IndexOf; one name can therefore match more than one
        /// entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Contain(string[] extensions, string path)
        {
            foreach (string extension in extensions)
            {
                if (Path.GetFileName(path).IndexOf(extension) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same substring test for a single string, applied to the file name without its folder, so
        /// a match inside a directory name does not count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool containFileName(string filename, string path)
        {
            if (Path.GetFileName(path).IndexOf(filename) >= 0)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Picks the value file from the top level of pathTmp by its MCO or OQN marker; when
        /// several match, the last one enumerated wins because each match overwrites the previous.
        /// The chosen export then writes resfile. An unrecognised fileTypeValo writes nothing yet
        /// still returns true, and errors are rethrown to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<Boolean> ExportDb(int year, int period, string finess, string fileTypeValo, string pathTmp, string repSauvegarde, string resfile)
        {
            try
            {
                var valoFileName = string.Empty;

                switch (fileTypeValo)
                {
                    case ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL_MCO:

                        foreach (var tmpFile in Directory.GetFiles(pathTmp))
                        {
                            if (containFileName(ApiInfo_Miwig_AppSettings.NOE_TYPE_MCO, tmpFile))
                            {
                                valoFileName = tmpFile;
                            }
                        }
                        // valoFileName stays empty when no file matches, and opening an empty path
                        // then throws inside the export.
                        await ExportQualite(finess, valoFileName, resfile);
                        break;
                    case ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL_OQN:
                        foreach (var tmpFile in Directory.GetFiles(pathTmp))
                        {
                            if (containFileName(ApiInfo_Miwig_AppSettings.NOE_TYPE_OQN, tmpFile))
                            {
                                valoFileName = tmpFile;
                            }
                        }
                        await ExportSejoursFacturesNonValo(finess, valoFileName, resfile);
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Selects the input files by name and runs the matching loader. The TRA and STA files come
        /// from the backup folder, and the value file comes from the top level of pathTmp, found by
        /// the MCO marker for the MCO type or the OQN marker for OQN. The two branches differ only
        /// in that marker and the loader called. With several matches the last one enumerated wins,
        /// and a missing file leaves its path empty, so the loader throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<Boolean> ImportDb(string fileTypeValo, string pathTmp, string pathTmpSauv)
        {
            try
            {
                var filePathSta = string.Empty;
                var filePathTra = string.Empty;
                var filePathValo = string.Empty;
                var filePathRsa = string.Empty;
                switch (fileTypeValo)
                {
                    case ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL_MCO:
                        foreach (var sauvFile in Directory.GetFiles(pathTmpSauv))
                        {
                            // An RSFR name also holds "RSF": it is the STA file, never the TRA one.
                            if (containFileName(ApiInfo_Miwig_AppSettings.NOE_TYPE_RSF, sauvFile) && !containFileName(ApiInfo_Miwig_AppSettings.NOE_TYPE_RSFR, sauvFile))
                            {
                                filePathTra = sauvFile;
                            }

                            if (containFileName(ApiInfo_Miwig_AppSettings.NOE_TYPE_RSFR, sauvFile))
                            {
                                filePathSta = sauvFile;
                            }
                        }
                        foreach (var tmpFile in Directory.GetFiles(pathTmp))
                        {
                            if (containFileName(ApiInfo_Miwig_AppSettings.NOE_TYPE_MCO, tmpFile))
                            {
                                filePathValo = tmpFile;
                            }
                        }
                        // Loader order is TRA, STA, value file, then the two derived tables; see
                        // InsertQualite.
                        await InsertQualite(filePathValo, filePathTra, filePathSta);
                        break;
                    case ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL_OQN:
                        foreach (var sauvFile in Directory.GetFiles(pathTmpSauv))
                        {
                            // An RSFR name also holds "RSF": it is the STA file, never the TRA one.
                            if (containFileName(ApiInfo_Miwig_AppSettings.NOE_TYPE_RSF, sauvFile) && !containFileName(ApiInfo_Miwig_AppSettings.NOE_TYPE_RSFR, sauvFile))
                            {
                                filePathTra = sauvFile;
                            }

                            if (containFileName(ApiInfo_Miwig_AppSettings.NOE_TYPE_RSFR, sauvFile))
                            {
                                filePathSta = sauvFile;
                            }
                        }
                        foreach (var tmpFile in Directory.GetFiles(pathTmp))
                        {
                            if (containFileName(ApiInfo_Miwig_AppSettings.NOE_TYPE_OQN, tmpFile))
                            {
                                filePathRsa = tmpFile;
                            }
                        }
                        await InsertSejoursFacturesNonValo(filePathRsa, filePathTra, filePathSta);
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Resets the SQLite file through InitDb, then creates the tables for the chosen visual
        /// type; an unrecognised type gets only the InitDb step. It has no false path: it returns
        /// true or throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<Boolean> CreateDb(string fileTypeValo)
        {
            try
            {
                // Must come first, as it sets sqliteFilePath, which every later SQLite method
                // opens.
                await InitDb();
                switch (fileTypeValo)
                {
                    case ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL_MCO:
                        await CreateTableQualite();
                        break;
                    case ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL_OQN:
                        await CreateTableSejoursFacturesNonValo();
                        break;
                }

                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Points sqliteFilePath at a file inside tempDir, so tempDir must already be set. It then
        /// runs three fixed statements in order on one connection, each prepared before execution.
        /// Failures are logged with message and stack trace and rethrown as they are.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task InitDb()
        {
            try
            {
                sqliteFilePath = Path.Combine(tempDir, ApiInfo_Miwig_AppSettings.NOE_SQLITE_FILE);
                using (var connection = new SqliteConnection(ApiCommon_Constantes.NOE_CHAINE_CONNEXION_SQLITE + sqliteFilePath + ApiCommon_Constantes.NOE_PARAM_CHAINE_CONNEXION_POOLING))
                {
                    connection.Open();
                    using SqliteCommand command = connection.CreateCommand();
                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_DROP;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_PREPARMENSUELS_DISABLE;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_PREPARMENSUELS_ENABLE;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_LOG_INIT_SQLITE + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Creates the five tables of the MCO run on one connection, each statement prepared and
        /// executed in turn. SPOUR, SJUM, EPMSILOCAL and EPMSIPMSI use the same statements as the
        /// OQN variant; only the third, MCO-specific one differs. There is no transaction, so a
        /// failure leaves earlier tables in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task CreateTableQualite()
        {
            try
            {
                using (var connection = new SqliteConnection(ApiCommon_Constantes.NOE_CHAINE_CONNEXION_SQLITE + sqliteFilePath + ApiCommon_Constantes.NOE_PARAM_CHAINE_CONNEXION_POOLING))
                {
                    connection.Open();
                    using SqliteCommand command = connection.CreateCommand();

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_CREATE_SPOUR;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_CREATE_SJUM;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_CREATE_QUALITE_VALO_MCO;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_CREATE_EPMSILOCAL;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_CREATE_EPMSIPMSI;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_LOG_CREATE_TABLE_QUALITE + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Same sequence as CreateTableQualite, with the OQN-specific table as the third statement;
        /// it relies on InitDb having set sqliteFilePath.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task CreateTableSejoursFacturesNonValo()
        {
            try
            {
                using (var connection = new SqliteConnection(ApiCommon_Constantes.NOE_CHAINE_CONNEXION_SQLITE + sqliteFilePath + ApiCommon_Constantes.NOE_PARAM_CHAINE_CONNEXION_POOLING))
                {
                    connection.Open();
                    using SqliteCommand command = connection.CreateCommand();

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_CREATE_SPOUR;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_CREATE_SJUM;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_CREATE_SEJOURS_FACTURES_NON_VALO_VALO_OQN;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_CREATE_EPMSILOCAL;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_CREATE_EPMSIPMSI;
                    command.Prepare();
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_LOG_CREATE_TABLE_SEJOURS + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Loads the MCO inputs in a fixed order: TRA rows, STA rows, value rows, then the two
        /// statement-only steps for EPMSILOCAL and EPMSIPMSI. Each step opens its own connection
        /// and commits its own transaction, so a failure keeps the rows of steps that finished. The
        /// error is logged and rethrown to ImportDb.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task InsertQualite(string fileValo, string fileTra, string fileSta)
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
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_QUALITE + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Streams the TRA file line by line into SPOUR with one prepared command and six reused
        /// parameters, all inside one transaction, then runs the SPOUR update and commits. Every
        /// line is inserted; no header is skipped. On error the caller receives a plain Exception
        /// carrying a prefix and the original message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task InsertTra(string fileTra)
        {
            StreamReader txt = null;
            try
            {
                using (var connection = new SqliteConnection(ApiCommon_Constantes.NOE_CHAINE_CONNEXION_SQLITE + sqliteFilePath + ApiCommon_Constantes.NOE_PARAM_CHAINE_CONNEXION_POOLING))
                {
                    connection.Open();
                    SqliteTransaction transaction = connection.BeginTransaction();
                    SqliteCommand command = connection.CreateCommand();
                    // Binding the command to the transaction makes all inserts and the update
                    // commit together; if anything throws before Commit, the transaction is never
                    // committed and its rows are not kept.
                    command.Transaction = transaction;

                    txt = new StreamReader(fileTra, _csvFileEncoding);
                    string line = string.Empty;

                    var rsaId = new SqliteParameter("@rsaId", DbType.Int32);
                    var field1 = new SqliteParameter(ApiInfo_Miwig_AppSettings.NOE_SQL_PARAM_TRA_1, DbType.String);
                    var typeS = new SqliteParameter("@typeS", DbType.String);
                    var field6 = new SqliteParameter(ApiInfo_Miwig_AppSettings.NOE_SQL_PARAM_TRA_6, DbType.String);
                    var field3 = new SqliteParameter(ApiInfo_Miwig_AppSettings.NOE_SQL_PARAM_TRA_3, DbType.String);
                    var field4 = new SqliteParameter(ApiInfo_Miwig_AppSettings.NOE_SQL_PARAM_TRA_4, DbType.String);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_INSERT_SPOUR;
                    command.Parameters.Add(rsaId);
                    command.Parameters.Add(field1);
                    command.Parameters.Add(typeS);
                    command.Parameters.Add(field6);
                    command.Parameters.Add(field3);
                    command.Parameters.Add(field4);
                    command.Prepare();

                    // Fields are split on ';', and each line needs at least seven fields because
                    // index 6 is read; a shorter line fails the whole load. For '12;A;B;C;D;E;F'
                    // this binds rsaId 12, field1 A, typeS B, field3 C, field4 D and field6 F;
                    // field 5 (E) is not read.
                    while ((line = txt.ReadLine()) != null)
                    {
                        // Diviser la ligne en sous-chaînes
                        string[] records = line.Split(new char[] { ';' });

                        rsaId.Value = records[0];
                        field1.Value = records[1];
                        typeS.Value = records[2];
                        field6.Value = records[6];
                        field3.Value = records[3];
                        field4.Value = records[4];

                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    // Runs after all inserts on the same command and transaction; the bound
                    // parameters are still attached, and the update text decides whether they are
                    // used.
                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_UPDATE_SPOUR;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.Dispose();

                    transaction.Commit();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_LOG_INSERT_TRA + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw new Exception(ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_EPMSI + ex.Message);
            }
            finally
            {
                txt?.Dispose();
            }
        }

        /// <summary>
        /// Loads the STA file into SJUM inside one transaction, splitting on the separator
        /// constant. It then runs the two boolean updates and commits. Errors are logged and
        /// replaced by a plain Exception with a prefixed message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task InsertSta(string fileSta)
        {
            StreamReader txt = null;
            try
            {
                using (var connection = new SqliteConnection(ApiCommon_Constantes.NOE_CHAINE_CONNEXION_SQLITE + sqliteFilePath + ApiCommon_Constantes.NOE_PARAM_CHAINE_CONNEXION_POOLING))
                {
                    connection.Open();
                    var transaction = connection.BeginTransaction();
                    var command = connection.CreateCommand();

                    txt = new StreamReader(fileSta, _csvFileEncoding);
                    string line = string.Empty;
                    char[] delimitersSta = ApiInfo_Miwig_AppSettings.NOE_TYPE_FILE_SEPARATOR_MIWIG.ToCharArray();

                    var rsaId = new SqliteParameter("@rsaId", DbType.Int32);
                    var cleRetour = new SqliteParameter("@cleRetour", DbType.String);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_INSERT_SJUM;
                    command.Parameters.Add(rsaId);
                    command.Parameters.Add(cleRetour);
                    command.Prepare();

                    while ((line = txt.ReadLine()) != null)
                    {
                        // Diviser la ligne en sous-chaînes
                        string[] records = line.Split(delimitersSta);

                        // The id is the 10 characters starting at index 9 of the first field, so
                        // that field needs at least 19 characters. For 'ABCDEFGHI0000001234' the
                        // slice is '0000001234', giving 1234. A non-numeric slice makes
                        // Convert.ToInt32 throw, and nothing from the file is committed.
                        rsaId.Value = Convert.ToInt32(records[0].Substring(9, 10));
                        cleRetour.Value = records[2];

                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }

                    // Both updates run after every row is inserted, the set-to-true statement
                    // before the set-to-false one.
                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_UPDATE_BOOLEENS_MIWIG_TO_TRUE;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_UPDATE_BOOLEENS_MIWIG_TO_FALSE;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    command.Dispose();
                    transaction.Commit();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_LOG_INSERT_STA + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw new Exception(ApiInfo_Miwig_AppSettings.NOE_ERROR_INSERT_STA + ex.Message);
            }
            finally
            {
                txt?.Dispose();
            }
        }

        /// <summary>
        /// Fills EPMSILOCAL with three set-based statements that take no parameters, run in one
        /// transaction; both insert chains call it only after the three file loads. Errors are
        /// logged and replaced by a plain Exception with a prefixed message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task InsertEpmsiLocal()
        {
            try
            {
                using (var connection = new SqliteConnection(ApiCommon_Constantes.NOE_CHAINE_CONNEXION_SQLITE + sqliteFilePath + ApiCommon_Constantes.NOE_PARAM_CHAINE_CONNEXION_POOLING))
                {
                    connection.Open();
                    var transaction = connection.BeginTransaction();
                    var command = connection.CreateCommand();

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_INSERT_EPMSILOCAL_SPOUR;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_INSERT_EPMSILOCAL_SJUM;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_INSERT_EPMSILOCAL_VALORETOUR;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    command.Dispose();

                    transaction.Commit();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_LOG_INSERT_EPMSILOCAL + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw new Exception(ApiInfo_Miwig_AppSettings.NOE_ERROR_INSERT_EPMSILOCAL + ex.Message);
            }
        }

        /// <summary>
        /// Inserts EPMSIPMSI rows, then runs its update, both in one transaction; it comes last in
        /// both insert chains.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task InsertEpmsiPmsi()
        {
            try
            {
                using (var connection = new SqliteConnection(ApiCommon_Constantes.NOE_CHAINE_CONNEXION_SQLITE + sqliteFilePath + ApiCommon_Constantes.NOE_PARAM_CHAINE_CONNEXION_POOLING))
                {
                    connection.Open();
                    var transaction = connection.BeginTransaction();
                    var command = connection.CreateCommand();

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_INSERT_EPMSIPMSI;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_UPDATE_EPMSIPMSI;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.Dispose();
                    transaction.Commit();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_LOG_INSERT_EPMSIPMSI + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw new Exception(ApiInfo_Miwig_AppSettings.NOE_ERROR_INSERT_EPMSIPMSI + ex.Message);
            }
        }

        /// <summary>
        /// Loads the MCO value file into the return table in one transaction. The first line is
        /// read and dropped as a header. Each later line is split on the SQLite separator constant
        /// and inserted only when it has more than four fields and a non-blank first field. Three
        /// updates then run in order, and the transaction commits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task InsertValoQualite(string fileValo)
        {
            StreamReader txt = null;
            try
            {
                using (var connection = new SqliteConnection(ApiCommon_Constantes.NOE_CHAINE_CONNEXION_SQLITE + sqliteFilePath + ApiCommon_Constantes.NOE_PARAM_CHAINE_CONNEXION_POOLING))
                {
                    connection.Open();
                    var transaction = connection.BeginTransaction();
                    var command = connection.CreateCommand();

                    txt = new StreamReader(fileValo, _csvFileEncoding);
                    string line = string.Empty;
                    char[] delimitersValo = ApiCommon_Constantes.NOE_SQLITE_CARACTERE_SEPARATOR.ToCharArray();

                    var refIdParam = new SqliteParameter("@refId", DbType.Int32);
                    var rsaId = new SqliteParameter("@rsaId", DbType.Int32);
                    var cleRetour = new SqliteParameter("@cleRetour", DbType.String);
                    var libelleRetour = new SqliteParameter("@libelleRetour", DbType.String);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_INSERT_TVALORETOUR;
                    command.Parameters.Add(refIdParam);
                    command.Parameters.Add(rsaId);
                    command.Parameters.Add(cleRetour);
                    command.Parameters.Add(libelleRetour);
                    command.Prepare();

                    // refId counts inserted rows only, starting at 1, so skipped lines leave no
                    // gaps; a header, a valid line, a blank line and another valid line give
                    // refIds 1 and 2.
                    var refId = 0;
                    line = txt.ReadLine();
                    while ((line = txt.ReadLine()) != null)
                    {
                        string[] records = line.Split(delimitersValo);
                        if (records.Length > 4 && records[0].Trim() != string.Empty)
                        {
                            refIdParam.Value = ++refId;
                            // Fields a, K, b, 42, Text give rsaId 42, cleRetour K and
                            // libelleRetour Text, and field 2 is not read; Convert.ToInt32 throws
                            // on a non-numeric field 3, which aborts the whole file before commit.
                            rsaId.Value = Convert.ToInt32(records[3]);
                            cleRetour.Value = records[1];
                            libelleRetour.Value = records[4];

                            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        }
                    }

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_UPDATE_VALORETOUR_TO_TRUE;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_UPDATE_VALORETOUR_TO_FALSE;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_UPDATE_VALORETOUR_VALO;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.Dispose();

                    transaction.Commit();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_LOG_INSERT_VALO_QUALITE + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw new Exception(ApiInfo_Miwig_AppSettings.NOE_ERROR_INSERT_VALO_QUALITE + ex.Message);
            }
            finally
            {
                txt?.Dispose();
            }
        }

        /// <summary>
        /// OQN counterpart of InsertQualite: the same TRA, STA and derived-table steps in the same
        /// order, with the OQN value loader in third place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task InsertSejoursFacturesNonValo(string fileRsa, string fileTra, string fileSta)
        {
            try
            {
                await InsertTra(fileTra);
                await InsertSta(fileSta);
                await InsertValoSejoursFacturesNonValo(fileRsa);
                await InsertEpmsiLocal();
                await InsertEpmsiPmsi();
            }
            catch (Exception ex)
            {
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_SEJOURS_FACTURES + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Same flow as InsertValoQualite, with its own insert statement and libelle parameter
        /// name. The header is dropped, lines are kept when they have more than three fields and a
        /// non-blank first field, and the same three updates follow. Fields x, 42, K, Text give
        /// rsaId 42, cleRetour K and libelle Text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task InsertValoSejoursFacturesNonValo(string fileValo)
        {
            StreamReader txt = null;
            try
            {
                using (var connection = new SqliteConnection(ApiCommon_Constantes.NOE_CHAINE_CONNEXION_SQLITE + sqliteFilePath + ApiCommon_Constantes.NOE_PARAM_CHAINE_CONNEXION_POOLING))
                {
                    connection.Open();
                    var transaction = connection.BeginTransaction();
                    var command = connection.CreateCommand();

                    txt = new StreamReader(fileValo, _csvFileEncoding);
                    string line = string.Empty;
                    char[] delimitersValo = ApiCommon_Constantes.NOE_SQLITE_CARACTERE_SEPARATOR.ToCharArray();

                    var refIdParam = new SqliteParameter("@refId", DbType.Int32);
                    var rsaId = new SqliteParameter("@rsaId", DbType.Int32);
                    var cleRetour = new SqliteParameter("@cleRetour", DbType.String);
                    var libelleRetour = new SqliteParameter(ApiInfo_Miwig_AppSettings.NOE_SQL_PARAM_LIBELLE_SEJOURS, DbType.String);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_INSERT_TVALORETOUR_SEJOURS;
                    command.Parameters.Add(refIdParam);
                    command.Parameters.Add(rsaId);
                    command.Parameters.Add(cleRetour);
                    command.Parameters.Add(libelleRetour);
                    command.Prepare();

                    var refId = 0;
                    line = txt.ReadLine();
                    while ((line = txt.ReadLine()) != null)
                    {
                        // Diviser la ligne en sous-chaînes
                        string[] records = line.Split(delimitersValo);
                        if (records.Length > 3 && records[0].Trim() != string.Empty)
                        {
                            refIdParam.Value = ++refId;
                            rsaId.Value = Convert.ToInt32(records[1]);
                            cleRetour.Value = records[2];
                            libelleRetour.Value = records[3];

                            await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                        }

                    }

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_UPDATE_VALORETOUR_TO_TRUE;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_UPDATE_VALORETOUR_TO_FALSE;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_UPDATE_VALORETOUR_VALO;
                    await command.ExecuteNonQueryAsync().ConfigureAwait(false);

                    command.Dispose();

                    transaction.Commit();
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_LOG_INSERT_VALO_SEJOURS + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw new Exception(ApiInfo_Miwig_AppSettings.NOE_ERROR_INSERT_VALO_SEJOURS + ex.Message);
            }
            finally
            {
                txt?.Dispose();
            }
        }

        /// <summary>
        /// Writes the MCO result to ResultFileName, replacing any existing file: the header
        /// constant first, then one line per row of the select. Each line uses the separator
        /// constant as a composite format, where {0} is finess and {1} to {4} are rsaId, cleretour,
        /// libelleretour and valo. Output uses Encoding.Default, whose value depends on the
        /// runtime, unlike the fixed UTF-8 used for reading.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task ExportQualite(string finess, string ValoFileName, string ResultFileName)
        {
            SqliteDataReader reader = null;
            try
            {
                using (var connection = new SqliteConnection(ApiCommon_Constantes.NOE_CHAINE_CONNEXION_SQLITE + sqliteFilePath + ApiCommon_Constantes.NOE_PARAM_CHAINE_CONNEXION_POOLING))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_QUALITE_SELECT;
                        command.ExecuteNonQuery();
                        reader = command.ExecuteReader();

                        using StreamReader valo = new StreamReader(ValoFileName, _csvFileEncoding);
                        // lecture de l'entête du fichier valo
                        valo.ReadLine();
                        using StreamWriter result = new StreamWriter(ResultFileName, false, Encoding.Default);
                        result.WriteLine(ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL_HEADER_MCO);

                        while (reader.Read())
                        {
                            // Columns are fetched by name, so the select must return rsaId,
                            // cleretour, libelleretour and valo, or the indexer throws.
                            result.WriteLine(ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL_SEPARATOR,
                                    finess,
                                    reader["rsaId"],
                                    reader["cleretour"],
                                    reader["libelleretour"],
                                    reader["valo"]);
                        }
                        reader.Close();
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw ex;
            }
            finally
            {
                reader?.Dispose();
            }
        }

        /// <summary>
        /// OQN counterpart of ExportQualite: the header constant, then per row finess as {0}, with
        /// cleretour, libelleretour, affiliatioFin, affiliatioIn and the two configured columns as
        /// {1} to {6}, written with Encoding.Default over any existing file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task ExportSejoursFacturesNonValo(string finess, string ValoFileName, string ResultFileName)
        {
            SqliteDataReader reader = null;
            try
            {
                using (var connection = new SqliteConnection(ApiCommon_Constantes.NOE_CHAINE_CONNEXION_SQLITE + sqliteFilePath + ApiCommon_Constantes.NOE_PARAM_CHAINE_CONNEXION_POOLING))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = ApiInfo_Miwig_AppSettings.NOE_SQL_SEJOURS_FACTURES_SELECT;
                        command.ExecuteNonQuery();
                        reader = command.ExecuteReader();

                        using StreamReader valo = new StreamReader(ValoFileName, _csvFileEncoding);
                        // lecture de l'entête du fichier valo
                        valo.ReadLine();
                        using StreamWriter result = new StreamWriter(ResultFileName, false, Encoding.Default);
                        result.WriteLine(ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL_HEADER_OQN);

                        while (reader.Read())
                        {
                            result.WriteLine(ApiInfo_Miwig_AppSettings.NOE_TYPE_VISUAL_SEPARATOR_OQN,
                                    finess,
                                    reader["cleretour"],
                                    reader["libelleretour"],
                                    reader["affiliatioFin"],
                                    reader["affiliatioIn"],
                                    reader[ApiInfo_Miwig_AppSettings.NOE_SQL_COLUMN_SEJOURS_1],
                                    reader[ApiInfo_Miwig_AppSettings.NOE_SQL_COLUMN_SEJOURS_2]);
                        }
                        reader.Close();
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ApiInfo_Miwig_AppSettings.NOE_ERROR_LOG_EXPORT_SEJOURS + ex.Message + ApiInfo_Miwig_AppSettings.NOE_ERROR_RESULTAT_STACKTRACE + ex.StackTrace);
                throw ex;
            }
        }
    }
}

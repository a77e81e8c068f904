/*
 * Turns VALO result archives for one establishment and period into pipe-separated export files,
 * and returns the result file bytes wrapped in an ApiResponse. ProcessVisualValoGet drives the
 * work. It gets a transmission id from the remote API, then takes the archives either from a local
 * backup zip or from a download, and unpacks them into DbSauv. Next it recreates the SQLite tables
 * (ExportDb/CreateDb), bulk-loads the extracted files (ImportDb), and runs the Export* queries.
 * All database methods share the Transfert.db, Ace.db and Qualite.db files under
 * tempDirSauvegarde/Tmp, with tempDir as the password, so tables must be created before imports
 * and imports must finish before exports.
 */
using ApiVisualValoMcoDgf.Models.Customized;
using IO.Swagger.Models;
using MiWig;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Polly;
using Quatevia.DataSolution.Common;
using Quatevia.DataSolution.Mco.Models;
using System.Net;
using CacheManager.Core;

namespace ApiVisualValoMcoDgf.Services
{
    public partial class DruidesEPmsi
    {
        /// <summary>
        /// Requests go to relative paths such as api/... and resolve against the BaseAddress that
        /// the constructor sets.
        /// </summary>
        private readonly HttpClient httpClient;
        /// <summary>
        /// Holds the "processType" region, which maps each code read from CodePmsi.json to its
        /// process type string.
        /// </summary>
        private readonly ICacheManager<Object> cacheManager;
        private readonly IConfiguration _appsettingsConfig;
        private readonly ILogger<DruidesEPmsi> logger;

        private string sqliteFilePath;
        /// <summary>
        /// Its value is placed after Password= in every SQLite connection string built below.
        /// </summary>
        private string tempDir;
        /// <summary>
        /// Root folder for the temporary databases (its Tmp subfolder) and for the local EPMSI
        /// files read by InsertEpmsiLocal (PMSI/Temp).
        /// </summary>
        private string tempDirSauvegarde;
        /// <summary>
        /// Passing false means no byte-order mark would be written; when reading CodePmsi.json,
        /// ReadAllText still recognises and skips a BOM if the file has one.
        /// </summary>
        private System.Text.Encoding utf8Encoding = new UTF8Encoding(false);

        public DruidesEPmsi(HttpClient client, IConfiguration config, ICacheManager<object> cache, ILogger<DruidesEPmsi> log)
        {
            _appsettingsConfig = config;
            httpClient = client;
            cacheManager = cache;
            logger = log;

            // The setting defaults to "Qlf". It is upper-cased before comparing, so "prod", "Prod"
            // and "PROD" all select the same address. Any value other than PROD or QLF, including
            // an empty string, falls through to the third address.
            var valueUrl = _appsettingsConfig["Druides:Environment"] ?? "Qlf";
            var baseUrl = string.Empty;
            if (valueUrl.ToUpper() == "PROD")
            {
                baseUrl = "https://prod.service.example/";
            }
            else if (valueUrl.ToUpper() == "QLF")
            {
                baseUrl = "https://qualif.service.example/";
            } else
            {
                baseUrl = "https://test.service.example/";
            }

            // An "ApiVisualValoMcoDgf.BaseUrl" entry in the classic AppSettings takes precedence
            // over the environment choice above. HttpClient only accepts a BaseAddress before its
            // first request, so a client that has already sent requests would throw
            // InvalidOperationException here.
            httpClient.BaseAddress = new Uri(System.Configuration.ConfigurationManager.AppSettings["ApiVisualValoMcoDgf.BaseUrl"] ?? baseUrl);

            // This runs last, so the process-type cache is filled before any caller can reach
            // TryGetProcessType. If the JSON file is missing, construction of the service fails.
            LoadProcessTypes();
        }

        /// <summary>
        ///     Traitement des données DRUIDES fichier EPMSI.ZIP (DB Sqlite) 
        ///     fourni par le gestionnaire (envoi d'un résultat quelque soit le résultat)
        /// </summary>
        /// <returns>L'objet valo_result contenant le résultat du traitement</returns>
        public async Task<ApiResponse> ProcessVisualValoGet(int year, int period, string finess, string fileTypeValo, string type, 
            string repSauvegarde, string resfile, string username, string password)
        {
            // Main pipeline. It gets the transmission id, reuses the backup archive or downloads
            // and extracts the zip into DbSauv, rebuilds and fills the SQLite tables, and then
            // exports them. Every failure path, including exceptions from the steps it awaits,
            // ends in an ApiResponse, and the method never throws.
            string pathProjectTemp = string.Empty;
            string pathProjectTempSauv = string.Empty;
            string fileResultTemp = string.Empty;
            string fileGroupTemp = string.Empty;
            string fileDgfTemp = string.Empty;
            string fileDushTemp = string.Empty;
            string filenameResult = string.Empty;

            // The period is appended as is, without padding: period 3 gives "Sejour_3.txt" and
            // period 11 gives "Sejour_11.txt".
            string FileSejour = "Sejour_" + period + ".txt";
            string FileCorresp = "Corresp_" + period + ".txt";
            string FileSta = "Sta_" + period + ".txt";
            string FileResult = "Result_" + period + ".txt";
            string FileGroup = "Group_" + period + ".txt";
            string FileDgf = "ResultatDgf.txt";
            string FileDush = "ResultatDush.txt";

            string idtransmission;

            // Only "MCO_DGF" fills the group, DGF and DUSH paths. Every other type sets only the
            // result path.
            switch (type)
            {
                case "MCO_DGF":
                    fileGroupTemp = Path.Combine(resfile, FileGroup);
                    fileDgfTemp = Path.Combine(resfile, FileDgf);
                    fileDushTemp = Path.Combine(resfile, FileDush);
                    break;
                default:
                    fileResultTemp = Path.Combine(resfile, FileResult);
                    break;
            }

            // For finess "123456789" the zip name reported to the caller is
            // "VALO24_DRUIDES_123456789.zip".
            filenameResult = "VALO24_DRUIDES_" + finess + ".zip";
            // This is set again whatever the type, so the file read at the end is always
            // resfile/Result_<period>.txt.
            fileResultTemp = Path.Combine(resfile, FileResult);

            ApiResponse resp = new ApiResponse();

            try
            {
                // Path de la BD creer pour chaque fichier VALO
                pathProjectTemp = Directory.GetCurrentDirectory();
                // Built from the process working directory, so the DbTemp and DbSauv locations
                // move if the service starts from another folder.
                pathProjectTemp = Path.Combine(pathProjectTemp, "DbTemp");

                // Path de la BD sauvegarde
                pathProjectTempSauv = Directory.GetCurrentDirectory();
                pathProjectTempSauv = Path.Combine(pathProjectTempSauv, "DbSauv");

                // Recupere l'Id de la trasmission
                idtransmission = await GetTransmissionId(year, period, finess, "MCO", username, password).ConfigureAwait(false);

                // Only the exact string "-1" takes the no-transmission branch, which still answers
                // 200 with an empty result.
                if (idtransmission != "-1")
                {
                    // Recuper les fichiers de la Sauvegarde ( si non expiré)
                    bool sauv = GetFilesSauvegarde(idtransmission, repSauvegarde, pathProjectTempSauv, type);
                    // GetFilesSauvegarde returns false both when no backup zip exists and when
                    // extraction or filtering throws; both cases trigger a fresh download.
                    if (sauv == false)
                    {
                        // Recup les fichiers dans l'API
                        byte[] Resultat = await GetVisuaValoZip(year, period, finess, type, username, password).ConfigureAwait(false);

                        // GetVisuaValoZip returns null on a non-success HTTP status. Nothing is
                        // extracted then, and processing continues with whatever files DbSauv
                        // already holds.
                        if (Resultat != null)
                        {
                            // Sauvegarde des fichiers
                            Directory.CreateDirectory(pathProjectTempSauv);
                            // The downloaded bytes are read in memory; ZipArchive opens the stream
                            // in read mode, and the using blocks release both objects.
                            using (MemoryStream zipStream = new MemoryStream(Resultat))
                            {
                                using (var archive = new ZipArchive(zipStream))
                                {
                                    foreach (var entity in archive.Entries)
                                    {
                                        // Entry.Name drops the folder part, so all entries land
                                        // flat in the backup folder. A file that already exists
                                        // is overwritten, and of two entries with the same name
                                        // the last one wins. Other extraction errors reach the
                                        // outer catch, which turns them into a 500 response.
                                        entity.ExtractToFile(Path.Combine(pathProjectTempSauv, entity.Name), true);
                                    }
                                    archive.Dispose();
                                }
                                zipStream.Dispose();
                            }
                        }
                    }

                    // Importe des fichiers VALO dans une BD temporaire
                    bool isExportDb = await ExportDb(year, period, finess, fileTypeValo, pathProjectTemp, repSauvegarde, resfile);
                    // ExportDb either returns true or throws, and its exceptions reach the outer
                    // catch below as a 500.
                    if (isExportDb)
                    {
                        // traitement des resultats VALO
                        bool valoProcess = await ImportDb(fileTypeValo, pathProjectTemp, pathProjectTempSauv);

                        // Recupere les resultats VALO au bon format pour Druides
                        if (valoProcess)
                        {
                            // The Lamda stays (STATUT 'L') are appended under the valued ones (STATUT 'C'), in the same columns.
                            await ExportSejours(finess, "Sejours_valo", FileSejour);
                            // The Lamda stays come from TRANSFERT_SEJOUR_OFF_VALO, which
                            // ImportDb's non-Lamda InsertValo call does not fill.
                            await ExportSejoursLamda(finess, "Sejours_valo", FileSejour);
                            // Non-valued stays go to their own output name, "Sejours_Non_valo",
                            // with a different column set from the two exports above.
                            await ExportSejoursNonValo(finess, "Sejours_Non_valo", FileSejour);
                            // Writes the ACE correspondences and ACE results from Ace.db.
                            await ExportAce(finess, "ACE_TRANSFERTS_SEJOUR", FileCorresp);

                            // The quality (STA) export is produced only for MCO_DGF; other types
                            // skip it.
                            switch (type)
                            {
                                case "MCO_DGF":
                                    // Exports one row per NAS held in the Qualite table of
                                    // Qualite.db.
                                    await ExportQualite(finess, "Qualite_valo", FileSta);
                                    break;
                                default:
                                    break;
                            }

                            // ReadAllBytes throws FileNotFoundException if Result_<period>.txt
                            // does not exist under resfile. The outer catch turns that into a 500.
                            resp.Result = System.IO.File.ReadAllBytes(fileResultTemp);

                            resp.Code = 200;
                            resp.ResultAsFile = filenameResult;
                            resp.Message = @"Processus DRUIDES terminé";
                        }
                        else
                        {
                            // Code 500 is set while valoProcess is false. ImportDb as shown
                            // returns true or throws, so its errors normally arrive through the
                            // catch below instead.
                            resp.Code = 500;
                            resp.Message = @"Une erreur est survenue pendant le traitement VALO : " + fileTypeValo + System.Environment.NewLine;
                            resp.Result = string.Empty;
                            resp.ResultAsFile = string.Empty;
                        }
                    }
                    else
                    {
                        resp.Code = 500;
                        resp.Message = @"Une erreur est survenue pendant la creation de la BD temporaire : " + fileTypeValo + System.Environment.NewLine;
                        resp.Result = string.Empty;
                        resp.ResultAsFile = string.Empty;
                    }
                }
                else
                {
                    // Answers 200 with an empty result, so a caller has to read Message or Result
                    // to tell "no transmission" from a success.
                    resp.Code = 200;
                    resp.Message = @"Aucune transmission pour le produit : "+ fileTypeValo;
                    resp.Result = string.Empty;
                    resp.ResultAsFile = string.Empty;
                }
            }
            catch (Exception ex)
            {
                resp.Code = 500;
                // The message carries the exception text and the stack trace joined by a newline,
                // so internal paths reach the API response.
                resp.Message = @"Une erreur est survenue pendant les étapes Druides : " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                resp.Result = string.Empty;
                resp.ResultAsFile = string.Empty;
            }

            return resp;
        }

        /// <summary>
        ///     Recupere les éléments VALO à partir de Druides
        /// </summary>
        /// <returns></returns>
        public async Task<Byte[]> GetVisuaValoZip(int year, int period, string finess, string fileType, string username, string password)
        {
            // Downloads the VALO zip. With period 7 the request path is
            // api/visuvalo/get/<year>/7/<finess>/<fileType>. Network exceptions from GetAsync are
            // not caught here; they reach the caller's try block.
            byte[] GetResponseContent = null;

            //Creation URL
            string url_base = string.Format("api/visuvalo/get/{0}/{1}/{2}/{3}", year, period, finess, fileType);

            HttpResponseMessage response;
            Task<byte[]> responseContent;

            // The username and password parameters are not sent with this request; only the
            // client's own default headers apply.
            response = await httpClient.GetAsync(url_base);
            if (response.IsSuccessStatusCode)
            {
                // Blocking on .Result here waits for the whole body, which is held in memory as
                // one byte array.
                responseContent = response.Content.ReadAsByteArrayAsync();
                GetResponseContent = responseContent.Result;

                return GetResponseContent;
            }
            else
            {
                // Any non-2xx status ends here, and the caller sees null with no status code or
                // body.
                GetResponseContent = null;
            }

            return GetResponseContent;
        }

        /// <summary>
        ///     Chargement du référentiel des types de processus et stockage dans le cache
        /// </summary>
        private void LoadProcessTypes()
        {
            // Fills the "processType" cache region from Referentiels/CodePmsi.json, resolved
            // against the working directory. The region is cleared first, so codes no longer in
            // the file do not stay cached.
            List<ProcessTypeInfos> listProcessTypeInfos;

            var json = File.ReadAllText("Referentiels/CodePmsi.json", utf8Encoding);

            // If the file holds JSON null, the list is null and the foreach below throws
            // NullReferenceException.
            listProcessTypeInfos = JsonConvert.DeserializeObject<List<ProcessTypeInfos>>(json);

            cacheManager.ClearRegion("processType");

            foreach (ProcessTypeInfos processType in listProcessTypeInfos)
            {
                // Put replaces an existing key, so when two entries share a Code, the last one in
                // the file wins.
                cacheManager.Put(processType.Code, (object)processType.ProcessType, "processType");
            }
        }

        /// <summary>
        ///     Recherche du type de processus dans le cache
        /// </summary>
        public bool TryGetProcessType(string archtype, out string ptype)
        {
            // Get returns null for a code that is not cached. An empty stored value also yields
            // false, since the test uses IsNullOrEmpty.
            ptype = cacheManager.Get<string>(archtype, "processType");

            return !string.IsNullOrEmpty(ptype);
        }

        /// <summary>
        ///     Recherche de l'Id de la soumission en cours
        /// </summary>
        ///  <param name="finess">Finess de l'établissement</param>
        ///  <param name="year">Année de l'export</param>
        ///  <param name="period">Période de l'export</param>
        /// <returns></returns>
        public async Task<string> GetTransmissionId(int year, int period, string finess, string type, string username, string password)
        {
            // Gets the transmission id as a string. For period 3 the path is
            // api/transmissions/get_transmission_id/<year>/3/<finess>/<type>. When the call does
            // not answer OK, the method returns "0".
            string error = "";
            int GetResponseContent = 0;

            ApiResponse response;

            //Creation URL
            string uriTransmissionId = string.Format("api/transmissions/get_transmission_id/{0}/{1}/{2}/{3}", year, period, finess, type);

            // Appel Serveur
            response = await RestCall.callGetApi(httpClient, uriTransmissionId, username, password);

            if (response.Code == (int)HttpStatusCode.OK)
            {
                error = String.Empty;

                // Result must be a boxed double, or the cast throws InvalidCastException, which
                // propagates. Convert.ToInt32 rounds half to even: 12.5 becomes 12 and 13.5
                // becomes 14.
                GetResponseContent = Convert.ToInt32((double)response.Result);
            }

            // Formatting uses ToString, so an id of 42 comes back as "42" and a negative id keeps
            // its minus sign.
            return GetResponseContent.ToString();
        }

        /// <summary>
        ///     Recherche des états des soumissions
        /// </summary>
        ///  <param name="finess">Finess de l'établissement</param>
        ///  <param name="year">Année de l'export</param>
        ///  <param name="period">Période de l'export</param>
        /// <returns></returns>
        public async Task<ApiVisualValoMcoDgf.Models.Customized.ProcessStates> ProcessStatesGet(int year, int period, string finess, string username, string password, string processType)
        {
            // The query joins year and period with no separator or padding: period 3 gives the
            // year followed by "3", and period 12 gives the year followed by "12".
            string error = "";

            //Creation URL
            string uriProcessState = string.Format("api/visuvalo/get_processstates?structureId={0}&yyyymm={1}{2}&processType={3}", finess, year, period, processType);

            ApiResponse apiResponse;
            ApiVisualValoMcoDgf.Models.Customized.ProcessStates processStates;

            // Appel Serveur
            apiResponse = await RestCall.callGetApi(httpClient, uriProcessState, username, password);

            if (apiResponse.Code == (int)HttpStatusCode.OK)
            {
                error = String.Empty;

                // The "as" cast yields null when Result holds another type, so callers get null
                // both on HTTP errors and on an unexpected payload.
                processStates = apiResponse.Result as ApiVisualValoMcoDgf.Models.Customized.ProcessStates;
            } else
            {
                processStates = null;
            }

            return processStates;
        }

        /// <summary>
        ///     Recherche les fichiers dans le dossier de sauvegarde avec manipulation.
        /// </summary>
        /// <param name="uid">Id de la soumission</param>
        /// <param name="repSauvegarde">Folder de la sauvegarde</param>
        /// <param name="repTempSauv">Repertoire temporaire d'extraction des fichiers</param>
        /// <param name="type">Type de produit VALO</param>
        /// <returns></returns>
        public Boolean GetFilesSauvegarde(string uid, string repSauvegarde, string repTempSauv, string type)
        {
            // Looks in repSauvegarde for an archive named VALO_<uid>_*.zip. If one is found, it
            // extracts the archive into repTempSauv and unpacks nested zips, keeping only the
            // files needed for the product type. It returns true only when all of this completes
            // without an exception.
            String firstFileNameFind = string.Empty;
            string[] filesFind = null;
            string[] filesNeed = null;

            string filePrefixe = "VALO_" + uid + "_";

            // For uid "42" the pattern is "VALO_42_*.zip", which matches "VALO_42_a.zip" but not
            // "VALO_420.zip".
            string searchPattern = filePrefixe + "*.zip";
            try
            {
                // Find files.
                filesFind = Directory.GetFiles(repSauvegarde, searchPattern);
                if (filesFind != null && filesFind.Count() > 0)
                {
                    // Directory.GetFiles does not guarantee order, so when several backups match,
                    // which one is used depends on the file system.
                    firstFileNameFind = filesFind[0];
                }
                else
                {
                    return false;
                }

                // This overload does not overwrite. If repTempSauv already holds a file of the
                // same name, it throws, the catch returns false, and the caller downloads instead.
                ZipFile.ExtractToDirectory(firstFileNameFind, repTempSauv);

                // MCO_COMP and MCO_DGF keep names containing "VALO" or "ACE", and MCO_ANO keeps
                // names containing "VALOANO". For any other type filesNeed stays null, and the
                // first name check throws, which the catch turns into false.
                switch (type)
                {
                    case "MCO_COMP":
                    case "MCO_DGF":
                        filesNeed = new string[] { "VALO", "ACE" };
                        break;
                    case "MCO_ANO":
                        filesNeed = new string[] { "VALOANO"};
                        break;
                    default:
                        break;
                }

                GetFilesExtension(filesNeed, repTempSauv);

                return true;
            }
            catch
            {
                // Every exception, whether from the search, extraction or filtering, becomes
                // false, so the cause is not logged.
                return false;
            }
        }

        /// <summary>
        ///     Extrait les archives du répertoire et conserve les fichiers attendus.
        /// </summary>
        /// <param name="extensions">Chaines recherchées dans le nom des fichiers</param>
        /// <param name="repTempSauv">Repertoire temporaire d'extraction des fichiers</param>
        public void GetFilesExtension(string[] extensions, string repTempSauv)
        {
            // Repeatedly unpacks every zip at the top level of repTempSauv, deleting each zip
            // after extraction, until no zip is left. A final pass then deletes top-level files
            // whose names contain none of the wanted substrings. Only top-level files are listed,
            // so zips and files inside subfolders such as Bonaitern are neither unpacked nor
            // deleted.
            string[] filesFind = null;
            
            try
            {
                filesFind = Directory.GetFiles(repTempSauv, "*.zip");
                // A zip that contains another zip adds it to the folder, and the re-scan at the
                // bottom picks it up on the next round. The loop ends only when a pass leaves no
                // top-level .zip.
                while(filesFind.Count() > 0)
                {
                    foreach (string fileFind in filesFind)
                    {
                        // This throws IOException if an entry already exists in the folder, for
                        // example two nested zips holding the same file name. The exception is
                        // rethrown to GetFilesSauvegarde.
                        ZipFile.ExtractToDirectory(fileFind, repTempSauv);
                        File.Delete(fileFind);

                        // Test si les fichiers du repertoire sont conforme
                        DirectoryInfo dir = new DirectoryInfo(repTempSauv);
                        FileInfo[] Files = dir.GetFiles();
                        foreach (FileInfo file in Files)
                        {
                            // While unpacking is still in progress, .txt and .zip files are kept
                            // even when their name lacks a wanted substring. Files deleted here
                            // cannot be used by a later archive level.
                            if (MatchesAnyExtension(extensions, file.FullName) == false && Path.GetExtension(file.FullName) != ".txt" && Path.GetExtension(file.FullName) != ".zip" )
                            {
                                // Only files that fail all three tests are removed. For example,
                                // with {"VALO","ACE"}, "notes.xml" is deleted here, but "RSA.txt"
                                // waits for the final pass.
                                File.Delete(file.FullName);
                            }
                        }
                    }
                    filesFind = Directory.GetFiles(repTempSauv, "*.zip");
                }

                // Test si les fichiers du repertoire sont conforme
                DirectoryInfo dirFind = new DirectoryInfo(repTempSauv);
                FileInfo[] FilesFind = dirFind.GetFiles();
                foreach (FileInfo file in FilesFind)
                {
                    // After unpacking, a .txt is kept only if its name contains a wanted
                    // substring. With {"VALO","ACE"}, "STA_VALO_RESULTAT.txt" stays and a
                    // top-level "TRA.txt" is deleted.
                    if (MatchesAnyExtension(extensions, file.FullName) == false )
                    {
                        File.Delete(file.FullName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" gives the exception a new stack trace that starts
                // here.
                throw ex;
            }
        }

        /// <summary>
        ///     Recherche les fichiers dont une string dans le nom.
        /// </summary>
        /// <param name="extensions">Extention a rechercher</param>
        /// <param name="filename">Nom du fichier a check</param>
        /// <returns></returns>
        private Boolean MatchesAnyExtension(string[] extensions, string filename)
        {
            // Returns true at the first wanted substring found in the file name, without the
            // folder part. An empty array gives false, and a null array throws when enumerated.
            bool IsMatch = false;
            
            foreach (string extension in extensions)            { 
                // String.IndexOf(string) compares case-sensitively with the current culture, so
                // "valo" in a name does not match "VALO".
                if (Path.GetFileName(filename).IndexOf(extension) >= 0)
                {
                    IsMatch = true;
                    break;
                }
            }

            return IsMatch;
        }

        /// <summary>
        ///     Recherche si une chaine existe daqns le nom du fichier
        /// </summary>
        /// <param name="extension">Extention a rechercher</param>
        /// <param name="filename">Nom du fichier a check</param>
        /// <returns></returns>
        private Boolean FileNameContains(string extension, string filename)
        {
            // Single-substring form of the test above. It checks only the file name, so
            // "C:\VALO\x.txt" with "VALO" gives false.
            bool IsMatch = false;

            if (Path.GetFileName(filename).IndexOf(extension) >= 0)
            {
                IsMatch = true;
            }

            return IsMatch;
        }

        /// <summary>
        /// Crée la BD sqlite temporaire
        /// </summary>
        /// <param name="fileTypeValo">Type de produit VALO</param>
        /// <param name="pathTmp">Repertoire de creation de la BD temporaire</param>
        /// <param name="repSauvegarde">Répertoire de la sauvegarde des résultats VALO</param>
        /// <returns></returns>
        public async Task<Boolean> ExportDb(int year, int period, string finess, string fileTypeValo, string pathTmp, string repSauvegarde, string resfile)
        {
            // Prepares a fresh run. It deletes resfile/tmp.db, empties the files in pathTmp, makes
            // sure pathTmp exists, and then creates the SQLite tables. The tables live under
            // tempDirSauvegarde/Tmp, not in pathTmp.
            bool result = false;

            // Suppression du fichier résultat
            if (File.Exists(Path.Combine(resfile, "tmp.db")))
            {
                // Delete runs only when the file exists; a file held open by another process would
                // throw here, before the try block below.
                File.Delete(Path.Combine(resfile, "tmp.db"));
            }

            // Suppression du disque
            if (Directory.Exists(pathTmp))
            {
                // Only files directly in pathTmp are deleted; subfolders and their contents are
                // kept.
                string[] filePaths = Directory.GetFiles(pathTmp);
                foreach (string filePath in filePaths)
                {
                    File.Delete(filePath);
                }
            }

            // Creation du repertoire temporaire des fichiers sqlite
            if (!Directory.Exists(pathTmp))
            {
                Directory.CreateDirectory(pathTmp);
            }

            try
            {
                // Each CreateTable* method catches and logs its own errors, so a failed table
                // creation does not reach this catch and result still becomes true.
                await CreateDb(fileTypeValo);

                result = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// Importe les résultats VALO dans la BD sqlite temporaire
        /// </summary>
        /// <param name="fileTypeValo">Type de produit VALO</param>
        /// <param name="pathTmp">Repertoire de creation de la BD temporaire</param>
        /// <param name="pathTmpSauv">Répertoire des résultats VALO extraits</param>
        /// <returns></returns>
        public async Task<Boolean> ImportDb(string fileTypeValo, string pathTmp, string pathTmpSauv)
        {
            // Load order matters. ACE correspondences come first, then RSA stays. The STA update
            // runs last because it changes rows that the RSA insert must already have written.
            // Missing input files are mostly skipped, since each insert checks File.Exists, but a
            // missing RSA file is handed straight to the CSV reader.
            bool result = false;

            try
            {
                // Only the correspondence file is read by InsertAce; ACE_VALO_RESULTAT receives no
                // rows on this path.
                await InsertAce(Path.Combine(pathTmpSauv, "ACE_VALO_RESULTAT.xml"), Path.Combine(pathTmpSauv, "ACE_CORRESP_VALORESAC.xml"));
                // MCO_ANO stays go into TRANSFERT_SEJOUR_VALO_NON_VALO_RET. Every other type goes
                // into TRANSFERT_SEJOUR_VALO.
                if (fileTypeValo == "MCO_ANO")
                {
                    await InsertValoSejoursNonValo(Path.Combine(pathTmpSauv, "Bonaitern", "RSA.txt"));
                }
                else
                {
                    await InsertValo(Path.Combine(pathTmpSauv, "Bonaitern", "RSA.txt"), false);
                }
                // The quality file sits at the top level of the extraction folder, unlike RSA, TRA
                // and STA, which are read from the Bonaitern subfolder.
                await InsertValoQualite(Path.Combine(pathTmpSauv, "STA_VALO_RESULTAT.txt"));

                await InsertTra(Path.Combine(pathTmpSauv, "Bonaitern", "TRA.txt"));
                // This sets SECTEUR and TECH_AMBU on TRANSFERT_SEJOUR_VALO rows by CODE_SEJOUR.
                // For MCO_ANO that table was not filled in this run, so the update matches
                // nothing.
                await InsertSta(Path.Combine(pathTmpSauv, "Bonaitern", "STA_VALO_RESULTAT_VQF.txt"));

                result = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }


        /// <summary>
        /// Crée les tables de la BD sqlite temporaire
        /// </summary>
        /// <param name="fileTypeValo">Type de produit VALO</param>
        /// <returns></returns>
        public async Task<Boolean> CreateDb(string fileTypeValo)
        {
            // Creates or resets all five table groups. Each step opens its own connection, so each
            // step either finishes or fails on its own, and no transaction spans all of them.
            bool result = false;

            try
            {
                // Creation des tables SQLite
                await CreateTableSejours();
                // The Transfert.db tables are emptied with DELETE, while the Ace.db and Qualite.db
                // tables are dropped and recreated. Either way, every table starts the run with no
                // rows.
                await CreateTableSejoursLamda();
                await CreateTableAce();
                await CreateTableQualite();
                await CreateTableSejoursNonValo();

                result = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return result;
        }

        /// <summary>
        ///     Initialisation des BD SQLite temporaire
        /// </summary>
        public async Task InitDb() { 
            // Runs the same table setup as CreateDb. Any exception is caught and only copied into
            // a local string, so callers never learn that a step failed.
            try
            {
                // Creation des tables SQLite
                await CreateTableSejours();
                await CreateTableSejoursLamda();
                await CreateTableAce();
                await CreateTableQualite();
                await CreateTableSejoursNonValo();
            }
            catch (Exception ex)
            {
                string error_message = "";
                error_message = ex.ToString();
            }
        }

        /// <summary>
        ///     Fonction de création des tables TRANSFERT_SEJOUR_VALO
        /// </summary>
        public async Task CreateTableSejours()
        {
            // Ensures TRANSFERT_SEJOUR_VALO and TRANSFERT_DIAG_ASSO_VALO exist in Transfert.db and
            // empties both. Errors are logged at Debug level and are not rethrown.
            bool result;
            var dbPath_transfert = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Transfert.db") + "; " + "Password=" + tempDir + ";";
            try
            {
                var client = new SqliteConnection(dbPath_transfert);
                if (client.State != ConnectionState.Open)
                {
                    client.Open();
                }
                {
                    // The columns have no declared type, so SQLite gives them no type affinity and
                    // stores each value exactly as bound. The column order here is the order that
                    // InsertSejours' positional VALUES list must follow.
                    var queryRSA = $"CREATE TABLE IF NOT EXISTS TRANSFERT_SEJOUR_VALO( " +
                                   $"  UF_PROVENANCE           NOT NULL, " +
                                   $"  MODE_ENTREE_DESTINATION NOT NULL, " +
                                   $"  SEXE                    NOT NULL, " +
                                   $"  ANNEE                   NOT NULL, " +
                                   $"  TYPE_HEBERGEMENT        NOT NULL, " +
                                   $"  DEPARTEMENT_GEO         NOT NULL, " +
                                   $"  DEPARTEMENT_RES         NOT NULL, " +
                                   $"  PROC_DP                 NOT NULL, " +
                                   $"  NB_ACTES                NOT NULL, " +
                                   $"  NB_RUM                  NOT NULL, " +
                                   $"  NB_SEJOURS              NOT NULL, " +
                                   $"  SEJOUR_SEANCES          NOT NULL, " +
                                   $"  NB_SEANCES              NOT NULL, " +
                                   $"  NB_SEJOURS_DE           NOT NULL, " +
                                   $"  NB_SEJOURS_EH           NOT NULL, " +
                                   $"  H_NUIT_WE               NOT NULL, " +
                                   $"  COEF_HNUIT              NOT NULL, " +
                                   $"  WE                      NOT NULL, " +
                                   $"  COEF_WE                 NOT NULL, " +
                                   $"  DP                      NOT NULL, " +
                                   $"  CODE_SEJOUR             NOT NULL, " +
                                   $"  CODE_DP                 NOT NULL, " +
                                   $"  CODE_DA                 NOT NULL, " +
                                   $"  CODE_DAS                NOT NULL, " +
                                   $"  JOURNEE_UHCD            NOT NULL, " +
                                   $"  SECTEUR                 NOT NULL, " +
                                   $"  TECH_AMBU               NOT NULL, " +
                                   $"  TYPE_ACTIVITE           NOT NULL, " +
                                   $"  TYPE_PRELEVEMENT_ORGANE NOT NULL, " +
                                   $"  ORIGINE_RQDS            NOT NULL);";
                    var queryDIAG_ASSO = $"CREATE TABLE IF NOT EXISTS TRANSFERT_DIAG_ASSO_VALO ( " +
                                   $"  DA           NOT NULL, " +
                                   $"  RANG_DASUM   NOT NULL, " +
                                   $"  JOURNEE_UHCD NOT NULL);";

                    // IF NOT EXISTS keeps the schema of an existing file, so the old rows are
                    // removed here. Both DELETEs commit together in one transaction.
                    var queryTraSejours = $"BEGIN TRANSACTION; " +
                                          $"DELETE FROM TRANSFERT_SEJOUR_VALO;" +
                                          $"DELETE FROM TRANSFERT_DIAG_ASSO_VALO;" +
                                          $"COMMIT; ";


                    if (new SqliteCommand(queryRSA, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Table TRANSFERT_SEJOUR_VALO -CreateTableSejours- DbName : TransfertDb");
                        result = false;
                    }

                    if (new SqliteCommand(queryDIAG_ASSO, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Table TRANSFERT_DIAG_ASSO_VALO -CreateTableSejours- DbName : TransfertDb");
                        result = false;
                    }

                    if (new SqliteCommand(queryTraSejours, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Table TRANSFERT_SEJOUR_VALO / TRANSFERT_DIAG_ASSO_VALO to delete DATA -CreateTableSejours- DbName : TransfertDb");
                        result = false;
                    }

                    // Close is called only on the success path. If an exception is thrown, the
                    // catch below logs it and the connection object is left as is.
                    client.Close();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                logger.LogDebug($"Error while trying Connection TransfertDb CreateTableSejours -CreateTableSejours- DbName : Transfert.db || Error : {ex}");
                result = false;
            }
        }

        /// <summary>
        ///     Fonction de création des tables TRANSFERT_SEJOUR_VALO_OFF
        ///     La fonction vide le contenu de la table à chaque création
        /// </summary>
        public async Task CreateTableSejoursLamda()
        {
            // Same setup as CreateTableSejours, applied to the Lamda tables
            // TRANSFERT_SEJOUR_OFF_VALO and TRANSFERT_DIAG_ASSO_OFF_VALO. Their columns match the
            // VALO tables, so ExportSejours and ExportSejoursLamda output the same column set.
            bool result;
            var dbPath_transfert = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Transfert.db") + "; " + "Password=" + tempDir + ";";

            try
            {
                var client = new SqliteConnection(dbPath_transfert);
                if (client.State != ConnectionState.Open)
                {
                    client.Open();
                }
                {
                    // Must keep the same column order as TRANSFERT_SEJOUR_VALO, because
                    // InsertSejoursLamda inserts positionally with the same parameter list.
                    var queryRSA = $"CREATE TABLE IF NOT EXISTS TRANSFERT_SEJOUR_OFF_VALO( " +
                                   $"  UF_PROVENANCE           NOT NULL, " +
                                   $"  MODE_ENTREE_DESTINATION NOT NULL, " +
                                   $"  SEXE                    NOT NULL, " +
                                   $"  ANNEE                   NOT NULL, " +
                                   $"  TYPE_HEBERGEMENT        NOT NULL, " +
                                   $"  DEPARTEMENT_GEO         NOT NULL, " +
                                   $"  DEPARTEMENT_RES         NOT NULL, " +
                                   $"  PROC_DP                 NOT NULL, " +
                                   $"  NB_ACTES                NOT NULL, " +
                                   $"  NB_RUM                  NOT NULL, " +
                                   $"  NB_SEJOURS              NOT NULL, " +
                                   $"  SEJOUR_SEANCES          NOT NULL, " +
                                   $"  NB_SEANCES              NOT NULL, " +
                                   $"  NB_SEJOURS_DE           NOT NULL, " +
                                   $"  NB_SEJOURS_EH           NOT NULL, " +
                                   $"  H_NUIT_WE               NOT NULL, " +
                                   $"  COEF_HNUIT              NOT NULL, " +
                                   $"  WE                      NOT NULL, " +
                                   $"  COEF_WE                 NOT NULL, " +
                                   $"  DP                      NOT NULL, " +
                                   $"  CODE_SEJOUR             NOT NULL, " +
                                   $"  CODE_DP                 NOT NULL, " +
                                   $"  CODE_DA                 NOT NULL, " +
                                   $"  CODE_DAS                NOT NULL, " +
                                   $"  JOURNEE_UHCD            NOT NULL, " +
                                   $"  SECTEUR                 NOT NULL, " +
                                   $"  TECH_AMBU               NOT NULL," +
                                   $"  TYPE_ACTIVITE           NOT NULL, " +
                                   $"  TYPE_PRELEVEMENT_ORGANE NOT NULL, " +
                                   $"  ORIGINE_RQDS            NOT NULL);";

                    var queryDIAG_ASSO = $"CREATE TABLE IF NOT EXISTS TRANSFERT_DIAG_ASSO_OFF_VALO ( " +
                                   $"  DA           NOT NULL, " +
                                   $"  RANG_DASUM   NOT NULL, " +
                                   $"  JOURNEE_UHCD NOT NULL);";

                    var queryTraSejours = $"BEGIN TRANSACTION; " +
                                          $"DELETE FROM TRANSFERT_SEJOUR_OFF_VALO;" +
                                          $"DELETE FROM TRANSFERT_DIAG_ASSO_OFF_VALO;" +
                                          $"COMMIT; ";


                    if (new SqliteCommand(queryRSA, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Table TRANSFERT_SEJOUR_VALO_OFF -CreateTableSejoursLamda- DbName : TransfertDb");
                        result = false;
                    }

                    if (new SqliteCommand(queryDIAG_ASSO, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Table TRANSFERT_DIAG_ASSO_OFF_VALO -CreateTableSejoursLamda- DbName : TransfertDb");
                        result = false;
                    }

                    if (new SqliteCommand(queryTraSejours, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Table TRANSFERT_SEJOUR_OFF_VALO / TRANSFERT_DIAG_ASSO_OFF_VALO to delete DATA -CreateTableSejoursLamda- DbName : TransfertDb");
                        result = false;
                    }

                    client.Close();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                logger.LogDebug($"Error while trying Connection TransfertDb CreateTableSejoursLamda -CreateTableSejoursLamda- DbName : Transfert.db || Error : {ex}");
                result = false;
            }
        }

        /// <summary>
        ///     Création de la table des correspondances des séjours ACE avec chainage
        /// </summary>
        public async Task CreateTableAce()
        {
            bool result;

            var dbPath_ace = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Ace.db") + "; " + "Password=" + tempDir + ";";

            // Dropping and recreating both ACE tables in one transaction means each call starts
            // Ace.db empty, unlike the Transfert.db tables, which are only emptied.
            var query = $"BEGIN TRANSACTION; " +
                        $"DROP TABLE IF EXISTS ACE_CORRESP_RET;" +
                        $"DROP TABLE IF EXISTS ACE_VALO_RESULTAT;" +
                        $"CREATE TABLE ACE_CORRESP_RET( " +
                        $"  NAS                     NOT NULL, " +
                        $"  skf_cod_correspondance  NOT NULL); " +
                        $"CREATE TABLE ACE_VALO_RESULTAT( " +
                        $"  skf_cod_correspondance  NOT NULL, " +
                        $"  CODE_SEJOUR             NOT NULL); " +
                        $"COMMIT; ";
            // The composite index on (NAS, skf_cod_correspondance) serves the LEFT JOINs on NAS in
            // ExportSejours and ExportSejoursLamda.
            var query_idx = $"CREATE INDEX IF NOT EXISTS Idx_ACE_CORRESP_RET  ON ACE_CORRESP_RET (NAS, skf_cod_correspondance); " +
                            $"CREATE INDEX IF NOT EXISTS Idx_ACE_VALO_RESULTAT  ON ACE_VALO_RESULTAT (skf_cod_correspondance); ";
            // Connexion DB ACE
            try
            {
                var client = new SqliteConnection(dbPath_ace);
                if (client.State != ConnectionState.Open)
                {
                    client.Open();
                }
                {
                    if (new SqliteCommand(query, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Table ACE_CORRESP_RET ACE_VALO_RESULTAT  -CreateTableAce- DbName : AceDb");
                        result = false;
                    }
                    if (new SqliteCommand(query_idx, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Index Table ACE_CORRESP_RET ACE_VALO_RESULTAT  -CreateTableAce- DbName : AceDb");
                        result = false;
                    }

                    client.Close();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                logger.LogDebug($"Error while trying Connection AceDb -CreateTableAce- DbName : Ace.db || Error : {ex}");
                result = false;
            }
        }

        /// <summary>
        ///     Création de la table de qualité STA
        /// </summary>
        public async Task CreateTableQualite()
        {
            bool result;
            // Qualite.db holds a single column listing the NAS values that appear in the quality
            // file. ExportSejours tests membership in it to set QUALITE.
            var dbPath_qualite = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Qualite.db") + "; " + "Password=" + tempDir + ";";
            // The table is dropped and recreated on each call, so quality rows from an earlier run
            // never reach a new export.
            var query = $"BEGIN TRANSACTION; " +
                        $"DROP TABLE IF EXISTS Qualite;" +
                        $"CREATE TABLE Qualite( " +
                        $"  NAS                     NOT NULL); " +
                        $"COMMIT; ";
            // The index on NAS supports the LEFT JOIN that ExportSejours runs for every stay.
            var query_idx = $"CREATE INDEX IF NOT EXISTS Idx_Qualite  ON Qualite (NAS)";
            try
            {
                var client = new SqliteConnection(dbPath_qualite);
                if (client.State != ConnectionState.Open)
                {
                    client.Open();
                }
                {
                    if (new SqliteCommand(query, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Table Qualité -CreateTableQualite- DbName : QualiteDb");
                        result = false;
                    }
                    if (new SqliteCommand(query_idx, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Index Table Qualité -CreateTableQualite- DbName : QualiteDb");
                        result = false;
                    }

                    client.Close();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                logger.LogDebug($"Error while trying Connection QualiteDb -CreateTableQualite- DbName : Qualite.db || Error : {ex}");
                result = false;
            }
        }

        /// <summary>
        ///     Fonction de création des tables TRANSFERT_SEJOUR_VALO_NON_VALO_RET
        /// </summary>
        public async Task CreateTableSejoursNonValo()
        {
            // Sets up the non-valued stay tables in Transfert.db. They carry NAS, IPP and STATUT,
            // unlike the VALO tables, and get indexes on their lookup columns before being
            // emptied.
            bool result;
            var dbPath_transfert = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Transfert.db") + "; " + "Password=" + tempDir + ";";
            try
            {
                var client = new SqliteConnection(dbPath_transfert);
                if (client.State != ConnectionState.Open)
                {
                    client.Open();
                }
                {
                    // Twenty columns in this order. InsertSejoursNonValo binds its twenty
                    // parameters positionally against them.
                    var queryRSA = $"CREATE TABLE IF NOT EXISTS TRANSFERT_SEJOUR_VALO_NON_VALO_RET( " +
                                   $"  NAS                     NOT NULL, " +
                                   $"  IPP                     NOT NULL, " +
                                   $"  UF_PROVENANCE           NOT NULL, " +
                                   $"  MODE_ENTREE_DESTINATION NOT NULL, " +
                                   $"  SEXE                    NOT NULL, " +
                                   $"  ANNEE                   NOT NULL, " +
                                   $"  TYPE_HEBERGEMENT        NOT NULL, " +
                                   $"  DP                      NOT NULL, " +
                                   $"  DEPARTEMENT_GEO         NOT NULL, " +
                                   $"  DEPARTEMENT_RES         NOT NULL, " +
                                   $"  CODE_SEJOUR             NOT NULL, " +
                                   $"  CODE_DP                 NOT NULL, " +
                                   $"  CODE_DA                 NOT NULL, " +
                                   $"  CODE_DAS                NOT NULL, " +
                                   $"  EHT                     NOT NULL, " +
                                   $"  EBMT                    NOT NULL, " +
                                   $"  JOURNEE_UHCD            NOT NULL, " +
                                   $"  SECTEUR                 NOT NULL, " +
                                   $"  TECH_AMBU               NOT NULL, " +
                                   $"  STATUT                  NOT NULL);";
                    // Indexes NAS together with entry mode, EHT, EBMT and accommodation type, on
                    // top of the table creation above.
                    var queryRSA_idx = $"CREATE INDEX IF NOT EXISTS Idx_TRANSFERT_SEJOUR_VALO_NON_VALO_RET ON TRANSFERT_SEJOUR_VALO_NON_VALO_RET (NAS, MODE_ENTREE_DESTINATION, EHT, EBMT, TYPE_HEBERGEMENT);";

                    var queryDIAG_ASSO = $"CREATE TABLE IF NOT EXISTS TRANSFERT_DIAG_ASSO_NON_VALO_VALO_RET ( " +
                                   $"  DA           NOT NULL, " +
                                   $"  NAS          NOT NULL, " +
                                   $"  RANG_DASUM   NOT NULL, " +
                                   $"  JOURNEE_UHCD NOT NULL, " +
                                   $"  SECTEUR      NOT NULL, " +
                                   $"  STATUT       NOT NULL);";
                    var queryDIAG_ASSO_idx = $"CREATE INDEX IF NOT EXISTS Idx_TRANSFERT_DIAG_ASSO_NON_VALO_VALO_RET ON TRANSFERT_DIAG_ASSO_NON_VALO_VALO_RET (NAS, DA, RANG_DASUM);";

                    // Both tables are emptied in one transaction after creation, so rows from a
                    // previous run on the same file are removed.
                    var queryTraSejours = $"BEGIN TRANSACTION; " +
                                          $"DELETE FROM TRANSFERT_SEJOUR_VALO_NON_VALO_RET;" +
                                          $"DELETE FROM TRANSFERT_DIAG_ASSO_NON_VALO_VALO_RET;" +
                                          $"COMMIT; ";


                    if (new SqliteCommand(queryRSA, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Table TRANSFERT_SEJOUR_VALO_NON_VALO_RET -CreateTableSejoursNonValo- DbName : TransfertDb");
                        result = false;
                    }

                    if (new SqliteCommand(queryRSA_idx, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Index Table TRANSFERT_SEJOUR_VALO_NON_VALO_RET -CreateTableSejoursNonValo- DbName : TransfertDb");
                        result = false;
                    }

                    if (new SqliteCommand(queryDIAG_ASSO, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Table TRANSFERT_DIAG_ASSO_NON_VALO_VALO_RET -CreateTableSejoursNonValo- DbName : TransfertDb");
                        result = false;
                    }

                    if (new SqliteCommand(queryDIAG_ASSO_idx, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Index Table TRANSFERT_DIAG_ASSO_NON_VALO_VALO_RET -CreateTableSejoursNonValo- DbName : TransfertDb");
                        result = false;
                    }
                    if (new SqliteCommand(queryTraSejours, client).ExecuteNonQuery() <= 0)
                    {
                        logger.LogDebug($"Error while trying Table TRANSFERT_SEJOUR_VALO_NON_VALO_RET / TRANSFERT_DIAG_ASSO_NON_VALO_VALO_RET to delete DATA -CreateTableSejours- DbName : TransfertDb");
                        result = false;
                    }

                    client.Close();
                    result = true;
                }
            }
            catch (Exception ex)
            {
                logger.LogDebug($"Error while trying Connection TransfertDb CreateTableSejours -CreateTableSejoursNonValo- DbName : Transfert.db || Error : {ex}");
                result = false;
            }
        }

        /// <summary>
        ///     Fonction import des données des sejours RSA / TRA / STA conforme EPMSI
        /// </summary>
        /// <param name="fileRsa">Nom en entrée du fichier RSA</param>
        /// <param name="fileTra">Nom en entrée du fichier TRA</param>
        /// <param name="fileSta">Nom en entrée du fichier STA</param>
        public async Task InsertSejours(string fileRsa, string fileTra, string fileSta)
        {
            // Pooling=False keeps no pooled connection alive after the bulk copy, so the
            // Transfert.db file is not held between steps.
            var bulkCopy = new SqliteBulkCopy($"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Transfert.db") + "; " + "Password=" + tempDir + ";Pooling=False;");
            // The RSA file is read with '|' as separator. This runs before any File.Exists check,
            // so unlike the TRA and STA files it is expected to exist.
            var transfertSejour = bulkCopy.GetListFromCSVFile<DataInValo>(fileRsa, '|');

            if (transfertSejour.Any() && transfertSejour.Count > 0)
            {
                // VALUES is positional, with thirty parameters matching the thirty columns of
                // TRANSFERT_SEJOUR_VALO in order. For example, @nbhnm_ghs fills H_NUIT_WE and
                // @cof_cod_38 fills SECTEUR.
                bulkCopy.DestinationQuery = $"INSERT INTO TRANSFERT_SEJOUR_VALO VALUES( " +
                                            $"@UfProvenance, " +
                                            $"@ModeEntreeDestination, " +
                                            $"@Sex, " +
                                            $"@Year, " +
                                            $"@TypeHebergement, " +
                                            $"@DepartementGeo, " +
                                            $"@DepartementRes, " +
                                            $"@ProcDp, " +
                                            $"@NbrSeances, " +
                                            $"@NbrRUM, " +
                                            $"@NbrSejours, " +
                                            $"@SejourSeances, " +
                                            $"@NbrSeancesType, " +
                                            $"@NbrSejoursDp, " +
                                            $"@NbrSejoursEh, " +
                                            $"@nbhnm_ghs, " +
                                            $"@ghs_codfx_55, " +
                                            $"@nbjswe_ghs, " +
                                            $"@ghs_codfx_56, " +
                                            $"@Dp, " +
                                            $"@NumSejour, " +
                                            $"@CodeDiag, " +
                                            $"@CodeDiagRang1, " +
                                            $"@CodeDiagSup, " +
                                            $"@JournUhcd, " +
                                            $"@cof_cod_38, " +
                                            $"@cof_cod_28, " +
                                            $"@cof_cod_34, " +
                                            $"@cof_cod_11, " +
                                            $"@Origine_RQDS)";
                bulkCopy.Execute(transfertSejour);
            }

            // Table des diagnostics associés
            if (File.Exists(fileTra))
            {
                // File.Exists(null) returns false, so callers that pass null, such as InsertValo,
                // skip this block.
                bulkCopy.DestinationQuery = $"INSERT INTO TRANSFERT_DIAG_ASSO_VALO VALUES( @diag_asso_das, @fax_rangdas_num, @journuhcd)";

                var transfertDiagAsso = bulkCopy.GetListFromCSVFile<DataInValo>(fileTra, '|');

                if (transfertDiagAsso.Any() && transfertDiagAsso.Count > 0)
                {
                    bulkCopy.Execute(transfertDiagAsso);
                }
            }

            // Table des séances STA
            if (File.Exists(fileSta))
            {
                // Updates rows already inserted above. A STA line whose stas_num_nas matches no
                // CODE_SEJOUR changes nothing, and several stays sharing a code all receive the
                // same values.
                bulkCopy.DestinationQuery = $"UPDATE TRANSFERT_SEJOUR_VALO set" +
                                            $" SECTEUR = @stas_cfref_sec," +
                                            $" TECH_AMBU = @stas_cfref_tam" +
                                            $" WHERE CODE_SEJOUR = @stas_num_nas;";


                var transfertSTA = bulkCopy.GetListFromCSVFile<DataInValo>(fileSta, '|');
                if (transfertSTA.Any() && transfertSTA.Count > 0)
                {
                    bulkCopy.Execute(transfertSTA);
                }
            }
        }

        /// <summary>
        ///     Fonction d'import des données des sejours RSA / TRA / STA conforme EPMSI pour les fichiers Lamda
        /// </summary>
        /// <param name="fileRsa">Nom en entrée du fichier RSA</param>
        /// <param name="fileTra">Nom en entrée du fichier TRA</param>
        /// <param name="fileSta">Nom en entrée du fichier STA</param>
        public async Task InsertSejoursLamda(string fileRsa, string fileTra, string fileSta)
        {
            // Same three-step load as InsertSejours (RSA insert, optional TRA insert, optional STA
            // update), aimed at the Lamda _OFF_ tables.
            var bulkCopy = new SqliteBulkCopy($"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Transfert.db") + "; " + "Password=" + tempDir + ";Pooling=False;");
            var transfertSejour = bulkCopy.GetListFromCSVFile<DataInValo>(fileRsa, '|');

            if (transfertSejour.Any() && transfertSejour.Count > 0)
            {
                bulkCopy.DestinationQuery = $"INSERT INTO TRANSFERT_SEJOUR_OFF_VALO VALUES( " +
                                            $"@UfProvenance, " +
                                            $"@ModeEntreeDestination, " +
                                            $"@Sex, " +
                                            $"@Year, " +
                                            $"@TypeHebergement, " +
                                            $"@DepartementGeo, " +
                                            $"@DepartementRes, " +
                                            $"@ProcDp, " +
                                            $"@NbrSeances, " +
                                            $"@NbrRUM, " +
                                            $"@NbrSejours, " +
                                            $"@SejourSeances, " +
                                            $"@NbrSeancesType, " +
                                            $"@NbrSejoursDp, " +
                                            $"@NbrSejoursEh, " +
                                            $"@nbhnm_ghs, " +
                                            $"@ghs_codfx_55, " +
                                            $"@nbjswe_ghs, " +
                                            $"@ghs_codfx_56, " +
                                            $"@Dp, " +
                                            $"@NumSejour, " +
                                            $"@CodeDiag, " +
                                            $"@CodeDiagRang1, " +
                                            $"@CodeDiagSup, " +
                                            $"@JournUhcd, " +
                                            $"@cof_cod_38, " +
                                            $"@cof_cod_28, " +
                                            $"@cof_cod_34, " +
                                            $"@cof_cod_11, " +
                                            $"@Origine_RQDS)";
                bulkCopy.Execute(transfertSejour);
            }

            // Table des diagnostics associés
            if (File.Exists(fileTra))
            {
                // The diagnosis rows go to TRANSFERT_DIAG_ASSO_OFF_VALO, not to the VALO table, so
                // the two stay sets keep separate diagnosis lists.
                bulkCopy.DestinationQuery = $"INSERT INTO TRANSFERT_DIAG_ASSO_OFF_VALO VALUES( @diag_asso_das, @fax_rangdas_num, @journuhcd)";

                var transfertDiagAsso = bulkCopy.GetListFromCSVFile<DataInValo>(fileTra, '|');
                if (transfertDiagAsso.Any() && transfertDiagAsso.Count > 0)
                {
                    bulkCopy.Execute(transfertDiagAsso);
                }
            }

            // Table des séances STA
            if (File.Exists(fileSta))
            {
                // It must follow the RSA insert into TRANSFERT_SEJOUR_OFF_VALO, because it updates
                // those rows by CODE_SEJOUR.
                bulkCopy.DestinationQuery = $"UPDATE TRANSFERT_SEJOUR_OFF_VALO set" +
                                            $" SECTEUR = @stas_cfref_sec," +
                                            $" TECH_AMBU = @stas_cfref_tam" +
                                            $" WHERE CODE_SEJOUR = @stas_num_nas;";


                var transfertSTA = bulkCopy.GetListFromCSVFile<DataInValo>(fileSta, '|');
                if (transfertSTA.Any() && transfertSTA.Count > 0)
                {
                    bulkCopy.Execute(transfertSTA);
                }
            }
        }

        /// <summary>
        ///     Fonction d'import des données d'ACE
        /// </summary>
        /// <param name="fileAce">Nom en entrée du fichier ACE</param>
        /// <param name="fileCorresp">Nom en entrée du fichier Correspondance ACE</param>
        public async Task InsertAce(string fileAce, string fileCorresp)
        {
            // Only the correspondence file is loaded into Ace.db; nothing inserts from fileAce
            // here.
            var bulkCopy = new SqliteBulkCopy($"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Ace.db") + "; " + "Password=" + tempDir + ";Pooling=False;");

            // Table de corresp ACE
            if (File.Exists(fileCorresp))
            {
                // VALUES is positional, so @skf_dateentree is stored in the NAS column and
                // @skf_cod_correspondance in skf_cod_correspondance.
                bulkCopy.DestinationQuery = $"INSERT INTO ACE_CORRESP_RET VALUES(@skf_dateentree, @skf_cod_correspondance)";
                // This call passes no separator, unlike the '|' used for the other files. The file
                // is read only after File.Exists confirms it is there.
                var aceInCorresp = bulkCopy.GetListFromCSVFile<DataAceCorresp>(fileCorresp);
                bulkCopy.Execute(aceInCorresp);
            }
        }

        /// <summary>
        ///     Fonction d'import des données dans la table ValoQualité
        /// </summary>
        /// <param name="fileValo">Nom en entrée du fichier</param>
        /// <param name="fileTra">Nom en entrée du fichier TRA</param>
        /// <param name="fileSta">Nom en entrée du fichier STA</param>
        public async Task InsertQualite(string fileValo, string fileTra, string fileSta)
        {
            var bulkCopy = new SqliteBulkCopy($"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Qualite.db") + "; " + "Password=" + tempDir + ";Pooling=False;");

            // Table de resultat Valo Qualite
            if (File.Exists(fileValo))
            {
                // Each record stores only its stas_num_nas value, as NAS in the Qualite table.
                bulkCopy.DestinationQuery = $"INSERT INTO Qualite VALUES(@stas_num_nas)";
                var valoQualiteIn = bulkCopy.GetListFromCSVFile<DataQualityIn>(fileValo, '|', false, true);
                bulkCopy.Execute(valoQualiteIn);
            }
        }

        /// <summary>
        ///     Fonction d'import des diagnostics associés TRA
        /// </summary>
        /// <param name="fileTra">Nom en entrée du fichier TRA</param>
        public async Task InsertTra(string fileTra)
        {
            // Standalone TRA load into TRANSFERT_DIAG_ASSO_VALO. The file is skipped when absent,
            // and nothing is inserted when it has no rows.
            var bulkCopy = new SqliteBulkCopy($"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Transfert.db") + "; " + "Password=" + tempDir + ";Pooling=False;");

            // Table des diagnostics associés
            if (File.Exists(fileTra))
            {
                bulkCopy.DestinationQuery = $"INSERT INTO TRANSFERT_DIAG_ASSO_VALO VALUES( @diag_asso_das, @fax_rangdas_num, @journuhcd)";

                var transfertDiagAsso = bulkCopy.GetListFromCSVFile<DataInValo>(fileTra, '|');
                if (transfertDiagAsso.Any() && transfertDiagAsso.Count > 0)
                {
                    bulkCopy.Execute(transfertDiagAsso);
                }
            }
        }

        /// <summary>
        ///     Fonction d'import des séances STA
        /// </summary>
        /// <param name="fileSta">Nom en entrée du fichier STA</param>
        public async Task InsertSta(string fileSta)
        {
            // Standalone STA load, matching the last step of InsertSejours. It sets SECTEUR and
            // TECH_AMBU on TRANSFERT_SEJOUR_VALO rows whose CODE_SEJOUR matches.
            var bulkCopy = new SqliteBulkCopy($"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Transfert.db") + "; " + "Password=" + tempDir + ";Pooling=False;");

            // Table des séances STA
            if (File.Exists(fileSta))
            {
                bulkCopy.DestinationQuery = $"UPDATE TRANSFERT_SEJOUR_VALO set" +
                                            $" SECTEUR = @stas_cfref_sec," +
                                            $" TECH_AMBU = @stas_cfref_tam" +
                                            $" WHERE CODE_SEJOUR = @stas_num_nas;";

                var transfertSTA = bulkCopy.GetListFromCSVFile<DataInValo>(fileSta, '|');
                if (transfertSTA.Any() && transfertSTA.Count > 0)
                {
                    bulkCopy.Execute(transfertSTA);
                }
            }
        }

        /// <summary>
        ///     Fonction d'import des séjours RSA valorisés
        /// </summary>
        /// <param name="fileRsa">Nom en entrée du fichier RSA</param>
        /// <param name="isLamda">Indique s'il s'agit de séjours Lamda</param>
        public async Task InsertValo(string fileRsa, bool isLamda)
        {
            // Chooses the target table set. Both calls pass null TRA and STA paths, so only the
            // RSA file is loaded.
            if (isLamda)
            {
                await this.InsertSejoursLamda(fileRsa, null, null);
            }
            else
            {
                await this.InsertSejours(fileRsa, null, null);
            }
        }

        /// <summary>
        ///     Fonction d'import des données EPMSI Locales
        /// </summary>
        public async Task InsertEpmsiLocal()
        {
            // tentative de chargement u fichier epmsi en local
            string FileRsa = Path.Combine(tempDirSauvegarde, "PMSI", "Temp", "RSA.txt");
            // Local EPMSI inputs under PMSI/Temp. The RSA file must exist for anything to load.
            string FileTra = Path.Combine(tempDirSauvegarde, "PMSI", "Temp", "TRA.txt");
            string FileSta = Path.Combine(tempDirSauvegarde, "PMSI", "Temp", "STA.txt");

            if (File.Exists(FileRsa))
            {
                await this.InsertSejours(FileRsa, FileTra, FileSta);
                // The same RSA file is also loaded as the quality source, so every stay read there
                // gets a NAS row in Qualite.
                await this.InsertValoQualite(FileRsa);
            }

            return;
        }

        /// <summary>
        ///     Fonction d'import des données EPMSI du PMSI
        /// </summary>
        public async Task InsertEpmsiPmsi()
        {
            // Same load as InsertEpmsiLocal, but it reads from the Tmp folder that also holds the
            // SQLite files.
            string FileRsa = Path.Combine(tempDirSauvegarde, "Tmp", "RSA.txt");
            string FileTra = Path.Combine(tempDirSauvegarde, "Tmp", "TRA.txt");
            string FileSta = Path.Combine(tempDirSauvegarde, "Tmp", "STA.txt");
            if (File.Exists(FileRsa))
            {
                await this.InsertSejours(FileRsa, FileTra, FileSta);
            }

            // Table de resultat Valo Qualite
            string FileValo = Path.Combine(tempDirSauvegarde, "Tmp", "RSA.txt");
            // FileValo is the same path as FileRsa, so the quality table is filled from the RSA
            // file.
            if (File.Exists(FileValo))
            {
                await this.InsertValoQualite(FileValo);
            }

            return;
        }

        /// <summary>
        ///     Fonction d'import des données d'ACE à partir du serveur
        /// </summary>
        /// <param name="fileCorresp">Nom en entrée du fichier Correspondance ACE</param>
        public async Task InsertCorresp(string fileCorresp)
        {
            // Chargement dans local DB
            await this.InsertAce(null, fileCorresp);

            return;
        }

        /// <summary>
        ///     Fonction d'import des données STA EPMSI à partir du serveur
        /// </summary>
        /// <param name="fileValo">Nom en entrée du fichier</param>
        public async Task InsertValoQualite(string fileValo)
        {
            // Chargement dans local DB
            await this.InsertQualite(fileValo, null, null);

            // Delegates to InsertQualite with null TRA and STA paths; only fileValo is read.
            return;
        }

        /// <summary>
        ///     Fonction d'import des données des sejours non valo
        /// </summary>
        /// <param name="fileRsa">Nom en entrée du fichier RSA</param>
        /// <param name="fileTra">Nom en entrée du fichier TRA</param>
        /// <param name="fileSta">Nom en entrée du fichier STA</param>
        public async Task InsertSejoursNonValo(string fileRsa, string fileTra, string fileSta)
        {
            // Loads non-valued stays into the NON_VALO_RET tables. The RSA file is read without an
            // existence check, while TRA is loaded only when its file exists.
            var bulkCopy = new SqliteBulkCopy($"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Transfert.db") + "; " + "Password=" + tempDir + ";Pooling=False;");
            var transfertSejour = bulkCopy.GetListFromCSVFile<DataInValo>(fileRsa, '|');

            if (transfertSejour.Any() && transfertSejour.Count > 0)
            {
                // Twenty positional parameters matching the NON_VALO_RET table order. For example,
                // @ProcDp fills DP, @cof_cod_38 fills SECTEUR and @status fills STATUT.
                bulkCopy.DestinationQuery = $"INSERT INTO  TRANSFERT_SEJOUR_VALO_NON_VALO_RET VALUES( " +
                                            $"@nas, " +
                                            $"@ipp, " +
                                            $"@UfProvenance, " +
                                            $"@ModeEntreeDestination, " +
                                            $"@Sex, " +
                                            $"@Year, " +
                                            $"@TypeHebergement, " +
                                            $"@ProcDp, " +
                                            $"@DepartementGeo, " +
                                            $"@DepartementRes, " +
                                            $"@NumSejour, " +
                                            $"@CodeDiag, " +
                                            $"@CodeDiagRang1, " +
                                            $"@CodeDiagSup, " +
                                            $"@eht, " +
                                            $"@ebmt, " +
                                            $"@JournUhcd, " +
                                            $"@cof_cod_38, " +
                                            $"@cof_cod_28, " +
                                            $"@status)";
                bulkCopy.Execute(transfertSejour);
            }

            // Table des diagnostics associés
            if (File.Exists(fileTra))
            {
                // Unlike the VALO diagnosis table, each row here carries the stay NAS, a sector
                // from @cof_cod_33 and a status.
                bulkCopy.DestinationQuery = $"INSERT INTO TRANSFERT_DIAG_ASSO_NON_VALO_VALO_RET VALUES( " +
                        $"@diag_asso_das, " +
                        $"@fax_nas_num, " +
                        $"@fax_rangdas_num, " +
                        $"@journuhcd, " +
                        $"@cof_cod_33, " +
                        $"@status)";

                var transfertDiagAsso = bulkCopy.GetListFromCSVFile<DataInValo>(fileTra, '|');

                if (transfertDiagAsso.Any() && transfertDiagAsso.Count > 0)
                {
                    bulkCopy.Execute(transfertDiagAsso);
                }
            }
        }

        /// <summary>
        ///     Fonction d'import des séjours non valorisés à partir du serveur
        /// </summary>
        /// <param name="fileValo">Nom en entrée du fichier</param>
        public async Task InsertValoSejoursNonValo(string fileValo)
        {
            // Chargement dans local DB
            await this.InsertSejoursNonValo(fileValo, null, null);

            // Passes null TRA and STA paths, so only stay rows are loaded and the diagnosis table
            // stays empty.
            return;
        }

        /// <summary>
        ///     Fonction d'exportation des données des séjours VALO
        /// </summary>
        /// <param name="finess">Finess de l'export</param>
        /// <param name="ValoFileName">Nom en sortie du fichier Valo</param>
        /// <param name="ResultFileName">Nom du fichier résultat</param>
        public async Task ExportSejours(string finess, string ValoFileName, string ResultFileName)
        {
            // Exports valued stays, marked STATUT 'C', from Transfert.db. Ace.db and Qualite.db
            // are attached to the same connection so that one SELECT can join all three. The
            // result is turned into a DataTable and written under ValoFileName.
            var dbPath_transfert = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Transfert.db") + "; " + "Password=" + tempDir + ";";

            var dbPath_ace = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Ace.db") + "; " + "Password=" + tempDir + ";";

            var dbPath_qualite = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Qualite.db") + "; " + "Password=" + tempDir + ";";

            var connect = new SqliteConnection(dbPath_transfert);
            try
            {

                // LEFT JOINs keep every stay. A stay whose code matches two ACE_CORRESP_RET rows
                // appears twice, once per correspondence. QUALITE is 1 when the stay code is
                // present in Qualite and 0 otherwise.
                var query = $"ATTACH DATABASE '{new SqliteConnectionStringBuilder(dbPath_ace).DataSource}' AS AceDb; " +
                            $"ATTACH DATABASE '{new SqliteConnectionStringBuilder(dbPath_qualite).DataSource}' AS QualiteDb; " +
                            $"SELECT t.*, acecorr.skf_cod_correspondance, LPAD('0', 13 - LENGTH(@finess), '0')|| @finess as FINESS_GEO, 'C' as STATUT, null as STATUT_SEJOUR, 0 as NBACTES, 0 as NBACTESPRA, 0 as NBACTESPLATEAU, 0 as NBACTESMR, " +
                            $"@finess as FINESS_LOC_VALO, @finess as FINESS_LOC_TRAITEMENT, 0 as VALIDITE,  case when b.NAS is not null then 1 else 0 end as QUALITE FROM TRANSFERT_SEJOUR_VALO as t  " +
                            $"LEFT JOIN AceDb.ACE_CORRESP_RET AS acecorr ON t.CODE_SEJOUR = acecorr.NAS " +
                            $"LEFT JOIN QualiteDb.Qualite as b on t.CODE_SEJOUR= b.NAS ";

                var command = new SqliteCommand(query, connect);
                // A null finess is bound as DBNull, so the FINESS columns come out as NULL.
                command.Parameters.AddWithValue("@finess", (object)finess ?? DBNull.Value);
                // The connection opens after the command is built. The ATTACH statements run
                // inside the same command text as the SELECT.
                connect.Open();

                // Exécuter une requête SQL
                var results = await command.ExecuteReaderAsync();

                // Récupérer les résultats sous forme de DataTable
                var data = ConvertToDataTable(results);

                // Écriture du fichier csv
                var resultWriteinCsvFile = await WriteinCsvFile(data, '|', ValoFileName, false, true);
            }
            finally
            {
                // Closing in finally releases the connection even when the query or the file write
                // throws. The exception itself still reaches the caller.
                connect.Close();
            }
        }

        /// <summary>
        ///     Fonction d'exportation des données VALO avec LAMDA
        /// </summary>
        /// <param name="finess">Finess de l'export</param>
        /// <param name="ValoFileName">Nom en sortie du fichier Valo</param>
        /// <param name="ResultFileName">Nom du fichier résultat</param>
        public async Task ExportSejoursLamda(string finess, string ValoFileName, string ResultFileName)
        {
            // Same query as ExportSejours, but it reads TRANSFERT_SEJOUR_OFF_VALO and marks rows
            // STATUT 'L'. It writes under the same ValoFileName the caller passes, so its rows
            // follow the valued ones in the same columns.
            var dbPath_transfert = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Transfert.db") + "; " + "Password=" + tempDir + ";";

            var dbPath_ace = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Ace.db") + "; " + "Password=" + tempDir + ";";

            var dbPath_qualite = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Qualite.db") + "; " + "Password=" + tempDir + ";";

            // This connection gets the Ace and Qualite attachments only for the lifetime of this
            // call; nothing is detached explicitly before Close.
            var connect = new SqliteConnection(dbPath_transfert);

            try
            {
                var query = $"ATTACH DATABASE '{new SqliteConnectionStringBuilder(dbPath_ace).DataSource}' AS AceDb; " +
                            $"ATTACH DATABASE '{new SqliteConnectionStringBuilder(dbPath_qualite).DataSource}' AS QualiteDb; " +
                            $"SELECT t.*, acecorr.skf_cod_correspondance, LPAD('0', 13 - LENGTH(@finess), '0')|| @finess as FINESS_GEO, 'L' as STATUT, null as STATUT_SEJOUR, 0 as NBACTES, 0 as NBACTESPRA, 0 as NBACTESPLATEAU, 0 as NBACTESMR, " +
                            $"@finess as FINESS_LOC_VALO, @finess as FINESS_LOC_TRAITEMENT, 0 as VALIDITE,  case when b.NAS is not null then 1 else 0 end as QUALITE FROM TRANSFERT_SEJOUR_OFF_VALO as t " +
                            $"LEFT JOIN AceDb.ACE_CORRESP_RET AS acecorr ON t.CODE_SEJOUR = acecorr.NAS " +
                            $"LEFT JOIN QualiteDb.Qualite as b on t.CODE_SEJOUR= b.NAS ";

                var command = new SqliteCommand(query, connect);
                command.Parameters.AddWithValue("@finess", (object)finess ?? DBNull.Value);
                connect.Open();

                // Exécuter une requête SQL
                var results = await command.ExecuteReaderAsync();

                // Récupérer les résultats sous forme de DataTable
                var data = ConvertToDataTable(results);

                // Écriture du fichier csv
                var resultWriteinCsvFile = await WriteinCsvFile(data, '|', ValoFileName, false, true);
            }
            finally
            {
                connect.Close();
            }
        }

        /// <summary>
        ///     Fonction d'exportation des données d'ACE
        /// </summary>
        /// <param name="finess">Finess de l'export</param>
        /// <param name="ValoFileName">Nom en sortie du fichier Valo</param>
        /// <param name="ResultFileName">Nom du fichier résultat</param>
        public async Task ExportAce(string finess, string ValoFileName, string ResultFileName)
        {
            // Builds a query string instead of a parameterised command and lets WriteinCsvFile run
            // it, so the finess value is inserted as text into the SQL.
            var dbPath_ace = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Ace.db") + "; " + "Password=" + tempDir + ";";
            // Doubling single quotes keeps the value inside its SQL literal: "A'B" becomes 'A''B'.
            // A null finess gives an empty literal ''.
            var safeFiness = finess?.Replace("'", "''");
            // The ACE database file is attached once, then two SELECTs are sent in one batch. The
            // first exports correspondences with the columns swapped under each other's names
            // (skf_cod_correspondance as skf_dateentree, NAS as skf_cod_correspondance). The
            // second exports ACE results, the stay code as skf_idenregtraite.
            var query = $"ATTACH DATABASE '{new SqliteConnectionStringBuilder(dbPath_ace).DataSource}' AS AceDb; " +
                        $"SELECT skf_cod_correspondance as skf_dateentree, NAS as skf_cod_correspondance, '{safeFiness}' as FINESS_GEO,'{safeFiness}' as FINESS_LOC_VALO,'{safeFiness}' as FINESS_LOC_TRAITEMENT FROM ACE_CORRESP_RET; " +
                        $"SELECT CODE_SEJOUR as skf_idenregtraite, '{safeFiness}' as FINESS_GEO,'{safeFiness}' as FINESS_LOC_VALO,'{safeFiness}' as FINESS_LOC_TRAITEMENT, skf_cod_correspondance as skf_cod_correspondance FROM ACE_VALO_RESULTAT;";

            // Écriture du fichier CSV pour tout les séjours
            var resultWriteinCsvFile = await WriteinCsvFile(query, '|', ValoFileName, false, true);
        }

        /// <summary>
        ///     Fonction d'exportation des données Qualité
        /// </summary>
        /// <param name="finess">FINESS</param>
        /// <param name="ValoFileName">Nom en sortie du fichier Valo</param>
        /// <param name="ResultFileName">Nom du fichier résultat</param>
        public async Task ExportQualite(string finess, string ValoFileName, string ResultFileName)
        {
            // Exports one row per NAS in the Qualite table, with the finess repeated in three
            // FINESS columns. Like ExportAce, it passes the finess into the query text rather than
            // as a parameter.
            string dbPath_qualite = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Qualite.db") + "; " + "Password=" + tempDir + ";";
            // Quotes are doubled so a finess containing an apostrophe stays within its SQL string
            // literal.
            var safeFiness = finess?.Replace("'", "''");
            var query = $"ATTACH DATABASE '{new SqliteConnectionStringBuilder(dbPath_qualite).DataSource}' AS QualiteDb; " +
            $"SELECT '{safeFiness}' as FINESS_GEO,NAS as NAS, '{safeFiness}' as FINESS_LOC_VALO,'{safeFiness}' as FINESS_LOC_TRAITEMENT FROM Qualite;";

            // Écriture du fichier CSV pour tout les séjours
            await WriteinCsvFile(query, '|', ValoFileName, false, true);
        }

        /// <summary>
        ///     Fonction d'exportation des données des séjours non valo
        /// </summary>
        /// <param name="finess">FINESS</param>
        /// <param name="ValoFileName">Nom en sortie du fichier Valo</param>
        /// <param name="ResultFileName">Nom du fichier résultat</param>
        public async Task ExportSejoursNonValo(string finess, string ValoFileName, string ResultFileName)
        {
            // Only TRANSFERT_SEJOUR_VALO_NON_VALO_RET is read, so no ATTACH is needed. The SELECT
            // outputs CODE_SEJOUR three times, as NUM_SEJOUR, CODE_SEJOUR and NUM_SEJOUR_RET, and
            // adds a NULL Origine_RQDS column.
            var dbPath_transfert = @"Data Source=" + Path.Combine(tempDirSauvegarde, "Tmp", "Transfert.db") + "; " + "Password=" + tempDir + ";";
            var connect = new SqliteConnection(dbPath_transfert);

            try
            {
                // The column aliases and their order set the header and layout of the non-valued
                // file. EHT is taken from the only table in the FROM clause, the same as the
                // t.-prefixed columns.
                var query = $"SELECT t.NAS, t.IPP, t.UF_PROVENANCE, t.MODE_ENTREE_DESTINATION, t.SEXE, t.ANNEE, t.TYPE_HEBERGEMENT, t.DP, t.DEPARTEMENT_GEO, t.DEPARTEMENT_RES, LPAD('0', 13 - LENGTH(@finess), '0')|| @finess as FINESS_GEO, @finess as FINESS_LOC_VALO, @finess as FINESS_LOC_TRAITEMENT, " +
                            $"  t.CODE_SEJOUR as NUM_SEJOUR, t.CODE_SEJOUR, t.CODE_DP, t.CODE_DA, EHT, t.EBMT, t.JOURNEE_UHCD, t.SECTEUR, t.TECH_AMBU, null as Origine_RQDS,t.CODE_SEJOUR as NUM_SEJOUR_RET, t.STATUT from TRANSFERT_SEJOUR_VALO_NON_VALO_RET as t";

                var command = new SqliteCommand(query, connect);
                // @finess fills FINESS_GEO, FINESS_LOC_VALO and FINESS_LOC_TRAITEMENT; a null
                // value is bound as DBNull, so those columns export as NULL.
                command.Parameters.AddWithValue("@finess", (object)finess ?? DBNull.Value);
                connect.Open();

                // Exécuter une requête SQL
                var results = await command.ExecuteReaderAsync();

                // Récupérer les résultats sous forme de DataTable
                var data = ConvertToDataTable(results);

                // Écriture du fichier csv
                var resultWriteinCsvFile = await WriteinCsvFile(data, '|', ValoFileName);
            }
            finally
            {
                // The connection is closed even when reading or writing throws, and the exception
                // still propagates to ProcessVisualValoGet's catch.
                connect.Close();
            }
        }
    }
}

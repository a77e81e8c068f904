/*
 * Runs the valuation-visual pipeline for one period: it looks up the transmission id, prepares
 * temporary folders keyed by that id, downloads and unpacks the valuation zip, moves the expected
 * .db file to the folder root, saves files, then creates, imports and exports the database. The
 * steps share the local checkDownload flag and the instance fields tempDir and tempDirSauvegarde,
 * which the helper calls read. Each step runs only if every earlier one succeeded, so their order
 * is fixed. Failures become a 400 ApiResponse with a step message, uncaught exceptions return
 * null, and the finally block deletes tempDir whenever it exists.
 */
using System.Net;
using ApiVisualValoMcoDgf.Models.Customized;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using IO.Swagger.Models;
using Newtonsoft.Json;

namespace ApiVisualValoMcoDgf.Services
{
    /// <summary>
    /// Service fournisseur des fonctions de gestion DruidesEPmsi
    /// </summary>
    public partial class DruidesEPmsi
    {
        /// <summary>
        /// Permet de faire une soumission de la 
        /// visual de valo et retourne l'idTransmission.
        /// </summary>
        /// <param name="year"></param>
        /// <param name="period"></param>    
        /// <param name="finess"></param>
        /// <param name="type"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="fileTypeValo"></param>
        /// <param name="repSauvegarde"></param>
        /// <param name="resfile"></param>
        /// <returns></returns>
        public async Task<ApiResponse> RunVisuVal(int year, int period, string finess, string type, string username, string password, string fileTypeValo, string repSauvegarde, string resfile)
        {
            try
            {
                //Identifiant de la transmission
                string idTransmissiondruidesEPmsi             = string.Empty;
                //Chemin temporaire pour DruidesEPmsi d souvegarde
                string pathDruidesEPmsiBaseSauvegarde                  = string.Empty; 
                //Valider le téléchargement
                bool checkDownload                            = true;
                //DruidesEPmsi Information
                ApiResponse apiResponse                       = new ApiResponse();
                // Every failing step below sets Code to 400 again along with its own message, so
                // only Message tells the steps apart.
                apiResponse.Code                              = 400;
                apiResponse.Message                           = "Erreur de l'API TrakCare GetVisuValoMCO";
                try
                {
                    //
                    // RECUPERATION de l'id de la transmission
                    //
                    //le dernier id de la meme transmission Epmsi pour le chainage
                    idTransmissiondruidesEPmsi           = await GetTransmissionId(year, period, finess, type, username, password).ConfigureAwait(false);
                    // Both null and empty count as a missing id. With checkDownload false, every
                    // later block is skipped and no folder is created, so tempDir keeps whatever
                    // value an earlier call on this instance left for the finally block.
                    if(idTransmissiondruidesEPmsi == string.Empty || idTransmissiondruidesEPmsi == null)
                    {
                        checkDownload                    = false;
                        apiResponse.Code                 = 400;
                        apiResponse.Message              = $"Erreur DruidesEPmsi le Numero de Transmission du {period} {year} n'existe pas";
                    }
                    //
                    // Créer les dossiers nécessaire
                    //
                    //Chemin Visual Impact - Valo
                    if(checkDownload)
                    {
                        // The folder is keyed by the transmission id, e.g. id 1234 gives
                        // <temp>/DruidesEPmsi/Imp_Val/1234. Deleting any existing copy first keeps
                        // leftovers of an earlier run with the same id out of the .db search
                        // below.
                        this.tempDir            = Path.Combine(Path.GetTempPath(), "DruidesEPmsi", "Imp_Val", idTransmissiondruidesEPmsi);
                        if (Directory.Exists(this.tempDir))
                        {
                            // Si le dossier existe on le supprime avec tout ses liens
                            Directory.Delete(this.tempDir, true);
                        }
                        Directory.CreateDirectory(this.tempDir);
                        // setup the directory for db file
                        this.tempDirSauvegarde             = this.tempDir + "DataImp_Val";
                        // tempDirSauvegarde is built by plain string concatenation with no
                        // separator, so for id 1234 it is
                        // <temp>/DruidesEPmsi/Imp_Val/1234DataImp_Val, a sibling of tempDir rather
                        // than a subfolder. It too is emptied by delete-and-recreate.
                        if (Directory.Exists(this.tempDirSauvegarde))
                        {
                            // Si le dossier existe on le supprime avec tout ses liens
                            Directory.Delete(this.tempDirSauvegarde, true);
                        }
                        Directory.CreateDirectory(this.tempDirSauvegarde);
                        //Chemin de la sauvegarde DruidesEPmsi
                        pathDruidesEPmsiBaseSauvegarde   = Path.Combine(this.tempDir, "Sauvegarde");
                    }
                    //
                    // Recupération des fichiers
                    //
                    //Download & Unzip files
                    if (checkDownload)
                    {
                        // The zip is requested with fileTypeValo rather than type, and a null
                        // result is treated as a failed download.
                        byte[] _zipFileData              = await GetVisuaValoZip(year, period, finess, fileTypeValo, username, password).ConfigureAwait(false);
                        string _sqlFile                  = string.Empty;
                        if (_zipFileData != null)
                        {
                            try
                            {
                                // The zip is written as a file named Sauvegarde at the root of
                                // tempDir and then extracted into tempDir itself, so the archive
                                // file sits beside its contents during the search.
                                File.WriteAllBytes(pathDruidesEPmsiBaseSauvegarde, _zipFileData);
                                ZipFile.ExtractToDirectory(pathDruidesEPmsiBaseSauvegarde, this.tempDir);
                                // Maps the valuation type to the name suffix of the .db file to
                                // find. For any other value _sqlFile stays empty and the pattern
                                // becomes *.db, which matches any .db file.
                                switch (fileTypeValo)
                                {
                                    case "MCO":
                                        _sqlFile = "ImpactValorisationMco";
                                        break;
                                    case "RSF2013MCO":
                                        _sqlFile = "StructureSanteFrancaise";
                                        break;
                                    case "HAD":
                                        _sqlFile = "ImpactValorisationHad";
                                        break;
                                    case "VALIDITER":
                                        _sqlFile = "ValiditeR";
                                        break;
                                    case "VALIDITEB":
                                        _sqlFile = "Validiteb";
                                        break;
                                }
                                // For MCO the pattern is *ImpactValorisationMco.db, searched
                                // through every subfolder of the extracted tree; only the first
                                // match returned is used.
                                var files = Directory.GetFiles(this.tempDir, $"*{_sqlFile}.db", SearchOption.AllDirectories);
                                if (files.Length != 0)
                                {
                                    string targetFile = Path.Combine(this.tempDir, Path.GetFileName(files[0]));
                                    // The file is moved to the root of tempDir unless it already
                                    // lies there, compared as full paths ignoring case. Copy then
                                    // delete acts as a move. File.Copy without overwrite throws if
                                    // a file of that name already sits at the root, which lands in
                                    // the catch below.
                                    if (!string.Equals(Path.GetFullPath(files[0]), Path.GetFullPath(targetFile), StringComparison.OrdinalIgnoreCase))
                                    {
                                        File.Copy(files[0], targetFile);
                                        File.Delete(files[0]);
                                    }
                                }
                                else
                                {
                                    // No matching database means the archive lacks the expected
                                    // content; the message names the suffix that was searched for.
                                    checkDownload       = false;
                                    apiResponse.Code    = 400;
                                    apiResponse.Message = $"Erreur DruidesEPmsi le fichier {_sqlFile} .db non trouvé";
                                }
                            }
                            catch
                            {
                                // Any exception while writing, extracting, searching or moving
                                // ends here and is reported with the same zip message as a missing
                                // download.
                                checkDownload           = false;
                                apiResponse.Code        = 400;
                                apiResponse.Message     = "Erreur DruidesEPmsi Fichier Zip";
                            }
                        }
                        else
                        {
                            checkDownload               = false;
                            apiResponse.Code            = 400;
                            apiResponse.Message         = "Erreur DruidesEPmsi Fichier Zip";
                        } 
                        //Sauvegarde
                        if (checkDownload && !(this.GetFilesSauvegarde(idTransmissiondruidesEPmsi, repSauvegarde, this.tempDirSauvegarde, type)))
                        {
                            // GetFilesSauvegarde runs synchronously and only after the zip step
                            // succeeded. It receives the original type, not fileTypeValo, plus the
                            // sibling folder tempDirSauvegarde.
                            checkDownload               = false;
                            apiResponse.Code            = 400;
                            apiResponse.Message         = "Erreur DruidesEPmsi Sauvegarde";
                        }
                    }
                    //
                    // créer la base pour le visual
                    //
                    if (checkDownload)
                    {
                        try
                        {
                            // CreateDb gets only the valuation type; a false result and a thrown
                            // exception give the same message.
                            var createDb                 = await this.CreateDb(fileTypeValo);
                            if (!createDb)
                            {
                                checkDownload            = false;
                                apiResponse.Code         = 400;
                                apiResponse.Message      = "Erreur DruidesEPmsi création Database";
                            }
                        }
                        catch
                        {
                            checkDownload                = false;
                            apiResponse.Code             = 400;
                            apiResponse.Message          = "Erreur DruidesEPmsi création Database";
                        }
                    }
                    //
                    // import dans la base pour le visual
                    //
                    if (checkDownload)
                    {
                        try
                        {
                            // ImportDb reads from both tempDir, which now holds the .db at its
                            // root, and tempDirSauvegarde, so it depends on the move and the save
                            // step having run first.
                            var importDb                 = await this.ImportDb(fileTypeValo, this.tempDir, this.tempDirSauvegarde);
                            if (!importDb)
                            {
                                checkDownload            = false;
                                apiResponse.Code         = 400;
                                apiResponse.Message      = "Erreur DruidesEPmsi import database";
                            }
                        }
                        catch
                        {
                            checkDownload                = false;
                            apiResponse.Code             = 400;
                            apiResponse.Message          = "Erreur DruidesEPmsi import database";
                        }
                    }
                    //
                    // exporte la base pour le visual
                    //
                    if (checkDownload)
                    {
                        try
                        {
                            // ExportDb is the last step and gets the period, finess, tempDir,
                            // repSauvegarde and resfile. Its result changes only Message, since
                            // Code stays 400 either way.
                            var exportDb = await this.ExportDb(year, period, finess, fileTypeValo, this.tempDir, repSauvegarde, resfile);
                            if (!exportDb)
                            {
                                checkDownload            = false;
                                apiResponse.Code         = 400;
                                apiResponse.Message      = "Erreur DruidesEPmsi export database";
                            }
                        }
                        catch
                        {
                            checkDownload                = false;
                            apiResponse.Code             = 400;
                            apiResponse.Message          = "Erreur DruidesEPmsi export database";
                        }
                    }
                    // Each step runs only while checkDownload is still true, so the response keeps
                    // the message of the first step that failed. On success Code and Message are
                    // never changed, and the response still reads 400 with the default message.
                    return apiResponse;
                }
                catch (Exception)
                {
                    // Exceptions not caught by a step's own handler, such as those from
                    // GetTransmissionId, GetVisuaValoZip or the folder setup, make the method
                    // return null instead of an ApiResponse, so callers must handle both null and
                    // a 400 response. The finally cleanup still runs and removes tempDir, but not
                    // the sibling tempDirSauvegarde.
                    return null;
                }
                finally
                {
                    // RESULTAT & Nettoyage DU DOSSIER
                    if (Directory.Exists(this.tempDir))
                    {                        
                        // Si le dossier existe on le supprime avec tout ses liens
                        Directory.Delete(this.tempDir, true);
                    }
                }
            }
            catch (Exception)
            {
                // throw; rethrows and keeps the original stack trace. Since the inner catch turns
                // every pipeline exception into null, only an exception raised by the cleanup in
                // finally, such as a failed Directory.Delete of tempDir, gets here.
                throw;
            }
        }
    }
}

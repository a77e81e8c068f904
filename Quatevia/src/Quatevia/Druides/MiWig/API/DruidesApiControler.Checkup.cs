/*
 * Packs a set of files into an archive and then runs a check-up for a caller whose identity comes
 * from Base64-encoded data. ArchfilesAsync writes one outer archive into the output directory. It
 * holds an inner zip of the given files, the origin file, and an AES-encrypted SHA-1 checksum for
 * each of those two. CheckupAsync creates that archive first and calls Checkup only if it
 * succeeded. It then turns the status into an ApiResponse, and every failure comes out as an
 * exception prefixed "Erreur check-up".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Quatevia.Security.Cryptography;
using Druides.Models;

namespace Quatevia.Druides.MiWig.API
{
    /// <summary>
    /// Class DruidesApiControler
    /// </summary>
    public sealed partial class DruidesApiControler : IDisposable
    {
        /// <summary>
        /// Archfiles
        /// </summary>
        /// <param name="archfdir"></param>
        /// <param name="files">file to include on archives</param>
        /// <param name="archfilenamepattern"></param>
        /// <param name="originefile">origine file</param>
        /// <returns>true or false</returns>
        public async Task<bool> ArchfilesAsync(string archfdir, string archfilenamepattern, List<string> files, string originefile)
        {
            // retourne true en cas de succès, false en cas d'échec
            var tempZipFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                SetupProcesses();

                // Retourne vers le répertoire de résultat.
                string archivePath = Path.Combine(archfdir, archfilenamepattern + Props_Resources.DRUIDES_EXTARCH);

                // ZipFile.Open in Create mode throws if the file already exists, so an archive
                // left from an earlier run with the same pattern is removed first.
                if (File.Exists(archivePath))
                {
                    File.Delete(archivePath);
                }

                // Archivage du résultat
                using (ZipArchive archive = ZipFile.Open(archivePath, ZipArchiveMode.Create))
                {
                    // The inner zip goes to a random temp path, and its entries are named by file
                    // name alone, so folder paths are dropped.
                    using (ZipArchive archiveTemp = ZipFile.Open(tempZipFilePath, ZipArchiveMode.Create))
                    {
                        foreach (string sfilepath in files)
                        {
                            _ = archiveTemp.CreateEntryFromFile(sfilepath, new FileInfo(sfilepath).Name, CompressionLevel.Fastest);
                        }
                    }

                    // The inner using block has already closed the temp zip, so it is complete on
                    // disk before it is read here. It is stored without compression because its
                    // content is already compressed.
                    _ = archive.CreateEntryFromFile(tempZipFilePath, archfilenamepattern + Props_Resources.DRUIDES_HASH_ARCH, CompressionLevel.NoCompression);
                    using (StreamWriter writer = new StreamWriter(archive.CreateEntry(archfilenamepattern + Props_Resources.DRUIDES_CHECKSUM_ARCH,
                        CompressionLevel.Fastest).Open()))
                    {
                        // The AES key is assigned on the SecurityUtilsQuatevia type just before
                        // each encryption, so each checksum is encrypted with DRUIDES_KEY whatever
                        // the key was set to before.
                        SecurityUtilsQuatevia.AesKeyString = Props_Resources.DRUIDES_KEY;
                        using (FileStream steam = File.OpenRead(tempZipFilePath))
                        {
                            // BitConverter.ToString renders the 20-byte SHA-1 as uppercase hex
                            // pairs joined by hyphens, 59 characters like "0A-1B-…". That text,
                            // not the raw bytes, is encrypted and written as one line.
                            writer.WriteLine(SecurityUtilsQuatevia.EncryptString_AES(BitConverter.ToString(SHA1.Create().ComputeHash(steam))));
                        }
                    }

                    // The origin file is stored as is under the pattern-based name, then gets its
                    // own checksum entry built the same way.
                    _ = archive.CreateEntryFromFile(originefile, archfilenamepattern + Props_Resources.DRUIDES_ORIGINEHASH_ARCH, CompressionLevel.NoCompression);
                    using (StreamWriter writer = new StreamWriter(archive.CreateEntry(archfilenamepattern + Props_Resources.DRUIDES_ORIGINECHECKSUM_ARCH,
                       CompressionLevel.Fastest).Open()))
                    {
                        SecurityUtilsQuatevia.AesKeyString = Props_Resources.DRUIDES_KEY;
                        using (FileStream steam = File.OpenRead(originefile))
                        {
                            writer.WriteLine(SecurityUtilsQuatevia.EncryptString_AES(BitConverter.ToString(SHA1.Create().ComputeHash(steam))));
                        }
                    }
                }

                // All work above is synchronous, so this only wraps true in a completed task.
                return await Task.FromResult<bool>(true);
            }
            catch (Exception e)
            {
                // Any failure, including a missing input file, is logged and turned into false
                // rather than thrown. A partly written archive stays at archivePath.
                logger.LogError(e.Message + Environment.NewLine + e.StackTrace);
                return false;
            }
            finally
            {
                // Runs on success and on failure, so the temp zip never outlives the call once it
                // was created.
                if (File.Exists(tempZipFilePath))
                {
                    File.Delete(tempZipFilePath);
                }
            }
        }

        /// <summary>
        /// Serveur CheckupApiControler
        /// </summary>
        /// <param name="uid">uid</param>
        /// <param name="datatype">type de données</param>
        /// <param name="jsoninfile">{$file}.dat</param>
        /// <param name="archdir">répertoire de sortie</param>
        /// <param name="originefile">our for rss_hash</param>
        /// <param name="statut">status</param>
        /// <param name="periodForM0">period of M0 for rum and rss : "2020" or 2020_01_28</param>
        /// <param name="encodeloginpwd">encoded login;|;pwd</param>
        /// <param name="crfiles">{RSS|RUM|USM},{file|null},{RSS|RUM},{file|null}</param>
        /// <param name="archfilenamepattern">NumFINESS-Horodatage-statut</param>
        /// <returns>ApiResponse</returns>
        public async Task<IO.Swagger.Models.ApiResponse> CheckupAsync(string encodeloginpwd,
            string datatype,
            string archfilenamepattern,
            string uid,
            List<string> crfiles,
            string jsoninfile,
            string originefile,
            string archdir,
            string periodForM0 = null,
            string statut = null)
        {
            try
            {
                // The archive is written before the credentials or the JSON file are read, so it
                // exists on disk even if those later steps fail.
                if (await ArchfilesAsync(archdir, archfilenamepattern, crfiles, originefile)
                    .ConfigureAwait(false))
                {
                    // The JSON file supplies the log message whose Data is passed to Checkup. The
                    // Base64 string decodes to the object giving both the Finess number and the
                    // password, which is passed as tempon.
                    Logmessage lm = Utilities.Deserialized_fromJsonfile<Logmessage>(jsoninfile);
                    FinessUserPwd seupwd = Utilities.Base64ToObject<FinessUserPwd>(encodeloginpwd);

                    // Checkup runs synchronously, and Task.FromResult only wraps its status. Its
                    // Code and Message are copied into the response.
                    var status = await Task.FromResult(
                        Checkup(seupwd.Finess,
                        lm.Data,
                        archfilenamepattern,
                        uid,
                        xmlSender: default,
                        xmlSenderId: exercice,
                        periodForM0: periodForM0,
                        statut: statut,
                        tempon: seupwd.Password))
                        .ConfigureAwait(false);

                    return await Task.FromResult(new IO.Swagger.Models.ApiResponse
                    {
                        Code = status.Code,
                        Message = status.Message
                    })
                    .ConfigureAwait(false);
                }
                else
                {
                    // This exception is caught by the catch below, so it is logged a second time
                    // and rethrown with the "Erreur check-up" prefix.
                    logger.LogError("Erreur échec de création des archives pour les fichiers {@objet}", new
                    {
                        fileszip = crfiles
                    });

                    throw new Exception("Erreur échec de création des archives");
                }
            }
            catch (Exception e)
            {
                // The log pairs the exception text with uid, period, status and archive pattern.
                // The new exception carries the original message and stack trace as plain text
                // rather than as an inner exception.
                logger.LogError(e.Message + Environment.NewLine + e.StackTrace + Environment.NewLine + "{@objet}",
                    new { uid, periodForM0, statut, archfilspattern = archfilenamepattern });

                throw new Exception("Erreur check-up " + e.Message + Environment.NewLine + e.StackTrace);
            }
        }
    }
}

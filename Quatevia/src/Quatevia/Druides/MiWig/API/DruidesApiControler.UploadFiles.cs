/*
 * Builds one output zip for a request id. It pulls several archives from a processing object
 * chosen by datatype, unpacks them into temp folders named after the request id, copies selected
 * files into the zip and deletes them. Every datatype group starts with a log archive whose
 * "_CORRESPONDING" files are left out. Most groups then add a corresponding-files archive filtered
 * by two extensions and an additional archive. Every group ends with caller-supplied reference
 * files renamed after filepattern. The fetch results and whether every reference file existed
 * decide the SUCCESS or ERROR response; any exception is logged and also turned into an ERROR
 * response, and the finally block removes leftover downloaded files.
 */
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.IO.Compression;
using IO.Swagger.Models;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.API
{
    public sealed partial class DruidesApiControler: IDisposable
    {

        /// <summary>
        /// Returns SUCCESS only when every fetch this datatype needs returned true and every path
        /// in crfiles existed. An unknown datatype matches no case, creates no output file and
        /// falls through to an ERROR response. The output is opened with FileMode.Create, so an
        /// existing file at outzipfile is replaced rather than appended to. The same temp folders
        /// are reused across stages, so the order create, fetch, extract, zip, delete files, delete
        /// folder matters within each branch.
        /// </summary>
        public async Task<ApiResponse> UploadFilesAsync(string uid, string outzipfile, System.Collections.Generic.List<string> crfiles, string filepattern, string extTra, string extUmCorresp, string datatype)
        {
            bool isOk = false;
            bool isValidTra = false;
            bool isValidUmcorrpsonding = false;
            bool isValidDif = false;
            // Starts true so that an empty crfiles list counts as valid; it only becomes false
            // when a listed path does not exist.
            bool isValidAdditionals = true;
            var tempPath = Path.GetTempPath();
            // Path.Combine receives one already-concatenated string, so each folder is the temp
            // path with uid and a suffix appended directly; with a temp path of "/tmp/" and uid
            // "42" this gives "/tmp/42tra". The names depend only on uid, so two calls with the
            // same uid running at once would share these folders.
            string tmpOutTra = Path.Combine(tempPath + uid + "tra");
            string tmpOutUmCorrespondig = Path.Combine(tempPath + uid + "umcorresponding");
            string tmpOutAdditional = Path.Combine(tempPath + uid + "additional");
            string tmpOutZip = Path.Combine(tempPath + uid + "putfiles");
            string tempOutTra = string.Empty;
            string tempOutUmCorrespondig = string.Empty;
            string tempOutZip = string.Empty;
            // These paths are declared outside the try so the finally block can see which
            // downloaded files were assigned and delete any that remain.
            string tempOutDif = string.Empty;
            string targetpath = string.Empty;
            string zipfilename = string.Empty;
            string tmpfilename = string.Empty;
            string filename = string.Empty;
            try
            {
                // Runs before the switch, ahead of any branch using the process fields that supply
                // the archives.
                SetupProcesses();
                // Datatype strings are matched exactly and case-sensitively. The groups differ in
                // which process field supplies the archives and in whether the corresponding and
                // additional stages run at all.
                switch (datatype)
                {
                    case "putall":
                    case "putbudg":
                    case "getall":
                    case "getbudg":
                        {
                            // leaveOpen is true, so disposing the ZipArchive at the end of the
                            // inner using writes the archive without closing the stream; the outer
                            // using then closes the FileStream.
                            using (var outstream = new FileStream(outzipfile, FileMode.Create))
                            {
                                using (var outzipstream = new ZipArchive(outstream, ZipArchiveMode.Create, true))
                                {
                                    // The downloaded log file is placed inside the same folder it
                                    // is then extracted into, so its path is known to the finally
                                    // block through targetpath.
                                    if (!Directory.Exists(tmpOutTra))
                                        Directory.CreateDirectory(tmpOutTra);
                                    filename = uid + "extratoollog.csv";
                                    targetpath = Path.Combine(tmpOutTra, filename);
                                    // The returned flag only feeds the final result. Extraction
                                    // and zipping run regardless of it, and an exception from a
                                    // missing or unreadable file ends in the catch block with an
                                    // ERROR response.
                                    isValidTra = await sejoursMcoProcess.GetArchBytes(uid, targetpath).ConfigureAwait(false);
                                    ExtractZipFilesInDirectory(targetpath, tmpOutTra);
                                    
                                    // Every file in the folder is deleted whether or not it was
                                    // zipped, which leaves the folder empty of files so the
                                    // non-recursive Directory.Delete below can remove it. Names
                                    // containing "_CORRESPONDING" are skipped; the test is
                                    // case-sensitive.
                                    foreach (var filetra in Directory.GetFiles(tmpOutTra))
                                    {
                                        tmpfilename = new FileInfo(filetra).Name;
                                        if (!tmpfilename.Contains("_CORRESPONDING"))
                                        {
                                            // Entries are named by bare file name, so all content
                                            // lands at the root of the output zip with no folder
                                            // structure.
                                            outzipstream.CreateEntryFromFile(filetra, tmpfilename, CompressionLevel.Fastest);
                                        }   
                                        File.Delete(filetra);
                                    }
                                    if (Directory.Exists(tmpOutTra))
                                        Directory.Delete(tmpOutTra);
                                    // Second stage: the corresponding-files archive, from which
                                    // only files whose extensions are extTra or extUmCorresp are
                                    // copied into the folder.
                                    if (!Directory.Exists(tmpOutUmCorrespondig))
                                        Directory.CreateDirectory(tmpOutUmCorrespondig);
                                    filename = uid + "umcorresponding.zip";
                                    tempOutUmCorrespondig = Path.Combine(tmpOutUmCorrespondig, filename);
                                    isValidUmcorrpsonding = await sejoursMcoProcess.GetArchInBytes(uid, tempOutUmCorrespondig).ConfigureAwait(false);
                                    // The archive path is the source and the folder is the
                                    // destination; after this call the folder holds the files
                                    // selected by extension.
                                    GetFilesWithExtensions(tempOutUmCorrespondig, tmpOutUmCorrespondig, new[] { extTra, extUmCorresp });
                                    // Every file now in the folder is zipped under its own name
                                    // and deleted, again so the folder can be removed with a
                                    // non-recursive delete.
                                    foreach (var fileumes in Directory.GetFiles(tmpOutUmCorrespondig))
                                    {
                                        tmpfilename = new FileInfo(fileumes).Name;
                                        outzipstream.CreateEntryFromFile(fileumes, tmpfilename, CompressionLevel.Fastest);
                                        File.Delete(fileumes);
                                    }
                                    if (Directory.Exists(tmpOutUmCorrespondig))
                                        Directory.Delete(tmpOutUmCorrespondig);
                                    // Third stage: the additional archive, fetched into its own
                                    // folder.
                                    if (!Directory.Exists(tmpOutAdditional))
                                        Directory.CreateDirectory(tmpOutAdditional);
                                    filename = uid + "additional.zip";
                                    tempOutDif = Path.Combine(tmpOutAdditional, filename);
                                    isValidDif = await sejoursMcoProcess.GetArchDifBytes(uid, tempOutDif).ConfigureAwait(false);
                                    // Extracts into the folder that also holds the downloaded
                                    // archive; deleting the archive right after keeps the loop
                                    // below from adding the archive itself to the output zip.
                                    ZipFile.ExtractToDirectory(tempOutDif, tmpOutAdditional);
                                    File.Delete(tempOutDif);
                                    foreach (var fileadd in Directory.GetFiles(tmpOutAdditional))
                                    {
                                        tmpfilename = new FileInfo(fileadd).Name;
                                        outzipstream.CreateEntryFromFile(fileadd, tmpfilename, CompressionLevel.Fastest);
                                        File.Delete(fileadd);
                                    }
                                    if (Directory.Exists(tmpOutAdditional))
                                        Directory.Delete(tmpOutAdditional);
                                    // Reference files come last. Names are tested in order, so
                                    // "_ARRETE" wins over "_LibellesMCO" and anything else becomes
                                    // "_Corresp". With filepattern "P", a path ending
                                    // "X_ARRETE.csv" is stored as "P_REF.csv" and "Y.csv" as
                                    // "P_Corresp.csv". Several files falling into the same case
                                    // are written under the same entry name.
                                    foreach (var filepath in crfiles)
                                    {
                                        if (File.Exists(filepath))
                                        {
                                            tmpfilename = new FileInfo(filepath).Name;
                                            if (tmpfilename.Contains("_ARRETE"))
                                            {
                                                tmpfilename = filepattern + "_REF.csv";
                                            }
                                            else if (tmpfilename.Contains("_LibellesMCO"))
                                            {
                                                tmpfilename = filepattern + "_LibellesMCO.csv";
                                            }
                                            else
                                            {
                                                tmpfilename = filepattern + "_Corresp.csv";
                                            }
                                            outzipstream.CreateEntryFromFile(filepath, tmpfilename, CompressionLevel.Fastest);
                                        }
                                        else
                                        {
                                            // A missing path stops the loop. Entries already added
                                            // stay in the zip, later paths are not added, and the
                                            // response becomes ERROR even though the zip is still
                                            // written to disk.
                                            isValidAdditionals = false;
                                            break;
                                        }
                                    }
                                }

                                // Evaluated after the inner using has finished writing the
                                // archive. All four conditions must hold.
                                isOk = isValidTra && isValidUmcorrpsonding && isValidDif && isValidAdditionals;
                            }
                            break;
                        }
                    // These types use rsfAceMcoProcess and run only the log stage and the
                    // reference files. The corresponding and additional stages are skipped, so
                    // those two flags stay false and are not part of the result.
                    case "putdip":
                    case "getdip":
                        {
                            using (var outstream = new FileStream(outzipfile, FileMode.Create))
                            {
                                using (var outzipstream = new ZipArchive(outstream, ZipArchiveMode.Create, true))
                                {
                                    if (!Directory.Exists(tmpOutTra))
                                        Directory.CreateDirectory(tmpOutTra);
                                    filename = uid + "extratoollog.csv";
                                    targetpath = Path.Combine(tmpOutTra, filename);
                                    // Same log handling as the first group: fetched to targetpath,
                                    // extracted in place, "_CORRESPONDING" files left out.
                                    isValidTra = await rsfAceMcoProcess.GetArchBytes(uid, targetpath).ConfigureAwait(false);
                                    ExtractZipFilesInDirectory(targetpath, tmpOutTra);
                                    // Every file is deleted after the check so the tra folder is
                                    // empty before it is removed.
                                    foreach (var filetra in Directory.GetFiles(tmpOutTra))
                                    {
                                        tmpfilename = new FileInfo(filetra).Name;
                                        if (!tmpfilename.Contains("_CORRESPONDING"))
                                        {
                                            outzipstream.CreateEntryFromFile(filetra, tmpfilename, CompressionLevel.Fastest);
                                        }
                                        File.Delete(filetra);
                                    }
                                    if (Directory.Exists(tmpOutTra))
                                        Directory.Delete(tmpOutTra);
                                    // Reference renaming follows the same ordered tests as the
                                    // first group, and a missing path stops the loop in the same
                                    // way.
                                    foreach (var filepath in crfiles)
                                    {
                                        if (File.Exists(filepath))
                                        {
                                            tmpfilename = new FileInfo(filepath).Name;
                                            if (tmpfilename.Contains("_ARRETE"))
                                            {
                                                tmpfilename = filepattern + "_REF.csv";
                                            }
                                            else if (tmpfilename.Contains("_LibellesMCO"))
                                            {
                                                tmpfilename = filepattern + "_LibellesMCO.csv";
                                            }
                                            else
                                            {
                                                tmpfilename = filepattern + "_Corresp.csv";
                                            }
                                            outzipstream.CreateEntryFromFile(filepath, tmpfilename, CompressionLevel.Fastest);
                                        }
                                        else
                                        {
                                            isValidAdditionals = false;
                                            break;
                                        }
                                    }
                                }
                                // Only the log fetch and the reference-file check decide the
                                // result here.
                                isOk = isValidTra && isValidAdditionals;
                            }
                            break;
                        }
                    // These types run all four stages, each fetch going through rsfOqnMcoProcess.
                    case "putoqn":
                    case "getoqn":
                        {
                            using (var outstream = new FileStream(outzipfile, FileMode.Create))
                            {
                                using (var outzipstream = new ZipArchive(outstream, ZipArchiveMode.Create, true))
                                {
                                    if (!Directory.Exists(tmpOutTra))
                                        Directory.CreateDirectory(tmpOutTra);
                                    filename = uid + "extratoollog.csv";
                                    targetpath = Path.Combine(tmpOutTra, filename);

                                    // This branch alone passes extDetailedLog, a field of the
                                    // class, as an extra argument to the log fetch.
                                    isValidTra = await rsfOqnMcoProcess.GetArchBytes(uid, targetpath, extDetailedLog).ConfigureAwait(false);
                                    ExtractZipFilesInDirectory(targetpath, tmpOutTra);
                                    foreach (var filetra in Directory.GetFiles(tmpOutTra))
                                    {
                                        tmpfilename = new FileInfo(filetra).Name;
                                        if (!tmpfilename.Contains("_CORRESPONDING"))
                                        {
                                            outzipstream.CreateEntryFromFile(filetra, tmpfilename, CompressionLevel.Fastest);
                                        }
                                        File.Delete(filetra);
                                    }
                                    if (Directory.Exists(tmpOutTra))
                                        Directory.Delete(tmpOutTra);
                                    if (!Directory.Exists(tmpOutUmCorrespondig))
                                        Directory.CreateDirectory(tmpOutUmCorrespondig);
                                    filename = uid + "umcorresponding.zip";
                                    tempOutUmCorrespondig = Path.Combine(tmpOutUmCorrespondig, filename);
                                    // Corresponding archive handling matches the first group,
                                    // filtered by the same two extensions.
                                    isValidUmcorrpsonding = await rsfOqnMcoProcess.GetArchInBytes(uid, tempOutUmCorrespondig).ConfigureAwait(false);
                                    GetFilesWithExtensions(tempOutUmCorrespondig, tmpOutUmCorrespondig, new[] { extTra, extUmCorresp });
                                    foreach (var fileumes in Directory.GetFiles(tmpOutUmCorrespondig))
                                    {
                                        tmpfilename = new FileInfo(fileumes).Name;
                                        outzipstream.CreateEntryFromFile(fileumes, tmpfilename, CompressionLevel.Fastest);
                                        File.Delete(fileumes);
                                    }
                                    if (Directory.Exists(tmpOutUmCorrespondig))
                                        Directory.Delete(tmpOutUmCorrespondig);
                                    if (!Directory.Exists(tmpOutAdditional))
                                        Directory.CreateDirectory(tmpOutAdditional);
                                    filename = uid + "additional.zip";
                                    tempOutDif = Path.Combine(tmpOutAdditional, filename);
                                    isValidDif = await rsfOqnMcoProcess.GetArchDifBytes(uid, tempOutDif).ConfigureAwait(false);
                                    // As in the first group, the additional archive is extracted
                                    // beside itself and deleted before its folder is zipped.
                                    ZipFile.ExtractToDirectory(tempOutDif, tmpOutAdditional);
                                    File.Delete(tempOutDif);
                                    foreach (var fileadd in Directory.GetFiles(tmpOutAdditional))
                                    {
                                        tmpfilename = new FileInfo(fileadd).Name;
                                        outzipstream.CreateEntryFromFile(fileadd, tmpfilename, CompressionLevel.Fastest);
                                        File.Delete(fileadd);
                                    }
                                    if (Directory.Exists(tmpOutAdditional))
                                        Directory.Delete(tmpOutAdditional);
                                    foreach (var filepath in crfiles)
                                    {
                                        if (File.Exists(filepath))
                                        {
                                            tmpfilename = new FileInfo(filepath).Name;
                                            // In this branch the second test looks for
                                            // "_Corrections". Such files are still stored as
                                            // filepattern + "_LibellesMCO.csv", and a file whose
                                            // name holds "_LibellesMCO" but not "_ARRETE" falls
                                            // through to "_Corresp.csv".
                                            if (tmpfilename.Contains("_ARRETE"))
                                            {
                                                tmpfilename = filepattern + "_REF.csv";
                                            }
                                            else if (tmpfilename.Contains("_Corrections"))
                                            {
                                                tmpfilename = filepattern + "_LibellesMCO.csv";
                                            }
                                            else
                                            {
                                                tmpfilename = filepattern + "_Corresp.csv";
                                            }
                                            outzipstream.CreateEntryFromFile(filepath, tmpfilename, CompressionLevel.Fastest);
                                        }
                                        else
                                        {
                                            isValidAdditionals = false;
                                            break;
                                        }
                                    }
                                }
                                // All four conditions must hold, as in the first group.
                                isOk = isValidTra && isValidUmcorrpsonding && isValidDif && isValidAdditionals;
                            }
                            break;
                        }
                    // These four types run all four stages through sejoursLamdaMcoProcess, with
                    // the same file handling as the first group.
                    case "putimmuno":
                    case "putdisp":
                    case "getimmuno":
                    case "getdisp":
                        {
                            using (var outstream = new FileStream(outzipfile, FileMode.Create))
                            {
                                using (var outzipstream = new ZipArchive(outstream, ZipArchiveMode.Create, true))
                                {
                                    if (!Directory.Exists(tmpOutTra))
                                        Directory.CreateDirectory(tmpOutTra);
                                    filename = uid + "extratoollog.csv";
                                    targetpath = Path.Combine(tmpOutTra, filename);
                                    // The log archive comes from sejoursLamdaMcoProcess; its
                                    // "_CORRESPONDING" files are dropped as before.
                                    isValidTra = await sejoursLamdaMcoProcess.GetArchBytes(uid, targetpath).ConfigureAwait(false);
                                    ExtractZipFilesInDirectory(targetpath, tmpOutTra);
                                    foreach (var filetra in Directory.GetFiles(tmpOutTra))
                                    {
                                        tmpfilename = new FileInfo(filetra).Name;
                                        if (!tmpfilename.Contains("_CORRESPONDING"))
                                        {
                                            outzipstream.CreateEntryFromFile(filetra, tmpfilename, CompressionLevel.Fastest);
                                        }
                                        File.Delete(filetra);
                                    }
                                    if (Directory.Exists(tmpOutTra))
                                        Directory.Delete(tmpOutTra);
                                    if (!Directory.Exists(tmpOutUmCorrespondig))
                                        Directory.CreateDirectory(tmpOutUmCorrespondig);
                                    filename = uid + "umcorresponding.zip";
                                    tempOutUmCorrespondig = Path.Combine(tmpOutUmCorrespondig, filename);
                                    // Corresponding archive fetch, followed by the same
                                    // two-extension filter.
                                    isValidUmcorrpsonding = await sejoursLamdaMcoProcess.GetArchInBytes(uid, tempOutUmCorrespondig).ConfigureAwait(false);
                                    GetFilesWithExtensions(tempOutUmCorrespondig, tmpOutUmCorrespondig, new[] { extTra, extUmCorresp });
                                    foreach (var fileumes in Directory.GetFiles(tmpOutUmCorrespondig))
                                    {
                                        tmpfilename = new FileInfo(fileumes).Name;
                                        outzipstream.CreateEntryFromFile(fileumes, tmpfilename, CompressionLevel.Fastest);
                                        File.Delete(fileumes);
                                    }
                                    if (Directory.Exists(tmpOutUmCorrespondig))
                                        Directory.Delete(tmpOutUmCorrespondig);
                                    if (!Directory.Exists(tmpOutAdditional))
                                        Directory.CreateDirectory(tmpOutAdditional);
                                    filename = uid + "additional.zip";
                                    tempOutDif = Path.Combine(tmpOutAdditional, filename);
                                    // Additional archive fetch; extraction and deletion of the
                                    // archive follow before zipping.
                                    isValidDif = await sejoursLamdaMcoProcess.GetArchDifBytes(uid, tempOutDif).ConfigureAwait(false);
                                    ZipFile.ExtractToDirectory(tempOutDif, tmpOutAdditional);
                                    File.Delete(tempOutDif);
                                    foreach (var fileadd in Directory.GetFiles(tmpOutAdditional))
                                    {
                                        tmpfilename = new FileInfo(fileadd).Name;
                                        outzipstream.CreateEntryFromFile(fileadd, tmpfilename, CompressionLevel.Fastest);
                                        File.Delete(fileadd);
                                    }
                                    if (Directory.Exists(tmpOutAdditional))
                                        Directory.Delete(tmpOutAdditional);
                                    // Reference files use the "_ARRETE" / "_LibellesMCO" / other
                                    // mapping of the first group.
                                    foreach (var filepath in crfiles)
                                    {
                                        if (File.Exists(filepath))
                                        {
                                            tmpfilename = new FileInfo(filepath).Name;
                                            if (tmpfilename.Contains("_ARRETE"))
                                            {
                                                tmpfilename = filepattern + "_REF.csv";
                                            }
                                            else if (tmpfilename.Contains("_LibellesMCO"))
                                            {
                                                tmpfilename = filepattern + "_LibellesMCO.csv";
                                            }
                                            else
                                            {
                                                tmpfilename = filepattern + "_Corresp.csv";
                                            }
                                            outzipstream.CreateEntryFromFile(filepath, tmpfilename, CompressionLevel.Fastest);
                                        }
                                        else
                                        {
                                            isValidAdditionals = false;
                                            break;
                                        }
                                    }
                                }
                                // All four conditions decide the result.
                                isOk = isValidTra && isValidUmcorrpsonding && isValidDif && isValidAdditionals;
                            }
                            break;
                        }
                    // These types use rsfAceLamdaMcoProcess and, like the dip group, run only the
                    // log stage and the reference files.
                    case "putmonkeypox":
                    case "getmonkeypox":
                        {
                            using (var outstream = new FileStream(outzipfile, FileMode.Create))
                            {
                                using (var outzipstream = new ZipArchive(outstream, ZipArchiveMode.Create, true))
                                {
                                    if (!Directory.Exists(tmpOutTra))
                                        Directory.CreateDirectory(tmpOutTra);
                                    filename = uid + "extratoollog.csv";
                                    targetpath = Path.Combine(tmpOutTra, filename);
                                    // The log archive is fetched, extracted in place and filtered
                                    // as in the other branches.
                                    isValidTra = await rsfAceLamdaMcoProcess.GetArchBytes(uid, targetpath).ConfigureAwait(false);
                                    ExtractZipFilesInDirectory(targetpath, tmpOutTra);
                                    foreach (var filetra in Directory.GetFiles(tmpOutTra))
                                    {
                                        tmpfilename = new FileInfo(filetra).Name;
                                        if (!tmpfilename.Contains("_CORRESPONDING"))
                                        {
                                            outzipstream.CreateEntryFromFile(filetra, tmpfilename, CompressionLevel.Fastest);
                                        }
                                        File.Delete(filetra);
                                    }
                                    if (Directory.Exists(tmpOutTra))
                                        Directory.Delete(tmpOutTra);
                                    // A missing reference path again stops the loop and makes the
                                    // response ERROR.
                                    foreach (var filepath in crfiles)
                                    {
                                        if (File.Exists(filepath))
                                        {
                                            tmpfilename = new FileInfo(filepath).Name;
                                            if (tmpfilename.Contains("_ARRETE"))
                                            {
                                                tmpfilename = filepattern + "_REF.csv";
                                            }
                                            else if (tmpfilename.Contains("_LibellesMCO"))
                                            {
                                                tmpfilename = filepattern + "_LibellesMCO.csv";
                                            }
                                            else
                                            {
                                                tmpfilename = filepattern + "_Corresp.csv";
                                            }
                                            outzipstream.CreateEntryFromFile(filepath, tmpfilename, CompressionLevel.Fastest);
                                        }
                                        else
                                        {
                                            isValidAdditionals = false;
                                            break;
                                        }
                                    }
                                }
                                // Only two conditions apply, since the other stages are skipped.
                                isOk = isValidTra && isValidAdditionals;
                            }
                            break;
                        }
                }

                // Also reached when datatype matched no case, with isOk still false, giving an
                // ERROR response without an output file.
                return new ApiResponse()
                {
                    Status = isOk ? "SUCCESS" : "ERROR",
                    Message = isOk ? "Upload Success" : "Upload Error"
                };
            }
            catch (Exception ex)
            {
                // Logs message and stack trace joined by " ## ", while the response carries only
                // the message. A partly written outzipfile is not deleted here or in the finally
                // block.
                logger.LogError(ex.Message + " ## " + ex.StackTrace);
                return new ApiResponse()
                {
                    Status = "ERROR",
                    Message = ex.Message ?? ""
                };
            }
            finally
            {
                // tmp files restante apres Bacth execution
                if (File.Exists(tempOutUmCorrespondig))
                {
                    // Runs on both success and error, removing downloaded archives and logs that a
                    // stage did not get to delete, for example when an exception struck between
                    // download and cleanup. The temp folders themselves are not removed here, so
                    // after an exception one may remain with its extracted files.
                    File.Delete(tempOutUmCorrespondig);
                }
                if (File.Exists(targetpath))
                {
                    // targetpath holds the downloaded log file of whichever branch ran; it is only
                    // set once a branch starts.
                    File.Delete(targetpath);
                }
                if (File.Exists(tempOutZip))
                {
                    File.Delete(tempOutZip);
                }
                if (File.Exists(tempOutDif))
                {
                    // tempOutDif is normally deleted right after extraction; this removes it when
                    // extraction threw first.
                    File.Delete(tempOutDif);
                }
            }
        }

    }

}

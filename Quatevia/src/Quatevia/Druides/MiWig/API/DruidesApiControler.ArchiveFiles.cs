/*
 * Gathers one record's processing outputs and archives them. The method picks a process object by
 * datatype, and by statut within one group of types. That process is handed a result path in
 * exportdir and an input path and a log path in the system temp folder, and each of its three
 * calls returns a success flag. The files named in crfiles are bundled into a zip in the temp
 * folder. Only when all four steps succeed does ExportFilesAsync receive the JSON input file, the
 * result, input and log paths and the zip. The temp paths are deleted in finally whatever the
 * outcome, and the ApiResponse reports OK only when the export call returned true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using IO.Swagger.Models;
using Microsoft.Extensions.Logging;

namespace Quatevia.Druides.MiWig.API
{
    public sealed partial class DruidesApiControler : IDisposable
    {
        #region api record
        /// <summary>
        /// Returns an ApiResponse instead of throwing for errors raised inside the try block: such
        /// exceptions are logged and turned into a KO response. Every case builds its file names
        /// from archfilenamepattern and uid joined by a hyphen. With pattern "P" and uid "42" that
        /// gives P-42.txt, P-42-in.txt, P-42-out-ecodenvi.log and P-42.zip, and "P-42" is also the
        /// name base passed to ExportFilesAsync.
        /// </summary>
        public async Task<ApiResponse> ArchiveFiles(string uid, string datatype, string statut, string originefile, string archfilenamepattern, string exportdir, string archdir, string jsoninfile, List<string> crfiles)
        {
            // The three temp paths start empty and keep that value when no case assigns them, so
            // the File.Exists checks in finally find nothing to delete for a skipped datatype.
            string archfilepath = string.Empty;
            string ecodenvilogfilepath = string.Empty;
            string zipfilepath = string.Empty;
            // Intermediate files go to the process temp folder; only the result file is written
            // under exportdir.
            string tempdir = Path.GetTempPath();

            string archfilename = string.Empty;
            string zipfilename = string.Empty;
            string ecodenvilogfilename = string.Empty;

            // recode, archres and ecodenvilog hold the flags returned by the three process calls,
            // and all must be true before export is attempted.
            bool recode = false;
            bool archres = false;
            bool ecodenvilog = false;
            // resgetfile alone decides the final OK or KO, so every path that skips
            // ExportFilesAsync ends as KO.
            bool resgetfile = false;
            // ziprz starts true and is only cleared when a listed file is missing, so an empty
            // crfiles list leaves it true and an empty zip is still exported.
            bool ziprz = true;
            string respath = string.Empty;
            string zipentryname = string.Empty;
            try
            {
                // Called before the switch so that the process fields used in each case are ready
                // before any of their methods run.
                SetupProcesses();
                // Matching is exact and case-sensitive; a datatype outside the listed labels falls
                // to default, does no work and returns KO with the extraction-failed message.
                switch (datatype)
                {
                    // Uses sejoursMcoProcess for all three calls.
                    case "una":
                        respath = Path.Combine(exportdir, archfilenamepattern + "-" + uid + ".txt");
                        // The result path is under exportdir, not tempdir, so finally leaves this
                        // file in place after the call.
                        recode = await sejoursMcoProcess.GetArchBytes(uid, respath).ConfigureAwait(false);
                        archfilename = archfilenamepattern + "-" + uid + "-in.txt";
                        archfilepath = Path.Combine(tempdir, archfilename);
                        // The three process calls are awaited one after another, and a false flag
                        // does not stop the later calls: all run, and their flags are only
                        // combined after the zip is built.
                        archres = await sejoursMcoProcess.GetArchInBytes(uid, archfilepath).ConfigureAwait(false);
                        ecodenvilogfilename = archfilenamepattern + "-" + uid + "-out-ecodenvi.log";
                        ecodenvilogfilepath = Path.Combine(tempdir, ecodenvilogfilename);
                        ecodenvilog = await sejoursMcoProcess.GetLogBytes(uid, ecodenvilogfilepath).ConfigureAwait(false);
                        zipfilename = archfilenamepattern + "-" + uid + ".zip";
                        zipfilepath = Path.Combine(tempdir, zipfilename);

                        // FileMode.Create replaces any zip left at the same temp path. The archive
                        // is opened with leaveOpen true, so disposing it does not close fs; the
                        // inner using disposes the archive first, which finishes writing the zip,
                        // and the outer using then closes the stream before ExportFilesAsync reads
                        // the file.
                        using (var fs = new FileStream(zipfilepath, FileMode.Create))
                        using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                        {
                            foreach (var crf in crfiles)
                            {
                                if (System.IO.File.Exists(crf))
                                {
                                    // Entry names are prefixed with the pattern and uid, so with
                                    // pattern "P", uid "42" and a file /data/a.csv the entry
                                    // becomes P-42-a.csv. Only the file name is kept, not its
                                    // folder.
                                    zipentryname = archfilenamepattern + "-" + uid + "-" + new FileInfo(crf).Name;
                                    arch.CreateEntryFromFile(crf, zipentryname, CompressionLevel.Fastest);
                                }
                                else
                                {
                                    // The first missing file stops the loop. Files already added
                                    // stay in the zip and it is still written, but the cleared
                                    // flag keeps it from being exported.
                                    ziprz = false;
                                    break;
                                }
                            }
                        }
                        // The export list is ordered as JSON input, result, input, log and zip,
                        // followed by originefile, archdir and the name base "P-42".
                        if (recode && archres && ecodenvilog && ziprz)
                            resgetfile = await ExportFilesAsync(new List<string>() { jsoninfile, respath, archfilepath, ecodenvilogfilepath, zipfilepath }, originefile, archdir, (archfilenamepattern + "-" + uid)).ConfigureAwait(false);
                        break;
                    // Same steps as the una case, using rsfAceMcoProcess.
                    case "c-un":
                        respath = Path.Combine(exportdir, archfilenamepattern + "-" + uid + ".txt");
                        recode = await rsfAceMcoProcess.GetArchBytes(uid, respath).ConfigureAwait(false);
                        archfilename = archfilenamepattern + "-" + uid + "-in.txt";
                        archfilepath = Path.Combine(tempdir, archfilename);
                        archres = await rsfAceMcoProcess.GetArchInBytes(uid, archfilepath).ConfigureAwait(false);
                        ecodenvilogfilename = archfilenamepattern + "-" + uid + "-out-ecodenvi.log";
                        ecodenvilogfilepath = Path.Combine(tempdir, ecodenvilogfilename);
                        ecodenvilog = await rsfAceMcoProcess.GetLogBytes(uid, ecodenvilogfilepath).ConfigureAwait(false);
                        zipfilename = archfilenamepattern + "-" + uid + ".zip";
                        zipfilepath = Path.Combine(tempdir, zipfilename);

                        using (var fs = new FileStream(zipfilepath, FileMode.Create))
                        using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                        {
                            foreach (var crf in crfiles)
                            {
                                if (System.IO.File.Exists(crf))
                                {
                                    zipentryname = archfilenamepattern + "-" + uid + "-" + new FileInfo(crf).Name;
                                    arch.CreateEntryFromFile(crf, zipentryname, CompressionLevel.Fastest);
                                }
                                else
                                {
                                    ziprz = false;
                                    break;
                                }
                            }
                        }
                        if (recode && archres && ecodenvilog && ziprz)
                            resgetfile = await ExportFilesAsync(new List<string>() { jsoninfile, respath, archfilepath, ecodenvilogfilepath, zipfilepath }, originefile, archdir, (archfilenamepattern + "-" + uid)).ConfigureAwait(false);
                        break;
                    // These six labels share one branch; within it, statut chooses the process
                    // object.
                    case "az":
                    case "a-vac":
                    case "u-vac":
                    case "usmp":
                    case "sau-usmp":
                    case "sa-minsa":
                        // Only the exact string "F" selects fichSupOqnMcoProcess. Any other
                        // statut, including null or a lowercase "f", takes the else branch with
                        // fichSupMcoProcess.
                        if (statut == "F")
                        {
                            respath = Path.Combine(exportdir, archfilenamepattern + "-" + uid + ".txt");
                            recode = await fichSupOqnMcoProcess.GetArchBytes(uid, respath).ConfigureAwait(false);
                            archfilename = archfilenamepattern + "-" + uid + "-in.txt";
                            archfilepath = Path.Combine(tempdir, archfilename);
                            archres = await fichSupOqnMcoProcess.GetArchInBytes(uid, archfilepath).ConfigureAwait(false);
                            ecodenvilogfilename = archfilenamepattern + "-" + uid + "-out-ecodenvi.log";
                            ecodenvilogfilepath = Path.Combine(tempdir, ecodenvilogfilename);
                            ecodenvilog = await fichSupOqnMcoProcess.GetLogBytes(uid, ecodenvilogfilepath).ConfigureAwait(false);
                            zipfilename = archfilenamepattern + "-" + uid + ".zip";
                            zipfilepath = Path.Combine(tempdir, zipfilename);

                            using (var fs = new FileStream(zipfilepath, FileMode.Create))
                            using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                            {
                                foreach (var crf in crfiles)
                                {
                                    if (System.IO.File.Exists(crf))
                                    {
                                        zipentryname = archfilenamepattern + "-" + uid + "-" + new FileInfo(crf).Name;
                                        arch.CreateEntryFromFile(crf, zipentryname, CompressionLevel.Fastest);
                                    }
                                    else
                                    {
                                        ziprz = false;
                                        break;
                                    }
                                }
                            }
                            if (recode && archres && ecodenvilog && ziprz)
                                resgetfile = await ExportFilesAsync(new List<string>() { jsoninfile, respath, archfilepath, ecodenvilogfilepath, zipfilepath }, originefile, archdir, (archfilenamepattern + "-" + uid)).ConfigureAwait(false);
                        }
                        else
                        {
                            // Same steps as the "F" branch, but through fichSupMcoProcess.
                            respath = Path.Combine(exportdir, archfilenamepattern + "-" + uid + ".txt");
                            recode = await fichSupMcoProcess.GetArchBytes(uid, respath).ConfigureAwait(false);
                            archfilename = archfilenamepattern + "-" + uid + "-in.txt";
                            archfilepath = Path.Combine(tempdir, archfilename);
                            archres = await fichSupMcoProcess.GetArchInBytes(uid, archfilepath).ConfigureAwait(false);
                            ecodenvilogfilename = archfilenamepattern + "-" + uid + "-out-ecodenvi.log";
                            ecodenvilogfilepath = Path.Combine(tempdir, ecodenvilogfilename);
                            ecodenvilog = await fichSupMcoProcess.GetLogBytes(uid, ecodenvilogfilepath).ConfigureAwait(false);
                            zipfilename = archfilenamepattern + "-" + uid + ".zip";
                            zipfilepath = Path.Combine(tempdir, zipfilename);

                            using (var fs = new FileStream(zipfilepath, FileMode.Create))
                            using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                            {
                                foreach (var crf in crfiles)
                                {
                                    if (System.IO.File.Exists(crf))
                                    {
                                        zipentryname = archfilenamepattern + "-" + uid + "-" + new FileInfo(crf).Name;
                                        arch.CreateEntryFromFile(crf, zipentryname, CompressionLevel.Fastest);
                                    }
                                    else
                                    {
                                        ziprz = false;
                                        break;
                                    }
                                }
                            }
                            if (recode && archres && ecodenvilog && ziprz)
                                resgetfile = await ExportFilesAsync(new List<string>() { jsoninfile, respath, archfilepath, ecodenvilogfilepath, zipfilepath }, originefile, archdir, (archfilenamepattern + "-" + uid)).ConfigureAwait(false);
                        }
                        break;
                    // These three labels always use fichSupMcoProcess and ignore statut, unlike
                    // the group above.
                    case "sau-minsa":
                    case "sa-miws":
                    case "sau-miws":
                        respath = Path.Combine(exportdir, archfilenamepattern + "-" + uid + ".txt");
                        recode = await fichSupMcoProcess.GetArchBytes(uid, respath).ConfigureAwait(false);
                        archfilename = archfilenamepattern + "-" + uid + "-in.txt";
                        archfilepath = Path.Combine(tempdir, archfilename);
                        archres = await fichSupMcoProcess.GetArchInBytes(uid, archfilepath).ConfigureAwait(false);
                        ecodenvilogfilename = archfilenamepattern + "-" + uid + "-out-ecodenvi.log";
                        ecodenvilogfilepath = Path.Combine(tempdir, ecodenvilogfilename);
                        ecodenvilog = await fichSupMcoProcess.GetLogBytes(uid, ecodenvilogfilepath).ConfigureAwait(false);
                        zipfilename = archfilenamepattern + "-" + uid + ".zip";
                        zipfilepath = Path.Combine(tempdir, zipfilename);

                        using (var fs = new FileStream(zipfilepath, FileMode.Create))
                        using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                        {
                            foreach (var crf in crfiles)
                            {
                                if (System.IO.File.Exists(crf))
                                {
                                    zipentryname = archfilenamepattern + "-" + uid + "-" + new FileInfo(crf).Name;
                                    arch.CreateEntryFromFile(crf, zipentryname, CompressionLevel.Fastest);
                                }
                                else
                                {
                                    ziprz = false;
                                    break;
                                }
                            }
                        }
                        if (recode && archres && ecodenvilog && ziprz)
                            resgetfile = await ExportFilesAsync(new List<string>() { jsoninfile, respath, archfilepath, ecodenvilogfilepath, zipfilepath }, originefile, archdir, (archfilenamepattern + "-" + uid)).ConfigureAwait(false);
                        break;
                    // Both labels pass the extra argument "OQNOS" to GetArchBytes; no other case
                    // passes a third argument. The input and log calls take the usual two
                    // arguments.
                    case "casr-os":
                    case "casr-ob":
                        respath = Path.Combine(exportdir, archfilenamepattern + "-" + uid + ".txt");
                        recode = await rsfOqnMcoProcess.GetArchBytes(uid, respath, "OQNOS").ConfigureAwait(false);
                        archfilename = archfilenamepattern + "-" + uid + "-in.txt";
                        archfilepath = Path.Combine(tempdir, archfilename);
                        archres = await rsfOqnMcoProcess.GetArchInBytes(uid, archfilepath).ConfigureAwait(false);
                        ecodenvilogfilename = archfilenamepattern + "-" + uid + "-out-ecodenvi.log";
                        ecodenvilogfilepath = Path.Combine(tempdir, ecodenvilogfilename);
                        ecodenvilog = await rsfOqnMcoProcess.GetLogBytes(uid, ecodenvilogfilepath).ConfigureAwait(false);
                        zipfilename = archfilenamepattern + "-" + uid + ".zip";
                        zipfilepath = Path.Combine(tempdir, zipfilename);

                        using (var fs = new FileStream(zipfilepath, FileMode.Create))
                        using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                        {
                            foreach (var crf in crfiles)
                            {
                                if (System.IO.File.Exists(crf))
                                {
                                    zipentryname = archfilenamepattern + "-" + uid + "-" + new FileInfo(crf).Name;
                                    arch.CreateEntryFromFile(crf, zipentryname, CompressionLevel.Fastest);
                                }
                                else
                                {
                                    ziprz = false;
                                    break;
                                }
                            }
                        }
                        if (recode && archres && ecodenvilog && ziprz)
                            resgetfile = await ExportFilesAsync(new List<string>() { jsoninfile, respath, archfilepath, ecodenvilogfilepath, zipfilepath }, originefile, archdir, (archfilenamepattern + "-" + uid)).ConfigureAwait(false);
                        break;
                    // Same steps as the una case, using sejoursLamdaMcoProcess.
                    case "chg-boot":
                        respath = Path.Combine(exportdir, archfilenamepattern + "-" + uid + ".txt");
                        recode = await sejoursLamdaMcoProcess.GetArchBytes(uid, respath).ConfigureAwait(false);
                        archfilename = archfilenamepattern + "-" + uid + "-in.txt";
                        archfilepath = Path.Combine(tempdir, archfilename);
                        archres = await sejoursLamdaMcoProcess.GetArchInBytes(uid, archfilepath).ConfigureAwait(false);
                        ecodenvilogfilename = archfilenamepattern + "-" + uid + "-out-ecodenvi.log";
                        ecodenvilogfilepath = Path.Combine(tempdir, ecodenvilogfilename);
                        ecodenvilog = await sejoursLamdaMcoProcess.GetLogBytes(uid, ecodenvilogfilepath).ConfigureAwait(false);
                        zipfilename = archfilenamepattern + "-" + uid + ".zip";
                        zipfilepath = Path.Combine(tempdir, zipfilename);

                        using (var fs = new FileStream(zipfilepath, FileMode.Create))
                        using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                        {
                            foreach (var crf in crfiles)
                            {
                                if (System.IO.File.Exists(crf))
                                {
                                    zipentryname = archfilenamepattern + "-" + uid + "-" + new FileInfo(crf).Name;
                                    arch.CreateEntryFromFile(crf, zipentryname, CompressionLevel.Fastest);
                                }
                                else
                                {
                                    ziprz = false;
                                    break;
                                }
                            }
                        }
                        if (recode && archres && ecodenvilog && ziprz)
                            resgetfile = await ExportFilesAsync(new List<string>() { jsoninfile, respath, archfilepath, ecodenvilogfilepath, zipfilepath }, originefile, archdir, (archfilenamepattern + "-" + uid)).ConfigureAwait(false);
                        break;
                    // Same steps as the una case, using rsfAceLamdaMcoProcess.
                    case "chg-poch":
                        respath = Path.Combine(exportdir, archfilenamepattern + "-" + uid + ".txt");
                        recode = await rsfAceLamdaMcoProcess.GetArchBytes(uid, respath).ConfigureAwait(false);
                        archfilename = archfilenamepattern + "-" + uid + "-in.txt";
                        archfilepath = Path.Combine(tempdir, archfilename);
                        archres = await rsfAceLamdaMcoProcess.GetArchInBytes(uid, archfilepath).ConfigureAwait(false);
                        ecodenvilogfilename = archfilenamepattern + "-" + uid + "-out-ecodenvi.log";
                        ecodenvilogfilepath = Path.Combine(tempdir, ecodenvilogfilename);
                        ecodenvilog = await rsfAceLamdaMcoProcess.GetLogBytes(uid, ecodenvilogfilepath).ConfigureAwait(false);
                        zipfilename = archfilenamepattern + "-" + uid + ".zip";
                        zipfilepath = Path.Combine(tempdir, zipfilename);

                        using (var fs = new FileStream(zipfilepath, FileMode.Create))
                        using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                        {
                            foreach (var crf in crfiles)
                            {
                                if (System.IO.File.Exists(crf))
                                {
                                    zipentryname = archfilenamepattern + "-" + uid + "-" + new FileInfo(crf).Name;
                                    arch.CreateEntryFromFile(crf, zipentryname, CompressionLevel.Fastest);
                                }
                                else
                                {
                                    ziprz = false;
                                    break;
                                }
                            }
                        }
                        if (recode && archres && ecodenvilog && ziprz)
                            resgetfile = await ExportFilesAsync(new List<string>() { jsoninfile, respath, archfilepath, ecodenvilogfilepath, zipfilepath }, originefile, archdir, (archfilenamepattern + "-" + uid)).ConfigureAwait(false);
                        break;
                    // Nothing is assigned here, so resgetfile stays false and the temp paths stay
                    // empty for the cleanup.
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // Message and stack trace are logged together as one error entry. The finally
                // block still runs before this response is returned, so the temp files are removed
                // on the exception path as well.
                logger.LogError(e.Message + Environment.NewLine + e.StackTrace);
                // Message falls back to an empty string, so the response never carries a null
                // message from this path.
                return new ApiResponse() { Status = "KO", Message = e.Message ?? "" };
            }
            finally
            {
                // Runs after a normal end, after the catch return, and after a break from any
                // case. Only the temp input file, log and zip are removed; the result file in
                // exportdir and the caller's crfiles are untouched.
                if (File.Exists(archfilepath)) File.Delete(archfilepath);
                if (File.Exists(ecodenvilogfilepath)) File.Delete(ecodenvilogfilepath);
                if (File.Exists(zipfilepath)) File.Delete(zipfilepath);
            }

            // Reached when no exception escaped the try. Status is OK only when ExportFilesAsync
            // returned true. KO here covers an unknown datatype, any false process flag, a missing
            // crfile and a failed export, and all of these share the same fixed French failure
            // message.
            return new ApiResponse() { Status = resgetfile ? "OK" : "KO", Message = resgetfile ? "Fichier/archive sencodé extrait" : "Fichier chargé mais extraction de l'archive échoué" };
        }
        #endregion
    }
}

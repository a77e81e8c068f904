/*
 * Builds and sends the M0 archive for one upload identified by uid. First the credentials in
 * encodeloginpwd are decrypted. Then datatype, and for one group also statut, picks which process
 * object fetches the main archive, its input file and its log into the temp folder. The caller's
 * crfiles are zipped into a fourth temp file, and the five paths go to ExportFilesAsync only when
 * all three fetches report success and every crfile exists. After a successful export,
 * SendArchToePmsi sends the main archive with the decrypted user and password, and its response is
 * returned unchanged; each failure instead yields an ApiResponse with status lookup 107354 and a
 * message lookup that names the step that stopped. The branches differ only in the process field
 * they call, so a change to the shared steps must be repeated in each one.
 */
namespace Quatevia.Druides.MiWig.API
{
    using IO.Swagger.Models;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.Logging;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Text;
    using System.Threading.Tasks;
    using Quatevia.Security.Cryptography;
    using Polly;

    /// <summary>
    /// DRUIDES API v1
    /// </summary>
    ///
    public sealed partial class DruidesApiControler : IDisposable
    {
        /// <summary>
        /// Génère l'archive M0.
        /// </summary>
        public async Task<ApiResponse> GenerateAndSendM0(string encodeloginpwd, string datatype, string statut, string uid, string archfilenamepattern, List<string> crfiles, string jsoninfile, string originefile, string archdir, string periodForM0)
        {
            // These three locals sit outside the try so the finally block can delete whatever temp
            // files were created.
            string archInPath = string.Empty;
            string logPath = string.Empty;
            string crZipPath = string.Empty;

            // Every exit from this try runs the finally block, whether it is a return, a thrown
            // exception or the rethrow in the catch. A return that awaits SendArchToePmsi reaches
            // it only after the send has finished, so the temp files exist for the whole send.
            try
            {
                // SetupProcesses runs before the credentials are decoded and before any process
                // field or transmissionsEPmsi is used below. It also runs when datatype turns out
                // to match no branch.
                SetupProcesses();

                // The credential blob is unwrapped in four steps: AES decryption with the key from
                // GetLabelText gives a Base64 string, which is decoded to bytes, turned into text
                // with the encoding field, and parsed as JSON into User and Password. A failure at
                // any step throws, and the catch logs and rethrows it before any file is written.
                // The parsed values are read again only at the send.
                global::Druides.Models.FinessUserPwd finessCredentials = JsonConvert.DeserializeObject<global::Druides.Models.FinessUserPwd>(encoding.GetString(Convert.FromBase64String(Quatevia.Security.Cryptography.SecurityUtilsQuatevia.DecryptString_AES(encodeloginpwd, this.GetLabelText()))));

                // Every working file goes under the user's temp folder.
                string tempDir = Path.GetTempPath();

                // sourcesfilename, logfilename and pmsistr hold bare file names with no directory;
                // the branches combine them with tempDir to get archInPath, logPath and crZipPath.
                string sourcesfilename = string.Empty;
                string logfilename = string.Empty;
                string pmsistr = string.Empty;
                string archPath = string.Empty;
                // The three fetch flags start false and are set only by their fetch's result.
                bool backuparch = false;
                bool archInFetched = false;
                bool backuplog = false;
                // saveRequired starts true and is cleared only by a missing crfile, so an empty
                // crfiles list keeps it true and does not by itself block the export.
                bool saveRequired = true;

                // Each branch compares datatype with a lookup string using ordinal, case-sensitive
                // string equality. A null datatype, or one that differs only in case, matches no
                // branch and falls through to the final else.
                if (datatype == StringTable.StringLookup.Lookup(43552))
                {
                    // Worked example: with archfilenamepattern "P" and uid "42", the main archive
                    // is tempDir combined with "P" + lookup 42090 + "42" + lookup 154740. The
                    // input, log and zip names below share that prefix and differ only in their
                    // last lookup: 154766, 129356 and 154792.
                    archPath = Path.Combine(tempDir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154740)}");
                    // archPath holds the path of the main archive, which is the file finally
                    // sent to the platform. The finally block does not delete it.
                    backuparch = await this.sejoursMcoProcess.GetArchBytes(uid, archPath).ConfigureAwait(false);

                    sourcesfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154766)}";
                    // The input file sits next to the main archive in tempDir, and the finally
                    // block deletes it.
                    archInPath = Path.Combine(tempDir, sourcesfilename);
                    // archInFetched reports whether the input file was written.
                    archInFetched = await this.sejoursMcoProcess.GetArchInBytes(uid, archInPath).ConfigureAwait(false);

                    logfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(129356)}";
                    logPath = Path.Combine(tempDir, logfilename);
                    // The three fetches are awaited one after another, and none is skipped when an
                    // earlier one returned false. All three files may therefore be written even
                    // when the request goes on to fail.
                    backuplog = await this.sejoursMcoProcess.GetLogBytes(uid, logPath).ConfigureAwait(false);

                    pmsistr = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154792)}";
                    crZipPath = Path.Combine(tempDir, pmsistr);
                    // FileMode.Create makes a new zip or truncates a file already at this path, so
                    // entries left from an earlier run with the same pattern and uid do not carry
                    // over.
                    using (FileStream fs = new FileStream(crZipPath, FileMode.Create))
                    {
                        // leaveOpen is true, so disposing the archive writes the zip's central
                        // directory without closing fs; the outer using closes the stream
                        // afterwards. Both are disposed before the check below, so
                        // ExportFilesAsync receives a complete zip.
                        using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                        {
                            // Entries are added in crfiles order. A null list throws here, and the
                            // catch logs and rethrows it.
                            foreach (string fn in crfiles)
                            {
                                if (File.Exists(fn))
                                {
                                    // Entry names drop the source directory. For "C:\in\a.txt" the
                                    // entry is pattern + lookup 42090 + uid + lookup 42090 +
                                    // "a.txt". Two crfiles with the same file name in different
                                    // folders give two entries with the same name.
                                    var cf = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(42090)}{new FileInfo(fn).Name}";
                                    // The source file is read and compressed into the archive at
                                    // this point, with CompressionLevel.Fastest favouring speed
                                    // over size.
                                    arch.CreateEntryFromFile(fn, cf, CompressionLevel.Fastest);
                                }
                                else
                                {
                                    // The first missing crfile stops the loop. Entries already
                                    // added stay in the zip, which is still closed normally, and
                                    // the finally block deletes it later. For crfiles [a, b, c]
                                    // with b missing, only a is written and the request ends in
                                    // the failure response.
                                    saveRequired = false;
                                    break;
                                }
                            }
                        }
                    }
                    // All four conditions must hold. A failed fetch and a missing crfile lead to
                    // the same response, so its message does not say which one failed.
                    if (backuparch && archInFetched && backuplog && saveRequired)
                    {
                        // ExportFilesAsync receives the five paths in a fixed order: JSON input,
                        // main archive, input file, log, zip. It also gets originefile, archdir,
                        // and the shared prefix pattern + lookup 42090 + uid. This method reads
                        // only its boolean result.
                        bool Success = await this.ExportFilesAsync(new List<string> { jsoninfile, archPath, archInPath, logPath, crZipPath }, originefile,
                        archdir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}").ConfigureAwait(false);

                        // The main archive is sent only after a successful export, so a failed
                        // export never reaches the platform.
                        if (Success)
                        {
                            // The send uses the user and password decoded at the top and passes
                            // periodForM0 through unchanged. Its ApiResponse is returned as is.
                            return await this.transmissionsEPmsi.SendArchToePmsi(archPath, finessCredentials.User, finessCredentials.Password, periodForM0).ConfigureAwait(false);
                        }
                        else
                        {
                            // Export failure: status lookup 107354 with message lookup 155514.
                            return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155514) };
                        }
                    }
                    else
                    {
                        // Fetch or crfile failure: same status, message lookup 155626. Any temp
                        // files already written are still removed by the finally block.
                        return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155626) };
                    }
                }
                else if (datatype == StringTable.StringLookup.Lookup(43598))
                {
                    // Same steps as the previous branch, with rsfAceMcoProcess as the source of
                    // the main archive, input file and log.
                    archPath = Path.Combine(tempDir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154740)}");
                    backuparch = await this.rsfAceMcoProcess.GetArchBytes(uid, archPath).ConfigureAwait(false);

                    sourcesfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154766)}";
                    archInPath = Path.Combine(tempDir, sourcesfilename);
                    // The input file flag feeds the same four-way check as in the first branch.
                    archInFetched = await this.rsfAceMcoProcess.GetArchInBytes(uid, archInPath).ConfigureAwait(false);

                    logfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(129356)}";
                    logPath = Path.Combine(tempDir, logfilename);
                    backuplog = await this.rsfAceMcoProcess.GetLogBytes(uid, logPath).ConfigureAwait(false);

                    pmsistr = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154792)}";
                    crZipPath = Path.Combine(tempDir, pmsistr);
                    // The crfiles zip is built exactly as in the first branch, so entry names and
                    // the stop at the first missing file behave the same.
                    using (FileStream fs = new FileStream(crZipPath, FileMode.Create))
                    {
                        using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                        {
                            foreach (string fn in crfiles)
                            {
                                if (File.Exists(fn))
                                {
                                    var cf = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(42090)}{new FileInfo(fn).Name}";
                                    arch.CreateEntryFromFile(fn, cf, CompressionLevel.Fastest);
                                }
                                else
                                {
                                    saveRequired = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (backuparch && archInFetched && backuplog && saveRequired)
                    {
                        // The export call and its arguments match the first branch; only the files
                        // fetched above differ.
                        bool Success = await this.ExportFilesAsync(new List<string> { jsoninfile, archPath, archInPath, logPath, crZipPath }, originefile,
                        archdir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}").ConfigureAwait(false);

                        if (Success)
                        {
                            // As before, the send result is returned directly and the finally
                            // block runs after it completes.
                            return await this.transmissionsEPmsi.SendArchToePmsi(archPath, finessCredentials.User, finessCredentials.Password, periodForM0).ConfigureAwait(false);
                        }
                        else
                        {
                            return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155514) };
                        }
                    }
                    else
                    {
                        return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155626) };
                    }
                }
                else if (datatype == StringTable.StringLookup.Lookup(154672)
                    || datatype == StringTable.StringLookup.Lookup(128820)
                    || datatype == StringTable.StringLookup.Lookup(38492)
                    || datatype == StringTable.StringLookup.Lookup(38504)
                    || datatype == StringTable.StringLookup.Lookup(38514)
                    || datatype == StringTable.StringLookup.Lookup(38530))
                {
                    // Within this group of six datatype lookups, statut picks the source. A statut
                    // equal to lookup 43758 uses fichSupOqnMcoProcess; any other value, null
                    // included, uses fichSupMcoProcess in the else below.
                    if (statut == StringTable.StringLookup.Lookup(43758))
                    {
                        archPath = Path.Combine(tempDir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154740)}");
                        // fichSupOqnMcoProcess is used only in this statut case.
                        backuparch = await this.fichSupOqnMcoProcess.GetArchBytes(uid, archPath).ConfigureAwait(false);

                        sourcesfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154766)}";
                        archInPath = Path.Combine(tempDir, sourcesfilename);
                        archInFetched = await this.fichSupOqnMcoProcess.GetArchInBytes(uid, archInPath).ConfigureAwait(false);

                        logfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(129356)}";
                        logPath = Path.Combine(tempDir, logfilename);
                        backuplog = await this.fichSupOqnMcoProcess.GetLogBytes(uid, logPath).ConfigureAwait(false);

                        pmsistr = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154792)}";
                        crZipPath = Path.Combine(tempDir, pmsistr);
                        // The zip steps repeat the first branch unchanged.
                        using (FileStream fs = new FileStream(crZipPath, FileMode.Create))
                        {
                            using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                            {
                                foreach (string fn in crfiles)
                                {
                                    if (File.Exists(fn))
                                    {
                                        var cf = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(42090)}{new FileInfo(fn).Name}";
                                        arch.CreateEntryFromFile(fn, cf, CompressionLevel.Fastest);
                                    }
                                    else
                                    {
                                        saveRequired = false;
                                        break;
                                    }
                                }
                            }
                        }
                        if (backuparch && archInFetched && backuplog && saveRequired)
                        {
                            bool Success = await this.ExportFilesAsync(new List<string> { jsoninfile, archPath, archInPath, logPath, crZipPath }, originefile,
                            archdir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}").ConfigureAwait(false);

                            if (Success)
                            {
                                // The send is shared by every branch, so the platform call does
                                // not depend on which process fetched the files.
                                return await this.transmissionsEPmsi.SendArchToePmsi(archPath, finessCredentials.User, finessCredentials.Password, periodForM0).ConfigureAwait(false);
                            }
                            else
                            {
                                return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155514) };
                            }
                        }
                        else
                        {
                            return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155626) };
                        }
                    }
                    else
                    {
                        // Every statut other than lookup 43758 lands here. The steps match the
                        // branch above except that fichSupMcoProcess supplies the files.
                        archPath = Path.Combine(tempDir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154740)}");
                        // fichSupMcoProcess also serves the next datatype group.
                        backuparch = await this.fichSupMcoProcess.GetArchBytes(uid, archPath).ConfigureAwait(false);

                        sourcesfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154766)}";
                        archInPath = Path.Combine(tempDir, sourcesfilename);
                        archInFetched = await this.fichSupMcoProcess.GetArchInBytes(uid, archInPath).ConfigureAwait(false);

                        logfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(129356)}";
                        logPath = Path.Combine(tempDir, logfilename);
                        backuplog = await this.fichSupMcoProcess.GetLogBytes(uid, logPath).ConfigureAwait(false);

                        pmsistr = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154792)}";
                        crZipPath = Path.Combine(tempDir, pmsistr);
                        using (FileStream fs = new FileStream(crZipPath, FileMode.Create))
                        {
                            using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                            {
                                foreach (string fn in crfiles)
                                {
                                    if (File.Exists(fn))
                                    {
                                        var cf = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(42090)}{new FileInfo(fn).Name}";
                                        arch.CreateEntryFromFile(fn, cf, CompressionLevel.Fastest);
                                    }
                                    else
                                    {
                                        saveRequired = false;
                                        break;
                                    }
                                }
                            }
                        }
                        // The same four flags decide between export and the 155626 failure.
                        if (backuparch && archInFetched && backuplog && saveRequired)
                        {
                            bool Success = await this.ExportFilesAsync(new List<string> { jsoninfile, archPath, archInPath, logPath, crZipPath }, originefile,
                            archdir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}").ConfigureAwait(false);

                            if (Success)
                            {
                                return await this.transmissionsEPmsi.SendArchToePmsi(archPath, finessCredentials.User, finessCredentials.Password, periodForM0).ConfigureAwait(false);
                            }
                            else
                            {
                                return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155514) };
                            }
                        }
                        else
                        {
                            return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155626) };
                        }
                    }
                }
                else if (datatype == StringTable.StringLookup.Lookup(38582)
                    || datatype == StringTable.StringLookup.Lookup(38592)
                    || datatype == StringTable.StringLookup.Lookup(38604))
                {
                    // These three datatype lookups also use fichSupMcoProcess, but this branch
                    // never reads statut. A given datatype in this group therefore takes the same
                    // path whatever statut holds.
                    archPath = Path.Combine(tempDir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154740)}");
                    backuparch = await this.fichSupMcoProcess.GetArchBytes(uid, archPath).ConfigureAwait(false);

                    sourcesfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154766)}";
                    archInPath = Path.Combine(tempDir, sourcesfilename);
                    archInFetched = await this.fichSupMcoProcess.GetArchInBytes(uid, archInPath).ConfigureAwait(false);

                    logfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(129356)}";
                    logPath = Path.Combine(tempDir, logfilename);
                    backuplog = await this.fichSupMcoProcess.GetLogBytes(uid, logPath).ConfigureAwait(false);

                    pmsistr = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154792)}";
                    crZipPath = Path.Combine(tempDir, pmsistr);
                    // The zip is built as in the other branches.
                    using (FileStream fs = new FileStream(crZipPath, FileMode.Create))
                    {
                        using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                        {
                            foreach (string fn in crfiles)
                            {
                                if (File.Exists(fn))
                                {
                                    var cf = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(42090)}{new FileInfo(fn).Name}";
                                    arch.CreateEntryFromFile(fn, cf, CompressionLevel.Fastest);
                                }
                                else
                                {
                                    saveRequired = false;
                                    break;
                                }
                            }
                        }
                    }

                    // Even when export and send are skipped, the input, log and zip files written
                    // above are removed in the finally block.
                    if (backuparch && archInFetched && backuplog && saveRequired)
                    {
                        bool Success = await this.ExportFilesAsync(new List<string> { jsoninfile, archPath, archInPath, logPath, crZipPath }, originefile,
                        archdir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}").ConfigureAwait(false);

                        if (Success)
                        {
                            return await this.transmissionsEPmsi.SendArchToePmsi(archPath, finessCredentials.User, finessCredentials.Password, periodForM0).ConfigureAwait(false);
                        }
                        else
                        {
                            return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155514) };
                        }
                    }
                    else
                    {
                        return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155626) };
                    }
                }
                else if (datatype == StringTable.StringLookup.Lookup(43332)
                    || datatype == StringTable.StringLookup.Lookup(154686))
                {
                    archPath = Path.Combine(tempDir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154740)}");
                    // rsfOqnMcoProcess.GetArchBytes is the only fetch in the method that receives
                    // a third argument, lookup 154810. The input and log fetches in this branch
                    // take the usual two arguments.
                    backuparch = await this.rsfOqnMcoProcess.GetArchBytes(uid, archPath, StringTable.StringLookup.Lookup(154810)).ConfigureAwait(false);

                    sourcesfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154766)}";
                    archInPath = Path.Combine(tempDir, sourcesfilename);
                    // Both datatype lookups of this branch share the same rsfOqnMcoProcess calls;
                    // nothing here tells them apart.
                    archInFetched = await this.rsfOqnMcoProcess.GetArchInBytes(uid, archInPath).ConfigureAwait(false);

                    logfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(129356)}";
                    logPath = Path.Combine(tempDir, logfilename);
                    backuplog = await this.rsfOqnMcoProcess.GetLogBytes(uid, logPath).ConfigureAwait(false);

                    pmsistr = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154792)}";
                    crZipPath = Path.Combine(tempDir, pmsistr);
                    using (FileStream fs = new FileStream(crZipPath, FileMode.Create))
                    {
                        using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                        {
                            foreach (string fn in crfiles)
                            {
                                if (File.Exists(fn))
                                {
                                    var cf = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(42090)}{new FileInfo(fn).Name}";
                                    arch.CreateEntryFromFile(fn, cf, CompressionLevel.Fastest);
                                }
                                else
                                {
                                    saveRequired = false;
                                    break;
                                }
                            }
                        }
                    }
                    // Same check and responses as the other branches.
                    if (backuparch && archInFetched && backuplog && saveRequired)
                    {
                        bool Success = await this.ExportFilesAsync(new List<string> { jsoninfile, archPath, archInPath, logPath, crZipPath }, originefile,
                        archdir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}").ConfigureAwait(false);

                        if (Success)
                        {
                            return await this.transmissionsEPmsi.SendArchToePmsi(archPath, finessCredentials.User, finessCredentials.Password, periodForM0).ConfigureAwait(false);
                        }
                        else
                        {
                            return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155514) };
                        }
                    }
                    else
                    {
                        return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155626) };
                    }
                }
                else if (datatype == StringTable.StringLookup.Lookup(43570))
                {
                    archPath = Path.Combine(tempDir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154740)}");
                    // sejoursLamdaMcoProcess supplies the three files for this single datatype.
                    backuparch = await this.sejoursLamdaMcoProcess.GetArchBytes(uid, archPath).ConfigureAwait(false);

                    sourcesfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154766)}";
                    archInPath = Path.Combine(tempDir, sourcesfilename);
                    archInFetched = await this.sejoursLamdaMcoProcess.GetArchInBytes(uid, archInPath).ConfigureAwait(false);

                    logfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(129356)}";
                    logPath = Path.Combine(tempDir, logfilename);
                    backuplog = await this.sejoursLamdaMcoProcess.GetLogBytes(uid, logPath).ConfigureAwait(false);

                    pmsistr = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154792)}";
                    crZipPath = Path.Combine(tempDir, pmsistr);
                    // The zip steps are unchanged from the first branch.
                    using (FileStream fs = new FileStream(crZipPath, FileMode.Create))
                    {
                        using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                        {
                            foreach (string fn in crfiles)
                            {
                                if (File.Exists(fn))
                                {
                                    var cf = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(42090)}{new FileInfo(fn).Name}";
                                    arch.CreateEntryFromFile(fn, cf, CompressionLevel.Fastest);
                                }
                                else
                                {
                                    saveRequired = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (backuparch && archInFetched && backuplog && saveRequired)
                    {
                        bool Success = await this.ExportFilesAsync(new List<string> { jsoninfile, archPath, archInPath, logPath, crZipPath }, originefile,
                        archdir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}").ConfigureAwait(false);

                        if (Success)
                        {
                            // The send is the same as in the other branches.
                            return await this.transmissionsEPmsi.SendArchToePmsi(archPath, finessCredentials.User, finessCredentials.Password, periodForM0).ConfigureAwait(false);
                        }
                        else
                        {
                            return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155514) };
                        }
                    }
                    else
                    {
                        return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155626) };
                    }
                }
                else if (datatype == StringTable.StringLookup.Lookup(154720))
                {
                    archPath = Path.Combine(tempDir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154740)}");
                    // rsfAceLamdaMcoProcess supplies the three files for this single datatype.
                    backuparch = await this.rsfAceLamdaMcoProcess.GetArchBytes(uid, archPath).ConfigureAwait(false);

                    sourcesfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154766)}";
                    archInPath = Path.Combine(tempDir, sourcesfilename);
                    archInFetched = await this.rsfAceLamdaMcoProcess.GetArchInBytes(uid, archInPath).ConfigureAwait(false);

                    logfilename = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(129356)}";
                    logPath = Path.Combine(tempDir, logfilename);
                    backuplog = await this.rsfAceLamdaMcoProcess.GetLogBytes(uid, logPath).ConfigureAwait(false);

                    pmsistr = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(154792)}";
                    crZipPath = Path.Combine(tempDir, pmsistr);
                    // The zip steps are unchanged here too.
                    using (FileStream fs = new FileStream(crZipPath, FileMode.Create))
                    {
                        using (var arch = new ZipArchive(fs, ZipArchiveMode.Create, true))
                        {
                            foreach (string fn in crfiles)
                            {
                                if (File.Exists(fn))
                                {
                                    var cf = $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}{StringTable.StringLookup.Lookup(42090)}{new FileInfo(fn).Name}";
                                    arch.CreateEntryFromFile(fn, cf, CompressionLevel.Fastest);
                                }
                                else
                                {
                                    saveRequired = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (backuparch && archInFetched && backuplog && saveRequired)
                    {
                        bool Success = await this.ExportFilesAsync(new List<string> { jsoninfile, archPath, archInPath, logPath, crZipPath }, originefile,
                        archdir, $"{archfilenamepattern}{StringTable.StringLookup.Lookup(42090)}{uid}").ConfigureAwait(false);

                        if (Success)
                        {
                            // The send is the same as in the other branches.
                            return await this.transmissionsEPmsi.SendArchToePmsi(archPath, finessCredentials.User, finessCredentials.Password, periodForM0).ConfigureAwait(false);
                        }
                        else
                        {
                            return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155514) };
                        }
                    }
                    else
                    {
                        return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155626) };
                    }
                }
                else
                {
                    // A datatype that matches no branch returns message lookup 155696 without
                    // writing any temp file. SetupProcesses and credential decoding have already
                    // run by then, so bad credentials still throw before this point.
                    return new ApiResponse() { Status = StringTable.StringLookup.Lookup(107354), Message = StringTable.StringLookup.Lookup(155696) };
                }
            }
            catch (Exception e)
            {
                // The log line joins the exception message and stack trace with lookup 88330
                // between them. The exception object itself is not passed to the logger.
                this.logger.LogError(e.Message + StringTable.StringLookup.Lookup(88330) + e.StackTrace);
                // throw; rethrows the same exception with its original stack trace, and the
                // finally block runs before it leaves the method.
                throw;
            }
            finally
            {
                // Only the input, log and zip temp files are removed; the main archive at archPath
                // and jsoninfile stay in place. Each delete is guarded by File.Exists, so a file
                // that was never written is skipped rather than passed to File.Delete.
                if (File.Exists(archInPath))
                {
                    File.Delete(archInPath);
                }

                // The log file is removed on success and failure alike, after any send has
                // completed.
                if (File.Exists(logPath))
                {
                    File.Delete(logPath);
                }

                // If File.Delete throws here, its exception replaces whatever result or exception
                // the try block produced.
                if (File.Exists(crZipPath))
                {
                    File.Delete(crZipPath);
                }
            }
        }
    }
}

/*
 * Builds one month's RSF-OQN MCO export for one establishment code (finess) inside a per-run
 * temporary folder. It opens a set of .ttl output files, each behind a StreamWriter stored under a
 * fixed key, and hands those writers to tempDb.SaveRsfOqnToFile to fill. Each output path is also
 * sorted into a list that decides where it ends up: the RSF zip, the version zip, or the file list
 * of the final archive. The writers must be closed before anything reads the files, and the two
 * zips are stored through tempDb under uid-suffixed keys. After that, helpers.CreateVerForRsf runs
 * and CreationArchive builds the final archive.
 */
using Quatevia.Druides.MiWig.API;
using Common;
using Common.Domaine;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class RsfOqnMcoProcess
    {
        /// <summary>
        /// Returns false when an exception inside the try is caught or when the archive build
        /// fails, and true otherwise. idperiode must look like "year-month", for example "2024-03".
        /// Its split and parse run before the try, so a value with no '-' or a non-numeric month
        /// throws to the caller instead of returning false. uid, hatuid, champs and processType
        /// together name the work folder.
        /// </summary>
        public async Task<bool> StartMcoProcess(string uid, string hatuid, string idperiode, string finess, string categorie, string processType, string versionAppli, string champs, bool dialyse)
        {
            // Every FileStream opened below is kept here so the second closing loop can reach it
            // once writing is done.
            List<FileStream> openStreams = new List<FileStream>();
            // Holds 19 writers when dialyse is false and 15 when it is true; the capacity of 16 is
            // only a starting size. Add throws on a duplicate key, so each key below must stay
            // unique.
            Dictionary<string, StreamWriter> writersByName = new Dictionary<string, StreamWriter>(16);
            // Passing false means no byte order mark is written, so every .ttl file starts
            // directly with its first written character.
            UTF8Encoding utf8EncodingNoBom = new UTF8Encoding(false);

            string[] periode_sp = idperiode.Split('-');

            string year = periode_sp[0];
            // The month is parsed so that leading zeros drop out. For example a month part of "03"
            // gives month "3", so file names carry "_3_" while storage gets the padded "03"
            // below.
            int moisInt = Convert.ToInt32(periode_sp[1]);
            string month = moisInt.ToString();

            // Everything for this run lives under the temp path in champs/processType/hatuid/uid,
            // so two runs that share all four values write into the same folder.
            string workDir = Path.Combine(Path.GetTempPath(), "miwigrsfoqn", champs, processType, hatuid, uid);

            // pendingNames becomes ListeFichiers of the final archive, processedNames feeds the
            // RSF zip, and failedNames feeds the version zip.
            List<string> pendingNames = new List<string>();
            List<string> processedNames = new List<string>();
            List<string> failedNames = new List<string>();
            try
            {
                logger.LogWarning("Génération d'une archive RSFQN MCO -> déclencheurs-fichiers/" + uid + "pour l'application Druides...");

                // CreateDirectory also creates any missing parent folders in the chain.
                if (!Directory.Exists(workDir))
                {
                    Directory.CreateDirectory(workDir);
                }

                // etape 1 on crée les flux des fichiers et on les met dans une liste
                FileStream otherHFs = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hautres.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                // FileMode.Create truncates a file left by an earlier run in the same folder. The
                // last constructor arguments give a 12 KB buffer and async I/O.
                openStreams.Add(otherHFs);
                StreamWriter otherHFsWriter = new StreamWriter(otherHFs, utf8EncodingNoBom);
                // This key is how SaveRsfOqnToFile receives the writer, so renaming a key here
                // changes what the writer is registered under in the dictionary it gets.
                writersByName.Add("otherSejHeader", otherHFsWriter);
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hautres.ttl"));

                // Each file below repeats the pattern of the one above: open the stream, remember
                // it, wrap it in a no-BOM writer under a key, and record its path in one of the
                // lists.
                FileStream otherFF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hfichier.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(otherFF);
                StreamWriter otherFFWriter = new StreamWriter(otherFF, utf8EncodingNoBom);
                writersByName.Add("otherSej", otherFFWriter);
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hfichier.ttl"));

                FileStream venueHF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_rhs.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(venueHF);
                StreamWriter venueHFWriter = new StreamWriter(venueHF, utf8EncodingNoBom);
                writersByName.Add("venueHeader", venueHFWriter);
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_rhs.ttl"));

                FileStream venueFF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_rha.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(venueFF);
                StreamWriter venueFFWriter = new StreamWriter(venueFF, utf8EncodingNoBom);
                writersByName.Add("venue", venueFFWriter);
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_rha.ttl"));

                FileStream diagHF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_das.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(diagHF);
                StreamWriter diagHFWriter = new StreamWriter(diagHF, utf8EncodingNoBom);
                writersByName.Add("diagHeader", diagHFWriter);
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_das.ttl"));

                // With dialyse set, these four files (hact, ccam, hatu, atu) are neither opened
                // nor listed, so the writer dictionary has no ccamHeader, ccam, cdamHeader or cdam
                // keys.
                if (dialyse == false)
                {
                    FileStream actsHF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hact.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                    openStreams.Add(actsHF);
                    StreamWriter actsHFWriter = new StreamWriter(actsHF, utf8EncodingNoBom);
                    writersByName.Add("ccamHeader", actsHFWriter);
                    pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hact.ttl"));

                    FileStream actsFF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_ccam.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                    openStreams.Add(actsFF);
                    StreamWriter actsFFWriter = new StreamWriter(actsFF, utf8EncodingNoBom);
                    writersByName.Add("ccam", actsFFWriter);
                    pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_ccam.ttl"));

                    FileStream actsCdamHF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hatu.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                    openStreams.Add(actsCdamHF);
                    StreamWriter actsCdamHFWriter = new StreamWriter(actsCdamHF, utf8EncodingNoBom);
                    writersByName.Add("cdamHeader", actsCdamHFWriter);
                    pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hatu.ttl"));

                    FileStream actsCdamFF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_atu.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                    openStreams.Add(actsCdamFF);
                    StreamWriter actsCdamFFWriter = new StreamWriter(actsCdamFF, utf8EncodingNoBom);
                    writersByName.Add("cdam", actsCdamFFWriter);
                    pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_atu.ttl"));
                }

                FileStream diagFF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_dad.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(diagFF);
                StreamWriter diagFFWriter = new StreamWriter(diagFF, utf8EncodingNoBom);
                writersByName.Add("diag", diagFFWriter);
                // Like its header, this file goes into pendingNames, so it is listed for the final
                // archive.
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_dad.ttl"));

                FileStream alapHF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hsej.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(alapHF);
                StreamWriter alapHFWriter = new StreamWriter(alapHF, utf8EncodingNoBom);
                writersByName.Add("sejHeader", alapHFWriter);
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hsej.ttl"));

                FileStream alapFF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_sej.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(alapFF);
                StreamWriter alapFFWriter = new StreamWriter(alapFF, utf8EncodingNoBom);
                writersByName.Add("sej", alapFFWriter);
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_sej.ttl"));

                FileStream stayHF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hra.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(stayHF);
                StreamWriter stayHFWriter = new StreamWriter(stayHF, utf8EncodingNoBom);
                writersByName.Add("stayHeader", stayHFWriter);
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hra.ttl"));

                FileStream stayFF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_ra.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(stayFF);
                StreamWriter stayFFWriter = new StreamWriter(stayFF, utf8EncodingNoBom);
                writersByName.Add("stay", stayFFWriter);
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_ra.ttl"));

                FileStream pmsiHF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hpop.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(pmsiHF);
                StreamWriter pmsiHFWriter = new StreamWriter(pmsiHF, utf8EncodingNoBom);
                writersByName.Add("popHeader", pmsiHFWriter);
                // The hpop and pop files go to processedNames rather than pendingNames, so they
                // end up in the RSF zip and not in the final archive's file list.
                processedNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_hpop.ttl"));

                FileStream pmsiFF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_pop.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(pmsiFF);
                StreamWriter pmsiFFWriter = new StreamWriter(pmsiFF, utf8EncodingNoBom);
                writersByName.Add("pop", pmsiFFWriter);
                processedNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_pop.ttl"));

                FileStream supp1FF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_supp1.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(supp1FF);
                StreamWriter supp1FFWriter = new StreamWriter(supp1FF, utf8EncodingNoBom);
                writersByName.Add("supp1", supp1FFWriter);
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_supp1.ttl"));

                FileStream supp2FF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_supp2.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(supp2FF);
                StreamWriter supp2FFWriter = new StreamWriter(supp2FF, utf8EncodingNoBom);
                writersByName.Add("supp2", supp2FFWriter);
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_supp2.ttl"));

                // autres.ttl gets no stream or writer here. Its path is passed directly to
                // SaveRsfOqnToFile, and it is also listed for the final archive.
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_autres.ttl"));

                FileStream supp3FF = new FileStream(Path.Combine(workDir, finess + "_" + year + "_" + month + "_supp3.ttl"), FileMode.Create, FileAccess.Write, FileShare.Write, 12 * 1024, true);
                openStreams.Add(supp3FF);
                StreamWriter supp3FFWriter = new StreamWriter(supp3FF, utf8EncodingNoBom);
                writersByName.Add("supp3", supp3FFWriter);
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_supp3.ttl"));

                // Like autres.ttl, fichier.ttl is only listed here, and its path is given to
                // SaveRsfOqnToFile as a separate argument.
                pendingNames.Add(Path.Combine(workDir, finess + "_" + year + "_" + month + "_fichier.ttl"));

                // The month goes in padded, so "3" becomes "03", while the two extra paths keep
                // the unpadded form used in every file name. dialyse is passed on alongside the
                // dictionary, whose keys differ with that flag.
                await tempDb.SaveRsfOqnToFile(writersByName, finess, year, month.PadLeft(2, '0'), uid, Path.Combine(workDir, finess + "_" + year + "_" + month + "_autres.ttl"), Path.Combine(workDir, finess + "_" + year + "_" + month + "_fichier.ttl"), dialyse).ConfigureAwait(false);

                // Closing the writers flushes their buffered text into the files. This has to
                // finish before the zip steps below read the files, or the entries could miss
                // their last bytes.
                foreach (var kvp in writersByName)
                {
                    if (kvp.Value != null)
                    {
                        kvp.Value.Close();
                        kvp.Value.Dispose();
                    }
                }

                // A StreamWriter closes its underlying stream by default, so these streams are
                // normally closed already by the loop above, and closing a FileStream again has no
                // effect.
                foreach (var fileStream in openStreams)
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                    }
                }

                // The RSF zip gets one entry per path in processedNames, which here are the hpop
                // and pop files, each stored under its bare file name.
                using (var zip = ZipFile.Open(Path.Combine(workDir, finess + "_" + year + "_" + month + "_RSF.zip"), ZipArchiveMode.Create))
                {
                    foreach (var file in processedNames)
                    {
                        zip.CreateEntryFromFile(file, new FileInfo(file).Name, CompressionLevel.Fastest);
                    }
                }

                // The zip is stored through tempDb under the key uid + "_archive".
                await tempDb.SaveToDb(uid + "_archive", Path.Combine(workDir, finess + "_" + year + "_" + month + "_RSF.zip")).ConfigureAwait(false);

                // The version zip gets one entry per path in failedNames and is created even when
                // that list has no paths.
                using (var zipVer = ZipFile.Open(Path.Combine(workDir, finess + "_" + year + "_" + month + "_Version_RSFMCOSEJ.zip"), ZipArchiveMode.Create))
                {
                    foreach (var file in failedNames)
                    {
                        zipVer.CreateEntryFromFile(file, new FileInfo(file).Name, CompressionLevel.Fastest);
                    }
                }

                // Stored under uid + "_verSej", alongside the RSF zip stored earlier under uid +
                // "_archive".
                await tempDb.SaveToDb(uid + "_verSej", Path.Combine(workDir, finess + "_" + year + "_" + month + "_Version_RSFMCOSEJ.zip")).ConfigureAwait(false);

                // The helper writes its output under workDir. The XML added next sits beside the
                // run folder, named after it, not inside it.
                helpers.CreateVerForRsf(uid, finess, year, month, categorie, versionAppli, workDir);

                // The path is workDir with ".xml" appended, for example ".../uid" becomes
                // ".../uid.xml", so it names a sibling of the run folder.
                pendingNames.Add(workDir + ".xml");

                // TypeArchive is RSFMCODIA when dialyse is set and RSFMCOSEJ otherwise. Periode
                // takes the unpadded month, and ArchiveFileName is built from archiveFiness rather
                // than the finess parameter. ListeFichiers is the pendingNames list itself, which
                // holds 20 paths without dialyse and 16 with it.
                ArchiveInfos archiveInfos = new ArchiveInfos
                {
                    Annee = year,
                    Periode = month,
                    ChampPMSI = "RHS",
                    Finess = finess,
                    ApplicationCible = "PMSI",
                    Statut = "OK",
                    TypeArchive = dialyse ? "RSFMCODIA" : "RSFMCOSEJ",
                    ApplicationGeneratrice = "WisagoProd",
                    SignatureApplicationGeneratrice = DruidesApiGlobal.SignatureAppliGen,
                    NbPartiesArchive = "3",
                    NumeroArchive = "01",
                    DatafileName = "Fichier",
                    ArchiveID = "uid=" + uid,
                    Iscrypted = false,
                    ArchiveFileName = Path.Combine(workDir, archiveFiness + "_" + year + "_" + month + "_epmsi.zip"),
                    ListeFichiers = pendingNames,
                    SignaturePOP = "uid=" + SharedCommon.Utils.Crypto.ComputeSha256Hash(SharedCommon.Utils.Constants.SIGNATUREEPOP, "SIGNATURE_PAYLOAD_PLACEHOLDER"),
                    DruidesTransmissionId = uid,
                    OnlyHvi = 1
                };

                global::CreateArchive.Archiver.CreationArchive maCreation = new global::CreateArchive.Archiver.CreationArchive(archiveInfos);
                // ConstruitArchive works from the archiveInfos built above. On success the
                // resulting archive path is stored under uid + "_verArchi".
                if (maCreation.ConstruitArchive())
                {
                    await tempDb.SaveToDb(uid + "_verArchi", archiveInfos.ArchiveFileName).ConfigureAwait(false);
                }
                else
                {
                    // This failure path returns false without throwing, so only the log tells it
                    // apart from a caught exception.
                    logger.LogError("Reception zip file : Impossible de créer les fichiers métiers du PMSI");
                    return false; ;
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown inside the try ends up here and is logged with its stack
                // trace. The caller then sees only false.
                logger.LogError(ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                // on force le carbage collector
                GC.Collect();
                // This runs on every exit from the try, including both return false paths, and
                // blocks until pending finalizers have run.
                GC.WaitForPendingFinalizers();
            }

            // Reached only when the archive build succeeded and nothing in the try threw.
            return true;
        }
    }
}

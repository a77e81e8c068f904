/*
 * Writes one month of stay data for one transaction into a per-transaction temp folder and turns
 * those files into three stored packages. The method opens 24 async file streams, each wrapped in
 * a UTF-8 writer with no BOM and registered in a dictionary under a lookup key. Each file's path
 * goes into one of three lists; one path goes into two lists. All writers are filled by a single
 * tempDb.SaveSejoursToFile call, then closed. Two lists are zipped and stored, and the third list
 * feeds CreationArchive. The steps must run in this order, because each zip and the archive read
 * files that the earlier steps finished writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Quatevia.Druides.MiWig.API;
using CreateArchive.Archiver;
using Microsoft.Extensions.Logging;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursMcoProcess
    {
        /// <summary>
        /// Builds the data files for one month of stays, zips two subsets, builds the signed
        /// archive and stores each package under the transaction id with suffixes _3, _4 and _1.
        /// Returns false when an exception is caught or when ConstruitArchive reports failure,
        /// in which case no _1 package is saved.
        /// </summary>
        public async Task<bool> SejoursMco(string uid, string categorie, string idperiode, string versionAppli, string finess, string champs, string processType)
        {
            // Get Path to temp archive dir
            var streams = new List<FileStream>();
            // Maps a lookup key to the open writer for one output file; Add throws on a duplicate
            // key, which the catch turns into a false result. The 24 writers added below exceed
            // the initial capacity of 16, so the dictionary grows as needed.
            var fileDic = new Dictionary<string, StreamWriter>(16);
            // The false argument suppresses the byte-order mark, so each output file starts
            // directly with data.
            var enc = new UTF8Encoding(false);
            // These parsing steps run before the try block, so an idperiode without a '-' or with
            // a non-numeric month throws out of the method instead of returning false.
            string[] periode = idperiode.Split('-');
            string annee = periode[0];
            // Parsing to an int drops leading zeros: "2023-03" gives annee "2023" and mois "3".
            // Every file name below uses this unpadded form.
            string mois = Convert.ToInt32(periode[1]).ToString();
            // One folder per champs, processType and uid, under the system temp directory, so
            // transactions with different uids write to separate folders.
            string tempPath = Path.Combine(Path.GetTempPath(), "Druides_Transmission", champs, processType, uid);
            // Holds the paths that go into the signed archive built at the end.
            List<string> listeVerticalite = new List<string>();
            // Holds the paths zipped into the package stored with suffix _3.
            List<string> listeMasse = new List<string>();
            // Holds the paths zipped into the package stored with suffix _4.
            List<string> listeCommun = new List<string>();

            try
            {
                // Logged at warning level, so the start of each transaction appears even when
                // lower levels are filtered out.
                logger.LogWarning("Debut archivage MCO de la transaction " + uid + " ");

                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }

                // File names follow finess, separator, annee, separator, unpadded mois, suffix,
                // all joined from lookups. FileMode.Create truncates a file left from an earlier
                // run in the same folder. The 3 * 4096 = 12288-byte buffer and the final true make
                // the stream asynchronous.
                var stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156848)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                // Every stream is kept here so it can be closed after the writers, in the cleanup
                // loops below.
                streams.Add(stream);
                var file = new StreamWriter(stream, enc);
                // The key is a separate lookup from the file suffix; the save call finds the
                // writer by key and never sees the path.
                fileDic.Add(StringTable.StringLookup.Lookup(78672), file);
                // The path is rebuilt with the same expression as the stream above, so the list
                // entry and the opened file always name the same file.
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156848)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160830)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(81198), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160830)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156860)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(81048), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156860)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160848)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(84358), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160848)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160862)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(75322), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160862)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160876)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(85424), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160876)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160902)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(77178), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160902)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160914)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(71854), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160914)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160938)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(85990), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160938)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156988)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(105214), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156988)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156892)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(107106), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156892)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156924)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(106048), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156924)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156956)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(104844), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156956)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156880)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(82028), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156880)));
                // This file's path goes into both listeVerticalite and listeMasse, so its content
                // ends up in the signed archive and in the _3 zip.
                listeMasse.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156880)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(157020)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(136396), file);
                // This file's path is added to listeMasse only; it is not part of the signed
                // archive.
                listeMasse.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(157020)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156836)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(86498), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156836)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(157068)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(73350), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(157068)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(157080)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(136258), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(157080)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(43378)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(136104), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(43378)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160970)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(136054), file);
                listeMasse.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160970)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(43358)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(136094), file);
                listeMasse.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(43358)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160998)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(136164), file);
                // This is the only entry in listeCommun, so the _4 zip holds this single file.
                listeCommun.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(160998)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156086)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(135966), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156086)));
                // No stream is opened for this path. The same path is passed to SaveSejoursToFile
                // as a separate argument, and it is listed here so it is included in the signed
                // archive.
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156098)));

                stream = new FileStream(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156120)),
                    FileMode.Create, FileAccess.Write, FileShare.Write, 3 * 4096, true);
                streams.Add(stream);
                file = new StreamWriter(stream, enc);
                fileDic.Add(StringTable.StringLookup.Lookup(136014), file);
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156120)));
                // Same as above: this second path has no writer and goes to SaveSejoursToFile as
                // its last argument.
                listeVerticalite.Add(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156142)));


                // The writers are passed keyed by the lookups above. The month is zero-padded here
                // ("3" becomes "03"), while every file name keeps the unpadded form. The call is
                // awaited, so all writing is finished before the close loops run.
                await tempDb.SaveSejoursToFile(fileDic, finess, annee, mois.PadLeft(2, '0'), uid, Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156098)), Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(156142))).ConfigureAwait(false);

                foreach (var item in fileDic)
                {
                    if (item.Value != null)
                    {
                        // Closing each writer flushes its buffered text. Without this, the zip and
                        // archive steps below would read incomplete files.
                        item.Value.Close();
                        item.Value.Dispose();
                    }
                }

                foreach (var stream1 in streams.Where(stream1 => stream1 != null))
                {
                    // Closing a writer already closes its stream, so this second close has no
                    // further effect on those streams.
                    stream1.Close();
                    stream1.Dispose();
                }

                // In Create mode, ZipFile.Open creates a new file and throws if one already exists
                // at this path. That exception reaches the catch and the method returns false.
                using (var zip = System.IO.Compression.ZipFile.Open(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(162182)),
                           System.IO.Compression.ZipArchiveMode.Create))
                {
                    foreach (var fileItem in listeMasse)
                    {
                        // Entries are named by file name only, so the zip is flat and holds no
                        // folder structure.
                        zip.CreateEntryFromFile(fileItem, new FileInfo(fileItem).Name, System.IO.Compression.CompressionLevel.Fastest);
                    }
                }

                // Stored before the archive is built, so if ConstruitArchive later fails, the _3
                // and _4 packages remain saved without a _1.
                await tempDb.SaveToDb(uid + "_3", Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(162182))).ConfigureAwait(false);

                using (var zip = System.IO.Compression.ZipFile.Open(Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(162216)),
                           System.IO.Compression.ZipArchiveMode.Create))
                {
                    foreach (var fileItem in listeCommun)
                    {
                        // Same flat naming as the first zip, applied to listeCommun.
                        zip.CreateEntryFromFile(fileItem, new FileInfo(fileItem).Name, System.IO.Compression.CompressionLevel.Fastest);
                    }
                }

                await tempDb.SaveToDb(uid + "_4", Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + StringTable.StringLookup.Lookup(162216))).ConfigureAwait(false);

                // Runs after both zips and before the archive is built, so the archive step below
                // finds its output in tempPath.
                druidesHelpers.CreateVerForSejours(uid, finess, annee, mois, categorie, versionAppli, tempPath);
                // Built with a literal backslash rather than Path.Combine. It names the same
                // EnteteM.obj as DatafileName below, and it must be added before ListeFichiers
                // takes the list.
                listeVerticalite.Add(tempPath + @"\" + "EnteteM.obj");

                // ListeFichiers refers to listeVerticalite itself. ArchiveFileName uses the
                // unpadded month with a literal suffix. ArchiveID and SignaturePOP both start with
                // the same lookup prefix.
                Common.Domaine.ArchiveInfos archInfos = new Common.Domaine.ArchiveInfos
                {
                    Annee = annee,
                    Periode = mois,
                    ChampPMSI = StringTable.StringLookup.Lookup(43708),
                    Finess = finess,
                    ApplicationCible = StringTable.StringLookup.Lookup(131520),
                    Statut = StringTable.StringLookup.Lookup(43748),
                    TypeArchive = "F",
                    ApplicationGeneratrice = "Druides",
                    SignatureApplicationGeneratrice = DruidesApiGlobal.SignatureAppliGen,
                    NbPartiesArchive = StringTable.StringLookup.Lookup(500),
                    NumeroArchive = StringTable.StringLookup.Lookup(474),
                    DatafileName = "EnteteM.obj",
                    ArchiveID = StringTable.StringLookup.Lookup(42122) + uid,
                    Iscrypted = false,
                    ArchiveFileName =
                    Path.Combine(tempPath, finess + StringTable.StringLookup.Lookup(42090) + annee + StringTable.StringLookup.Lookup(42090) + mois + "_05_VERTICALITE.cda"),
                    ListeFichiers = listeVerticalite,
                    SignaturePOP = StringTable.StringLookup.Lookup(42122) + SharedCommon.Utils.Crypto.ComputeSha256Hash(SharedCommon.Utils.Constants.SIGNATUREEPOP, StringTable.StringLookup.Lookup(129124)),
                    DruidesTransmissionId = uid,
                    OnlyHvi = 1
                };
                // Takes all of its input from archInfos, so every file in ListeFichiers must
                // already exist and be closed at this point.
                CreationArchive archive = new CreationArchive(archInfos);

                // A false result skips the database save and the method returns false.
                if (archive.ConstruitArchive())
                {
                    // The _1 package is read from the path CreationArchive was given as
                    // ArchiveFileName.
                    await tempDb.SaveToDb(uid + "_1", archInfos.ArchiveFileName).ConfigureAwait(false);
                }
                else
                {
                    // Returning from inside the try still runs the finally block below.
                    return false;
                }
            }

            catch (Exception ex)
            {
                // Only the message and stack trace are logged; the exception is not rethrown, so
                // callers only see false.
                logger.LogError(ex.Message + "\r\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                // Runs on every exit from the try, including the early return false and a caught
                // exception.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            // Reached only when the zips, both saves, the archive build and the _1 save all
            // completed.
            return true;
        }
    }
}

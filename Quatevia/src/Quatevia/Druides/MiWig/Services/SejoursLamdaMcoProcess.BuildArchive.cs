/*
 * Writes one month of Lamda MCO stay extracts for one establishment into text files in a
 * per-upload temp folder, then packages them. BuildArchiveAsync opens one writer per extract,
 * keyed by a short code, and hands the whole dictionary to tempDb.SaveSejoursLamdaToFile along
 * with two extra file paths. It then closes every writer so the files are complete on disk. Next
 * it zips the fileListErr and fileListsej files into SEJERR.zip and SEJ.zip and stores each
 * through tempDb.SaveToDb. Finally it has helpers write a VER file and builds the final archive
 * from fileList with CreationArchive, returning false on any exception or a failed build.
 */
using Quatevia.Druides.MiWig.API;
using CreateArchive.Archiver;
using Common.Domaine;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;

namespace Quatevia.Druides.MiWig.Services
{
    public partial class SejoursLamdaMcoProcess
    {
        /// <summary>
        /// point d'entrée du Thread qui traite tous les Séjours du fichier XML Lamda
        /// </summary>
        public async Task<bool> BuildArchiveAsync(string uid, string champs, string processType, string categorie, string versionAppli, string finess, string idperiode, bool fusion)
        {
            try
            {
                // idperiode must look like "year-month". For "2024-03", annee is "2024" and
                // num_mois is 3. Without a '-', desc[1] throws, and the catch returns false.
                string[] desc = idperiode.Split('-');
                string annee = desc[0];
                // Converting to int and back drops any leading zero, so "03" becomes mois "3".
                // File names use this unpadded form; only the SaveSejoursLamdaToFile call pads it
                // back to "03".
                int num_mois = Convert.ToInt32(desc[1]);
                string mois = num_mois.ToString();

                // The working folder is unique per champs/processType/uid under the system temp
                // path, so each upload writes its files apart from the others.
                string vCurrentPath = Path.Combine(Path.GetTempPath(), "70", champs, processType, uid);
                this.logger.LogWarning("StartLamda - appel et traitement LAMDA MCO Séjours pour " + uid + " - début");

                if (!Directory.Exists(vCurrentPath))
                    Directory.CreateDirectory(vCurrentPath);

                // streams keeps every FileStream so they can be closed after the writers. result
                // maps each extract code to its writer, and that dictionary is what
                // SaveSejoursLamdaToFile receives.
                List<FileStream> streams = new List<FileStream>();
                Dictionary<string, StreamWriter> result = new Dictionary<string, StreamWriter>(16);

                var utf8NoBom = new UTF8Encoding(false);

                // fileList collects the files for the final archive, fileListErr those zipped into
                // SEJERR.zip, and fileListsej those zipped into SEJ.zip. A file can sit in more
                // than one list.
                List<string> fileList = new List<string>();
                List<string> fileListErr = new List<string>();
                List<string> fileListsej = new List<string>();

                // Each extract follows the same pattern. FileMode.Create truncates any earlier
                // file, the buffer is 3 << 12 = 12288 bytes, and the writer encodes UTF-8 without
                // a BOM. For finess "123", annee "2024" and mois "3", this gives
                // "123.2024.3.SUP1.txt".
                var seFile_1 = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SUP1.txt"),
                                                FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(seFile_1);
                var sw_1 = new StreamWriter(seFile_1, utf8NoBom);
                result.Add("SUP1", sw_1);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SUP1.txt"));

                var sejfile_2 = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "VALO1.txt"),
                                                FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(sejfile_2);
                var sw_sejfile_2 = new StreamWriter(sejfile_2, utf8NoBom);
                result.Add("VALO1", sw_sejfile_2);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "VALO1.txt"));

                var sejfile_3 = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "VALO2.txt"),
                                               FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(sejfile_3);
                var sw_sejfile_3 = new StreamWriter(sejfile_3, utf8NoBom);
                result.Add("VALO2", sw_sejfile_3);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "VALO2.txt"));

                var sejfile_4 = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "VALO3.txt"),
                                                FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(sejfile_4);
                var sw_sejfile_4 = new StreamWriter(sejfile_4, utf8NoBom);
                result.Add("VALO3", sw_sejfile_4);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "VALO3.txt"));

                var sejfile_5 = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "VALO4.txt"),
                                                FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(sejfile_5);
                var sw_sejfile_5 = new StreamWriter(sejfile_5, utf8NoBom);
                result.Add("VALO4", sw_sejfile_5);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "VALO4.txt"));

                var sejfile_6 = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "VALO5.txt"),
                                                FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(sejfile_6);
                var sw_sejfile_6 = new StreamWriter(sejfile_6, utf8NoBom);
                result.Add("VALO5", sw_sejfile_6);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "VALO5.txt"));

                // The comparison is an exact string match, so the VALO6 extract and its "VALO6"
                // key exist only for year "2025". For other years the dictionary holds one entry
                // fewer.
                if (annee == "2025")
                {
                    var sejfile_7 = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "VALO6.txt"),
                                                FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                    streams.Add(sejfile_7);
                    var sw_sejfile_7 = new StreamWriter(sejfile_7, utf8NoBom);
                    result.Add("VALO6", sw_sejfile_7);
                    fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "VALO6.txt"));
                }


                // The SV extracts use the same creation pattern, but their list membership differs
                // from one file to the next.
                var sejfile_supvalo_1 = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SV1.txt"),
                                                FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(sejfile_supvalo_1);
                var sw_sejfile_supvalo_1 = new StreamWriter(sejfile_supvalo_1, utf8NoBom);
                result.Add("SV1", sw_sejfile_supvalo_1);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SV1.txt"));

                var sejfile_supvalo_2 = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SV2.txt"),
                                                FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(sejfile_supvalo_2);
                var sw_sejfile_supvalo_2 = new StreamWriter(sejfile_supvalo_2, utf8NoBom);
                result.Add("SV2", sw_sejfile_supvalo_2);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SV2.txt"));

                var sejfile_supvalo_3 = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SV3.txt"),
                                               FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(sejfile_supvalo_3);
                var sw_sejfile_supvalo_3 = new StreamWriter(sejfile_supvalo_3, utf8NoBom);
                result.Add("SV3", sw_sejfile_supvalo_3);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SV3.txt"));

                var sejfile_supvalo_4 = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SV4.txt"),
                                               FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(sejfile_supvalo_4);
                var sw_sejfile_supvalo_4 = new StreamWriter(sejfile_supvalo_4, utf8NoBom);
                result.Add("SV4", sw_sejfile_supvalo_4);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SV4.txt"));
                // SV4 goes into both the final archive list and the error zip list.
                fileListErr.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SV4.txt"));

                var sejfile_supvalo_6 = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SV6.txt"),
                                               FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(sejfile_supvalo_6);
                var sw_sejfile_supvalo_6 = new StreamWriter(sejfile_supvalo_6, utf8NoBom);
                result.Add("SV6", sw_sejfile_supvalo_6);
                // SV6 is only in fileListErr, so it ends up in SEJERR.zip but not in the final
                // archive.
                fileListErr.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SV6.txt"));
                //FIN CM

                //DUMI
                var supvalodmifile = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SUPVALODMI.txt"),
                                               FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(supvalodmifile);
                var sw_supvalodmifile = new StreamWriter(supvalodmifile, utf8NoBom);
                result.Add("SUPVALODMI", sw_supvalodmifile);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SUPVALODMI.txt"));
                //FIN DUMI

                //CM
                var snpatfile = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SNPAT.txt"),
                                               FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(snpatfile);
                var sw_dsafile = new StreamWriter(snpatfile, utf8NoBom);
                result.Add("SNPAT", sw_dsafile);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SNPAT.txt"));
                //FIN CM

                //DIDEN
                var anocfile = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "ANOC.txt"),
                                               FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(anocfile);
                var sw_anocfile = new StreamWriter(anocfile, utf8NoBom);
                result.Add("ANOC", sw_anocfile);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "ANOC.txt"));

                var anodfile = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "ANOD.txt"),
                                              FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(anodfile);
                var sw_anodfile = new StreamWriter(anodfile, utf8NoBom);
                result.Add("ANOD", sw_anodfile);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "ANOD.txt"));

                var anofile = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "ANO.txt"),
                                             FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);

                streams.Add(anofile);
                var sw_anofile = new StreamWriter(anofile, utf8NoBom);
                result.Add("ANO", sw_anofile);
                // ANO is written like the others but is listed only for the error zip.
                fileListErr.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "ANO.txt"));
                //FIN DIDEN

                //TATIH
                var depafile = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "DEPA.txt"),
                                              FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(depafile);
                var sw_depafile = new StreamWriter(depafile, utf8NoBom);
                result.Add("DEPA", sw_depafile);
                // DEPA, like ANO and SV6, is packaged only into SEJERR.zip.
                fileListErr.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "DEPA.txt"));

                var abbcfile = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "ABBC.txt"),
                                              FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(abbcfile);
                var sw_abbcfile = new StreamWriter(abbcfile, utf8NoBom);
                result.Add("ABBC", sw_abbcfile);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "ABBC.txt"));

                var abb4file = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "ABB4.txt"),
                                              FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(abb4file);
                var sw_abb4file = new StreamWriter(abb4file, utf8NoBom);
                result.Add("ABB4", sw_abb4file);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "ABB4.txt"));
                // SEJERR.txt gets no writer here. Only its path is added to the final archive
                // list, and the same path is passed separately to SaveSejoursLamdaToFile.
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SEJERR.txt"));
                //FIN TATIH

                //TDMIG
                var tdmigfile = new FileStream(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "TDMIG.txt"),
                                              FileMode.Create, FileAccess.Write, FileShare.Write, 3 << 12, useAsync: true);
                streams.Add(tdmigfile);
                var sw_tdmigfile = new StreamWriter(tdmigfile, utf8NoBom);
                result.Add("TDMIG", sw_tdmigfile);
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "TDMIG.txt"));
                // SEJ.txt is likewise not opened here. It is listed for the final archive and its
                // path is passed to SaveSejoursLamdaToFile next to the SEJERR.txt path.
                fileList.Add(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SEJ.txt"));
                //FIN TDMIG

                await tempDb.SaveSejoursLamdaToFile(result, finess, annee, mois.PadLeft(2, '0'), uid, fusion, Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SEJERR.txt"), Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SEJ.txt")).ConfigureAwait(false);

                // Closing each StreamWriter flushes its buffered text into the FileStream. This
                // must happen before zipping, or the entries could miss trailing data.
                foreach (KeyValuePair<string, StreamWriter> keyvaluepair in result)
                {
                    if (keyvaluepair.Value != null)
                    {
                        keyvaluepair.Value.Close();
                        keyvaluepair.Value.Dispose();
                    }
                }

                // The StreamWriters have already closed these streams. Closing or disposing a
                // closed FileStream again does no harm, and the loop makes sure every handle is
                // released before the files are read back.
                foreach (FileStream str in streams)
                {
                    if (str != null)
                    {
                        str.Close();
                        str.Dispose();
                    }
                }

                // ZipArchiveMode.Create opens the target with CreateNew and would throw if a zip
                // from an earlier run were still there. File.Delete does nothing when the file is
                // missing.
                File.Delete(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SEJERR.zip"));
                using (ZipArchive zipfile = ZipFile.Open(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SEJERR.zip"), ZipArchiveMode.Create))
                {
                    foreach (string fileName in fileListErr)
                    {
                        // The entry name is only the file name, so the zip holds a flat list with
                        // no temp-folder paths. Fastest trades size for speed.
                        zipfile.CreateEntryFromFile(fileName, new FileInfo(fileName).Name, CompressionLevel.Fastest);
                    }
                }

                // The error zip is stored under the uid with the suffix "ELA4".
                await tempDb.SaveToDb(uid + "ELA4", Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SEJERR.zip")).ConfigureAwait(false);


                // SEJ.zip is rebuilt from fileListsej in the same delete-then-create way, then
                // stored under the suffix "ELA5".
                File.Delete(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SEJ.zip"));
                using (ZipArchive zipfilesej = ZipFile.Open(Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SEJ.zip"), ZipArchiveMode.Create))
                {
                    foreach (string fileName in fileListsej)
                    {
                        zipfilesej.CreateEntryFromFile(fileName, new FileInfo(fileName).Name, CompressionLevel.Fastest);
                    }
                }

                await tempDb.SaveToDb(uid + "ELA5", Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + "." + "SEJ.zip")).ConfigureAwait(false);

                // The helper receives the unpadded mois and the working folder. The VER.txt path
                // added next points into that same folder.
                helpers.CreateVerForSejoursLamda(uid, finess, annee, mois, categorie, versionAppli, vCurrentPath);

                // VER.txt is appended last, so it is the final entry in ListeFichiers. The path is
                // built with a backslash rather than Path.Combine.
                fileList.Add(vCurrentPath + "\\VER.txt");
                // The archive descriptor points ListeFichiers at fileList and writes the output
                // zip as "<finess>.<annee>.<mois>.zip" in the working folder. ArchiveID and
                // DruidesTransmissionId both derive from uid, and SignaturePOP is "UID_" plus a
                // SHA-256 hash computed from a shared constant and "401".
                ArchiveInfos archiveInfos = new ArchiveInfos()
                {
                    Annee = annee,
                    Periode = mois,
                    ChampPMSI = "MCO",
                    Finess = finess,
                    ApplicationCible = "SOUS-DRUIDES",
                    Statut = "Définitive",
                    TypeArchive = "SejoursLamda",
                    ApplicationGeneratrice = "401",
                    SignatureApplicationGeneratrice = DruidesApiGlobal.SignatureAppliGen,
                    NbPartiesArchive = "500",
                    NumeroArchive = "0",
                    DatafileName = "Archive.toc",
                    ArchiveID = "UID_" + uid,
                    Iscrypted = false,
                    ArchiveFileName = Path.Combine(vCurrentPath, finess + "." + annee + "." + mois + ".zip"),
                    ListeFichiers = fileList,
                    SignaturePOP = "UID_" + SharedCommon.Utils.Crypto.ComputeSha256Hash(SharedCommon.Utils.Constants.SIGNATUREEPOP, "401"),
                    DruidesTransmissionId = uid,
                    OnlyHvi = 1
                };

                CreateArchive.Archiver.CreationArchive creationArchive = new CreateArchive.Archiver.CreationArchive(archiveInfos);

                // Only a successful build stores the final zip, under the suffix "SUTOPOP_ZIP". A
                // failed build logs an error and returns false without storing anything.
                if (creationArchive.ConstruitArchive())
                {
                    await tempDb.SaveToDb(uid + "SUTOPOP_ZIP", archiveInfos.ArchiveFileName).ConfigureAwait(false);
                }
                else
                {
                    this.logger.LogError("StartLamda - Erreur : Archive non crée");
                    // Returning from inside try still runs the finally block below.
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Any failure in the steps above, including a malformed idperiode, a file error or
                // a tempDb error, is logged with its stack trace and turns into a false result.
                this.logger.LogError(ex.Message + " -->" + ex.StackTrace);
                return false;
            }
            finally
            {
                // A full collection and a wait for finalizers run on every exit path, whether the
                // method succeeds, fails or throws.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            // True is reached only when every step ran and the archive build reported success.
            return true;
        }
    }
}

/*
 * Builds a nested zip package from a list of files, plus an XML description and SHA-256 manifests,
 * staging every part in the system temp folder. The constructor fixes the temp paths and, when
 * ArchiveID is empty, fills it from ControlIntegrite.CalculVersion over the file list.
 * ConstruitArchive zips the files into inData.zip and wraps that zip in inArchive.zip. It then
 * hashes inArchive.zip into DruidesBasketSignature and manifeste.bin, calls genereDesc for the XML
 * and its hash file, and packs these four parts into ArchiveFileName. The remaining helpers handle
 * byte arrays, AES encryption and file or folder cleanup.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;
using Common.Domaine;
using System.Xml;
using System.Security.Cryptography;

namespace CreateArchive.Archiver
{
    /// <summary>
    /// The temp file names are fixed rather than per instance, so every instance stages into the
    /// same five paths under the temp folder.
    /// </summary>
    public class CreationArchive
    {
        #region Propriétés

        /// <summary>
        /// The stored metadata is written to as well as read: the constructor may set ArchiveID and
        /// ConstruitArchive sets DruidesBasketSignature.
        /// </summary>
        private ArchiveInfos _archiveInfo;
        private string _inArchiveFile;
        private string _inDataFile;
        private string _inDataDesc;
        private string _inDataManifeste;
        private string _inDataDescManifeste;
        private string _tempPath;
        private string _dataPath;
        #endregion

        #region Constructeurs
        public CreationArchive(ArchiveInfos data)
        {
            _tempPath = Path.GetTempPath();
            _dataPath = string.Empty;
            _archiveInfo = data;
            //chemin des archives
            _inArchiveFile = Path.Combine(_tempPath, "inArchive.zip");
            // inData.zip holds the compressed source files, and inArchive.zip (above) holds
            // inData.zip as its single entry.
            _inDataFile = Path.Combine(_tempPath, "inData.zip");
            _inDataDesc = Path.Combine(_tempPath, "inDataDesc.xml");
            // manifeste.bin receives the hash of inArchive.zip, and manifesteDesc.bin receives the
            // hash of the XML description.
            _inDataManifeste = Path.Combine(_tempPath, "manifeste.bin");
            _inDataDescManifeste = Path.Combine(_tempPath, "manifesteDesc.bin");
            //si Version archive non renseigné, on calcul la version de l'archive                      
            if (string.IsNullOrEmpty(_archiveInfo.ArchiveID))
            {
                // The version is computed only when ArchiveID is null or empty; a value supplied
                // by the caller is kept unchanged.
                _archiveInfo.ArchiveID = ControlIntegrite.CalculVersion(_archiveInfo.ListeFichiers);
            }
        }

        #endregion

        #region Méthodes publiques

        public bool ConstruitArchive()
        {
            StreamWriter SManifeste = null;

            try
            {
                if (File.Exists(_archiveInfo.ArchiveFileName))
                    File.Delete(_archiveInfo.ArchiveFileName);

                //zip l'archive
                using (FileStream zipToOpen = new FileStream(_inDataFile, FileMode.Create))
                {
                    // Create mode writes entries one after another, and FileMode.Create above
                    // truncates any inData.zip left in the temp folder.
                    using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
                    {
                        foreach (string sFile in _archiveInfo.ListeFichiers)
                        {
                            // Each entry is named by the bare file name, so two sources such as
                            // a\x.txt and b\x.txt both become entries named x.txt in the same zip.
                            archive.CreateEntryFromFile(sFile, Path.GetFileName(sFile), CompressionLevel.Fastest);
                        }
                    }
                }

                using (FileStream zipToOpen = new FileStream(_inArchiveFile, FileMode.Create))
                {
                    using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
                    {
                        // The inner zip is already compressed, so it is stored without compression
                        // under the name inData.zip.
                        archive.CreateEntryFromFile(_inDataFile, Path.GetFileName(_inDataFile), CompressionLevel.NoCompression);
                    }
                }

                //calcul le hash pour le créer le fichier manifest
                _archiveInfo.DruidesBasketSignature = ControlIntegrite.CalculSha256HashFile(_inArchiveFile);

                // This inner block only makes sure the writer is closed; the rethrown exception is
                // then wrapped by the outer catch.
                try
                {
                    SManifeste = new StreamWriter(_inDataManifeste, false);
                    // The manifest holds the hash text followed by CRLF.
                    SManifeste.Write(_archiveInfo.DruidesBasketSignature + "\r\n");
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    if (SManifeste != null)
                    {
                        SManifeste.Close();
                        SManifeste = null;
                    }
                }

                // This call must come after the signature is assigned, because the XML description
                // includes DruidesBasketSignature.
                genereDesc(_inDataDesc, _inDataDescManifeste);

                //suppression du fichier s'il existe
                DeleteFile(_archiveInfo.ArchiveFileName);
                using (FileStream zipToOpen = new FileStream(_archiveInfo.ArchiveFileName, FileMode.Create))
                {
                    using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
                    {
                        // The delivered package holds four entries: inArchive.zip, manifeste.bin,
                        // inDataDesc.xml and manifesteDesc.bin.
                        archive.CreateEntryFromFile(_inArchiveFile, Path.GetFileName(_inArchiveFile), CompressionLevel.NoCompression);
                        archive.CreateEntryFromFile(_inDataManifeste, Path.GetFileName(_inDataManifeste), CompressionLevel.Fastest);
                        archive.CreateEntryFromFile(_inDataDesc, Path.GetFileName(_inDataDesc), CompressionLevel.Fastest);
                        archive.CreateEntryFromFile(_inDataDescManifeste, Path.GetFileName(_inDataDescManifeste), CompressionLevel.Fastest);
                    }
                }
            }

            catch (Exception e)
            {
                // Any failure becomes a plain Exception whose message embeds the original message
                // and stack trace; the original exception is not attached as an inner exception.
                throw (new Exception("Erreur lors de la construction de l'archive : " + e.Message + "- stackTrace" + e.StackTrace));
            }
            finally
            {
                // Staged files are removed on success and on failure alike; File.Delete does not
                // throw for a file that is absent, so the cleanup also works after an early
                // failure.
                File.Delete(_inArchiveFile);
                File.Delete(_inDataManifeste);
                File.Delete(_inDataDescManifeste);
                File.Delete(_inDataDesc);
                File.Delete(_inDataFile);
            }
            // The method can only return true, because every failure leaves it by an exception.
            return true;
        }

        /// <summary>
        /// Writes an XML document with root ArchiveInfo and one CDATA child per metadata field. It
        /// then writes the SHA-256 of that file, followed by CRLF, to sFileManifesteDesc.
        /// </summary>
        public void genereDesc(string sFileDesc, string sFileManifesteDesc)
        {
            XmlWriter writer = null;
            StreamWriter SManifeste = null;

            try
            {
                // The encoding declared and used for the XML follows Encoding.Default.
                writer = new XmlTextWriter(sFileDesc, Encoding.Default);

                // Passing true writes standalone="yes" in the XML declaration.
                writer.WriteStartDocument(true);
                writer.WriteStartElement("ArchiveInfo");
                writer.WriteStartElement("Finess");
                writer.WriteCData(_archiveInfo.Finess);
                writer.WriteEndElement();
                writer.WriteStartElement("Annee");
                writer.WriteCData(_archiveInfo.Annee);
                writer.WriteEndElement();
                writer.WriteStartElement("TypeArchive");
                writer.WriteCData(_archiveInfo.TypeArchive);
                writer.WriteEndElement();
                writer.WriteStartElement("ApplicationCible");
                writer.WriteCData(_archiveInfo.ApplicationCible);
                writer.WriteEndElement();
                writer.WriteStartElement("ApplicationGeneratrice");
                writer.WriteCData(_archiveInfo.ApplicationGeneratrice);
                writer.WriteEndElement();
                writer.WriteStartElement("SignatureApplicationGeneratrice");
                writer.WriteCData(_archiveInfo.SignatureApplicationGeneratrice);
                writer.WriteEndElement();
                writer.WriteStartElement("Periode");
                writer.WriteCData(_archiveInfo.Periode);
                writer.WriteEndElement();
                writer.WriteStartElement("ChampPMSI");
                writer.WriteCData(_archiveInfo.ChampPMSI);
                writer.WriteEndElement();
                writer.WriteStartElement("Statut");
                writer.WriteCData(_archiveInfo.Statut);
                writer.WriteEndElement();
                writer.WriteStartElement("NumeroPartieArchive");
                // The element named NumeroPartieArchive is filled from NbPartiesArchive.
                writer.WriteCData(_archiveInfo.NbPartiesArchive);
                writer.WriteEndElement();
                writer.WriteStartElement("NumeroArchive");
                writer.WriteCData(_archiveInfo.NumeroArchive);
                writer.WriteEndElement();
                writer.WriteStartElement("ArchiveID");
                writer.WriteCData(_archiveInfo.ArchiveID);
                writer.WriteEndElement();
                writer.WriteStartElement("SignaturePOP");
                writer.WriteCData(_archiveInfo.SignaturePOP);
                writer.WriteEndElement();
                writer.WriteStartElement("DatafileName");
                writer.WriteCData(_archiveInfo.DatafileName);
                writer.WriteEndElement();
                writer.WriteStartElement("Commentaire");
                writer.WriteCData(_archiveInfo.Commentaire);
                writer.WriteEndElement();
                writer.WriteStartElement("IsCrypted");
                // The flag is written as the literal text True or False.
                writer.WriteCData(_archiveInfo.Iscrypted ? "True" : "False");
                writer.WriteEndElement();
                writer.WriteStartElement("Secretkey");
                writer.WriteCData(_archiveInfo.Secretkey);
                writer.WriteEndElement();
                writer.WriteStartElement("Secretkeysalt");
                writer.WriteCData(_archiveInfo.Secretkeysalt);
                writer.WriteEndElement();
                writer.WriteStartElement("DruidesTransmissionId");
                writer.WriteCData(_archiveInfo.DruidesTransmissionId);
                writer.WriteEndElement();
                writer.WriteStartElement("DruidesBasketSignature");
                writer.WriteCData(_archiveInfo.DruidesBasketSignature);
                writer.WriteEndElement();
                writer.WriteStartElement("OnlyHvi");
                // String.Format gives the text form of OnlyHvi, whatever its type.
                writer.WriteCData(String.Format("{0}", _archiveInfo.OnlyHvi));
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                // The writer is closed before hashing so the digest covers the complete, flushed
                // file.
                writer.Close();

                //génere le fichier manifest
                SManifeste = new StreamWriter(sFileManifesteDesc, false);
                SManifeste.Write(ControlIntegrite.CalculSha256HashFile(sFileDesc) + "\r\n");
            }
            catch (Exception e)
            {
                // The rethrown exception keeps only the original message.
                throw (new Exception("Erreur à la création du fichier d'information. Message : " + e.Message));
            }
            finally
            {
                // This closing covers the failure path; on success the writer is already closed
                // and closing it again has no effect.
                if (writer != null) writer.Close();
                if (SManifeste != null) SManifeste.Close();
            }
            return;
        }
        #endregion


        #region Méthodes privées


        /// <summary>
        /// Writes the given bytes to rep\crypt_data.zip, copies that file over rep\data.zip
        /// (replacing any existing one), then deletes the staging file; any error is rewrapped with
        /// its message.
        /// </summary>
        public void CrypterDataZip(byte[] encryptDataZip, string rep)
        {
            try
            {
                //generer le fichier datazip
                string sFile = rep + "\\crypt_data.zip";
                using (FileStream fs = new FileStream(sFile, FileMode.Create))
                {
                    for (int k = 0; k < encryptDataZip.Length; k++)
                        fs.WriteByte(encryptDataZip[k]);

                    fs.Seek(0, SeekOrigin.Begin);
                }
                //fin de génération et renommage de data.zip
                File.Copy(sFile, rep + "\\data.zip", true);
                File.Delete(sFile);
            }
            catch (Exception e)
            {
                throw (new Exception("Erreur lors de cryptage de donnnées. Message :" + e.Message));
            }
        }

        /// <summary>
        /// Reads from the stream's current position into an array sized by Length, so the stream
        /// must support Length. For example, with Length 10 and position 4 it asks for 10 bytes,
        /// gets only 6, then Read returns 0 and EndOfStreamException is thrown.
        /// </summary>
        public static byte[] StreamtoByteArray(Stream stream)
        {
            // Build the buffer and fill it
            int idx = 0;
            int count = (int)stream.Length;

            byte[] res = new byte[count];

            while (count > 0)
            {
                // Read may return fewer bytes than requested, so the loop advances idx and lowers
                // count until the buffer is full.
                int n = stream.Read(res, idx, count);

                // It Seriously shouldn't happen, but just in case
                if (n <= 0)
                {
                    throw new System.IO.EndOfStreamException();
                }

                count -= n;
                idx += n;
            }

            return res;
        }

        /// <summary>
        /// Loads a whole existing file into memory; FileMode.Open throws if the path does not
        /// exist.
        /// </summary>
        public static byte[] FileToByteArray(string path)
        {
            // Open file for reading
            System.IO.FileStream fsSource = new System.IO.FileStream(path,
                                                                     System.IO.FileMode.Open);

            // Fill the source buffer with the source stream            

            byte[] dataBytes = StreamtoByteArray(fsSource);

            // close file
            fsSource.Close();

            // Return byte array
            return dataBytes;
        }

        /// <summary>
        /// Encrypts with the defaults of Aes.Create (CBC mode, PKCS7 padding). The key must be 16,
        /// 24 or 32 bytes and the IV 16 bytes, or CreateEncryptor throws. For example, 100 plain
        /// bytes give 112 encrypted bytes, padded up to the next multiple of 16. Empty arrays are
        /// rejected with ArgumentNullException, as null ones are.
        /// </summary>
        private static byte[] encryptAES(byte[] plain, byte[] encKey, byte[] encIV)
        {
            if (plain == null || plain.Length <= 0)
            {
                throw new ArgumentNullException("plain");
            }

            if (encKey == null || encKey.Length <= 0)
            {
                throw new ArgumentNullException("key");
            }

            if (encIV == null || encIV.Length <= 0)
            {
                throw new ArgumentNullException("iv");
            }

            byte[] encrypted;

            using (Aes aesAlg = Aes.Create())
            {
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(encKey, encIV);

                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {                       
                        csEncrypt.Write(plain, 0, plain.Length);
                        // FlushFinalBlock writes the last, padded block; without it the output
                        // would lack its final block.
                        csEncrypt.FlushFinalBlock();
                        csEncrypt.Close();
                        // MemoryStream.ToArray still returns the content after the stream has been
                        // closed.
                        encrypted = msEncrypt.ToArray();
                        msEncrypt.Close();
                    }
                }
            }

            return encrypted;
        }
        /// <summary>
        /// Deletes only the files directly in the folder; subfolders and their contents are left in
        /// place.
        /// </summary>
        private void DeleteAllFilesFolder(string folderPath)
        {
            DirectoryInfo di = new DirectoryInfo(folderPath);

            foreach (FileInfo file in di.GetFiles())
            {
                DeleteFile(file.FullName);
            }
        }
        /// <summary>
        /// A missing file is ignored; a failed deletion is rethrown with the path in its message.
        /// </summary>
        private void DeleteFile(string sPath)
        {
            if (System.IO.File.Exists(sPath) == true)
            {
                try
                {
                    File.Delete(sPath);
                }
                catch (Exception e)
                {
                    throw new Exception("Le fichier : " + sPath + " n'a pas pu être effacé correctement. Message : " + e.Message);
                }
            }
        }
        /// <summary>
        /// Deletes the folder's top-level files, then removes the whole tree recursively; a missing
        /// folder is ignored.
        /// </summary>
        private void DeleteDir(string sPath)
        {
            try
            {
                if (Directory.Exists(sPath))
                {
                    DirectoryInfo folder = new DirectoryInfo(sPath);
                    foreach (FileInfo file in folder.GetFiles())
                    {
                        if (System.IO.File.Exists(file.FullName) == true)
                            File.Delete(file.FullName);
                    }

                    Directory.Delete(sPath, true);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Le répertoire : " + sPath + " n'a pas pu être effacé correctement. Message : " + e.Message);
            }
        }
        /// <summary>
        /// Always starts from an empty folder: any existing folder at that path is deleted with all
        /// its contents before being recreated.
        /// </summary>
        private void CreatDirectory(string sDir)
        {
            DeleteDir(sDir);
            try
            {
                Directory.CreateDirectory(sDir);
            }
            catch (Exception e)
            {
                throw new Exception("Le répertoire : " + sDir + " n'a pas pu être créé correctement. Message : " + e.Message);
            }
        }
        #endregion
    }

}

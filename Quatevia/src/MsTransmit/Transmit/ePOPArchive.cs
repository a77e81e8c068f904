/*
 * Packs, reads, verifies and splits zip archives whose metadata lives in a Description.xml entry
 * next to a data file (Donnees.dat) and hash files. All work goes through one temporary directory,
 * so the RepertoireTemporaire property must be set before anything else. Each operation empties
 * that directory, extracts a zip into it, works on the extracted files, and empties it again in a
 * finally block. The metadata fields are filled either by the setters or by recupereInfosArchive,
 * and genereDesc writes them back out in the same element order, with a SHA-256 hash file beside
 * them. genereFichierePMSI chains these steps to re-emit an archive either as one zip or as
 * numbered 5 Mo parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.Xml;
using System.IO;

namespace MsTransmit.Transmit
{
    /// <summary>
    /// Classe d'archive PMSI
    /// </summary>
    public class ePOPArchive
    {
        #region Fields
        /// <summary>
        /// Each sFILE_* holds the entry name used inside the zip, and its sFILE_MANIFESTE_* partner
        /// holds the full path of that file in the temporary directory. The constructor leaves the
        /// names empty and the paths null until RepertoireTemporaire is set.
        /// </summary>
        private string sFILE_DESCRIPTION;
        private string sFILE_MANIFESTE_DESCRIPTION;
        private string sFILE_INTEGRITE;
        private string sFILE_MANIFESTE_INTEGRITE;
        private string sFILE_INTEGRITE2;
        private string sFILE_MANIFESTE_INTEGRITE2;
        private string sFILE_CERTIFICAT;
        private string sFILE_MANIFESTE_CERTIFICAT;
        private string sFILE_XSD_DESCRIPTION;
        private string sFILE_MANIFESTE_XSD_DESCRIPTION;
        /// <summary>
        /// Holds the paths added through ajoutFichier. Only the ArchiveID getter reads them, and
        /// razArchive empties the list.
        /// </summary>
        private ArrayList al_ListeFichiers;
        /// <summary>
        /// Working directory shared by every extract, generate and clean-up step. supprUniteTravail
        /// deletes all files directly inside it, so it should hold nothing else.
        /// </summary>
        private string sRepertoireTemporaire;
        private string sFINESS;
        private string sANNEE;
        private string sAPPLICATION_GENERATRICE;
        private string sSIGNATURE_APPLICATION_GENERATRICE;
        private string sCHAMP_PMSI;
        private string sSTATUT;
        private string sAPPLICATION_CIBLE;
        private string sPERIODE;
        private string sTYPE_ARCHIVE;
        private string sARCHIVE_FILE_PATH;
        /// <summary>
        /// The part count and zero-based part index are kept as strings because they are copied
        /// verbatim into the description's parties and numero elements. The constructor starts them
        /// at "1" and "0".
        /// </summary>
        private string sNB_PARTIES_ARCHIVE;
        private string sNUMERO_ARCHIVE;
        private string sARCHIVE_ID;
        private string sSIGNATURE_POP;
        private string sDATAFILE_NAME;
        private string sCOMMENTAIRE;
        /// <summary>
        /// Round-trips through the description as "1" for true and "0" for false.
        /// </summary>
        private bool bIS_CRYPTED;
        private string sSECRETKEY;
        private string sSECRETKEYSALT;
        private string sDRUIDES_TRANSMISSION_ID;
        private string sDRUIDES_BASKET_SIGNATURE;
        /// <summary>
        /// Written with format {0:0} and read back with ReadElementContentAsInt, so a non-integer
        /// onlyHvi element makes recupereInfosArchive throw.
        /// </summary>
        private int iONLY_HVI;
        private byte[] sePASS_CERTIF;
        #endregion Fields

        #region Public properties
        public string RepertoireTemporaire
        {
            get
            {
                return sRepertoireTemporaire;
            }
            // Setting the directory also fixes the five entry names and derives each full path
            // with Path.Combine; for example, a directory C:\tmp gives C:\tmp\Description.xml. The
            // paths are only recomputed here, so changing the directory means setting it again
            // through this setter.
            set
            {
                sRepertoireTemporaire = value;
                sFILE_INTEGRITE = "Donnees.dat";
                sFILE_MANIFESTE_INTEGRITE = Path.Combine(sRepertoireTemporaire, sFILE_INTEGRITE);
                sFILE_CERTIFICAT = "Certificat.xml";
                sFILE_MANIFESTE_CERTIFICAT = Path.Combine(sRepertoireTemporaire, sFILE_CERTIFICAT);
                sFILE_DESCRIPTION = "Description.xml";
                sFILE_MANIFESTE_DESCRIPTION = Path.Combine(sRepertoireTemporaire, sFILE_DESCRIPTION);
                sFILE_INTEGRITE2 = "Integrite.xml";
                sFILE_MANIFESTE_INTEGRITE2 = Path.Combine(sRepertoireTemporaire, sFILE_INTEGRITE2);
                sFILE_XSD_DESCRIPTION = "Description.xsd";
                sFILE_MANIFESTE_XSD_DESCRIPTION = Path.Combine(sRepertoireTemporaire, sFILE_XSD_DESCRIPTION);
            }
        }
        public string Finess
        {
            get
            {
                return sFINESS;
            }
            set
            {
                sFINESS = value;
            }
        }
        public string Annee
        {
            get
            {
                return sANNEE;
            }
            set
            {
                sANNEE = value;
            }
        }
        public string ApplicationGeneratrice
        {
            get
            {
                return sAPPLICATION_GENERATRICE;
            }
            set
            {
                sAPPLICATION_GENERATRICE = value;
            }
        }
        public string SignatureApplicationGeneratrice
        {
            get
            {
                return sSIGNATURE_APPLICATION_GENERATRICE;
            }
            set
            {
                sSIGNATURE_APPLICATION_GENERATRICE = value;
            }
        }
        public string ChampPMSI
        {
            get
            {
                return sCHAMP_PMSI;
            }
            set
            {
                sCHAMP_PMSI = value;
            }
        }
        public string Statut
        {
            get
            {
                return sSTATUT;
            }
            set
            {
                sSTATUT = value;
            }
        }
        public string ApplicationCible
        {
            get
            {
                return sAPPLICATION_CIBLE;
            }
            set
            {
                sAPPLICATION_CIBLE = value;
            }
        }
        public string Periode
        {
            get
            {
                return sPERIODE;
            }
            set
            {
                sPERIODE = value;
            }
        }
        public string TypeArchive
        {
            get
            {
                return sTYPE_ARCHIVE;
            }
            set
            {
                sTYPE_ARCHIVE = value;
            }
        }
        public string ArchiveFilePath
        {
            get
            {
                return sARCHIVE_FILE_PATH;
            }
            set
            {
                sARCHIVE_FILE_PATH = value;
            }
        }
        public string NbPartiesArchive
        {
            get
            {
                return sNB_PARTIES_ARCHIVE;
            }
            set
            {
                sNB_PARTIES_ARCHIVE = value;
            }
        }
        public string NumeroArchive
        {
            get
            {
                return sNUMERO_ARCHIVE;
            }
            set
            {
                sNUMERO_ARCHIVE = value;
            }
        }
        public string ArchiveID
        {
            get
            {
                // When no identifier has been set or read, one is computed on each call by
                // ControlIntegrite.CalculVersion from the paths given to ajoutFichier, in the
                // order they were added. An identifier read from a description's uuid element
                // takes precedence.
                if(string.IsNullOrEmpty(sARCHIVE_ID))
                {
                    return ControlIntegrite.CalculVersion((string[])al_ListeFichiers.ToArray(typeof(string)));
                }
                else
                {
                    return sARCHIVE_ID;
                }
            }
            set
            {
                sARCHIVE_ID = value;
            }
        }
        public string SignaturePOP
        {
            get
            {
                return sSIGNATURE_POP;
            }
            set
            {
                sSIGNATURE_POP = value;
            }
        }
        public string DatafileName
        {
            get
            {
                return sDATAFILE_NAME;
            }
            set
            {
                sDATAFILE_NAME = value;
            }
        }
        public string Commentaire
        {
            get
            {
                return sCOMMENTAIRE;
            }
            set
            {
                sCOMMENTAIRE = value;
            }
        }
        public bool Iscrypted
        {
            get
            {
                return bIS_CRYPTED;
            }
            set
            {
                bIS_CRYPTED = value;
            }
        }
        public string Secretkey
        {
            get
            {
                return sSECRETKEY;
            }
            set
            {
                sSECRETKEY = value;
            }
        }
        public string Secretkeysalt
        {
            get
            {
                return sSECRETKEYSALT;
            }
            set
            {
                sSECRETKEYSALT = value;
            }
        }
        public string DruidesTransmissionId
        {
            get
            {
                return sDRUIDES_TRANSMISSION_ID;
            }
            set
            {
                sDRUIDES_TRANSMISSION_ID = value;
            }
        }
        public string DruidesBasketSignature
        {
            get
            {
                return sDRUIDES_BASKET_SIGNATURE;
            }
            set
            {
                sDRUIDES_BASKET_SIGNATURE = value;
            }
        }
        public int OnlyHvi
        {
            get
            {
                return iONLY_HVI;
            }
            set
            {
                iONLY_HVI = value;
            }
        }
        public byte[] ePassCertifFileName
        {
            get
            {
                return sePASS_CERTIF;
            }
            set
            {
                sePASS_CERTIF = value;
            }
        }
        #endregion Public properties

        #region Constructeur
        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public ePOPArchive()
        {
            this.sFILE_INTEGRITE = string.Empty;
            this.sFILE_CERTIFICAT = string.Empty;
            this.sFILE_DESCRIPTION = string.Empty;
            this.sFILE_INTEGRITE2 = string.Empty;
            this.sFILE_XSD_DESCRIPTION = string.Empty;
            // A new archive describes a single part numbered 0, the same values genereFichierePMSI
            // writes for an unsplit archive.
            this.sNB_PARTIES_ARCHIVE = "1";
            this.sNUMERO_ARCHIVE = "0";
            this.sDATAFILE_NAME = Datafile.NAME;
            this.al_ListeFichiers = new System.Collections.ArrayList();
            // Makes the code-page encodings available to System.Text.Encoding; the registration
            // applies to the whole process, not just this instance.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }
        #endregion Constructeur

        #region Methodes publiques
        /// <summary>
        /// Methode pour ajouter des fichiers dans l'archive
        /// </summary>
        public void ajoutFichier(string sFilePath)
        {
            try
            {
                // The ArrayList accepts duplicates and null as they are, and they then take part
                // in the ArchiveID computation.
                this.al_ListeFichiers.Add(sFilePath);
            }
            catch (Exception ecx)
            {
                throw ecx;
            }
        }
        /// <summary>
        /// Resets the list and every metadata field to empty, false or 0 ahead of a fresh read.
        /// Unlike the constructor, it leaves parties, numero and the data file name empty rather
        /// than "1", "0" and Datafile.NAME. It keeps the temporary directory, the derived paths and
        /// ePassCertifFileName.
        /// </summary>
        public void razArchive()
        {
            this.al_ListeFichiers.Clear();
            this.sANNEE = string.Empty;
            this.sAPPLICATION_CIBLE = string.Empty;
            this.sAPPLICATION_GENERATRICE = string.Empty;
            this.sARCHIVE_FILE_PATH = string.Empty;
            this.sCHAMP_PMSI = string.Empty;
            this.sCOMMENTAIRE = string.Empty;
            this.sDATAFILE_NAME = string.Empty;
            this.sFINESS = string.Empty;
            this.sNB_PARTIES_ARCHIVE = string.Empty;
            this.sNUMERO_ARCHIVE = string.Empty;
            this.sPERIODE = string.Empty;
            this.sSIGNATURE_APPLICATION_GENERATRICE = string.Empty;
            this.sSTATUT = string.Empty;
            this.sTYPE_ARCHIVE = string.Empty;
            this.sARCHIVE_ID = string.Empty;
            this.sSIGNATURE_POP = string.Empty;
            this.sSECRETKEY = string.Empty;
            this.sSECRETKEYSALT = string.Empty;
            this.sDRUIDES_TRANSMISSION_ID = string.Empty;
            this.bIS_CRYPTED = false;
            this.sDRUIDES_BASKET_SIGNATURE = string.Empty;
            this.iONLY_HVI = 0;
        }
        #endregion Methodes publiques

        #region Methodes privees
        /// <summary>
        /// Deletes only the files directly inside the temporary directory, not subdirectories, and
        /// the directory must already exist or GetFiles throws. It runs before each
        /// ZipFile.ExtractToDirectory call because that overload throws when an extracted file
        /// already exists.
        /// </summary>
        private void supprUniteTravail()
        {
            DirectoryInfo di = new DirectoryInfo(sRepertoireTemporaire);

            foreach (FileInfo f in di.GetFiles())
            {
                supprFichier(f.FullName);
            }
        }
        /// <summary>
        /// A missing file is skipped silently; a failed delete becomes an Exception whose message
        /// names the file and carries the underlying message.
        /// </summary>
        private void supprFichier(string sFile)
        {
            if (File.Exists(sFile))
            {
                try
                {
                    File.Delete(sFile);
                }
                catch (Exception ecx)
                {
                    throw new Exception("suppression du fichier " + sFile + " impossible -> " + ecx.Message);
                }
            }
        }
        /// <summary>
        /// Methode permettant de recuperer les infos du fichier Description.xml dans l'archive
        /// </summary>
        /// <param name="sFile">Chemin du fichier d'archive</param>
        /// <returns>true si la récupération des données s'est passée sans problème</returns>
        public bool recupereInfosArchive(string sFile)
        {
            System.Xml.XmlTextReader drReader = null;

            // Resetting first means elements absent from the description leave empty values rather
            // than those of a previously read archive.
            razArchive();

            try
            {
                // Clearing first lets the extraction below succeed even when files from an earlier
                // run remain.
                supprUniteTravail();

                //Extraction du fichier
                ZipFile.ExtractToDirectory(sFile, sRepertoireTemporaire);

                //Lecture du fichier Description.xml
                drReader = new System.Xml.XmlTextReader(sFILE_MANIFESTE_DESCRIPTION);
                // With no resolver, no external DTD or entity referenced by the description is
                // fetched.
                drReader.XmlResolver = null;
                // ReadElementString leaves the reader on the node after the element's end tag, so
                // the checks further down in the same pass already see the next element. Because
                // the checks follow the order in which genereDesc writes the elements, consecutive
                // elements are consumed in a single pass. An element whose check comes earlier
                // than the one just read is not matched until the reader has moved past its start
                // tag.
                while (drReader.Read())
                {
                    if (drReader.Name.Equals("fin"))
                    {
                        this.sFINESS = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("an"))
                    {
                        this.sANNEE = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("typeArchive"))
                    {
                        this.sTYPE_ARCHIVE = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("appliCible"))
                    {
                        this.sAPPLICATION_CIBLE = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("appliGeneratrice"))
                    {
                        this.sAPPLICATION_GENERATRICE = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("signatureAppliGeneratrice"))
                    {
                        this.sSIGNATURE_APPLICATION_GENERATRICE = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("periode"))
                    {
                        this.sPERIODE = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("pmsi"))
                    {
                        this.sCHAMP_PMSI = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("statut"))
                    {
                        this.sSTATUT = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("parties"))
                    {
                        this.sNB_PARTIES_ARCHIVE = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("numero"))
                    {
                        this.sNUMERO_ARCHIVE = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("uuid"))
                    {
                        this.sARCHIVE_ID = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("signature"))
                    {
                        this.sSIGNATURE_POP = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("dataFileName"))
                    {
                        this.sDATAFILE_NAME = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("commentaire"))
                    {
                        this.sCOMMENTAIRE = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("isCrypted"))
                    {
                        // Only the exact text "1" marks the archive as encrypted; any other text,
                        // including empty, gives false.
                        this.bIS_CRYPTED = (drReader.ReadElementString() == "1" ? true : false);
                    }
                    if (drReader.Name.Equals("secretkey"))
                    {
                        this.sSECRETKEY = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("secretkeysalt"))
                    {
                        this.sSECRETKEYSALT = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("transmissionId"))
                    {
                        this.sDRUIDES_TRANSMISSION_ID = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("basketSignature"))
                    {
                        this.sDRUIDES_BASKET_SIGNATURE = drReader.ReadElementString();
                    }
                    if (drReader.Name.Equals("onlyHvi"))
                    {
                        this.iONLY_HVI = drReader.ReadElementContentAsInt();
                    }
                }
                return true;
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs whether the method returns or throws, so no extracted file remains
                // afterwards. The reader is closed first because an open Description.xml could
                // block its deletion.
                if (drReader != null)
                {
                    drReader.Close();
                }
                supprUniteTravail();
            }
        }
        /// <summary>
        /// Returns false rather than throwing when the archive file is missing, when any of the
        /// four expected entries is absent after extraction, or when either
        /// ControlIntegrite.VerifieIntegrite check fails for its pair. Extraction or I/O failures
        /// are rethrown with a French prefix on the message.
        /// </summary>
        public bool verifieArchive(string sFileArchivePop)
        {
            if (!File.Exists(sFileArchivePop))
            {
                return false;
            }
            try
            {
                supprUniteTravail();
                //Extraction du fichier
                ZipFile.ExtractToDirectory(sFileArchivePop, sRepertoireTemporaire);

                // Certificat.xml is not among the required entries.
                if (!File.Exists(sFILE_MANIFESTE_INTEGRITE) || !File.Exists(sFILE_MANIFESTE_INTEGRITE2) || !File.Exists(sFILE_MANIFESTE_DESCRIPTION) || !File.Exists(sFILE_MANIFESTE_XSD_DESCRIPTION))
                {
                    return false;
                }
                // Pairs the data file with Integrite.xml, then pairs Description.xml with
                // Description.xsd, which is the file genereDesc fills with the description's
                // SHA-256 hash.
                if (!ControlIntegrite.VerifieIntegrite(sFILE_MANIFESTE_INTEGRITE, sFILE_MANIFESTE_INTEGRITE2))
                {
                    return false;
                }
                if (!ControlIntegrite.VerifieIntegrite(sFILE_MANIFESTE_DESCRIPTION, sFILE_MANIFESTE_XSD_DESCRIPTION))
                {
                    return false;
                }
            }
            catch (Exception ecx)
            {
                throw new Exception("vérification de l'archive -> " + ecx.Message);
            }
            finally
            {
                // Also runs on the early false returns inside the try, so the temporary directory
                // is emptied on every path once extraction has been attempted.
                supprUniteTravail();
            }
            return true;
        }
        /// <summary>
        /// Methode permettant de decouper un fichier en plusieurs fichiers plus petit
        /// </summary>
        /// <param name="sFile">Fichier à découper</param>
        /// <param name="sRepertoireEnvoi">Répertoire d'envoi</param>
        /// <param name="iDECOUPE_TAILLE">Taille de découpage</param>
        private bool decoupeFichier(string sFile, string sRepertoireEnvoi, int iDECOUPE_TAILLE)
        {
            // Splits sFile into 1.part, 2.part and so on in sRepertoireEnvoi, each of
            // iDECOUPE_TAILLE bytes except possibly the last. For example, a 12582912-byte file
            // cut at 5242880 gives parts of 5242880, 5242880 and 2097152 bytes.
            FileStream fsSource = null;
            BinaryReader brSource = null;

            try
            {
                fsSource = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.Read, 10000, true);
                brSource = new BinaryReader(fsSource);

                byte[] btIn;
                int iCurNum = 1;
                do
                {
                    // ReadBytes returns fewer bytes only at end of file, so a short chunk ends the
                    // loop. For an exact multiple such as 10485760 bytes, the third read returns 0
                    // bytes, no empty part is written, and the loop stops. An empty source gives
                    // no part at all.
                    btIn = brSource.ReadBytes(iDECOUPE_TAILLE);

                    if (btIn.Length > 0)
                    {
                        FileStream fsDest = null;
                        BinaryWriter brDest = null;

                        try
                        {
                            // OpenOrCreate does not truncate an existing file, so the target
                            // directory is expected to start empty; genereFichierePMSI recreates
                            // it just before calling.
                            fsDest = new FileStream(Path.Combine(sRepertoireEnvoi, iCurNum.ToString() + ".part"), FileMode.OpenOrCreate, FileAccess.Write, FileShare.Write, 10000, true);
                            brDest = new BinaryWriter(fsDest);

                            brDest.Write(btIn);
                        }
                        catch (Exception ecx)
                        {
                            throw (ecx);
                        }
                        finally
                        {
                            if (fsDest != null)
                            {
                                fsDest.Close(); fsDest = null;
                            }
                            if (brDest != null)
                            {
                                brDest.Close(); brDest = null;
                            }
                        }
                        // Part file numbers start at 1, while genereFichierePMSI numbers its part
                        // archives from 0.
                        iCurNum++;
                    }
                }
                while (btIn.Length == iDECOUPE_TAILLE);
            }
            catch (Exception ex)
            {
                throw new Exception("découpage de l'archive -> " + ex.Message);
            }
            finally
            {
                if (fsSource != null)
                {
                    fsSource.Close(); fsSource = null;
                }
                if (brSource != null)
                {
                    brSource.Close(); brSource = null;
                }
            }

            return true;
        }
        /// <summary>
        /// Writes every metadata field as a CDATA element under archiveDescription, in the fixed
        /// order recupereInfosArchive relies on. It then writes the SHA-256 hash of the finished
        /// XML, followed by CRLF, to the second path, overwriting that file.
        /// </summary>
        public void genereDesc(string sFileDesc, string sFileManifesteDesc)
        {
            XmlWriter xmlDesc = null;
            StreamWriter stwManifesteDescription = null;
            try
            {
                //Creation du fichier description.xml
                xmlDesc = new XmlTextWriter(sFileDesc, System.Text.Encoding.Default);
                // Passing true marks the document as standalone in the XML declaration.
                xmlDesc.WriteStartDocument(true);
                xmlDesc.WriteStartElement("archiveDescription");
                xmlDesc.WriteStartElement("fin");
                xmlDesc.WriteCData(sFINESS);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("an");
                xmlDesc.WriteCData(sANNEE);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("typeArchive");
                xmlDesc.WriteCData(sTYPE_ARCHIVE);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("appliCible");
                xmlDesc.WriteCData(sAPPLICATION_CIBLE);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("appliGeneratrice");
                xmlDesc.WriteCData(sAPPLICATION_GENERATRICE);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("signatureAppliGeneratrice");
                xmlDesc.WriteCData(sSIGNATURE_APPLICATION_GENERATRICE);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("periode");
                xmlDesc.WriteCData(sPERIODE);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("pmsi");
                xmlDesc.WriteCData(sCHAMP_PMSI);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("statut");
                xmlDesc.WriteCData(sSTATUT);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("parties");
                xmlDesc.WriteCData(sNB_PARTIES_ARCHIVE);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("numero");
                xmlDesc.WriteCData(sNUMERO_ARCHIVE);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("uuid");
                xmlDesc.WriteCData(sARCHIVE_ID);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("signature");
                xmlDesc.WriteCData(sSIGNATURE_POP);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("dataFileName");
                xmlDesc.WriteCData(sDATAFILE_NAME);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("commentaire");
                xmlDesc.WriteCData(sCOMMENTAIRE);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("isCrypted");
                xmlDesc.WriteCData(bIS_CRYPTED ? "1" : "0");
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("secretkey");
                xmlDesc.WriteCData(sSECRETKEY);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("secretkeysalt");
                xmlDesc.WriteCData(sSECRETKEYSALT);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("transmissionId");
                xmlDesc.WriteCData(sDRUIDES_TRANSMISSION_ID);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("basketSignature");
                xmlDesc.WriteCData(sDRUIDES_BASKET_SIGNATURE);
                xmlDesc.WriteEndElement();
                xmlDesc.WriteStartElement("onlyHvi");
                // Format {0:0} renders the int with no decimals; for example, 1 becomes "1", which
                // ReadElementContentAsInt reads back.
                xmlDesc.WriteCData(string.Format("{0:0}", iONLY_HVI));
                xmlDesc.WriteEndElement();
                xmlDesc.WriteEndDocument();
                xmlDesc.Flush();
                // Closing here, before hashing, completes and releases the XML file so that the
                // hash below covers all of it.
                xmlDesc.Close();

                //Creation du fichier Manifeste_Description.txt
                stwManifesteDescription = new StreamWriter(sFileManifesteDesc, false);
                // Only the hash and a CRLF are written, and the file is overwritten rather than
                // appended to.
                stwManifesteDescription.Write(ControlIntegrite.CalculSha256HashFile(sFileDesc) + "\r\n");
            }
            catch (Exception ecx)
            {
                throw new Exception("génération du fichier de description -> " + ecx.Message);
            }
            finally
            {
                if (xmlDesc != null)
                {
                    xmlDesc.Close();
                }
                if (stwManifesteDescription != null)
                {
                    stwManifesteDescription.Close();
                }
            }
        }
        /// <summary>
        /// Méthode permettant de générer les archives passées ou mises à jour aux établissements
        /// </summary>
        /// <param name="sFileArchivePanier">Archive de Panier</param>
        /// <param name="sFileArchiveExportPop">Archive de receptaclePop (vide ou avec les données du panier)</param>
        /// <param name="bExportPop">Génère un receptaclePOP avec archive dans receptacle générale</param>
        /// <param name="sRepertoireEnvoi">Répertoire de l'établissement</param>
        public bool genereFichierePMSI(string sFileArchivePanier, string sFileArchiveExportPop, bool bExportPop, string sRepertoireEnvoi)
        {
            // Re-emits the source archive as one zip named sFileArchiveExportPop.zip. When the
            // archive is 5 Mo or more and bExportPop is false, it instead emits one zip per 5 Mo
            // slice of Donnees.dat, named sFileArchiveExportPop.0.zip, .1.zip and so on. Each
            // output carries a regenerated description whose parties and numero reflect the split.
            try
            {
                supprUniteTravail();

                razArchive();
                //Récupération des infos de l'archive à redispatcher
                this.recupereInfosArchive(sFileArchivePanier);

                //Extraction des fichiers
                ZipFile.ExtractToDirectory(sFileArchivePanier, sRepertoireTemporaire);

                FileInfo fiArchive = new FileInfo(sFileArchivePanier);
                // The threshold is tested against the zip file's own size: 5 × 1024 × 1024 =
                // 5242880 bytes. A 3 Mo archive, or any archive when bExportPop is true, takes the
                // single-archive branch.
                if (fiArchive.Length < 5242880 || bExportPop) //5 Mo
                {
                    // The old description and hash are deleted before regeneration. All other
                    // extracted entries, Donnees.dat included, are zipped back unchanged.
                    this.supprFichier(sFILE_MANIFESTE_DESCRIPTION);
                    this.supprFichier(sFILE_MANIFESTE_XSD_DESCRIPTION);

                    sNB_PARTIES_ARCHIVE = "1";
                    sNUMERO_ARCHIVE = "0";

                    // The description written here still carries the data file name read from the
                    // source archive; the field is set to Datafile.NAME only after this call.
                    this.genereDesc(sFILE_MANIFESTE_DESCRIPTION, sFILE_MANIFESTE_XSD_DESCRIPTION);

                    sDATAFILE_NAME = Datafile.NAME;

                    // ZipFile.CreateFromDirectory throws if the target file already exists, which
                    // is why any earlier output is deleted first.
                    this.supprFichier(sFileArchiveExportPop + ".zip");

                    System.IO.Compression.ZipFile.CreateFromDirectory(sRepertoireTemporaire, sFileArchiveExportPop + ".zip");
                }
                else
                {
                    //Création du répertoire d'envoi
                    string repertoireTemp = Path.Combine(sRepertoireEnvoi, "EnvoiTemporaire");
                    // The part files go under sRepertoireEnvoi\EnvoiTemporaire, which is deleted
                    // and recreated empty here.
                    this.createDirectory(repertoireTemp);

                    //Découpe du fichier de l'archive
                    this.decoupeFichier(sFILE_MANIFESTE_INTEGRITE, repertoireTemp, 5242880);

                    DirectoryInfo di = new DirectoryInfo(repertoireTemp);
                    List<FileInfo> fileList = new List<FileInfo>(di.GetFiles());
                    // Sorts by the number before the first dot, so 10.part follows 9.part instead
                    // of landing between 1.part and 2.part as a name sort would put it. Every file
                    // in the directory must therefore have a numeric name.
                    fileList.Sort((f1, f2) => int.Parse(Path.GetFileName(f1.Name).Split('.')[0]).CompareTo(int.Parse(Path.GetFileName(f2.Name).Split('.')[0])));

                    int nbParts = fileList.Count;

                    // For example, a 12 Mo Donnees.dat gives three parts, so parties is "3" in
                    // every description and numero is 0, 1 and 2 in turn.
                    sNB_PARTIES_ARCHIVE = nbParts.ToString();

                    for (int i = 0; i < nbParts; i++)
                    {
                        sNUMERO_ARCHIVE = i.ToString();

                        this.supprFichier(sFILE_MANIFESTE_DESCRIPTION);
                        this.supprFichier(sFILE_MANIFESTE_XSD_DESCRIPTION);

                        // Each description names its own part file; for example, numero 0 names
                        // "1.part".
                        sDATAFILE_NAME = fileList[i].Name;

                        this.genereDesc(sFILE_MANIFESTE_DESCRIPTION, sFILE_MANIFESTE_XSD_DESCRIPTION);

                        StreamWriter streamConndDatafile = null;
                        try
                        {
                            // Integrite.xml is overwritten for each part with the SHA-256 hash of
                            // that part alone.
                            streamConndDatafile = new StreamWriter(sFILE_MANIFESTE_INTEGRITE2, false);
                            streamConndDatafile.Write(ControlIntegrite.CalculSha256HashFile(fileList[i].FullName) + "\r\n");
                        }
                        catch (Exception ecx)
                        {
                            throw ecx;
                        }
                        finally
                        {
                            if (streamConndDatafile != null) { streamConndDatafile.Close(); streamConndDatafile = null; }
                        }

                        string sPartFileExportPop = sFileArchiveExportPop + ".";

                        this.supprFichier(sPartFileExportPop + i.ToString() + ".zip"); // suppression de l'archive

                        // Each part zip holds four entries: the part file, Integrite.xml,
                        // Description.xml and Description.xsd. Neither Certificat.xml nor the
                        // unsplit Donnees.dat is added.
                        using (ZipArchive archive = ZipFile.Open(sPartFileExportPop + i.ToString() + ".zip", ZipArchiveMode.Create))
                        {
                            archive.CreateEntryFromFile(fileList[i].FullName, fileList[i].Name);
                            archive.CreateEntryFromFile(sFILE_MANIFESTE_INTEGRITE2, sFILE_INTEGRITE2);
                            archive.CreateEntryFromFile(sFILE_MANIFESTE_DESCRIPTION, sFILE_DESCRIPTION);
                            archive.CreateEntryFromFile(sFILE_MANIFESTE_XSD_DESCRIPTION, sFILE_XSD_DESCRIPTION);
                        }
                    }

                    // Removes the part files once every part archive has been written.
                    this.supprDirectory(repertoireTemp);
                }
            }
            catch (Exception ecx)
            {
                throw new Exception("génération des fichiers PMSI -> " + ecx.Message);
            }
            finally
            {
                // Empties the temporary directory whatever the outcome, including after a wrapped
                // exception.
                supprUniteTravail();
            }
            return true;
        }
        /// <summary>
        /// Deletes recursively and ignores a directory that does not exist; a failed delete becomes
        /// an Exception naming the directory.
        /// </summary>
        private void supprDirectory(string direcotry)
        {
            if (Directory.Exists(direcotry))
            {
                try
                {
                    Directory.Delete(direcotry, true);
                }
                catch (Exception ecx)
                {
                    throw new Exception("suppression du répertoire " + direcotry + " impossible -> " + ecx.Message);
                }
            }
        }
        /// <summary>
        /// Deleting before creating guarantees the directory starts empty, which decoupeFichier's
        /// non-truncating writes depend on.
        /// </summary>
        private void createDirectory(string sDirectory)
        {
            supprDirectory(sDirectory);
            try
            {
                Directory.CreateDirectory(sDirectory);
            }
            catch (Exception ecx)
            {
                throw new Exception("création du répertoire " + sDirectory + " impossible -> " + ecx.Message);
            }
        }
        #endregion Methodes privees
    }
}

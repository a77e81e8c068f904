/*
 * Computes fingerprints of files and byte buffers and uses them for manifests and version strings.
 * CalculSha256HashFile returns a SHA-256 digest as lowercase hex, and CalculHashFiles,
 * CalculVersion, GenereManifeste and VerifieIntegrite all build on it; the first two hash a
 * temporary file holding either the files' concatenated bytes or one hex line per file. The MD5
 * helpers instead pass each digest byte through IntToBin and BinToBase32, giving two characters
 * per byte. Most methods rethrow failures as a plain Exception whose message is a French prefix
 * followed by the original message.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MsTransmit.Transmit
{
    public class ControlIntegrite
    {
        /// <summary>
        /// Indexed by the value of a 5-bit group, 0 to 31: the digits cover 0 to 9 and the letters
        /// A to V cover 10 to 31, so 5 maps to '5' and 31 to 'V'.
        /// </summary>
        private static char[] Base32Alphabet = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B' , 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V'};

        /// <summary>
        /// Hashes the files as one stream: their bytes are copied in array order into a temporary
        /// file, and that file is hashed with SHA-256. No separator is written, so only the
        /// concatenated bytes count, and reordering the paths changes the result.
        /// </summary>
        public static string CalculHashFiles(string[] sFilesPath)
        {

            // An empty list yields an empty string rather than the hash of empty input; a null
            // array throws here, outside the try, so it is not rewrapped.
            if (sFilesPath.Length == 0)
            {
                return string.Empty;
            }

            // Declared outside the try so the finally block can release whatever was opened before
            // a failure.
            TempFileCollection _TmpFiles = null;
            FileStream _fsSource = null;
            FileStream _fsReadFile = null;

            try
            {

                _TmpFiles = new TempFileCollection();
                // Registered with keepFile set to false, so the Delete in the finally block
                // removes the temporary file whether the hash succeeded or the copy failed.
                _TmpFiles.AddFile(_TmpFiles.BasePath + ".toHash.txt", false);
                _fsSource = new FileStream(_TmpFiles.BasePath + ".toHash.txt", System.IO.FileMode.Create);
                for (int i = 0; i < sFilesPath.Length; i++)
                {
                    // Reset on each pass so the finally blocks only ever see the stream opened in
                    // the current iteration.
                    _fsReadFile = null;
                    try
                    {
                        _fsReadFile = new FileStream(sFilesPath[i], System.IO.FileMode.Open, FileAccess.Read);
                        // The whole file is buffered at once, and its length is cast to int, so
                        // each file must fit in a single array.
                        byte[] _aRead = new byte[_fsReadFile.Length];
                        _fsReadFile.Read(_aRead, 0, (int)_fsReadFile.Length);
                        _fsSource.Write(_aRead, 0, (int)_fsReadFile.Length);
                        _fsSource.Flush();
                    }
                    finally
                    {
                        if (_fsReadFile != null)
                        {
                            _fsReadFile.Close();
                        }
                    }
                }

                // Closing before hashing flushes the copied bytes and releases the file, so
                // CalculSha256HashFile can open it for reading.
                _fsSource.Close();

                return CalculSha256HashFile(_TmpFiles.BasePath + ".toHash.txt");

            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Impossible de calculer le contrôle de cohérence du multi fichiers" + ex.Message);
            }
            finally
            {
                if (_TmpFiles != null)
                {
                    //On supprime le fichier sur le disque
                    _TmpFiles.Delete();
                }
                if (_fsSource != null)
                {
                    _fsSource.Close();
                }
                if (_fsReadFile != null)
                {
                    _fsReadFile.Close();
                }
            }
        }

        /// <summary>
        /// Calul le hash d'un fichier
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        public static string CalculHashFile(string sFilePath)
        {
            FileStream _fsSourceFile = null;

            try
            {
                //on ouvre le fichier concerné
                _fsSourceFile = new FileStream(sFilePath, FileMode.Open, FileAccess.Read);

                StringBuilder _sHashString = new StringBuilder();

                MD5CryptoServiceProvider data = new MD5CryptoServiceProvider();
                byte[] _aHashBytes = data.ComputeHash(_fsSourceFile);

                for (int i = 0; i < _aHashBytes.Length; i++)
                {
                    // Each of the 16 MD5 bytes becomes 10 binary digits and then two base-32
                    // characters, so the result is always 32 characters. Byte 5 gives 0000000101,
                    // split into 00000 and 00101, which yields "05". Byte 255 gives 0011111111,
                    // which yields "7V". Because the top two bits are always padding, the first
                    // character of each pair is only ever 0 to 7.
                    _sHashString.Append(BinToBase32(IntToBin(Convert.ToInt32(_aHashBytes[i]), 10)));
                }

                return _sHashString.ToString();
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Impossible de calculer le contrôle de cohérence du fichier" + ex.Message);
            }
            finally
            {
                if (_fsSourceFile != null)
                {
                    _fsSourceFile.Close();
                }
            }
        }

        /// <summary>
        /// Calcul du hash SHA256 d'un fichier
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        public static string CalculSha256HashFile(string sFilePath)
        {
            try
            {
                using (SHA256 SHA256 = System.Security.Cryptography.SHA256.Create())
                {

                    using (FileStream fileStream = File.OpenRead(sFilePath))
                    {
                        byte[] bytes = SHA256.ComputeHash(fileStream);
                        // Each byte becomes two lowercase hex digits, so the 32-byte digest gives
                        // a 64-character string; byte 10, for example, gives "0a".
                        string hash = "";
                        //convert it to a readable string
                        foreach (byte x in bytes)
                            hash += x.ToString("x2");
                        return hash;
                    }
                }

            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Erreur lors du calcul du Hash avec l'algorithme SHA256 : " + ex.Message);
            }

        }

        /// <summary>
        /// Calcule le hashcode d'un tableau d'octet
        /// </summary>
        /// <param name="aTable"></param>
        /// <returns></returns>
        public static string CalculHashBuf(byte[] aTable)
        {
            try
            {
                StringBuilder _sHashString = new StringBuilder();

                MD5CryptoServiceProvider data = new MD5CryptoServiceProvider();
                // Uses the same encoding as CalculHashFile but reads the buffer in memory, so a
                // buffer and a file with identical bytes give the same string.
                byte[] _aHashBytes = data.ComputeHash(aTable);

                for (int i = 0; i < _aHashBytes.Length; i++)
                {
                    _sHashString.Append(BinToBase32(IntToBin(Convert.ToInt32(_aHashBytes[i]), 10)));
                }

                return _sHashString.ToString();
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Impossible de calculer le contrôle de cohérence du fichier" + ex.Message);
            }
        }

        /// <summary>
        /// Conversion d'une chaine de caractère de 5 chiffres binaire en body 32
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static string BinToBase32(string sValue)
        {
            try
            {
                int _ilength;
                StringBuilder _sReturnString = new StringBuilder();

                string _sBinNum = string.Empty;

                _ilength = sValue.Length;
                // A length that is not a multiple of 5 is rounded up: 7 becomes (7 / 5 + 1) * 5 =
                // 10, and PadLeft then adds three leading zeros, which leaves the value unchanged.
                // The 10-digit strings from IntToBin need no padding.
                if (_ilength % 5 != 0)
                {
                    _ilength = ((_ilength / 5) + 1) * 5;
                }
                _sBinNum = sValue.PadLeft(_ilength, '0');
                for (int i = 0; i < _ilength / 5; i++)
                {
                    // Each 5-digit slice, read most significant first, picks one alphabet
                    // character.
                    _sReturnString.Append(Base32Alphabet[BinToInt(_sBinNum.Substring(i * 5, 5))]);
                }
                return _sReturnString.ToString();
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Impossible de convertir en base 32" + ex.Message);
            }
        }

        /// <summary>
        /// Convertie une chaine de chacrater binaire en entier
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static int BinToInt(string sValue)
        {
            int _iReturnValue = 0;
            try
            {

                for (int i = 0; i < sValue.Length; i++)
                {
                    // The running value is doubled and the next digit is added. For 00101 the
                    // value goes 0, 0, 1, 2, 5. A non-numeric character makes Convert.ToInt32
                    // throw, and the error is rewrapped.
                    _iReturnValue = Convert.ToInt32(sValue.Substring(i, 1)) + 2 * _iReturnValue;
                }

                return _iReturnValue;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Impossible de convertir en entier" + ex.Message);
            }
        }

        /// <summary>
        /// Convertie un entier en chaine binaire
        /// </summary>
        /// <param name="iValue"></param>
        /// <param name="iNbDigit"></param>
        /// <returns></returns>
        public static string IntToBin(int iValue, int iNbDigit)
        {
            try
            {
                // Each level strips the lowest bit and lowers the width by one, and the base case
                // pads the leading bit, so when the value fits the total length equals iNbDigit.
                // IntToBin(5, 10) becomes IntToBin(2, 9) + "1", then IntToBin(1, 8) + "0"; "1"
                // pads to "00000001", giving "0000000101". Zero yields ten zeros.
                if (iValue / 2 == 0)
                {
                    return Convert.ToString(iValue % 2).PadLeft(iNbDigit, '0');
                }
                else
                {
                    return IntToBin(iValue / 2, iNbDigit - 1) + Convert.ToString(iValue % 2);
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Impossible de convertir en binaire" + ex.Message);
            }
        }

        /// <summary>
        /// Méthode de calcul du nouveau numéro de version du module; celui-ci prend en compte les sha256 des différents fichiers du module passés en argument
        /// </summary>
        /// <param name="saLstFic"></param> 
        /// <returns></returns>
        public static string CalculVersion(string[] saLstFic)
        {
            // Without a byte-order mark the temporary file holds only the hex lines, so the final
            // hash depends on nothing but the listed files' digests and their order.
            UTF8Encoding UTF8WithoutBOM = new UTF8Encoding(false);
            StreamWriter SW = null;
            TempFileCollection TFC = null;

            try
            {
                // Mono's TempFileCollection already holds BasePath + ".tmp", so the hashed list gets its own name.
                TFC = new TempFileCollection();
                TFC.AddFile(TFC.BasePath + ".toHash.txt", false);
                SW = new StreamWriter(TFC.BasePath + ".toHash.txt", false, UTF8WithoutBOM);

                for (int i = 0; i < saLstFic.Length; i++)
                {
                    // Writes one 64-character hex line plus CRLF per file, in array order. Two
                    // files therefore produce 132 bytes to hash, and an empty array hashes an
                    // empty file.
                    SW.Write(CalculSha256HashFile(saLstFic[i]) + "\r\n");
                }

                // Closed before hashing so that the lines reach the disk; the second Close in the
                // finally block has no further effect.
                SW.Close();

                return CalculSha256HashFile(TFC.BasePath + ".toHash.txt");
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Impossible de déterminer le prochain numéro de version de votre module" + ex.Message);
            }
            finally
            {

                if (TFC != null)
                {
                    //On supprime le fichier sur le disque
                    TFC.Delete();
                }

                if (SW != null)
                {
                    SW.Close();
                }
            }

        }

        /// <summary>
        /// Génère un fichier de manifeste
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <param name="sFileManifestePath"></param>
        /// <returns></returns>
        public static bool GenereManifeste(string sFilePath, string sFileManifestePath)
        {
            StreamWriter SW = null;

            try
            {

                // Holds the SHA-256 hex digest, which becomes the manifest's only line;
                // StreamWriter overwrites any existing manifest file.
                string _sHashKeyMd5 = CalculSha256HashFile(sFilePath);
                SW = new StreamWriter(sFileManifestePath);
                SW.Write(_sHashKeyMd5 + "\r\n");
                // The return value is set before the finally block runs, and the Close there
                // flushes the line to disk.
                return true;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Impossible de créer le fichier de manifeste : " + ex.Message);
            }
            finally
            {
                if (SW != null)
                {
                    SW.Close();
                }
            }
        }

        /// <summary>
        /// Génère un fichier de manifeste
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <param name="sFileManifestePath"></param>
        /// <returns></returns>
        public static bool GenereManifesteMulti(string[] sFilePath, string sFileManifestePath)
        {
            StreamWriter SW = null;

            try
            {

                // The manifest holds the SHA-256 of the concatenated files from CalculHashFiles;
                // an empty path list writes just CRLF.
                string _sHashKey = CalculHashFiles(sFilePath);
                SW = new StreamWriter(sFileManifestePath);
                SW.Write(_sHashKey + "\r\n");
                SW.Close();
                return true;

            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Impossible de créer le fichier de manifeste : " + ex.Message);
            }
            finally
            {
                if (SW != null)
                {
                    SW.Close();
                }
            }
        }

        /// <summary>
        /// Return true si le fichier correspond au fichier manifeste
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <param name="sFileManifestePath"></param>
        /// <returns></returns>
        public static bool VerifieIntegrite(string sFilePath, string sFileManifestePath)
        {
            StreamReader SW = null;
            UTF8Encoding NoBOMencoding = new UTF8Encoding(false);

            try
            {
                string _sHashKeyRead = string.Empty;

                SW = new StreamReader(sFileManifestePath, NoBOMencoding);
                // Only the first line is compared. ReadLine drops the CRLF that the manifest
                // generators write, and an empty manifest gives null, which never equals a digest,
                // so the result is false.
                _sHashKeyRead = SW.ReadLine();
                SW.Close();

                return _sHashKeyRead == CalculSha256HashFile(sFilePath);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Impossible de vérifier l'intégrité : " + ex.Message);
            }
            finally
            {
                if (SW != null)
                {
                    SW.Close();
                }
            }
        }

        /// <summary>
        /// Detruit un repertoire
        /// </summary>
        /// <param name="sFolderPath"></param>
        public static bool DeleteFolder(string sFolderPath)
        {
            try
            {
                // The recursive delete removes all contents. The method returns true whenever no
                // exception is thrown, so it never returns false.
                Directory.Delete(sFolderPath, true);
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                throw ex;
            }
            catch (System.Security.SecurityException ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Creer le repertoire
        /// </summary>
        /// <param name="sFolderPath"></param>
        /// <returns></returns>
        public static bool CreateFolder(string sFolderPath)
        {
            try
            {
                // CreateDirectory also creates missing parent folders and succeeds when the folder
                // already exists, so true is returned in both cases.
                Directory.CreateDirectory(sFolderPath);
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                throw ex;
            }
            catch (System.Security.SecurityException ex)
            {
                throw ex;
            }
            return true;
        }
    }
}

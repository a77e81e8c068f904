/*
 * Keeps one process-wide AES-256 provider (CBC, PKCS7) and an RSA public key read from a
 * certificate embedded as a manifest resource, and offers string and file encryption, hashing and
 * id helpers around them. The static constructor builds the provider, loads the certificate, then
 * generates a first AES key, so the key, its id and the "id TAB RSA-wrapped key" line exist before
 * any member is used. AES encryption writes a fresh 16-byte IV in clear ahead of the ciphertext.
 * AES decryption reads that IV back and takes the key as a base64 argument rather than the shared
 * one. AesSessionKeyFileCreate appends the RSA-wrapped key lines to a text file.
 */
using System;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Reflection;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Quatevia.Security.Cryptography
{
    public static class SecurityUtilsQuatevia
    {
        #region static member
        /// <summary>
        /// Assigned once in the static constructor; every RSA encryption takes its public key from
        /// this certificate.
        /// </summary>
        private static readonly X509Certificate2 cerRsaKeyQuatevia = null;
        //--------------------------------------------------
        private static AesCryptoServiceProvider _aesKeyAccess = null;
        /// <summary>
        /// A new id is produced every time the key changes, whether through AesKeyString's setter
        /// or AesNewKeyGen.
        /// </summary>
        private static string _aesKeyId = null;
        /// <summary>
        /// AesNewKeyGen fills this with the key id, a tab and the base64 RSA ciphertext of the raw
        /// key; the AesKeyString setter changes key and id but leaves this value as it was.
        /// </summary>
        private static string _aesCryptedKeyTot = null;
        #endregion
        #region public members
        public static string AesKeyString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // With KeySize 256 the key is 32 bytes, so this returns a 44-character base64
                // string.
                return Convert.ToBase64String(_aesKeyAccess.Key);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The id is replaced before the key is assigned, so a value that is not base64 or
                // not a valid AES key length throws after the id has already changed.
                _aesKeyId = GetUniqueKeyId();
                _aesKeyAccess.Key = Convert.FromBase64String(value);
            }
        }
        public static string AesKeyId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Not null once the static constructor has run, because it ends by calling
                // AesNewKeyGen.
                return _aesKeyId;
            }
        }
        public static string AesCryptedKeyPairs
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _aesCryptedKeyTot;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Stored without checks; AesSessionKeyFileCreate writes whatever is held here.
                _aesCryptedKeyTot = value;
            }
        }
        #endregion
        #region public methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AesNewKeyGen()
        {
            // Order matters: the id and the wrapped line are built from the key just generated, so
            // both describe the same key. Example result: a 19 or 20 digit id, a tab, then base64
            // RSA ciphertext.
            _aesKeyAccess.GenerateKey();
            _aesKeyId = GetUniqueKeyId();
            _aesCryptedKeyTot = _aesKeyId +'\t' + EncryptString_RSA(_aesKeyAccess.Key);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static SecurityUtilsQuatevia()
        {
            _aesKeyAccess = new AesCryptoServiceProvider
            {
                KeySize = 256,
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7
            };
            // Clé Rsa usuelle pour tout le monde
            Assembly _thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            // Takes the first resource whose name contains the marker text.
            System.IO.Stream file = _thisExe.GetManifestResourceStream(
                _thisExe.GetManifestResourceNames().FirstOrDefault(g => g.Contains("public_key_192283024")));
            // The whole resource is read with a single Read into a buffer sized from the stream
            // length.
            byte[] cerbyte = new byte[file.Length];
            file.Read(cerbyte, 0, cerbyte.Length);
            // Parses the certificate bytes; the constructor then generates the first AES key.
            cerRsaKeyQuatevia = new X509Certificate2(cerbyte);
            if (cerRsaKeyQuatevia==null) throw new Exception(@"Certificat d'encryptage Rsa Aih introuvable");
            // Clé Aes associée
            AesNewKeyGen();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HashString_SHA1(string s, string secret = "")
        {
            // When no secret is given, a built-in one is used; the secret is prepended to the
            // input before hashing.
            string _secret = String.IsNullOrEmpty(secret) ? @"FaWCABwA7hGGfE4eJOmU" : secret;
            {
                using (SHA1 _enc = SHA1.Create())
                {
                    var _hash = _enc.ComputeHash(Encoding.UTF8.GetBytes(_secret + s));
                    // SHA-1 gives 20 bytes, so 20 / 8 = 2 words (bytes 0-7 and 8-15) are XORed and
                    // the last 4 bytes are ignored. D19 pads to 19 digits, and a ulong can reach
                    // 20 digits, so the result is 19 or 20 characters.
                    var _subhash =
                        Enumerable.Range(0, _hash.Length / 8).Select(g => BitConverter.ToUInt64(_hash, g * 8))
                            .Aggregate((g, i) => g ^ i);
                    return _subhash.ToString("D19");
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HashString_SHA256(string s)
        {
            using (SHA256 _enc = SHA256.Create())
            {
                // 32 hash bytes become 64 lowercase hex characters.
                return
                    _enc.ComputeHash(Encoding.UTF8.GetBytes(s))
                        .Aggregate(new StringBuilder(), (g, h) => g.Append(h.ToString("x2")))
                        .ToString();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HashString_MD5(string s)
        {
            using (MD5 _enc = MD5.Create())
            {
                // 16 hash bytes become 32 lowercase hex characters.
                return
                    _enc.ComputeHash(Encoding.UTF8.GetBytes(s))
                        .Aggregate(new StringBuilder(), (g, h) => g.Append(h.ToString("x2")))
                        .ToString();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptString_RSA(string datain)
        {
            byte[] _msgb = Encoding.UTF8.GetBytes(datain);
            using (RSA _rsa = cerRsaKeyQuatevia.GetRSAPublicKey())
            {
                _rsa.KeySize = 2048;
                // The input must fit in one RSA block; with a 2048-bit modulus and OAEP-SHA1 that
                // is at most 256 - 2*20 - 2 = 214 bytes. OAEP padding is random, so the same input
                // yields different output each call.
                return Convert.ToBase64String(_rsa.Encrypt(_msgb, RSAEncryptionPadding.OaepSHA1));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptString_RSA(byte[] datain)
        {
            using (RSA _rsa = cerRsaKeyQuatevia.GetRSAPublicKey())
            {
                _rsa.KeySize = 2048;
                return Convert.ToBase64String(_rsa.Encrypt(datain, RSAEncryptionPadding.OaepSHA1));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptString_AES(string message)
        {
            // A fresh IV for every message, so equal plaintexts produce different ciphertexts.
            _aesKeyAccess.GenerateIV();
            byte[] vecteurinitialisation = _aesKeyAccess.IV;
            using (MemoryStream encrypted = new MemoryStream())
            {
                // The 16-byte IV is written in clear ahead of the ciphertext; DecryptString_AES
                // reads it back from the same offset. The encryptor takes that same copy, not the
                // shared provider's IV, which another thread's call may have renewed meanwhile.
                encrypted.Write(vecteurinitialisation, 0, vecteurinitialisation.Length);
                using (CryptoStream cryptoStream = new CryptoStream(encrypted,
                    _aesKeyAccess.CreateEncryptor(_aesKeyAccess.Key, vecteurinitialisation), CryptoStreamMode.Write))
                using (StreamWriter encryptWriter = new StreamWriter(cryptoStream)) { encryptWriter.Write(message); }
                // Runs after the writer block has been disposed, which flushed the final padded
                // block. Example: "hello" is 5 bytes, padded to 16, plus the 16-byte IV gives 32
                // bytes, or 44 base64 characters.
                byte[] _encrypted = encrypted.ToArray();
                return Convert.ToBase64String(_encrypted, 0, _encrypted.Length);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DecryptString_AES(string encryptedValue, string aeskeybase64)
        {
            // The caller's key is used, not the shared one, so data encrypted under any earlier
            // session key can be read.
            byte[] _aesKey = Convert.FromBase64String(aeskeybase64);
            using (MemoryStream encryptedStream = new MemoryStream(Convert.FromBase64String(encryptedValue)))
            {
                byte[] vecteurinitialisation = new byte[_aesKeyAccess.IV.Length];
                // Consumes the leading IV so that the CryptoStream starts at the first ciphertext
                // byte.
                encryptedStream.Read(vecteurinitialisation, 0, _aesKeyAccess.IV.Length);
                using (CryptoStream cryptoStream = new CryptoStream(encryptedStream,
                    _aesKeyAccess.CreateDecryptor(_aesKey, vecteurinitialisation), CryptoStreamMode.Read))
                using (StreamReader decryptReader = new StreamReader(cryptoStream)) { return decryptReader.ReadToEnd(); }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void EncryptFile_AES(string sourceFilename, string destinationFilename)
        {
            // The encryptor below is created with the provider's current Key and this new IV.
            _aesKeyAccess.GenerateIV();
            using (FileStream fsIn = File.OpenRead(sourceFilename))
            using (FileStream fsOut = File.Create(destinationFilename))
            using (ICryptoTransform encryptor = _aesKeyAccess.CreateEncryptor())
            using (CryptoStream cs = new CryptoStream(fsOut, encryptor, CryptoStreamMode.Write))
            {
                // Written straight to the file before any data goes through the CryptoStream,
                // giving the same IV-then-ciphertext layout as EncryptString_AES; disposing the
                // CryptoStream first writes the final padded block.
                fsOut.Write(_aesKeyAccess.IV, 0, _aesKeyAccess.IV.Length);
                fsIn.CopyTo(cs);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DecryptFile_AES(string encryptedFilename, string destinationFilename, string aeskeybase64)
        {
            byte[] _aesKey = Convert.FromBase64String(aeskeybase64);
            using (FileStream fsIn = File.OpenRead(encryptedFilename))
            using (FileStream fsOut = File.Create(destinationFilename))
            {
                byte[] vecteurinitialisation = new byte[_aesKeyAccess.IV.Length];
                // Reads the 16-byte IV prefix written by EncryptFile_AES; the rest of the file is
                // decrypted with the caller's key.
                fsIn.Read(vecteurinitialisation, 0, _aesKeyAccess.IV.Length);
                using (ICryptoTransform decryptor = _aesKeyAccess.CreateDecryptor(_aesKey, vecteurinitialisation))
                using (CryptoStream cs = new CryptoStream(fsIn, decryptor, CryptoStreamMode.Read)) { cs.CopyTo(fsOut); }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUniqueKeyId()
        {
            using (HashAlgorithm sha256 = SHA256.Create())
            {
                // SHA-256 of a new GUID's text is folded from 4 ulongs by XOR into a 19 or 20
                // digit decimal string, as in HashString_SHA1.
                byte[] _hash = sha256.ComputeHash(Encoding.Default.GetBytes(Guid.NewGuid().ToString()));
                var _subhash = Enumerable.Range(0, _hash.Length / 8).Select(g => BitConverter.ToUInt64(_hash, g * 8)).Aggregate((g, h) => g ^ h);
                return _subhash.ToString("D19");
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AesSessionKeyFileCreate(string destinationFilename)
        {
            UTF8Encoding _encoding = new UTF8Encoding(false);
            // Opened in append mode: existing lines are kept and the file is created if absent;
            // UTF-8 without BOM.
            using (StreamWriter write = new StreamWriter(destinationFilename, true, _encoding))
            {
                // One CRLF-terminated line holding the current wrapped key pair.
                write.Write(_aesCryptedKeyTot + "\r\n");
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AesSessionKeyFileCreate(string destinationFilename, HashSet<string> lofKeyPairsString)
        {
            UTF8Encoding _encoding = new UTF8Encoding(false);
            using (StreamWriter write = new StreamWriter(destinationFilename, true, _encoding))
            {
                // Set members are unique but come in no guaranteed order; each becomes its own
                // CRLF line.
                foreach (string s in lofKeyPairsString)
                {
                    write.Write(s + "\r\n");
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string IdxLiaisonGen()
        {
            // MD5 of a new GUID's text, giving 32 hex characters.
            return HashString_MD5(Guid.NewGuid().ToString());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDelaiPseudoDate(string pseudoDateBase64String, string dateEntString)
        {
            // Both dates are ddMMyyyy text (day at 0-1, month at 2-3, year at 4-7), the first one
            // base64 of UTF-8. Any failure, such as bad base64, a short string or an impossible
            // date, returns "99999".
            try
            {
                string _pseudoDatenString = Encoding.UTF8.GetString(Convert.FromBase64String(pseudoDateBase64String));
                DateTime pseudoDate = new DateTime(Convert.ToInt32(_pseudoDatenString.Substring(4, 4)),
                    Convert.ToInt32(_pseudoDatenString.Substring(2, 2)),
                    Convert.ToInt32(_pseudoDatenString.Substring(0, 2)));
                var dateEnt = new DateTime(Convert.ToInt32(dateEntString.Substring(4, 4)),
                    Convert.ToInt32(dateEntString.Substring(2, 2)), Convert.ToInt32(dateEntString.Substring(0, 2)));
                string sRet = "99999";
                // Entry dates before 1940 keep the default "99999".
                if (dateEnt.Year >= 1940)
                {
                    // Absolute day difference, padded to 5 digits. Example: 01012020 and 11012020
                    // give 10, returned as "00010"; more than 99999 days gives "-1".
                    var delais = dateEnt.Date.Subtract(pseudoDate.Date);
                    if (delais.Duration().TotalDays > 99999)
                    {
                        sRet = "-1";
                    }
                    else { sRet = delais.Duration().TotalDays.ToString().PadLeft(5, '0'); }
                }
                return sRet;
            }
            catch { return "99999"; }
        }
        #endregion
    }
}

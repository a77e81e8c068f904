/*
 * Holds one AES-256 CBC session key shared by all methods and protects it with an RSA public key
 * taken from a certificate embedded in the assembly. The static constructor loads that certificate
 * and then calls AesNewKeyGen, which creates the key, a random 16-hex-free key id and the
 * "id|RSA-encrypted key" pair that the key-file writers append to disk. The AES encrypt methods
 * prepend a fresh IV to their output, and the decrypt methods read that IV back and take the key
 * as a Base64 argument. The remaining methods build hash strings, random identifiers and a day
 * difference between two dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Reflection;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;

namespace Quatevia.Security.Cryptography
{
    public static class SecurityUtilsQuatevia
    {
        #region Variables
        /// <summary>
        /// Field initializers run before the static constructor body, so this freshly generated key
        /// pair is replaced by the certificate's public key as soon as the class is first used.
        /// </summary>
        private static RSACryptoServiceProvider cspKeyPub = new RSACryptoServiceProvider(2048);
        /// <summary>
        /// Shared by every AES method: its Key is the session key, its IV is regenerated before
        /// each encryption, and its IV length (16 bytes, one AES block) sizes the IV buffers in the
        /// decrypt methods.
        /// </summary>
        private static AesCryptoServiceProvider AesSession = new AesCryptoServiceProvider()
        {
            KeySize = 256,          // la clé AES sera de 32 bytes
            Mode = CipherMode.CBC,  // mode "Cipher-Block chaining"
            Padding = PaddingMode.PKCS7   // PKCS7 pour encoding avec OpenSSL
        };
        /// <summary>
        /// Identifier of the current session key; it gets a new value each time the key is
        /// generated or set.
        /// </summary>
        private static string __AesKeyId__;
        /// <summary>
        /// Holds "keyId|Base64(RSA-OAEP(key))" as built by AesNewKeyGen; the AesKeyString setter
        /// changes the id but does not rebuild this value.
        /// </summary>
        private static string __AesCryptedKeyPairs__;
        #endregion

        #region Properties
        //--------------------------------------------------------------------------------------------------------------
        //SecurityUtilsQuatevia.AesKeyString = "value";
        public static string AesKeyString
        {
            // A 32-byte key gives 44 Base64 characters.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Convert.ToBase64String(AesSession.Key); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set 
            { 
                // The id is replaced before the key is decoded, so invalid Base64 or a key that is
                // not 16, 24 or 32 bytes throws only after the id has already changed.
                __AesKeyId__ = GetUniqueKeyId(); 
                AesSession.Key = Convert.FromBase64String(value);
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        //SecurityUtilsQuatevia.AesKeyId; ReadOnly
        public static string AesKeyId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return __AesKeyId__; }
        }
        //--------------------------------------------------------------------------------------------------------------
        //SecurityUtilsQuatevia.AesCryptedKeyPairs = "value";
        public static string AesCryptedKeyPairs
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return __AesCryptedKeyPairs__; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set 
            { 
                // Stored as given, without any check of the "id|key" layout.
                __AesCryptedKeyPairs__ = value;
            }
        }
        #endregion

        #region methodes
        //--------------------------------------------------------------------------------------------------------------
        //SecurityUtilsQuatevia.AesNewKeyGen();
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AesNewKeyGen()
        {
            // With KeySize 256 this yields a random 32-byte key.
            AesSession.GenerateKey();
            // The id must be renewed first so the pair built next carries the id of the new key;
            // the key bytes go through the byte[] RSA overload.
            __AesKeyId__ = GetUniqueKeyId();
            { __AesCryptedKeyPairs__ = __AesKeyId__ + "|" + EncryptString_RSA(AesSession.Key); }
        }
        //--------------------------------------------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        static SecurityUtilsQuatevia()
        {
            //--- Extraction clé publique depuis Certificate X509
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            // Takes the first manifest resource whose name contains the looked-up text; if none
            // matches, FirstOrDefault gives null and GetManifestResourceStream throws, which makes
            // the whole class fail its type initialization.
            System.IO.Stream file = thisExe.GetManifestResourceStream(thisExe.GetManifestResourceNames().FirstOrDefault(f => f.Contains(C9tDRhluZoYpM65RZh.IMsyNS9l2He03jWTcc.dYYcE10iQ(234))));
            // The buffer is sized to the whole resource so the certificate is parsed from all of
            // its bytes.
            byte[] buffer = new Byte[file.Length];
            file.Read(buffer, 0, buffer.Length);
            X509Certificate2 cert = new X509Certificate2(buffer);
            if (cert != null)
            {
                // The cast succeeds only when the certificate key is exposed as an
                // RSACryptoServiceProvider; otherwise it throws InvalidCastException.
                cspKeyPub = (RSACryptoServiceProvider)cert.PublicKey.Key;

                //---- Création de la clé utilisé pour le chiffrement AES pour le session
                AesNewKeyGen();
                // Returning here keeps the throw below for the case where no certificate object
                // was obtained.
                return;
            }
            throw new Exception(C9tDRhluZoYpM65RZh.IMsyNS9l2He03jWTcc.dYYcE10iQ(6));
        }
        //--------------------------------------------------------------------------------------------------------------
        //SecurityUtilsQuatevia.HashString_SHA1("texte");
        /// <summary>
        /// Donne une empreinte SHA 1 (hash) d'une chaine de caractères personalisée avec un sel unique
        /// </summary>
        /// <param name="s">Chaîne de caractères</param>
        /// <param name="secret">Chaîne de caractères</param>
        /// <returns>Chaîne de caractères du hash SHA1</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HashString_SHA1(string s, string secret = "")
        {
            // local salt here.
            var sec = string.IsNullOrEmpty(secret) ? C9tDRhluZoYpM65RZh.IMsyNS9l2He03jWTcc.dYYcE10iQ(32) : secret;
            // When secret is null or empty a built-in salt is used, so two calls with the same s
            // and no secret always give the same result.
            using (var sha1 = SHA1.Create())
            {
                // The salt is placed before the text, then the UTF-8 bytes are hashed.
                var ctxt = sha1.ComputeHash(Encoding.UTF8.GetBytes(sec + s));
                // SHA-1 gives 20 bytes; 20 / 8 = 2 in integer division, so bytes 0–7 and 8–15 are
                // read as two UInt64 values and XORed, and bytes 16–19 take no part in the result.
                var hash = Enumerable.Range(0, ctxt.Length / 8).Select(z => BitConverter.ToUInt64(ctxt, z * 8)).Aggregate((a, b) => (a ^ b));
                return hash.ToString(C9tDRhluZoYpM65RZh.IMsyNS9l2He03jWTcc.dYYcE10iQ(190));
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        //SecurityUtilsQuatevia.HashString_SHA256("texte");
        /// <summary>
        /// Donne une empreinte SHA 256 (hash)
        /// </summary>
        /// <param name="s">Chaîne de caractères</param>
        /// <returns>Chaîne de caractères du hash SHA256</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HashString_SHA256(string s)
        {
            // Unlike the SHA-1 helper, no salt is added here.
            using (SHA256 mySHA256 = SHA256.Create())
            {
                // Each of the 32 hash bytes is formatted separately and appended in order.
                var hr = mySHA256.ComputeHash(Encoding.UTF8.GetBytes(s));
                // Get the hashed string.  
                return hr.Aggregate(new StringBuilder(), (a, b) => a.Append(b.ToString(C9tDRhluZoYpM65RZh.IMsyNS9l2He03jWTcc.dYYcE10iQ(262)))).ToString();
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        //SecurityUtilsQuatevia.HashString_MD5("texte");
        /// <summary>
        /// Donne une empreinte MD5 (hash)
        /// </summary>
        /// <param name="s">Chaîne de caractères</param>
        /// <returns>Chaîne de caractères du hash MD5</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HashString_MD5(string s)
        {
            using (MD5 mymd5 = MD5.Create())
            {
                // MD5 gives 16 bytes, each formatted and appended in order like the SHA-256
                // helper.
                var hr = mymd5.ComputeHash(Encoding.UTF8.GetBytes(s));
                return hr.Aggregate(new StringBuilder(), (a, b) => a.Append(b.ToString(C9tDRhluZoYpM65RZh.IMsyNS9l2He03jWTcc.dYYcE10iQ(262)))).ToString();
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        //SecurityUtilsQuatevia.EncryptString_RSA("Texte a chiffrer");
        /// <summary>
        /// CHiffre une chaine de caractères
        /// </summary>
        /// <param name="datain">Chaîne de caractères</param>
        /// <returns>Texte chiffré en Base64 et converti en string</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptString_RSA(string datain)
        {
            //convertion object vers un tableau octet
            byte[] rawBytes = Encoding.UTF8.GetBytes(datain);
            //Envoi vers la fonction de chiffrement
            return Convert.ToBase64String(cspKeyPub.Encrypt(rawBytes, true));
        }
        /// <summary>
        /// Passing true selects OAEP padding; with a 2048-bit key, OAEP with SHA-1 allows at most
        /// 256 − 2×20 − 2 = 214 input bytes, so the 32-byte session key fits and longer input
        /// throws CryptographicException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptString_RSA(byte[] datain)
        {
            //Envoi vers la fonction de chiffrement
            return Convert.ToBase64String(cspKeyPub.Encrypt(datain, true));
        }

        //--------------------------------------------------------------------------------------------------------------
        //SecurityUtilsQuatevia.EncryptString_AES("Message to encrypt");
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncryptString_AES(string message)
        {
            // A new IV per call means the same message gives different ciphertext each time; this
            // also changes the shared AesSession.IV.
            AesSession.GenerateIV();
            byte[] iv = AesSession.IV;

            // Encrypt the string to an array of bytes.
            using (var msEncrypt = new MemoryStream())
            {
                // The IV is written unencrypted at the start so DecryptString_AES can read it back
                // from the first 16 bytes.
                msEncrypt.Write(iv, 0, iv.Length);
                using (var csEncrypt = new CryptoStream(msEncrypt, AesSession.CreateEncryptor(AesSession.Key, AesSession.IV), CryptoStreamMode.Write))
                {
                    // Disposing the writer and then the CryptoStream flushes the final
                    // PKCS7-padded block before ToArray runs below.
                    using (var swEncrypt = new StreamWriter(csEncrypt))
                    {
                        // Write all data to the stream.
                        swEncrypt.Write(message);
                    }
                }
                // ToArray still works after the CryptoStream has closed the MemoryStream. Example:
                // a 5-byte message gives 16 IV bytes plus one 16-byte block, so 32 bytes and 44
                // Base64 characters.
                var encryptedContent = msEncrypt.ToArray();
                return Convert.ToBase64String(encryptedContent, 0, encryptedContent.Length);
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        //SecurityUtilsQuatevia.DecryptString_AES("EnCrYpTeDmEsSaGe", "AeVVaTqYlL30PqPcHs");
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DecryptString_AES(string encryptedValue, string aeskeybase64)
        {
            // The key comes from the caller, so data produced under an earlier session key can
            // still be decrypted.
            byte[] aeskeybase64byte = Convert.FromBase64String(aeskeybase64);
            using (var msEncrypt = new MemoryStream(Convert.FromBase64String(encryptedValue)))
            {
                byte[] iv = new byte[AesSession.IV.Length];
                // Consumes exactly the IV prefix, leaving the stream positioned at the first
                // ciphertext block for the CryptoStream.
                msEncrypt.Read(iv, 0, AesSession.IV.Length);
                // A wrong key or damaged data surfaces while reading, usually as a padding error
                // thrown by the CryptoStream.
                using (var csEncrypt = new CryptoStream(msEncrypt, AesSession.CreateDecryptor(aeskeybase64byte, iv), CryptoStreamMode.Read))
                using (var srEncrypt = new StreamReader(csEncrypt))
                {
                    return srEncrypt.ReadToEnd();
                }
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        //SecurityUtilsQuatevia.EncryptFile_AES(@"C:\pathto\Source_File.txt", @"C:\pathto\Destination_CryptedFile.txt");
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void EncryptFile_AES(string sourceFilename,
                                           string destinationFilename )
        {
            // CreateEncryptor() without arguments uses the current Key and IV, so the IV must be
            // regenerated before it.
            AesSession.GenerateIV();
            using (var inSource = File.OpenRead(sourceFilename))
            {
                using (var outDestination = File.Create(destinationFilename))
                {
                    using (var encryptor = AesSession.CreateEncryptor())
                    {
                        using (var cs = new CryptoStream(outDestination, encryptor, CryptoStreamMode.Write))
                        {
                            // The IV goes straight to the file, bypassing the CryptoStream, and
                            // must be written before CopyTo so it precedes the ciphertext.
                            outDestination.Write(AesSession.IV, 0, AesSession.IV.Length);
                            inSource.CopyTo(cs);
                        }
                    }
                }
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        //SecurityUtilsQuatevia.DecryptFile_AES(@"C:\pathto\Destination_CryptedFile.txt", @"C:\pathto\Destination_DecryptedFile.txt", SecurityUtilsQuatevia.AesKeyString);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DecryptFile_AES(string encryptedFilename,
                                        string destinationFilename, 
                                        string aeskeybase64)
        {
            // Same layout as EncryptFile_AES: a 16-byte plain IV followed by the ciphertext,
            // decrypted with the caller's key.
            byte[] aeskeybase64byte = Convert.FromBase64String(aeskeybase64);
            using (var outSource = File.OpenRead(encryptedFilename))
            {
                using (var outDestination = File.Create(destinationFilename))
                {
                    byte[] iv = new byte[AesSession.IV.Length];
                    // Reading the IV advances the source stream, so the CryptoStream below starts
                    // at the ciphertext.
                    outSource.Read(iv, 0, AesSession.IV.Length);
                    using (var decryptor = AesSession.CreateDecryptor(aeskeybase64byte, iv))
                    {
                        using (var cs = new CryptoStream(outSource, decryptor, CryptoStreamMode.Read))
                        {
                            cs.CopyTo(outDestination);
                        }
                    }
                }
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        //string uniqueKeyId = SecurityUtilsQuatevia.GetUniqueKeyId();
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUniqueKeyId()
        {
            using (var alg = SHA256.Create())
            {
                // Hashing a new GUID string gives 32 bytes that the next line folds into one
                // value.
                byte[] sourceId1 = alg.ComputeHash(Encoding.Default.GetBytes(Guid.NewGuid().ToString()));
                // 32 / 8 = 4 UInt64 values XORed together, giving a 64-bit id whose text form
                // comes from the format string below.
                var result1 = Enumerable.Range(0, sourceId1.Length / 8).Select(b => BitConverter.ToUInt64(sourceId1, b * 8))
                              .Aggregate((a, b) => a ^ b);
                return result1.ToString(C9tDRhluZoYpM65RZh.IMsyNS9l2He03jWTcc.dYYcE10iQ(196));
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AesSessionKeyFileCreate(string destinationFilename)
        {
            UTF8Encoding encoding = new UTF8Encoding(false);
            // The append flag is true, so each call adds lines to an existing file or creates it;
            // the encoding writes no byte-order mark.
            using (StreamWriter outputFile = new StreamWriter(destinationFilename, true, encoding))
            {
                // Writes the pair of the current session key as one line.
                outputFile.WriteLine(__AesCryptedKeyPairs__); 
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AesSessionKeyFileCreate(string destinationFilename, HashSet<string> lofKeyPairsString)
        {
            UTF8Encoding encoding = new UTF8Encoding(false);
            using (StreamWriter outputFile = new StreamWriter(destinationFilename, true, encoding))
            {
                // A HashSet holds no duplicate lines, but its enumeration order is not guaranteed,
                // so line order in the file can differ from insertion order.
                foreach (var kp in lofKeyPairsString)  outputFile.WriteLine(kp);
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string IdxLiaisonGen()
        {
            // Produces a random identifier by hashing a new GUID with the MD5 helper.
            return HashString_MD5(Guid.NewGuid().ToString());
        }
        //--------------------------------------------------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDelaiPseudoDate(string pseudoDateBase64String, string dateEntString)
        {
            try
            {
                // After Base64 decoding, both dates are read as ddMMyyyy: characters 0–1 day, 2–3
                // month, 4–7 year.
                String pseudoDate = Encoding.UTF8.GetString(Convert.FromBase64String(pseudoDateBase64String));
                DateTime dtPseudo = new DateTime(Convert.ToInt32(pseudoDate.Substring(4, 4)), Convert.ToInt32(pseudoDate.Substring(2, 2)), Convert.ToInt32(pseudoDate.Substring(0, 2)));
                DateTime dtDateEnt = new DateTime(Convert.ToInt32(dateEntString.Substring(4, 4)), Convert.ToInt32(dateEntString.Substring(2, 2)), Convert.ToInt32(dateEntString.Substring(0, 2)));

                string delai = "";
                // A second date before 1940 leaves the result empty.
                if (dtDateEnt.Year >= 1940)
                {
                    var diff = dtDateEnt.Date.Subtract(dtPseudo.Date);
                    // Duration makes the difference positive, so argument order does not matter;
                    // gaps over 99999 days are capped.
                    if (diff.Duration().TotalDays > 99999)
                    {
                        delai = "99999";
                    }
                    else
                    {
                        // Both dates are at midnight, so TotalDays is whole. Example: "01012000"
                        // and "11012000" give 10 days, padded to "00010".
                        delai = (diff.Duration().TotalDays).ToString().PadLeft(5, '0');
                    }
                }
                return delai; 
            }
            catch
            {
                // Bad Base64, strings shorter than 8 characters, non-numeric parts or impossible
                // dates all end here with an empty string.
                return "";
            }
        }

        #endregion
    }
}

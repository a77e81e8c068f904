/*
 * Prefixes an optional secret to the input, encodes it as UTF-8 and returns the digest in Base64;
 * the two methods differ only in algorithm.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SharedCommon.Utils
{
    public class Crypto
    {
        /// <summary>
        /// The 16-byte digest gives 24 characters; with no separator, secret "ab" and input "c"
        /// hash like "a" and "bc".
        /// </summary>
        public static string GetMd5Hash(string input, string secret = "")
        {
            using (MD5 md5Hash = MD5.Create())
            {
                var encode = new UTF8Encoding(false);
                return Convert.ToBase64String(md5Hash.ComputeHash(encode.GetBytes(secret + input))); ;
            }
        }

        /// <summary>
        /// The 32-byte digest gives 44 Base64 characters; a null argument concatenates as empty.
        /// </summary>
        public static string ComputeSha256Hash(string rawData, string secret = "")
        {
            // Create a SHA256   
            using (SHA256 sha256Hash = SHA256.Create())
            {
                var encode = new UTF8Encoding(false);
                // ComputeHash - returns byte array  
                return Convert.ToBase64String(sha256Hash.ComputeHash(encode.GetBytes(secret + rawData)));
            }
        }
    }
}

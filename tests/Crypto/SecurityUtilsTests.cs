using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Quatevia.Security.Cryptography;
using Xunit;

namespace Druides.Tests.Crypto
{
    public class SecurityUtilsTests
    {
        private static string Hex(byte[] b) => string.Concat(b.Select(x => x.ToString("x2")));

        [Theory]
        [InlineData("abc")]
        [InlineData("1850575123456 Dupont é")]
        [InlineData("")]
        public void Hashes_match_framework_algorithms(string s)
        {
            byte[] data = Encoding.UTF8.GetBytes(s);
            using (SHA256 sha = SHA256.Create()) Assert.Equal(Hex(sha.ComputeHash(data)), SecurityUtilsQuatevia.HashString_SHA256(s));
            using (MD5 md5 = MD5.Create()) Assert.Equal(Hex(md5.ComputeHash(data)), SecurityUtilsQuatevia.HashString_MD5(s));
            using (SHA1 sha1 = SHA1.Create())
            {
                // Salted SHA-1: the first two 64-bit words of SHA1(secret + s) XORed, written on 19 digits at least.
                byte[] h = sha1.ComputeHash(Encoding.UTF8.GetBytes("sel" + s));
                Assert.Equal((BitConverter.ToUInt64(h, 0) ^ BitConverter.ToUInt64(h, 8)).ToString("D19"), SecurityUtilsQuatevia.HashString_SHA1(s, "sel"));
            }
            // No secret and an empty secret both use the built-in salt, which differs from a given one.
            Assert.Equal(SecurityUtilsQuatevia.HashString_SHA1(s), SecurityUtilsQuatevia.HashString_SHA1(s, null));
            Assert.NotEqual(SecurityUtilsQuatevia.HashString_SHA1(s), SecurityUtilsQuatevia.HashString_SHA1(s, "sel"));
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", SecurityUtilsQuatevia.HashString_SHA256("abc"));
            Assert.Equal(32, SecurityUtilsQuatevia.IdxLiaisonGen().Length);
        }

        private static string TryDecrypt(string cipher, string key)
        {
            try { return SecurityUtilsQuatevia.DecryptString_AES(cipher, key); }
            catch (Exception) { return null; }
        }

        [Fact]
        public void Aes_round_trip_and_failures()
        {
            string key = SecurityUtilsQuatevia.AesKeyString;
            const string msg = "1850575123456|séjour 42";
            string c1 = SecurityUtilsQuatevia.EncryptString_AES(msg), c2 = SecurityUtilsQuatevia.EncryptString_AES(msg);
            Assert.Equal(msg, SecurityUtilsQuatevia.DecryptString_AES(c1, key));
            Assert.Equal(msg, SecurityUtilsQuatevia.DecryptString_AES(c2, key));
            Assert.NotEqual(c1, c2); // a fresh IV, sent in clear ahead of the ciphertext, each time
            Assert.Equal(16 + (Encoding.UTF8.GetByteCount(msg) / 16 + 1) * 16, Convert.FromBase64String(c1).Length);

            Assert.NotEqual(msg, TryDecrypt(c1, Convert.ToBase64String(Enumerable.Repeat((byte)7, 32).ToArray())));
            byte[] cut = Convert.FromBase64String(c1);
            Assert.ThrowsAny<Exception>(() => SecurityUtilsQuatevia.DecryptString_AES(Convert.ToBase64String(cut, 0, cut.Length - 5), key)); // CryptographicException (ArgumentException under Mono)

            string src = Path.GetTempFileName(), enc = src + ".enc", dec = src + ".dec";
            try
            {
                File.WriteAllText(src, "ligne 1\r\nligne 2 é");
                SecurityUtilsQuatevia.EncryptFile_AES(src, enc);
                SecurityUtilsQuatevia.DecryptFile_AES(enc, dec, SecurityUtilsQuatevia.AesKeyString);
                Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(dec));
                Assert.NotEqual(File.ReadAllBytes(src), File.ReadAllBytes(enc));
            }
            finally { foreach (string f in new[] { src, enc, dec }) File.Delete(f); }
        }

        // Texts encrypted while another thread encrypts too (checks and sign-in share the session key) decrypt back.
        [Fact]
        public void Aes_texts_encrypted_at_once_on_two_threads_decrypt()
        {
            const string msg = "1850575123456|sejour 42";
            var other = new System.Threading.Thread(() => { for (int i = 0; i < 5000; i++) SecurityUtilsQuatevia.EncryptString_AES("x"); });
            other.Start();
            int wrong = Enumerable.Range(0, 5000).Count(i => SecurityUtilsQuatevia.DecryptString_AES(SecurityUtilsQuatevia.EncryptString_AES(msg), SecurityUtilsQuatevia.AesKeyString) != msg);
            other.Join();
            Assert.Equal(0, wrong);
        }

        [Theory]
        [InlineData("25122020", "01012021", "00007")]
        [InlineData("01012021", "25122020", "00007")] // the gap has no sign
        [InlineData("01011700", "01012000", "-1")]    // beyond 99999 days
        [InlineData("25122020", "01011939", "99999")] // entry before 1940
        [InlineData("31022020", "01012021", "99999")] // unreadable pseudo-date
        public void Delay_from_pseudo_date(string pseudoDate, string entryDate, string expected)
        {
            string b64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(pseudoDate));
            Assert.Equal(expected, SecurityUtilsQuatevia.GetDelaiPseudoDate(b64, entryDate));
        }
    }
}

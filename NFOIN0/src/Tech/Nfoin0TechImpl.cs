// Stand-in written for the build: the technical layer INfoin0Tech was missing; written from the interface
// documentation and its callers (Nfoin0ServiceImpl, FoinConfigFactoryImpl). The FOIN layout
// (Base32 of SHA-256(secret + data), first 8 characters, then the domain letter) is this file's choice.
namespace NFOIN0.Tech
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using Microsoft.IdentityModel.Tokens;

    public class Nfoin0TechImpl : INfoin0Tech
    {
        public byte[] Encrypt(byte[] dataToEncrypt, Aes encrypteur)
        {
            using (ICryptoTransform t = encrypteur.CreateEncryptor()) return t.TransformFinalBlock(dataToEncrypt, 0, dataToEncrypt.Length);
        }

        public byte[] Sha256_hash(byte[] dataToHash)
        {
            using (SHA256 sha = SHA256.Create()) return sha.ComputeHash(dataToHash);
        }

        public byte[] GenerateKey()
        {
            using (Aes aes = Aes.Create()) { aes.KeySize = 256; aes.GenerateKey(); return aes.Key; }
        }

        public string Base64UrlEncode(byte[] dataToEncode) => Base64UrlEncoder.Encode(dataToEncode);

        public byte[] ChiffrementSessionKey(byte[] sessionKeyByte, X509Certificate2 x509)
        {
            using (RSA rsa = x509.GetRSAPublicKey()) return rsa.Encrypt(sessionKeyByte, RSAEncryptionPadding.OaepSHA1);
        }

        public X509Certificate2 GetCertificateFromResource(string pathToCert, string passWord)
        {
            foreach (Assembly asm in new[] { Assembly.GetEntryAssembly(), Assembly.GetExecutingAssembly() })
            {
                string name = asm?.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(pathToCert, StringComparison.OrdinalIgnoreCase));
                if (name == null) continue;
                using (Stream s = asm.GetManifestResourceStream(name))
                using (MemoryStream ms = new MemoryStream()) { s.CopyTo(ms); return new X509Certificate2(ms.ToArray(), passWord); }
            }
            return new X509Certificate2(pathToCert, passWord);
        }

        public string GetSubjectKeyIdentifier(X509Certificate2 cert)
        {
            X509SubjectKeyIdentifierExtension ski = cert.Extensions.OfType<X509SubjectKeyIdentifierExtension>().FirstOrDefault();
            if (ski != null) return ski.SubjectKeyIdentifier;
            // RFC 5280 method 1: SHA-1 of the subject public key.
            using (SHA1 sha1 = SHA1.Create()) return string.Concat(sha1.ComputeHash(cert.GetPublicKey()).Select(b => b.ToString("X2")));
        }

        public string PseudonymisationFOIN(string chaineAPreparer, byte[] secretFoin1Dechiffre, string lettreFoin1)
        {
            if (string.IsNullOrEmpty(chaineAPreparer)) return null;
            byte[] sha = Sha256_hash(ConcatenationByte(secretFoin1Dechiffre, Encoding.UTF8.GetBytes(chaineAPreparer)));
            return TroncatureDuShaBase32(Encoding.ASCII.GetBytes(Base32(sha))) + lettreFoin1;
        }

        public byte[] ConcatenationByte(byte[] premierTableau, byte[] deuxiemeTableau) =>
            (premierTableau ?? new byte[0]).Concat(deuxiemeTableau ?? new byte[0]).ToArray();

        public string TroncatureDuShaBase32(byte[] chaineBase32ATronquer) =>
            Encoding.ASCII.GetString(chaineBase32ATronquer, 0, Math.Min(8, chaineBase32ATronquer.Length));

        public Aes CreateEncrypteur(byte[] sessionKey, PaddingMode padding)
        {
            Aes aes = Aes.Create();
            aes.KeySize = 256;
            aes.BlockSize = 128;
            aes.Key = sessionKey;
            aes.Mode = CipherMode.ECB;
            aes.Padding = padding;
            return aes;
        }

        // RFC 4648 Base32, without '=' padding.
        private static string Base32(byte[] data)
        {
            const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";
            StringBuilder sb = new StringBuilder();
            int buffer = 0, bits = 0;
            foreach (byte b in data)
            {
                buffer = (buffer << 8) | b; bits += 8;
                while (bits >= 5) { sb.Append(alphabet[(buffer >> (bits - 5)) & 31]); bits -= 5; }
            }
            if (bits > 0) sb.Append(alphabet[(buffer << (5 - bits)) & 31]);
            return sb.ToString();
        }
    }
}

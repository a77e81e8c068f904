// Stand-in for Quatevia.Outils.Crypto.CryptPMSI (library not in the tree), written from its callers:
// hashIPP takes the IPP trimmed and padded to 20 and gives the hash that is then AES-encrypted.
using Quatevia.Security.Cryptography;

namespace Quatevia.Outils.Crypto
{
    public static class CryptPMSI
    {
        public static string hashIPP(string ipp) => SecurityUtilsQuatevia.HashString_SHA1(ipp);
    }
}

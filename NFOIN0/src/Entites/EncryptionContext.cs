using System.Security.Cryptography;

namespace NFOIN0.Entites
{
    /// <summary>
    /// Holds one session's ciphered session key, ciphered witness, key id and two Aes instances:
    /// one without padding, one with PKCS7 padding. Both Aes instances come from the caller and are
    /// never disposed here.
    /// </summary>
    public class EncryptionContext
    {
        /// <summary>
        /// Getter et Setter du ContexteCipherKey.
        /// </summary>
        public string CipheredSessionKey { get; set; }
        /// <summary>
        /// Getter et Setter du TemoinCrypte.
        /// </summary>
        public string CipheredNP0Temoin { get; set; }
        /// <summary>
        /// Getter et Setter du Certificat Id.
        /// </summary>
        public string PublicKeyID { get; set; }
        /// <summary>
        /// Getter et Setter du Encryptor sans bourrage.
        /// </summary>
        public Aes EncrypteurNoPadding { get; set; }
        /// <summary>
        /// Getter et Setter du Encryptor avec bourrage PKCS7.
        /// </summary>
        public Aes EncrypteurPaddingPKCS7 { get; set; }

        public EncryptionContext(string pCipheredSessionKey, string pCipheredNP0Temoin, string pPublicKey, Aes pEncrypteurNoPadding, Aes pEncrypteurPaddingPkcs7)
        {
            this.CipheredSessionKey = pCipheredSessionKey;
            this.CipheredNP0Temoin = pCipheredNP0Temoin;
            this.PublicKeyID = pPublicKey;
            this.EncrypteurNoPadding = pEncrypteurNoPadding;
            this.EncrypteurPaddingPKCS7 = pEncrypteurPaddingPkcs7;
        }

        /// <summary>
        /// Leaves every member null until the setters are used.
        /// </summary>
        public EncryptionContext() { }
    }
}

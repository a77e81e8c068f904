namespace NFOIN0.Entites
{
    /// <summary>
    /// Permet de synchroniser les clefs de session avec les EncryptionContext utilisé dans l'init() et le release() du NFOIN0.
    /// </summary>
    public class SyncPair
    {
        /// <summary>
        /// Clef de session servant à chiffrer les données qui ne necessitent pas de padding.
        /// </summary>
        public byte[] SessionKey { get; set; }

        /// <summary>
        /// Pair de clefs de session servant à chiffrer les données qui ne necessitent pas de padding.
        /// </summary>
        public byte[] SessionKeyPadding { get; set; }

        /// <summary>
        /// EncryptionContext contenant les informations ClefSession chiffrée, le NP0 témoin, le certificat avec son Id et les deux Encryptor pour les deux cas (avec/sans padding).
        /// </summary>
        public EncryptionContext EncryptionContext { get; set; }
        
        /// <summary>
        /// Getter.
        /// </summary>
        /// <returns></returns>
        public EncryptionContext GetEncryptionContext()
        {
            return this.EncryptionContext;
        }

        /// <summary>
        /// Setter.
        /// </summary>
        /// <param name="value"></param>
        public void SetEncryptionContext(EncryptionContext value)
        {
            this.EncryptionContext = value;
        }
    }
}

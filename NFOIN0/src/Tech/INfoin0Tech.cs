namespace NFOIN0.Tech
{
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using NFOIN0.Entites;

    /// <summary>
    /// Couche technique.
    /// </summary>
    public interface INfoin0Tech
    {
        /// <summary>
        /// Renvoi l'encode d'une chaine en byte via un aes.
        /// </summary>
        /// <param name="dataToEncrypt">Chaine à chiffrer.</param>
        /// <param name="encrypteur">L'aes.</param>
        /// <returns>La chaine chiffrée.</returns>
        byte[] Encrypt(byte[] dataToEncrypt, Aes encrypteur);

        /// <summary>
        /// Renvoi le sha256 de la chaine.
        /// </summary>
        /// <param name="dataToHash">La chaine à hasher.</param>
        /// <returns>La chaine hashée.</returns>
        byte[] Sha256_hash(byte[] dataToHash);

        /// <summary>
        /// Génère la clé aes.
        /// </summary>
        /// <returns>La clé générée.</returns>
        byte[] GenerateKey();

        /// <summary>
        /// Encodage en Base 64 Url.
        /// </summary>
        /// <param name="dataToEncode">Chaine à encoder.</param>
        /// <returns>La chaine encodée.</returns>
        string Base64UrlEncode(byte[] dataToEncode);

        /// <summary>
        /// Chiffrement de la clé de session.
        /// </summary>
        /// <param name="sessionKeyByte">La clé privée du serveur feuille.</param>
        /// <param name="x509">Le certificat public de l'API TC.</param>
        /// <returns>la clé de session chiffrée.</returns>
        byte[] ChiffrementSessionKey(byte[] sessionKeyByte, X509Certificate2 x509);

        /// <summary>
        /// Chargement du certif.
        /// </summary>
        /// <param name="pathToCert">Le chemin vers le certificat.</param>
        /// <param name="passWord">Le mot de passe du certificat.</param>
        /// <returns>Le X509 correspondant.</returns>
        X509Certificate2 GetCertificateFromResource(string pathToCert, string passWord);

        /// <summary>
        /// Récupération du Subject key identifier dans le X509.
        /// </summary>
        /// <param name="cert">Le certificat.</param>
        /// <returns>Le SKI.</returns>
        string GetSubjectKeyIdentifier(X509Certificate2 cert);

        /// <summary>
        /// Réalise la pseudonymisation FOIN.
        /// </summary>
        /// <param name="chaineAPreparer">La chaine à préparer.</param>
        /// <param name="secretFoin1Dechiffre">Le secret.</param>
        /// <param name="lettreFoin1">La lettre correspondant au domaine.</param>
        /// <returns>Renvoi la pseudonymisation FOIN.</returns>
        string PseudonymisationFOIN(string chaineAPreparer, byte[] secretFoin1Dechiffre, string lettreFoin1);

        /// <summary>
        /// Concaténation de tableaux de byte.
        /// </summary>
        /// <param name="premierTableau">Premier tableau.</param>
        /// <param name="deuxiemeTableau">Deuxième tableau.</param>
        /// <returns>Le tableau final concaténé.</returns>
        byte[] ConcatenationByte(byte[] premierTableau, byte[] deuxiemeTableau);

        /// <summary>
        /// Troncature des 8 premiers caractères du sha.
        /// </summary>
        /// <param name="chaineBase32ATronquer">Chaine à tronquer.</param>
        /// <returns>La chaine tronquée.</returns>
        string TroncatureDuShaBase32(byte[] chaineBase32ATronquer);

        /// <summary>
        /// Création de l'encrypteur aes par rapport à la clé de session.
        /// </summary>
        /// <param name="sessionKey">La clé de session.</param>
        /// <param name="padding">Le mode de padding.</param>
        /// <returns>L'aes.</returns>
        Aes CreateEncrypteur(byte[] sessionKey, PaddingMode padding);
    }
}

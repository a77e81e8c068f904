namespace NFOIN0.ConfigFoin1Factory
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Security.Cryptography;
    using System.Text;
    using Microsoft.IdentityModel.Tokens;
    using NFOIN0.Entites;
    using NFOIN0.Exceptions;
    using NFOIN0.Ressources;
    using NFOIN0.Tech;

    /// <summary>
    /// Usine de configuration.
    /// </summary>
    public class FoinConfigFactoryImpl
    {
        /// <summary>
        /// Chemin de la ressource des exceptions.
        /// </summary>
        private static readonly string cheminRessourceException = "NFOIN0.Ressources.ConstantesUtilesException";

        /// <summary>
        /// Ressource des exceptions.
        /// </summary>
        private static ResourceManager resourceConstanteException = new ResourceManager(
            cheminRessourceException,
            Assembly.GetExecutingAssembly());

        /// <summary>
        /// La clé privée.
        /// </summary>
        private static readonly string PRIV_KEY = "PRIV_KEY_PLACEHOLDER";

        /// <summary>
        /// couche technique.
        /// </summary>
        private readonly INfoin0Tech nfoin0Tech = new Nfoin0TechImpl();

        /// <summary>
        /// Initializes a new instance of the <see cref="FoinConfigFactoryImpl"/> class.
        /// </summary>
        public FoinConfigFactoryImpl()
        {
        }

        /// <summary>
        /// Charge la config Foin1.
        /// </summary>
        /// <returns>Renvoi une map de la configuration Foin1 avec son domaine comme identifiant.</returns>
        public Dictionary<string, Foin1Config> LoadConfig()
        {
            // Each call re-reads the settings and decrypts every domain again; nothing is cached
            // between calls.
            Console.WriteLine("Début du chargement de la configuration FOIN1.");

            // The map key is the setting name minus the FOIN_SECRET prefix, so it still starts
            // with ID_FOIN1. For the setting FOIN_SECRET + ID_FOIN1 + "X", the key is ID_FOIN1 +
            // "X", which is the same string ConstructionCle("X") builds.
            Dictionary<string, Foin1Config> result = new Dictionary<string, Foin1Config>();

            // Je récupère la liste des clés.
            foreach (string s in ConfigurationManager.AppSettings.AllKeys)
            {
                // Je cherche les clés correspondantes au foin1.
                if (s.StartsWith(ConstantesUtiles.FOIN_SECRET + ConstantesUtiles.ID_FOIN1))
                {
                    // A missing setting reads as null. A missing CHECKB32 value therefore becomes
                    // false, while a missing password or secret makes decryption throw a
                    // PseudoException.
                    Foin1Config configFoin1 = new Foin1Config();

                    // Je récupère le domaine déterminé par la suite de la clé par rapport à FOIN_SECRET.
                    string domaine = s.Substring(ConstantesUtiles.FOIN_SECRET.Length);

                    // Je récupère les infos du foin1.
                    // Le mdp.
                    configFoin1.MotDePasseFoin1Chiffre = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_MDP + domaine];

                    // Le secret.
                    configFoin1.SecretFoin1Chiffre = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_SECRET + domaine];

                    // Le domaine quoique l'on ait déjà en clé.
                    configFoin1.LettreFoin1 = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_LETTRE + domaine];

                    // Le check B32.
                    configFoin1.CheckB32PlusLetterFormatFoin1 = Convert.ToBoolean(
                        ConfigurationManager.AppSettings[ConstantesUtiles.CHECKB32_PROP + domaine]);

                    // Déchiffrement du mot de passe.
                    byte[] privKey = Base64UrlEncoder.DecodeBytes(PRIV_KEY);

                    // Je met à jour la clé de chiffre local.
                    Aes localAESKey = this.GenerateKey(privKey);

                    // Je déchiffre le mdp que je stocke.
                    configFoin1.MotDePasseFoin1Dechiffre = this.DechiffreB64UrlVersByteAvecSecret(
                        configFoin1.MotDePasseFoin1Chiffre,
                        localAESKey);

                    // On génère une clé avec le MDP de foin1 pour déchiffrer le secret.
                    Aes mdpFoin1 = this.GenerateKey(configFoin1.MotDePasseFoin1Dechiffre);

                    // Déchiffrement du secret avec le mdp.
                    configFoin1.SecretFoin1Dechiffre = this.DechiffreB64UrlVersByteAvecSecret(
                        configFoin1.SecretFoin1Chiffre,
                        mdpFoin1);

                    // The check runs before the domain is added, so one failing domain throws out
                    // of the loop and the whole load returns nothing, not a partial map.
                    this.CheckConfigAvecTemoin(domaine, configFoin1);

                    // J'alimente la map qui correspond à la configuration du domaine Foin1.
                    result[domaine] = configFoin1;
                }
            }

            // Each name in AllKeys appears only once, so each domain is decrypted and checked once
            // per call. An empty map means no setting starts with the FOIN1 prefix.
            return result;
        }

        /// <summary>
        /// Charge la config Foin2.
        /// </summary>
        /// <returns>Renvoi une map de la configuration Foin2 avec son domaine comme identifiant.</returns>
        public Dictionary<string, Foin2Config> LoadConfigFoin2()
        {
            Console.WriteLine("Début du chargement de la configuration du FOIN2");

            Dictionary<string, Foin2Config> result = new Dictionary<string, Foin2Config>();

            // Je récupère la liste des clés.
            foreach (string s in ConfigurationManager.AppSettings.AllKeys)
            {
                // Je cherche les clés correspondantes au foin2.
                if (s.StartsWith(ConstantesUtiles.FOIN_SECRET + ConstantesUtiles.ID_FOIN2))
                {
                    // Any setting whose name starts with FOIN_SECRET + ID_FOIN2 is taken, and its
                    // remainder becomes the domain key, matching ConstructionCleF2.
                    Foin2Config configFoin2 = new Foin2Config();

                    // Je récupère le domaine déterminé par la suite de la clé par rapport à FOIN_SECRET.
                    string domaine = s.Substring(ConstantesUtiles.FOIN_SECRET.Length);

                    // Je récupère les infos du foin2.
                    // Le mdp.
                    configFoin2.MotDePasseFoin2Chiffre = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_MDP + domaine];

                    // Le secret.
                    configFoin2.SecretFoin2Chiffre = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_SECRET + domaine];

                    // Le domaine quoique l'on ait déjà en clé.
                    configFoin2.LettreFoin2 = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_LETTRE + domaine];

                    // Déchiffrement du mot de passe.
                    byte[] privKey = Base64UrlEncoder.DecodeBytes(PRIV_KEY);

                    // Je met à jour la clé de chiffre local.
                    Aes localAESKey = this.GenerateKey(privKey);

                    // Je déchiffre le mdp que je stocke.
                    configFoin2.MotDePasseFoin2Dechiffre = this.DechiffreB64UrlVersByteAvecSecret(
                        configFoin2.MotDePasseFoin2Chiffre,
                        localAESKey);

                    // On génère une clé avec le MDP de foin2 pour déchiffrer le secret.
                    Aes mdpFoin2 = this.GenerateKey(configFoin2.MotDePasseFoin2Dechiffre);

                    // Déchiffrement du secret avec le mdp.
                    configFoin2.SecretFoin2Dechiffre = this.DechiffreB64UrlVersByteAvecSecret(
                        configFoin2.SecretFoin2Chiffre,
                        mdpFoin2);

                    // As for FOIN1, the check comes before the insert, so a bad domain aborts the
                    // load and no partial map is returned.
                    this.CheckConfigAvecTemoinF2(domaine, configFoin2);

                    // J'alimente la map qui correspond à la configuration du domaine Foin2.
                    result[domaine] = configFoin2;
                }
            }

            return result;
        }

        /// <summary>
        /// Charge la config Foin2P.
        /// </summary>
        /// <returns>Renvoi une map de la configuration Foin2P avec son domaine comme identifiant.</returns>
        public Dictionary<string, Foin2PConfig> LoadConfigFoin2P()
        {
            Console.WriteLine("Début du chargement de la configuration du FOIN2P");

            Dictionary<string, Foin2PConfig> result = new Dictionary<string, Foin2PConfig>();

            // Je récupère la liste des clés.
            foreach (string s in ConfigurationManager.AppSettings.AllKeys)
            {
                // Je cherche les clés correspondantes au foin2P.
                if (s.StartsWith(ConstantesUtiles.FOIN_SECRET + ConstantesUtiles.ID_FOIN2P))
                {
                    // Any setting whose name starts with FOIN_SECRET + ID_FOIN2P is taken, and its
                    // remainder becomes the domain key, matching ConstructionCleF2P.
                    Foin2PConfig configFoin2P = new Foin2PConfig();

                    // Je récupère le domaine déterminé par la suite de la clé par rapport à FOIN_SECRET.
                    string domaine = s.Substring(ConstantesUtiles.FOIN_SECRET.Length);

                    // Je récupère les infos du foin2P.
                    // Le mdp.
                    configFoin2P.MotDePasseFoin2PChiffre = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_MDP + domaine];

                    // Le secret.
                    configFoin2P.SecretFoin2PChiffre = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_SECRET + domaine];

                    // Le domaine quoique l'on ait déjà en clé.
                    configFoin2P.LettreFoin2P = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_LETTRE + domaine];

                    // Déchiffrement du mot de passe.
                    byte[] privKey = Base64UrlEncoder.DecodeBytes(PRIV_KEY);

                    // Je met à jour la clé de chiffre local.
                    Aes localAESKey = this.GenerateKey(privKey);

                    // Je déchiffre le mdp que je stocke.
                    configFoin2P.MotDePasseFoin2PDechiffre = this.DechiffreB64UrlVersByteAvecSecret(
                        configFoin2P.MotDePasseFoin2PChiffre,
                        localAESKey);

                    // On génère une clé avec le MDP de foin2P pour déchiffrer le secret.
                    Aes mdpFoin2P = this.GenerateKey(configFoin2P.MotDePasseFoin2PDechiffre);

                    // Déchiffrement du secret avec le mdp.
                    configFoin2P.SecretFoin2PDechiffre = this.DechiffreB64UrlVersByteAvecSecret(
                        configFoin2P.SecretFoin2PChiffre,
                        mdpFoin2P);

                    // The check comes before the insert, so a bad domain aborts the load and no
                    // partial map is returned.
                    this.CheckConfigAvecTemoinF2P(domaine, configFoin2P);

                    // J'alimente la map qui correspond à la configuration du domaine Foin2P.
                    result[domaine] = configFoin2P;
                }
            }

            return result;
        }

        /// <summary>
        /// Renvoi le déchiffrement d'une chaine B64Url.
        /// </summary>
        /// <param name="chaineB64UrlADechiffrer">Chaine à déchiffrer.</param>
        /// <param name="secret">Le secret.</param>
        /// <returns>La chaine déchiffrée.</returns>
        public byte[] DechiffreB64UrlVersByteAvecSecret(string chaineB64UrlADechiffrer, Aes secret)
        {
            byte[] resultat;

            // Only ArgumentNullException is translated, which is the case of a null input string,
            // for example a missing setting. Malformed Base64Url or a wrong length of ciphertext
            // surfaces as the original exception, not a PseudoException.
            try
            {
                // on passe de b64 à byte
                byte[] sByteDecoded = Base64UrlEncoder.DecodeBytes(chaineB64UrlADechiffrer);

                // On déchiffre la chaine avec l'aes et on renvoi la chaine déchiffrée.
                resultat = secret.CreateDecryptor().TransformFinalBlock(sByteDecoded, 0, sByteDecoded.Length);
            }
            catch (ArgumentNullException e)
            {
                Console.WriteLine("Erreur dans l'utilisation de la classe de chiffrement Aes.");
                Console.WriteLine(e.GetType().FullName);
                throw new PseudoException(
                    resourceConstanteException.GetString("MESSAGE_ERREUR_CHIFFREMENT"),
                    "Le message à décoder n'est pas au format Base64.");
            }

            // The Aes instance is owned by the caller; this method only creates a decryptor from
            // it.
            return resultat;
        }

        /// <summary>
        /// Réalise la génération de la clé à partir de la clé.
        /// </summary>
        /// <param name="cleAes">La clé servant à la génération.</param>
        /// <returns>L'aes</returns>
        public Aes GenerateKey(byte[] cleAes)
        {
            // création de l'aes
            Aes key = Aes.Create();

            // longeur de la clé
            key.KeySize = 256;

            // longeur du bloc
            key.BlockSize = 128;

            // la clé symétrique
            key.Key = cleAes;

            // la méthode pour le bloc de chiffrement
            key.Mode = CipherMode.ECB;

            // spécifie que les éléments doivent avoir une taille fixe
            key.Padding = PaddingMode.None;

            // ECB with PaddingMode.None means every ciphertext passed to the decryptor must be a
            // multiple of 16 bytes, otherwise TransformFinalBlock throws a CryptographicException.
            // The output keeps its full length, because no padding is removed. The key must be a
            // valid AES length (16, 24 or 32 bytes), or setting Key throws; a shorter valid key
            // also resets KeySize. This is why a decrypted password must itself be a valid key
            // length before it can decrypt the secret.
            return key;
        }

        /// <summary>
        /// Vérifie le témoin.
        /// </summary>
        /// <param name="cleMap">La clé de la map de la configuration sur laquelle on travaille.</param>
        /// <param name="configFoin1">La configuration de Foin1.</param>
        private void CheckConfigAvecTemoin(string cleMap, Foin1Config configFoin1)
        {
            Console.WriteLine("Début de la vérification du témoin avec la clé de configuration " + cleMap + " .");

            // LoadConfig always passes a non-null config and a non-empty key, so this guard only
            // matters for other callers.
            if (configFoin1 == null || string.IsNullOrEmpty(cleMap))
            {
                throw new PseudoException(
                    resourceConstanteException.GetString("MESSAGE_ERREUR_CONFIG"),
                    "La configuration Foin1 n'est pas renseignée.");
            }

            // Both control values are read using the same domain key as the map. If either is
            // missing, it is null: a null testOut can never match, so the check fails.
            string testIn = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_TEMOIN_IN + cleMap];
            string testOut = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_TEMOIN_OUT + cleMap];

            string testInPseudo = this.nfoin0Tech.PseudonymisationFOIN(
                testIn,
                configFoin1.SecretFoin1Dechiffre,
                configFoin1.LettreFoin1);

            // An empty pseudonym is rejected even when the expected value is also empty, so a
            // blank expected output can never pass.
            if (string.IsNullOrEmpty(testInPseudo) || testInPseudo != testOut)
            {
                // The message holds the control input and both outputs, so it is enough to tell a
                // wrong secret or letter from a wrong expected value.
                string detailException = "Le témoin " + testIn
                                                                + " pseudonymisé FOIN1 : " + testInPseudo
                                                                + " est différent de " + testOut;

                throw new PseudoException(
                    resourceConstanteException.GetString("MESSAGE_ERREUR_CONFIG"),
                    detailException);
            }
        }

        /// <summary>
        /// Vérifie le témoin.
        /// </summary>
        /// <param name="cleMap">La clé de la map de la configuration sur laquelle on travaille.</param>
        /// <param name="configFoin2">La configuration de Foin2.</param>
        private void CheckConfigAvecTemoinF2(string cleMap, Foin2Config configFoin2)
        {
            Console.WriteLine("Début de la vérification du témoin avec la clé de configuration " + cleMap + " .");

            // LoadConfigFoin2 always passes a non-null config and a non-empty key, so this guard
            // only matters for other callers.
            if (configFoin2 == null || string.IsNullOrEmpty(cleMap))
            {
                throw new PseudoException(
                    resourceConstanteException.GetString("MESSAGE_ERREUR_CONFIG"),
                    "La configuration Foin2 n'est pas renseignée.");
            }

            // Both control values are read using the same domain key as the map. If either is
            // missing, it is null and the check fails.
            string testIn = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_TEMOIN_IN + cleMap];
            string testOut = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_TEMOIN_OUT + cleMap];

            string testInPseudo = this.nfoin0Tech.PseudonymisationFOIN(
                testIn,
                configFoin2.SecretFoin2Dechiffre,
                configFoin2.LettreFoin2);

            // An empty pseudonym is rejected even when the expected value is also empty.
            if (string.IsNullOrEmpty(testInPseudo) || testInPseudo != testOut)
            {
                string detailException = "Le témoin " + testIn
                                                                + " pseudonymisé FOIN2 : " + testInPseudo
                                                                + " est différent de " + testOut;

                throw new PseudoException(
                    resourceConstanteException.GetString("MESSAGE_ERREUR_CONFIG"),
                    detailException);
            }
        }

        /// <summary>
        /// Vérifie le témoin.
        /// </summary>
        /// <param name="cleMap">La clé de la map de la configuration sur laquelle on travaille.</param>
        /// <param name="configFoin2P">La configuration de Foin2P.</param>
        private void CheckConfigAvecTemoinF2P(string cleMap, Foin2PConfig configFoin2P)
        {
            Console.WriteLine("Début de la vérification du témoin avec la clé de configuration " + cleMap + " .");

            // LoadConfigFoin2P always passes a non-null config and a non-empty key, so this guard
            // only matters for other callers.
            if (configFoin2P == null || string.IsNullOrEmpty(cleMap))
            {
                throw new PseudoException(
                    resourceConstanteException.GetString("MESSAGE_ERREUR_CONFIG"),
                    "La configuration Foin2P n'est pas renseignée.");
            }

            // Both control values are read using the same domain key as the map. If either is
            // missing, it is null and the check fails.
            string testIn = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_TEMOIN_IN + cleMap];
            string testOut = ConfigurationManager.AppSettings[ConstantesUtiles.FOIN_TEMOIN_OUT + cleMap];

            string testInPseudo = this.nfoin0Tech.PseudonymisationFOIN(
                testIn,
                configFoin2P.SecretFoin2PDechiffre,
                configFoin2P.LettreFoin2P);

            // An empty pseudonym is rejected even when the expected value is also empty.
            if (string.IsNullOrEmpty(testInPseudo) || testInPseudo != testOut)
            {
                string detailException = "Le témoin " + testIn
                                                                + " pseudonymisé FOIN2P : " + testInPseudo
                                                                + " est différent de " + testOut;

                throw new PseudoException(
                    resourceConstanteException.GetString("MESSAGE_ERREUR_CONFIG"),
                    detailException);
            }
        }

        /// <summary>
        /// Construit le nom de la clé à partir de l'identifiant du foin1 et du domaine.
        /// </summary>
        /// <param name="domaine">Le domaine.</param>
        /// <returns>La clé correspondante.</returns>
        public string ConstructionCle(string domaine)
        {
            // This returns the same form of key that LoadConfig stores in its map, so lookups must
            // go through it rather than through the bare domain.
            return ConstantesUtiles.ID_FOIN1 + domaine;
        }

        /// <summary>
        /// Construit le nom de la clé à partir de l'identifiant du foin2 et du domaine.
        /// </summary>
        /// <param name="domaine">Le domaine.</param>
        /// <returns>La clé correspondante.</returns>
        public string ConstructionCleF2(string domaine)
        {
            // This returns the same form of key that LoadConfigFoin2 stores in its map.
            return ConstantesUtiles.ID_FOIN2 + domaine;
        }

        /// <summary>
        /// Construit le nom de la clé à partir de l'identifiant du foin2P et du domaine.
        /// </summary>
        /// <param name="domaine">Le domaine.</param>
        /// <returns>La clé correspondante.</returns>
        public string ConstructionCleF2P(string domaine)
        {
            // This returns the same form of key that LoadConfigFoin2P stores in its map.
            return ConstantesUtiles.ID_FOIN2P + domaine;
        }
    }
}

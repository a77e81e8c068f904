/*
 * Pseudonymises an identifier within a session held by each instance. Init generates an AES
 * session key, builds a no-padding and a PKCS7 encryptor from it, encrypts the key with a
 * certificate and encrypts a fixed witness block, keeping all of this in one SyncPair. Update
 * transforms or hashes the identifier according to ModeUtilisation, encrypts the result with one
 * of the two encryptors chosen by block alignment, and prefixes domain, level and a millesime
 * letter. Release clears the key, the encryptors and every configuration reference, so later
 * Update or Release calls are rejected. Calls must run Init, then any number of Update, then a
 * single Release; each step checks the state left by the previous one.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using NFOIN0.ConfigFoin1Factory;
using NFOIN0.Entites;
using NFOIN0.Exceptions;
using NFOIN0.Ressources;
using NFOIN0.Tech;
using System.Reflection;
using System.Resources;

namespace NFOIN0.Service
{
    public class Nfoin0ServiceImpl : INfoin0Service
    {
        /// <summary>
        /// Performs certificate loading, key generation, hashing, FOIN transforms, AES encryption
        /// and Base64Url encoding; this class only sequences those calls and keeps the session
        /// state.
        /// </summary>
        private readonly INfoin0Tech nfoin0tech;
        /// <summary>
        /// Set to null by Release, and that null is what the order checks read as "already
        /// released". Its ModeUtilisation picks the Update branch and its Niveau is written into
        /// every pseudonym.
        /// </summary>
        private Nfoin0Config config;
        /// <summary>
        /// Filled by Update from the maps for the current domain and afterwards read only by the
        /// release checks; Release nulls them too.
        /// </summary>
        private Foin1Config configFoin1;
        private Foin2Config configFoin2;
        private Foin2PConfig configFoin2P;

        private readonly FoinConfigFactoryImpl foinConfigFactory;
        /// <summary>
        /// Keyed by the strings FoinConfigFactory builds from a domain; they stay null when the
        /// two-argument constructor is used.
        /// </summary>
        private readonly Dictionary<string, Foin1Config> mapDomainConfig;
        private readonly Dictionary<string, Foin2Config> mapDomainConfig2;
        private readonly Dictionary<string, Foin2PConfig> mapDomainConfig2P;

        /// <summary>
        /// Message keys read from this resource supply the TypeException category of each
        /// PseudoException thrown here.
        /// </summary>
        private static readonly string resourcePath = "NFOIN0.Ressources.ConstantesUtilesException";

        private static ResourceManager resourceConstante =
            new ResourceManager(resourcePath, Assembly.GetExecutingAssembly());

        /// <summary>
        /// Holds the session key and the EncryptionContext shared by Init, Update and Release;
        /// there is one pair per instance, so an instance carries a single session at a time.
        /// </summary>
        readonly SyncPair pair = new SyncPair();

        /// <summary>
        /// Leaves the FOIN maps and the key factory null; the factory uses it only for mode 0,
        /// whose Update branch never reads them.
        /// </summary>
        public Nfoin0ServiceImpl(INfoin0Tech nfoin0tech, Nfoin0Config nfoin0Config)
        {
            this.nfoin0tech = nfoin0tech;
            this.config = nfoin0Config;
        }

        /// <summary>
        /// Used by the factory for GetInstance() and GetInstance(domaine), where ModeUtilisation
        /// keeps its default of -3 (FOIN1), so only the FOIN1 map is passed.
        /// </summary>
        public Nfoin0ServiceImpl(INfoin0Tech nfoin0tech, Nfoin0Config nfoin0Config,
            Dictionary<string, Foin1Config> mapDomainConfigF1, FoinConfigFactoryImpl foinConfigFactoryImpl)
        {
            this.nfoin0tech = nfoin0tech;
            this.config = nfoin0Config;
            this.mapDomainConfig = mapDomainConfigF1;
            this.foinConfigFactory = foinConfigFactoryImpl;
        }

        /// <summary>
        /// Used by the factory for mode 3, which needs one map for each of FOIN1, FOIN2 and FOIN2'.
        /// </summary>
        public Nfoin0ServiceImpl(INfoin0Tech nfoin0tech, Nfoin0Config nfoin0Config,
            Dictionary<string, Foin1Config> mapDomainConfigF1,
            Dictionary<string, Foin2Config> mapDomainConfigF2,
            Dictionary<string, Foin2PConfig> mapDomainConfigF2P, FoinConfigFactoryImpl foinConfigFactoryImpl)
        {
            this.nfoin0tech = nfoin0tech;
            this.config = nfoin0Config;
            this.mapDomainConfig = mapDomainConfigF1;
            this.mapDomainConfig2 = mapDomainConfigF2;
            this.mapDomainConfig2P = mapDomainConfigF2P;
            this.foinConfigFactory = foinConfigFactoryImpl;
        }

        /// <summary>
        ///  Fonction permettant de récuperer le moyen de chiffrement.
        ///  Le Init sert à initialiser le scénario à son début, en générant une clef de session et un témoin
        ///  de bon fonctionnement chiffré avec cette clef.
        /// Operation la plus couteuse de l'init.
        /// </summary>
        /// <returns>
        /// Un EncryptionContext : CNP0_Temoin+CSK+encrypteurNoPadding+encrypteurPaddingPKCS7.
        /// </returns>
        /// <exception cref="PseudoException"></exception>
        public EncryptionContext Init()
        {
            // 16 ASCII characters, so exactly one 16-byte AES block; that is why the no-padding
            // encryptor can encrypt it.
            string toEncrypt = "0FOIN0FOIN0FOIN0";
            Console.WriteLine("Début init() ServiceImpl.");
            // Loaded before the order checks, so the certificate lookup runs on every call,
            // including calls that then throw.
            X509Certificate2 cert = nfoin0tech.GetCertificateFromResource(config.KeyAlias, config.Password);
            // A non-null session key means Init already ran and Release has not cleared it yet.
            if (pair.SessionKey != null)
            {
                throw new PseudoException(resourceConstante.GetString("MESSAGE_ERREUR_ORDRE"),
                    "L'init a déjà été faite dans cette session.");
            }

            if (config == null && configFoin1 == null)
            {
                throw new PseudoException(resourceConstante.GetString("MESSAGE_ERREUR_ORDRE"),
                    "La release a déjà été faite dans cette session.");
            }

            pair.SessionKey = nfoin0tech.GenerateKey();
            // Both encryptors use the same session key and differ only in padding, so Update can
            // choose one per input length without a second key.
            Aes nNoPadding = nfoin0tech.CreateEncrypteur(pair.SessionKey, PaddingMode.None);
            Aes nPaddingPkcs7 = nfoin0tech.CreateEncrypteur(pair.SessionKey, PaddingMode.PKCS7);
            // Only this certificate-encrypted form of the key is exposed, Base64Url-encoded in the
            // context; the raw key stays in pair.
            byte[] csk = nfoin0tech.ChiffrementSessionKey(pair.SessionKey, cert);
            // Upper-cased subject key identifier of the certificate, stored in the context as
            // PublicKeyID.
            string publicKey = nfoin0tech.GetSubjectKeyIdentifier(cert).ToUpper();

            // The encrypted witness becomes CipheredNP0Temoin; decrypting it with the session key
            // gives back the fixed 16-character string.
            byte[] tb0 = nfoin0tech.Encrypt(Encoding.UTF8.GetBytes(toEncrypt), nNoPadding);
            string encodedCipheredNP0Temoin = nfoin0tech.Base64UrlEncode(tb0);
            pair.SetEncryptionContext(
                new EncryptionContext(nfoin0tech.Base64UrlEncode(csk), encodedCipheredNP0Temoin, publicKey, nNoPadding,
                    nPaddingPkcs7)
            );
            return pair.EncryptionContext;
        }


        /// <summary>
        /// Cette fonction permet de pseudonymiser Nir.
        ///  Entre Init() et Release().
        ///  Si domaine == null, le domaine de la configuration est utilisé.
        /// </summary>
        /// <param name="Nir"></param>
        /// <returns></returns>
        /// <exception cref="PseudoException"></exception>
        public string Update(string Nir)
        {
            if (string.IsNullOrEmpty(Nir))
            {
                throw new PseudoException(resourceConstante.GetString("MESSAGE_PARAMETRE_INVALIDE"),
                    "Le paramètre en entrée ne doit pas être vide.");
            }

            // Passing null makes the overload fall back to the configured domain.
            return Update(Nir, null);
        }

        public string Update(string Nir, string domaine)
        {
            string dom;
            if (domaine != null)
            {
                dom = domaine;
            }
            else
            {
                // Null-conditional because Release may already have cleared config; the check just
                // below then reports the release.
                dom = config?.Domaine;
            }

            // All four being null is exactly the state Release leaves; it is tested before the
            // session key so a released instance reports the release rather than a missing Init.
            if (config == null && configFoin1 == null && configFoin2 == null && configFoin2P == null)
            {
                throw new PseudoException(resourceConstante.GetString("MESSAGE_ERREUR_ORDRE"),
                    "La release a déjà été faite dans cette session.");
            }

            // Update needs the encryptors that Init stored in pair.EncryptionContext.
            if (pair.SessionKey == null)
            {
                throw new PseudoException(resourceConstante.GetString("MESSAGE_ERREUR_ORDRE"),
                    "La fonction init doit être appelée avant l'update.");
            }

            if (string.IsNullOrEmpty(Nir))
            {
                throw new PseudoException(resourceConstante.GetString("MESSAGE_PARAMETRE_INVALIDE"),
                    "Le paramètre en entrée ne doit pas être vide.");
            }

            string np0sté = null;
            // -3 is the default ModeUtilisation of Nfoin0Config, so an instance created without an
            // explicit mode takes this branch.
            if (config.ModeUtilisation == ConstantesUtiles.MODE_UTILISATION_FOIN1)
            {
                string cleMapDomaineConfig = foinConfigFactory.ConstructionCle(dom);
                Console.WriteLine("Début production PreNP0* avec F1+AES à partir de la configuration : " +
                                  cleMapDomaineConfig + " .");

                if (!mapDomainConfig.ContainsKey(cleMapDomaineConfig))
                {
                    string msg = "La configuration pour le domaine " + dom + " n'existe pas. "
                                                                           + "Veuillez ajouter la configuration correspondante "
                                                                           + cleMapDomaineConfig +
                                                                           " dans le fichier de configuration.";
                    throw new PseudoException(
                        resourceConstante.GetString("MESSAGE_ERREUR_CONFIG"), msg);
                }

                configFoin1 = mapDomainConfig[cleMapDomaineConfig];
                // Uses the already-decrypted secret; the ciphered strings of Foin1Config are not
                // read here.
                var np0 = nfoin0tech.PseudonymisationFOIN(Nir, configFoin1.SecretFoin1Dechiffre, configFoin1.LettreFoin1);
                byte[] cnp0;
                // A length that is a multiple of the 16-byte AES block goes through the no-padding
                // encryptor, any other length through PKCS7. For example, a length of 32 is
                // encrypted as two unpadded blocks, while 13 is padded up to 16.
                if (np0.Length % 16 == 0)
                {
                    cnp0 = nfoin0tech.Encrypt(Encoding.UTF8.GetBytes(np0), pair.EncryptionContext.EncrypteurNoPadding);
                }
                else
                {
                    cnp0 = nfoin0tech.Encrypt(Encoding.UTF8.GetBytes(np0),
                        pair.EncryptionContext.EncrypteurPaddingPKCS7);
                }

                // First part: domain, level, "A", then the Base64Url ciphertext of the FOIN1
                // pseudonym. The second part, appended below, is the "C" part computed from the
                // raw Nir, so the result carries both.
                string nNP0pre = dom + config.Niveau + ConstantesUtiles.MILLESIME_CIBLE_FOIN1 +
                                 nfoin0tech.Base64UrlEncode(cnp0);

                Console.WriteLine("Début production NNP0* avec SHA + AES.");
                var cNNP0ouNP0 = CreationNNP0ouNP0SansFOIN(Nir, dom);
                np0sté = nNP0pre + cNNP0ouNP0;
            }
            else if (config.ModeUtilisation == ConstantesUtiles.MODE_UTILISATION_FOIN1_2_2P)
            {
                string cleMapDomaineConfig1 = foinConfigFactory.ConstructionCle(dom);
                string cleMapDomaineConfigF2 = foinConfigFactory.ConstructionCleF2(dom);
                string cleMapDomaineConfigF2P = foinConfigFactory.ConstructionCleF2P(dom);

                // Each missing key throws through LeverExceptionSiConfigurationKO, so all three
                // configurations must exist before any of them is read.
                if (!mapDomainConfig.ContainsKey(cleMapDomaineConfig1))
                {
                    LeverExceptionSiConfigurationKO(dom, cleMapDomaineConfig1);
                }

                if (!mapDomainConfig2.ContainsKey(cleMapDomaineConfigF2))
                {
                    LeverExceptionSiConfigurationKO(dom, cleMapDomaineConfigF2);
                }

                if (!mapDomainConfig2P.ContainsKey(cleMapDomaineConfigF2P))
                {
                    LeverExceptionSiConfigurationKO(dom, cleMapDomaineConfigF2P);
                }

                configFoin1 = mapDomainConfig[cleMapDomaineConfig1];
                configFoin2 = mapDomainConfig2[cleMapDomaineConfigF2];
                configFoin2P = mapDomainConfig2P[cleMapDomaineConfigF2P];

                Console.WriteLine("Production NP0* avec F1/F2/F2'+ SHA + AES à partir des configurations : " +
                                  cleMapDomaineConfig1 + ", " + cleMapDomaineConfigF2 +
                                  ", " + cleMapDomaineConfigF2P + ".");

                // Chained transforms: FOIN2 takes the FOIN1 output and FOIN2' takes the FOIN2
                // output, each with its own secret and letter, so changing the order changes the
                // pseudonym.
                string np1 = nfoin0tech.PseudonymisationFOIN(Nir, configFoin1.SecretFoin1Dechiffre, configFoin1.LettreFoin1);
                string np2 = nfoin0tech.PseudonymisationFOIN(np1, configFoin2.SecretFoin2Dechiffre, configFoin2.LettreFoin2);
                string np0 = nfoin0tech.PseudonymisationFOIN(np2, configFoin2P.SecretFoin2PDechiffre, configFoin2P.LettreFoin2P);
                // Unlike the FOIN1 branch, the final FOIN output is hashed before encryption, and
                // the prefix letter below is "B" rather than "A".
                byte[] np0hash = nfoin0tech.Sha256_hash(Encoding.UTF8.GetBytes(np0));

                byte[] cnp0;
                if (np0hash.Length % 16 == 0)
                {
                    cnp0 = nfoin0tech.Encrypt(np0hash, pair.EncryptionContext.EncrypteurNoPadding);
                }
                else
                {
                    cnp0 = nfoin0tech.Encrypt(np0hash, pair.EncryptionContext.EncrypteurPaddingPKCS7);
                }

                string nnp0Entreepre = dom + config.Niveau + ConstantesUtiles.MILLESIME_CIBLE_FOINX +
                                       nfoin0tech.Base64UrlEncode(cnp0);
                Console.WriteLine("Début production NNP0* avec SHA+AES.");

                var cNNP0 = CreationNNP0ouNP0SansFOIN(Nir, dom);
                np0sté = nnp0Entreepre + cNNP0;
            }
            else if (config.ModeUtilisation == ConstantesUtiles.MODE_UTILISATION_SANS_FOIN)
            {
                if (config == null)
                {
                    throw new PseudoException(resourceConstante.GetString("MESSAGE_ERREUR_ORDRE"),
                        "La release a déjà été faite dans cette session.");
                }

                if (pair.SessionKey == null)
                {
                    throw new PseudoException(resourceConstante.GetString("MESSAGE_ERREUR_ORDRE"),
                        "La fonction init doit être appelée avant l'update.");
                }

                if (string.IsNullOrEmpty(Nir))
                {
                    throw new PseudoException(resourceConstante.GetString("MESSAGE_PARAMETRE_INVALIDE"),
                        "Le paramètre en entrée ne doit pas être vide.");
                }

                Console.WriteLine("Production du NP0* avec SHA+AES.");

                // Mode 0 returns only the "C" part, with no FOIN-derived prefix.
                np0sté = CreationNNP0ouNP0SansFOIN(Nir, dom);
            }
            else
            {
                // Reached by any ModeUtilisation other than -3, 3 or 0.
                throw new PseudoException(resourceConstante.GetString("MESSAGE_ERREUR_CONFIG"),
                    "Mode d'utilisation non existant, erreur lors de l'update. Se référer à la documentation "
                    + "technique (utilisation du NFOIN0ServiceFactory.GetInstance() ou GetInstance(pModeUtilisation)");
            }

            Console.WriteLine("Fin de l'update().");
            return np0sté;
        }

        /// <summary>
        /// Permet de produire un NNP0 ou NP0 en mode SANS_FOIN avant
        /// de concaténrer le NAT* sur le package production.
        /// </summary>
        /// <param name="pId">Identifiant à pseudonymiser.</param>
        /// <param name="pDomaine">Domaine de l'application appelante.</param>
        /// <returns>NNP0* ou NP0*</returns>
        public string CreationNNP0ouNP0SansFOIN(string pId, string pDomaine)
        {
            // Hashes the identifier directly, with no FOIN step, then applies the same
            // block-alignment choice of encryptor as Update.
            byte[] nnp0 = nfoin0tech.Sha256_hash(Encoding.UTF8.GetBytes(pId));

            byte[] cnp0;
            if (nnp0.Length % 16 == 0)
            {
                cnp0 = nfoin0tech.Encrypt(nnp0, pair.EncryptionContext.EncrypteurNoPadding);
            }
            else
            {
                cnp0 = nfoin0tech.Encrypt(nnp0, pair.EncryptionContext.EncrypteurPaddingPKCS7);
            }

            // Format is domain, level, "C" (MILLESIME), then the Base64Url ciphertext; it relies
            // on Init having set pair.EncryptionContext.
            return pDomaine + config.Niveau + ConstantesUtiles.MILLESIME + nfoin0tech.Base64UrlEncode(cnp0);
        }


        /// <summary>
        /// Le principe du Release est de détruire le contexte initialisé via init() pour memoriser une seule fois la fonction init(), et effacer
        /// le témoin et la clef de session , il faut forcer à rappeler initpour code suivant.
        /// </summary>
        /// <returns>
        /// L'EncryptionContext dont les encrypteurs ont été effacés.
        /// </returns>
        /// <exception cref="PseudoException"></exception>
        public EncryptionContext Release()
        {
            // Read before the checks: if the release check passes and the key is still null, Init
            // was never called.
            byte[] csk = pair.SessionKey;
            if (config == null && configFoin1 == null && configFoin2 == null && configFoin2P == null)
            {
                throw new PseudoException(resourceConstante.GetString("MESSAGE_ERREUR_ORDRE"),
                    "La release a déjà été faite dans cette session.");
            }
            else if (csk != null)
            {
                pair.SessionKey = null;
                // The encryptors are removed from the shared context object itself, so a caller
                // still holding the EncryptionContext returned by Init sees them nulled, while the
                // ciphered key, witness and PublicKeyID remain.
                pair.EncryptionContext.EncrypteurNoPadding = null;
                pair.EncryptionContext.EncrypteurPaddingPKCS7 = null;
                // Nulling all four configurations is what makes later Update and Release calls
                // report that the release already happened.
                config = null;
                configFoin1 = null;
                configFoin2 = null;
                configFoin2P = null;
            }
            else
            {
                throw new PseudoException(resourceConstante.GetString("MESSAGE_ERREUR_ORDRE"),
                    "La méthode init doit d'abord être appelée,"
                    + " puis la release doit être appelée une seule fois.");
            }

            return pair.EncryptionContext;
        }

        /// <summary>
        /// Always throws; callers treat the call as the end of their path even though it is
        /// declared void.
        /// </summary>
        private void LeverExceptionSiConfigurationKO(string pDomaine, string pCleMapDomaineConfig)
        {
            string msg = "La configuration pour le domaine " + pDomaine + " n'existe pas. "
                                                                   + "Veuillez ajouter la configuration correspondante "
                                                                   + pCleMapDomaineConfig +
                                                                   " dans le fichier de configuration.";
            throw new PseudoException(
                resourceConstante.GetString("MESSAGE_ERREUR_CONFIG"), msg);
        }
    }
}

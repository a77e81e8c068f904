using System;
using System.Collections.Generic;
using System.Resources;
using System.Reflection;
using System.Text.RegularExpressions;
using NFOIN0.ConfigFoin1Factory;
using NFOIN0.Entites;
using NFOIN0.Exceptions;
using NFOIN0.Ressources;
using NFOIN0.Tech;


namespace NFOIN0.Service
{
    public class Nfoin0ServiceFactory
    {
        /// <summary>
        /// Le NFOIN0ServiceFactory ce construit via une fabrique comme un utilitaire.
        /// Le constructeur est donc inaccessible.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">If anything.</exception>
        private Nfoin0ServiceFactory()
        {
            throw new InvalidOperationException("Classe utilitaire ne pouvant pas être instanciée.");
        }

        /*****************                        METHODES STATIQUES                                           *****************/
        private static readonly string pattern = "[a-zA-Z]+";
        private static Regex rgx = new Regex(pattern);

        private static readonly string resourcePath = "NFOIN0.Ressources.ConstantesUtilesException";

        private static ResourceManager resourceConstante =
            new System.Resources.ResourceManager(resourcePath, Assembly.GetExecutingAssembly());

        /// <summary>
        ///  Une fonction getInstance() réalise l'initialisation de la configuration, et instancie le NFOIN0-Service. Elle contient également la fonction permettant de récupérer les configurations depuis le fichier de configuration.
        ///  Cette fonction doit être bien utilisée dans une instance (dans le cadre où l'on souhaite un traitement unitaire).
        /// </summary>
        /// <returns>
        /// </returns>
        /// <exception cref="PseudoException"></exception>
        public static INfoin0Service GetInstance()
        {
            Nfoin0Config c = GetInitConfig();
            Dictionary<string, Foin1Config> mapConfigF1 = GetInitConfigF1();
            return new Nfoin0ServiceImpl(new Nfoin0TechImpl(), c, mapConfigF1, new FoinConfigFactoryImpl());
        }

        public static INfoin0Service GetInstance(string domaine)
        {
            if (ControleDomaine(domaine))
            {
                throw new PseudoException(
                    resourceConstante.GetString("MESSAGE_PARAMETRE_INVALIDE"), "Le paramètre domaine doit " +
                    "être un chiffre.\n domaine : " + domaine +
                    " .");
            }

            Nfoin0Config c = (Nfoin0Config)GetInitConfig().Clone(domaine);
            Dictionary<string, Foin1Config> mapConfigF1 = GetInitConfigF1();
            return new Nfoin0ServiceImpl(new Nfoin0TechImpl(), c, mapConfigF1, new FoinConfigFactoryImpl());
        }

        public static INfoin0Service GetInstance(int modeUtilisation)
        {
            switch (modeUtilisation)
            {
                case 3:
                case 0:
                    INfoin0Service nNfoin0Service = null;
                    Nfoin0Config c = GetInitConfig();
                    if (modeUtilisation == ConstantesUtiles.MODE_UTILISATION_FOIN1_2_2P)
                    {
                        Nfoin0Config c2 = (Nfoin0Config)c.CloneModeUtilisation(modeUtilisation);
                        Dictionary<string, Foin1Config> mapConfigF1 = GetInitConfigF1();
                        Dictionary<string, Foin2Config> mapConfigF2 = GetInitConfigF2();
                        Dictionary<string, Foin2PConfig> mapConfigF2P = GetInitConfigF2P();
                        nNfoin0Service = new Nfoin0ServiceImpl(new Nfoin0TechImpl(), c2, mapConfigF1, mapConfigF2,
                            mapConfigF2P, new FoinConfigFactoryImpl());
                    }
                    else
                    {
                        Nfoin0Config c3 = (Nfoin0Config)c.CloneModeUtilisation(modeUtilisation);
                        nNfoin0Service = new Nfoin0ServiceImpl(new Nfoin0TechImpl(), c3);
                    }

                    return nNfoin0Service;
                default:
                    throw new PseudoException(
                        resourceConstante.GetString("MESSAGE_PARAMETRE_INVALIDE"),
                        "Le paramètre modeUtilisation doit " +
                        "être " + ConstantesUtiles.MODE_UTILISATION_SANS_FOIN +
                        " (pseudonymisation sans utilisations des fonctions FOIN) ou " +
                        ConstantesUtiles.MODE_UTILISATION_FOIN1_2_2P +
                        " (pseudonymisation avec utilisation des fonctions FOIN1, FOIN2 et FOIN2'"
                    );
            }
        }

        public static INfoin0Service GetInstance(int modeUtilisation, string domaine)
        {
            if (ControleDomaine(domaine))
            {
                throw new PseudoException(
                    resourceConstante.GetString("MESSAGE_PARAMETRE_INVALIDE"), "Le paramètre domaine doit " +
                                                                               "être un chiffre.\n domaine : " + domaine +
                                                                               " .");
            }

            switch (modeUtilisation)
            {
                case 3:
                case 0:
                    INfoin0Service nNfoin0Service = null;
                    Nfoin0Config c = GetInitConfig();
                    if (modeUtilisation == ConstantesUtiles.MODE_UTILISATION_FOIN1_2_2P)
                    {
                        Nfoin0Config c2 = (Nfoin0Config)c.CloneModeUtilisation(modeUtilisation, domaine);
                        Dictionary<string, Foin1Config> mapConfigF1 = GetInitConfigF1();
                        Dictionary<string, Foin2Config> mapConfigF2 = GetInitConfigF2();
                        Dictionary<string, Foin2PConfig> mapConfigF2P = GetInitConfigF2P();
                        nNfoin0Service = new Nfoin0ServiceImpl(new Nfoin0TechImpl(), c2, mapConfigF1, mapConfigF2,
                            mapConfigF2P, new FoinConfigFactoryImpl());
                    }
                    else
                    {
                        Nfoin0Config c3 = (Nfoin0Config)c.CloneModeUtilisation(modeUtilisation, domaine);
                        nNfoin0Service = new Nfoin0ServiceImpl(new Nfoin0TechImpl(), c3);
                        return nNfoin0Service;
                    }

                    return nNfoin0Service;
                default:
                    throw new PseudoException(
                        resourceConstante.GetString("MESSAGE_PARAMETRE_INVALIDE"),
                        "Le paramètre modeUtilisation doit " +
                        "être " + ConstantesUtiles.MODE_UTILISATION_SANS_FOIN +
                        " (pseudonymisation sans utilisations des fonctions FOIN) ou " +
                        ConstantesUtiles.MODE_UTILISATION_FOIN1_2_2P +
                        " (pseudonymisation avec utilisation des fonctions FOIN1, FOIN2 et FOIN2'"
                    );
            }
        }

        private static bool ControleDomaine(string domaine)
        {
            return (string.IsNullOrEmpty(domaine)
                    || domaine.Length != 1
                    || rgx.IsMatch(domaine));
        }

        /// <summary>
        /// Le but de cette fonction est de récupérer les valeurs du fichier de configuration ou certains paramètres de
        /// base pour le NFOIN0 sont stockés.
        /// On doit stocker :
        /// -Une description de l'algorithme de codage ('AES' ou 'ODIL0').
        /// -La longueur de clé.
        /// -La fonction de hachage. 
        /// -Le bourrage.
        /// -Le Mode de travail.
        /// -Le domaine ciblé.
        /// -Le Niveau cible.
        /// Elle contient egalemnent les configurations des FOIN (Formats Obfusquants INterchangeables) permettant de
        /// retourner l'ensemble des combinaisons de configuration pour les fonctions de type FOIN1,FOIN2 et FOIN2'.
        /// </summary>
        /// <returns>
        /// map
        /// </returns>
        /// <exception cref="PseudoException"></exception>
        public static Nfoin0Config GetInitConfig()
        {
            Nfoin0Config nfo = new Nfoin0Config("AES", 256, "SHA-256", "NoPadding", "ECB", "0", "0");
            try
            {
                nfo.Domaine = System.Configuration.ConfigurationManager.AppSettings.Get("domaine");
                nfo.KeyAlias = System.Configuration.ConfigurationManager.AppSettings.Get("keyAlias");
                nfo.Password = System.Configuration.ConfigurationManager.AppSettings.Get("passWord");
            }
            catch (System.Configuration.ConfigurationErrorsException ex)
            {
                Console.WriteLine(ex.StackTrace);
                throw new PseudoException(
                    resourceConstante.GetString("MESSAGE_ERREUR_CONFIG"), "Problème dans le fichier properties.");
            }

            return nfo;
        }

        /// <summary>
        /// Le but de cette fonction est de récupérer les valeurs du fichier de configuration ou les paramètres du et des
        /// FOIN sont stockés.
        /// On doit stocker :
        /// (format aléatoire de chiffres uniquement) de taille 6 octets (2048^3)
        /// -les secrets, appelés Secret issu du service de chiffrement des secrets, chiffré
        /// -les mots de passe, appelés MotDePasse issu du service de chiffrement des mots de passe, chiffré
        /// -les lettres de domaine
        /// -les lettres de NIVEAU (Zone géographique)
        /// -les témoins IN:in effectuer sur une entrée de 8 octets
        /// -les témoins de sortie :out effectuer sur une n-3 octets
        /// </summary>
        /// <returns>
        /// </returns>
        /// <exception cref="PseudoException"></exception>
        public static Dictionary<String, Foin1Config> GetInitConfigF1()
        {
            FoinConfigFactoryImpl foinf = new FoinConfigFactoryImpl();
            try
            {
                return foinf.LoadConfig();
            }
            catch (System.Configuration.ConfigurationErrorsException cex)
            {
                Console.WriteLine(cex.StackTrace);
                throw new PseudoException(
                    resourceConstante.GetString("MESSAGE_ERREUR_CONFIG"), "Problème dans le fichier properties.");
            }
        }

        public static Dictionary<String, Foin2Config> GetInitConfigF2()
        {
            FoinConfigFactoryImpl foinf = new FoinConfigFactoryImpl();
            try
            {
                return foinf.LoadConfigFoin2();
            }
            catch (System.Configuration.ConfigurationErrorsException cex)
            {
                Console.WriteLine(cex.StackTrace);
                throw new PseudoException(
                    resourceConstante.GetString("MESSAGE_ERREUR_CONFIG"), "Problème dans le fichier properties.");
            }
        }

        public static Dictionary<String, Foin2PConfig> GetInitConfigF2P()
        {
            FoinConfigFactoryImpl foinf = new FoinConfigFactoryImpl();
            try
            {
                return foinf.LoadConfigFoin2P();
            }
            catch (System.Configuration.ConfigurationErrorsException cex)
            {
                Console.WriteLine(cex.StackTrace);
                throw new PseudoException(
                    resourceConstante.GetString("MESSAGE_ERREUR_CONFIG"), "Problème dans le fichier properties.");
            }
        }
    }
}

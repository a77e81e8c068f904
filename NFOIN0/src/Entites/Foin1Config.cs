namespace NFOIN0.Entites
{
    /// <summary>
    /// The ciphered password and secret are strings, while their deciphered forms are byte arrays.
    /// The deciphered forms are filled in separately, not through either constructor.
    /// </summary>
    public class Foin1Config
    {
        /// <summary>
        /// Mot de passe chiffré FOIN1
        /// </summary>
        public string MotDePasseFoin1Chiffre { get; set; }
        /// <summary>
        /// Secret chiffré FOIN1
        /// </summary>
        public string SecretFoin1Chiffre { get; set; }
        /// <summary>
        /// Mot de passe déchiffré FOIN1
        /// </summary>
        public byte[] MotDePasseFoin1Dechiffre { get; set; }
        /// <summary>
        /// Secret déchiffré FOIN1
        /// </summary>
        public byte[] SecretFoin1Dechiffre { get; set; }
        /// <summary>
        /// Lettre FOIN1
        /// </summary>
        public string LettreFoin1 { get; set; }
        /// <summary>
        /// Booléen du check sur les lettres FOIN1
        /// </summary>
        public bool CheckB32PlusLetterFormatFoin1 { get; set; }

        /// <summary>
        /// Constructeur vide
        /// </summary>
        public Foin1Config() { }

        /// <summary>
        /// Constructeur de la configuration du FOIN1 avec ses arguments
        /// </summary>
        /// <param name="motDePasseFoin1Chiffre"></param>
        /// <param name="secretFoin1Chiffre"></param>
        /// <param name="lettreFoin1"></param>
        /// <param name="checkB32PlusLetterFormatFoin1"></param>
        public Foin1Config(string motDePasseFoin1Chiffre, string secretFoin1Chiffre, 
            string lettreFoin1, bool checkB32PlusLetterFormatFoin1)
        {
            // The deciphered password and secret are not set here and stay null until assigned
            // through their setters.
            this.MotDePasseFoin1Chiffre = motDePasseFoin1Chiffre;
            this.SecretFoin1Chiffre = secretFoin1Chiffre;
            this.LettreFoin1 = lettreFoin1;
            // The format-check flag is only meaningful together with LettreFoin1.
            this.CheckB32PlusLetterFormatFoin1 = checkB32PlusLetterFormatFoin1;
        }
    }
}

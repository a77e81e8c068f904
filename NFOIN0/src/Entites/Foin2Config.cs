namespace NFOIN0.Entites
{
    /// <summary>
    /// Unlike Foin1Config, this adds an input letter and has no format-check property. The
    /// deciphered byte arrays are filled in separately from the constructors.
    /// </summary>
    public class Foin2Config
    {
        /// <summary>
        /// Mot de passe chiffré FOIN2
        /// </summary>
        public string MotDePasseFoin2Chiffre { get; set; }
        /// <summary>
        /// Secret chiffré FOIN2
        /// </summary>
        public string SecretFoin2Chiffre { get; set; }
        /// <summary>
        /// Mot de passe déchiffré FOIN2
        /// </summary>
        public byte[] MotDePasseFoin2Dechiffre { get; set; }
        /// <summary>
        /// Secret déchiffré FOIN2
        /// </summary>
        public byte[] SecretFoin2Dechiffre { get; set; }
        /// <summary>
        /// Lettre FOIN2
        /// </summary>
        public string LettreFoin2 { get; set; }
        /// <summary>
        /// Lettre de l'input FOIN2
        /// </summary>
        public string LettreInputFoin2 { get; set; }

        /// <summary>
        /// Constructeur vide
        /// </summary>
        public Foin2Config() { }

        /// <summary>
        /// Constructeur de la configuration F2
        /// </summary>
        /// <param name="motDePasseFoin2Chiffre"></param>
        /// <param name="secretFoin2Chiffre"></param>
        /// <param name="lettreFoin2"></param>
        /// <param name="lettreInputFoin2"></param>
        /// <param name="checkB32PlusLetterFormatFoin2"></param>
        public Foin2Config(string motDePasseFoin2Chiffre, string secretFoin2Chiffre,
            string lettreFoin2, string lettreInputFoin2, bool checkB32PlusLetterFormatFoin2)
        {
            // The deciphered password and secret are not set here and stay null until assigned
            // through their setters.
            this.MotDePasseFoin2Chiffre = motDePasseFoin2Chiffre;
            this.SecretFoin2Chiffre = secretFoin2Chiffre;
            this.LettreFoin2 = lettreFoin2;
            // The input letter is kept apart from LettreFoin2, so the two may hold different
            // values.
            this.LettreInputFoin2 = lettreInputFoin2;
        }
    }
}

namespace NFOIN0.Entites
{
    /// <summary>
    /// Same layout as Foin2Config, for FOIN2'. It has ciphered strings, deciphered byte arrays
    /// filled in later, and both a letter and an input letter.
    /// </summary>
    public class Foin2PConfig
    {
        /// <summary>
        /// Mot de passe chiffré FOIN2'
        /// </summary>
        public string MotDePasseFoin2PChiffre { get; set; }
        /// <summary>
        /// Secret chiffré FOIN2'
        /// </summary>
        public string SecretFoin2PChiffre { get; set; }
        /// <summary>
        /// Mot de passe déchiffré FOIN2'
        /// </summary>
        public byte[] MotDePasseFoin2PDechiffre { get; set; }
        /// <summary>
        /// Secret déchiffré FOIN2'
        /// </summary>
        public byte[] SecretFoin2PDechiffre { get; set; }
        /// <summary>
        /// Lette FOIN2'
        /// </summary>
        public string LettreFoin2P { get; set; }
        /// <summary>
        /// Lettre de l'input FOIN2'
        /// </summary>
        public string LettreInputFoin2P { get; set; }

        /// <summary>
        /// Constructeur vide
        /// </summary>
        public Foin2PConfig() { }

        /// <summary>
        /// Constructeur de la configuration F2'
        /// </summary>
        /// <param name="motDePasseFoin2PChiffre"></param>
        /// <param name="secretFoin2PChiffre"></param>
        /// <param name="lettreFoin2P"></param>
        /// <param name="lettreInputFoin2P"></param>
        /// <param name="checkB32PlusLetterFormatFoin2P"></param>
        public Foin2PConfig(string motDePasseFoin2PChiffre, string secretFoin2PChiffre,
            string lettreFoin2P, string lettreInputFoin2P, bool checkB32PlusLetterFormatFoin2P)
        {
            // The deciphered password and secret are not set here and stay null until assigned
            // through their setters.
            this.MotDePasseFoin2PChiffre = motDePasseFoin2PChiffre;
            this.SecretFoin2PChiffre = secretFoin2PChiffre;
            this.LettreFoin2P = lettreFoin2P;
            // The input letter is kept apart from LettreFoin2P, so the two may hold different
            // values.
            this.LettreInputFoin2P = lettreInputFoin2P;
        }
    }

}

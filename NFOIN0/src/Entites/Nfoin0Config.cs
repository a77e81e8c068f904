namespace NFOIN0.Entites
{
    public class Nfoin0Config
    {
        /// <summary>
        /// Getter et Setter de l'algorithme
        /// </summary>
        public string EncodeAlgorithm { get; set; }

        /// <summary>
        /// Getter et Setter de KeyLength pour la longueur de la clef
        /// </summary>
        public int KeyLength { get; set; }

        /// <summary>
        ///  Getter et Setter HashAlgorithm.
        /// </summary>
        public string HashAlgorithm { get; set; }

        /// <summary>
        /// Getter et Setter de Padding.
        /// </summary>
        public string Padding { get; set; }

        /// <summary>
        /// Getter et Setter de Mode.
        /// </summary>
        public string Mode { get; set; }

        /// <summary>
        /// Getter et Setter de Domaine.
        /// </summary>
        public string Domaine { get; set; }

        /// <summary>
        /// Getter et Setter de Niveau.
        /// </summary>
        public string Niveau { get; set; }

        /// <summary>
        /// Getter et Setter de KeyAlias.
        /// </summary>
        public string KeyAlias { get; set; }

        /// <summary>
        /// Getter et Setter de Password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Getter et Setter de ModeUtilisation.
        /// </summary>
        public int ModeUtilisation { get; set; } = -3;

        /// <summary>
        /// Constructeur vide.
        /// </summary>
        public Nfoin0Config() { }

        /// <summary>
        /// Constructeur Nfoin0Config, prend en entrée l'encodeAlgorithm,la taille de la clef, l'algorithme de hash,
        /// le bourrage,le Mode,le Domaine, le Niveau.
        /// </summary>
        public Nfoin0Config(string encodeAlgorithm, int keyLength, string hashAlgorithm, string padding, string mode, string domaine, string niveau)
        {
            this.EncodeAlgorithm = encodeAlgorithm;
            this.KeyLength = keyLength;
            this.HashAlgorithm = hashAlgorithm;
            this.Padding = padding;
            this.Mode = mode;
            this.Domaine = domaine;
            this.Niveau = niveau;
        }

        /// <summary>
        /// Fonction pour cloner un Domaine.
        /// </summary>
        /// <param name="pDomaine"></param>
        /// <returns></returns>
        public object Clone(string pDomaine)
        {
            Nfoin0Config nfo = (Nfoin0Config)this.MemberwiseClone();
            nfo.Domaine = pDomaine;
            return nfo;
        }

        public object CloneModeUtilisation(int pModeUtilisation)
        {
            Nfoin0Config nfo = (Nfoin0Config)this.MemberwiseClone();
            nfo.ModeUtilisation = pModeUtilisation;
            return nfo;
        }

        public object CloneModeUtilisation(int pModeUtilisation, string pDomaine)
        {
            Nfoin0Config nfo = (Nfoin0Config)this.MemberwiseClone();
            nfo.Domaine = pDomaine;
            nfo.ModeUtilisation = pModeUtilisation;
            return nfo;
        }

        /// <summary>
        /// Fonction ToString qui surcharge la Fonction toString de System.
        /// Retourne une chaine de caractères.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return
                this.EncodeAlgorithm + ";"
                + this.KeyLength.ToString() + ";"
                + this.HashAlgorithm + ";"
                + this.Padding + ";"
                + this.Mode + ";"
                + this.Domaine + ";"
                + this.Niveau + ";"
                + this.KeyAlias + ";"
                + this.Password + ";"
                + this.ModeUtilisation.ToString();
        }
    }
}

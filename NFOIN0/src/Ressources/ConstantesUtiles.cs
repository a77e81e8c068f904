namespace NFOIN0.Ressources
{
    /// <summary>
    /// En c#: Ces constantes sont des champs, elles ont des valeurs garanties, ne peuvent être modifiées,par conséquent, elle est 
    ///  déclarée avec les champs statiques (commune) et accessibles en lecture seule.
    /// Doivent être bien déclarés sur des champs read-only.
    /// </summary>
    public static class ConstantesUtiles
    {
        /* clefs contenues dans le fichier properties */
        public static readonly string FOIN_SECRET = "foin.secret.";
        /// <summary>
        /// Each key is a prefix ending in a dot. A suffix is appended to form the full property
        /// name.
        /// </summary>
        public static readonly string FOIN_MDP = "foin.mdp.";
        public static readonly string FOIN_LETTRE = "foin.lettre.";
        public static readonly string CHECKB32_PROP = "foin.checkB32PlusLetterFormat.";
        public static readonly string FOIN_TEMOIN_IN = "foin.temoin.in.";
        public static readonly string FOIN_TEMOIN_OUT = "foin.temoin.out.";

        /* Identifiants des foins */
        // utilisé pour la constitution du domaine
        public static readonly string ID_FOIN1 = "FOIN1_";
        /// <summary>
        /// Identifiers end with an underscore so they can be concatenated when building the domain.
        /// </summary>
        public static readonly string ID_FOIN2 = "FOIN2_";
        public static readonly string ID_FOIN2P = "FOIN2P_";
        /* Millésimes */
        public static readonly string MILLESIME_CIBLE_FOIN1 = "A";
        /// <summary>
        /// Millesimes are single-letter codes, one per target.
        /// </summary>
        public static readonly string MILLESIME_CIBLE_FOINX = "B";
        public static readonly string MILLESIME = "C";

        /* modes d'utilisations */
        public static readonly int MODE_UTILISATION_SANS_FOIN = 0;
        /// <summary>
        /// Modes are compared by exact value: 0 without FOIN, -3 for FOIN1 alone, 3 for FOIN1,
        /// FOIN2 and FOIN2' together.
        /// </summary>
        public static readonly int MODE_UTILISATION_FOIN1 = -3;
        public static readonly int MODE_UTILISATION_FOIN1_2_2P = 3;
    }
}

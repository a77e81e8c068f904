namespace SharedRss.Utils
{
    public static class LongueurRss
    {
        /// <summary>
        /// 00 : requete : 1-2
        /// 01 : FIOP : 3-5
        /// 02 : N° Rsa : 6-26
        /// 03 : Date de naissance : 27-34
        /// 04 : Sexe : 35
        /// 05 : N°Administratif séjour : 36-55
        /// 06 : Code département : 56-57
        /// 07 : N°RSS : 58-77
        /// 08 : N°FINESS : 78-86
        /// 09 : Nombre de Diagnostics associés : 87-88
        /// 10 : Nombre d'Actes : 89-90
        /// 11-X : UM : 91-94
        /// 12-X : Mode d'entrée : 95
        /// 13-X : Mode de sortie : 96
        /// 14 : Code postal : 97-101
        /// 14 : Provenance : 102
        /// 15 : Passage aux urgences : 103
        /// </summary>
        public const int LG_MIN_RSS = 192;
        /// <summary>
        /// Three characters, matching the length of the NUM_FMT_RSS version strings.
        /// </summary>
        public const int LG_FMT     = 3;
        public const int LG_DATE    = 8;
        public const int LG_SEXE    = 1;

        /// <summary>
        /// Each length matches the span in the summary above, e.g. administrative stay number 36 to
        /// 55 is 20.
        /// </summary>
        public const int LG_NUM_ADMIN_SEJ = 20;
        public const int LG_NUM_RSS       = 20;
        public const int LG_FINESS_PMSI   = 9;

        /// <summary>
        /// Care unit 91 to 94 is four characters; entry and exit modes follow at 95 and 96.
        /// </summary>
        public const int LG_UM               = 4;
        public const int LG_MODE_ENTREE      = 1;
        public const int LG_MODE_SORTIE      = 1;
        public const int LG_CODE_POSTAL      = 5;
        public const int LG_PROVENANCE       = 1;
        public const int LG_PASS_STRUCT_URG  = 1;
    }
}

namespace SharedFsPcr.Utils
{
    public static class Constants
    {
        /// <summary>
        /// Must stay LG_TYP_FIC, three, characters long to fill the type field.
        /// </summary>
        public const string TYPE_FICHIER_G71 = "G71";
        public const string EPMSI_ARCHIVETYPE = "dsc";
        public const string EPMSI_FILEEXT = "dsc";
        public const string RECORD_TYPE = "FICHSUP.PCR.MCO";
        public const string MESSAGE_ORIGINAL_TOPIC = "FICHSUP.PCR.MCO.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "FICHSUP.PCR.MCO.VERIFIED";

        /// <summary>
        /// Fields sit end to end: each position is the previous position plus its length, 0+9=9,
        /// 9+3=12, 12+9=21.
        /// </summary>
        public const int POS_FINESS_PMSI = 0; // position du FINESS PMSI
        public const int POS_TYP_FIC = 9;     // position du Type du fichier
        public const int POS_TYP_COD_PER = 12; // position du Type de codage
        public const int POS_NB_ACT = 21;      // position du Nb d'activités

        /// <summary>
        /// Equals the last position plus its length, 21+10=31; widening any field must shift later
        /// positions and this total.
        /// </summary>
        public const int RECORD_LENGTH = 31;

        public const int LG_FINESS_PMSI = 9; // longueur du FINESS PMSI
        public const int LG_TYP_FIC = 3;     // longueur du Type du fichier
        public const int LG_TYP_COD_PER = 9; // longueur du Type de codage
        public const int LG_NB_ACT = 10;     // longueur du Nb d'activités
    }
}

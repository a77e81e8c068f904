namespace SharedDatexpCarTCellsPatientMcoDgf.Utils
{
    public static class Constants
    {
        //pathfile qui détermine un datexp
        public const string EPMSI_ARCHIVETYPE = "genrsa";
        public const string EPMSI_FILEEXT = "n99031.datexp";

        //Variables déterminant un datexp Cart-Cells Patient en MCO
        public const string CODE_DATEXP = "N9903";
        public const string CODE_DATEXP_ORD = "1";//N9903 le 1 signifie obligatoire. Si on voulait tester s’il manquait le N9999, on aurait le chiffre 9.

        //Variables utilisées pour les messages
        public const string RECORD_TYPE = "DATEXP.CARTCELLS.PATIENT.MCO.DGF";
        /// <summary>
        /// The original and verified topics differ only in their suffix, so a swap compiles and
        /// routes messages to the wrong stage.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = "DATEXP.CARTCELLS.PATIENT.MCO.DGF.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "DATEXP.CARTCELLS.PATIENT.MCO.DGF.VERIFIED";

        //Variables utilisées pour la lecture du fichier
        public static string REF_ENTETE(string anneeperiode)
        {
            return "N9903";
        }

        public static string REF_ENTETE_SORTIE(string anneeperiode)
        {
            return "N9903";
        }

        /// <summary>
        /// Number of fields a line must split into; it holds for every period.
        /// </summary>
        public static int NB_CHAMPS(string anneeperiode)
        {
            return 33;
        }

        //Store des indexes des colonnes par période d'activité
        public static class Position
        {
            public static int finess_geo(string anneeperiode)
            {
                return 0;
            }
            public static int ipp(string anneeperiode)
            {
                return 1;
            }
            public static int ins(string anneeperiode)
            {
                return 2;
            }
            public static int id_exp(string anneeperiode)
            {
                return 3;
            }
            public static int id_ord(string anneeperiode)
            {
                return 4;
            }
            public static int no_trait(string anneeperiode)
            {
                return 6;
            }
            public static int date_rcp(string anneeperiode)
            {
                return 16;
            }
            public static int date_comm_cart(string anneeperiode)
            {
                return 17;
            }
            public static int date_admin_cart(string anneeperiode)
            {
                return 21;
            }
            public static int date_apherese(string anneeperiode)
            {
                return 24;
            }
        }
    }
}

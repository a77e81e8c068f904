/*
 * Fixed names and the fixed-width layout of one record line, kept together as compile-time
 * constants.
 */
namespace SharedFsRihnp.Utils
{
    public static class Constants
    {
        /// <summary>
        /// Both values are the year 2023 from their names followed by two more digits, held as
        /// plain integers.
        /// </summary>
        public const int PERIODE_OUVERTURE_2023_1 = 202304;
        public const int PERIODE_OUVERTURE_2023_2 = 202312;

        public const string EPMSI_ARCHIVETYPE = "bphn";
        public const string EPMSI_FILEEXT = "bphn_prod";

        public const string RECORD_TYPE = "FICHSUP.RIHNPROD.MCO";

        /// <summary>
        /// Both topic names are RECORD_TYPE with a suffix added.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = "FICHSUP.RIHNPROD.MCO.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "FICHSUP.RIHNPROD.MCO.VERIFIED";

        /// <summary>
        /// Offsets are zero-based, and each field starts where the one before it ends: the finess
        /// field covers 0 to 9 and the file-type field begins at 9. The code field at 27 plus 4
        /// reaches 31, and the last amount field at 51 plus 10 reaches RECORD_LENGTH, 61.
        /// </summary>
        public const int POS_TYP_FIC = 9;
        public const int POS_FINESS_PMSI = 0;
        public const int POS_ANNEE = 12;
        public const int POS_PERIODE = 16;
        public const int POS_IDENTBENEFICIAIRE = 18;
        public const int POS_CODE = 27;
        public const int POS_NBACTESREALISES = 31;
        public const int POS_NBACTESFACTURES = 41;
        public const int POS_MONTANTFACTURE = 51;
        public const int RECORD_LENGTH = 61;

        /// <summary>
        /// Each length goes with the POS constant of the same suffix.
        /// </summary>
        public const int LG_TYP_FIC = 3;
        public const int LG_FINESS_PMSI = 9;
        public const int LG_ANNEE = 4;
        public const int LG_PERIODE = 2;
        public const int LG_IDENTBENEFICIAIRE = 9;
        public const int LG_CODE = 4;
        public const int LG_NBACTESREALISES = 10;
        public const int LG_NBACTESFACTURES = 10;
        public const int LG_MONTANTFACTURE = 10;
    }

}

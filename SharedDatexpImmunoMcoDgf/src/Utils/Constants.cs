/*
 * Fixed values for the DATEXP immunization MCO record type: file naming, derived topic names,
 * semicolon-separated headers and field positions.
 */
namespace SharedDatexpImmunoMcoDgf.Utils
{
    // Format décrit dans le document DATEXP_IMMUNO-MCO
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "genrsa";
        public const string EPMSI_FILEEXT = "n99071.datexp";
        public const string RECORD_TYPE = "DATEXP.IMMUNO.MCO.DGF";
        /// <summary>
        /// Yields "DATEXP.IMMUNO.MCO.DGF.ORIGINAL"; the verified topic is built the same way.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = RECORD_TYPE + ".ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = RECORD_TYPE + ".VERIFIED";
        public const string REF_ENTETE = "finess_pmsi;numadmin;id_exp;id_ord";
        /// <summary>
        /// The output header drops numadmin and adds period and sequence fields.
        /// </summary>
        public const string REF_ENTETE_SORTIE = "finess_pmsi;id_exp;id_ord;annee_periode;mois_periode;num_seqsej";
        /// <summary>
        /// Matches the four fields of REF_ENTETE and the four Position indexes.
        /// </summary>
        public const int NB_CHAMPS = 4;
        public const string CODE_DATEXP = "N9907";
        public const string CODE_DATEXP_ORD = "1";
        public const int LG_NUM_ADMIN = 20;

        /// <summary>
        /// Zero-based field indexes, in REF_ENTETE order.
        /// </summary>
        public class Position
        {
            public const int finess_pmsi = 0;
            public const int numadmin = 1;
            public const int id_exp = 2;
            public const int id_ord = 3;
        }
    }
}

/*
 * Holds shared string constants for an archive type, a file extension, a record type and two
 * message topic names, plus fixed field widths for a record.
 */
namespace SharedMaisnaisMcoDgf.Utils
{
    /// <summary>
    /// Constantes de mises en forme des fichiers et noms de topics.
    /// </summary>
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "genrsa";
        public const string EPMSI_FILEEXT = "flag";

        public const string RECORD_TYPE = "FICHCOMP.MAISNAIS.MCO.DGF";

        /// <summary>
        /// Both topic names are RECORD_TYPE followed by a suffix.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = "FICHCOMP.MAISNAIS.MCO.DGF.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "FICHCOMP.MAISNAIS.MCO.DGF.VERIFIED";

    }

    public static class Longueur
    {
        /// <summary>
        /// Equals the sum of the three field widths below: 9 + 2 + 20 = 31.
        /// </summary>
        public const int RECORD_LENGTH = 31;
        public const int LG_FINESS_PMSI = 9;
        public const int LG_TYP_PRESTA = 2;
        public const int LG_NUM_ADMIN = 20;
    }
}

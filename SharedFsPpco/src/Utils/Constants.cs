/*
 * Describes the fixed-width layout of a PPCO record as zero-based start positions and lengths,
 * alongside identifiers for the archive type, file extension, record type and the original and
 * verified message topics. The fields sit end to end, so each position equals the previous field's
 * position plus its length.
 */
namespace SharedFsPpco.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "ppco";
        public const string EPMSI_FILEEXT = "ppco";
        public const string RECORD_TYPE = "FICHSUP.PPCO.MCO";
        /// <summary>
        /// Both topic names are the record type followed by a suffix, ORIGINAL or VERIFIED.
        /// </summary>
        public const string MESSAGE_ORIGINAL_TOPIC = "FICHSUP.PPCO.MCO.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "FICHSUP.PPCO.MCO.VERIFIED";

        // Surcharge des constantes FSCommon pour la valeur du Record
        // les position commencent à 0 en C#
        public const int POS_TYP_FIC = 9;
        /// <summary>
        /// The FINESS field covers characters 0 to 8, so the file type starts at 9 (0 + 9) and the
        /// year at 12 (9 + 3).
        /// </summary>
        public const int POS_FINESS_PMSI = 0;
        public const int POS_ANNEE = 12;
        public const int POS_PERIODE = 16;
        /// <summary>
        /// From here on every counter is 10 characters wide, so the positions step by 10: 18, 28,
        /// 38 and so on up to 208.
        /// </summary>
        public const int POS_FILEACTIVE = 18;
        public const int POS_NBTOTALCONSULT = 28;
        public const int POS_NBCONSULTVOIE4 = 38;
        public const int POS_NBCONSULTSOUSCUTANEE = 48;
        public const int POS_NBCONSULTINF30 = 58;
        public const int POS_NBCONSULT60 = 68;
        public const int POS_NBCONSULT120 = 78;
        public const int POS_NBCONSULTSUP120 = 88;
        public const int POS_NBTOTCONSULTAUTREINTER = 98;
        public const int POS_NBCONSULTMEDECIN = 108;
        public const int POS_NBCONSULTPHARMACIEN = 118;
        public const int POS_NBCONSULTINFIRMIER = 128;
        public const int POS_NBCONSULTAUTREPROFSANTE = 138;
        public const int POS_NBCONSULTAUTREPROFHORSSANTE = 148;
        public const int POS_NBCONSULTASSISTANTESOCIALE = 158;
        public const int POS_NBTOTPATIENT = 168;
        public const int POS_NBPATIENT1ERFOIS = 178;
        public const int POS_NBPATIENT1ERCHIMIOORAL = 188;
        public const int POS_NBPATIENTCANCER1AN = 198;
        /// <summary>
        /// The last counter covers characters 208 to 217.
        /// </summary>
        public const int POS_NBPATIENTCANCER5AN = 208;

        /// <summary>
        /// The mapped fields end at 218, which leaves the last 20 of the 238 characters outside any
        /// position defined here.
        /// </summary>
        public const int RECORD_LENGTH = 238;

        // Les longueurs
        public const int LG_TYP_FIC = 3;
        /// <summary>
        /// Each length pairs with the POS_ constant of the same suffix, so changing one length
        /// shifts every later field's position.
        /// </summary>
        public const int LG_FINESS_PMSI = 9;
        public const int LG_ANNEE = 4;
        public const int LG_PERIODE = 2;
        public const int LG_FILEACTIVE = 10;
        public const int LG_NBTOTALCONSULT = 10;
        public const int LG_NBCONSULTVOIE4 = 10;
        public const int LG_NBCONSULTSOUSCUTANEE = 10;
        public const int LG_NBCONSULTINF30 = 10;
        public const int LG_NBCONSULT60 = 10;
        public const int LG_NBCONSULT120 = 10;
        public const int LG_NBCONSULTSUP120 = 10;
        public const int LG_NBTOTCONSULTAUTREINTER = 10;
        public const int LG_NBCONSULTMEDECIN = 10;
        public const int LG_NBCONSULTPHARMACIEN = 10;
        public const int LG_NBCONSULTINFIRMIER = 10;
        public const int LG_NBCONSULTAUTREPROFSANTE = 10;
        public const int LG_NBCONSULTAUTREPROFHORSSANTE = 10;
        public const int LG_NBCONSULTASSISTANTESOCIALE = 10;
        public const int LG_NBTOTPATIENT = 10;
        public const int LG_NBPATIENT1ERFOIS = 10;
        public const int LG_NBPATIENT1ERCHIMIOORAL = 10;
        public const int LG_NBPATIENTCANCER1AN = 10;
        public const int LG_NBPATIENTCANCER5AN = 10;
    }
}

/*
 * Fixed settings for this record type: archive and file-extension strings, the record type name,
 * two message topic names, the input and output header lines, the expected field count and two
 * codes. Position gives each named field's zero-based column in the semicolon-separated input laid
 * out by REF_ENTETE. Each lookup takes anneeperiode but returns the same index whatever its value.
 */
using System.Runtime.CompilerServices;

namespace SharedDatexpCarTCellsSuiviMcoDgf.Utils
{
    public static class Constants
    {
        public const string EPMSI_ARCHIVETYPE = "genrsa";
        public const string EPMSI_FILEEXT = "n99032.datexp";
        public const string RECORD_TYPE = "DATEXP.CARTCELLS.SUIVI.MCO.DGF";
        public const string MESSAGE_ORIGINAL_TOPIC = "DATEXP.CARTCELLS.SUIVI.MCO.DGF.ORIGINAL";
        public const string MESSAGE_VERIFIED_TOPIC = "DATEXP.CARTCELLS.SUIVI.MCO.DGF.VERIFIED";

        public static class Position
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int finess_geo(string anneeperiode)
            {
                return 0;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int ipp(string anneeperiode)
            {
                return 1;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int ins(string anneeperiode)
            {
                return 2;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int id_exp(string anneeperiode)
            {
                return 3;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int id_ord(string anneeperiode)
            {
                return 4;
            }

            /// <summary>
            /// Returns 6, not 5, because REF_ENTETE puts id_lysarc at index 5 ahead of notrait.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int no_trait(string anneeperiode)
            {
                return 6;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int date_suivi(string anneeperiode)
            {
                return 8;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int dc_date(string anneeperiode)
            {
                return 10;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int remission_compl_date(string anneeperiode)
            {
                // remission_compl sits at 12, so its date follows at 13.
                return 13;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static int remission_partielle_date(string anneeperiode)
            {
                return 15;
            }
        }

        /// <summary>
        /// Input header of 47 names, matching NB_CHAMPS; the Position indexes are offsets into this
        /// list, so inserting or removing a name shifts every later one.
        /// </summary>
        public const string REF_ENTETE = "finess_geo;ipp;ins;id_exp;id_ord;id_lysarc;notrait;id_suivi;date_suivi;suivi_dc;dc_date;dc_cause;remission_compl;remission_compl_date;remission_partielle;remission_partielle_date;progres_mdie;suivi_complic;rea;cytokin;cytok_tt_rea;cytok_cathec;cytok_ventil;neurotox;neurotox_rea;neurotox_ventil;cytopen;cytopen_neutro_thrombo;cytopen_anemie;cytopen_transfusions;cytopen_fctr_crois;oedeme_cerv;toxi_org;lyse_tumorale;avc_hemo;aplasie_med;hypo_glob;mutagenes;infection;cancer_2nd;mdie_autoimm;mdie_autoimm_clinique;autre;ttsuivi_tocli;ttsuivi_tocli_mg;ttsuivi_siltu;ttsuivi_immuno";
        /// <summary>
        /// Output header of 49 names: it drops id_lysarc, adds finess_pmsi, annee_periode and
        /// mois_periode, and moves id_exp, id_ord, ipp, ins and finess_geo ahead of notrait; from
        /// notrait on, the order matches REF_ENTETE.
        /// </summary>
        public const string REF_ENTETE_SORTIE = "finess_pmsi;id_exp;id_ord;annee_periode;mois_periode;ipp;ins;finess_geo;notrait;id_suivi;date_suivi;suivi_dc;dc_date;dc_cause;remission_compl;remission_compl_date;remission_partielle;remission_partielle_date;progres_mdie;suivi_complic;rea;cytokin;cytok_tt_rea;cytok_cathec;cytok_ventil;neurotox;neurotox_rea;neurotox_ventil;cytopen;cytopen_neutro_thrombo;cytopen_anemie;cytopen_transfusions;cytopen_fctr_crois;oedeme_cerv;toxi_org;lyse_tumorale;avc_hemo;aplasie_med;hypo_glob;mutagenes;infection;cancer_2nd;mdie_autoimm;mdie_autoimm_clinique;autre;ttsuivi_tocli;ttsuivi_tocli_mg;ttsuivi_siltu;ttsuivi_immuno";

        /// <summary>
        /// Must equal the number of names in REF_ENTETE.
        /// </summary>
        public const int NB_CHAMPS = 47;
        public const string CODE_DATEXP = "N9903";
        public const string CODE_DATEXP_ORD = "2";

    }
}

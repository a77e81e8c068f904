/*
 * Declares four fixed-width text record layouts for interop marshaling: two of 373 and 389
 * characters that share one field order, and two of 120 and 135 characters that share another.
 * Every field is a string with an inline width in characters. Sequential layout with the Unicode
 * charset gives each character 2 bytes, so a struct's unmanaged size is twice its character total;
 * the smallest long record, for example, is 746 bytes. The second struct of each pair repeats the
 * first one unchanged and appends fields at its end, so a buffer laid out for the shorter struct
 * matches the front of the longer one. All four put NO_FORMAT at character 48 and FINESS_PMSI at
 * character 52, so those two fields sit at the same place whichever layout applies.
 */
using System.Runtime.InteropServices;
using System.Reflection.Emit;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;


namespace Quatevia.Magiclib.FORMATS
{
    /// <summary>
    /// A 373-character layout, 746 bytes once marshaled, in which field order alone sets each
    /// offset. Moving, adding or resizing any field shifts every field after it. NIR starts at
    /// offset 0, NO_ADMIN_SEJ covers 28 to 47, NO_FORMAT covers 48 to 51, and NUM_IPP closes the
    /// record at 353 to 372.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FMT_VIDHOSP_V013
    {
        /// <summary>
        /// Each ByValTStr field is stored inline as SizeConst UTF-16 characters. Reading a buffer
        /// back yields the text up to the first null character or up to the full width, whichever
        /// comes first.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string NIR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CLE_NIR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CODE_GR;
        /// <summary>
        /// CODE_GR and CODE_GE take characters 15 to 18. This pushes the birth date to 19 to 26
        /// here, four places later than in the FMT_VIDIPP records.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CODE_GE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string JOUR_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string MOIS_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string ANNEE_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string SEXE_PATIENT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string NO_ADMIN_SEJ;
        /// <summary>
        /// Starts at character 48, the same offset as in the other three structs. The 28 identity
        /// characters plus the 20 of NO_ADMIN_SEJ bring it there.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string NO_FORMAT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string FINESS_PMSI;
        /// <summary>
        /// Begins at character 61, the same offset NIR_INDIVIDU has in the FMT_VIDIPP records; its
        /// key follows at 74 to 75.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string NIR_BENEF;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CLE_NIR_BENEF;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string EXO_TM;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string PEC_FJ;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string NAT_ASSUR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string TYP_CONTRAT_OC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string FACT_AM;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string MOT_NON_FACT_AM;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string FACT_18_EUR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string NB_VENUES;
        /// <summary>
        /// MNT_FACT_TM, MNT_FACT_FJ and MNT_REMB_AM are 10-character text fields at 89, 99 and 109.
        /// The marshaler returns them as strings, and this struct does no numeric conversion.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string MNT_FACT_TM;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string MNT_FACT_FJ;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string MNT_REMB_AM;
        /// <summary>
        /// Only 4 characters wide, unlike the 10 of the amounts around it, so it ends at 122 and
        /// MNT_BR starts at 123.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string MNT_MAJOR_PS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string MNT_BR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string TAUX_REMB;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string BENEF_CMU;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string NO_ADMIN_SEJ_MERE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string NN_AUPRES_MERE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string HOSPIT_PO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_HOSPIT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string MNT_TOT_REMB_AMC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string CODE_PARTICIP_ASSURE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string NUM_ENTREE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RANG_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string RANG_BENEF;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string NUM_CAISS_GEST;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string NUM_CENTRE_GEST;
        /// <summary>
        /// Reserves characters 200 to 229. Keeping its width at 30 holds CONF_SOINS_URGENTS and
        /// every later field at their offsets.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
        public string FILLER;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string CONF_SOINS_URGENTS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string NUM_ACCIDENT_TRAV;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string NUM_ORGANISME_COMP;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string NAT_PIECE_JUST_DROIT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_PEC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_DEBUT_VALID_PEC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ATTEST_DROIT_DELIVREE_PAR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string REGIM_PRESTA_ASSUR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string TOP_ECLAT_FLUX;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_ENTREE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_SORTIE;
        /// <summary>
        /// 8 characters wide, two fewer than the other totals, and placed at 290 to 297.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string MNT_TOT_SEJ_FACT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string REJ_AMO;
        /// <summary>
        /// Six 8-character dates run back to back from 299 to 346: the three billing dates come
        /// first and the three payment dates second, each group in AMO, AMC, patient order.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_FACT_AMO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_FACT_AMC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_FACT_PATIENT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_PAI_AMO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_PAI_AMC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_PAI_PATIENT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string STATUT_FT_AMO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string STATUT_FT_AMC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string STATUT_FT_PATIENT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string PAYS_ASSUR_SOCIAL;
        /// <summary>
        /// Last field of this layout, at 353 to 372. FMT_VIDHOSP_V014 continues past this point.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string NUM_IPP;
    }


    /// <summary>
    /// Repeats all 373 characters of FMT_VIDHOSP_V013 in the same order and widths, then adds 16
    /// more, for 389 characters or 778 bytes. Changing a shared field in one struct but not the
    /// other breaks that prefix match.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FMT_VIDHOSP_V014
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string NIR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CLE_NIR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CODE_GR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CODE_GE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string JOUR_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string MOIS_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string ANNEE_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string SEXE_PATIENT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string NO_ADMIN_SEJ;
        /// <summary>
        /// Still at character 48, because nothing before it differs from FMT_VIDHOSP_V013.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string NO_FORMAT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string FINESS_PMSI;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string NIR_BENEF;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CLE_NIR_BENEF;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string EXO_TM;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string PEC_FJ;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string NAT_ASSUR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string TYP_CONTRAT_OC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string FACT_AM;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string MOT_NON_FACT_AM;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string FACT_18_EUR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string NB_VENUES;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string MNT_FACT_TM;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string MNT_FACT_FJ;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string MNT_REMB_AM;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string MNT_MAJOR_PS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string MNT_BR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string TAUX_REMB;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string BENEF_CMU;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string NO_ADMIN_SEJ_MERE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string NN_AUPRES_MERE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string HOSPIT_PO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_HOSPIT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string MNT_TOT_REMB_AMC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string CODE_PARTICIP_ASSURE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string NUM_ENTREE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RANG_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string RANG_BENEF;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string NUM_CAISS_GEST;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string NUM_CENTRE_GEST;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
        public string FILLER;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string CONF_SOINS_URGENTS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string NUM_ACCIDENT_TRAV;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string NUM_ORGANISME_COMP;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string NAT_PIECE_JUST_DROIT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_PEC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_DEBUT_VALID_PEC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ATTEST_DROIT_DELIVREE_PAR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string REGIM_PRESTA_ASSUR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string TOP_ECLAT_FLUX;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_ENTREE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_SORTIE;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string MNT_TOT_SEJ_FACT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string REJ_AMO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_FACT_AMO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_FACT_AMC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_FACT_PATIENT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_PAI_AMO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_PAI_AMC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string DATE_PAI_PATIENT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string STATUT_FT_AMO;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string STATUT_FT_AMC;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string STATUT_FT_PATIENT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string PAYS_ASSUR_SOCIAL;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string NUM_IPP;
        /// <summary>
        /// The appended fields start where FMT_VIDHOSP_V013 ends: INS covers 373 to 385, CLE_INS
        /// covers 386 to 387, and ART51 is the single character 388.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string INS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CLE_INS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string ART51;
    }

    /// <summary>
    /// A shorter layout of 120 characters, or 240 bytes. It keeps the identity fields of the long
    /// records but drops CODE_GR and CODE_GE, so the birth date sits at 15 to 22 and SEXE_PATIENT
    /// at 23.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FMT_VIDIPP_I00A
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string NIR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CLE_NIR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string JOUR_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string MOIS_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string ANNEE_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string SEXE_PATIENT;
        /// <summary>
        /// Covers characters 24 to 47 so that NO_FORMAT and FINESS_PMSI land at 48 and 52, as in
        /// the FMT_VIDHOSP structs: 24 identity characters plus these 24 make 48.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string FILLER1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string NO_FORMAT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string FINESS_PMSI;
        /// <summary>
        /// Spans 61 to 73, the same span as NIR_BENEF in the long records, with its key at 74 to
        /// 75. The two families share offsets only for characters 0 to 14 and 48 to 75.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string NIR_INDIVIDU;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CLE_NIR_INDIVIDU;
        /// <summary>
        /// From here the two families diverge: RANG_NAISS is at 76, while the long records hold
        /// EXO_TM at that offset.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RANG_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string RANG_BENEF;
        /// <summary>
        /// Sits at 80 to 99 here, much earlier than the 353 it has in the long records.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string NUM_IPP;
        /// <summary>
        /// The trailing 20 characters, 100 to 119, complete the 120-character record.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string FILLER2;
    }

    /// <summary>
    /// Repeats all 120 characters of FMT_VIDIPP_I00A and adds INS at 120 to 132 and CLE_INS at 133
    /// to 134, for 135 characters or 270 bytes. It has no ART51 field, unlike FMT_VIDHOSP_V014.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FMT_VIDIPP_I00B
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string NIR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CLE_NIR;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string JOUR_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string MOIS_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string ANNEE_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string SEXE_PATIENT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
        public string FILLER1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string NO_FORMAT;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string FINESS_PMSI;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string NIR_INDIVIDU;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CLE_NIR_INDIVIDU;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RANG_NAISS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string RANG_BENEF;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string NUM_IPP;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string FILLER2;
        /// <summary>
        /// Appended after FILLER2 rather than placed inside it, so the 20 characters at 100 to 119
        /// stay exactly as they are in FMT_VIDIPP_I00A.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string INS;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string CLE_INS;
    }
}

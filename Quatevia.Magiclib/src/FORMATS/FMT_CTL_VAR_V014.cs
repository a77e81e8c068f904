/*
 * Declares the sixty slots of FMT_CTL_VAR_V013, with the same names in the same order, followed by
 * three more one-character slots, for sixty-three two-byte slots and 126 bytes. Because the shared
 * prefix is identical, the first 120 bytes match FMT_CTL_VAR_V013 offset for offset, so the two
 * structs agree on where every shared field lies. The first two added slots, RET_CTL_INS and
 * RET_CTL_CLE_INS, are the same pair FMT_CTL_VAR_I00B appends to FMT_CTL_VAR_I00A. RET_CTL_ART51
 * comes last.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace Quatevia.Magiclib.FORMATS
{
    /// <summary>
    /// Sequential layout plus CharSet.Unicode fixes each slot at two bytes, and every field has the
    /// same two-byte alignment, so there is no padding between slots.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FMT_CTL_VAR_V014
    {
        /// <summary>
        /// Offsets 0 to 6 hold the same four slots that also open FMT_CTL_VAR_I00A,
        /// FMT_CTL_VAR_I00B and FMT_CTL_VAR_V013.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NIR;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_CLE_NIR;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_NAISS;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_SEXE_PATIENT;

        /// <summary>
        /// Slot 4, offset 8, as in FMT_CTL_VAR_V013; the shared prefix stays identical only while
        /// both structs are edited together.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NO_ADMIN_SEJ;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_CODE_GR;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_CODE_GE;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_EXO_TM;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_PEC_FJ;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NAT_ASSUR;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_TYP_CONTRAT_OC;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_FACT_AM;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_MOT_NON_FACT_AM;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_FACT_18_EUR;

        /// <summary>
        /// Slot 14, at offset 28. With SizeConst = 1 the unmanaged slot is one character wide, so a
        /// value longer than that does not fit in it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NB_VENUES;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_MNT_FACT_TM;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_MNT_FACT_FJ;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_MNT_REMB_AM;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_MNT_MAJOR_PS;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_MNT_BR;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_TAUX_REMB;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_BENEF_CMU;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NO_ADMIN_SEJ_MERE;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NN_AUPRES_MERE;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_HOSPIT_PO;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_HOSPIT;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_MNT_TOT_REMB_AMC;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_CODE_PARTICIP_ASSURE;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NUM_ENTREE;

        /// <summary>
        /// Offsets 58 and 60, the same as in FMT_CTL_VAR_V013 but not in FMT_CTL_VAR_I00B, where
        /// these names sit at 10 and 12.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_RANG_NAISS;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_RANG_BENEF;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NUM_CAISSE_GEST;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NUM_CENTRE_GEST;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_CONF_SOINS_URGENTS;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NUM_ACCIDENT_TRAV;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NUM_ORGANISME_COMP;

        /// <summary>
        /// Offset 72, with the _BENEF pair that follows at 74 and 76.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_FINESS_PMSI;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NIR_BENEF;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_CLE_NIR_BENEF;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NAT_PIECE_JUST_DROIT;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_PEC;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_DEBUT_VALID_PEC;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_ATTEST_DROIT_DELIVREE_PAR;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_REGIM_PRESTA_ASSUR;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_TOP_ECLAT_FLUX;

        /// <summary>
        /// This slot and the next sit at offsets 90 and 92; the dates from RET_CTL_DATE_FACT_AMO
        /// onward fill offsets 98 to 108.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_ENTREE;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_SORTIE;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_MNT_TOT_SEJ_FACT;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_REJ_AMO;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_FACT_AMO;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_FACT_AMC;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_FACT_PATIENT;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_PAI_AMO;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_PAI_AMC;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_PAI_PATIENT;

        /// <summary>
        /// Slots 55 to 57 take offsets 110 to 114, and RET_CTL_PAYS_ASSUR_SOCIAL follows at 116.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_STATUT_FT_AMO;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_STATUT_FT_AMC;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_STATUT_FT_PATIENT;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_PAYS_ASSUR_SOCIAL;

        /// <summary>
        /// Offset 118 holds the last slot FMT_CTL_VAR_V013 has; every field below this one exists
        /// only in this struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NUM_IPP;

        /// <summary>
        /// Offset 120, just past the end of a FMT_CTL_VAR_V013 block, so a native buffer read
        /// through this struct must span 126 bytes for this slot and the two after it to be filled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_INS;

        /// <summary>
        /// Offset 122, directly after RET_CTL_INS, in the same order FMT_CTL_VAR_I00B uses for this
        /// pair at offsets 20 and 22.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_CLE_INS;

        /// <summary>
        /// The last slot, at offset 124, ends the block at 126 bytes and has no counterpart in the
        /// other three structs.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_ART51;

    }
}

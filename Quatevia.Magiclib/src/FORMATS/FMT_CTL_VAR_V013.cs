/*
 * Declares the unmanaged shape of sixty one-character text slots, marshalled in declaration order
 * at two bytes each, so the block is 120 bytes and field n (from zero) starts at byte 2n. It
 * shares some field names with FMT_CTL_VAR_I00A but not their positions: RET_CTL_NUM_IPP is at
 * offset 8 there but at offset 118, the last slot, here. Assigning the struct copies all sixty
 * string references. default(FMT_CTL_VAR_V013) leaves every field null.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace Quatevia.Magiclib.FORMATS
{
    /// <summary>
    /// CharSet.Unicode is what makes each ByValTStr slot two bytes; under CharSet.Ansi the same
    /// SizeConst would give one-byte slots, halving every offset and the total to 60 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FMT_CTL_VAR_V013
    {
        /// <summary>
        /// The first four slots match FMT_CTL_VAR_I00A in name and order, so offsets 0 through 6
        /// agree between the two layouts.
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
        /// From here the order departs from FMT_CTL_VAR_I00A and FMT_CTL_VAR_I00B: this fifth slot,
        /// at offset 8, is where FMT_CTL_VAR_I00A places RET_CTL_NUM_IPP.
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
        /// Every slot keeps SizeConst = 1 whatever its name; a longer managed string does not widen
        /// the slot, so the 120-byte total and all offsets stay fixed.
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

        /// <summary>
        /// Slot 22, offset 44: inserting a field above this line would move this slot and every
        /// later one two bytes further on.
        /// </summary>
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
        /// RET_CTL_RANG_NAISS and RET_CTL_RANG_BENEF sit at offsets 58 and 60 here but at 10 and 12
        /// in FMT_CTL_VAR_I00A, so a block laid out by one of these structs cannot be read through
        /// the other.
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
        /// Slot 36 at offset 72, against offset 14 for the same name in FMT_CTL_VAR_I00A.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_FINESS_PMSI;

        /// <summary>
        /// An adjacent pair at offsets 74 and 76; FMT_CTL_VAR_I00A and FMT_CTL_VAR_I00B end with a
        /// pair under _INDIVIDU names instead of these _BENEF ones.
        /// </summary>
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

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_ENTREE;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_SORTIE;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_MNT_TOT_SEJ_FACT;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_REJ_AMO;

        /// <summary>
        /// The six date slots starting here run from offset 98 to offset 108, each still a single
        /// character wide.
        /// </summary>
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
        /// These three slots take offsets 110, 112 and 114, and RET_CTL_PAYS_ASSUR_SOCIAL follows
        /// at 116.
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
        /// The last slot, at offset 118, ends the block at byte 120; FMT_CTL_VAR_V014 keeps every
        /// slot up to this one unchanged and appends its own after it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NUM_IPP;


    }
}

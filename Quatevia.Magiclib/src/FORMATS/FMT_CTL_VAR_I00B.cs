/*
 * Declares the ten one-character slots of FMT_CTL_VAR_I00A in the same order, then two more, for
 * twelve two-byte slots and 24 bytes in all. The shared fields keep their positions, so the first
 * 20 bytes have the same offsets as the shorter block. A reader that knows only those ten fields
 * therefore finds each of them where it expects.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace Quatevia.Magiclib.FORMATS
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FMT_CTL_VAR_I00B
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NIR;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_CLE_NIR;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_DATE_NAISS;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_SEXE_PATIENT;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NUM_IPP;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_RANG_NAISS;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_RANG_BENEF;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_FINESS_PMSI;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_NIR_INDIVIDU;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_CLE_NIR_INDIVIDU;

        /// <summary>
        /// The added slots come after the ten shared ones: this one at byte offset 20, and
        /// RET_CTL_CLE_INS at 22.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_INS;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string RET_CTL_CLE_INS;

    }
}

/*
 * Declares the fixed unmanaged shape of ten one-character text slots, which the interop marshaller
 * copies to or from native memory in declaration order. Each slot holds one UTF-16 character, or
 * two bytes. The block is therefore 20 bytes, and field n (counting from zero) starts at byte 2n;
 * RET_CTL_NUM_IPP, the fifth field, sits at offset 8.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace Quatevia.Magiclib.FORMATS
{
    /// <summary>
    /// Sequential layout makes offsets follow field order, so moving or inserting a field shifts
    /// every later one by two bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FMT_CTL_VAR_I00A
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

    }
}

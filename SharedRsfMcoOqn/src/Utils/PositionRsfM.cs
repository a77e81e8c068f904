/*
 * Maps each named field of a fixed-width record to the character offset where it starts, with one
 * static method per field, so a caller reads a field by slicing the line from that offset. Every
 * method returns a literal constant whatever longueur is. Each method is marked NoInlining, so the
 * JIT keeps it as a real call instead of folding the constant into the caller. Offsets rise
 * strictly in declaration order, so a field's width is the gap to the next offset.
 */
using System.Runtime.CompilerServices;

namespace SharedRsfMcoOqn.Utils
{
    /// <summary>
    /// Offsets are 0-based, and widths follow from consecutive offsets: NumRss at 19 and NumImmat
    /// at 39 leave 20 characters for NumRss.
    /// </summary>
    public static class PositionRsfM
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TypeEnreg(int longueur) => 0;

        /// <summary>
        /// FinessPmsi starts right after the one-character TypeEnreg and spans 18 characters, up to
        /// offset 19.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int FinessPmsi(int longueur) => 1;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumRss(int longueur) => 19;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumImmat(int longueur) => 39;

        /// <summary>
        /// NumImmat occupies 13 characters (39 to 51), and this two-character key follows it,
        /// ending before RangBenef at 54.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CleNumImmat(int longueur) => 52;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RangBenef(int longueur) => 54;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumFact(int longueur) => 57;

        /// <summary>
        /// This second NumImmat and key pair repeats the 13-plus-2 layout: 66 to 78, then 79 to 80.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int NumImmatIndivid(int longueur) => 66;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CleNumImmatIndivid(int longueur) => 79;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ModeTrait(int longueur) => 81;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DisciplinePresta(int longueur) => 83;

        /// <summary>
        /// DateActe spans 8 characters (86 to 93), and CodeCCAM then takes 13 (94 to 106).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int DateActe(int longueur) => 86;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeCCAM(int longueur) => 94;

        /// <summary>
        /// From 107 through 115 each field is a single character: ExtDoc, Activite, Phase, the four
        /// Modificateur slots and the two codes after them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ExtDoc(int longueur) => 107;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Activite(int longueur) => 108;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Phase(int longueur) => 109;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Modificateur1(int longueur) => 110;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Modificateur2(int longueur) => 111;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Modificateur3(int longueur) => 112;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Modificateur4(int longueur) => 113;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeAssActesNonPrevue(int longueur) => 114;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CodeRembSousCond(int longueur) => 115;

        /// <summary>
        /// The sixteen Dent fields are two characters each, so DentN starts at 116 + 2 × (N − 1);
        /// for Dent16 that gives 116 + 30 = 146.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent1(int longueur) => 116;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent2(int longueur) => 118;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent3(int longueur) => 120;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent4(int longueur) => 122;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent5(int longueur) => 124;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent6(int longueur) => 126;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent7(int longueur) => 128;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent8(int longueur) => 130;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent9(int longueur) => 132;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent10(int longueur) => 134;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent11(int longueur) => 136;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent12(int longueur) => 138;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent13(int longueur) => 140;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent14(int longueur) => 142;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent15(int longueur) => 144;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Dent16(int longueur) => 146;
    }
}

// Written from this part's Longueur class (no source for it in the tree): zero-based offsets, each the previous plus its width.
namespace SharedAtuMcoDgf.Utils
{
    public static class PositionAtuMcoDgf
    {
        public static int FinessPmsi() { return 0; }
        public static int TypePresta() { return FinessPmsi() + Longueur.LG_FINESS_PMSI; }
        public static int NumAdmin() { return TypePresta() + Longueur.LG_TYP_PRESTA; }
        public static int DateAdmin() { return NumAdmin() + Longueur.LG_NUM_ADMIN; }
        public static int CodeUcd() { return DateAdmin() + Longueur.LG_DATE_ADMIN; }
        public static int QteAdmin() { return CodeUcd() + Longueur.LG_UCD; }
        public static int Prix() { return QteAdmin() + Longueur.LG_QTE_ADMIN; }
        public static int Valid() { return Prix() + Longueur.LG_PRIX; }
        public static int Indication() { return Valid() + Longueur.LG_VALID; }
    }
}

// Written from this part's Longueur class (no source for it in the tree): zero-based offsets, each the previous plus its width.
namespace SharedDipMcoDgf.Utils
{
    public static class PositionDipMcoDgf
    {
        public static int FinessPmsi() { return 0; }
        public static int TypePresta() { return FinessPmsi() + Longueur.LG_FINESS_PMSI; }
        public static int NumAdmin() { return TypePresta() + Longueur.LG_TYP_PRESTA; }
        public static int DateDebSej() { return NumAdmin() + Longueur.LG_NUM_ADMIN; }
        public static int DateFinSej() { return DateDebSej() + Longueur.LG_DATE_DEBSEJ; }
        public static int Code() { return DateFinSej() + Longueur.LG_DATE_FINSEJ; }
        public static int NbSup() { return Code() + Longueur.LG_CODE; }
    }
}

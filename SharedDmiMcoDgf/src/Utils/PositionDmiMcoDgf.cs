// Written from this part's Longueur class (no source for it in the tree): zero-based offsets, each the previous plus its width.
namespace SharedDmiMcoDgf.Utils
{
    public static class PositionDmiMcoDgf
    {
        public static int FinessPmsi() { return 0; }
        public static int TypePresta() { return FinessPmsi() + Longueur.LG_FINESS_PMSI; }
        public static int NumAdmin() { return TypePresta() + Longueur.LG_TYP_PRESTA; }
        public static int DatePose() { return NumAdmin() + Longueur.LG_NUM_ADMIN; }
        public static int Code() { return DatePose() + Longueur.LG_DATE_POSE; }
        public static int NbPose() { return Code() + Longueur.LG_CODE; }
        public static int MntPaye() { return NbPose() + Longueur.LG_NB_POSE; }
    }
}

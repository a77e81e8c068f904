// Written for the build (Quatevia's Sejours processes read the type at this position): field offsets of a
// FICHCOMP MED (DGF) line, from Longueur, as the other FICHCOMP parts give them.
namespace SharedMedMcoDgf.Utils
{
    public static class PositionMedMcoDgf
    {
        public static int FinessPmsi() { return 0; }
        public static int TypePresta() { return FinessPmsi() + Longueur.LG_FINESS_PMSI; }
        public static int NumAdmin() { return TypePresta() + Longueur.LG_TYP_PRESTA; }
        public static int DateAdmin() { return NumAdmin() + Longueur.LG_NUM_ADMIN; }
    }
}

// Written for the build (DruidesClient's McoAgregerJsonSrv reads the fields at these positions): field offsets of a
// FICHCOMP MED cancer (DGF) line, from Longueur, as MedCancerMcoDgfTypeConverter reads them.
namespace SharedMedCancerMcoDgf.Utils
{
    public static class PositionMedCancerMcoDgf
    {
        public static int FinessPmsi() { return 0; }
        public static int NumAdmin() { return FinessPmsi() + Longueur.LG_FINESS_PMSI + Longueur.LG_TYP_PRESTA; }
        public static int DateAdmin() { return NumAdmin() + Longueur.LG_NUM_ADMIN; }
    }
}

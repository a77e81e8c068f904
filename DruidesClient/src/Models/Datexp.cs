/*
 * Lists five values; CARTCELLS_PATIENT takes 0 by default, the rest 1 to 4.
 */
namespace DruidesClient.Models {
    public enum Datexp { 
        CARTCELLS_PATIENT,
        CARTCELLS_SUIVI,
        MEDCANCER,
        IMMUNO,
        DMINTRAGHS
    }
}

/*
 * Lists four disconnection kinds numbered 0 to 3, NONE being the default.
 */
namespace DruidesClient.Models {
    public enum TypeDeconnexion {
        NONE = 0,
        CHANGING_FINESS,
        CHANGED_FINESS,
        DECONNEXION
    }
}

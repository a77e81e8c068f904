/*
 * Lists five entry modes numbered 0 to 4, VIDE being the default.
 */
namespace DruidesClient.Models {
    public enum ModeSaisie {
        VIDE = 0,
        LECTURE,
        CREATION,
        MODIFICATION,
        DUPLICATION
    }
}

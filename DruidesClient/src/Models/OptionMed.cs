/*
 * Lists three options numbered 0 to 2, with NOAPAC as the default.
 */
namespace DruidesClient.Models {
    public enum OptionMed {
        NOAPAC = 0,
        FICHIERUNIQUE,
        DOUBLEFICHIERS
    }
}

/*
 * Lists three result identifiers numbered 0 to 2, TABOVALIDE by default.
 */
namespace DruidesClient.Models {
    public enum IdResultatOvalide {
        TABOVALIDE = 0,
        ARRETVERS,
        SCORES
    }
}

/*
 * Lists four values numbered 0 to 3, with MCO as the default.
 */
namespace DruidesClient.Models {
    public enum Champs {
        MCO = 0,
        SSR,
        HAD,
        PSY
    }
}

/*
 * Lists thirteen subcategories numbered 0 to 12; the first four match Categories in name and
 * number.
 */
namespace DruidesClient.Models {
    public enum SousCategories {
        SEJOURS = 0,
        SEJOURS_LAMDA,
        RSFACE,
        RSFACE_LAMDA,
        RSFOQN,
        LACTARIUM,
        PPCO,
        SMUR,
        USMP,
        RIHN,
        PCR,
        VACCIN,
        MONKEYPOX
    }
}

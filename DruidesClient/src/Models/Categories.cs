/*
 * Lists eight categories numbered 0 to 7, with AUCUNE last at 7.
 */
namespace DruidesClient.Models {
    public enum Categories {
        SEJOURS = 0,
        SEJOURS_LAMDA,
        RSFACE,
        RSFACE_LAMDA,
        FICHSUP,
        RSFOQN,
        FICHSUPOQN,
        AUCUNE,
    }
}

/*
 * Lists eight parameter keys numbered 0 to 7, TRAVAIL being the default.
 */
namespace DruidesClient.Models {
    public enum ParamRep {
        TRAVAIL = 0,
        SAUVEGARDE,
        RAPPORT,
        TELECHARGE,
        CHECK_TELECHARGE,
        CHECK_REPEAT_PARAM,
        AFFICHE_PARAM,
        NB_MAX_ERR_AGREG
    }
}

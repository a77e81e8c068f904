/*
 * Lists six option kinds numbered 0 to 5, NONE being the default.
 */
namespace DruidesClient.Models {
    public enum TypeOption {
        NONE = 0,
        ONGLET,
        MED_MEDAPAC,
        HOSPPMSI,
        DIALYSE,
        DIALYSE_MULTI_FINESS
    }
}

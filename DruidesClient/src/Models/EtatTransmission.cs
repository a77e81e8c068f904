/*
 * Lists five transmission states numbered 0 to 4; AUTORISEE is the default.
 */
namespace DruidesClient.Models {
    public enum EtatTransmission {
        AUTORISEE = 0,
        BLOQUEE,
        FERMEE,
        INDETERMINE,
        INDISPONIBLE
    }
}

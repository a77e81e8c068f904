/*
 * Lists two selection kinds, FICHIER as 0 and DOSSIER as 1.
 */
namespace DruidesClient.Models {
    public enum TypeSelection {
        FICHIER = 0,
        DOSSIER
    }
}

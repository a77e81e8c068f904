/*
 * Lists six file extensions numbered 0 to 5, HTML being the default.
 */
namespace DruidesClient.Models {
    public enum ExtensionFichier {
        HTML = 0,
        HTML_MULTI,
        XML,
        JSON,
        XLS,
        CSV
    }
}

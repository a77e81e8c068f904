/*
 * Lists three environments numbered 0 to 2, with PROD as the default.
 */
namespace DruidesClient.Models {
    public enum TypeEnv
    {
        PROD = 0,
        VALID,
        DEVEL
    }
}

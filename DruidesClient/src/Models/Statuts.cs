/*
 * Lists two statuses, DGF as 0 and OQN as 1.
 */
namespace DruidesClient.Models {
    public enum Statuts {
        DGF = 0,
        OQN
    }
}

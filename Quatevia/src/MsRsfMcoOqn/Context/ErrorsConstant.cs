// Written from its callers (Controles.RsfL.cs, checks of the RSF L records): error type given to those checks.
namespace MsRsfMcoOqn.Context
{
    public static class ErrorsConstant
    {
        public const string TYPE_ERROR_CONTROLE = "Controle";
    }
}

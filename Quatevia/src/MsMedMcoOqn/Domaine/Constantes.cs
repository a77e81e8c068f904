// Written for the build: the error type the MED (OQN) controls put on their errors.
namespace MsMedMcoOqn.Domaine
{
    public static class Constantes
    {
        public const string TypeErreur = "MED";
    }
}

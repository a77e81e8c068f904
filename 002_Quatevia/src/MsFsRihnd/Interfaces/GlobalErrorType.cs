// Written for the build: the error type the RIHN (demandeur) controls put on their errors.
namespace MsFsRihnd.Interfaces
{
    public static class GlobalErrorType
    {
        public const string FIRST_LAYER = "FIRST_LAYER";
    }
}

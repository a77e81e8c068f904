// Written for the build: the error type the SMUR controls put on their errors.
namespace MsFsSmur.Domaine
{
    public static class VerifErrorType
    {
        public const string ErrorPublic = "ErrorPublic";
    }
}

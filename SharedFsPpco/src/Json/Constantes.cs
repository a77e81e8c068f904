// Written for the build: the error type the PPCO controls put on their errors.
namespace SharedFsPpco.Json
{
    public static class Constantes
    {
        public const string TYPE_ERROR = "ERROR";
    }
}

// Written from its caller (TransmissionSrv): the status codes an ApiResponse carries on failure.
namespace Druides
{
    public static class Err
    {
        public const string ERR_JSON_INVALID = "ERR_JSON_INVALID";
    }
}

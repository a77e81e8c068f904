// Stand-in written from its callers (ProcessCommand): the Status values of an ApiResponse.
namespace ApiTraitement.Models.Customized
{
    public static class Status
    {
        public const string Ok = "OK";
        public const string Error = "KO";
    }
}

// Stand-in written from its callers (ProcessCommand): the Status values of an ApiResponse.
// DruidesApiControler tests success against StringLookup.Lookup(154584), so Ok stays that number.
namespace ApiTraitement.Models.Customized
{
    public static class Status
    {
        public const string Ok = "154584";
        public const string Error = "KO";
    }
}

// Layout codes of the generated RSA line (3 characters at offset 9 once the first 36 are dropped), written from
// Controles.Run; values are those MsRss.Controles switches on for the same three layouts.
namespace MsRssOqn
{
    public static class Cste
    {
        public const string R231_MCO_PREFIX = "600";
        public const string R231_MCO_PREFIX_REHABPSY = "603";
        public const string R231_MCO_PREFIX_PASS = "605";
    }
}

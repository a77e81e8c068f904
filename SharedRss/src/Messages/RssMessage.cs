// Layout codes of the generated RSA line (3 characters at offset 9 once the first 36 are dropped), written from
// its caller (Quatevia MsRssLamda Controles.Run); values are those Quatevia MsRss.Controles switches on for the same three layouts.
namespace SharedRss.Messages
{
    public static class RssMessage
    {
        public const string VALIDATION_MSRSS = "600";
        public const string ANNULATION_MSRSS = "603";
        public const string MODIFICATION_MSRSS = "605";
    }
}

/*
 * Holds a compile-time topic name and a string returned by a static getter.
 */
namespace SharedSejDispatch.Utils
{
    public static class Constants
    {
        public const string MESSAGE_TOPIC = "SEJCMDINFOS.ORIGINAL";

        public static string DATASIGN_SECRET { get { return @"<DATASIGN_SECRET>"; } }
    }
}

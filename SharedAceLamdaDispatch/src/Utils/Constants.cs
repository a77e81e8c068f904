/*
 * Shared values: a topic name as a compile-time constant, and a signing string returned by a
 * get-only property.
 */
using SharedCommon;

namespace SharedAceLamdaDispatch.Utils
{
    public static class Constants
    {
        public const string MESSAGE_TOPIC = "ACELAMDACMDINFOS.ORIGINAL";

        public static string DATASIGN_SECRET { get { return "DATASIGN_SECRET_PLACEHOLDER"; } }
    }

}

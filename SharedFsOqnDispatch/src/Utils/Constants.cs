/*
 * Defines one compile-time string constant, named as a message topic.
 */
namespace SharedFsOqnDispatch.Utils
{
    public static class Constants
    {
        public const string MESSAGE_TOPIC = "FSOQNCMDINFOS.ORIGINAL";
    }
}

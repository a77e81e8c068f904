/*
 * Shared strings for message routing and signature files, plus one secret taken from
 * configuration.
 */
namespace SharedRsfMcoOqnDispatch.Utils
{
    public static class Constants
    {
        public const string MESSAGE_TOPIC = "RSFMCOOQNCMDINFOS.ORIGINAL";
        public const string EXTENSIONVERSIGNATURE = ".ver";
        /// <summary>
        /// Read once when the type is initialized; null if the setting is missing.
        /// </summary>
        public static string DATASIGN_SECRET { get; } = System.Configuration.ConfigurationManager.AppSettings["SharedRsfMcoOqnDispatch.DATASIGN_SECRET"];
    }
}

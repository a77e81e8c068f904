/*
 * Groups two fixed string values as static members of a class that cannot be instantiated.
 */
namespace SharedAceDispatch.Utils
{
    public static class Constants
    {
        public const string MESSAGE_TOPIC = "ACECMDINFOS.ORIGINAL";

        /// <summary>
        /// Getter-only, so callers cannot reassign it.
        /// </summary>
        public static string DATASIGN_SECRET
        {
            get { return "<DATASIGN_SECRET>"; }
        }
    }
}

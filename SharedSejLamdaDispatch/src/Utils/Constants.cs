/*
 * Holds shared values: a compile-time topic string and a computed string property.
 */
namespace SharedSejLamdaDispatch.Utils
{
    public static class Constants
    {
        public const string MESSAGE_TOPIC = "SEJLAMDACMDINFOS.ORIGINAL";
        /// <summary>
        /// Unlike a const, this expression-bodied property builds a new string from the character
        /// array on every read.
        /// </summary>
        public static string DATASIGN_SECRET => new string(new char[] { 'z', 'z', 'z', 'z', '-', 'z', 'z', 'z', 'z', '-', 'z', 'z', 'z', 'z', '-', 'z', 'z', 'z', 'z', '-', 'z', 'z', 'z', 'z', '-', 'z', 'z', 'z', 'z', '-', 'z', 'z', 'z', 'z', '-', 'z', 'z', 'z', 'z', '-', 'z', 'z', 'z', 'z', '-', 'z', 'z', 'z', 'z' });
    }
}

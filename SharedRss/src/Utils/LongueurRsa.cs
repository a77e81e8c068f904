/*
 * Holds the RSA format code length, three characters.
 */
namespace SharedRss.Utils
{
    public static class LongueurRsa
    {
        public const int LG_RSA_FMT = 3;
    }
}

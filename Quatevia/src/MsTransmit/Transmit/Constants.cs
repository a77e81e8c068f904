
/*
 * Holds a constant RSA key in XML key-value form, grouped under the nested Cryptography class of
 * Constants.
 */
namespace MsTransmit.Transmit
{
    public class Constants
    {
        #region Subclasses

        /// <summary>
        /// Cryptography constants
        /// </summary>
        public static class Cryptography
        {
            public const string PasswordCryptographyKey = @"<RSAKeyValue>RSA_PRIVATE_KEY_PLACEHOLDER</RSAKeyValue>";
        }

        #endregion
    }
}

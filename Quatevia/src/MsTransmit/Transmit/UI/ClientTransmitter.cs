/*
 * Sends a basket's files over one connection and returns the transmission's result text.
 * Credentials come from the configuration when its user is set, and otherwise from the basket. The
 * configuration then chooses between a direct connection with optional proxy settings and one
 * through a server address and port. Disconnect runs whether connecting or transmitting succeeds
 * or fails.
 */
using System;
using System.Threading.Tasks;
using StringTable;

namespace MsTransmit.Transmit.UI
{
    public static class ClientTransmitter
    {
        public static async Task<string> TransmitBasket(Basket _basket, EPOPClientConfiguration _configuration)
        {
            string transmitResult = string.Empty;
            Exception ex1 = null;
            // An empty basket fails here, before any credentials are read or a connection is
            // attempted.
            if (_basket.FilesCount == 0)
            {
                throw (new Exception(StringLookup.Lookup(127958)));
            }

            string login, password;
            // A null or empty configured user falls back to the basket's own login and password.
            if (_configuration.EpmsiUser == null || _configuration.EpmsiUser.Equals(string.Empty))
            {
                login = _basket.EpmsiLogin;
                password = _basket.EpmsiPassword;
            }
            else
            {
                login = _configuration.EpmsiUser;
                password = _configuration.EpmsiPassword;
            }

            try
            {
                try
                {
                    if (_configuration.DirectConnect)
                    {
                        _basket.Connect(
                            _configuration.EpmsiURL,
                            login,
                            password,
                            _configuration.UseProxy,
                            _configuration.ProxyHost,
                            _configuration.ProxyPort,
                            _configuration.UseProxyAutentification,
                            _configuration.ProxyUser,
                            _configuration.ProxyPassword);
                    }
                    else
                    {
                        _basket.Connect(
                                _configuration.EpopServerIP,
                                _configuration.EpopServerPort,
                                login,
                                password,
                                _configuration.EncryptTransmission);
                    }

                    try
                    {
                        // On success this text is the method's return value.
                        transmitResult = await _basket.TransmitPanierAsync().ConfigureAwait(false);
                    }
                    catch (Exception exTransmit)
                    {
                        // The failure is held rather than thrown here so that the finally block
                        // disconnects first.
                        transmitResult = StringLookup.Lookup(127166) + exTransmit.Message;
                        ex1 = exTransmit;
                    }
                }
                finally
                {
                    _basket.Disconnect();
                }

                // The held failure surfaces only after disconnecting, so the caller never receives
                // the message assigned above.
                if (ex1 != null)
                {
                    throw ex1;
                }
            }
            catch (Exception ex)
            {
                // Failures from connecting, transmitting or disconnecting all reach the caller
                // through here.
                throw (ex);
            }

            return (transmitResult);
        }
    }
}

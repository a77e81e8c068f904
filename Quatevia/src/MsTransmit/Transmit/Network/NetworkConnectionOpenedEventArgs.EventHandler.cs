/*
 * Declares a handler signature whose event data is NetworkConnectionOpenedEventArgs rather than
 * the general NetworkConnectionEventArgs.
 */
using System.Net.Sockets;

namespace MsTransmit.Transmit.Network
{
    public delegate void NetworkConnectionOpenedEventHandler(object sender, NetworkConnectionOpenedEventArgs e);
}

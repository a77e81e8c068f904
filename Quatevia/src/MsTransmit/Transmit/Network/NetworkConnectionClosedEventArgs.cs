/*
 * Declares a handler signature taking a sender and NetworkConnectionEventArgs, the same event data
 * as the connection-state delegate.
 */
using System.Net.Sockets;

namespace MsTransmit.Transmit.Network
{
    public delegate void NetworkConnectionClosedEventHandler(object sender, NetworkConnectionEventArgs e);
}

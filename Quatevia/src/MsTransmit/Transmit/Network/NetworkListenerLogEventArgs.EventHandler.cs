/*
 * Declares a listener log handler signature taking a sender and NetworkListenerLogEventArgs.
 */
namespace MsTransmit.Transmit.Network
{
    public delegate void NetworkListenerLogEventHandler(object sender, NetworkListenerLogEventArgs e);
}

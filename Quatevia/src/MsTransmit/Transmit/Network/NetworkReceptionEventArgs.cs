/*
 * Declares a reception handler signature whose event data is NetworkDataReceivedEventArgs.
 */
namespace MsTransmit.Transmit.Network
{
    public delegate void NetworkReceptionEventHandler(object sender, NetworkDataReceivedEventArgs e);
}

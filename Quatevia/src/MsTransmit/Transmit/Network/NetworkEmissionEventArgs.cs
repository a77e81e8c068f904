/*
 * Declares an emission handler signature whose event data is NetworkDataSendedEventArgs.
 */
namespace MsTransmit.Transmit.Network
{
    public delegate void NetworkEmissionEventHandler(object sender, NetworkDataSendedEventArgs e);
}

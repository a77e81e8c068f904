/*
 * Declares a release handler signature taking a sender and NetworkObjectReleaseEventArgs.
 */
namespace MsTransmit.Transmit.Network
{
    public delegate void NetworkObjectReleaseEventHandler(object sender, NetworkObjectReleaseEventArgs e);
}

/*
 * Declares a handler signature whose event data type is spelled
 * NetworkObjectInstantiationEventArgs, with a t.
 */
namespace MsTransmit.Transmit.Network
{
    public delegate void NetworkObjectInstanciationEventHandler(object sender, NetworkObjectInstantiationEventArgs e);
}

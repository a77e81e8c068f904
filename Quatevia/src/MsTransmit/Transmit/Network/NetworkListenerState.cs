using System;

namespace MsTransmit.Transmit.Network
{
	/// <summary>
	/// Énumération des états modaux du listener réseau
	/// </summary>
	[Serializable]
	public enum NetworkListenerState
	{
			/// <summary>
			/// Closed is zero, so it is the default. The enum is serializable, so renumbering
			/// changes stored or transmitted values.
			/// </summary>
			Closed = 0,
			Connecting = 1,
			Listening = 2,
			Closing = 3,
			Crashed = 4,
			Offline = 5
	}
	
	/// <summary>
	/// Délégué amenée à traiter le changement de l'état du listener
	/// </summary>
	public delegate void NetworkListenerStateChangedEventHandler(object sender, NetworkListenerEventArgs e);
}

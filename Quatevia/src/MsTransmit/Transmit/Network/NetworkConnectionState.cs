namespace MsTransmit.Transmit.Network
{
	/// <summary>
	/// Énumération de états de la connection réseau
	/// </summary>
	public enum NetworkConnectionState
	{
			/// <summary>
			/// Explicit values keep the numbers stable if the state is stored or compared as an
			/// integer. Closed is the default (zero) state.
			/// </summary>
			Closed = 0,
			Listening = 1,
			Sending = 2,
			Receiving = 3
	}

	/// <summary>
	/// Délégué amenée à traiter le changement de l'état de la connection
	/// </summary>
	public delegate void NetworkConnectionStateChangedEventHandler(object sender, NetworkConnectionEventArgs e);
}

/*
 * Kinds of network events, each with an explicit value from 0 to 11, so reordering members keeps
 * their numeric codes.
 */
using System;


namespace MsTransmit.Transmit.Network
{
	/// <summary>
	/// Énumération des types d'évenements réseau possibles
	/// </summary>
	public enum NetworkEventType
	{
		/// <summary>
		/// Misc is 0, so it is the default of any unassigned field of this type.
		/// </summary>
		Misc = 0,
		ConnectionOpened = 1,
		ConnectionRejected = 2,
		ConnectionClosed = 3,
		ListenerOpened = 4,
		ListenerClosed = 5,
		Exception = 6,
		DataReceived = 7,
		DataSent = 8,
		ObjectInstanciated = 9,
		ObjectInstanciationRejected = 10,
		ObjectReleased = 11
	}
}

namespace MsTransmit.Transmit.Network
{
	using System;

	/// <summary>
	/// Données complémentaires lors du déclenchement de l'evenement Log du MIWIG.
	/// </summary>
	public class NetworkListenerLogEventArgs : EventArgs
	{
		/// <summary>
		/// Représentation de la journalisation.
		/// </summary>
		private NetworkEvent networkEvent;

		/// <summary>
		/// Constructeur de la classe.
		/// </summary>
		/// <param name="_event">Evénement à l'origine de cet appel.</param>
		public NetworkListenerLogEventArgs (NetworkEvent _event)
		{
			// Wraps one journal entry for EventAdded subscribers; the same instance is also kept
			// in the log's list.
			this.networkEvent = _event;
		}

		/// <summary>
		/// Récupère l'événement à l'origine de l'appel.
		/// </summary>
		/// <remarks>
		/// Cette méthode ne peut pas être changée.
		/// </remarks>
		public NetworkEvent NetworkEvent
		{
			get
			{
				// Subscribers receive the shared event object, not a copy.
				return this.networkEvent;
			}
		}
	}
}

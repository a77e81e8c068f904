namespace MsTransmit.Transmit.Network
{
	using System;

	/// <summary>
	/// Données complémentaires lors du déclenchement de l'evenement Log du MIWIG.
	/// </summary>
	public class NetworkListenerEventArgs : EventArgs
	{
		/// <summary>
		/// MIWIG à l'origine de cet appel.
		/// </summary>
		private NetworkListener listener;

		/// <summary>
		/// Constructeur de la classe.
		/// </summary>
		/// <param name="_listener">MIWIG à l'origine de l'appel.</param>
		public NetworkListenerEventArgs (NetworkListener _listener)
		{
			// Holds the listener that raised the event so handlers can reach it without casting
			// the sender.
			this.listener = _listener;
		}

		/// <summary>
		/// Récupère l'objet MIWIG à l'origine de l'appel.
		/// </summary>
		/// <remarks>
		/// Cette méthode ne peut pas être changée.
		/// </remarks>
		public NetworkListener Listener
		{
			get
			{
				// Returns the reference given at construction; it may be null if the caller passed
				// null.
				return this.listener;
			}
		}
	}
}

namespace MsTransmit.Transmit.Network
{
	using System;

	/// <summary>
	/// Données supplémentaires des événements.
	/// </summary>
	public class NetworkConnectionEventArgs : EventArgs
	{
		/// <summary>
		/// Connexion propriétaire de l'appel.
		/// </summary>
		private NetworkConnection connection;

		/// <summary>
		/// Constructeur de la classe.
		/// </summary>
		/// <param name="_connection">Connexion propriétaire de l'appel.</param>
		public NetworkConnectionEventArgs (NetworkConnection _connection)
		{
			// Base for the connection event arguments; each subclass adds its own data to the same
			// connection.
			this.connection = _connection;
		}

		/// <summary>
		/// Retourne la connexion à l'origine de l'appel.
		/// </summary>
		/// <remarks>
		/// Cette méthode ne peut pas être changée.
		/// </remarks>
		public NetworkConnection Connection
		{
			get
			{
				// Returns the connection passed at construction, unchanged for the life of the
				// arguments.
				return this.connection;
			}
		}
	}
}

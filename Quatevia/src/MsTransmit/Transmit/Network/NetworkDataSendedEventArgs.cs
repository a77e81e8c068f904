namespace MsTransmit.Transmit.Network
{
	/// <summary>
	/// Données complémentaires lors du déclenchement de l'evenement DataSended de la classe NetworkConnection.
	/// </summary>
	public class NetworkDataSendedEventArgs : NetworkConnectionEventArgs
	{
		/// <summary>
		/// Donnée transmise.
		/// </summary>
		private object sendedData;

		/// <summary>
		/// Indique si la donnée doit être transmisse ou non.
		/// </summary>
		private bool allow;

		/// <summary>
		/// Constructeur de la classe.
		/// </summary>
		/// <param name="_connection">Connexion à l'originie de l'appel.</param>
		/// <param name="_sendedData">Donnée à transmettre.</param>
		public NetworkDataSendedEventArgs (NetworkConnection _connection, object _sendedData) : base (_connection)
		{
			// Sending is allowed by default; a handler must set Allow to false to block it.
			this.allow = true;
			this.sendedData = _sendedData;
		}

		/// <summary>
		/// Retourne la donnée à transmettre.
		/// </summary>
		/// <remarks>
		/// Cette méthode ne peut pas être changée.
		/// </remarks>
		public object SendedData
		{
			get
			{
				return this.sendedData;
			}
		}

		/// <summary>
		/// Récupère ou positionne si la donnée à transmettre peut être transmisse.
		/// </summary>
		public bool Allow
		{
			get
			{
				return this.allow;
			}
			set
			{
				// Set to false by a handler to stop this data from being sent.
				this.allow = value;
			}
		}
	}
}

namespace MsTransmit.Transmit.Network
{
	/// <summary>
	/// Données complémentaires lors du déclenchement de l'evenement DataReceived de la classe NetworkConnection.
	/// </summary>
	public class NetworkDataReceivedEventArgs : NetworkConnectionEventArgs
	{
		/// <summary>
		/// Donnée reçue.
		/// </summary>
		private object receivedData;

		/// <summary>
		/// Indique si la donnée a déjà été prise en compte.
		/// </summary>
		private bool handled;

		/// <summary>
		/// Constructeur de la classe.
		/// </summary>
		/// <param name="_connection">Connexion à l'originie de l'appel.</param>
		/// <param name="_receivedData">Données reçues.</param>
		public NetworkDataReceivedEventArgs (NetworkConnection _connection, object _receivedData) : base (_connection)
		{
			// handled starts false, so the data counts as unprocessed unless a handler sets it.
			this.receivedData = _receivedData;
		}

		/// <summary>
		/// Retourne la donnée reçue.
		/// </summary>
		/// <remarks>
		/// Cette méthode ne peut pas être changée.
		/// </remarks>
		public object ReceivedData
		{
			get
			{
				return this.receivedData;
			}
		}

		/// <summary>
		/// Récupère ou positionne si la donnée reçue doit être traitée par le receveur.
		/// </summary>
		public bool Handled
		{
			get
			{
				return this.handled;
			}
			set
			{
				// Set by a handler to mark the received data as already processed.
				this.handled = value;
			}
		}
	}
}

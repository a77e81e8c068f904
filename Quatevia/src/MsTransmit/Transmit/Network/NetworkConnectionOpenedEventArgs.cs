namespace MsTransmit.Transmit.Network
{
	/// <summary>
	/// Données complémentaires lors du déclenchement de l'evenement ConnectionOpened de la classe NetworkConnection.
	/// </summary>
	public class NetworkConnectionOpenedEventArgs : NetworkConnectionEventArgs
	{
		/// <summary>
		/// Indique si la connexion est acceptée ou non.
		/// </summary>
		private bool acceptConnection;

		/// <summary>
		/// Constructeur de la classe.
		/// </summary>
		/// <param name="_connection">Connexion à l'origine de l'appel.</param>
		/// <param name="_acceptConnection">Indique si la connexion est acceptée ou non.</param>
		public NetworkConnectionOpenedEventArgs (NetworkConnection _connection, bool _acceptConnection)
			: base (_connection)
		{
			// The default of true is overwritten right away by the argument.
			this.acceptConnection = true;
			this.acceptConnection = _acceptConnection;
		}

		/// <summary>
		/// Récupère ou positionne l'indication d'acceptation de connexion.
		/// </summary>
		/// <remarks>
		/// Cette méthode peut être changée en indiquant true ou false en fonction qu'il faille ou non accepter la connexion.
		/// </remarks>
		public bool AcceptConnection
		{
			get
			{
				return this.acceptConnection;
			}
			set
			{
				// Handlers can set this to false to ask that the incoming connection be refused;
				// the value the raiser reads after the handlers run decides.
				this.acceptConnection = value;
			}
		}
	}
}

namespace MsTransmit.Transmit.Network
{
    /// <summary>
    /// Dialogue de lecture de propriété d'objet distant
    /// </summary>
    public class NetworkClientPropertyGetDialog : NetworkClientDialog
    {
        /// <summary>
        /// Constructeur de la classe 
        /// </summary>
        /// <param name="_dispatcher">Dispatcher associé au dialogue</param>
        /// <param name="_connexionId">Id de la connexion associée</param>
        public NetworkClientPropertyGetDialog(NetworkClientDispatcher _dispatcher, int _connexionId) : base( _dispatcher, _connexionId ) 
        {
        }
    }
}

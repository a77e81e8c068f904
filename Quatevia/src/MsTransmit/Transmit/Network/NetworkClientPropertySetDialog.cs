namespace MsTransmit.Transmit.Network
{
    /// <summary>
    /// Dialogue de modification de propriété d'objet distant
    /// </summary>
    public class NetworkClientPropertySetDialog : NetworkClientDialog
    {
        /// <summary>
        /// Constructeur de la classe 
        /// </summary>
        /// <param name="_dispatcher">Dispatcher associé au dialogue</param>
        /// <param name="_connexionId">Id de la connexion associée</param>
        public NetworkClientPropertySetDialog(NetworkClientDispatcher _dispatcher, int _connexionId) : base( _dispatcher, _connexionId ) 
        {
        }
    }
}

namespace MsTransmit.Transmit.Network
{
    /// <summary>
    /// Classe de dialogue de suppression d'objet distant
    /// </summary>
    public class NetworkClientObjectReleaseDialog : NetworkClientDialog
    {
        /// <summary>
        /// Constructeur de la classe 
        /// </summary>
        /// <param name="_dispatcher">Dispatcher associé au dialogue</param>
        /// <param name="_connexionId">Id de la connexion associée</param>
        public NetworkClientObjectReleaseDialog(NetworkClientDispatcher _dispatcher, int _connexionId) : base( _dispatcher, _connexionId ) 
        {
        }
    }
}

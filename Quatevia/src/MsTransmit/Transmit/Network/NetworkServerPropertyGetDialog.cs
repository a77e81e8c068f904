namespace MsTransmit.Transmit.Network
{
    /// <summary>
    /// Adds no members of its own. It only forwards the dispatcher and connection number to
    /// NetworkServerDialog.
    /// </summary>
    public class NetworkServerPropertyGetDialog : NetworkServerDialog
    {
        /// <summary>
        /// Initialise une nouvelle instance de NetworkServerPropertyGetDialog
        /// </summary>
        /// <param name="_dispatcher">le serveur associe a cette instance de dialogue</param>
        /// <param name="_connexionId">le numero de connexion avec le client</param>
        public NetworkServerPropertyGetDialog(NetworkServerDispatcher _dispatcher, int _connexionId) : base(_dispatcher, _connexionId) { }
    }
}

namespace MsTransmit.Transmit.Network
{
    /// <summary>
    /// Classe de base des dialogues client - serveur
    /// </summary>
    public class NetworkClientDialog : NetworkDialog
    {
        /// <summary>
        /// Constructeur de la classe 
        /// </summary>
        /// <param name="_dispatcher">Dispatcher associé au dialogue</param>
        /// <param name="_connexionId">Id de la connexion associée</param>
        public NetworkClientDialog(NetworkClientDispatcher _dispatcher, int _connexionId) : base( _dispatcher, _connexionId ) 
        {
            // Every client dialog starts with this generic name. Derived dialogs overwrite it in
            // their own constructors, which run after this one.
            name = Messages.Dispatcher.NetworkClientDialogName;
        }
    }
}

using System;
using System.Reflection;

namespace MsTransmit.Transmit.Network
{
    /// <summary>
    /// Dispatcher coté client
    /// </summary>
    public class NetworkClientDispatcher : NetworkDispatcher
    {
        /// <summary>
        /// Création du dialogue pour un type donné
        /// </summary>
        /// <param name="_connectionId">Connexion associée au dialogue</param>
        /// <param name="_dialogType">Type de dialogue associé</param>
        /// <returns>Le dialogue associé</returns>
        protected override NetworkDialog CreateDialog(int _connectionId, int _dialogType)
        {
            // The client never accepts dialogs opened by the server. Every incoming dialog type
            // yields null.
            return null;    // Pas de dialogue étant géré par le client
        }

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        public NetworkClientDispatcher()
        {
            // The listener must exist before the event handlers are attached. Every handler below
            // is bound to this instance.
            listener = new NetworkClientListener();

            // On s'enregistre sur tous les évènements du listener
            listener.DataReceived += new NetworkReceptionEventHandler(listener_DataReceived);
            listener.ConnectionOpened += new NetworkConnectionOpenedEventHandler(listener_ConnectionOpened);
            listener.ConnectionClosed += new NetworkConnectionClosedEventHandler(listener_ConnectionClosed);
            listener.ListenerStateChanged += new NetworkListenerStateChangedEventHandler(listener_ListenerStateChanged);
            listener.ConnectionStateChanged += new NetworkConnectionStateChangedEventHandler(listener_ConnectionStateChanged);
            listener.DataSended += new NetworkEmissionEventHandler(listener_DataSended);
        }

        // API coté Client
        public int Connect(string _ipAddress, int _port)
        {
            // Returns only the connection id. Later calls identify the connection by this number.
            return ClientListener.Connect(_ipAddress, _port).Id;
        }

        public object CallServerMethod( int _connectionId, int _objectId, MethodInfo _methodInfo, object[] _parametersValues )
        {
            NetworkClientMethodCallDialog dialog = new NetworkClientMethodCallDialog(this, _connectionId, _objectId, _methodInfo, _parametersValues );
            // OpenDialog is expected to start the dialog. The loop below then blocks the caller
            // until the dialog leaves the Begun state.
            OpenDialog( dialog );

            while (dialog.State == NetworkDialogState.Begun)
            {
                // Network events are pumped on the calling thread, so replies are processed inside
                // this loop. If no reply comes, the loop never exits.
                listener.DoEvents();
            }

            // Result is read after the dialog has ended or been aborted.
            return dialog.Result;
        }

        public object InstanciateServerObject(int _connectionId, string _typeName, Type[] _argsType, object[] _argsValues)
        {
            NetworkClientObjectInstanciationDialog dialog = new NetworkClientObjectInstanciationDialog( this, _connectionId, _typeName, _argsType, _argsValues );
            // Blocks in the same way as CallServerMethod, pumping listener events until the
            // instantiation dialog finishes.
            OpenDialog( dialog );

            while( dialog.State == NetworkDialogState.Begun )
            {
                listener.DoEvents();
            }

            return dialog.Result;
        }

        public void SetServerProperty(int _connectionId, int _objectId, NetworkMessagePropertyHeader _propertyHeader)
        {
            
        }
        
        public object GetServerProperty(int _connectionId, int _objectId, NetworkMessagePropertyHeader _propertyHeader)
        {
            return null;
        }


        /// <summary>
        /// Donne le listener client
        /// </summary>
        public NetworkClientListener ClientListener
        {
            get
            {
                // Returns null if listener is not a NetworkClientListener. The constructor always
                // assigns one.
                return listener as NetworkClientListener;
            }
        }

    }
}

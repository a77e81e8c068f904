namespace MsTransmit.Transmit.Network
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Définit le comportement d'un identifier de dialogue distant.
    /// Un dialogue permet de faire circuler des messages de façon asynchrone entre deux extrémités d'une communication.
    /// </summary>
    public abstract class NetworkDialog
    {
        private int connexionId;
        private NetworkDialogState state;
        private NetworkDispatcher dispatcher;
        private Object result;
        protected String name;

        /// <summary>
        /// Constructeur d'un dialogue réseau.
        /// </summary>
        /// <remarks>
        /// Cette méthode ne doit <b>pas</b> être utilisée directement par le codeur.
        /// </remarks>
        /// <param name="_dispatcher">Le dispatcher associé au dialogue.</param>
        /// <param name="_connexionId">L'identifier de la connexion réseau sur laquelle 
        /// s'effectue le dialogue.</param>
        public NetworkDialog(NetworkDispatcher _dispatcher, int _connexionId)
        {
            // The name keeps its {0} placeholder here and is not formatted in this class.
            name = "DLO-{0}";
            this.dispatcher = _dispatcher;
            this.connexionId = _connexionId;
        }

        /// <summary>
        /// Commencer le processus de dialogue.
        /// </summary>
        public virtual void Begin()
        {
        }

        /// <summary>
        /// Terminer un dialoque.
        /// </summary>
        /// <remarks>
        /// Cette méthode ne doit <b>pas</b> être utilisée directement par le codeur.
        /// <br></br>
        /// Tant que un dialogue est n'est pas terminé la méthode de finalisation ne doit pas être appelée.
        /// </remarks>
        /// <param name="_result">Le résultat du dialogue.</param>
        /// <param name="_isInitiator">Provient-elle de l'initiateur du dialogue.</param>
        public virtual void End(Object _result, Boolean _isInitiator)
        {
            this.result = _result;
            this.state = NetworkDialogState.Terminated;
            // Terminated dialogs leave the dispatcher list only when FreeClosedDialogs is set.
            // Otherwise they stay listed with their final state and result.
            if (this.dispatcher.FreeClosedDialogs)
            {
                this.dispatcher.Dialogs.Remove(this);
            }
            // Only the side that ends the dialog sends the end message. The peer handling it
            // presumably ends with false, so the message is not echoed back.
            if (_isInitiator)
            {
                this.Send(new NetworkMessageDialogEnd(_result));
            }
        }

        /// <summary>
        /// Terminer un dialogue peu importe l'état.
        /// </summary>
        /// <param name="ex">L'exception à l'origine de l'arrêt.</param>
        /// <param name="_isInitialor">Provient-elle de l'initiateur du dialogue.</param>
        public void Abort(Exception ex, Boolean _isInitialor)
        {
            // On abort, Result holds the exception, and the TerminatedNotCompleted state tells
            // callers it is not a normal result.
            result = ex;
            state = NetworkDialogState.TerminatedNotCompleted;
            if (dispatcher.FreeClosedDialogs)
            {
                dispatcher.Dialogs.Remove(this);
            }
            if (_isInitialor)
            {
                // The abort message is sent only over a live connection, since an abort can follow
                // a connection loss. End sends without this check.
                NetworkConnection _connection = dispatcher.Listener.ConnectionById(ConnectionId);
                if ((_connection != null) && (_connection.Connected))
                {
                    Send(new NetworkMessageDialogAbort(ex));
                }
            }
        }

        /// <summary>
        /// Gestion de la réception de messages sur les dialogues.
        /// </summary>
        /// <param name="_message">Le message reçu.</param>
        public virtual void Receive(NetworkMessage _message)
        {
        }

        /// <summary>
        /// Envoi d'un message via le dialogue.
        /// </summary>
        /// <param name="_message">Le messageà envoyer.</param>
        public virtual void Send(NetworkMessage _message)
        {
            // Messages go to whatever connection ConnectionId holds at send time, so changing it
            // redirects later messages.
            this.dispatcher.Send(this.connexionId, _message);
        }

        /// <summary>
        /// Appelé si nécessaire concernant le dialogue.
        /// </summary>
        public virtual void Execute()
        {
        }

        /// <summary>
        /// Retourne ou fixe l'identifier de la connexion auquel est bindé le dialogue.
        /// </summary>
        public int ConnectionId
        {
            get { return this.connexionId; }
            set { this.connexionId = value; }
        }

        /// <summary>
        /// Retourne l'état courant du dialogue.
        /// </summary>
        public NetworkDialogState State
        {
            get { return this.state; }
        }

        /// <summary>
        /// Retourne le dispatcher associé au dialogue.
        /// </summary>
        public NetworkDispatcher Dispatcher
        {
            get { return this.dispatcher; }
        }

        /// <summary>
        /// Retourne le résultat du dialogue.
        /// </summary>
        public Object Result
        {
            get { return this.result; }
        }

        /// <summary>
        /// Retourne le nom du dialogue.
        /// </summary>
        public String Name
        {
            get { return this.name; }
        }
    }
}

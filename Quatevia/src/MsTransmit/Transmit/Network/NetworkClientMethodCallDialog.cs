using System;
using System.Collections.Generic;
using System.Reflection;

namespace MsTransmit.Transmit.Network
{
    /// <summary>
    /// Classe de dialogue d'appel d'objet distant par le client
    /// </summary>
    public class NetworkClientMethodCallDialog : NetworkClientDialog
    {
        /// <summary>
        /// Différentes étapes d'un dialogue
        /// </summary>
        public enum NetworkClientMethodCallDialogStep
        {
            Begin,
            WaitMethodValidation,
            WaitParameterValidation,
            WaitReturnValue,
            End,
        }

        // Attributs
        /// <summary>
        /// Etat courant du dialogue
        /// </summary>
        private NetworkClientMethodCallDialogStep state;
        /// <summary>
        /// Description de la méthode appelée
        /// </summary>
        private NetworkMessageMethodHeader methodSignature;
        /// <summary>
        /// Valeur des paramètres de la méthode appelée
        /// </summary>
        private List<NetworkMessageValue> parameters;

        /// <summary>
        /// Zero-based index into parameters of the value most recently sent. It is only meaningful
        /// once the method signature has been accepted.
        /// </summary>
        private int parameterIndex;

        /// <summary>
        /// Constructeur de la classe 
        /// </summary>
        /// <param name="_dispatcher">Dispatcher associé au dialogue</param>
        /// <param name="_connexionId">Id de la connexion associée</param>
        /// <param name="_objectId">Id de l'objet de la méthode appelée</param>
        /// <param name="_methodInfo">Type renvoyé par la méthode</param>
        /// <param name="_parametersValues">Valeur des paramètres de la méthode appelée</param>
        public NetworkClientMethodCallDialog(NetworkClientDispatcher _dispatcher, int _connexionId, int _objectId, MethodInfo _methodInfo, object[] _parametersValues ) : base( _dispatcher, _connexionId ) 
        {
            // Created before anything else so that Count is 0, not a null reference, when no
            // parameter values are given.
            parameters = new List<NetworkMessageValue>();
            name = Messages.Dispatcher.NetworkClientDialogMethodCallName;
            
            // Création de la description de la méthode appelée
            methodSignature = new NetworkMessageMethodHeader(_objectId, _methodInfo);

            // Création des valeurs des paramètres de la méthode appelée
            if( _parametersValues != null )
            {
                // Parameter values are wrapped in the same order as the method signature, because
                // the server validates them by position.
                for (int i = 0; i < _parametersValues.Length; i++)
                {
                    parameters.Add(new NetworkMessageValue(_parametersValues[i])); 
                }
            }
        }

        /// <summary>
        /// Démarrage du dialogue : on envoi le message de validation de dialogue client serveur, appel de méthode étant 1
        /// </summary>
        public override void Begin()
        {
            // State must be reset before base.Begin() and before the send, so that a reply
            // arriving early is handled as the dialog-start answer.
            state = NetworkClientMethodCallDialogStep.Begin;
            base.Begin();

            // 1 is the dialog type code for a method call. The server uses it to pick the matching
            // dialog.
            this.Send(new NetworkMessageDialogBegin(Constants.DialogTypes.MethodCall));
        }

        /// <summary>
        /// Réception de données sur le dialogue client serveur
        /// </summary>
        /// <param name="_message">Message reçue sur le réseau</param>
        public override void Receive(NetworkMessage _message)
        {
            base.Receive(_message);

            switch (state)
            {
                case NetworkClientMethodCallDialogStep.Begin:
                    if (_message is NetworkMessageValue)
                    {
                        // The server's answer to the dialog start is true to accept. Any other
                        // value aborts the dialog.
                        if ((_message as NetworkMessageValue).Value.Equals(true))
                        {
                            state = NetworkClientMethodCallDialogStep.WaitMethodValidation;
                            // On vient d'envoyer le message de validation du dialogue donc on envois l'appel de méthode
                            this.Send(methodSignature);
                        }
                        else
                        {
                            this.Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherDialogRefused, this.GetType().Name)), true);
                        }
                    }
                    else
                    {
                        this.Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherBadMessageType, this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
                    }
                    break;

                case NetworkClientMethodCallDialogStep.WaitMethodValidation:

                    if (_message is NetworkMessageValue)
                    {
                        if ((_message as NetworkMessageValue).Value.Equals(true))
                        {
                            // The parameter count decides the next state. The server sends no
                            // acknowledgement for the last parameter; its next reply is the return
                            // value.
                            if (parameters.Count == 0)
                            {
                                state = NetworkClientMethodCallDialogStep.WaitReturnValue;
                            }
                            else if (parameters.Count == 1)
                            {
                                // With a single parameter, that one value is the last, so the
                                // dialog waits for the return value straight away.
                                this.parameterIndex = 0;
                                state = NetworkClientMethodCallDialogStep.WaitReturnValue;
                                this.Send(parameters[0]);
                            }
                            else
                            {
                                this.parameterIndex = 0;
                                state = NetworkClientMethodCallDialogStep.WaitParameterValidation;
                                this.Send(parameters[0]);
                            }
                        }
                        else
                        {
                            Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherBadMethodHeader, methodSignature.MethodName)), true);
                        }
                    }
                    else
                    {
                        this.Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherBadMessageType, this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
                    }

                    break;

                case NetworkClientMethodCallDialogStep.WaitParameterValidation:

                    if (_message is NetworkMessageValue)
                    {
                        if ((_message as NetworkMessageValue).Value.Equals(true))
                        {
                            // Example with 3 parameters. p0 is sent first. The first ack gives
                            // index 1, and 1 < 2, so p1 is sent. The next ack gives index 2, and 2
                            // >= 2, so the state switches to WaitReturnValue before p2 is sent.
                            parameterIndex++;

                            if (parameterIndex >= parameters.Count-1)
                            {
                                state = NetworkClientMethodCallDialogStep.WaitReturnValue;
                            }

                            this.Send(parameters[parameterIndex]);
                        }
                        else
                        {
                            // parameterIndex still points to the value the server refused, because
                            // the increment happens only after an ack.
                            Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherBadMethodParameter, parameterIndex, methodSignature.MethodName)), true);
                        }
                    }
                    else
                    {
                        this.Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherBadMessageType, this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
                    }

                    break;

                case NetworkClientMethodCallDialogStep.WaitReturnValue:
                    if (_message is NetworkMessageValue)
                    {
                        // Any value received in this state is taken as the method result and ends
                        // the dialog, whatever its type.
                        End((_message as NetworkMessageValue).Value, true);
                    }
                    else
                    {
                        Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherBadMessageType, GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
                    }

                    break;
            }
        }
    }

}

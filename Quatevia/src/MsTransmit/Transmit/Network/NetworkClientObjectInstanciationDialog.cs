/*
 * Drives, on the client side, the request-and-reply exchange that asks the server to create an
 * object. The constructor prepares a type description and one value message per constructor
 * argument. Begin resets the step and sends the dialog start request, and each server reply passed
 * to Receive moves the step forward and sends the next item. The exchange runs until the server
 * returns either an instance result or an exception.
 * NetworkClientDispatcher.InstanciateServerObject opens this dialog, polls its State while it is
 * Begun, and then returns its Result.
 */
using System;
using System.Collections.Generic;

namespace MsTransmit.Transmit.Network
{
    /// <summary>
    /// Classe du dialogue d'instanciation d'objet
    /// </summary>
    public class NetworkClientObjectInstanciationDialog : NetworkClientDialog
    {
        /// <summary>
        /// Différentes étapes d'un dialogue
        /// </summary>
        public enum NetworkClientObjectInstanciationDialogStep
        {
            /// <summary>
            /// Waiting for the server to accept the start of the dialog.
            /// </summary>
            Begin,
            /// <summary>
            /// Waiting for the server to accept the type description and the argument types.
            /// </summary>
            WaitTypeValidation,
            /// <summary>
            /// Waiting for the server to validate each argument except the last one.
            /// </summary>
            WaitParameterValidation,
            /// <summary>
            /// The next reply is the instance or an exception, not a validation.
            /// </summary>
            WaitInstanciationResult,
            End,
        }

        /// <summary>
        /// Etat courant du dialogue
        /// </summary>
        private NetworkClientObjectInstanciationDialogStep state;
        /// <summary>
        /// Description du type à instancier
        /// </summary>
        private NetworkMessageObjectInstanciation objectInstanciation;
        /// <summary>
        /// Valeur des arguments du constructeur
        /// </summary>
        private List<NetworkMessageValue> parameters;

        /// <summary>
        /// Zero-based index of the argument sent most recently; refusal messages report this index.
        /// </summary>
        private int parameterIndex;

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        /// <param name="_dispatcher">Dispatcher associé au dialogue</param>
        /// <param name="_connexionId">Id de la connexion associée</param>
        /// <param name="_typeName">Nom du type à instancier</param>
        /// <param name="_argsTypes">Types des arguments du constructeur</param>
        /// <param name="_argsValues">Valeur des arguments du constructeur</param>
        public NetworkClientObjectInstanciationDialog(NetworkClientDispatcher _dispatcher, int _connexionId, string _typeName, Type[] _argsTypes, object[] _argsValues ) : base( _dispatcher, _connexionId ) 
        {
            // The list is created even when _argsValues is null, so Count is 0 and the exchange
            // goes straight from type validation to the instance result.
            parameters = new List<NetworkMessageValue>();

            // Informations sur le dialogue
            name = Messages.Dispatcher.NetworkClientDialogObjectInstanciationName;
            
            // Création de la description du type à instancier
            objectInstanciation = new NetworkMessageObjectInstanciation(_typeName, _argsTypes);

            // Création des valeurs des paramètres du constructeur
            if (_argsValues != null)
            {
                // Arguments are wrapped in order, one value message each, so the server can
                // validate them one at a time while the types travel in objectInstanciation.
                for (int i = 0; i < _argsValues.Length; i++)
                {
                    parameters.Add(new NetworkMessageValue(_argsValues[i])); 
                }
            }
        }

        /// <summary>
        /// Démarrage du dialogue : on envoi le message de validation de dialogue client serveur, instanciation d'objet étant 2
        /// </summary>
        public override void Begin()
        {
            // The step is reset before anything is sent, so the server's first reply is read as
            // its answer to the dialog start.
            state = NetworkClientObjectInstanciationDialogStep.Begin;
            base.Begin();

            // The start message carries the instanciation dialog type, which tells the server
            // which exchange follows.
            Send(new NetworkMessageDialogBegin(Constants.DialogTypes.ObjetInstanciation));
        }

        /// <summary>
        /// Réception de données sur le dialogue client serveur
        /// </summary>
        /// <param name="_message">Message reçue sur le réseau</param>
        public override void Receive(NetworkMessage _message)
        {
            // The base class sees every message before this step machine handles it.
            base.Receive(_message);

            switch (state)
            {
                // Only a NetworkMessageValue equal to true lets the exchange go on; false aborts
                // with a refusal, and any other message type aborts with a bad-type error.
                case NetworkClientObjectInstanciationDialogStep.Begin:
                    if (_message is NetworkMessageValue)
                    {
                        if ((_message as NetworkMessageValue).Value.Equals(true))
                        {
                            // The step is advanced before sending, so that the reply to the type
                            // description is matched against WaitTypeValidation.
                            state = NetworkClientObjectInstanciationDialogStep.WaitTypeValidation;
                            // On vient d'envoyer le message de validation du dialogue d'instanciation d'objet donc on envois le type à instancier
                            Send(objectInstanciation);
                        }
                        else
                        {
                            Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherDialogRefused, GetType().Name)), true);
                        }
                    }
                    else
                    {
                        Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherBadMessageType, GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
                    }
                    break;

                case NetworkClientObjectInstanciationDialogStep.WaitTypeValidation:

                    if (_message is NetworkMessageValue)
                    {
                        if ((_message as NetworkMessageValue).Value.Equals(true))
                        {
                            // The argument count chooses the next step: with none, nothing more is
                            // sent and the result is awaited; with one, it is sent and the result
                            // is awaited at once; with more, validations are awaited.
                            if (parameters.Count == 0)
                            {
                                state = NetworkClientObjectInstanciationDialogStep.WaitInstanciationResult;
                            }
                            else if (parameters.Count == 1)
                            {
                                // With one argument the server answers the argument directly with
                                // the result, so no parameter validation step occurs.
                                state = NetworkClientObjectInstanciationDialogStep.WaitInstanciationResult;
                                this.parameterIndex = 0;
                                Send(parameters[0]);
                            }
                            else
                            {
                                this.parameterIndex = 0;
                                state = NetworkClientObjectInstanciationDialogStep.WaitParameterValidation;
                                Send(parameters[0]);
                            }
                        }
                        else
                        {
                            // A false reply means that the server will not create this type.
                            Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherUninstanciableType, objectInstanciation.TypeName)), true);
                        }
                    }
                    else
                    {
                        Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherBadMessageType, GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
                    }

                    break;

                case NetworkClientObjectInstanciationDialogStep.WaitParameterValidation:
                    if (_message is NetworkMessageValue)
                    {
                        if ((_message as NetworkMessageValue).Value.Equals(true))
                        {
                            // Example with 3 arguments: after the first true reply, the index
                            // becomes 1 and 1 >= 2 fails, so p1 is sent; after the next, the index
                            // becomes 2 and 2 >= 2 holds, so the step turns to the result and p2
                            // is sent.
                            this.parameterIndex++;

                            // Once the index reaches the last argument, the server's answer to
                            // that argument is the instance result, so its validation is never
                            // awaited.
                            if (parameterIndex >= parameters.Count-1)
                            {
                                state = NetworkClientObjectInstanciationDialogStep.WaitInstanciationResult;
                            }

                            this.Send(this.parameters[this.parameterIndex]);
                        }
                        else
                        {
                            // parameterIndex is still the refused argument here, since it is only
                            // incremented on a true reply.
                            Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherBadConstructorParameter, this.parameterIndex, this.objectInstanciation.TypeName)), true);
                        }
                    }
                    else
                    {
                        Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherBadMessageType, GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
                    }

                    break;

                case NetworkClientObjectInstanciationDialogStep.WaitInstanciationResult:
                    if (_message is NetworkMessageValue)
                    {
                        // The server reports a failed construction by returning an Exception as
                        // the value, and it is passed on unchanged to Abort.
                        if ((_message as NetworkMessageValue).Value is Exception)
                        {
                            Abort((_message as NetworkMessageValue).Value as Exception, true);
                        }
                        else
                        {
                            // End receives the returned value, which ends the polling loop in
                            // InstanciateServerObject.
                            End((_message as NetworkMessageValue).Value, true);
                        }
                    }
                    else
                    {
                        // A message that is not a value in this step aborts the dialog instead of
                        // being taken as a result.
                        Abort(new DispatcherException(string.Format(Messages.Dispatcher.DispatcherBadMessageType, GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
                    }

                    break;
            }
        }
    }
}

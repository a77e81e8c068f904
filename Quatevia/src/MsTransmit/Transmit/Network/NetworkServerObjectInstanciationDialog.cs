using System;
using System.Collections.Generic;
using System.Linq;

namespace MsTransmit.Transmit.Network
{
    public class NetworkServerObjectInstanciationDialog : NetworkServerDialog
    {
        public enum NetworkServerObjectInstanciationStep
        {
            Begin = 0,
            WaitObjectType = 1,
            WaitParametersValues = 2,
            WaitEnding = 3
        }


        // le pas courant du dialogue client/serveur
        private NetworkServerObjectInstanciationStep step;
        // le message contenant le type d'objet a instancier, recu du client
        private NetworkMessageObjectInstanciation message;
        // les valeurs des parametres du constructeur de l'objet recuent par le serveur
        private List<object> parametersValues;
        // le numero du parametre courant
        private int parameterNumber;

        /// <summary>
        /// Initialise une nouvelle instance de NetworkServerObjectInstanciationDialog
        /// </summary>
        /// <param name="_dispatcher">le serveur associe a cette instance de dialogue</param>
        /// <param name="_connexionId">le numero de connexion avec le client</param>
        public NetworkServerObjectInstanciationDialog(NetworkServerDispatcher _dispatcher, int _connexionId) : base(_dispatcher, _connexionId) { this.parametersValues = new List<object>(); this.name = "<dlg. créat. objet>"; }

        /// <summary>
        /// Prépare le dialogue avec le client
        /// </summary>
        public override void Begin()
        {
            base.Begin();
            this.step = NetworkServerObjectInstanciationStep.WaitObjectType;
        }

        /// <summary>
        /// Reçoit un message de type NetworkMessageObjectInstanciation avec le nom de type d'objet à instancier, ou bien un message de type NetworkMessageValue indiquant la valeur d'un paramètre du constructeur
        /// </summary>
        /// <param name="_message">le message recu du client</param>
        public override void Receive(NetworkMessage _message)
        {
            base.Receive(_message);
            switch ( this.step )
            {
                case NetworkServerObjectInstanciationStep.WaitObjectType:
                    if ( _message is NetworkMessageObjectInstanciation )
                    {
                        this.message = _message as NetworkMessageObjectInstanciation;

                        System.Reflection.ConstructorInfo cInfo = null;
                        try
                        {
                            cInfo = this.ServerDispatcher.FindConstructor(this.message);
                        }
                        catch ( DispatcherException _e )
                        {
                            this.Abort(_e, true);
                        }

                        if ( cInfo == null )
                        {
                            this.Abort(new DispatcherException(string.Format("Impossible de trouver le cosntructeur avec {0} paramètre(s) de l'objet de type '{1}'", this.message.ConstructorParametersTypes.ParametersCount, this.message.TypeName)), true);
                            return;
                        }

                        if ( this.message.ConstructorParametersTypes.ParametersCount == 0 )
                        {
                            this.step = NetworkServerObjectInstanciationStep.WaitEnding;
                            this.Send(new NetworkMessageValue(true));
                            this.InstanciateObject();
                        }
                        else
                        {
                            this.step = NetworkServerObjectInstanciationStep.WaitParametersValues;
                            this.parameterNumber = 0;
                            this.Send(new NetworkMessageValue(true));
                        }
                    }
                    else this.Abort(new DispatcherException(string.Format("Dans un objet '{0}', une message de type '{1}' est attendu, or il s'agit d'un '{2}", this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
                    break;
                case NetworkServerObjectInstanciationStep.WaitParametersValues:
                    if ( _message is NetworkMessageValue )
                    {
                        object value = (_message as NetworkMessageValue).Value;
                        if ( value == null || value.GetType().Equals(this.message.ConstructorParametersTypes.ParameterType(this.parameterNumber)) )
                        {
                            this.parametersValues.Add(value);
                            this.parameterNumber++;
                            if ( this.parameterNumber >= this.message.ConstructorParametersTypes.ParametersCount ) 
                                this.InstanciateObject();
                            else this.Send(new NetworkMessageValue(true));
                        }
                        else this.Abort(new DispatcherException(string.Format("Le paramètre {0} du constructeur n'est pas du type attendu '{1}'", this.parameterNumber, this.message.ConstructorParametersTypes.ParameterType(this.parameterNumber))), true);
                    }
                    else this.Abort(new DispatcherException(string.Format("Dans un objet '{0}', une message de type '{1}' est attendu, or il s'agit d'un '{2}", this.GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
                    break;
            }
        }

        /// <summary>
        /// Instancie l'objet côté serveur et l'envoie au client
        /// </summary>
        private void InstanciateObject()
        {
            try
            {
                object obj = this.ServerDispatcher.InstanciateObject(this.ConnectionId, this.message, this.parametersValues.ToArray());
                this.Send(new NetworkMessageValue(obj));

                this.step = NetworkServerObjectInstanciationStep.WaitEnding;
            }
            catch ( Exception _e )
            {
                this.Abort(_e, true);
            }
        }
    }
}

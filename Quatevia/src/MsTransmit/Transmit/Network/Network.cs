/*
 * Plain TCP server and client listeners built on NetworkListener, plus the serializable message
 * types they exchange. The server binds an IPv4 socket, starts accepting, then loops over its
 * connections until a close is requested, admitting each peer by its IP string unless all clients
 * are allowed. The client runs the same loop without accepting, and Connect waits for each new
 * connection to be authorized, to drop, or to time out. NetworkMessage keeps an ordered list of
 * named fields; subclasses seed defaults in CreateFields, which every base constructor calls, and
 * expose typed properties that look fields up by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Net;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace MsTransmit.Transmit.Network
{
    /// <summary>
    /// Listener de serveur non sécurisé
    /// </summary>
    public class NetworkServerListener : NetworkListener
    {
        private List<String> allowedClients;
        /// <summary>
        /// Defaults to false, so only addresses listed in allowedClients are admitted until this is
        /// set.
        /// </summary>
        private Boolean allowAllClients;
        protected override void Activate()
        {
            // A new IPEndPoint is built from endPoint; when endPoint is null it falls back to
            // IPAddress.Any on Constants.DefaultPort.
            IPEndPoint localEndPoint = endPoint;
            if (localEndPoint == null) localEndPoint = new IPEndPoint(IPAddress.Any, Constants.DefaultPort);
            else localEndPoint = new IPEndPoint(localEndPoint.Address, localEndPoint.Port);
            // The socket is created for InterNetwork only, so the bound address must be IPv4.
            listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            listener.Bind(localEndPoint);    
        }
        protected override void InternalListen()
        {
            // Cleared on each start so that a value left from an earlier run is not reported
            // again.
            crashException = null;
            try
            {
                try
                {
                    // State goes Connecting, then Listening once Bind has succeeded; a failing
                    // Bind skips Listening and goes straight to Closed in the finally block.
                    ListenerStateChange(NetworkListenerState.Connecting);
                    Activate();
                    ListenerStateChange(NetworkListenerState.Listening);
                    // Met la socket en mode "écoute" - elle peut avoir une queue de "backlog" de 100 entrants "en liste d'attente".
                    // Si un entrant arrive quand on n'arrive pas à traiter ou que la queue est pleine, l'entrant et refusé.
                    // On peut donc mettre 100 (en fonction des besoins et des capacités du pc!)
                    listener.Listen(100);
                    //on accepte les connections
                    listener.BeginAccept(new AsyncCallback(AcceptCallback), listener);
                    // Each pass polls every connection, then runs InternalDisconnect and DoEvents.
                    // Iterating a ToArray copy lets Connections change during the pass without
                    // breaking the enumeration.
                    while (!closingNeeded)
                    {
                        foreach (NetworkConnection connection in Connections.ToArray())
                        {
                            if (connection != null) connection.Listen();
                        }
                        InternalDisconnect();
                        DoEvents();
                    }
                    // Runs DoEvents once more after the close request has been seen, before the
                    // socket is deactivated.
                    DoEvents();
                }
                finally
                {
                    DeActivate();
                    // Resetting the flag lets the listener be started again after it closes; the
                    // finally block also runs when an exception is thrown.
                    closingNeeded = false;
                    ListenerStateChange(NetworkListenerState.Closed);
                }
            } catch(Exception ex)
            {
                // Because the finally block has already run, the state is Closed before the
                // exception is stored and DoEvents is called.
                crashException = ex;
                DoEvents();
            }
        }
        protected override bool ListenerConnectionOpened(NetworkConnection _connection)
        {
            bool result = allowAllClients || (AllowedClients.IndexOf(((IPEndPoint)_connection.Socket.RemoteEndPoint).Address.ToString()) >= 0);
            DoListenerConnectionOpened(_connection, ref result);
            return result;
        }
        /// <summary>
        /// Returns the live list, so callers add or remove admitted addresses directly.
        /// </summary>
        public List<String> AllowedClients
        {
            get { return allowedClients; }
        }
        public Boolean AllowAllClients
        {
            get { return allowAllClients; }
            set { allowAllClients = value; }
        }
        public NetworkServerListener() : base()
        {
            allowedClients = new List<string>();
            // The connection counter starts at 1 for server listeners.
            connectionCounter = 1;
        }
    }

    /// <summary>
    /// Listener de client non sécurisé
    /// </summary>
    public class NetworkClientListener: NetworkListener
    {
        /// <summary>
        /// Same state sequence and loop as the server, but no accept is started and there is no
        /// extra DoEvents after the loop.
        /// </summary>
        protected override void InternalListen()
        {
            crashException = null;
            try
            {
                try
                {
                    ListenerStateChange(NetworkListenerState.Connecting);
                    Activate();
                    ListenerStateChange(NetworkListenerState.Listening);
                    //boucle des events
                    while (!closingNeeded)
                    {
                        foreach (NetworkConnection connection in Connections.ToArray())
                        {
                            if (connection != null) connection.Listen();
                        }
                        InternalDisconnect();
                        DoEvents();
                    }
                }
                finally
                {
                    DeActivate();
                    closingNeeded = false;
                    ListenerStateChange(NetworkListenerState.Closed);
                }
            } catch (Exception ex)
            {
                crashException = ex;
                DoEvents();
            }
        }
        /// <summary>
        /// Méthode de connexion
        /// </summary>
        /// <param name="_ipAddress"></param>
        protected NetworkConnection InternalConnect(string _ipAddress, int _port)
        {
            Socket socket = null;
            NetworkConnection result = null;
            try
            {
                IPAddress ipAddress;
                // Saved so that the finally block can restore the earlier state, for example
                // Listening, instead of leaving the listener in Connecting.
                NetworkListenerState initialState = State;
                try
                {
                    ListenerStateChange(NetworkListenerState.Connecting);
                    // GetHostEntry takes a host name or an address literal. The first IPv4 address
                    // is preferred and the first address of any family is the fallback. An empty
                    // list throws on addresses[0], and the outer catch turns that into a failed
                    // connection.
                    IPAddress[] addresses = Dns.GetHostEntry(_ipAddress).AddressList;
                    ipAddress = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses[0];
                    socket = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    socket.Connect(new IPEndPoint(ipAddress, _port));
                    // Registers the connected socket as a connection. The wait below only reads
                    // its Autorized, Connected and AbortException flags, which other code must
                    // change.
                    result = FindOrAddConnection(socket);
                    DateTime startTime = DateTime.Now;
                    // on attend soit l'autorisation de la connexion pour indiquer que c'est bon
                    // soit indique la fin de la connexion pour indiquer que c'est mauvais d'une façon ou d'une autre
                    bool connectionTimedOut = false;
                    // Polls every 10 ms until the connection is authorized, disconnects or aborts.
                    // The assignment inside the if records whether the Constants.ConnectionTimeOut
                    // limit in seconds ended the wait.
                    while (!result.Autorized && result.Connected && (result.AbortException == null))
                    {
                        Thread.Sleep(10);
                        if (connectionTimedOut = DateTime.Now.Subtract(startTime).TotalSeconds > Constants.ConnectionTimeOut)
                            break;
                    }
                    // The connection is removed from Connections and replaced by a failed entry.
                    // Precedence is the abort exception, then the timeout, then a generic
                    // negotiation failure, which covers a peer that disconnected without
                    // authorizing.
                    if ((result.AbortException != null) || !result.Autorized)
                    {
                        Connections.Remove(result);
                        if (result.AbortException != null) result = AddFailedConnection(_ipAddress, result.AbortException);
                        else if (connectionTimedOut) result = AddFailedConnection(_ipAddress, new NetworkException(String.Format("Timed out while waiting [{0}] to reply to connection.", _ipAddress)));
                        else result = AddFailedConnection(_ipAddress, new NetworkException(String.Format("Unable to negotiate connection to [{0}].", _ipAddress)));
                    }
                }
                finally
                {
                    // Runs before the outer catch, so the state is restored even when DNS lookup
                    // or Connect throws.
                    ListenerStateChange(initialState);
                }
            } catch (Exception ex)
            {
                // DNS, socket and connect errors are wrapped with the target and the original
                // message, and the original exception is kept as the inner exception.
                result = AddFailedConnection(_ipAddress, new NetworkException(String.Format("Unable to connect to [{0}]\r\n{1}.", _ipAddress, ex.Message), ex));
            }
            return result;
        }
        public NetworkConnection Connect(string _ipAdress, int _port)
        {
            // Refuses to connect while the listener is Offline.
            if (state == NetworkListenerState.Offline) throw new NetworkException("Machine is offline!");
            NetworkConnection result = InternalConnect(_ipAdress, _port);
            // Public callers get the failure as a thrown exception, while InternalConnect returns
            // the failed entry.
            if (result.AbortException != null) throw result.AbortException;
            else return result;
        }
        public NetworkConnection Connect(string _ipAdress)
        {
            // Uses Constants.DefaultPort, the same default the server binds to when it has no
            // endPoint.
            return Connect(_ipAdress, Constants.DefaultPort);
        }
    }
    /// <summary>
    /// Champs de la trame
    /// </summary>
    [Serializable]
    public class NetworkMessageField : ISerializable
    {
        private String fieldName;
        private object fieldValue;
        #region ISerializable Members

        /// <summary>
        /// The value is stored as object, so the formatter must be able to serialize its runtime
        /// type.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FieldName", fieldName);
            info.AddValue("FieldValue", fieldValue);
        }
        public NetworkMessageField(SerializationInfo info, StreamingContext context)
        {
            fieldName = String.Empty;
            fieldName = (String)info.GetValue("FieldName", typeof(String));
            fieldValue = info.GetValue("FieldValue", typeof(object));
        }
        #endregion
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="_name">Nom du champs</param>
        /// <param name="_value">Valeur du champs</param>
        public NetworkMessageField(String _name, object _value)
        {
            fieldName = String.Empty;
            fieldName = _name;
            fieldValue = _value;
        }
        /// <summary>
        /// Produces "[name: value]" with nulls written as "null"; for example an ObjectId field
        /// holding 0 gives "[ObjectId: 0]".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('[');
            sb.Append(fieldName == null ? "null" : fieldName);
            sb.Append(": ");
            sb.Append(fieldValue == null ? "null" : fieldValue.ToString());
            sb.Append(']');
            return sb.ToString();
        }
        public String Name
        {
            get { return fieldName; }
            set { fieldName = value; }
        }
        public object Value
        {
            get { return fieldValue; }
            set { fieldValue = value; }
        }
    }
    /// <summary>
    /// Classe représentant une trame de communication
    /// </summary>
    /// <remarks>
    /// <para>Une trame est composée par une liste de champs que l'on récupère via la propriété <see cref="Fields"/>.</para>
    /// </remarks>
    [Serializable]
    public class NetworkMessage : ISerializable
    {
        private List<NetworkMessageField> fields;
        private String messageName;
        private String messageDesc;
        
        #region ISerializable Members
        /// <summary>
        /// Layout is name, description, fieldsCount, then one entry per field keyed "field0" to
        /// "fieldN-1"; for example, two fields give field0 and field1.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("messageName", messageName);
            info.AddValue("messageDesc", messageDesc);
            info.AddValue("fieldsCount", fields.Count);
            Int32 i = 0;
            foreach (NetworkMessageField nmf in fields)
            {
                info.AddValue("field" + i.ToString(), nmf);
                i++;
            }
        }
        public NetworkMessage(SerializationInfo info, StreamingContext context)
        {
            fields = new List<NetworkMessageField>();
            messageName = string.Empty;
            messageDesc = string.Empty;
            messageName = (String)info.GetValue("messageName", typeof(String));
            messageDesc = (String)info.GetValue("messageDesc", typeof(String));
            Int32 nb = (Int32)info.GetValue("fieldsCount", typeof(Int32));
            // Fields are read back in index order, so the restored order matches the serialized
            // one.
            for (Int32 i = 0; i < nb; i++) fields.Add((NetworkMessageField)info.GetValue("field" + i.ToString(), typeof(NetworkMessageField)));
            // Defaults are seeded only when nothing was deserialized, so a subclass's CreateFields
            // does not add duplicates on top of restored fields.
            if (fields.Count == 0) CreateFields();
        }
        #endregion

        /// <summary>
        /// Hook for subclasses to add default fields; the base adds none. It runs inside the base
        /// constructor, before the body of the subclass constructor.
        /// </summary>
        protected virtual void CreateFields()
        {
        }
        /// <summary>
        /// Constructeur standard
        /// </summary>
        public NetworkMessage()
        {
            fields = new List<NetworkMessageField>();
            messageName = string.Empty;
            messageDesc = string.Empty;
            if (fields.Count == 0) CreateFields();
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="_name">Nom de la trame</param>
        /// <param name="_desc">Description de la trame</param>
        public NetworkMessage(String _name, String _desc)
        {
            fields = new List<NetworkMessageField>();
            messageName = string.Empty;
            messageDesc = string.Empty;
            messageName = _name;
            messageDesc = _desc;
            if (fields.Count == 0) CreateFields();
        }

        /// <summary>
        /// Retourne une chaine de caractère "non officielle" représentant le contenu de la trame
        /// </summary>
        /// <returns>chaine de caractère représentant la trame</returns>
        public override string ToString()
        {
            // Writes name<desc> followed by the fields joined with ", ", then the closing
            // character.
            StringBuilder sb = new StringBuilder();
            sb.Append(messageName);
            sb.Append("<");
            sb.Append(messageDesc);
            sb.Append(">");
            Boolean b = false;
            foreach (NetworkMessageField nmf in fields)
            {
                if (b) sb.Append(", ");
                sb.Append(nmf.ToString());
                b = true;
            }
            sb.Append("}");
            return sb.ToString();
        }
        /// <summary>
        /// Retourne la description de la trame
        /// </summary>
        public String MessageDesc
        {
            get { return messageDesc; }
            set { messageDesc = value; }
        }
        /// <summary>
        /// Retourne le nom de la trame
        /// </summary>
        public String MessageName
        {
            get { return messageName; }
            set { messageName = value; }
        }
        public NetworkMessageField FieldByName(String _fieldName)
        {
            // Matching ignores case and surrounding whitespace, so " objectid " finds "ObjectId".
            // Find returns the first match, or null when there is none, and the typed properties
            // then fail when they read Value.
            string name = _fieldName.Trim().ToUpper();
            return Fields.Find(delegate (NetworkMessageField param)
            {
                return param.Name.Trim().ToUpper().Equals(name);
            });
        }
        /// <summary>
        /// Liste des champs de la trame
        /// </summary>
        public List<NetworkMessageField> Fields
        {
            // Returns the live list, so adding to it changes the message and its serialized form.
            get { return fields; }
        }
    }

    #region Classes utilisées pour typer les entêtes de messages passé

    /// <summary>
    /// Describes a remote method by object id, method name, return type and parameter types.
    /// </summary>
    [Serializable]
    public class NetworkMessageMethodHeader: NetworkMessage
    {
        protected override void CreateFields()
        {
            Fields.Add(new NetworkMessageField("ObjectId", 0));
            Fields.Add(new NetworkMessageField("MethodName", String.Empty));
            Fields.Add(new NetworkMessageField("ReturnedType", null));
            Fields.Add(new NetworkMessageField("ParametersTypes", null));
        }
        public NetworkMessageMethodHeader(SerializationInfo info, StreamingContext context) : base(info, context) { }
        /// <summary>
        /// The base constructor has already run CreateFields, so each setter finds its field.
        /// Example: int Foo(string, bool) gives ParametersCount 2, param0 String and param1
        /// Boolean.
        /// </summary>
        public NetworkMessageMethodHeader(Int32 _objectId, System.Reflection.MethodInfo _methodInfo)
        {
            ObjectId = _objectId; MethodName = _methodInfo.Name; ReturnedType = _methodInfo.ReturnType;
            ParametersTypes = new NetworkMessageMethodParametersTypes(Array.ConvertAll(_methodInfo.GetParameters(), p => p.ParameterType));
        }
        public Int32 ObjectId
        {
            // The cast unboxes the stored value, so the field must hold a boxed Int32.
            get { return (Int32)FieldByName("ObjectId").Value; }
            set { FieldByName("ObjectId").Value = value; }
        }
        public String MethodName
        {
            get { return (String)FieldByName("MethodName").Value; }
            set { FieldByName("MethodName").Value = value; }
        }
        public Type ReturnedType
        {
            get { return (Type)FieldByName("ReturnedType").Value; }
            set { FieldByName("ReturnedType").Value = value; }
        }
        public NetworkMessageMethodParametersTypes ParametersTypes
        {
            get { return (NetworkMessageMethodParametersTypes)FieldByName("ParametersTypes").Value; }
            set { FieldByName("ParametersTypes").Value = value; }
        }
    }
    /// <summary>
    /// Holds a parameter count followed by one Type field per parameter, named "param0", "param1"
    /// and so on.
    /// </summary>
    [Serializable]
    public class NetworkMessageMethodParametersTypes : NetworkMessage
    {
        protected override void CreateFields()
        {
            Fields.Add(new NetworkMessageField("ParametersCount", 0));

        }
        public NetworkMessageMethodParametersTypes(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkMessageMethodParametersTypes(Type[] _types)
        {
            // A null array gives a count of 0, so no param fields are added. The count is set
            // first because the loop reads it back as its bound.
            ParametersCount = _types == null ? 0 : _types.Length;
            for (Int32 i = 0; i < ParametersCount; i++) Fields.Add(new NetworkMessageField("param" + i.ToString(), _types[i]));
        }
        public Int32 ParametersCount
        {
            get { return (Int32)FieldByName("ParametersCount").Value; }
            set { FieldByName("ParametersCount").Value = value; }
        }
        public Type ParameterType(Int32 _index)
        {
            // An index with no matching field makes FieldByName return null, which throws on
            // Value.
            return (Type)FieldByName("param" + _index.ToString()).Value;
        }
    }

    /// <summary>
    /// Describes an object to create by type name, with the types of its constructor arguments.
    /// </summary>
    [Serializable]
    public class NetworkMessageObjectInstanciation : NetworkMessage
    {
        protected override void CreateFields()
        {
            Fields.Add(new NetworkMessageField("TypeName", String.Empty));
            Fields.Add(new NetworkMessageField("ConstructorParametersTypes", null));
        }

        public NetworkMessageObjectInstanciation(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkMessageObjectInstanciation(String _typeName, Type[] _argsTypes) { TypeName = _typeName; ConstructorParametersTypes = new NetworkMessageMethodParametersTypes(_argsTypes); }
        public String TypeName
        {
            get { return (String)FieldByName("TypeName").Value; }
            set { FieldByName("TypeName").Value = value; }
        }
        public NetworkMessageMethodParametersTypes ConstructorParametersTypes
        {
            get { return (NetworkMessageMethodParametersTypes)FieldByName("ConstructorParametersTypes").Value; }
            set { FieldByName("ConstructorParametersTypes").Value = value; }
        }
    }
    [Serializable]
    public class NetworkMessageObjectRelease : NetworkMessage
    {
        protected override void CreateFields()
        {
            // Starts as null, so ObjectId must be assigned before it is read; unboxing null to
            // Int32 throws.
            Fields.Add(new NetworkMessageField("ObjectId", null));
        }

        public NetworkMessageObjectRelease(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public Int32 ObjectId
        {
            get { return (Int32)FieldByName("ObjectId").Value; }
            set { FieldByName("ObjectId").Value = value; }
        }
    }

    [Serializable]
    public class NetworkMessageDialogBegin : NetworkMessage
    {
        protected override void CreateFields()
        {
            // Starts as null, like ObjectRelease's ObjectId; the Int32 constructor assigns it.
            Fields.Add(new NetworkMessageField("DialogType", null));

        }
        public NetworkMessageDialogBegin(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public NetworkMessageDialogBegin(Int32 _dialogType) { DialogType = _dialogType; }
        public Int32 DialogType
        {
            get { return (Int32)FieldByName("DialogType").Value; }
            set { FieldByName("DialogType").Value = value; }
        }
        /// <summary>
        /// Appends "&lt;" and a dialog name chosen by code: 1 connection, 2 object instantiation, 3
        /// method call, 4 asynchronous method call, 5 object release, and any other value
        /// UNDEFINED. For example, DialogType 3 adds "&lt;methodCallDialog".
        /// </summary>
        public override string ToString()
        {
            string result = base.ToString() + "<";
            switch (DialogType)
            {
                case 1:
                    result += "connectionDialog";
                    break;
                case 3:
                    result += "methodCallDialog";
                    break;
                case 2:
                    result += "instanciateObjectDialog";
                    break;
                case 5:
                    result += "releaseObjectDialog";
                    break;
                case 4:
                    result += "asyncMethodCallDialog";
                    break;
                default:
                    result += "UNDEFINED";
                    break;
            }
            return result;
        }
    }

    #endregion
}

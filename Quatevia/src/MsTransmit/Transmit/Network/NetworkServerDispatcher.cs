/*
 * Hosts objects for remote clients. A listener receives each request, and this dispatcher turns it
 * into a dialog chosen by its type. The target object, method, property or constructor is then
 * resolved by reflection and invoked. Created objects sit in one shared list, tagged with their
 * connection and a server-wide id, and are released when that connection closes. Name lookups
 * ignore case, and a parameter matches when its declared type is assignable from the type the
 * client sent. An ObjectInstanciated handler may veto, redirect or supply each instantiation, and
 * errors travel as serializable exceptions that record where they were created.
 */
using System;
using System.Net.Sockets;
using System.Reflection;
using System.Collections.Generic;

namespace MsTransmit.Transmit.Network
{
	/// <summary>
	/// Dispatcher pour gérer le côté serveur du transmit-objet-réseau
	/// </summary>
	/// <remarks>Responsabilités pour le transmit :
	/// -           - Ecoute le flux réseau
	/// -           - Généralise la notion de protocole réseau en convertissant ces données sous forme de message
	/// -           - Notifie l'observateur de l'arrivé d'un message réseau
	/// - Req.04.01 - Assure l'aiguillage de message selon leur nature pour une communication bidirectionnelle
	/// -           - Vérifie que la version du module est compatible entre le client et le serveur
	/// - Req.12.07 - Logge les événements réseaux
	/// </remarks>
	public class NetworkServerDispatcher : NetworkDispatcher
	{

		#region Constructeur

		/// <summary>
		/// Creates the empty instance and type lists, then builds the listener and subscribes six
		/// handlers to its events; the handlers other than listener_ConnectionClosed are not
		/// declared in this class and come from NetworkDispatcher.
		/// </summary>
		public NetworkServerDispatcher()
		{
			m_InstanciatedObjects = new List<NetworkServerInstanciatedObject>();
			m_InstanciableType = new List<Type>();

			// The listener field is not declared in this class; ServerListener casts it back to
			// NetworkServerListener to reach the server-only members.
			listener = new NetworkServerListener();
			listener.ListenerStateChanged +=
				new NetworkListenerStateChangedEventHandler(listener_ListenerStateChanged);
			listener.ConnectionStateChanged +=
				new NetworkConnectionStateChangedEventHandler(listener_ConnectionStateChanged);
			listener.ConnectionOpened +=
				new NetworkConnectionOpenedEventHandler(listener_ConnectionOpened);
			listener.ConnectionClosed +=
				new NetworkConnectionClosedEventHandler(listener_ConnectionClosed);
			listener.DataReceived +=
				new NetworkReceptionEventHandler(listener_DataReceived);
			listener.DataSended +=
				new NetworkEmissionEventHandler(listener_DataSended);
		}

		#endregion

		#region API spécifique serveur

		/// <summary>
		/// Maps the dialog type read from an incoming message to the server-side dialog that will
		/// handle it, bound to this dispatcher and the connection; for example MethodCall yields a
		/// NetworkServerMethodCallDialog. Any other value raises a DispatcherException naming the
		/// type.
		/// </summary>
		protected override NetworkDialog CreateDialog(int _connectionId, int _dialogType)
		{
			switch (_dialogType)
			{
				case Constants.DialogTypes.MethodCall:
					return new NetworkServerMethodCallDialog(this, _connectionId);
				case Constants.DialogTypes.ObjetInstanciation:
					return new NetworkServerObjectInstanciationDialog(this, _connectionId);
				case Constants.DialogTypes.ObjectRelease:
					return new NetworkServerObjectReleaseDialog(this, _connectionId);
				case Constants.DialogTypes.PropertyGet:
					return new NetworkServerPropertyGetDialog(this, _connectionId);
				case Constants.DialogTypes.PropertySet:
					return new NetworkServerPropertySetDialog(this, _connectionId);
				default:
					throw new DispatcherException(string.Format("Unknown Dialog type {0}", _dialogType));
			}
		}

		/// <summary>
		/// The base handling runs first, then every object still owned by the closed connection is
		/// released, which raises ObjectReleased and logs each release.
		/// </summary>
		protected override void listener_ConnectionClosed(object sender, NetworkConnectionEventArgs e)
		{
			base.listener_ConnectionClosed (sender, e);

			// FindAll returns a new list, so ReleaseObject can remove entries from
			// InstanciatedObjects while this loop is still enumerating.
			foreach (NetworkServerInstanciatedObject removableObject in
				m_InstanciatedObjects.FindAll(
				delegate(NetworkServerInstanciatedObject objectInList) 
				{
					return objectInList.ConnectionId == e.Connection.Id;
				}))
			{
				ReleaseObject(removableObject.ConnectionId, removableObject.ObjectId);
			}
		}

		/// <summary>
		/// Ajoute le client passé en paramètre aux autorisations d'accès du serveur
		/// </summary>
		/// <param name="_clientIPAdress">Adresse IP du client</param>
		public void AddAllowedClient(string _clientIPAdress)
		{
			// The address goes straight into the listener's AllowedClients collection; the
			// dispatcher keeps no copy of it.
			ServerListener.AllowedClients.Add(_clientIPAdress);
		}

		#endregion

		#region API pour la réflexion

		/// <summary>
		/// Resolves a method on the object named by the header's ObjectId, which must be reachable
		/// from this connection or InstanciatedObjetById throws. Candidates are public instance
		/// methods whose names match; the first one whose return type equals the header's, whose
		/// parameter count matches and whose every parameter accepts the sent type is returned,
		/// else null.
		/// </summary>
		public MethodInfo FindMethod(int _connectionId, NetworkMessageMethodHeader _methodHeader)
		{
			// Reflection basée sur le nom de la méthode
			// Un recherche sur les paramètres n'est pas possible à cause de la dérivation des paramètres
			MemberInfo[] membersInfo = InstanciatedObjetById(_connectionId, _methodHeader.ObjectId).InstanciatedObject.GetType().FindMembers(
				MemberTypes.Method,
				BindingFlags.Instance | BindingFlags.Public,
				delegate(MemberInfo objMemberInfo, object objSearch)
				{
					// Both names are upper-cased, so a request for "getvalue" finds GetValue;
					// every overload passes this filter and is told apart by the checks below.
					return objMemberInfo.Name.ToString().ToUpper().Equals(objSearch.ToString().ToUpper());
				},
				_methodHeader.MethodName);

			if ((membersInfo != null) && (membersInfo.Length > 0))
			{
				foreach (MemberInfo methodInfo in membersInfo)
				{
					MethodInfo method = methodInfo as MethodInfo;
					if (method != null)
					{
						// This is type equality, not assignability: a method declared to return
						// object is not chosen for a header that expects string.
						if (method.ReturnType.Equals(_methodHeader.ReturnedType))
						{
							ParameterInfo[] parametersInfo = method.GetParameters();
							// With zero parameters, the first candidate whose name and return type
							// match is returned without further checks.
							if (parametersInfo.Length == _methodHeader.ParametersTypes.ParametersCount)
							{
								// Cas particulier pour les méthodes sans paramètres
								// Sinon des méthodes surchargées provenant de 2 classes différentes mais sans paramètres
								// des méthodes appartennat a des classes différentes mais sans paramètre peuvent provoquer une erreur d'ambiguité
								if (parametersInfo.Length == 0)
								{
									return method;
								}

								int parameterIndex = 0;
								bool allParametersOK = true;
								foreach (ParameterInfo parameter in parametersInfo)
								{
									// Each declared parameter must accept the client's type at the
									// same position; Foo(object) accepts a header type of string,
									// while Foo(string) rejects a header type of object. The first
									// failing position ends the check for this candidate.
									if (!parameter.ParameterType.IsAssignableFrom(_methodHeader.ParametersTypes.ParameterType(parameterIndex)))
									{
										allParametersOK = false;
										break;
									}
									parameterIndex++;
								}

								if (allParametersOK)
								{
									return method;
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Looks up a registered type, first by full name and then, if the name holds a dot, by
		/// short name alone. Matching is trimmed and ignores case. An empty registry returns null
		/// before the name is read.
		/// </summary>
		public Type FindInstanciableType(string _typeName)
		{
			if (m_InstanciableType.Count > 0)
			{
				// Example: " My.Ns.Widget" becomes "MY.NS.WIDGET" and is compared with each
				// FullName; if nothing matches, "WIDGET" is compared with each Name, so the first
				// registered Widget in any namespace is returned.
				string typeName = _typeName.Trim().ToUpper();
				Type instanciableType = m_InstanciableType.Find(delegate(Type objectInList)
				{
					return objectInList.FullName.ToUpper().Equals(typeName);
				});
				if (instanciableType == null)
				{
					//essayer a nouveau avec le nom seul ( sans namespace )
					int point = typeName.LastIndexOf('.');
					if (point >= 0)
					{
						typeName = typeName.Substring(point + 1);
						instanciableType = m_InstanciableType.Find(delegate(Type objectInList)
						{
							return objectInList.Name.ToUpper().Equals(typeName);
						});
					}
				}

				// Null here means neither pass found a registered type.
				return instanciableType;
			}
			return null;
		}

		/// <summary>
		/// Finds a public constructor of the registered type whose parameters accept the types
		/// described in the message, using the same count-then-assignability rule as FindMethod.
		/// The first fitting one returned by GetConstructors is used; null comes back if the type
		/// is not registered or nothing fits.
		/// </summary>
		public ConstructorInfo FindConstructor(NetworkMessageObjectInstanciation _objectDesc)
		{
			Type instanciableType = FindInstanciableType(_objectDesc.TypeName);

			if (instanciableType != null)
			{
				// Utilisation de GetConstructors au lieu de GetConstructor pour trouver le constructeur correspondant
				// a la liste des paramètres ( permet un choix plus fin parmi un ensemble de constructeurs surchargés )
				ConstructorInfo[] constructors = instanciableType.GetConstructors();
				if ((constructors != null) && (constructors.Length > 0))
				{
					foreach (ConstructorInfo constructor in constructors)
					{
						ParameterInfo[] parametersInfo = constructor.GetParameters();
						// When the message describes zero parameters, a parameterless constructor
						// is returned at once.
						if (parametersInfo.Length == _objectDesc.ConstructorParametersTypes.ParametersCount)
						{
							// Cas particulier pour les constructeurs sans paramètres
							// Sinon des constructeurs surchargés avec paramètres peuvent provoquer une erreur d'ambiguité
							if (parametersInfo.Length == 0)
							{
								return constructor;
							}
							int parameterIndex = 0;
							bool allParametersOk = true;
							foreach (ParameterInfo parameterInfo in parametersInfo)
							{
								if (!parameterInfo.ParameterType.IsAssignableFrom(_objectDesc.ConstructorParametersTypes.ParameterType(parameterIndex)))
								{
									allParametersOk = false;
									break;
								}
								parameterIndex++;
							}

							if (allParametersOk)
							{
								return constructor;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Finds a public instance property on the connection's object by name, ignoring case. It
		/// keeps the first one whose declared type equals the header's property type exactly, so a
		/// base or derived type does not match; otherwise it returns null.
		/// </summary>
		public PropertyInfo FindProperty(
			int _connectionId, int _objectId, NetworkMessagePropertyHeader _propertyHeader)
		{
			MemberInfo[] membersInfo = InstanciatedObjetById(_connectionId, _objectId).InstanciatedObject.GetType().FindMembers(
				MemberTypes.Property,
				BindingFlags.Instance | BindingFlags.Public,
				delegate(MemberInfo objMemberInfo, object objSearch)
				{
					return objMemberInfo.Name.ToString().ToUpper().Equals(objSearch.ToString().ToUpper());
				},
				_propertyHeader.PropertyName);
			if ((membersInfo != null) && (membersInfo.Length > 0))
			{
				foreach (MemberInfo memberInfo in membersInfo)
				{
					PropertyInfo propertyInfo = memberInfo as PropertyInfo;
					if (propertyInfo != null)
					{
						if (propertyInfo.PropertyType.Equals(_propertyHeader.PropertyType))
						{
							return propertyInfo;
						}
					}
				}
			}
			return null;
		}
		#endregion

		#region API pour les opérations

		/// <summary>
		/// Resolves the target object and the method, copies the raw values out of their transport
		/// wrappers in order, and invokes the method. The result is null for a void method, and
		/// exceptions raised inside it arrive wrapped in a TargetInvocationException, as Invoke
		/// does.
		/// </summary>
		public object CallMethod(int _connectionId, NetworkMessageMethodHeader _methodHeader, List<NetworkMessageValue> _parametersValues)
		{
			object objectInstance = InstanciatedObjetById(_connectionId, _methodHeader.ObjectId).InstanciatedObject;
			MethodInfo methodInfo = FindMethod(_connectionId, _methodHeader);
			if (methodInfo == null)
			{
				throw new DispatcherException(
					string.Format(
					"Method {0} not found on object {1}",
					_methodHeader.MethodName,
					_methodHeader.ObjectId));
			}
			object[] parameterValues = new object[_parametersValues.Count];
			ParameterInfo[] parameterInfos = methodInfo.GetParameters();
			// Types are checked again against the resolved method, so a mismatch raises an
			// exception that names the parameter's index and name.
			for (int i = 0; i < _methodHeader.ParametersTypes.ParametersCount; i++)
			{
				if (!parameterInfos[i].ParameterType.IsAssignableFrom(_methodHeader.ParametersTypes.ParameterType(i)))
				{
					throw new DispatcherException(
						string.Format(
						"Method Parameter {0} ({1}) mismatch on {2} for object {3}",
						i,
						parameterInfos[i].Name,
						_methodHeader.MethodName,
						_methodHeader.ObjectId));
				}
				parameterValues[i] = _parametersValues[i].Value;
			}
			return methodInfo.Invoke(objectInstance, parameterValues);
		}

		/// <summary>
		/// Méthode de tout-venant pour récupérer la valeur d'une propriété
		/// </summary>
		public NetworkMessageValue CallPropertyGet(int _connectionId, int _objectId, NetworkMessagePropertyHeader _propertyHeader)
		{
			// Reads the value through reflection and wraps it for transport; a property without a
			// getter raises a DispatcherException instead of returning a value.
			object targetObject = InstanciatedObjetById(_connectionId, _objectId).InstanciatedObject;
			PropertyInfo propertyInfo = FindProperty(_connectionId, _objectId, _propertyHeader);
			if (propertyInfo == null)
			{
				throw new DispatcherException(
					string.Format(
					"Method {0} not found on object {1}",
					_propertyHeader.PropertyName,
					_objectId, targetObject.GetType().Name));
			}
			if (propertyInfo.CanRead)
			{
				return new NetworkMessageValue(propertyInfo.GetValue(targetObject, null));
			}
			throw new DispatcherException(
				string.Format(
				"Property {0} of object {1} is not Readeable",
				_propertyHeader.PropertyName,
				_objectId));
		}

		/// <summary>
		/// Méthode de tout-venant pour fixer la valeur d'une propriété
		/// </summary>
		/// <param name="_propertyValue">La valeur sous un format compatible avec le transport</param>
		public void CallPropertySet(int _connectionId, int _objectId, NetworkMessagePropertyHeader _propertyHeader, NetworkMessageValue _propertyValue)
		{
			// Writes the transported value only after checking that the property type accepts the
			// value's runtime type and that a setter exists; if either check fails, a
			// DispatcherException is raised and the object is left unchanged.
			object targetObject = InstanciatedObjetById(_connectionId, _objectId).InstanciatedObject;
			PropertyInfo propertyInfo = FindProperty(_connectionId, _objectId, _propertyHeader);
			if (propertyInfo == null)
			{
				throw new DispatcherException(
					string.Format(
					"Property {0} ({1}) not found on object {2}",
					_propertyHeader.PropertyName,
					_objectId,
					targetObject.GetType().Name));
			}
			// The check uses the value's runtime type, so an int value fits a property of type int
			// or object but not one of type long.
			if (propertyInfo.PropertyType.IsAssignableFrom(_propertyValue.Value.GetType()))
			{
				if (propertyInfo.CanWrite)
				{
					propertyInfo.SetValue(targetObject, _propertyValue.Value, null);
				}
				else
				{
					throw new DispatcherException(
						string.Format(
						"Property {0} of object {1} is not Readeable",
						_propertyHeader.PropertyName,
						_objectId));
				}
			}
			else
			{
				throw new DispatcherException(
					string.Format(
					"Property {1} ({2}) is not compatible with a value of type {0}",
					_propertyValue.Value.ToString(),
					_propertyHeader.PropertyName,
					_objectId));
			}
		}

		/// <summary>
		/// Instancie l'object décrit et lui allouer un identifiant
		/// </summary>
		/// <param name="_objectInstanciation">Description de l'objet à instancier</param>
		/// <returns>L'identifiant alloué à l'objet</returns>
		public int InstanciateObject(int _connectionId, NetworkMessageObjectInstanciation _objectInstanciation, object[] _constructorArgs)
		{
			// Reflection sur le type suivant les paramètres du constructeur
			Type instanciableType = FindInstanciableType(_objectInstanciation.TypeName);
			object instanciatedObject = null;
		
			// An attached handler decides the outcome. If Allow is false the request is rejected;
			// if it supplies InstanciatedObject, that object is registered as is and the
			// constructor arguments go unused; otherwise its ObjectType replaces the type found by
			// name. Without a handler the registered type is used directly.
			if (ObjectInstanciated != null)
			{
				NetworkObjectInstantiationEventArgs instantiationEventArgs = new NetworkObjectInstantiationEventArgs(listener.ConnectionById(_connectionId), _objectInstanciation.TypeName, instanciableType);
				ObjectInstanciated(this, instantiationEventArgs);
				if (instantiationEventArgs.Allow)
				{
					if (instantiationEventArgs.InstanciatedObject == null)
					{
						instanciableType = instantiationEventArgs.ObjectType;
					}
					else
					{
						instanciatedObject = instantiationEventArgs.InstanciatedObject;
					}
				}
				else
				{
					instanciableType = null;
				}
			}

			// Reached when the type was not found or the handler vetoed. The rejection is logged
			// with the client's address before the exception is thrown, and no id is consumed.
			if ((instanciatedObject == null) && (instanciableType == null))
			{
				listener.AddEventToLog(
					new NetworkEvent(
						NetworkEventType.ObjectInstanciationRejected,
						listener.ConnectionById(_connectionId).RemoteIPAdress,
						"Instanciation Request for : " + _objectInstanciation.TypeName,
						string.Empty
					)
				);
				throw new DispatcherException(string.Format("Can't instanciate object : {0} : type definition not found", _objectInstanciation.TypeName)) ;
			}

			// Allocation des identifiants
			m_ObjectServerSideIdCounter++;

			// Instanciation
			if (instanciatedObject == null)
			{
				// Activator picks the public constructor that fits the runtime types of the
				// arguments; FindConstructor is not consulted here. The counter has already moved,
				// so if creation throws, that id is skipped.
				instanciatedObject = Activator.CreateInstance(instanciableType, _constructorArgs);
			}
			// Ids come from one counter shared by all connections and rise from 1; the entry also
			// records the owning connection for the access checks.
			NetworkServerInstanciatedObject instanciatedServerSideObject =
				new NetworkServerInstanciatedObject(_connectionId, m_ObjectServerSideIdCounter, instanciatedObject);
			InstanciatedObjects.Add(instanciatedServerSideObject);
			listener.AddEventToLog(
				new NetworkEvent(
					NetworkEventType.ObjectInstanciated,
					listener.ConnectionById(_connectionId).RemoteIPAdress,
					"Object Instanciated : " + instanciatedObject.GetType().Name,
					string.Empty
				)
			);
			
			return instanciatedServerSideObject.ObjectId;
		}

		/// <summary>
		/// Libère l'instance de l'objet désigné
		/// </summary>
		/// <param name="_objectRelease">La description de l'objet à libérer</param>
		public void ReleaseObject(int _connectionId, NetworkMessageObjectRelease _objectRelease)
		{
			ReleaseObject(_connectionId, _objectRelease.ObjectId);
		}

		/// <summary>
		/// Libère l'instance de l'objet désigné
		/// </summary>
		/// <param name="_objectId">L'identifiant de l'objet à libérer</param>
		public void ReleaseObject(int _connectionId, int _objectId)
		{
			// Handlers of ObjectReleased see the object while it is still in the list; it is then
			// removed and the release is logged. An unknown or foreign id throws from
			// InstanciatedObjetById before any of this.
			NetworkServerInstanciatedObject objectToRelease = InstanciatedObjetById(_connectionId, _objectId);
			if (objectToRelease != null)
			{
				if (ObjectReleased != null)
				{
					NetworkObjectReleaseEventArgs releaseEventArgs = new NetworkObjectReleaseEventArgs(listener.ConnectionById(_connectionId), objectToRelease.InstanciatedObject);
					ObjectReleased(this, releaseEventArgs);
				}
				InstanciatedObjects.Remove(objectToRelease);
				listener.AddEventToLog(
					new NetworkEvent(
						NetworkEventType.ObjectReleased,
						listener.ConnectionById(_connectionId).RemoteIPAdress,
						"Object Released : " + objectToRelease.InstanciatedObject.GetType().Name,
						string.Empty
					)
				);
			}
		}

		#endregion

		#region Assesseurs spécifiques serveur

		/// <summary>
		/// Retourne l'objet instancié depuis l'id
		/// </summary>
		public NetworkServerInstanciatedObject InstanciatedObjetById(int _connectionId, int _objectId)
		{
			// Objects are found by id alone, and the connection id then serves as an ownership
			// check. An object registered with connection id 0 is reachable from every connection,
			// and any other owner mismatch raises an access error. An unknown id raises a
			// not-found error, so this never returns null.
			NetworkServerInstanciatedObject instanciatedObject =
				InstanciatedObjects.Find(delegate(NetworkServerInstanciatedObject objectInList) { return objectInList.ObjectId == _objectId; });

			if (instanciatedObject != null)
			{
				if ((instanciatedObject.ConnectionId != 0) && (instanciatedObject.ConnectionId != _connectionId))
				{
					throw new DispatcherException(string.Format("Can't access to Object : Id={0} : connection failed", _objectId));
				}
				return instanciatedObject;
			}
			throw new DispatcherException(string.Format("Can't find Instanciated Object : Id={0} : not found", _objectId));
		}

		/// <summary>
		/// Retourne l'ensemble des objets instanciés
		/// </summary>
		public List<NetworkServerInstanciatedObject> InstanciatedObjects
		{
			get
			{
				return m_InstanciatedObjects;
			}
		}

		/// <summary>
		/// Retourne l'ensemble des objets instanciable
		/// </summary>
		public List<Type> InstanciableType
		{
			get
			{
				return m_InstanciableType;
			}
		}

		#endregion

		#region Accesseurs

		public NetworkServerListener ServerListener
		{
			get
			{
				// Null if listener is not a NetworkServerListener; the constructor of this class
				// assigns one.
				return listener as NetworkServerListener;
			}
		}


		#endregion

		#region Assesseurs

		/// <summary>
		/// Passes straight through to the listener; the dispatcher holds no state of its own for
		/// this setting.
		/// </summary>
		public bool AllowAllClients
		{
			get
			{
				return ServerListener.AllowAllClients;
			}
			set
			{
				ServerListener.AllowAllClients = value;
			}
		}

		#endregion

		#region Gestion des évènements

		/// <summary>
		/// Raised by InstanciateObject before any object is created; handlers change the outcome
		/// through the event arguments.
		/// </summary>
		public event NetworkObjectInstanciationEventHandler ObjectInstanciated;
		/// <summary>
		/// Raised by ReleaseObject, including the releases that follow a connection closing.
		/// </summary>
		public event NetworkObjectReleaseEventHandler ObjectReleased;

		#endregion

		#region Attributs

		private List<NetworkServerInstanciatedObject> m_InstanciatedObjects;
		/// <summary>
		/// Last object id handed out; it starts at 0, so the first object gets 1.
		/// </summary>
		private int m_ObjectServerSideIdCounter;

		/// <summary>
		/// Types that clients may create by name; nothing in this class adds to it, so callers fill
		/// it through InstanciableType.
		/// </summary>
		private List<Type> m_InstanciableType;

		#endregion

	}

	#region Exceptions

	/// <summary>
	/// Exception utilisateur transportable au client
	/// </summary>
	[Serializable]
	public class UserException : Exception
	{
		#region Constructeurs

		/// <summary>
		/// The deserialization constructor sets Location to Unknown without reading the stack, and
		/// this class writes no location into serialized data, so a rebuilt exception reports
		/// Unknown.
		/// </summary>
		public UserException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			this.m_Location = UserExceptionLocation.Unknown;
		}

		/// <summary>
		/// The location comes from the stack at construction time, not from the place where the
		/// exception is later thrown.
		/// </summary>
		public UserException(string _message)
			: base(_message)
		{
			this.m_Location = UserExceptionLocation.Unknown;
			GetStackTrace();
		}

		public UserException(
			string _message
			, Exception _innerException
		)
			: base(_message, _innerException)
		{
			this.m_Location = UserExceptionLocation.Unknown;
			GetStackTrace();
		}
		#endregion

		#region Méthodes

		/// <summary>
		/// Walks the current call stack outward from this method and takes the first frame whose
		/// declaring type name starts with "server" or "client", ignoring case; if neither appears,
		/// Location stays Unknown.
		/// </summary>
		private void GetStackTrace()
		{
			System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
			System.Diagnostics.StackFrame[] frames = stackTrace.GetFrames();
			foreach (System.Diagnostics.StackFrame frame in frames)
			{
				MethodBase methodBase = frame.GetMethod();
				// This is only a prefix test: a type named ServerHost gives Server, but
				// NetworkServerDispatcher does not, because its name starts with "network".
				if (methodBase.DeclaringType.Name.ToLower().StartsWith("server"))
				{
					this.m_Location = UserExceptionLocation.Server;
					break;
				}
				if (methodBase.DeclaringType.Name.ToLower().StartsWith("client"))
				{
					this.m_Location = UserExceptionLocation.Client;
					break;
				}
			}
			return;
		}
		#endregion

		#region Accesseurs

		/// <summary>
		/// Where the exception was created: Server, Client or Unknown.
		/// </summary>
		public UserExceptionLocation Location
		{
			get
			{
				return m_Location;
			}
		}
		#endregion

		#region Attributs

		private UserExceptionLocation m_Location;
		#endregion

	}

	/// <summary>
	/// Exception réseau
	/// </summary>
	[Serializable]
	public class NetworkException : UserException
	{
		#region Constructeurs

		/// <summary>
		/// Adds no state; each constructor forwards to UserException, so Location is set the same
		/// way.
		/// </summary>
		public NetworkException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public NetworkException(string _message)
			: base(_message)
		{
		}

		public NetworkException(
			string _message
			, Exception _innerException
		)
			: base(_message, _innerException)
		{
		}
		#endregion
	}

	/// <summary>
	/// DispatcherException : Erreur de mauvaise utilisation des Dispatcher
	/// </summary>
	[Serializable]
	public class DispatcherException : UserException
	{
		#region Constructeurs

		/// <summary>
		/// Raised throughout the dispatcher for unknown dialog types, missing members, type
		/// mismatches and access errors; its constructors only forward to UserException.
		/// </summary>
		public DispatcherException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public DispatcherException(string _message)
			: base(_message)
		{
		}

		public DispatcherException(
			string _message
			, Exception _innerException
		)
			: base(_message, _innerException)
		{
		}
		#endregion
	}

	/// <summary>
	/// Communication entre serveur et clients
	/// </summary>
	[Serializable]
	public class BasketException : UserException
	{
		#region Constructeurs

		/// <summary>
		/// Forwards to UserException without adding state; nothing in this file throws it.
		/// </summary>
		public BasketException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public BasketException(string _message)
			: base(_message)
		{
		}

		public BasketException(
			string _message
			, Exception _innerException
		)
			: base(_message, _innerException)
		{
		}
		#endregion
	}

	#endregion

}

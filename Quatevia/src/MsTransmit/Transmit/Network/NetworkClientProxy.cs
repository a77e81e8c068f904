namespace MsTransmit.Transmit.Network
{
    using System;
    using System.Diagnostics;
    using System.Net.Sockets;
    using System.Reflection;

    /// <summary>
    /// This class represents an instance of an object remotly created.
    /// Method calls on this object will be transparently redirected to the remote object.
    /// To call methods or properties deriving from this class use directly "CallMethod",
    /// "SetProperty" or "GetProperty".
    /// </summary>
    public class NetworkClientProxy
    {
        private int connectionId;
        private int objectId;
        private NetworkClientDispatcher dispatcher;
        private Object localObject;

        /// <summary>
        /// Object constructor.
        /// </summary>
        /// <param name="_dispatcher">Dispatcher used to communicate with the server.</param>
        /// <param name="_connectionId">The place in the network where to instanciate the object.</param>
        /// <param name="_objectId">The object instance identifier.</param>
        public NetworkClientProxy(NetworkClientDispatcher _dispatcher, int _connectionId, int _objectId)
        {
            this.connectionId = _connectionId;
            this.dispatcher = _dispatcher;
            this.objectId = _objectId;
            this.localObject = null;
        }

        /// <summary>
        /// Remote object constructor.
        /// </summary>
        /// <param name="_dispatcher">Dispatcher used to communicate with the server.</param>
        /// <param name="_connectionId">The place in the network where to instanciate the object.</param>
        /// <param name="_remoteTypeName">The name of the object type to remotly instanciate.</param>
        /// <param name="_argsType">The construction arguments types (can be null).</param>
        /// <param name="_argsValues">The construction arguments values (can be null).</param>
        public NetworkClientProxy(NetworkClientDispatcher _dispatcher, int _connectionId, String _remoteTypeName, Type[] _argsType, Object[] _argsValues)
        {
            this.connectionId = _connectionId;
            this.dispatcher = _dispatcher;
            this.localObject = null;
            // The object id is assigned only after the server answers. While instantiation runs,
            // the proxy still has its default id of 0.
            this.objectId = this.DoRemoteInstanciation(_remoteTypeName, _argsType, _argsValues);
        }

        /// <summary>
        /// Local object constructor.
        /// </summary>
        /// <param name="_localObject">The localObject to redirect method calls to.</param>
        public NetworkClientProxy(Object _localObject)
        {
            // Zero ids and a null dispatcher keep CallMethod off the remote path, which requires
            // all three to be set and positive, so calls go to the local object.
            this.connectionId = 0;
            this.objectId = 0;
            this.dispatcher = null;
            this.localObject = _localObject;
        }

        /// <summary>
        /// Creates the remote object instance.
        /// </summary>
        /// <param name="_typeName">Typename of the object to instanciate.</param>
        /// <param name="_argsType">Constructor arguments types.</param>
        /// <param name="_argsValues">Constructor arguments values.</param>
        /// <returns>The instance identifier on the server side.</returns>
        protected int DoRemoteInstanciation(String _typeName, Type[] _argsType, Object[] _argsValues)
        {
            // Remote creation needs a dispatcher, a positive connection id and a non-empty type
            // name. Argument types and values must both be null or both be non-null with equal
            // lengths. For example, 2 types with 2 values passes, but 2 types with 1 value throws
            // before anything is sent.
            if ((this.dispatcher == null) || (this.connectionId <= 0) || (_typeName == null) || (String.Empty.Equals(_typeName)) || ((_argsType == null) && (_argsValues != null)) || ((_argsType != null) && (_argsValues == null)) || ((_argsType != null) && (_argsValues != null) && (_argsType.Length != _argsValues.Length)))
            {
                throw new DispatcherException(String.Format("Erreur lors de l'instanciation du type {0} : une erreur est survenue sur les paramètre d'instanciation. La création d'instance sur le serveur distant a échoué.", _typeName));
            }
            // The server answer goes through HandleMethodCallResult expecting an int. An Exception
            // returned by the dispatcher is rethrown here, so the constructor fails instead of
            // storing an id.
            return (int)this.HandleMethodCallResult(this.dispatcher.InstanciateServerObject(this.connectionId, _typeName, _argsType, _argsValues), typeof(int));
        }

        /// <summary>
        /// Calls the current remote object method.
        /// </summary>
        /// <param name="_parametersValues">The parameter values.</param>
        /// <returns>The method result.</returns>
        protected Object CallCurrentMethod(Object[] _parametersValues)
        {
            // Level 1 makes CallMethod resolve the method that called CallCurrentMethod, whose
            // identity is then forwarded.
            return this.CallMethod(1, _parametersValues);
        }

        /// <summary>
        /// Calls on arbitrary level in the call stack.
        /// The methods (and properties) called will be executed on the object specified by ObjectId.
        /// </summary>
        /// <param name="_callStackLevel">The stack level to get the method info.</param>
        /// <param name="_parametersValues">The parameter values.</param>
        /// <returns>The method result.</returns>
        protected Object CallMethod(int _callStackLevel, Object[] _parametersValues)
        {
            StackTrace _stackTrace = new StackTrace();
            StackFrame[] _stackFrames = _stackTrace.GetFrames();
            // The increment skips CallMethod's own frame. For example, with Foo calling
            // CallCurrentMethod calling CallMethod(1), the frames are [CallMethod,
            // CallCurrentMethod, Foo], and level 2 selects Foo.
            _callStackLevel++;
            if ((_callStackLevel >= 0) && (_callStackLevel < _stackFrames.Length))
            {
                MethodBase _methodBase = _stackFrames[_callStackLevel].GetMethod();
                MethodInfo _methodInfo = _methodBase as MethodInfo;
                // A proxy with neither a complete remote binding nor a local object cannot route
                // the call.
                if ((this.dispatcher == null) || (this.connectionId <= 0) || (this.objectId <= 0))
                {
                    if (this.localObject == null)
                    {
                        throw new DispatcherException(String.Format("Unable to call method {0} that is not remote and not local.", _methodInfo.Name));
                    }
                }
                // The remote binding takes precedence whenever it is complete, even if a local
                // object is also set.
                if ((this.dispatcher != null) && (this.connectionId > 0) && (this.objectId > 0))
                {
                    try
                    {
                        return this.dispatcher.CallServerMethod(this.connectionId, this.objectId, _methodInfo, _parametersValues);
                    }
                    catch (Exception _ex)
                    {
                        // Failures are returned as values, not thrown. Callers are expected to
                        // pass the result to HandleMethodCallResult to get the exception rethrown.
                        return _ex;
                    }
                }
                else
                {
                    // The local method is matched by name only, not by parameter types. An
                    // overloaded name makes GetMethod throw AmbiguousMatchException.
                    _methodInfo = this.localObject.GetType().GetMethod(_methodBase.Name);
                    if (_methodInfo == null)
                    {
                        throw new DispatcherException(String.Format("Local method {0} ({1}) not found for redirection.", _methodBase.Name, _methodBase.MemberType));
                    }
                    try
                    {
                        // Reflection wraps exceptions raised by the target in
                        // TargetInvocationException, and that wrapper is what gets returned.
                        return _methodInfo.Invoke(this.localObject, _parametersValues);
                    }
                    catch (Exception _ex)
                    {
                        return _ex;
                    }
                }
            }
            else
            {
                throw new DispatcherException(String.Format("Wrong call stack level {0}.", _callStackLevel));
            }
        }

        /// <summary>
        /// Calls a method on a type whith remote instance.
        /// </summary>
        /// <param name="_type">The type containing the method to call remotly.</param>
        /// <param name="_methodName">The name of the method to call remotly.</param>
        /// <returns>The result of the remote method call.</returns>
        protected Object CallMethod(Type _type, String _methodName)
        {
            return null;
        }

        /// <summary>
        /// Sets the current property value.
        /// </summary>
        /// <param name="_value">The value passed to the remote property set method.</param>
        protected void SetCurrentProperty(Object _value)
        {
        }

        /// <summary>
        /// Sets the specified in type property value.
        /// </summary>
        /// <param name="_type">The type from which to call the property method.</param>
        /// <param name="_propertyName">The name of the property to set.</param>
        /// <param name="_value">The value passed to the remote property set method.</param>
        protected void SetProperty(Type _type, String _propertyName, Object _value)
        {
        }

        /// <summary>
        /// Gets the current property value.
        /// </summary>
        /// <returns>The object returned by the remote "get" property method.</returns>
        protected Object GetCurrentProperty()
        {
            return null;
        }

        /// <summary>
        /// Gets a property value from a type.
        /// </summary>
        /// <param name="_type">The type from which to call the property method.</param>
        /// <param name="_propertyName">The name of the property.</param>
        /// <returns>The value set on the remote property set method.</returns>
        protected Object GetProperty(Type _type, String _propertyName)
        {
            return null;
        }

        /// <summary>
        /// Checks the method result and extracts an exception if the result is one.
        /// </summary>
        /// <param name="_callResult">The result of a method call.</param>
        /// <param name="_expectedType">The expected type or null if none specified.</param>
        /// <returns>The method result or throws the exception handled by the call result.</returns>
        protected Object HandleMethodCallResult(Object _callResult, Type _expectedType)
        {
            // The exception check comes first, so a returned exception is never type-checked and
            // always propagates.
            if (_callResult is Exception)
            {
                throw (_callResult as Exception);
            }
            // With no expected type, or a null result, the value passes unchecked.
            if ((_expectedType == null) || (_callResult == null))
            {
                return _callResult;
            }
            Type _resultType = _callResult.GetType();
            // IsAssignableFrom accepts derived types and interface implementations as well as the
            // exact expected type.
            if (_expectedType.IsAssignableFrom(_resultType))
            {
                return _callResult;
            }
            throw new Exception(String.Format("Attention : l'appel à la méthode distante a renvoyé un objet de type {0} au lieu de l'attendu de type {1}.", _resultType.Name, _expectedType.Name));
        }

        /// <summary>
        /// Gets or sets the connection identifier.
        /// </summary>
        public int ConnectionId
        {
            get { return this.connectionId; }
            set { this.connectionId = value; }
        }

        /// <summary>
        /// Gets or sets the remote object identifier.
        /// </summary>
        public int ObjectId
        {
            get { return this.objectId; }
            set { this.objectId = value; }
        }

        /// <summary>
        /// Gets or sets the network dispatcher this proxy is using.
        /// </summary>
        public NetworkClientDispatcher Dispatcher
        {
            get { return this.dispatcher; }
            set { this.dispatcher = value; }
        }

        /// <summary>
        /// Gets or sets the local object.
        /// </summary>
        public Object LocalObject
        {
            get { return this.localObject; }
            set { this.localObject = value; }
        }
    }
}

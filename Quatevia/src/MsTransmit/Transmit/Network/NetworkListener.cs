using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Runtime.CompilerServices;

namespace MsTransmit.Transmit.Network{
	/// <summary>
	/// Base class of a TCP listener handling incoming network connections.
	/// </summary>
	public abstract class NetworkListener : System.IDisposable {
		#region Protected members
		/// <summary>
		/// Connection Identificator (auto incremental)
		/// </summary>
		protected int connectionCounter;

		/// <summary>
		/// List of connections opened by listener (opened and closed)
		/// </summary>
		protected List<NetworkConnection> connections;

		/// <summary>
		/// TCP Socket handling listening
		/// </summary>
		protected Socket listener;

		/// <summary>
		/// local listening EndPoint
		/// </summary>
		protected IPEndPoint endPoint;

		/// <summary>
		/// Current listener state
		/// </summary>
		protected NetworkListenerState state;

		/// <summary>
		/// Controled termination flag
		/// </summary>
		protected bool closingNeeded;

		/// <summary>
		/// Listening thread
		/// </summary>
		protected Thread listeningThread;

		/// <summary>
		/// DeActivate listener runing
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void DeActivate() {
			if (State == NetworkListenerState.Closed) {
				return;
			}

			if (Connections.Count > 0) {
				List<NetworkConnection> temporaryList = Connections.GetRange(0, Connections.Count);

				int i = 0;
				while (temporaryList.Count > i) {
					try {
						CloseConnection(temporaryList[i]);
						temporaryList.RemoveAt(i);
					}
					catch {
						i++;
					}
				}

				temporaryList.Clear();

				Connections.Clear();
			}

			if (listener != null) {
				listener.Close();
				listener = null;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void Activate() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void InternalListen() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void InternalDisconnect() {
		}
		#endregion

		#region Socket Callbacks

		/// <summary>
		/// For each incoming socket connection create a Network Connection
		/// register all Connection events on Network Listener object events
		/// </summary>
		/// <param name="ar">Async Call Result object</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void AcceptCallback(IAsyncResult ar) {
			if (State == NetworkListenerState.Listening) {
				Socket listener = (Socket)ar.AsyncState;
				try {
					Socket cnxSocket = listener.EndAccept(ar);

					// crée la connexion et enregistre sa liste de connexions
					NetworkConnection cnx = FindOrAddConnection(cnxSocket);
					if (ListenerConnectionOpened(cnx)) {
						cnx.Send(new NetworkMessageConnectionAutorization());
					}
					else {
						NetworkMessageConnectionAbort msgCnxAbort = new NetworkMessageConnectionAbort(
							new NetworkException(String.Format("Connection on IP address {0} is not allowed.", cnx.RemoteIPAdress))
						);
						cnx.Send(new NetworkPacket(msgCnxAbort));
						CloseConnection(cnx);
						Connections.Remove(cnx);
					}
				}
				catch (Exception) {
				}
				try {
					listener.BeginAccept(new AsyncCallback(AcceptCallback), listener);
				}
				catch (Exception) {
				}
			}
		}

		/// <summary>
		/// Find the Network Connection of a socket or create it
		/// and register all Connection events on Network Listener object events
		/// </summary>
		/// <param name="cnxSocket">Connection socket</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected NetworkConnection FindOrAddConnection(Socket cnxSocket) {
			NetworkConnection cnx;

			foreach (NetworkConnection connection in Connections) {
				if (connection.Socket == cnxSocket) {
					return connection;
				}
			}

			cnxSocket.ReceiveBufferSize = 262144;
			cnx = new NetworkConnection(connectionCounter++, cnxSocket);
			Connections.Add(cnx);

			// register all connection events
			// on network transmit/receipt, state change and connection closed
			cnx.DataReceived += new NetworkReceptionEventHandler(ConnectionNetworkReceived);
			cnx.DataSended += new NetworkEmissionEventHandler(ConnectionNetworkSended);
			cnx.StateChanged += new NetworkConnectionStateChangedEventHandler(ConnectionNetworkStateChanged);
			cnx.Closed += new NetworkConnectionClosedEventHandler(ConnectionNetworkClosed);

			return cnx;
		}

		/// <summary>
		/// Dispatch connection state change to Network Listener object subscribers
		/// </summary>
		/// <param name="c">NetworkConnection raising the event</param>
		/// <param name="arg">NetworkConnectionEventhandler with connection state change information</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ConnectionNetworkStateChanged(object c, NetworkConnectionEventArgs arg) {
			if (ConnectionStateChanged != null) {
				ConnectionStateChanged(this, arg);
			}
		}

		/// <summary>
		/// Fire and log a send data event 
		/// </summary>
		/// <param name="c">NetworkConnection raising the event</param>
		/// <param name="arg">NetworkConnectionEventhandler with sended data</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ConnectionNetworkSended(object c, NetworkDataSendedEventArgs arg) {
			// Add a Send data Event
			AddEventToLog(new NetworkEvent(NetworkEventType.DataSent, arg.Connection.RemoteIPAdress, arg.SendedData, String.Empty));

			// Dispatch DataSended event to Network Listener object subscribers
			if (DataSended != null) {
				DataSended(this, arg);
			}
		}

		/// <summary>
		/// Dispatch closed event to Network Listener object subscribers
		/// fire a ConnectionClosed event
		/// </summary>
		/// <param name="c">NetworkConnection raising the event</param>
		/// <param name="arg">NetworkConnectionEventhandler with connection closed information</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ConnectionNetworkClosed(object c, NetworkConnectionEventArgs arg) {
			// Be sure to not fire the same event twice
			if (closedConnections.IndexOf(arg.Connection.Id) < 0) {
				closedConnections.Add(arg.Connection.Id);

				// Delete uploaded files on connection close
				if (DeleteUploadedFiles) {
					foreach (string filePath in arg.Connection.UploadedFiles) {
						try {
							if (File.Exists(filePath)) {
								File.Delete(filePath);

								Directory.Delete(Path.GetDirectoryName(filePath), true);
							}
						}
						catch {
						}
					}
				}

				if (Connections.IndexOf(arg.Connection) >= 0) {
					ListenerConnectionClosed(arg.Connection);
				}
			}
		}

		/// <summary>
		/// Dispatch data received to Network Listener object subscribers
		/// fire a DataReceived event
		/// </summary>
		/// <param name="c">NetworkConnection raising the event</param>
		/// <param name="arg">NetworkConnectionEventhandler with received data</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ConnectionNetworkReceived(object c, NetworkDataReceivedEventArgs arg) {
			// Add a Receive data Event
			AddEventToLog(new NetworkEvent(NetworkEventType.DataReceived, arg.Connection.RemoteIPAdress, arg.ReceivedData, String.Empty));

			// Dispatch DataReceived event to Network Listener object subscribers
			if (DataReceived != null) {
				DataReceived(this, arg);
			}
		}
		#endregion

		#region Public members
		/// <summary>
		/// Add a failed connection attempt that raised an exception in Connections List
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected NetworkConnection AddFailedConnection(string _address, Exception _exception) {
			NetworkConnection connection = new NetworkConnection(connectionCounter++, _address, _exception);
			Connections.Add(connection);

			return connection;
		}

		/// <summary>
		/// Listener state change
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void ListenerStateChange(NetworkListenerState _state) {
			// fire triggered event
			DoListenerStateChange(_state);
		}

		/// <summary>
		/// Listener state change
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void DoListenerStateChange(NetworkListenerState _state) {
			if (state != _state) {
				try {
					if (_state == NetworkListenerState.Listening) {
						AddEventToLog(new NetworkEvent(NetworkEventType.ListenerOpened
							, String.Empty
							, endPoint == null ? String.Empty : "Listening on : " + endPoint.ToString()
							, String.Empty
						));
					}
					else if (_state == NetworkListenerState.Closed) {
						AddEventToLog(new NetworkEvent(NetworkEventType.ListenerClosed
							, String.Empty
							, String.Empty
							, String.Empty
						));
					}
				}
				catch {
				}

				state = _state;
				if (ListenerStateChanged != null) {
					ListenerStateChanged(this, new NetworkListenerEventArgs(this));
				}
			}
		}

		/// <summary>
		/// About to close a connection in server
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void ListenerConnectionClosed(NetworkConnection _connection) {
			// fire triggered event
			DoListenerConnectionClosed(_connection);
		}

		/// <summary>
		/// About to close a connection in server
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void DoListenerConnectionClosed(NetworkConnection _connection) {
			// Dispatch ConnectionClosed event to Network Listener object subscribers
			if (ConnectionClosed != null) {
				ConnectionClosed(this, new NetworkConnectionEventArgs(_connection));
			}

			AddEventToLog(new NetworkEvent(NetworkEventType.ConnectionClosed
				, _connection.RemoteIPAdress
				, "Connection #" + _connection.Id.ToString()
				, String.Empty
			));
		}

		/// <summary>
		/// New incoming connection in server
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual bool ListenerConnectionOpened(NetworkConnection _connection) {
			bool acceptConnection = true;

			// fire triggered event
			DoListenerConnectionOpened(_connection, ref acceptConnection);

			return acceptConnection;
		}

		/// <summary>
		/// New incoming connection in server
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void DoListenerConnectionOpened(NetworkConnection _connection, ref bool _acceptConnection) {
			if (ConnectionOpened != null) {
				NetworkConnectionOpenedEventArgs connectionOpenedArgs = new NetworkConnectionOpenedEventArgs(_connection, _acceptConnection);
				ConnectionOpened(this, connectionOpenedArgs);
				_acceptConnection = connectionOpenedArgs.AcceptConnection;
			}
			else {
				_acceptConnection = true;
			}

			// Add an incoming connection Event
			if (_acceptConnection) {
				AddEventToLog(new NetworkEvent(NetworkEventType.ConnectionOpened
					, _connection.RemoteIPAdress
					, "Connection #" + _connection.Id.ToString()
					, String.Empty
				));
			}
			else {
				AddEventToLog(new NetworkEvent(NetworkEventType.ConnectionRejected
					, _connection.RemoteIPAdress
					, _connection.RemoteIPAdress + " not authorized."
					, String.Empty
		));
			}
		}

		/// <summary>
		/// Start to listen (on local address) for incoming requests
		/// </summary>
		/// <exception cref="NetworkException">raised when socket cannot be opened (ApplicationException)</exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Listen() {
			if (listeningThread == null) {
				closingNeeded = false;
				listeningThread = new Thread(new ThreadStart(InternalListen));
				listeningThread.Name = "NetServerThread";
				listeningThread.Priority = ThreadPriority.Normal;
				listeningThread.IsBackground = false;
				listeningThread.Start();

				long timeOutOnOpenedTicks = 100000000;
				DateTime initWaitingDate = DateTime.Now;

				bool timeoutOnConnection = false;
				while (State != NetworkListenerState.Listening && !(timeoutOnConnection = DateTime.Now.Ticks - initWaitingDate.Ticks > timeOutOnOpenedTicks) && CrashException == null) {
				}
				DoEvents();

				if (CrashException != null) {
					throw CrashException;
				}

				if (timeoutOnConnection) {
					Close();
					throw new NetworkException("Connection establishment timeout reached.");
				}
			}
		}

		/// <summary>
		/// Send data to client
		/// </summary>
		/// <exception cref="NetworkException">throw when Listener is closed.</exception>
		/// <param name="_connectionId">ID of established connection</param>
		/// <param name="_dataToSend">Object to send (needs to be serializable)</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Send(int _connectionId, ISerializable _dataToSend) {
			if (state == NetworkListenerState.Closed) {
				// Throw exception
				throw new NetworkException("Network Listener closed.");
			}

			NetworkConnection sendCnx = ConnectionById(_connectionId);
			if (sendCnx == null) {
				throw new NetworkException(String.Format("Connection #{0} does not exist.", _connectionId));
			}

			sendCnx.Send(_dataToSend);
		}

		/// <summary>
		/// Close listener socket and wait for all connections end
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool Close() {
			if (State == NetworkListenerState.Closed) {
				return true;
			}

			ListenerStateChange(NetworkListenerState.Closing);
			int waitIndx;
			foreach (NetworkConnection connection in Connections) {
				if (connection.State != NetworkConnectionState.Closed) {
					CloseConnection(connection);
				}
			}
			closingNeeded = true;

			for (waitIndx = 500; closingNeeded && waitIndx > 0; waitIndx--) {
				Thread.Sleep(10);
				Thread.SpinWait(10);
			}
			closingNeeded = false;

			// Kill Listening thread
			if (listeningThread != null && listeningThread.IsAlive) {
				listeningThread.Abort();
			}

			listeningThread = null;

			return true;
		}

		/// <summary>
		/// Add an event in EventLog and raise EventLog.EventAdded event
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddEventToLog(NetworkEvent _event) {
			if (eventLog != null && _event != null) {
				eventLog.AddEvent(_event);
			}
		}

		/// <summary>
		/// Close connection by it's id
		/// </summary>
		/// <param name="_connectionId">connection id</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CloseConnection(int _connectionId) {
			NetworkConnection cnx = ConnectionById(_connectionId);
			if (cnx != null) {
				CloseConnection(cnx);
			}
		}

		/// <summary>
		/// Close a connection
		/// </summary>
		/// <param name="_connection">connection</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CloseConnection(NetworkConnection _connection) {
			if (_connection != null && closedConnections.IndexOf(_connection.Id) < 0) {
				(_connection).Close();
			}
		}

		/// <summary>
		/// Give a chance to another thread to handle processor
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DoEvents() {
			Thread.Sleep(1);
		}

		/// <summary>
		/// Get connection by connection id
		/// </summary>
		/// <param name="_connectionId">connection id</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkConnection ConnectionById(int _connectionId) {
			return Connections.Find(delegate(NetworkConnection c)
			{
				return c.Id.Equals(_connectionId);
			}
			);
		}

		/// <summary>
		/// Get connection by IP address
		/// </summary>
		/// <param name="_address">IP address</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkConnection ConnectionByAddress(string _address) {
			return Connections.Find(delegate(NetworkConnection c)
			{
				return c.RemoteIPAdress.Equals(_address);
			}
			);
		}
		#endregion

		#region Public accessors and Private members

		/// <summary>
		/// Current listener state
		/// </summary>
		/// <value>NetworkListenerState</value>
		public NetworkListenerState State {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return state; }
		}

		/// <summary>
		/// Listening local end point
		/// </summary>
		/// <value>IPEndPoint</value>
		public IPEndPoint EndPoint {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return endPoint; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				DeActivate();
				endPoint = value;
			}
		}

		/// <summary>
		/// NetworkCOnnection Pool
		/// </summary>
		/// <value>List&lt;NetworkConnection&gt;</value>
		public List<NetworkConnection> Connections {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return connections; }
		}

		public bool DeleteUploadedFiles {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return deleteUploadedFiles; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { deleteUploadedFiles = value; }
		}

		#region Event, Log and Exceptions accessors
		/// <summary>
		/// Gets the listener associated Event Log.  Use this object to register for all 
		/// Event Work events. Only serializable events are sent across the network.
		/// </summary>
		/// <value>NetworkEventLog</value>
		public NetworkEventLog EventLog {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return eventLog; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { eventLog = value; }
		}

		/// <summary>
		/// Test if listening thread raised exception during startup
		/// </summary>
		/// <value>Exception</value>
		public Exception CrashException {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return crashException; }
		}

		/// <summary>
		/// Test if at least one connection is not closed
		/// </summary>
		/// <value>bool</value>
		public bool HasOpenedConnections {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return Connections.Find(delegate(NetworkConnection c)
				{
					return c.State != NetworkConnectionState.Closed;
				}
				) != null;
			}
		}
		#endregion
		#endregion

		#region NetworkListener event

		/// <summary>
		/// Network Data Receipt event
		/// </summary>
		public event NetworkReceptionEventHandler DataReceived;

		/// <summary>
		/// Network Data Sent event
		/// </summary>
		public event NetworkEmissionEventHandler DataSended;

		/// <summary>
		/// Network Connection state change event
		/// </summary>
		public event NetworkConnectionStateChangedEventHandler ConnectionStateChanged;

		/// <summary>
		/// Network Listener state change event
		/// </summary>
		public event NetworkListenerStateChangedEventHandler ListenerStateChanged;

		/// <summary>
		/// Network Connection open event
		/// </summary>
		public event NetworkConnectionOpenedEventHandler ConnectionOpened;

		/// <summary>
		/// Network Connection close event
		/// </summary>
		public event NetworkConnectionClosedEventHandler ConnectionClosed;
		#endregion

		#region NetworkListener constructor/Dispose
		/// <summary>
		/// Close network listening and get ready to dispose
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose() {
			Close();
		}

		/// <summary>
		/// Initialize new instance of NtworkListener
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected NetworkListener() {
			connectionCounter = 1;
			connections = new List<NetworkConnection>();
			deleteUploadedFiles = true;
			closedConnections = new List<int>();
		}
		#endregion

		/// <summary>
		/// Auto delete uploaded file on connection close
		/// </summary>
		private bool deleteUploadedFiles;

		/// <summary>
		/// Event Log
		/// </summary>
		private NetworkEventLog eventLog;

		List<int> closedConnections;

		/// <summary>
		/// crash of listening thread Exception on listening interruption
		/// </summary>
		protected Exception crashException;
	}
}

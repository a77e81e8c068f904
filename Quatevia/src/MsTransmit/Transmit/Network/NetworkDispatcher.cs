/*
 * Manages dialogs over the connections of a NetworkListener, which a subclass must assign to the
 * protected field. Each connection can have at most one Begun dialog. Incoming data goes to
 * DataReceived subscribers first. If they leave it unhandled, a dialog-begin message opens a
 * dialog through the abstract CreateDialog factory and a bool reply is sent. End, abort and
 * exception messages finish that connection's dialog, and other NetworkMessage objects go to its
 * Receive. The listener_ handlers re-raise listener events, mostly with the dispatcher as sender.
 * Close stops the listener, aborts begun dialogs and empties the dialog list.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


using StringTable;

namespace MsTransmit.Transmit.Network
{
    /// <summary>
    /// Encapsulates dialog management over the network
    /// </summary>
	public abstract class NetworkDispatcher : IDisposable
	{
		public const int AllConnections = 0;

		/// <summary>
		/// Never assigned in this class, so a subclass must set it before Listen, Send, OpenDialog,
		/// Close or the forwarding properties are used.
		/// </summary>
		protected NetworkListener listener;

		/// <summary>
		/// Dialogs are only removed by Close; ended or aborted ones stay here with a non-Begun
		/// state.
		/// </summary>
		private List<NetworkDialog> dialogs;
		/// <summary>
		/// Only stored and returned in this class.
		/// </summary>
		private bool freeClosedDialogs;

		public event NetworkReceptionEventHandler DataReceived;
		public event NetworkListenerStateChangedEventHandler ListenerStateChanged;
		public event NetworkConnectionOpenedEventHandler ConnectionOpened;
		public event NetworkConnectionClosedEventHandler ConnectionClosed;
		public event NetworkEmissionEventHandler DataSended;
		public event NetworkConnectionStateChangedEventHandler ConnectionStateChanged;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkDispatcher()
		{
			dialogs = new List<NetworkDialog>();
		}

		/// <summary>
		/// Called by OpenDialog(int, int) after its checks; the result is added to the list and
		/// begun.
		/// </summary>
		protected abstract NetworkDialog CreateDialog(int _connectionId, int _dialogType);

		#region private methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void listener_DataReceived(object sender, NetworkDataReceivedEventArgs e)
		{
			// Subscribers get the first chance; setting Handled stops all dispatcher processing of
			// the data.
			if (DataReceived != null)
			{
				DataReceived(sender, e);

				if (e.Handled == true)
				{
					return;
				}
			}

			// Looked up before any branch so the catch block can tell whether to abort a dialog or
			// just log.
			NetworkDialog t_OpenedDialog = OpenedDialogByConnectionId(e.Connection.Id);
			e.Handled = true;

			try
			{
				// An exception carried in a value message aborts the connection's dialog; with no
				// dialog it is left unhandled.
				if ((e.ReceivedData is NetworkMessageValue && (e.ReceivedData as NetworkMessageValue).Value is Exception) == true)
				{
					if (t_OpenedDialog != null)
					{
						NetworkMessageValue t_DialogError = (e.ReceivedData as NetworkMessageValue);

						t_OpenedDialog.Abort((Exception)t_DialogError.Value, true);
					}
					else
					{
						e.Handled = false;
					}
				}
				else if (e.ReceivedData is NetworkMessageDialogBegin)
				{
					NetworkDialog t_Dialog = OpenDialog(e.Connection.Id, (e.ReceivedData as NetworkMessageDialogBegin).DialogType);

					// Replies with a NetworkMessageValue holding whether OpenDialog returned a
					// dialog.
					listener.Send(e.Connection.Id, new NetworkMessageValue(t_Dialog != null));
				}
				else if (t_OpenedDialog == null && !(e.ReceivedData is NetworkMessageDialogEnd || e.ReceivedData is NetworkMessageDialogAbort))
				{
					Send(e.Connection.Id, new NetworkMessageValue(new DispatcherException(string.Format("Connection {0} is not beginning a dialog", e.Connection.Id))));
				}
				else if (t_OpenedDialog == null)
				{
					// End or abort with no begun dialog is simply left unhandled.
					e.Handled = false;
				}
				else if (e.ReceivedData is NetworkMessageDialogEnd)
				{
					t_OpenedDialog.End((e.ReceivedData as NetworkMessageDialogEnd).DialogResult, false);
				}
				else if (e.ReceivedData is NetworkMessageDialogAbort)
				{
					t_OpenedDialog.Abort((e.ReceivedData as NetworkMessageDialogAbort).DialogException, false);
				}
				else if (e.ReceivedData is NetworkMessage)
				{
					t_OpenedDialog.Receive(e.ReceivedData as NetworkMessage);
				}
				else
				{
					// Data that is not a NetworkMessage gets an error reply and is left unhandled.
					Send(e.Connection.Id, new NetworkMessageValue(new DispatcherException(string.Format("Data type '{0}' received must be a '{1}'", e.ReceivedData.GetType().FullName, typeof(NetworkMessage).FullName))));

					e.Handled = false;
				}
			}
			catch (Exception t_Exception)
			{
				DispatcherException t_ListenerException = new DispatcherException(string.Format("{0}.listener_DataReceived :\r\n {1}", this.GetType().Name, t_Exception.Message), t_Exception);

				// Without a dialog the failure is logged on the listener; with one, the dialog is
				// aborted with the wrapped exception.
				if (t_OpenedDialog == null)
				{
					listener.AddEventToLog(new NetworkEvent(NetworkEventType.Exception, e.Connection.RemoteIPAdress, t_Exception, string.Empty));

					// laisse l'open dialog renvoyer des exceptions.
					e.Handled = false;
				}
				else
				{
					t_OpenedDialog.Abort(t_ListenerException, true);
				}
			}
		}

		/// <summary>
		/// Handles the closing of a connection
		/// </summary>
		/// <param name="sender">The object where the event handler is attached</param>
		/// <param name="e">The closed connection arguments</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void listener_ConnectionClosed(object sender, NetworkConnectionEventArgs e)
		{
			// The dialog is aborted before ConnectionClosed is raised, so subscribers already see
			// it aborted.
			NetworkDialog t_Dialog = OpenedDialogByConnectionId(e.Connection.Id);

			if (t_Dialog != null)
			{
				t_Dialog.Abort(new DispatcherException(string.Format("Connection {0} closed unexpectedly", e.Connection.Id)), true);
			}

			if (ConnectionClosed != null)
			{
				ConnectionClosed(this, e);
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void listener_ConnectionOpened(object sender, NetworkConnectionOpenedEventArgs e)
		{
			if (ConnectionOpened != null)
			{
				ConnectionOpened(this, e);
			}
		}

		/// <summary>
		/// Handles the listener state change event
		/// </summary>
		/// <param name="sender">the listener object</param>
		/// <param name="e">arguments</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void listener_ListenerStateChanged(object sender, NetworkListenerEventArgs e)
		{
			if (ListenerStateChanged != null)
			{
				ListenerStateChanged(this, e);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void listener_DataSended(object sender, NetworkDataSendedEventArgs e)
		{
			if (DataSended != null)
			{
				DataSended(this, e);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void listener_ConnectionStateChanged(object sender, NetworkConnectionEventArgs e)
		{
			if (ConnectionStateChanged != null)
			{
				ConnectionStateChanged(this, e);
			}
		}

		#endregion

		#region public methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Listen()
		{
			// Passing null keeps whatever endpoint the listener already has.
			Listen(null, 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Listen(string _ipAddress, int _port)
		{
			// Restarting first calls Close, which also aborts every begun dialog.
			if (listener.State != NetworkListenerState.Closed)
			{
				Close();
			}

			if (_ipAddress != null && _ipAddress.Length > 0)
			{
				// The name is resolved through DNS and the first address is used. A port of 0
				// falls back to 3358, e.g. Listen("host", 0) listens on port 3358.
				IPAddress t_Address = Dns.GetHostEntry(_ipAddress).AddressList[0];

				listener.EndPoint = new IPEndPoint(t_Address, _port == 0 ? 3358 : _port);
			}

			listener.Listen();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Send(int _connexionId, NetworkMessage _message)
		{
			// When the listener is Closed the message is dropped without error.
			if (listener.State != NetworkListenerState.Closed)
			{
				listener.Send(_connexionId, _message);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkDialog OpenDialog(int _connectionId, int _dialogType)
		{
			// Throws if the connection is unknown or Closed, so no dialog is created for it.
			NetworkConnection t_Connection = listener.ConnectionById(_connectionId);

			if (t_Connection == null)
			{
				throw new DispatcherException(string.Format(StringLookup.Lookup(52970), _connectionId));
			}

			if (t_Connection.State == NetworkConnectionState.Closed)
			{
				throw new DispatcherException(string.Format(StringLookup.Lookup(53184), _connectionId));
			}

			// Any dialog already begun on this connection is aborted first, keeping at most one
			// begun dialog per connection.
			NetworkDialog t_OpenedDialog = dialogs.Find(d => d.ConnectionId.Equals(_connectionId) && d.State == NetworkDialogState.Begun);

			if (t_OpenedDialog != null)
			{
				t_OpenedDialog.Abort(new DispatcherException(string.Format(StringLookup.Lookup(53394), t_OpenedDialog.ConnectionId)), true);
			}

			return OpenDialog(CreateDialog(_connectionId, _dialogType));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkDialog OpenDialog(NetworkDialog _dialog)
		{
			// Unlike the other overload, this adds and begins the dialog without checking the
			// connection or aborting an existing dialog.
			dialogs.Add(_dialog);
			_dialog.Begin();

			return _dialog;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CloseDialog(int _connectionId)
		{
			// Aborts rather than ends the dialog; does nothing if none is begun.
			NetworkDialog t_Dialog = dialogs.Find(d => d.ConnectionId.Equals(_connectionId) && d.State == NetworkDialogState.Begun);

			if (t_Dialog != null)
			{
				t_Dialog.Abort(new DispatcherException(StringLookup.Lookup(53648)), true);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Close()
		{
			listener.Close();

			// Iterates a copy, so changes to the list during an abort do not invalidate the loop.
			foreach (NetworkDialog t_Dialog in dialogs.ToArray())
			{
				if (t_Dialog.State == NetworkDialogState.Begun)
				{
					t_Dialog.Abort(new DispatcherException(StringLookup.Lookup(53648)), true);
				}
			}

			dialogs.Clear();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkDialog OpenedDialogByConnectionId(int _connectionId)
		{
			// Returns the first begun dialog for the id, or null when there is none.
			return dialogs.Find(d => d.ConnectionId.Equals(_connectionId) && d.State == NetworkDialogState.Begun);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DoEvents()
		{
			listener.DoEvents();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			// Disposing is the same as Close.
			Close();
		}
		#endregion

		#region properties
		/// <summary>
		/// Returns the live list, so callers see and can change the dispatcher's own entries.
		/// </summary>
		public List<NetworkDialog> Dialogs
		{
			get { return dialogs; }
		}

		public bool FreeClosedDialogs
		{
			get { return freeClosedDialogs; }
			set { freeClosedDialogs = value; }
		}

		/// <summary>
		/// Read straight from the listener, so it fails if no listener has been assigned.
		/// </summary>
		public NetworkListenerState State
		{
			get { return listener.State; }
		}

		public Exception CrashException
		{
			get { return listener.CrashException; }
		}

		public NetworkListener Listener
		{
			get { return listener; }
		}
		#endregion
	}
}

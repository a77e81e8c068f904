/*
 * Runs the server side of a remote method call as a step-driven exchange on one connection. Begin
 * makes the dialog wait for a NetworkMessageMethodHeader, which ServerDispatcher resolves to a
 * MethodInfo. Parameter values then arrive one per NetworkMessageValue. The header and every value
 * except the last are answered with a true value; the reply to the last value is the method's
 * return value, produced by MakeCall through the dispatcher. An unexpected message, a parameter of
 * the wrong type, a missing method or a thrown exception aborts the dialog.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using StringTable;

namespace MsTransmit.Transmit.Network
{
	public class NetworkServerMethodCallDialog : NetworkServerDialog
	{
		// private
		private NetworkServerMethodCallDialogStep step;
		// private
		private NetworkMessageMethodHeader methodHeader;
		// private
		private List<NetworkMessageValue> parameters;
		/// <summary>
		/// Index of the next expected parameter; reset to 0 when a header with parameters is
		/// accepted, it counts up to ParametersCount.
		/// </summary>
		private int parameterIndex;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkServerMethodCallDialog(NetworkServerDispatcher _dispatcher, int _connexionId)
			: base(_dispatcher, _connexionId)
		{
			parameters = new List<NetworkMessageValue>();
			name = StringLookup.Lookup(61996);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Begin()
		{
			base.Begin();
			// Until Begin runs, step holds its default, Begin, which no case in Receive handles,
			// so messages arriving then only reach base.Receive.
			step = NetworkServerMethodCallDialogStep.WaitMethodHeader;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Receive(NetworkMessage _message)
		{
			base.Receive(_message);

			switch (step)
			{
				case NetworkServerMethodCallDialogStep.WaitMethodHeader:
					{
						if (_message is NetworkMessageMethodHeader)
						{
							methodHeader = _message as NetworkMessageMethodHeader;

							MethodInfo method = null;
							try
							{
								method = ServerDispatcher.FindMethod(ConnectionId, methodHeader);
							}
							catch (DispatcherException exception)
							{
								Abort(exception, true);
							}
							// A null result, for example from a method name the dispatcher cannot
							// find, aborts with a DispatcherException formatted from MethodName.
							if (method == null)
							{
								Abort(new DispatcherException(string.Format(StringLookup.Lookup(50924), methodHeader.MethodName)), true);
								break;
							}
							// With no parameters, the acknowledgement and the call happen at once,
							// so the client receives true followed directly by the return value.
							if (methodHeader.ParametersTypes.ParametersCount == 0)
							{
								step = NetworkServerMethodCallDialogStep.WaitEnding;
								Send(new NetworkMessageValue(true));
								MakeCall();
							}
							else
							{
								step = NetworkServerMethodCallDialogStep.WaitParametersValues;
								parameterIndex = 0;
								Send(new NetworkMessageValue(true));
							}
						}
						else
							Abort(new DispatcherException(string.Format(StringLookup.Lookup(50792), GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
						break;
					}
				case NetworkServerMethodCallDialogStep.WaitParametersValues:
					{
						if (_message is NetworkMessageValue)
						{
							var value = (_message as NetworkMessageValue).Value;
							// The runtime type must equal the declared parameter type exactly, not
							// merely be assignable to it: a long sent for an int parameter aborts,
							// while null is accepted for any parameter.
							if (value == null || value.GetType().Equals(methodHeader.ParametersTypes.ParameterType(parameterIndex)))
							{
								parameters.Add(new NetworkMessageValue(value));
								parameterIndex++;
								// For a two-parameter method, the first value moves the index to 1
								// and gets a true reply; the second moves it to 2, which reaches
								// the count, so MakeCall replies with the return value instead.
								if (parameterIndex >= methodHeader.ParametersTypes.ParametersCount)
								{
									MakeCall();
								}
								else
								{
									Send(new NetworkMessageValue(true));
								}
							}
							else
								Abort(new DispatcherException(string.Format(StringLookup.Lookup(50792), GetType().Name, methodHeader.ParametersTypes.ParameterType(parameterIndex), value.GetType().Name)), true);
						}
						else
							Abort(new DispatcherException(string.Format(StringLookup.Lookup(50792), GetType().Name, typeof(NetworkMessageValue).Name, _message.GetType().Name)), true);
						break;
					}
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void MakeCall()
		{
			try
			{
				var returnValue = ServerDispatcher.CallMethod(ConnectionId, methodHeader, parameters);
				// step moves to WaitEnding only after CallMethod returns; any exception from the
				// call or from the send aborts the dialog with that exception.
				step = NetworkServerMethodCallDialogStep.WaitEnding;
				Send(new NetworkMessageValue(returnValue));
			}
			catch (Exception exception)
			{
				Abort(exception, true);
			}
		}

		// public
		public enum NetworkServerMethodCallDialogStep
		{
			Begin,
			WaitMethodHeader,
			WaitParametersValues,
			WaitEnding
		}
	}
}

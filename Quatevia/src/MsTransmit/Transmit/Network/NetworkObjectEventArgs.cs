/*
 * Event argument types tied to a NetworkConnection. One describes an object to be instantiated for
 * that connection: a type name, a resolved Type, an Allow flag and a slot for the created object.
 * The other carries an object being released. Every member is a plain read-write property over its
 * own backing field.
 */
using System;
using System.Runtime.CompilerServices;

namespace MsTransmit.Transmit.Network
{
	public class NetworkObjectInstantiationEventArgs : NetworkConnectionEventArgs
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkObjectInstantiationEventArgs(NetworkConnection _connection, string _objectTypeName, Type _objectType)
			: base(_connection)
		{
			// Allow starts true and stays true unless something sets it to false;
			// InstanciatedObject stays null until it is assigned.
			allow = true;
			objectTypeName = _objectTypeName;
			objectType = _objectType;
		}

		// private
		private object instanciatedObject;
		private string objectTypeName;
		private Type objectType;
		private bool allow;

		public string ObjectTypeName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return objectTypeName; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { objectTypeName = value; }
		}
		public Type ObjectType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return objectType; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { objectType = value; }
		}
		public object InstanciatedObject
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return instanciatedObject; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { instanciatedObject = value; }
		}
		public bool Allow
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return allow; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { allow = value; }
		}

	}

	public class NetworkObjectReleaseEventArgs : NetworkConnectionEventArgs
	{
		/// <summary>
		/// Unlike the instantiation arguments, the object is supplied up front by the constructor,
		/// though the setter can still replace it.
		/// </summary>
		private object instanciatedObject;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkObjectReleaseEventArgs(NetworkConnection _connection, object _instanciatedObject)
			: base(_connection)
		{
			this.instanciatedObject = _instanciatedObject;
		}
		public object InstanciatedObject
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return instanciatedObject; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { instanciatedObject = value; }
		}
	}


}

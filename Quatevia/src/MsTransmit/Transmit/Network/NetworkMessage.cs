/*
 * Concrete message types for the network layer, each a NetworkMessage subclass that registers its
 * named fields in a CreateFields override and exposes typed properties that read and write those
 * fields through FieldByName. Field names come from StringTable keys, so a property works only
 * when it passes the same key that CreateFields registered; the two ObjectId properties share key
 * 58990. The constructor taking SerializationInfo and StreamingContext leaves all restoring to the
 * base class, since none of these subclasses keeps state outside Fields. Messages that register no
 * fields carry their meaning through their type alone.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using StringTable;

namespace MsTransmit.Transmit.Network
{
	/// <summary>
	/// Wraps one Exception in a single field that starts null until the constructor or the
	/// DialogException setter fills it.
	/// </summary>
	[Serializable]
	public class NetworkMessageDialogAbort : NetworkMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateFields()
		{
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(60020), null));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageDialogAbort(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		/// <summary>
		/// The setter looks the field up by key, so the field that CreateFields registered must
		/// already exist when this constructor body runs.
		/// </summary>
		public NetworkMessageDialogAbort(Exception _exception) { DialogException = _exception; }

		// public
		public Exception DialogException
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (Exception)(FieldByName(StringLookup.Lookup(60020)).Value); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(60020)).Value = value; }
		}

	}


	/// <summary>
	/// Holds only a connection id, under its own key.
	/// </summary>
	[Serializable]
	public class NetworkMessageConnectionShutdown : NetworkMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateFields()
		{
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(60188), null));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageConnectionShutdown(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

		public int ConnectionId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (int)FieldByName(StringLookup.Lookup(60188)).Value; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(60188)).Value = value; }
		}

	}

	/// <summary>
	/// Has the same layout as the dialog abort message but uses its own key, 60376, so the two
	/// messages do not share a field name.
	/// </summary>
	[Serializable]
	public class NetworkMessageConnectionAbort : NetworkMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateFields()
		{
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(60376), null));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageConnectionAbort(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		public NetworkMessageConnectionAbort(Exception _exception) { Exception = _exception; }

		public Exception Exception
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (Exception)(FieldByName(StringLookup.Lookup(60376)).Value); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(60376)).Value = value; }
		}

	}

	[Serializable]
	public class NetworkMessageDialogEnd : NetworkMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateFields()
		{
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(60554), null));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageDialogEnd(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		/// <summary>
		/// DialogResult is stored and returned as object with no cast, so any value, including
		/// null, is accepted.
		/// </summary>
		public NetworkMessageDialogEnd(object _result) { DialogResult = _result; }

		// public
		public object DialogResult
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return FieldByName(StringLookup.Lookup(60554)).Value; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(60554)).Value = value; }
		}

	}


	/// <summary>
	/// Registers three fields in the order PropertyType, PropertyName, ObjectId; each property
	/// looks its field up by key, so the property order below need not match.
	/// </summary>
	[Serializable]
	public class NetworkMessagePropertyHeader : NetworkMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateFields()
		{
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(60720), null));
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(60748), null));
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(58990), null));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessagePropertyHeader(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

		public int ObjectId
		{
			// Uses the same key as NetworkMessageInstanciatedObjectId.ObjectId. The field defaults
			// to null, so reading it before it is set throws when null is unboxed to int.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (int)FieldByName(StringLookup.Lookup(58990)).Value; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(58990)).Value = value; }
		}
		public Type PropertyType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (Type)FieldByName(StringLookup.Lookup(60720)).Value; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(60720)).Value = value; }
		}
		public string PropertyName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (string)FieldByName(StringLookup.Lookup(60748)).Value; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(60748)).Value = value; }
		}

	}


	/// <summary>
	/// A single untyped value. NetworkServerMethodCallDialog uses it to send a true
	/// acknowledgement, to receive each parameter value, and to send back a method's return value.
	/// </summary>
	[Serializable]
	public class NetworkMessageValue : NetworkMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateFields()
		{
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(60884), null));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageValue(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		public NetworkMessageValue(object _value) { Value = _value; }

		// public
		public object Value
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return FieldByName(StringLookup.Lookup(60884)).Value; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(60884)).Value = value; }
		}

	}


	/// <summary>
	/// Carries only an object id, under the same key as the property header's ObjectId, with the
	/// same null-default unboxing rule.
	/// </summary>
	[Serializable]
	public class NetworkMessageInstanciatedObjectId : NetworkMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateFields()
		{
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(58990), null));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageInstanciatedObjectId(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

		public int ObjectId
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (int)FieldByName(StringLookup.Lookup(58990)).Value; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(58990)).Value = value; }
		}

	}


	[Serializable]
	public class NetworkMessageFileSendBegin : NetworkMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateFields()
		{
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(61126), null));
			// IsMessage defaults to false rather than null, so its bool cast succeeds even when
			// the flag was never set; SourceFilePath starts null.
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(61158), false));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageFileSendBegin(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		public NetworkMessageFileSendBegin(string _sourceFilePath, bool _isMessage) { SourceFilePath = _sourceFilePath; IsMessage = _isMessage; }

		// public
		public string SourceFilePath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (string)FieldByName(StringLookup.Lookup(61126)).Value; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(61126)).Value = value; }
		}
		// public
		public bool IsMessage
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (bool)FieldByName(StringLookup.Lookup(61158)).Value; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(61158)).Value = value; }
		}

	}

	/// <summary>
	/// Registers no fields, so the message is recognised by its type only.
	/// </summary>
	[Serializable]
	public class NetworkMessageFileSendEnd : NetworkMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateFields()
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageFileSendEnd(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		public NetworkMessageFileSendEnd() { }
	}


	[Serializable]
	public class NetworkMessageFileSend : NetworkMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateFields()
		{
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(61428), null));
			// BufferLength defaults to 0, so its getter works before any set, while Buffer starts
			// null. The length is stored apart from the array, and nothing here checks it against
			// Buffer.Length.
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(61444), 0));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageFileSend(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		public NetworkMessageFileSend(byte[] _buffer, int _bufferLength) { Buffer = _buffer; BufferLength = _bufferLength; }

		public byte[] Buffer
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (byte[])FieldByName(StringLookup.Lookup(61428)).Value; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(61428)).Value = value; }
		}
		public int BufferLength
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (int)FieldByName(StringLookup.Lookup(61444)).Value; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(61444)).Value = value; }
		}

	}


	/// <summary>
	/// Carries one string key field, which the two subclasses below inherit unchanged.
	/// </summary>
	[Serializable]
	public class NetworkMessageCryptography : NetworkMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateFields()
		{
			Fields.Add(new NetworkMessageField(StringLookup.Lookup(61564), null));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageCryptography(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		public NetworkMessageCryptography(string _cryptographyKey) { CryptographyKey = _cryptographyKey; }

		public string CryptographyKey
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (string)FieldByName(StringLookup.Lookup(61564)).Value; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { FieldByName(StringLookup.Lookup(61564)).Value = value; }
		}

	}

	/// <summary>
	/// Adds no fields and inherits CreateFields, so it differs from the second-key message only in
	/// its runtime type, which is all a receiver can use to tell them apart.
	/// </summary>
	[Serializable]
	public class NetworkMessageCryptographyFirstKey : NetworkMessageCryptography
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageCryptographyFirstKey(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageCryptographyFirstKey(string _CryptographyKey)
			: base(_CryptographyKey)
		{ }
	}

	[Serializable]
	public class NetworkMessageCryptographySecondKey : NetworkMessageCryptography
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageCryptographySecondKey(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageCryptographySecondKey(string _CryptographyKey)
			: base(_CryptographyKey)
		{ }
	}

	/// <summary>
	/// Registers no fields; like the file-send end message, it is identified only by its type.
	/// </summary>
	[Serializable]
	public class NetworkMessageConnectionAutorization : NetworkMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void CreateFields()
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public NetworkMessageConnectionAutorization(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		public NetworkMessageConnectionAutorization() { }
	}

}
